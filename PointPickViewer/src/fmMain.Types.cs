using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.IO.Compression;

using System.Windows.Forms.DataVisualization.Charting;
using Python.Runtime;

using clsImgAggrPrj;

namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        // ファイル リストビューの列
        private enum emFileListColumn
        {
            No,
            File
        }

        // カラーテーブルリストビューの列
        private enum emColorTableColumn
        {
            Color,
            R,
            G,
            B
        }

        #region Declaration
        private delegate void RemoteTraceDelegate();

        private enum emGraphSwitch
        {
            /// <summary>
            /// Values are chosen so Both (3) equals PointPick (1) plus Transmittance (2), which
            /// lets the two graph switches combine by addition or bitwise OR.
            /// </summary>
            None = 0             // なし
            , PointPick = 1      // Point pick
            , Transmittance = 2  // Transmittance
            , Both = 3           // Both
        }

        private struct stFileInfo
        {
            public string sFileName;
            public string sDate;

            public stFileInfo(string sDefFile = "", string sDefDate = "")
            {
                sFileName = sDefFile;
                sDate = sDefDate;
            }
        }

        private class clsProcessStartInfo
        {
            public int Pid { get; set; }
            public string MenuName { get; set; } = "";
            public string Exe { get; set; } = "";
            public string Args { get; set; } = "";

            /// <summary>
            /// Every argument has a default, so an entry can be built with no arguments. That gives
            /// empty strings and a Pid of 0.
            /// </summary>
            public clsProcessStartInfo(string sMenuName = "", string sExe = "", string sArgs = "", int iPid = 0)
            {
                MenuName = sMenuName;
                Exe = sExe;
                Args = sArgs;
                Pid = iPid;
            }
        }

        public struct stIntRange
        {
            public int Min;
            public int Max;

            /// <summary>
            /// Both bounds are stored as passed, and nothing here checks or swaps them.
            /// </summary>
            public stIntRange(int iMin = 0, int iMax = 0)
            {
                Min = iMin;
                Max = iMax;
            }
        }
        #endregion
    }
}
