/*
 * Shared WinForms helpers: layout suspension around bulk updates, focus highlighting and drop
 * handlers to be wired as control events, DataGridView clearing, count and number labels, file and
 * folder dialogs, and a BackgroundWorker cancel check. Each helper works only on the controls
 * passed to it; the one shared value is the "---" placeholder used by the label setters.
 * BeginUpdate and EndUpdate are meant to be paired on the same control. On cancel, selectFolder
 * has already cleared its ref result, while selectFileOne and selectFileMulti leave theirs
 * unchanged and return false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    #region GUI 共通関数 (clsGuiUtil)
    /// <summary>
    /// GUI 共通関数
    /// </summary>
    public static partial class clsGuiUtil
    {
        /// <summary>
        /// Placeholder text that the label setters show when bDef is true.
        /// </summary>
        const string DEF_STR = "---";

        #region 描画抑止
        /// <summary>
        /// 描画抑止 (WM_SETREDRAW はこの環境にないためレイアウトを止める)
        /// </summary>
        public static void BeginUpdate(Control ctl)
        {
            // Only layout is suspended, so property changes can still repaint; suspensions nest,
            // and each needs a matching EndUpdate.
            ctl.SuspendLayout();
        }

        public static void EndUpdate(Control ctl)
        {
            try
            {
                // ResumeLayout runs any pending layout once the suspend count returns to zero, and
                // Refresh then repaints at once; any exception from either call is swallowed.
                ctl.ResumeLayout();
                ctl.Refresh();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region control共通イベント
        public static void control_Enter(object sender, EventArgs e)
        {
            ControlSetColor((Control)sender, true);
        }

        public static void control_Leave(object sender, EventArgs e)
        {
            ControlSetColor((Control)sender, false);
        }

        /// <summary>
        /// Behaves exactly like control_Leave.
        /// </summary>
        public static void ntb_Leave(object sender, EventArgs e)
        {
            ControlSetColor((Control)sender, false);
        }

        /// <summary>
        /// ファイルのドロップを受け付ける
        /// </summary>
        public static void control_DragEnter(object sender, DragEventArgs e)
        {
            // Link is offered only for file-list drops; any other data gets None, which shows the
            // no-drop cursor and refuses the drop.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Link : DragDropEffects.None;
        }

        private static void ControlSetColor(Control ctl, bool bFocus)
        {
            // Null or disabled controls are left as they are, so a control disabled while
            // highlighted keeps its yellow background after Leave.
            if (ctl != null && ctl.Enabled)
            {
                // Focus gives pale yellow (255, 255, 204) and leaving gives white; a grid's empty
                // background area is painted to match.
                ctl.BackColor = bFocus ? System.Drawing.Color.FromArgb(255, 255, 204) : System.Drawing.Color.FromArgb(255, 255, 255);
                if (ctl is DataGridView)
                {
                    ((DataGridView)ctl).BackgroundColor = ctl.BackColor;
                }
            }
        }

        /// <summary>
        /// ドロップされたファイル (1 件、拡張子 sExt: ドット有無どちらも可) をテキストボックスへ
        /// </summary>
        public static void txtFile_DragDrop(TextBox txt, string[] arrFile, string sExt)
        {
            if (arrFile == null || arrFile.Length != 1)
            {
                return;
            }
            // sExt may be "csv" or ".csv", since both become ".csv" here. On a wrong extension a
            // message is shown and the text box keeps its old text.
            if (!clsCommonUtil.checkFileExtension(arrFile[0], "." + sExt.TrimStart('.')))
            {
                clsCommonUtil.showMsg(string.Format("- The file extension is wrong.\r\n\r\n[{0}]", arrFile[0]));
                return;
            }
            txt.Text = arrFile[0];
        }
        #endregion

        #region DataGridView
        public static void dgv_Clear(DataGridView dgv)
        {
            // Null or already empty grids are skipped.
            if (dgv != null && dgv.Rows.Count > 0)
            {
                dgv.Rows.Clear();
            }
        }

        public static void dgv_ClearSelection(DataGridView dgv)
        {
            if (dgv != null)
            {
                dgv.ClearSelection();
                // ClearSelection keeps the current cell; setting it to null means no cell is
                // current either.
                dgv.CurrentCell = null;
            }
        }
        #endregion

        #region ラベル
        /// <summary>
        /// ファイル数ラベル ("n file(s)")
        /// </summary>
        public static void lblFileNum_SetText(Label lbl, int iFileNum, bool bDef = false)
        {
            lbl.Text = bDef ? DEF_STR : clsCommonUtil.getFileNumStr(iFileNum);
        }

        /// <summary>
        /// ファイル数ラベル (右端を iLeftEnd に揃える)
        /// </summary>
        public static void lblFileNum_SetText(Label lbl, int iLeftEnd, int iFileNum, bool bDef)
        {
            lblFileNum_SetText(lbl, iFileNum, bDef);
            // The label's new width is used to place its right edge at iLeftEnd: width 60 and
            // iLeftEnd 400 give Left 340. This holds only if the width already fits the new text.
            lbl.Left = iLeftEnd - lbl.Width;
        }

        /// <summary>
        /// ファイル数ラベル (右端を一覧 ctlList の右端に揃える)
        /// </summary>
        public static void lblFileNum_SetText(Label lbl, Control ctlList, int iFileNum, bool bDef = false)
        {
            lblFileNum_SetText(lbl, ctlList.Right, iFileNum, bDef);
        }

        /// <summary>
        /// 数値ラベル (bDef: "---")
        /// </summary>
        public static void lbl_SetTextDouble(Label lbl, double dValue, string sFormat, bool bDef = false)
        {
            // sFormat is a .NET numeric format applied in the current culture; for example "F3"
            // turns 1.23456 into "1.235".
            lbl.Text = bDef ? DEF_STR : dValue.ToString(sFormat);
        }
        #endregion

        #region ファイル選択
        /// <summary>
        /// ファイル選択のフィルタ (例: ".h5" → "h5 file(*.h5)|*.h5")
        /// </summary>
        public static string getFileFilter(string[] arrExt)
        {
            List<string> lstFilter = new List<string>();
            foreach (string sExt in arrExt)
            {
                string sName = sExt.TrimStart('.');
                // For [".h5", "csv"] this gives "h5 file(*.h5)|*.h5|csv file(*.csv)|*.csv"; an
                // empty array gives "".
                lstFilter.Add(string.Format("{0} file(*.{0})|*.{0}", sName));
            }
            return string.Join("|", lstFilter);
        }

        /// <summary>
        /// フォルダ選択 (キャンセルは "")
        /// </summary>
        public static void selectFolder(string sPath, ref string retPath)
        {
            retPath = "";
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.Description = "Please select a folder.";
                // An empty start path falls back to the user's Documents folder.
                fbd.SelectedPath = sPath.Length > 0 ? sPath : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    retPath = fbd.SelectedPath;
                }
            }
        }

        public static bool selectFileOne(string sFilter, string sInitDir, ref string sFile, ref string sErr)
        {
            string[] arrFile = selectFile(sFilter, sInitDir, false);
            if (arrFile == null)
            {
                return false;
            }
            sFile = arrFile[0];
            return true;
        }

        public static bool selectFileMulti(string sFilter, string sInitDir, ref string[] arrFile, ref string sErr)
        {
            string[] arrSelect = selectFile(sFilter, sInitDir, true);
            if (arrSelect == null)
            {
                return false;
            }
            arrFile = arrSelect;
            return true;
        }

        /// <summary>
        /// ファイル選択ダイアログ (キャンセルは null)
        /// </summary>
        private static string[] selectFile(string sFilter, string sInitDir, bool bMulti)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = sFilter;
                ofd.InitialDirectory = sInitDir;
                ofd.Multiselect = bMulti;
                // FileNames is used in both modes; with Multiselect off it holds one path. Cancel
                // gives null, which both callers turn into false.
                return ofd.ShowDialog() == DialogResult.OK ? ofd.FileNames : null;
            }
        }

        /// <summary>
        /// 保存ファイル選択 (キャンセルは "")
        /// </summary>
        public static string getSaveFile(string sFilter, string sDefExt, string sTitle, string sInitDir, string sDefName)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = sFilter;
                sfd.DefaultExt = sDefExt;
                sfd.Title = sTitle;
                sfd.InitialDirectory = sInitDir;
                // Only the file-name part of sDefName is prefilled; its folder is dropped, and
                // sInitDir sets the folder instead.
                sfd.FileName = System.IO.Path.GetFileName(sDefName);
                return sfd.ShowDialog() == DialogResult.OK ? sfd.FileName : "";
            }
        }
        #endregion

        #region BackgroundWorker
        /// <summary>
        /// キャンセル要求があれば e.Cancel を立てて false
        /// </summary>
        public static bool checkRunProcCancel(System.ComponentModel.BackgroundWorker bw, System.ComponentModel.DoWorkEventArgs e)
        {
            // Meant to be polled inside DoWork. Setting e.Cancel makes RunWorkerCompleted report
            // Cancelled, and the false return tells the loop to stop.
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                return false;
            }
            return true;
        }
        #endregion
    }
    #endregion
}
