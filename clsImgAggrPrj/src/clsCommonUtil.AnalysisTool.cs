/*
 * Small helpers for the analysis tool: number-to-text with a fallback for NaN and infinity, left
 * padding, unit conversions (s to q, nm to Å), path trimming, text file reading, a check for a
 * running process, and a color swatch bitmap. The file reader reports failure through a false
 * return and an error out-parameter rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace clsImgAggrPrj
{
    #region 共通関数 (clsCommonUtil: AnalysisTool が使うもの)
    public static partial class clsCommonUtil
    {
        /// <summary>
        /// 数値の文字列 (NaN, ∞ は sDefault)。書式なしは一般書式
        /// </summary>
        public static string getStrNumericDouble(double dValue, string sDefault, string sFormat = "")
        {
            if (!dValue.checkDoubleValueEnable())
            {
                return sDefault;
            }
            // Invariant culture keeps '.' as the decimal point whatever the user's locale. An
            // empty format gives the general format.
            return dValue.ToString(sFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 左を sPad で埋めて iWidth 桁にする (例: "7", "0", 2 → "07")
        /// </summary>
        public static string getDisitNumPadding(string sNum, string sPad, int iWidth)
        {
            // Only the first character of sPad is used, and an empty sPad throws
            // IndexOutOfRangeException. Input longer than iWidth is returned untruncated.
            return sNum.PadLeft(iWidth, sPad[0]);
        }

        /// <summary>
        /// s → q (q = 2πs)
        /// </summary>
        public static double convSToQ(double dValue)
        {
            return 2 * Math.PI * dValue;
        }

        /// <summary>
        /// nm → Å (×10)
        /// </summary>
        public static double convNmToA(double dValue)
        {
            return dValue * 10;
        }

        /// <summary>
        /// 拡張子を除いたフルパス
        /// </summary>
        public static string getFilePathWithoutExtension(string sFile)
        {
            string sExt = Path.GetExtension(sFile);
            // Removes only the last extension: "a.b.dat" becomes "a.b". A name without a dot comes
            // back unchanged.
            return sExt.Length > 0 ? sFile.Substring(0, sFile.Length - sExt.Length) : sFile;
        }

        /// <summary>
        /// テキストファイルの全行
        /// </summary>
        public static bool getFileContents(string sFile, ref string[] retLines, ref string retErr)
        {
            try
            {
                // ReadAllLines accepts CR, LF or CRLF line endings. Any I/O exception becomes a
                // false return with its message.
                retLines = File.ReadAllLines(sFile);
                return true;
            }
            catch (Exception ex)
            {
                retErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 実行ファイル名 (拡張子は有っても無くても可) のプロセスが動いているか
        /// </summary>
        public static bool chkProcess(string sExeName)
        {
            // GetProcessesByName expects a name without extension, so "tool.exe" and "tool" both
            // match processes named tool.
            return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(sExeName)).Length > 0;
        }

        /// <summary>
        /// 色見本 (cBack の地に cFore の帯)
        /// </summary>
        public static Bitmap getSampleBitmap(Color cBack, Color cFore, int iWidth, int iHeight)
        {
            Bitmap bmp = new Bitmap(iWidth, iHeight);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(cBack);
                using (SolidBrush br = new SolidBrush(cFore))
                {
                    // The band is inset 1 pixel left and right, and starts a quarter of the way
                    // down with half the height (at least 1). For example, 20×12 gives a rectangle
                    // at (1, 3) sized 18×6.
                    g.FillRectangle(br, 1, iHeight / 4, iWidth - 2, Math.Max(1, iHeight / 2));
                }
            }
            return bmp;
        }
    }
    #endregion
}
