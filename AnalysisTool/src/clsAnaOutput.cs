/*
 * Collects the analysis settings and results gathered in the image capture form so they remain
 * available after that form closes. It holds the output flags, the output path, the combined file
 * name, and two lists of analysis info and results. Clone and Clear cover every field.
 */
using System;
using System.Collections.Generic;

namespace NorleTor
{
    /// <summary>
    /// 画像取込フォームから得た解析情報(clsAnalysisInfo)クラスの集合体。
    /// 画像取込フォームを閉じた時に情報を保持する用途。
    /// </summary>
    public class clsAnaOutput : System.ICloneable
    {
        /// <summary>
        /// 解析条件ファイルにを個別出力するか。
        /// </summary>
        public bool bIndiv = false;

        /// <summary>
        /// 解析条件ファイルに統合して出力するか。
        /// </summary>
        public bool bCollect = false;

        /// <summary>
        /// 解析情報の出力パス。
        /// </summary>
        public string sPath = "";

        /// <summary>
        /// 解析条件ファイルに統合して出力するファイル名。
        /// </summary>
        public string sCollectFile = "";

        /// <summary>
        /// 解析情報クラス
        /// </summary>
        public List<clsAnalysisInfo> arrList = new List<clsAnalysisInfo>();

        /// <summary>
        /// 解析結果クラス
        /// </summary>
        public List<clsAnaGuiResult> arrResult = new List<clsAnaGuiResult>();

        public clsAnaOutput()
        {

        }

        /// <summary>
        /// 管理しているArrayListの内容をディープコピー。
        /// </summary>
        public clsAnaOutput Clone()
        {
            clsAnaOutput cAOP = null;
            cAOP = new clsAnaOutput();

            cAOP.sPath = sPath;
            cAOP.bIndiv = bIndiv;
            cAOP.bCollect = bCollect;
            cAOP.sCollectFile = sCollectFile;
            // The copied lists are new, so adding or removing entries on the clone does not touch
            // the original, but both copies still refer to the same clsAnalysisInfo and
            // clsAnaGuiResult objects.
            cAOP.arrList = new List<clsAnalysisInfo>(arrList);
            cAOP.arrResult = new List<clsAnaGuiResult>(arrResult);

            return cAOP;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// 保持している情報を全て消去。
        /// </summary>
        public void Clear()
        {
            sPath = "";
            bIndiv = false;
            bCollect = false;
            sCollectFile = "";
            // Lists are emptied in place rather than replaced, so references held elsewhere see
            // the change.
            arrList.Clear();
            arrResult.Clear();
        }
    }
}
