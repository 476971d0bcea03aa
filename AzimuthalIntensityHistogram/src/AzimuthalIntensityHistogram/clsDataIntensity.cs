/*
 * Loads one or more .tif or .cbf images, sums them into one pixel grid, and marks masked pixels
 * from a text mask file. LoadImageData fills Files, sizes, Data and Mask, then reads the mask.
 * SetValueLevel then sets the min and max that GetColor and ValueLevel share, so colours and
 * levels only mean something after a successful load. GetData returns unmasked values for given
 * pixels, AddMaskData extends the mask, and MakeBitmap draws Data in grey through GetColor and
 * BitmapPlus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;

using clsImgAggrPrj;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// 読み込んだ画像の種類
    /// </summary>
    public enum emImageDataType
    {
        /// <summary>
        /// Stays in emType when no file is read, e.g. for an empty list or an unknown first
        /// extension; the short overload passes this value in.
        /// </summary>
        UNKNOWN = 0,
        TIFF,
        CBF,
    }

    /// <summary>
    /// 輝度データ：画像を読み込んで加算し、マスクファイルを読み、リングの画素値と表示用の画像を返す
    /// </summary>
    public class clsDataIntensity
    {
        /// <summary>
        /// カラーテーブルの段階数
        /// </summary>
        private const int LEVEL_NUM = 11;

        /// <summary>
        /// Cleared at the start of each load and holds the last failure's message; it stays empty
        /// after a cancelled load.
        /// </summary>
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";

        public string[] Files { get; private set; } = new string[0];
        public string MaskFile { get; private set; } = "";

        public int DataWidth { get; private set; } = 0;
        public int DataHeight { get; private set; } = 0;

        /// <summary>
        /// 加算した画素値 [y][x]
        /// </summary>
        public double[][] Data { get; private set; } = null;

        /// <summary>
        /// マスク [y][x] (0 以外はマスクされた画素)
        /// </summary>
        public int[][] Mask { get; private set; } = null;

        /// <summary>
        /// カラーテーブルの各段階の値 (最小～最大の対数目盛)
        /// </summary>
        public double[] ValueLevel { get; private set; } = new double[0];

        /// <summary>
        /// Pixel minimum and maximum from SetValueLevel. Both are zero before a load, which makes
        /// GetColor return black.
        /// </summary>
        private double _dMin = 0;
        private double _dMax = 0;

        public clsDataIntensity()
        {
        }

        #region 読込
        public bool LoadImageData(string[] arrFile, string sMaskFile)
        {
            object objImage = null;
            emImageDataType emType = emImageDataType.UNKNOWN;
            // No worker is passed, so there is no progress and no cancel check.
            return LoadImageData(null, null, arrFile, sMaskFile, ref objImage, ref emType);
        }

        /// <summary>
        /// 画像 (.tif / .cbf) を読み込んで加算し、マスクファイルを読む。objImage は加算した画像
        /// (clsPilatusTif / clsPilatusCbf)
        /// </summary>
        public bool LoadImageData(BackgroundWorker bw, DoWorkEventArgs e, string[] arrFile, string sMaskFile,
                                  ref object objImage, ref emImageDataType emType)
        {
            ErrMsg = "";
            ErrTrace = "";
            // The progress maximum is the file count, and each read file reports its 1-based
            // count.
            string strData = string.Format("<max>{0}\t<cap>{1}\t<percent>\t<vis>", arrFile.Length, "Load image...");
            try
            {
                if (bw != null)
                {
                    bw.ReportProgress(0, strData);
                }
                clsImgData cSum = null;
                for (int i = 0; i < arrFile.Length; i++)
                {
                    // When the cancel check returns false, the load stops with false and an empty
                    // ErrMsg.
                    if (bw != null && !clsGuiUtil.checkRunProcCancel(bw, e))
                    {
                        return false;
                    }
                    clsImgData cImg = null;
                    bool bRet = false;
                    // Lower-cased so ".TIF" and ".CBF" are accepted as well.
                    string sExt = clsCommonUtil.getFileExtension(arrFile[i]).ToLower();
                    if (sExt == ".tif")
                    {
                        clsPilatusTif cTif = new clsPilatusTif();
                        bRet = cTif.SetImageFile(arrFile[i]);
                        cImg = cTif;
                        emType = emImageDataType.TIFF;
                    }
                    else if (sExt == ".cbf")
                    {
                        clsPilatusCbf cCbf = new clsPilatusCbf();
                        bRet = cCbf.SetImageFile(arrFile[i]);
                        cImg = cCbf;
                        emType = emImageDataType.CBF;
                    }
                    else
                    {
                        ErrMsg = string.Format("Error: This image type can not be read.\r\n[{0}]", arrFile[i]);
                        return false;
                    }
                    if (!bRet)
                    {
                        ErrMsg = string.Format("Error: The image could not be read.\r\n[{0}]\r\n{1}", arrFile[i], cImg.ErrMsg);
                        ErrTrace = cImg.ErrTrace;
                        return false;
                    }

                    // The first image object becomes the running sum, and later images are added
                    // into it, so it is changed in place and handed back as objImage. Each later
                    // image must match its width, height and class.
                    if (cSum == null)
                    {
                        cSum = cImg;
                    }
                    else if (cImg.Width != cSum.Width || cImg.Height != cSum.Height || cImg.GetType() != cSum.GetType())
                    {
                        ErrMsg = string.Format("Error: The image differs in size or type from the first one.\r\n[{0}]", arrFile[i]);
                        return false;
                    }
                    else if (!cSum.addImgData(cImg))
                    {
                        ErrMsg = cSum.ErrMsg;
                        ErrTrace = cSum.ErrTrace;
                        return false;
                    }
                    if (bw != null)
                    {
                        bw.ReportProgress(i + 1, strData);
                    }
                }
                if (cSum == null)
                {
                    ErrMsg = "Error: No image file.";
                    return false;
                }

                objImage = cSum;
                // From here the object's data is replaced even if the mask then fails, because
                // Files, sizes and Data are set before the mask is read.
                Files = (string[])arrFile.Clone();
                DataWidth = cSum.Width;
                DataHeight = cSum.Height;
                Data = new double[DataHeight][];
                Mask = new int[DataHeight][];
                for (int y = 0; y < DataHeight; y++)
                {
                    // Each row is copied so Data shares no arrays with the returned image. Every
                    // Mask row starts all zero, meaning unmasked.
                    Data[y] = (double[])cSum.arrData[y].Clone();
                    Mask[y] = new int[DataWidth];
                }

                MaskFile = sMaskFile;
                // An empty mask file name means no mask; a named file must exist and parse.
                if (sMaskFile.Length > 0 && !LoadMaskFile(sMaskFile))
                {
                    return false;
                }

                SetValueLevel();
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, e.g. from a reader or from reading the mask file, ends the load
                // as a failure with its message and stack trace.
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// マスクファイルの読込 ("#" の行はヘッダ、他の行はタブ区切りの "x y")
        /// </summary>
        private bool LoadMaskFile(string sMaskFile)
        {
            if (!clsCommonUtil.chkFileExists(sMaskFile))
            {
                ErrMsg = string.Format("Error: The mask file does not exist.\r\n[{0}]", sMaskFile);
                return false;
            }
            string[] arrLine = File.ReadAllLines(sMaskFile, Encoding.GetEncoding("shift_jis"));
            for (int i = 0; i < arrLine.Length; i++)
            {
                if (arrLine[i].StartsWith("#"))
                {
                    continue;
                }
                // A line may hold several tab-separated pairs, each written "x y" with one space;
                // e.g. "10 20\t11 20" masks (10,20) and (11,20). Two spaces give three parts and
                // fail the pair, and the reported line number is 1-based.
                foreach (string sPair in arrLine[i].Split('\t'))
                {
                    if (sPair.Trim().Length == 0)
                    {
                        continue;
                    }
                    string[] arrXY = sPair.Trim().Split(' ');
                    int x = 0, y = 0;
                    if (arrXY.Length != 2 || !int.TryParse(arrXY[0], out x) || !int.TryParse(arrXY[1], out y))
                    {
                        ErrMsg = string.Format("Error: The mask file is invalid. (line {0}: \"{1}\")\r\n[{2}]", i + 1, sPair, sMaskFile);
                        return false;
                    }
                    // Coordinates outside the image are skipped without error, and repeated pairs
                    // are harmless.
                    if (0 <= x && x < DataWidth && 0 <= y && y < DataHeight)
                    {
                        Mask[y][x] = 1;
                    }
                }
            }
            return true;
        }
        #endregion

        #region データ
        /// <summary>
        /// マスクされていない画素の値 (arrPoint の順)
        /// </summary>
        public double[] GetData(Point[] arrPoint, int iIndex)
        {
            return GetData(arrPoint);
        }

        public double[] GetData(Point[] arrPoint)
        {
            // Points are read as [Y][X] without a range check, so they must lie inside the image.
            // Masked pixels are dropped, so the result can be shorter than arrPoint.
            List<double> arrRet = new List<double>();
            for (int i = 0; i < arrPoint.Length; i++)
            {
                if (Mask[arrPoint[i].Y][arrPoint[i].X] == 0)
                {
                    arrRet.Add(Data[arrPoint[i].Y][arrPoint[i].X]);
                }
            }
            return arrRet.ToArray();
        }

        /// <summary>
        /// 画素をマスクに加える
        /// </summary>
        public void AddMaskData(Point[] arrPoint)
        {
            for (int i = 0; i < arrPoint.Length; i++)
            {
                // Marks the pixels without a range check and leaves the value levels and colours
                // unchanged.
                Mask[arrPoint[i].Y][arrPoint[i].X] = 1;
            }
        }
        #endregion

        #region 画像
        /// <summary>
        /// 画素値を色にした画像 (iBmpWidth × iBmpHeight、データは左上から iWidth × iHeight)。
        /// 画像はデータの座標のままなので中心は位置合わせに使わない
        /// </summary>
        public Bitmap MakeBitmap(Point pCenter, int iWidth, int iHeight, int iBmpWidth, int iBmpHeight)
        {
            // Only the overlap of iWidth × iHeight with the data is drawn, at the same
            // coordinates. Pixels beyond it keep the new bitmap's initial content, and SetPixel
            // drops writes that fall past the bitmap.
            Bitmap bmp = new Bitmap(iBmpWidth, iBmpHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            BitmapPlus p = new BitmapPlus(bmp);
            p.BeginAccess();
            for (int y = 0; y < Math.Min(iHeight, DataHeight); y++)
            {
                for (int x = 0; x < Math.Min(iWidth, DataWidth); x++)
                {
                    p.SetPixel(x, y, GetColor(Data[y][x]));
                }
            }
            p.EndAccess();
            return bmp;
        }

        /// <summary>
        /// 値の色 (最小 黒 ～ 最大 白 の対数目盛の灰色)
        /// </summary>
        public Color GetColor(double dValue)
        {
            double dRate = 0;
            if (_dMax > _dMin)
            {
                // Log scale running from min (0) to max (1). With min 0 and max 999 the divisor is
                // log10(1000) = 3, so value 9 gives 1/3 and grey 85. Values below min clamp to
                // black, and when max equals min every value is black.
                dRate = Math.Log10(Math.Max(dValue - _dMin, 0) + 1) / Math.Log10(_dMax - _dMin + 1);
            }
            int iLevel = (int)Math.Round(Math.Min(Math.Max(dRate, 0), 1) * 255);
            return Color.FromArgb(255, iLevel, iLevel, iLevel);
        }

        private void SetValueLevel()
        {
            // The start values are replaced by the first pixel, and every pixel counts, masked or
            // not.
            _dMin = double.MaxValue;
            _dMax = double.MinValue;
            for (int y = 0; y < DataHeight; y++)
            {
                for (int x = 0; x < DataWidth; x++)
                {
                    _dMin = Math.Min(_dMin, Data[y][x]);
                    _dMax = Math.Max(_dMax, Data[y][x]);
                }
            }
            ValueLevel = new double[LEVEL_NUM];
            double dLogRange = Math.Log10(_dMax - _dMin + 1);
            for (int i = 0; i < LEVEL_NUM; i++)
            {
                // Uses the same log scale as GetColor, so level i has grey i/10 of full. E.g. min
                // 0 and max 999 give 0, about 0.995 at i = 1, about 30.6 at i = 5, and 999 at i =
                // 10.
                ValueLevel[i] = _dMin + Math.Pow(10, dLogRange * i / (LEVEL_NUM - 1)) - 1;
            }
        }
        #endregion
    }
}
