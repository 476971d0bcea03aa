/*
 * Keeps a user-built list of analysis files and opens plot windows for it on a Windows Forms user
 * control. Init must run first: it stores the main form, the config objects and the plotter, then
 * sets the initial control state, the tab order and the event handlers. Files come from the Browse
 * dialog or from drag and drop, and both paths go through EntryDatFileAnalysisList. That method
 * adds files that pass the extension and duplicate checks to _arrAnalysisList and rebuilds the
 * list box from it. Each plot button checks the list count against AnalysisMaxPlot and passes a
 * copy of the list, with a plot mode, to the main form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace NorleTor
{
    public partial class uclAnaControl : UserControl
    {
        public uclAnaControl()
        {
            InitializeComponent();
        }

        private const string DEF_STR = "---";

        private const int CTRL_WATER_TOP = 218;
        private const int CTRL_WATER_IMAGE_HEIGHT = 174;
        private const int CTRL_WATER_DGV_HEIGHT = 121;

        private const int CTRL_GC_TOP = 197;
        private const int CTRL_GC_DGV_HEIGHT = 100;
        private const int CTRL_GC_IMAGE_HEIGHT = 188;

        /// <summary>
        /// Set only by Init, by casting the form it receives; plot requests and the extension check
        /// go through it.
        /// </summary>
        private fmMain FORM_MAIN;

        private clsImgAggrPrj.clsConfigProcess _cConfProc;
        private clsAnalysisToolConfigProcess _cAnaConfProc = null;
        private stLinkageExternalExe _stLinkageExternalExe;

        /// <summary>
        /// Replaced by the plotter passed to Init; it is used to look up the display name for each
        /// plot mode.
        /// </summary>
        clsAnalysisPlot CLS_ANAPLT = new clsAnalysisPlot();

        #region "変数"
        private uclAnaLst UCL_LIST;
        /// <summary>
        /// Backing list of registered file paths, in the order they were added. The list box is
        /// always rebuilt from it, so a list box index is also an index into this list.
        /// </summary>
        private List<string> _arrAnalysisList = new List<string>();

        private Boolean _bFlounder;
        private Boolean _bDebug;

        /// <summary>
        /// Set to the reselected index after a delete and reset to -1 while an item is being
        /// removed.
        /// </summary>
        private int _iBefreIndex = -1;

        #endregion

        #region デストラクタ
        /// <summary>
        /// When the finalizer runs, it drops the references to the main form, the config and the
        /// plotter, then requests a garbage collection.
        /// </summary>
        ~uclAnaControl()
        {
            FORM_MAIN = null;
            _cConfProc = null;
            CLS_ANAPLT = null;
            GC.Collect(); //ガーベッジコレクション
        }
        #endregion

        #region "Public メソッド"
        /// <summary>
        /// The order matters: fields are assigned before InitControl, because InitControl reads
        /// _cAnaConfProc and _bFlounder. Events are wired last, so no handler runs before its state
        /// exists. The cast throws if frm is not an fmMain. The linkage struct is rebuilt from its
        /// three flags rather than stored as received.
        /// </summary>
        public void Init(Form frm, clsAnalysisPlot cAnaPlt, clsConfigProcess cConf, clsAnalysisToolConfigProcess cAnaConf, stLinkageExternalExe stLinkageExe, bool bFlounder, bool bDebug)
        {
            FORM_MAIN = (fmMain)frm;

            _cConfProc = cConf;
            _cAnaConfProc = cAnaConf;

            CLS_ANAPLT = cAnaPlt;

            _stLinkageExternalExe = new stLinkageExternalExe(stLinkageExe.bLinkageGnuplot, stLinkageExe.bLinkageAtsas, stLinkageExe.bLinkageAutorgTalvitec);

            _bFlounder = bFlounder;
            _bDebug = bDebug;

            InitControl();
            SetTabIndex();
            InitEvent();
        }
        #endregion

        #region "Private メソッド"
        #region "値変更"
        private void InitControl()
        {
            lstAnalysisList.Items.Clear();
            // Starts the count label at 0, placed by the list box's right edge.
            clsGuiUtil.lblFileNum_SetText(lblListNum, lstAnalysisList.Left + lstAnalysisList.Width, 0, true);

            lblNotice_SetText(_cAnaConfProc.ANA_SYSTEM_INFO.AnalysisMaxPlot);

            Boolean bLnY = true;
            Boolean bGuinier = true;
            Boolean bKratky = true;
            Boolean bNKratky = true;
            // In Flounder mode only the LogY plot stays available; the Guinier, Kratky and
            // N_Kratky buttons are disabled.
            if (_bFlounder)
            {
                bGuinier = false;
                bKratky = false;
                bNKratky = false;
            }
            btnLnY.Enabled = bLnY;
            btnGuinier.Enabled = bGuinier;
            btnKratky.Enabled = bKratky;
            btnNKratky.Enabled = bNKratky;

        }

        /// <summary>
        /// Tab order is counted separately for each container, so numbering restarts at 0 for the
        /// controls inside grpAnalysis.
        /// </summary>
        private void SetTabIndex()
        {
            int index = 0;

            grpAnalysis.TabIndex = index++;
            btnLnY.TabIndex = index++;
            btnGuinier.TabIndex = index++;
            btnKratky.TabIndex = index++;
            btnNKratky.TabIndex = index++;

            index = 0;

            lstAnalysisList.TabIndex = index++;
            btnListBrowse.TabIndex = index++;
            btnListClear.TabIndex = index++;
            btnListDelete.TabIndex = index++;
        }
        #endregion

        #region "イベント"
        private void InitEvent()
        {
            this.btnListBrowse.Click += new System.EventHandler(btnListBrowse_Click);
            this.btnListDelete.Click += new System.EventHandler(btnListDelete_Click);
            this.btnListClear.Click += new System.EventHandler(btnListClear_Click);

            this.lstAnalysisList.DragDrop += new System.Windows.Forms.DragEventHandler(lstAnalysisList_DragDrop);
            this.lstAnalysisList.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
            this.lstAnalysisList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(lstAnalysisList_PreviewKeyDown);

            this.btnKratky.Click += new System.EventHandler(btnKratky_Click);
            this.btnNKratky.Click += new System.EventHandler(btnN_Kratky_Click);
            this.btnGuinier.Click += new System.EventHandler(btnGuinier_Click);
            this.btnLnY.Click += new System.EventHandler(btnLnY_Click);
        }
        #endregion
        #endregion

        #region "外部アクセス"

        /// <summary>
        /// Changes only the notice text; the limit itself is read from _cAnaConfProc each time
        /// CheckAnalysisLn runs.
        /// </summary>
        public void SetNoticeText(int iMaxPlot)
        {
            lblNotice_SetText(iMaxPlot);
        }
        #endregion

        #region "文字列チェック"
        private Boolean CheckEntryDat(string file)
        {
            Boolean bRet = true;

            // string.Equals is an exact, case-sensitive comparison with the first configured save
            // extension, so the file's extension must match it character for character.
            if (clsCommonUtil.getFileExtension(file).Equals(FORM_MAIN.SAVE_FILE_EXTENSION[0]) == false)
            {
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 登録可能なファイルか
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        public Boolean CheckAnalysisType(string sFile, ref string retErr)
        {
            Boolean bRet = true;
            // retErr is reset on every call, so a caller that appends it in a loop gets only the
            // current file's line, for example "- Not dat file. [x.txt]" followed by a line break.
            retErr = "";

            Boolean isErr = false;
            string errMsg = "";

            //-- 拡張子チェック
            if (!CheckEntryDat(sFile))
            {
                isErr = true;
                errMsg = "Not dat file.";
            }

            if (isErr == true)
            {
                retErr = "- " + errMsg + " [" + sFile + "]" + "\r\n";
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Analysisで登録されているファイルリストが正しいか
        /// </summary>
        /// <param name="arrFile"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private Boolean CheckAnalysisLn(string[] arrFile, ref string retErr)
        {
            Boolean bRet = true;
            retErr = "";

            // The return value is decided by the two count checks. For example, with
            // AnalysisMaxPlot 10, 0 files or 11 files fail, while 1 to 10 files go on to the
            // per-file extension checks.
            if (arrFile.Length == 0)
            {
                retErr = "- Please set the [Analysis file list].\r\n";
                bRet = false;
            }
            else if (arrFile.Length > _cAnaConfProc.ANA_SYSTEM_INFO.AnalysisMaxPlot)
            {
                retErr = "- The number of the selected file exceeds the maximum value.(MAX: " + _cAnaConfProc.ANA_SYSTEM_INFO.AnalysisMaxPlot.ToString() + ")" + "\r\n";
                bRet = false;
            }
            else
            {
                for (int i = 0; i < arrFile.Length; i++)
                {
                    // Each file gets a fresh buffer, and the messages for files that fail the
                    // extension check are appended to retErr in list order.
                    string retErr2 = "";
                    if (!CheckAnalysisType(arrFile[i], ref retErr2))
                    {
                        retErr += retErr2;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// 解析対象に登録済みかどうか
        /// </summary>
        /// <param name="sFile"></param>
        /// <returns></returns>
        private Boolean CheckDuplicateAnaEntry(string sFile)
        {
            Boolean bRet = true;

            // IndexOf compares strings exactly, so two paths that differ only in letter case count
            // as different entries. The method returns true when the file is not yet registered.
            int iRet = _arrAnalysisList.IndexOf(sFile);
            if (iRet >= 0)
            {
                bRet = false;
            }

            return bRet;
        }
        #endregion

        #region "ダイアログ関連"
        ///<summary>
        /// ファイルダイアログでファイル選択
        /// 追加したファイルを解析対象リストストに反映する
        ///</summary>
        /// <param name="arrFile">ファイル</param>
        public void EntryDatFileAnalysisList(string[] arrFile)
        {
            string retErr = "";

            string invalidFile = "";

            string errMsg = "";
            List<string> validFiles = new List<string>();

            // If sortList fails, its message is shown and the current list stays unchanged.
            if (!clsCommonUtil.sortList(arrFile, ref validFiles, ref errMsg))
            {
                clsCommonUtil.showMsg(errMsg, (int)eImgMsgBoxButtons.OK);
                return;
            }

            // Of the files sortList returns, those that fail the extension check are collected for
            // one message, and duplicates are skipped without a message. For example, with a.dat
            // registered, the input [a.dat, b.dat, c.txt] appends b.dat, reports c.txt and ignores
            // a.dat.
            foreach (string newFile in validFiles.ToArray())
            {
                //-- 解析対象に登録できるファイルか
                if (CheckAnalysisType(newFile, ref retErr))
                {
                    //-- 解析対象に登録済みかどうか
                    if (CheckDuplicateAnaEntry(newFile))
                    {
                        _arrAnalysisList.Add(newFile);
                    }
                }
                else
                {
                    invalidFile += retErr;
                }
            }

            //-- おかしなデータか
            if (invalidFile.Length > 0)
            {
                string strMsg = "Invalid file has been selected.\r\n\r\n" + invalidFile;
                clsCommonUtil.showMsg(strMsg, (int)eImgMsgBoxButtons.OK);
            }

            // Rebuilding the list box from _arrAnalysisList keeps both in the same order before
            // the count label is refreshed.
            lstAnalysisList_Set();  //解析対象を登録
            clsGuiUtil.lblFileNum_SetText(lblListNum, lstAnalysisList.Left + lstAnalysisList.Width, _arrAnalysisList.Count, false);
        }

        private Boolean GetDatFileToDialogBox(string sPath, Boolean bMulti, ref string[] retFiles, ref string retErr)
        {
            string sFilter = "dat file(*.dat)|*.dat";
            // retFiles stays null unless the user confirms the dialog.
            retFiles = null;

            return SelectFile(sFilter, sPath, bMulti, ref retFiles);
        }

        /// <summary>
        /// ファイル選択ダイアログ処理
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="path"></param>
        /// <param name="multi"></param>
        /// <returns></returns>
        private Boolean SelectFile(string filter, string path, Boolean multi, ref string[] retFiles)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            Boolean bRet = false;

            try
            {
                //ファイルの種類
                dialog.Filter = filter;

                //ダイアログボックスのタイトル
                dialog.Title = "select the file.";

                dialog.Multiselect = multi;

                //ダイアログボックスシ初期表示パス
                if (path.Length > 0)
                {
                    dialog.InitialDirectory = path;
                }

                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;

                // ShowDialog blocks until the user closes the dialog; only OK returns true and
                // fills retFiles with every selected path.
                DialogResult result = dialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    bRet = true;
                    retFiles = dialog.FileNames;
                }
            }
            catch (Exception ex)
            {
                // An exception is shown to the user and the method returns false, so callers treat
                // it like a cancel.
                clsCommonUtil.showMsg("Err selectFile: " + ex.Message + "\r\n\r\n" + ex.StackTrace, (int)eImgMsgBoxButtons.OK);
            }
            finally
            {
                // The dialog is disposed whether the user confirmed, cancelled or an error
                // occurred.
                if (dialog != null)
                {
                    dialog.Dispose();
                    dialog = null;
                }
            }

            return bRet;
        }
        #endregion

        #region "ボタンイベント"
        /// <summary>
        /// リスト作成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnListBrowse_Click(object sender, EventArgs e)
        {
            string sPath = "";
            string[] pFiles = null;
            string retErr = "";

            // Opens the dialog in its default folder with multiple selection; nothing changes if
            // the user cancels.
            if (GetDatFileToDialogBox(sPath, true, ref pFiles, ref retErr))
            {
                EntryDatFileAnalysisList(pFiles);
                lstAnalysisList.Focus();
            }
        }
        /// <summary>
        /// リストから一つ削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnListDelete_Click(object sender, EventArgs e)
        {
            int cnt = _arrAnalysisList.Count;
            if (cnt == 0)
                return;

            int idx = lstAnalysisList.SelectedIndex;

            if (idx == -1)
                return;

            // The item is removed only after the user confirms. If the user declines, the same
            // index is selected again below.
            lstAnalysisList_Delete(idx);
            lstAnalysisList.Focus();

            //次のインデックスを新規に設定
            if (lstAnalysisList.Items.Count > 0)
            {
                // When the last item was deleted, the selection wraps to the top. For example,
                // with 3 items, deleting index 2 leaves 2 items, and since 2 >= 2 index 0 is
                // selected.
                if (lstAnalysisList.Items.Count <= idx)
                {
                    idx = 0;
                }

                lstAnalysisList.SelectedIndex = idx;
                _iBefreIndex = idx;
            }

            clsGuiUtil.lblFileNum_SetText(lblListNum, lstAnalysisList.Left + lstAnalysisList.Width, _arrAnalysisList.Count, false);
        }

        /// <summary>
        /// リストをクリア
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnListClear_Click(object sender, EventArgs e)
        {
            int cnt = _arrAnalysisList.Count;
            if (cnt == 0)
                return;

            // Both the backing list and the list box are cleared, so they stay in step, and the
            // count label returns to 0.
            if (clsCommonUtil.showMsg("Analysis list clear?", (int)eImgMsgBoxButtons.YesNo) == DialogResult.Yes)
            {
                _arrAnalysisList.Clear();
                lstAnalysisList.Items.Clear();
                clsGuiUtil.lblFileNum_SetText(lblListNum, lstAnalysisList.Left + lstAnalysisList.Width, 0, true);
            }
        }

        /// <summary>
        /// Log(y) Plot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLnY_Click(object sender, EventArgs e)
        {
            //解析対象ファイルが正しいか
            string retErr = "";
            // On failure only the error text is shown and no plot window opens.
            if (!CheckAnalysisLn(_arrAnalysisList.ToArray(), ref retErr))
            {
                clsCommonUtil.showMsg(retErr, (int)eImgMsgBoxButtons.OK);
                return;
            }
            else
            {
                clsAnaFrmInfo info = new clsAnaFrmInfo();
                info.emClass = emAnaPltMode.Log;
                info.sName = CLS_ANAPLT.GetListName(info.emClass);
                // A copy is passed, so later adds or deletes in this control don't change the file
                // list of a plot that is already open.
                info.arrFile = new List<string>(_arrAnalysisList);

                FORM_MAIN.AddFrmAnaPlt(info);
            }
        }

        private void btnKratky_Click(object sender, EventArgs e)
        {
            //解析対象ファイルが正しいか
            string retErr = "";
            // Same steps as the LogY button; only the plot mode differs.
            if (!CheckAnalysisLn(_arrAnalysisList.ToArray(), ref retErr))
            {
                clsCommonUtil.showMsg(retErr, (int)eImgMsgBoxButtons.OK);
                return;
            }
            else
            {
                clsAnaFrmInfo info = new clsAnaFrmInfo();
                info.emClass = emAnaPltMode.Kratky;
                info.sName = CLS_ANAPLT.GetListName(info.emClass);
                info.arrFile = new List<string>(_arrAnalysisList);

                FORM_MAIN.AddFrmAnaPlt(info);
            }
        }

        private void btnN_Kratky_Click(object sender, EventArgs e)
        {
            //解析対象ファイルが正しいか
            string retErr = "";
            // Same steps as the LogY button, using the N_Kratky mode.
            if (!CheckAnalysisLn(_arrAnalysisList.ToArray(), ref retErr))
            {
                clsCommonUtil.showMsg(retErr, (int)eImgMsgBoxButtons.OK);
                return;
            }
            else
            {
                clsAnaFrmInfo info = new clsAnaFrmInfo();
                info.emClass = emAnaPltMode.N_Kratky;
                info.sName = CLS_ANAPLT.GetListName(info.emClass);
                info.arrFile = new List<string>(_arrAnalysisList);

                FORM_MAIN.AddFrmAnaPlt(info);
            }
        }

        private void btnGuinier_Click(object sender, EventArgs e)
        {
            //解析対象ファイルが正しいか
            string retErr = "";
            // Same steps as the LogY button, using the Guinier mode.
            if (!CheckAnalysisLn(_arrAnalysisList.ToArray(), ref retErr))
            {
                clsCommonUtil.showMsg(retErr, (int)eImgMsgBoxButtons.OK);
                return;
            }
            else
            {
                clsAnaFrmInfo info = new clsAnaFrmInfo();
                info.emClass = emAnaPltMode.Guinier;
                info.sName = CLS_ANAPLT.GetListName(info.emClass);
                info.arrFile = new List<string>(_arrAnalysisList);

                FORM_MAIN.AddFrmAnaPlt(info);
            }
        }
        #endregion

        #region "リスト操作"
        /// <summary>
        /// listboxでDelキー押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstAnalysisList_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            if (_arrAnalysisList.Count == 0)
                return;

            // The Delete key reuses the Delete button handler, so it asks the same confirmation
            // and moves the selection the same way.
            if (e.KeyCode == Keys.Delete)
            {
                this.btnListDelete_Click(sender, e);
            }
        }

        /// <summary>
        /// 解析対象のファイルリストをlistboxにセット
        /// </summary>
        private void lstAnalysisList_Set()
        {
            // Clears the list box and adds the paths again in list order, which keeps list box
            // indices equal to _arrAnalysisList indices.
            lstAnalysisList.Items.Clear();
            for (int i = 0; i < _arrAnalysisList.Count; i++)
            {
                string file = _arrAnalysisList[i];
                lstAnalysisList.Items.Add(file);
            }
        }

        /// <summary>
        /// ファイルリスト削除
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
        private Boolean lstAnalysisList_Delete(int idx)
        {
            // idx comes from the list box selection, and that is valid here only because the list
            // box mirrors _arrAnalysisList. The confirmation shows only the file name, not the
            // full path.
            string fileName = _arrAnalysisList[idx];

            if (clsCommonUtil.showMsg("Are you sure you want to delete?" + "\r\n" + "[" + clsCommonUtil.getFileName(fileName) + "]", (int)eImgMsgBoxButtons.YesNo) == DialogResult.No)
            {
                return false;
            }

            // The list box is rebuilt after RemoveAt, so the item after the removed one moves up
            // into idx.
            _iBefreIndex = -1;
            _arrAnalysisList.RemoveAt(idx);

            lstAnalysisList_Set();
            return true;
        }

        /// <summary>
        /// ドラック＆ドロップ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstAnalysisList_DragDrop(object sender, DragEventArgs e)
        {
            // Only file drops are handled; any other dragged data is ignored.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // ドロップされたすべてのファイル名を取得する
                string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                string errMsg = "";
                List<string> files = new List<string>();
                // Files pass through sortList here and again inside EntryDatFileAnalysisList; a
                // failure here stops the drop before anything is registered.
                if (!clsCommonUtil.sortList(fileName, ref files, ref errMsg))
                {
                    clsCommonUtil.showMsg(errMsg, (int)eImgMsgBoxButtons.OK);
                    return;
                }

                EntryDatFileAnalysisList(files.ToArray());
            }
        }
        #endregion

        #region "注意文"
        private void lblNotice_SetText(int iMaxPlot)
        {
            string strtext = "";
            // For example, iMaxPlot 20 produces "(MAX 20 files)".
            strtext = "(MAX " + iMaxPlot.ToString() + " files)";

            this.lblNotice.Text = strtext;
        }
        #endregion
    }
}
