using System;
using System.IO;
using System.Windows.Forms;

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

        #region メッセージ表示
        public enum MsgType
        {
            Error,
            Question,
        }

        /// <summary>
        /// メッセージ表示 (kind は MessageBoxButtons の値)
        /// </summary>
        public static DialogResult showMsg(string sMsg, int iKind = 0)
        {
            MessageBoxButtons btn = (MessageBoxButtons)iKind;
            MessageBoxIcon icon = MessageBoxIcon.Warning;
            if (btn == MessageBoxButtons.YesNo || btn == MessageBoxButtons.YesNoCancel)
            {
                icon = MessageBoxIcon.Question;
            }
            return MessageBox.Show(sMsg, " ", btn, icon);
        }

        public static DialogResult showMsg(string sMsg, MessageBoxButtons btn)
        {
            return showMsg(sMsg, (int)btn);
        }

        public static DialogResult showMsg(string sMsg, MessageBoxIcon icon)
        {
            return MessageBox.Show(sMsg, " ", MessageBoxButtons.OK, icon);
        }

        public static DialogResult showMsg(string sMsg, MsgType emType)
        {
            if (emType == MsgType.Question)
            {
                return showMsg(sMsg, MessageBoxButtons.YesNo);
            }
            return MessageBox.Show(sMsg, " ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

        public static string getFileNameWithoutExtension(string sFile)
        {
            return Path.GetFileNameWithoutExtension(sFile);
        }
    }
    #endregion
}
