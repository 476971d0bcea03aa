/*
 * Writes a clsHdfImage as an image file or as comma-separated text and reports success as a bool,
 * with no exception reaching the caller. The image format follows the file extension: .cbf goes
 * through clsPilatusCbf and .tif through clsPilatusTif. Both receive the Pilatus-style header text
 * built by GetHeaderText. Any other extension writes nothing and returns false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// clsHdfImage のファイル出力 (画像: 拡張子 .tif / .cbf で Pilatus 形式、テキスト: .csv)
    /// </summary>
    public class clsHdfImageFunc
    {
        /// <summary>
        /// Byte offset of the pixel data in the TIFF. The size passed to clsPilatusTif is this
        /// offset plus 4 bytes per pixel; for example, 100×50 pixels gives 4096 + 20000 = 24096.
        /// </summary>
        const int TIF_OFFSET = 4096;

        public clsHdfImageFunc(int iParallelNum, bool bDebug)
        {
        }

        /// <summary>
        /// 画像出力 (.tif: 32bit TIFF, 整数以外を含めば float / .cbf: byte offset CBF)
        /// </summary>
        public bool OutputImageData(clsHdfImage cImg, string sFile)
        {
            try
            {
                byte[] arrByte = null;
                // The extension is compared in lower case, so ".TIF" is accepted too. Any other
                // extension leaves arrByte null.
                string sExt = clsCommonUtil.getFileExtension(sFile).ToLower();
                if (sExt.Equals(".cbf"))
                {
                    // The detector description and serial number are combined into one
                    // identification string for the CBF.
                    clsPilatusCbf cCbf = new clsPilatusCbf(cImg.Width, cImg.Height, 0, cImg.Data,
                        string.Format("{0}, S/N {1}", cImg.Description, cImg.DetectorNumber), cImg.DataCollectionDate, GetHeaderText(cImg));
                    arrByte = cCbf.SetImageDataBinary();
                }
                else if (sExt.Equals(".tif"))
                {
                    emDataType emType = emDataType.Int;
                    foreach (double[] arrRow in cImg.Data)
                    {
                        // One non-integral value anywhere switches the whole image to float. NaN
                        // counts as non-integral because NaN != Floor(NaN), while infinities equal
                        // their floor and keep Int.
                        if (Array.Exists(arrRow, d => d != Math.Floor(d))) emType = emDataType.Float;
                    }
                    // The model text is cut to at most 60 characters.
                    string sModel = cImg.Description.Length > 60 ? cImg.Description.Substring(0, 60) : cImg.Description;
                    string sText = GetHeaderText(cImg);
                    clsPilatusTif cTif = new clsPilatusTif(new string[] { sFile }, cImg.Width, cImg.Height,
                        (ulong)(TIF_OFFSET + 4 * cImg.Width * cImg.Height), 0, 0, TIF_OFFSET, 4, sModel, emType, emType, cImg.Data, sText);
                    arrByte = cTif.SetImgByteData();
                }
                // An empty or null result writes no file.
                if (arrByte is null || arrByte.Length == 0)
                {
                    return false;
                }
                File.WriteAllBytes(sFile, arrByte);
                return true;
            }
            catch (Exception)
            {
                // Errors while encoding or writing become false, and the exception message is
                // dropped.
                return false;
            }
        }

        /// <summary>
        /// テキスト出力 (1 行 = 画像の 1 行、カンマ区切り)
        /// </summary>
        public bool OutputTextData(clsHdfImage cImg, string sFile)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Loops over Width and Height rather than the array lengths. Every row, the last
                // included, ends with CRLF.
                for (int y = 0; y < cImg.Height; y++)
                {
                    for (int x = 0; x < cImg.Width; x++)
                    {
                        if (x > 0) sb.Append(',');
                        // Invariant culture keeps the decimal point as '.', so it never clashes
                        // with the comma separator.
                        sb.Append(cImg.Data[y][x].ToString(CultureInfo.InvariantCulture));
                    }
                    sb.Append("\r\n");
                }
                File.WriteAllText(sFile, sb.ToString());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Pilatus 形式のヘッダ文字列 (TIFF の ImageDescription、CBF のヘッダ)
        /// </summary>
        private string GetHeaderText(clsHdfImage cImg)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            // Every line ends with CRLF except the final Software line.
            sb.AppendFormat(ci, "# Pixel_size {0} m x {1} m\r\n", cImg.XPixelSize, cImg.YPixelSize);
            sb.AppendFormat(ci, "# Exposure_time {0} s\r\n", cImg.CountTime);
            sb.AppendFormat(ci, "# Exposure_period {0} s\r\n", cImg.FramePeriod);
            sb.AppendFormat(ci, "# Wavelength {0} A\r\n", cImg.IncidentWavelength);
            sb.AppendFormat(ci, "# Detector_distance {0} m\r\n", cImg.DetectorDistance);
            sb.AppendFormat(ci, "# Beam_xy ({0}, {1}) pixels\r\n", cImg.BeamCenterX, cImg.BeamCenterY);
            sb.AppendFormat(ci, "# Data: {0}\r\n", cImg.TagName);
            sb.AppendFormat(ci, "# Software: {0}", cImg.Software);
            return sb.ToString();
        }
    }
}
