/*
 * Holds the state of one graph window as a record: its id, plot mode, standardization state, class
 * number, display name, output type, window handle and the list of files plotted in it. Clone
 * gives a copy with its own file list, and Clear resets every field to its default while keeping
 * the same list instance.
 */
using System;
using System.Collections.Generic;

namespace NorleTor
{
    /// <summary>
    /// グラフフォームで管理するグラフフォームのタグに格納した情報クラス
    /// </summary>
    public class clsAnaFrmInfo : System.ICloneable
    {
        /// <summary>
        /// Assigned by clsAnalysisPlot.AddArrAnaListInfo as the list count at the moment of adding.
        /// </summary>
        public int iId = 0;
        public emAnaPltMode emClass = emAnaPltMode.None;
        public emStdState emState = emStdState.None;
        public int iClsNo = 0;
        public string sName = "";
        public string sOutputType = "";
        public IntPtr hwndFrm = IntPtr.Zero;
        public List<string> arrFile = new List<string>();

        public clsAnaFrmInfo Clone()
        {
            clsAnaFrmInfo cInfo = null;

            cInfo = new clsAnaFrmInfo();
            cInfo.iId = this.iId;
            cInfo.emClass = this.emClass;
            cInfo.emState = this.emState;
            cInfo.iClsNo = this.iClsNo;
            cInfo.sName = this.sName;
            cInfo.sOutputType = this.sOutputType;
            cInfo.hwndFrm = this.hwndFrm;
            // A new list is built, so adding or removing files on the copy leaves the original
            // untouched; the strings themselves are immutable.
            cInfo.arrFile = new List<string>(this.arrFile);

            return cInfo;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// 情報クラスの内容を消去する。
        /// </summary>
        public void Clear()
        {
            this.iId = 0;
            this.emClass = emAnaPltMode.None;
            this.emState = emStdState.None;
            this.iClsNo = 0;
            this.sName = "";
            this.sOutputType = "";
            this.hwndFrm = System.IntPtr.Zero;
            // The existing list is emptied in place, so any reference to it taken earlier also
            // sees it empty.
            this.arrFile.Clear();
        }
    }
}
