/*
 * Adds a folder-existence check and a counter-file delimiter lookup to clsConfigProcess. Both
 * report problems through the shared ErrMsg property and a false return.
 */
using System;
using System.IO;

namespace clsImgAggrPrj
{
    #region システム設定処理 (clsConfigProcess: AnalysisTool が使うもの)
    public partial class clsConfigProcess
    {
        /// <summary>
        /// カウンタファイルの区切り (clsFacility.Split: 0 タブ, 1 カンマ, 2 空白)
        /// </summary>
        private static readonly string[] COUNT_FILE_SPLIT_NAME = { "Tab", "Comma", "Space" };
        /// <summary>
        /// Both arrays are read with the same index, so they must keep the same length and order.
        /// </summary>
        private static readonly char[] COUNT_FILE_SPLIT_CHAR = { '\t', ',', ' ' };

        /// <summary>
        /// 設定フォルダの確認 (存在しなければ ErrMsg)
        /// </summary>
        public bool fixSpell(string sPath)
        {
            // Clears ErrMsg first so a message left by an earlier call is not reported.
            ErrMsg = "";
            if (!Directory.Exists(sPath))
            {
                ErrMsg = "Error: Folder does not exist.\r\n[" + sPath + "]";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 区切りフラグから区切りの名前と文字
        /// </summary>
        public bool getCountFileSplit(int iSplit, ref string retName, ref char retSplit)
        {
            // The bound comes from the char array, so -1 or 3 fails. ErrMsg is not cleared when
            // the lookup succeeds.
            if (iSplit < 0 || iSplit >= COUNT_FILE_SPLIT_CHAR.Length)
            {
                ErrMsg = "Error: Unknown delimiter. [" + iSplit + "]";
                return false;
            }
            retName = COUNT_FILE_SPLIT_NAME[iSplit];
            retSplit = COUNT_FILE_SPLIT_CHAR[iSplit];
            return true;
        }
    }
    #endregion
}
