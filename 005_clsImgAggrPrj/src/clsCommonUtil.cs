using System;
using System.IO;

namespace clsImgAggrPrj
{
    #region 共通関数 (clsCommonUtil)
    /// <summary>
    /// 共通関数 (拡張メソッドを含むため static)
    /// </summary>
    public static partial class clsCommonUtil
    {
        /// <summary>
        /// 数値が有効 (NaN, ∞ でない) か
        /// </summary>
        public static bool checkDoubleValueEnable(this double dValue)
        {
            return !(double.IsNaN(dValue) || double.IsInfinity(dValue));
        }

        /// <summary>
        /// max &lt; min なら入れ替え
        /// </summary>
        public static void checkMaxMin(ref double dMax, ref double dMin)
        {
            if (dMax < dMin)
            {
                double dTmp = dMax;
                dMax = dMin;
                dMin = dTmp;
            }
        }

        /// <summary>
        /// ファイル内容をバイト配列で取得
        /// </summary>
        public static bool GetFileContentsToByte(string sFile, ref byte[] arrBuff, ref string sMsg)
        {
            try
            {
                arrBuff = File.ReadAllBytes(sFile);
                return true;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                return false;
            }
        }

        public static string getFileNameWithoutExtension(string sFile)
        {
            return Path.GetFileNameWithoutExtension(sFile);
        }
    }
    #endregion
}
