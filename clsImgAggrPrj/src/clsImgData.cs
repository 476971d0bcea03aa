/*
 * Holds a two-dimensional image as a jagged double array indexed [row][column], Height rows of
 * Width values, together with the list of source file names and error text. Width and Height are
 * plain properties set by callers. The copying, initialisation and bounds checks read them rather
 * than the array's real size. adjustStdData subtracts a per-file dark level and divides by a
 * factor, while addImgData and aveImgData combine another image pixel by pixel and then call
 * setDataMaxMin to refresh DataMax and DataMin. These operations catch failures and report them as
 * a false return with ErrMsg and ErrTrace set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace clsImgAggrPrj
{
    /// <summary>
    /// 画像データ情報 クラス
    /// </summary>
    public class clsImgData : IDisposable
    {
        /// <summary>
        /// 無効値
        /// </summary>
        protected const long IMG_DEAD_VAL = -999;

        /// <summary>
        /// ファイル名またはパス一覧
        /// </summary>
        public string[] FileList
        {
            // Returns a new array on each call, so callers cannot change the internal list through
            // it. It throws once Dispose has set the list to null.
            get
            {
                return m_arrFileName.ToArray();
            }
        }

        /// <summary>
        /// ファイル名またはパス一覧
        /// </summary>
        public string FileName
        {
            get
            {
                // Gives only the first entry and throws ArgumentOutOfRangeException when the list
                // is empty.
                return m_arrFileName[0];
            }
        }
        /// <summary>
        /// ファイルリスト
        /// </summary>
        protected List<string> m_arrFileName = new List<string>();
        /// <summary>
        /// データ格納領域(2次元)
        /// </summary>
        protected double[][] m_arrData;

        /// <summary>
        /// 画像の横幅
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 画像の高さ
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// 画像のサイズ
        /// </summary>
        public ulong Size { get; set; }
        /// <summary>
        /// 画像データの最大値
        /// </summary>
        public double DataMax { get; protected set; }
        /// <summary>
        /// 画像データの最小値
        /// </summary>
        public double DataMin { get; protected set; }
        /// <summary>
        /// データの格納開始位置
        /// </summary>
        public long Offset { get; set; }
        /// <summary>
        /// データのバイト数
        /// </summary>
        public int DataByte { get; set; }
        /// <summary>
        /// データ種別
        /// </summary>
        public emDataType DataType { get; set; } = emDataType.None;
        /// <summary>
        /// データの種別
        /// </summary>
        public emDataType ShowType { get; set; } = emDataType.None;
        /// <summary>
        /// エラーメッセージ格納先
        /// </summary>
        public string ErrMsg { get; protected set; } = "";
        /// <summary>
        /// エラー発生時のスタックトレース格納先
        /// </summary>
        public string ErrTrace { get; protected set; } = "";
        /// <summary>
        /// 2次元データ配列
        /// </summary>
        public double[][] arrData
        {
            get
            {
                return m_arrData;
            }
            set
            {
                // Copies Width values from each of the first Height rows into new arrays. value
                // needs at least Height rows, and each non-null row needs at least Width values. A
                // null row leaves that row null, and a null value leaves the current data in
                // place.
                if (value != null)
                {
                    m_arrData = new double[Height][];
                    for (int i = 0; i < Height; i++)
                    {
                        if (value[i] != null)
                        {
                            m_arrData[i] = new double[Width];
                            Array.Copy(value[i], m_arrData[i], Width);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// データ配列が未確保かどうか
        /// </summary>
        /// <returns></returns>
        public bool isNullDataArr()
        {
            bool bRet = false;
            if (m_arrData == null)
            {
                bRet = true;
            }
            return bRet;
        }
        /// <summary>
        /// ファイル数
        /// </summary>
        public int FileCount
        {
            get
            {
                return m_arrFileName.Count;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsImgData()
        {
        }
        /// <summary>
        /// ファイナライザ
        /// </summary>
        ~clsImgData()
        {
            Dispose(false);
        }
        /// <summary>
        /// リソース領域解放
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// リソース領域解放
        /// </summary>
        /// <param name="bDisposing">破棄フラグ</param>
        protected virtual void Dispose(bool bDisposing)
        {
            // Drops the pixel array and file list. Afterwards FileList, FileName and FileCount
            // throw until a new list is assigned, as SetDataInfos in clsEigerHdf does.
            m_arrData = null;
            m_arrFileName = null;
        }

        /// <summary>
        /// このオブジェクトの複製
        /// </summary>
        /// <returns></returns>
        public virtual clsImgData Clone()
        {
            // Copies the file names, size fields, statistics, error text and pixel rows into new
            // storage. m_arrData must hold Height rows of at least Width values, because those
            // properties drive the copy.
            clsImgData cRet = new clsImgData();
            cRet.m_arrFileName = new List<string>(m_arrFileName.ToArray());
            cRet.Width = Width;
            cRet.Height = Height;
            cRet.Size = Size;
            cRet.DataMax = DataMax;
            cRet.DataMin = DataMin;
            cRet.ErrMsg = ErrMsg;
            cRet.ErrTrace = ErrTrace;
            cRet.Offset = Offset;
            cRet.DataByte = DataByte;
            cRet.m_arrData = new double[Height][];
            for (int i = 0; i < Height; i++)
            {
                cRet.m_arrData[i] = new double[Width];
                Array.Copy(m_arrData[i], cRet.m_arrData[i], Width);
            }
            return cRet;
        }

        /// <summary>
        /// 配列データの確保及び初期化
        /// </summary>
        public void InitData()
        {
            // Allocates a zeroed Height×Width array only when both sizes are positive; otherwise
            // the current array is kept as it is.
            if (Width > 0 && Height > 0)
            {
                m_arrData = new double[Height][];
                for (int y = 0; y < Height; y++)
                {
                    m_arrData[y] = new double[Width];
                    for (int x = 0; x < Width; x++)
                    {
                        m_arrData[y][x] = 0;
                    }
                }
            }
        }
        /// <summary>
        /// 特定データの取得
        /// </summary>
        /// <param name="x">xピクセル位置(0～Width-1)</param>
        /// <param name="y">yピクセル位置(0～Height-1)</param>
        /// <returns></returns>
        public double getImgData(int x, int y)
        {
            double dRet = 0;
            // Coordinates outside Width and Height return 0 instead of throwing, so that result
            // looks the same as a real zero pixel.
            if (x >= 0 && x < Width && y >= 0 && y < Height)
            {
                dRet = m_arrData[y][x];
            }
            return dRet;
        }
        /// <summary>
        /// 特定データの設定
        /// </summary>
        /// <param name="x">xピクセル位置(0～Width-1)</param>
        /// <param name="y">yピクセル位置(0～Height-1)</param>
        /// <param name="value">データ</param>
        public void setImgData(int x, int y, double value)
        {
            // Out-of-range coordinates are ignored without any error.
            if (x >= 0 && x < Width && y >= 0 && y < Height)
            {
                m_arrData[y][x] = value;
            }
        }
        /// <summary>
        /// 配列の確保
        /// </summary>
        /// <param name="width">配列の横数</param>
        /// <param name="height">配列の高さ</param>
        public void createDataArr(int width, int height)
        {
            // Allocates zeroed rows from the arguments but leaves Width and Height untouched.
            // Callers must set those too for the bounds checks in getImgData and setImgData to
            // match the array.
            m_arrData = new double[height][];
            for(int y = 0; y < height; y++)
            {
                m_arrData[y] = new double[width];
            }
        }

        /// <summary>
        /// 画像ファイルの設定
        /// </summary>
        /// <param name="arrFiles">セットするファイル一覧</param>
        public void setFiles(string[] arrFiles)
        {
            // Replaces the list with a copy of arrFiles, which must not be null.
            m_arrFileName.Clear();
            m_arrFileName = new List<string>(arrFiles);
        }
        /// <summary>
        /// 画像ファイルの追加
        /// </summary>
        /// <param name="sFile">追加するファイル</param>
        public void addFile(string sFile)
        {
            m_arrFileName.Add(sFile);
        }
        /// <summary>
        /// 画像ファイルのクリア
        /// </summary>
        public void clearFile()
        {
            m_arrFileName.Clear();
        }
        /// <summary>
        /// ファイル全体を読み込んでByte配列として返す
        /// </summary>
        /// <param name="sFile">読み込むファイル</param>
        /// <returns>Byte配列又はnull(エラー)</returns>
        protected byte[] readAllByte(string sFile)
        {
            // Returns null when clsCommonUtil.GetFileContentsToByte reports failure, so callers
            // check for null rather than catching an exception. The stopwatch only times the read.
            byte[] arrBuff = null;
            Stopwatch sw = new Stopwatch();
            sw.Start();
            string sMsg = "";
            if (!clsCommonUtil.GetFileContentsToByte(sFile, ref arrBuff, ref sMsg))
            {
                arrBuff = null;
            }
            sw.Stop();
            string sLog = String.Format("File.FileStream.Read: {0}ms", sw.ElapsedMilliseconds);

            sw = null;
            return arrBuff;
        }

        /// <summary>
        /// 暗電流画像を引く処理
        /// </summary>
        /// <param name="cDark">暗電流(あるいはnull)</param>
        /// <param name="x">対象X位置</param>
        /// <param name="y">対象Y位置</param>
        /// <param name="dFactor">分母</param>
        private void ParallelSetImgData(clsImgData cDark, int x, int y, double dFactor)
        {
            // Computes (pixel - dark / dark file count) / dFactor in place. With a dark pixel
            // holding 40 summed over 4 files and dFactor 2, a pixel of 120 becomes (120 - 10) / 2
            // = 55. Without cDark nothing is subtracted. All arithmetic is double, so a zero
            // dFactor or a dark image with no files gives infinity or NaN rather than an
            // exception.
            double dDark = 0;
            if (cDark != null)
            {
                //暗電流値を引く
                dDark = cDark.getImgData(x, y);
                //ファイル数で割る
                dDark /= cDark.FileCount;
            }
            double dV = getImgData(x, y);
            dV = (dV - dDark) / dFactor;
            setImgData(x, y, dV);
        }
        /// <summary>
        /// 画像の平均化と暗電流処理(1行分)
        /// </summary>
        /// <param name="cDark">暗電流(あるいはnull)</param>
        /// <param name="iIdxY">対象Y位置</param>
        /// <param name="dFactor">分母</param>
        private void setParallelImgData(clsImgData cDark, int iIdxY, double dFactor)
        {
            // The row's columns are processed one after another on the calling thread.
            int x = 0;
            // Any exception stops the rest of this row and is passed on, so adjustStdData
            // reports the failure with the row left partly processed.
            try
            {
                for (x = 0; x < Width; x++)
                {
                    int i = x;
                    ParallelSetImgData(cDark, i, iIdxY, dFactor);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// 画像の平均化と暗電流処理
        /// </summary>
        /// <param name="cDark">暗電流(あるいはnull)</param>
        /// <param name="dFactor">分母</param>
        /// <returns></returns>
        public bool adjustStdData(clsImgData cDark, double dFactor)
        {
            // Clears earlier error text, then adjusts the image row by row. If a row throws, the
            // rows before it are already changed and are not rolled back, and the method returns
            // false with the exception's message and stack trace.
            bool bRet = false;
            ErrMsg = "";
            ErrTrace = "";
            int iIdxY = 0;

            Stopwatch sw = new Stopwatch();
            try
            {
                sw.Start();
                for (iIdxY = 0; iIdxY < Height; iIdxY++)
                {
                    setParallelImgData(cDark, iIdxY, dFactor);
                }
                sw.Stop();
                clsThreadInfoUtil.GetThreadInfo();
                sw = null;
                bRet = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            return bRet;
        }

        /// <summary>
        /// Float画像データの最大値及び最小値の取得
        /// </summary>
        /// <returns>処理結果(true or false)</returns>
        public bool setDataMaxMin()
        {
            // DataMax is the largest value in the image. DataMin is the smallest strictly positive
            // value: each row contributes its smallest positive value, or 0 when it has none, and
            // those zeros are filtered out again. For rows {0, -2, 5} and {3, 0, 0} this gives
            // DataMax 5 and DataMin 3.
            bool bRet = false;

            try
            {
                int y = 0;
                double[] arrMaxs = new double[Height];
                //最大値
                arrMaxs = new double[Height];
                for (y = 0; y < Height; y++)
                {
                    arrMaxs[y] = m_arrData[y].Cast<double>().Max();
                }
                this.DataMax = arrMaxs.Cast<double>().Max();

                //最小値
                arrMaxs = new double[Height];
                for (y = 0; y < Height; y++)
                {
                    double dMin = 0;
                    if (m_arrData[y].Cast<double>().Where(n => n > 0).Count() > 0)
                    {
                        dMin = m_arrData[y].Cast<double>().Where(n => n > 0).Min();
                    }
                    arrMaxs[y] = dMin;
                }
                // If no pixel is positive, or Height is 0, Min or Max gets an empty sequence and
                // throws InvalidOperationException. The catch turns that into false, and DataMax
                // may already have been updated.
                this.DataMin = arrMaxs.Cast<double>().Where(n => n > 0).Min();
                bRet = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// 画像の加算
        /// </summary>
        /// <param name="cAdd">加算する対象</param>
        /// <returns></returns>
        public bool addImgData(clsImgData cAdd)
        {
            bool bRet = false;
            try
            {
                // File names are appended before the pixels are summed. If cAdd is smaller than
                // Height×Width, the exception leaves the names added and some pixels already
                // summed.
                m_arrFileName.AddRange(cAdd.m_arrFileName);
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        m_arrData[y][x] += cAdd.m_arrData[y][x];
                    }
                }
                //最大最小再設定
                bRet = setDataMaxMin();
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// 画像の加算平均
        /// </summary>
        /// <param name="cAve">加算する対象</param>
        /// <returns></returns>
        public bool aveImgData(clsImgData cAve)
        {
            bool bRet = false;
            // Sums first through addImgData, which also appends cAve's file names, and then halves
            // each pixel, giving the mean of two images. Repeated calls weight the newest image
            // most: averaging A with B and then with C gives A/4 + B/4 + C/2.
            if (addImgData(cAve) == true)
            {
                try
                {
                    for (int y = 0; y < Height; y++)
                    {
                        for (int x = 0; x < Width; x++)
                        {
                            m_arrData[y][x] = m_arrData[y][x] / 2;
                        }
                    }
                    // setDataMaxMin runs again here after the one inside addImgData, so the
                    // statistics reflect the halved values.
                    bRet = setDataMaxMin();
                }
                catch (Exception ex)
                {
                    ErrMsg = ex.Message;
                    ErrTrace = ex.StackTrace;
                    bRet = false;
                }
            }
            return bRet;
        }
    }
}
