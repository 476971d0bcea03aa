/*
 * Main window of the renamer. The user picks an input folder and loads its files, filters them
 * with one checkbox per extension and a start-of-name search, and moves chosen entries into an
 * ordered target list. The targets are then renamed or copied to an output folder with sequential
 * zero-padded numbers. Three lists carry the state: _AllFiles from the last folder load,
 * _SearchFiles with names whose extension is checked, and _EntryFiles with the targets in
 * processing order. Both grids are rebuilt from these lists rather than edited row by row. Start
 * validates, asks for confirmation and runs clsFileManageFunc on a worker thread with a snapshot
 * of _EntryFiles. Status updates marshal onto the UI thread through Invoke, and
 * EndPrc_RenameProcess reports the result, clears the targets on success, and reloads or closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FileManager
{
    public partial class fmMain : Form
	{
        // 列挙体
        public enum emListIndex
        {
            /// <summary>
            /// Cell indexes shared by dgvAllFile and dgvEntryFile: File is the visible name column,
            /// and FullPath is the hidden column whose value btnAddExclude_Click reads back when
            /// rows are added or excluded.
            /// </summary>
            File = 0,
            FullPath = 1,
        }
        /// <summary>
        /// Shown in the window title with the version and in the close prompt.
        /// </summary>
        private const string _AppName = "FileRenamer";
        private const string _AppVersion = "1.0.0";
        /// <summary>
        /// Default zero-pad width; CheckEntry rejects a start number or last number that has more
        /// digits than this.
        /// </summary>
        private const int DEF_DIGIT = 5;
        /// <summary>
        /// Start number shown when the form opens.
        /// </summary>
        private const int DEF_START = 1;
        /// <summary>
        /// Memory readout refresh interval in milliseconds, used by tmMemory.
        /// </summary>
        private const int TOTALMEMORY_UPDATE = 3000;
        private bool _IsMouseDown = false;
        /// <summary>
        /// One checkbox per extension of the last load, in natural order; null before the first
        /// load and whenever a load produced no extensions.
        /// </summary>
        private CheckBox[] _SearchExt = null;
        /// <summary>
        /// Set from the command line. It adds " -Debug" to the title, shows the memory readout and
        /// switches the prefix to placeholder replacement.
        /// </summary>
        private bool _Debug = false;
        /// <summary>
        /// Every file path from the last successful load, naturally sorted; null after a failed
        /// load.
        /// </summary>
        private string[] _AllFiles = null;
        /// <summary>
        /// File names only, without folder, for files whose extension box is checked, in _AllFiles
        /// order.
        /// </summary>
        private List<string> _SearchFiles = new List<string>();
        /// <summary>
        /// Targets in processing order: the first gets the start number, the next start + 1, and so
        /// on. Never holds the same text twice.
        /// </summary>
        private List<string> _EntryFiles = new List<string>();
        private List<string> _FileExtensions = new List<string>();
        /// <summary>
        /// Set by BeginPrc_RenameProcess and cleared by the worker when it finishes, so non-null
        /// means a run is pending or in progress; FormClosing relies on this.
        /// </summary>
        private clsFileManageFunc _FileManage;
        #region 制御用
        /// <summary>
        /// Non-null from the start of a run until EndPrc_RenameProcess; BeginPrc_RenameProcess will
        /// not start a second run while it is set.
        /// </summary>
        private System.Threading.Thread PrcThread = null;
        private bool OnPrcThread = false;
        /// <summary>
        /// Checked state captured by chkExt_Enter for comparison in chkExt_Leave.
        /// </summary>
        private bool _BeforeCheckbox = false;
        /// <summary>
        /// Set when the user confirmed closing during a run; the form closes once the worker ends.
        /// </summary>
        private bool _CloseAfterPrc = false;
        /// <summary>
        /// Base text that SetStatusInterrupt and SetStatusDone extend; only SetStatuslbl sets it.
        /// </summary>
        private string _StatusMsg = "";
        /// <summary>
        /// Placeholder that debug mode replaces with the number inside the prefix. CheckEntry
        /// removes it before the character test because '&lt;' and '&gt;' are not allowed there.
        /// </summary>
        public string STR_EXISTING { get; private set; } = "<exist>";    // デバッグ用固定文字
        #endregion

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="args"></param>
        public fmMain(string[] args)
		{
			InitializeComponent();
            Init(args);

		}
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="args"></param>
        private void Init(string[] args)
        {
            // GetArgs runs first so _Debug is known when InitControl builds the title and memory
            // readout. SetEvent runs last so the values set during setup, such as the empty search
            // text and the unchecked all box, raise no handlers.
            GetArgs(args);
            InitControl();              // コントロール初期化
            SetTabIndex();              // タブオーダー
            SetEvent();                 // イベントのセット
        }

        /// <summary>
		/// コントロール初期化
		/// </summary>
		private void InitControl()
		{
            string sText = string.Format("{0} {1}", _AppName, _AppVersion);
            if(_Debug)
            {
                sText += " -Debug";
            }
            this.Text = sText;
            // ツールチップ
            ttpBtn.InitialDelay = 1000;
            ttpBtn.ReshowDelay = 1000;   // 移動された後に別のマウス
            ttpBtn.AutoPopDelay = 10000;
            ttpBtn.ShowAlways = true;
            // テキスト初期化
            txtInputPath.Text = "";
            txtFind.Text = "";
            txtOutputPath.Text = "";
            txtPrefix.Text = "";
            // 桁数
            nudDigit.Increment = 1;
            nudDigit.Maximum = decimal.MaxValue;
            nudDigit.Minimum = 1;
            nudDigit.DecimalPlaces = 0;
            nudDigit.Value = DEF_DIGIT;
            // 開始番号
            nudStartNo.Increment = 1;
            nudStartNo.Maximum = decimal.MaxValue;
            nudStartNo.Minimum = 0;
            nudStartNo.DecimalPlaces = 0;
            nudStartNo.Value = DEF_START;
            // ツールチップ文字列
            ttpBtn.SetToolTip(btnInputPathBrowse, "Browse");
            ttpBtn.SetToolTip(btnOutputPathBrowse, "Browse");
            ttpBtn.SetToolTip(btnAddEntry, "Add");
            ttpBtn.SetToolTip(btnExcludeFile, "Exclude");
            ttpBtn.SetToolTip(btnUp, "Up");
            ttpBtn.SetToolTip(btnDown, "Down");
            // ラジオボタン
            rdbRename.Checked = true;
            rdbCopy.Checked = false;
            // リスト
            clsGuiUtil.dgv_Clear(dgvAllFile);
            clsGuiUtil.dgv_Clear(dgvEntryFile);
            // Starts at "0 file" in black, since with bEqual true only a nonzero count turns the
            // label red.
            clsGuiUtil.lblFileNum_SetText(lblEntryFileNum, dgvEntryFile, 0, true);
            // Sets an empty status with the counter and progress bar hidden; the counter text
            // becomes "[0/0]" but is not visible.
            SetStatus("", 0, false);
            // 拡張(検索する拡張)
            pnlExtension.Location = new Point(0, 0);
            // The extension panel fills the back panel except for the scroll bar's width.
            pnlExtension.Width = pnlExtensionBack.Width - sclExtension.Width;
            pnlExtension.Height = pnlExtensionBack.Height;
            sclExtension.Enabled = false;
            sclExtension.Visible = false;
            chkAllExt.Checked = false;
            // メモリタイマー
            tmMemory.Interval = TOTALMEMORY_UPDATE;
            // From here on, tmMemory_Tick refreshes the memory readout every 3000 ms.
            tmMemory.Enabled = true;
        }

        /// <summary>
		/// イベントのセット
		/// </summary>
		private void SetEvent()
		{
            // メニュー
            openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
            closeToolStripMenuItem.Click += new EventHandler(closeToolStripMenuItem_Click);
            aboutToolStripMenuItem.Click += new EventHandler(aboutToolStripMenuItem_Click);
            // 画面
            this.FormClosing += new FormClosingEventHandler(fmMain_FormClosing);
            this.FormClosed += new FormClosedEventHandler(fmMain_FormClosed);
            this.Shown += new EventHandler(fmMain_Shown);
            btnFolderLoad.Click += new EventHandler(btnFolderLoad_Click);        // フォルダ読込
            btnReload.Click += new EventHandler(btnReload_Click);                // 再読込
            // Add and exclude share one handler, which picks the direction from the clicking
            // button's Name. The up/down pair and the two browse buttons work the same way.
            btnAddEntry.Click += new EventHandler(btnAddExclude_Click);          // 追加(SelectFile -> File list)
            btnExcludeFile.Click += new EventHandler(btnAddExclude_Click);       // 取消(File list -> SelectFile)
            btnUp.Click += new EventHandler(btnUpDown_Click);                    // up
            btnDown.Click += new EventHandler(btnUpDown_Click);                  // down
            btnStart.Click += new EventHandler(btnStart_Click);                  // 開始
            btnClose.Click += new EventHandler(btnClose_Click);                  // 閉じる
            btnInputPathBrowse.Click += new EventHandler(btnPathBrowse_Click);   // 入力パス・ブラウズ
            btnOutputPathBrowse.Click += new EventHandler(btnPathBrowse_Click);  // 出力パス・ブラウズ
            // 入力パス
            txtInputPath.Enter += new EventHandler(clsGuiUtil.control_Enter);
            txtInputPath.Leave += new EventHandler(clsGuiUtil.control_Leave);
            txtInputPath.DragEnter += new DragEventHandler(clsGuiUtil.control_DragEnter);
            // Drops reach txtDir_DragDrop only when control_DragEnter granted the Link effect,
            // which it does for plain text boxes receiving a file drop.
            txtInputPath.DragDrop += new DragEventHandler(txtDir_DragDrop);
            // 出力パス
            txtOutputPath.Enter += new EventHandler(clsGuiUtil.control_Enter);
            txtOutputPath.Leave += new EventHandler(clsGuiUtil.control_Leave);
            txtOutputPath.DragEnter += new DragEventHandler(clsGuiUtil.control_DragEnter);
            txtOutputPath.DragDrop += new DragEventHandler(txtDir_DragDrop);
            // プレフィクス
            txtPrefix.Enter += new EventHandler(clsGuiUtil.control_Enter);
            txtPrefix.Leave += new EventHandler(clsGuiUtil.control_Leave);
            // 検索
            txtFind.Enter += new EventHandler(clsGuiUtil.control_Enter);
            txtFind.Leave += new EventHandler(clsGuiUtil.control_Leave);
            txtFind.TextChanged += new EventHandler(txtFind_TextChanged);
            // 全部チェック
            chkAllExt.CheckedChanged += new EventHandler(chkAllExt_CheckedChanged);
            // 桁数
            nudDigit.Enter += new EventHandler(clsGuiUtil.control_Enter);
            // ntb_Leave removes the focus tint just as control_Leave does.
            nudDigit.Leave += new EventHandler(clsGuiUtil.ntb_Leave);
            // 開始番号
            nudStartNo.Enter += new EventHandler(clsGuiUtil.control_Enter);
            nudStartNo.Leave += new EventHandler(clsGuiUtil.ntb_Leave);
            // 選択リスト
            dgvEntryFile.Enter += new EventHandler(clsGuiUtil.control_Enter);
            dgvEntryFile.Leave += new EventHandler(clsGuiUtil.control_Leave);
            dgvEntryFile.MouseDoubleClick += new MouseEventHandler(dgvEntryFile_MouseDoubleClick);
            dgvEntryFile.MouseDown += new MouseEventHandler(dgvEntryFile_MouseDown);
            dgvEntryFile.MouseMove += new MouseEventHandler(dgvEntryFile_MouseMove);
            dgvEntryFile.MouseUp += new MouseEventHandler(dgvEntryFile_MouseUp);
            dgvEntryFile.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvEntryFile_PreviewKeyDown);
            dgvEntryFile.DragDrop += new DragEventHandler(dgvEntryFile_DragDrop);
            // control_DragEnter refuses every sender that is not a TextBox, so drops on this grid
            // get no drop effect.
            dgvEntryFile.DragEnter += new DragEventHandler(clsGuiUtil.control_DragEnter);
            // ファイルリスト
            dgvAllFile.Enter += new EventHandler(clsGuiUtil.control_Enter);
            dgvAllFile.Leave += new EventHandler(clsGuiUtil.control_Leave);
            dgvAllFile.MouseDoubleClick += new MouseEventHandler(dgvAllFile_MouseDoubleClick);
            dgvAllFile.MouseDown += new MouseEventHandler(dgvAllFile_MouseDown);
            dgvAllFile.MouseMove += new MouseEventHandler(dgvAllFile_MouseMove);
            dgvAllFile.MouseUp += new MouseEventHandler(dgvAllFile_MouseUp);
            dgvAllFile.PreviewKeyDown += new PreviewKeyDownEventHandler(dgvAllFile_PreviewKeyDown);
            // Extension checkboxes get their CheckedChanged handler later, through
            // chkExt_EventEnable, because they are created only when a folder is loaded.
            sclExtension.Scroll += new ScrollEventHandler(sclExtension_Scroll);
            tmMemory.Tick += new EventHandler(tmMemory_Tick);
        }
        /// <summary>
        /// タブオーダー
        /// </summary>
        private void SetTabIndex()
        {
            // The counter restarts at 0 for each container, since TabIndex orders controls only
            // among children of the same parent.
            int iIndex;
            iIndex = 0;
            grpMain.TabIndex = iIndex++;
            grpOutput.TabIndex = iIndex++;
            btnStart.TabIndex = iIndex++;   // 開始
            btnClose.TabIndex = iIndex++;   // 閉じる
            iIndex = 0;
            pnlInput.TabIndex = iIndex++;
            btnFolderLoad.TabIndex = iIndex++;
            grpExtension.TabIndex = iIndex++;
            grpAll.TabIndex = iIndex++;
            btnAddEntry.TabIndex = iIndex++;
            btnExcludeFile.TabIndex = iIndex++;
            grpTarget.TabIndex = iIndex++;
            iIndex = 0;
            txtInputPath.TabIndex = iIndex++;
            btnInputPathBrowse.TabIndex = iIndex++;
            iIndex = 0;
            pnlExtensionBack.TabIndex = iIndex++;
            pnlExtension.TabIndex = iIndex++;
            chkAllExt.TabIndex = iIndex++;
            iIndex = 0;
            btnReload.TabIndex = iIndex++;      // 再読込
            txtFind.TabIndex = iIndex++;        // 検索
            dgvAllFile.TabIndex = iIndex++;     // リストボックス
            iIndex = 0;
            dgvEntryFile.TabIndex = iIndex++;
            btnUp.TabIndex = iIndex++;          // up
            btnDown.TabIndex = iIndex++;        // down
            iIndex = 0;
            pnlOutput.TabIndex = iIndex++;
            rdbRename.TabIndex = iIndex++;      // ラジオボタン
            rdbCopy.TabIndex = iIndex++;
            txtPrefix.TabIndex = iIndex++;      // プレフィックス
            nudDigit.TabIndex = iIndex++;       // 桁数
            nudStartNo.TabIndex = iIndex++;     // 開始ナンバー
            iIndex = 0;
            txtOutputPath.TabIndex = iIndex++;
            btnOutputPathBrowse.TabIndex = iIndex++;

        }
        /// <summary>
        /// タブオーダー(チェックボックス後)
        /// </summary>
        private void SetTabIndexChkExt()
        {
            // Tab order follows the naturally sorted extension order.
            if (_SearchExt != null)
            {
                int iIndex;
                iIndex = 0;
                for (int ii = 0; ii < _SearchExt.Length; ii++)
                {
                    _SearchExt[ii].TabIndex = iIndex++;
                }
            }
        }

        /// <summary>
        /// 引数確認（デバッグ）
        /// </summary>
        /// <param name="args"></param>
        private void GetArgs(string[] args)
        {
            // Any argument starting with "debug" in any letter case, such as "Debug" or "DEBUG=1",
            // turns debug mode on; other arguments are ignored.
            foreach (string sKeyStr in args)
            {
                if (Regex.IsMatch(sKeyStr, "^debug", RegexOptions.IgnoreCase))
                {
                    _Debug = true;
                }
            }
        }

        /// <summary>
        /// 垂直スクロールの最大値を計算
        /// </summary>
        /// <param name="iNum"></param>
        /// <returns></returns>
        private int GetVScrollMax(int iNum)
        {
            // Number of checkbox rows at ten boxes per row, rounded up: 23 extensions give 3 rows,
            // 20 give 2, 0 give 0.
            int iRes = iNum / 10;
            if (iNum % 10 > 0)
            {
                iRes++;
            }
            return iRes;
        }

        /// <summary>
        /// チェック用のサイズ計算
        /// </summary>
        /// <param name="iNum"></param>
        /// <param name="retWidth"></param>
        /// <param name="retHeight"></param>
        private void SetCtrlPnlSize(int iNum, ref int retWidth, ref int retHeight)
        {
            retWidth = 0;
            retHeight = 0;
            // Room for at least two rows is kept. Each row is 16 pixels plus a 1 pixel gap between
            // rows, so 3 rows give 3 × 16 + 2 = 50 and 2 rows give 33.
            if (iNum < 2)
            {
                iNum = 2;
            }
            retHeight = iNum * 16 + (iNum - 1);
            retWidth = 619;
        }

        /// <summary>
        /// コントロール追加(ファイル拡張子)
        /// </summary>
        /// <param name="arrExt"></param>
        private void SetCtrlChkExt(string[] arrExt)
        {
            // Painting of the extension group stays off until EndUpdate at the end. Old boxes are
            // removed and _SearchExt is reset before new ones are built, and the new boxes have no
            // CheckedChanged handler yet.
            clsGuiUtil.BeginUpdate(grpExtension);
            Point ptBase = new Point(3, 2);
            int iWidth = 42;
            int iHeight = 16;
            ClearChildControl(pnlExtension);
            _SearchExt = null;
            sclExtension.Value = 0;
            if (arrExt != null)
            {
                // パネルサイズ
                int iW = 0;
                int iH = 0;
                // スクロールバー
                int iNum = GetVScrollMax(arrExt.Length);
                SetCtrlPnlSize(iNum, ref iW, ref iH);
                pnlExtension.Width = iW;
                pnlExtension.Height = iH;
                pnlExtension.Location = new Point(0, 0);
                sclExtension.Visible = false;
                sclExtension.Enabled = false;
                // The scroll bar appears only with more than two rows, the most the visible area
                // holds; Maximum and LargeChange are both set to the row count.
                if (iNum > 2)
                {
                    sclExtension.Visible = true;
                    sclExtension.Enabled = true;
                    sclExtension.Maximum = iNum;
                    sclExtension.LargeChange = iNum;
                    sclExtension.SmallChange = 1;
                    sclExtension.Value = 0;
                }
                // 拡張子
                if (arrExt.Length != 0)
                {
                    if (_SearchExt != null)
                    {
                        _SearchExt = null;
                    }
                    _SearchExt = new CheckBox[arrExt.Length];
                    for (int ii = 0; ii < arrExt.Length; ii++)
                    {
                        _SearchExt[ii] = new CheckBox();
                        _SearchExt[ii].Name = string.Format("chkExt{0}", ii);
                        _SearchExt[ii].Text = arrExt[ii];
                        _SearchExt[ii].AutoSize = true;
                        // Boxes go ten per row, 62 pixels apart across and 17 down. Box 12 is in
                        // column 2, row 1, at (3 + 2 × 62, 2 + 1 × 17) = (127, 19).
                        _SearchExt[ii].Location = new Point(ptBase.X + ((ii % 10) * (iWidth + 20)),
                                                            ptBase.Y + ((ii / 10) * (iHeight + 1)));
                        pnlExtension.Controls.Add(_SearchExt[ii]);
                    }
                }
            }
            clsGuiUtil.EndUpdate(grpExtension);
        }
        /// <summary>
        /// ファイルリストの取得(すべて)
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool LoadAllFiles(string sPath, ref string retErr)
        {
            // Lists every file directly in the input box's folder into _AllFiles with the "*"
            // pattern, naturally sorted. A missing folder or one with no files returns false with
            // the message and leaves _AllFiles null.
            bool bSts = false;
            retErr = "";
            string sErr = "";
            if(clsCommonUtil.GetFileList(txtInputPath.Text.Trim(), "*", ref _AllFiles, ref sErr))
            {
                bSts = true;
            }
            else
            {
                retErr = sErr;
                _AllFiles = null; // 例外等は念のためすべてクリア
            }
            return bSts;
        }

        /// <summary>
        /// ファイルリストの取得(検索対象用、ファイル名のみ)
        /// </summary>
        private void GetSearchFiles()
        {
            // Rebuilds _SearchFiles from scratch with the names of files whose extension box is
            // checked. It reads _AllFiles.Length, so it may only run after a successful load.
            _SearchFiles.Clear();
            for(int ii = 0; ii < _AllFiles.Length ; ii++)
            {
                if (IsSearchFile(_AllFiles[ii]))
                {
                    _SearchFiles.Add(clsCommonUtil.GetFileName(_AllFiles[ii])); // ファイル名のみ
                }
            }
        }

        /// <summary>
        /// 検索対象か判定
        /// </summary>
        /// <param name="sFile"></param>
        /// <returns></returns>
        private bool IsSearchFile(string sFile)
        {
            // The extension, dot included, must equal a box's text exactly, case included, so
            // ".JPG" and ".jpg" have separate boxes. A file without extension matches the box
            // whose text is empty. With no boxes, nothing matches.
            bool bRes = false;
            if (_SearchExt != null)
            {
                string sExt = clsCommonUtil.GetFileExtension(sFile);
                for (int ii = 0; ii < _SearchExt.Length; ii++)
                {
                    if (sExt.Equals(_SearchExt[ii].Text))
                    {
                        bRes = _SearchExt[ii].Checked;
                        break;
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// 入力ファイルの拡張子一覧を取得(ソート済み)
        /// </summary>
        /// <param name="arrFiles"></param>
        /// <returns></returns>
        private string[] GetExtToFiles(string[] arrFiles)
        {
            // Collects each distinct extension once, in first-seen order, then sorts naturally:
            // a.jpg, b.png and c.jpg give ".jpg", ".png". A file without extension adds the empty
            // string, which gets a box of its own.
            List<string> lstExt = new List<string>();
            for (int ii = 0; ii < arrFiles.Length; ii++)
            {
                // ディレクトリは除外
                if (!File.GetAttributes(arrFiles[ii]).HasFlag(FileAttributes.Directory))
                {
                    string sExt = clsCommonUtil.GetFileExtension(arrFiles[ii]);
                    int iIndex = -1;
                    for (int jj = 0; jj < lstExt.Count; jj++)
                    {
                        if (sExt.Equals(lstExt[jj]))
                        {
                            iIndex = jj;
                            break;
                        }
                    }
                    if (iIndex < 0)
                    {
                        lstExt.Add(sExt);
                    }
                }
            }
            string[] arrRes = lstExt.ToArray();
            Array.Sort(arrRes, new LogicalStringComparer());
            return arrRes;
        }

        /// <summary>
        /// 追加
        /// </summary>
        /// <param name="arrFiles"></param>
        private void AddEntry(string[] arrFiles)
        {
            // Appends in the given order and skips any entry already present (exact,
            // case-sensitive match), which keeps _EntryFiles free of duplicates.
            if(arrFiles != null)
            {
                for (int ii = 0; ii < arrFiles.Length; ii++)
                {
                    if (IndexOfEntryFile(arrFiles[ii]) < 0)
                    {
                        _EntryFiles.Add(arrFiles[ii]);
                    }
                }
            }
        }
        /// <summary>
        /// 削除
        /// </summary>
        /// <param name="arrFiles"></param>
        private void ExcludeEntry(string[] arrFiles)
        {
            // Removes each given entry if present; unknown entries are ignored.
            if (arrFiles != null)
            {
                for (int ii = 0; ii < arrFiles.Length; ii++)
                {
                    int iIndex = IndexOfEntryFile(arrFiles[ii]);
                    if (iIndex >= 0)
                    {
                        _EntryFiles.RemoveAt(iIndex);
                    }
                }
            }
        }

        /// <summary>
        /// エントリーリストの並び替え、pythonは並び替え用メソッドあるけれど、シフトなので・・・
        /// </summary>
        /// <param name="iFrom"></param>
        /// <param name="iTo"></param>
        private void MoveOrderEntryList(int iFrom, int iTo)
        {
            if (_EntryFiles != null)
            {
                // Out-of-range indexes do nothing. The item is removed first and then inserted at
                // iTo, counted in the shortened list. For the one-step moves used here that equals
                // a swap: [A, B, C] moved from 2 to 1 gives [A, C, B].
                if (iFrom < 0 || iFrom >= _EntryFiles.Count || iTo < 0 || iTo >= _EntryFiles.Count)
                {
                    return;
                }
                string sTemp = _EntryFiles[iFrom];
                _EntryFiles.RemoveAt(iFrom);
                _EntryFiles.Insert(iTo, sTemp);
            }
        }


        /// <summary>
        /// リストの指定アイテムのインデックスを取得
        /// </summary>
        /// <param name="sItem"></param>
        /// <returns></returns>
        private int IndexOfEntryFile(string sItem)
        {
            // Linear, exact, case-sensitive search; returns -1 when absent.
            int iRes = -1;
            for (int ii = 0; ii < _EntryFiles.Count; ii++)
            {
                if (sItem.Equals(_EntryFiles[ii]))
                {
                    iRes = ii;
                    break;
                }
            }
            return iRes;
        }

        /// <summary>
        /// 入力パスのチェック
        /// </summary>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool CheckEntryInputPath(ref string retErr)
        {
            // Messages accumulate, one per line. CheckDirExists creates a folder that does not
            // exist yet, so a new typed path is created and accepted. The second message appears
            // only when creation fails, which an empty path also triggers, so an empty box gets
            // both lines.
            bool bSts = true;
            retErr = "";
            string sPath = txtInputPath.Text.Trim();
            if (sPath.Length == 0)
            {
                retErr += "- Please enter the input path.\r\n";
                bSts = false;
            }
            if (!clsCommonUtil.CheckDirExists(sPath))
            {
                retErr += "- The path entered does not exist.\r\n";
                bSts = false;
            }
            return bSts;

        }

        /// <summary>
        /// エントリー情報のチェック
        /// </summary>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool CheckEntry(ref string retErr)
        {
            // Every problem is collected before returning, so the user sees them all in one
            // message. The output folder is only checked for being non-empty here;
            // clsFileManageFunc tests that it exists before any file is touched.
            bool bSts = true;
            retErr = "";
            if (_EntryFiles.Count == 0)
            {
                retErr += "- Please select the file.\r\n";
                bSts = false;
            }
            string sErr = "";
            if (!CheckEntryInputPath(ref sErr))
            {
                bSts = false;
                retErr += sErr;
            }
            string sPath = txtOutputPath.Text.Trim();
            if (sPath.Length == 0)
            {
                retErr += "- Please enter the output path.\r\n";
                bSts = false;
            }
            sPath = txtPrefix.Text.Trim(); // プレフィックス
            if (sPath.Length > 0)
            {
                sErr = "";
                if (_Debug)
                {
                    sPath = sPath.Replace(STR_EXISTING, "");
                }
                if (!clsCommonUtil.CheckFileSpel(sPath, ref sErr))
                {
                    retErr += string.Format("- Prohibited characters are used in the prefix.[ {0} ]", sErr);
                    bSts = false;
                }
            }
            // The start number's digit count may not exceed the digit setting: start 123 with 2
            // digits is refused, start 99 passes.
            sPath = nudStartNo.Value.ToString(); // 開始番号
            if (sPath.Length > nudDigit.Value)
            {
                retErr += "- The starting number must be less than or equal to the number of digits entered.\r\n";
                bSts = false;
            }
            // The last number made must fit too: start 99990, 20 files, digit 5 is refused.
            sPath = (nudStartNo.Value + Math.Max(_EntryFiles.Count - 1, 0)).ToString(); // 処理する桁数
            if (sPath.Length > nudDigit.Value)
            {
                retErr += "- The specified number of digits will result in overflow.\r\n";
                bSts = false;
            }
            return bSts;
        }
        /// <summary>
        /// エントリー情報の確認メッセージ
        /// </summary>
        /// <returns></returns>
        private string SetEntryConfirmMsg()
        {
            // The start number is shown padded as it will be used, so digit 5 and start 1 give
            // "00001 -". Mode shows Rename, Copy or None by enum name.
            string sRes = "";
            string sPath = txtInputPath.Text.Trim(); // 入力
            sRes += string.Format("Input: {0}\r\n", sPath);

            sPath = txtOutputPath.Text.Trim(); // 出力
            sRes += string.Format("Output: {0}\r\n", sPath);
            emCopyMode emTemp = emCopyMode.None;
            if (rdbRename.Checked)
            {
                emTemp = emCopyMode.Rename;
            }
            else if (rdbCopy.Checked)
            {
                emTemp = emCopyMode.Copy;
            }
            sRes += string.Format("Mode: {0}\r\n", emTemp);
            // プレフィックス
            sPath = txtPrefix.Text.Trim();
            if (sPath.Length == 0)
            {
                sPath = "None.";
            }
            sRes += string.Format("Prefix: {0}\r\n", sPath); 

            sPath = clsCommonUtil.ConvStrNumDigits((int)nudDigit.Value, (long)nudStartNo.Value); // 桁数
            sRes += string.Format("StartNo.: {0} -\r\n", sPath);
            sRes += string.Format("Target: {0} files.\r\n", _EntryFiles.Count);
            // With more than ten targets, only the first three and last three are listed: 12
            // targets show 1 to 3, a dotted line, then 10 to 12.
            if (_EntryFiles.Count > 10)
            {
                // 10個をこえたら3件ずつ表示して以降省略
                for (int ii = 0; ii < 3; ii++)
                {
                    sRes += string.Format(" - {0}\r\n", _EntryFiles[ii]);
                }
                sRes += " . . .\r\n";
                for (int ii = _EntryFiles.Count - 3; ii < _EntryFiles.Count; ii++)
                {
                    sRes += string.Format(" - {0}\r\n", _EntryFiles[ii]);
                }
            }
            else
            {
                for (int ii = 0; ii < _EntryFiles.Count; ii++)
                {
                    sRes += string.Format(" - {0}\r\n", _EntryFiles[ii]);
                }
            }

            return sRes;
        }

        /// <summary>
        /// リストの取得(検索対象より絞込)
        /// </summary>
        /// <param name="find"></param>
        private void SetFileList(string find)
        {
            // Keeps the names in _SearchFiles that start with find, so unchecked extensions stay
            // hidden. The match is case-sensitive, and an empty find keeps every name. The grid is
            // then replaced with the result.
            List<string> lstRes = new List<string>();
            lstRes.Clear();
            if(_SearchFiles != null)
            {
                for(int ii = 0; ii < _SearchFiles.Count; ii++)
                {
                    if (_SearchFiles[ii].StartsWith(find))
                    {
                        lstRes.Add(_SearchFiles[ii]);
                    }
                }
            }
            dgvAllFile_SetItem(lstRes.ToArray());
        }

        /// <summary>
        /// チェックされている拡張子一覧取得
        /// </summary>
        /// <returns></returns>
        private string[] GetCheckOnExt()
        {
            // Returns the texts of the checked boxes in box order; the array is empty when no box
            // is checked or none exist.
            List<string> lstRes = new List<string>();
            if(_SearchExt != null)
            {
                for(int ii = 0; ii < _SearchExt.Length; ii++)
                {
                    if (_SearchExt[ii].Checked)
                    {
                        lstRes.Add(_SearchExt[ii].Text);
                    }
                }
            }
           
            return lstRes.ToArray();
        }

        /// <summary>
        /// チェックイベント関係の設定
        /// </summary>
        /// <param name="bEnable"></param>
        private void chkExt_EventEnable(bool bEnable)
        {
            if (_SearchExt != null)
            {
                // Removing before adding attaches the handler exactly once, however often this is
                // called. Removing a handler that is not attached has no effect, so the disable
                // branch also works on boxes that never had one.
                if (bEnable)
                {
                    for (int ii = 0; ii < _SearchExt.Count(); ii++)
                    {
                        _SearchExt[ii].CheckedChanged -= new EventHandler(chkExt_CheckedChanged);
                        _SearchExt[ii].CheckedChanged += new EventHandler(chkExt_CheckedChanged);
                    }
                }
                else
                {
                    for (int ii = 0; ii < _SearchExt.Count(); ii++)
                    {
                        _SearchExt[ii].CheckedChanged -= new EventHandler(chkExt_CheckedChanged);
                        _SearchExt[ii].CheckedChanged -= new EventHandler(chkExt_CheckedChanged);
                    }
                }
            }
        }

        private void chkExt_Enter(object sender, EventArgs e)
        {
            _BeforeCheckbox = ((CheckBox)sender).Checked;
        }
        private void chkExt_Leave(object sender, EventArgs e)
        {
            // Reloads only when the box's checked state differs from what it was on Enter.
            bool bTemp = ((CheckBox)sender).Checked;
            if (_BeforeCheckbox != bTemp)
            {
                btnReload_Click(null, null);
            }
        }
		private void chkExt_CheckedChanged(object sender, EventArgs e)
        {
            // A single box toggle runs a full reload: the folder is read again, all boxes are
            // rebuilt and their checked states restored by text, so this box's new state carries
            // over.
            if (_SearchExt != null)
            {
                btnReload_Click(null, null);
            }
        }
        /// <summary>
        /// All check on/off
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkAllExt_CheckedChanged(object sender, EventArgs e)
        {
            if (_SearchExt != null)
            {
                // Box handlers are detached while every box is set, so the change does not trigger
                // one reload per box; the search list and grid are rebuilt once afterwards.
                // Re-attaching here is also where boxes built by a folder load first get their
                // handler. Form painting is off for the whole block.
                using (new FormRedrawSuspension(this))
                {
                    // イベント関係をオフにして個別に変更する
                    chkExt_EventEnable(false);
                    for (int ii = 0; ii < _SearchExt.Length; ii++)
                    {
                        _SearchExt[ii].Checked = chkAllExt.Checked;
                    }
                    chkExt_EventEnable(true);
                    GetSearchFiles();
                    string sFind = txtFind.Text.Trim();
                    // A non-empty search text filters the refreshed list; otherwise every
                    // searchable name is shown.
                    if (sFind.Length > 0)
                    {
                        SetFileList(sFind);
                    }
                    else
                    {
                        // 対象ファイル再表示
                        dgvAllFile_SetItem(_SearchFiles.ToArray());
                    }
                }
            }
        }
        /// <summary>
        /// エントリーリスト
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvEntryFile_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter or Delete excludes the selected rows by calling the shared handler with
            // btnExcludeFile as sender, since the handler chooses direction by the sender's name.
            // Ctrl+A requires Control alone, so Ctrl+Shift+A does nothing.
            switch (e.KeyCode)
            {
                case Keys.Return:
                case Keys.Delete:
                    // Excludeボタン時処理を利用する
                    btnAddExclude_Click(btnExcludeFile, e);
                    break;
                case Keys.A:
                    if (e.Modifiers == Keys.Control) // キーの押下状態が つまり Ctrl + A
                    {
                        if (dgvEntryFile.Rows.Count > 0)
                        {
                            clsGuiUtil.BeginUpdate(dgvEntryFile);
                            dgvEntryFile.SelectAll();   // 全選択
                            clsGuiUtil.EndUpdate(dgvEntryFile);
                        }
                    }
                    break;
            }
        }
        // ダブルクリック時
        private void dgvEntryFile_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A left double-click excludes all selected rows, not only the one clicked.
            if (e.Button == MouseButtons.Left)
            {
                // Exclude動作
                btnAddExclude_Click(btnExcludeFile, e);
            }

        }
        // ドラッグ関係は参考止まりにする
        //  ダブルクリック採用
        private void dgvEntryFile_MouseDown(object sender, MouseEventArgs e)
        {
            _IsMouseDown = true;
        }
        private void dgvEntryFile_MouseMove(object sender, MouseEventArgs e)
        {
        }
        private void dgvEntryFile_MouseUp(object sender, MouseEventArgs e)
        {
            _IsMouseDown = false;
        }

        private void dgvEntryFile_DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// エントリーリスト追加
        /// </summary>
        /// <param name="arrFile"></param>
        private void dgvEntryFile_SetAll(string[] arrFile)
        {
            if (this.InvokeRequired)
            {
                Delegate_DgvSetItem d = new Delegate_DgvSetItem(dgvEntryFile_SetAll);
                object[] args = arrFile;
                this.Invoke(d, args);
            }
            else
            {
                // Rebuilds the grid from arrFile, with the name in the visible column and the full
                // entry in the hidden one. Rows[ii] is the row just added only because the grid
                // starts empty and AllowUserToAddRows is off. The selection is cleared at the end,
                // so no row is preselected.
                clsGuiUtil.dgv_Clear(dgvEntryFile);
                if (_EntryFiles != null)
                {
                    for (int ii = 0; ii < arrFile.Length; ii++)
                    {
                        dgvEntryFile.Rows.Add();
                        dgvEntryFile.Rows[ii].Cells[(int)emListIndex.File].Value = clsCommonUtil.GetFileName(arrFile[ii]);
                        dgvEntryFile.Rows[ii].Cells[(int)emListIndex.FullPath].Value = arrFile[ii];
                    }
                }
                clsGuiUtil.dgv_ClearSelection(dgvEntryFile);
            }
        }

        /// <summary>
        /// ファイルリスト(キー動作)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvAllFile_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter adds the selected rows through the shared handler with btnAddEntry as sender;
            // Ctrl+A selects every row.
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Addボタン時処理を利用する
                    btnAddExclude_Click(btnAddEntry, e);
                    break;
                case Keys.A:
                    if (e.Modifiers == Keys.Control) // キーの押下状態が つまり Ctrl + A
                    {
                        if (dgvAllFile.Rows.Count > 0)
                        {
                            clsGuiUtil.BeginUpdate(dgvAllFile);
                            dgvAllFile.SelectAll();   // 全選択
                            clsGuiUtil.EndUpdate(dgvAllFile);
                        }
                    }
                    break;
            }
        }
        private void dgvAllFile_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Adds all selected rows, as the Add button does.
            if (e.Button == MouseButtons.Left)
            {
                // Addボタン動作
                btnAddExclude_Click(btnAddEntry, e);
            }
        }
        // ドラッグ関係は参考止まりにする
        //  ダブルクリック採用
        private void dgvAllFile_MouseDown(object sender, MouseEventArgs e)
        {
            _IsMouseDown = true;
        }
        private void dgvAllFile_MouseMove(object sender, MouseEventArgs e)
        {
        }
        private void dgvAllFile_MouseUp(object sender, MouseEventArgs e)
        {
            _IsMouseDown = false;
        }

        /// <summary>
        /// ファイルリスト
        /// </summary>
        /// <param name="arrItem"></param>
        private void dgvAllFile_SetItem(string[] arrItem)
        {
            if (this.InvokeRequired)
            {
                Delegate_DgvSetItem d = new Delegate_DgvSetItem(dgvAllFile_SetItem);
                object[] args = arrItem;
                this.Invoke(d, args);
            }
            else
            {
                // Painting stays off while the grid is cleared and refilled with one row per item.
                // A null array leaves the grid empty, and the selection is cleared after painting
                // resumes.
                clsGuiUtil.BeginUpdate(dgvAllFile);
                clsGuiUtil.dgv_Clear(dgvAllFile);
                if (arrItem != null)
                {
                    for (int ii = 0; ii < arrItem.Length; ii++)
                    {
                        dgvAllFile.Rows.Add();
                        dgvAllFile.Rows[ii].Cells[(int)emListIndex.File].Value = clsCommonUtil.GetFileName(arrItem[ii]);
                        dgvAllFile.Rows[ii].Cells[(int)emListIndex.FullPath].Value = arrItem[ii];
                    }
                }
                clsGuiUtil.EndUpdate(dgvAllFile);
                clsGuiUtil.dgv_ClearSelection(dgvAllFile);
            }
        }

        private void txtDir_DragDrop(object sender, DragEventArgs e)
        {
            // Pulls the dropped paths from the file-drop data and hands them to the overload
            // below.
            TextBox txt = (TextBox)sender;
            string[] sFileDir = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            txtDir_DragDrop(txt, sFileDir);
        }
        private void txtDir_DragDrop(TextBox txt, string[] sFileDir)
        {
            string sPath;
            // Only a single dropped item that is an existing folder is taken; its path goes
            // through CheckPathEnd before being written. Several items or a file leave the text
            // unchanged. Focus moves to the box either way.
            if (sFileDir.Length == 1)
            {
                string sErr = "";
                if (clsCommonUtil.CheckEntryPath(sFileDir[0], ref sErr))
                {
                    sPath = clsCommonUtil.CheckPathEnd(sFileDir[0].Trim());
                    if (this.InvokeRequired)
                    {
                        this.Invoke((MethodInvoker)delegate ()
                        {
                            txt.Text = sPath;
                        });
                    }
                    else
                    {
                        txt.Text = sPath;
                    }
                }
            }
            txt.Focus();
        }

        private void fmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing during a run is put off until the worker ends, so the manager is not in use
            // here.
            if(_FileManage != null)
            {
                _FileManage.Dispose();
            }
            _FileManage = null;
            GC.Collect();
        }

        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A non-null _FileManage means a run is pending or active, and any answer but Yes
            // keeps the form open. Yes while the worker is alive only records _CloseAfterPrc.
            // EndPrc_RenameProcess later calls Close, which re-enters here with _FileManage null
            // and the flag set, and the form closes without asking again.
            if(_FileManage != null)
            {
                // 処理中にクローズを押したパターン
                DialogResult res = clsCommonUtil.ShowMsg("Processing is in progress, would you like to exit?", MessageBoxButtons.YesNoCancel);
                if (!res.Equals(DialogResult.Yes))
                {
                    _CloseAfterPrc = false;
                    e.Cancel = true;
                    return;
                }
                if (PrcThread != null && PrcThread.IsAlive)
                {
                    // 処理終了後に閉じる
                    _CloseAfterPrc = true;
                    e.Cancel = true;
                    return;
                }
            }
            // Set only when the user already confirmed closing during a run, so the normal prompt
            // below is skipped.
            if (_CloseAfterPrc)
            {
                return;
            }
            // 終了メッセージ
            DialogResult dr = clsCommonUtil.ShowMsg(string.Format("Close {0}?", _AppName), MessageBoxButtons.YesNoCancel);
            if (!dr.Equals(DialogResult.Yes))
            {
                e.Cancel = true;
                return;
            }
        }

        private void fmMain_Shown(object sender, EventArgs e)
        {

        }



        /// <summary>
        /// 開く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // btnInputPathBrowse_Click相当の処理を行う
            btnPathBrowse_Click(btnInputPathBrowse, null);
        }

        /// <summary>
        /// 閉じると同じ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// バージョン情報
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Two information lines are passed because fmAbout hooks the second line's text box.
            // The licence array is empty, so the licence tab shows empty text. The dialog is modal
            // and disposed as soon as it closes.
            List<string> lstInformationMsg = new List<string>();
            string sMsg;
            sMsg = "Created by A. Developer ";
            lstInformationMsg.Add(sMsg);
            sMsg = "Copyright (C) Example Group, 2024 - ";
            lstInformationMsg.Add(sMsg);

            List<string> lstLicenseMsg = new List<string>();
            // Dialog
            fmAbout fmA = new fmAbout(Color.DarkCyan, _AppName, _AppVersion , lstInformationMsg.ToArray(), lstLicenseMsg.ToArray());
            fmA.Text = "About";
            fmA.ShowDialog(this);

            fmA.Dispose();
        }

        /// <summary>
        /// フォルダ読込
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFolderLoad_Click(object sender, EventArgs e)
        {
            // Validation goes through CheckEntryInputPath, so a missing input folder is created
            // here; loading it then fails because it is empty.
            string sErr = "";
            if (!CheckEntryInputPath(ref sErr))
            {
                clsCommonUtil.ShowMsg(sErr, MessageBoxButtons.OK);
                return;
            }

            // ファイルリストの読込
            string sPath = txtInputPath.Text.Trim();
            sErr = "";
            if (!LoadAllFiles(sPath, ref sErr))
            {
                clsCommonUtil.ShowMsg(sErr, MessageBoxButtons.OK);
                return;
            }
            else if (_AllFiles != null)
            {
                // 出力pathは入力Pathと初回同じにしておく
                if (txtOutputPath.Text.Trim().Length == 0)
                {
                    txtOutputPath.Text = sPath;
                }
                using (new FormRedrawSuspension(this))
                {
                    // リストボックスクリア
                    clsGuiUtil.dgv_Clear(dgvAllFile);
                    // ファイル拡張子一覧表示
                    string[] arrExt = GetExtToFiles(_AllFiles);
                    // 拡張子チェックボックス生成
                    SetCtrlChkExt(arrExt);
                    SetTabIndexChkExt();
                    // すべてチェック
                    chkAllExt.CheckedChanged -= new EventHandler(chkAllExt_CheckedChanged);
                    // With the all box's handler detached just above, setting Checked raises
                    // nothing, and the handler is then called directly. It thus runs exactly once,
                    // even when the box was already checked and no CheckedChanged would occur.
                    // That call also attaches the new boxes' handlers.
                    chkAllExt.Checked = true;
                    chkAllExt_CheckedChanged(null, null);
                    chkAllExt.CheckedChanged += new EventHandler(chkAllExt_CheckedChanged);
                }
            }
        }
        /// <summary>
        /// 再読込
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReload_Click(object sender, EventArgs e)
        {
            // Also called with null arguments by the checkbox handlers and after a run, so sender
            // and e are not used.
            string sErr = "";
            if (!CheckEntryInputPath(ref sErr))
            {
                clsCommonUtil.ShowMsg(sErr, MessageBoxButtons.OK);
                return;
            }
            string sPath = txtInputPath.Text.Trim();
            // Checked extensions are captured before the boxes are rebuilt. Afterwards a box is
            // checked only if its text was checked before, so newly found extensions start
            // unchecked.
            string[] arrChkExt = GetCheckOnExt();
            sErr = "";
            if (!LoadAllFiles(sPath, ref sErr))
            {
                clsCommonUtil.ShowMsg(sErr, MessageBoxButtons.OK);
                return;
            }
            // _SearchExt is non-null below: a successful load has at least one file, so at least
            // one extension, possibly empty, gets a box.
            using (new FormRedrawSuspension(this))
            {
                // ファイル拡張子一覧表示
                string[] arrExt = GetExtToFiles(_AllFiles);
                // 拡張子チェックボックス生成
                SetCtrlChkExt(arrExt);
                SetTabIndexChkExt();
                chkExt_EventEnable(false);
                // The all box is cleared without running its handler, which would otherwise
                // overwrite the restored states.
                chkAllExt.CheckedChanged -= new EventHandler(chkAllExt_CheckedChanged);
                chkAllExt.Checked = false;
                for (int ii = 0; ii < _SearchExt.Length; ii++)
                {
                    _SearchExt[ii].Checked = false;
                    for (int jj = 0; jj < arrChkExt.Length; jj++)
                    {
                        if(arrChkExt[jj].Equals(_SearchExt[ii].Text))
                        {
                            _SearchExt[ii].Checked = true;
                            break;
                        }
                    }
                }
                chkExt_EventEnable(true);
                chkAllExt.CheckedChanged += new EventHandler(chkAllExt_CheckedChanged);
                GetSearchFiles();
                string sFind = txtFind.Text.Trim();
                if (sFind.Length > 0)
                {
                    SetFileList(sFind);
                }
                else
                {
                    // 対象ファイル再表示
                    dgvAllFile_SetItem(_SearchFiles.ToArray());
                }

            }
        }

        /// <summary>
        /// 追加・削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddExclude_Click(object sender, EventArgs e)
        {
            // The sender must be one of the two buttons: btnAddEntry adds rows selected in
            // dgvAllFile, and btnExcludeFile removes rows selected in dgvEntryFile. Any other
            // button name does nothing. Values come from the hidden FullPath column.
            Button btn = (Button)sender;
            DataGridView dgv = null;
            int iFlg = 0;
            if (btn.Name.Equals(btnAddEntry.Name))
            {
                iFlg = 1;
                dgv = dgvAllFile; 
            }
            else if (btn.Name.Equals(btnExcludeFile.Name))
            {
                iFlg = -1;
                dgv = dgvEntryFile; 
            }

            if (dgv != null)
            {
                // 選択アイテムの取得
                List<string> lstSelect = new List<string>();
                for (int ii = 0; ii < dgv.SelectedRows.Count; ii++)
                {
                    lstSelect.Add(dgv.SelectedRows[ii].Cells[(int)emListIndex.FullPath].Value.ToString());
                }
                // ※ハイライトされている順序を基準にソートされてしまうので元の順序に戻す
                string[] arrTemp = lstSelect.ToArray();
                // Selecting "p10" and then "p2" still adds "p2" first, since selection order is
                // replaced by natural order.
                Array.Sort(arrTemp, new LogicalStringComparer()); // 何故か不要だが一応
                lstSelect = new List<string>(arrTemp);
                // 登録・除外
                if (iFlg > 0)
                {
                    AddEntry(lstSelect.ToArray());
                }
                else if (iFlg < 0)
                {
                    ExcludeEntry(lstSelect.ToArray());
                }
                // リスト反映
                clsGuiUtil.BeginUpdate(dgvEntryFile);
                dgvEntryFile_SetAll(_EntryFiles.ToArray());
                clsGuiUtil.EndUpdate(dgvEntryFile);
                // The label reads "n item" or "n items" and turns red from one entry up.
                clsGuiUtil.lblNum_SetText(lblEntryFileNum, dgvEntryFile, _EntryFiles.Count, "item", "items", false);
            }
        }
        /// <summary>
        /// Up,Down
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpDown_Click(object sender, EventArgs e)
        {
            // With no list or fewer than two entries there is nothing to reorder.
            if(_EntryFiles == null)
            {
                return;
            }
            else if(_EntryFiles.Count <= 1)
            {
                return;
            }

            Button btn = (Button)sender;
            // 14行表示できる
            int dgvFirstDisplayIndex = dgvEntryFile.FirstDisplayedScrollingRowIndex;
            if (dgvEntryFile.SelectedRows.Count == 0)
            {
                return;
            }
            // まずは1つのみ対応、
            //  →複数のときにダイアログする
            //  →移動後選択解除しているので並び替えもしない
            if (dgvEntryFile.SelectedRows.Count > 1)
            {
                clsCommonUtil.ShowMsg("Please specify one order at a time.", MessageBoxButtons.OK);
                return;
            }

            // Moves the single selected row one place; Up at the top or Down at the bottom does
            // nothing. The buttons are told apart by their Name strings.
            int iInput = dgvEntryFile.SelectedRows[0].Index;
            int iOutput = iInput;
            if (btn.Name.Equals("btnUp"))
            {
                iOutput --;
                if(iOutput < 0)
                {
                    return;
                }
            }
            else if (btn.Name.Equals("btnDown"))
            {
                iOutput ++;
                if(iOutput >= _EntryFiles.Count)
                {
                    return;
                }
            }
            // Keeps the moved row in view, treating 14 rows as visible. With the top row at 0,
            // moving row 14 down to 15 makes row 1 the top; moving above the top row scrolls up to
            // it.
            if (iOutput > dgvFirstDisplayIndex + 14)
            {
                dgvFirstDisplayIndex = iOutput - 14;
            }
            else if (iOutput < dgvFirstDisplayIndex)
            {
                dgvFirstDisplayIndex = iOutput;
            }

            clsGuiUtil.BeginUpdate(dgvEntryFile);
            MoveOrderEntryList(iInput, iOutput);
            // Rebuilding the grid clears the selection, so the moved row is reselected afterwards
            // at its new index.
            dgvEntryFile_SetAll(_EntryFiles.ToArray());
            dgvEntryFile.FirstDisplayedScrollingRowIndex = dgvFirstDisplayIndex;
            dgvEntryFile.Rows[iOutput].Selected = true;
            clsGuiUtil.EndUpdate(dgvEntryFile);
            clsGuiUtil.lblFileNum_SetText(lblEntryFileNum, dgvEntryFile, _EntryFiles.Count);
        }
        /// <summary>
        /// 開始ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, EventArgs e)
        {
            string sErr = "";
            // All validation problems come back in one message, and nothing starts.
            if (!CheckEntry(ref sErr))
            {
                clsCommonUtil.ShowMsg(sErr, MessageBoxButtons.OK);
                return;
            }
            // 実行確認
            string sMsg = "";
            sMsg += "Start with the following conditions.\r\n\r\n";
            sMsg += SetEntryConfirmMsg();
            DialogResult res = clsCommonUtil.ShowMsg(sMsg, MessageBoxButtons.YesNoCancel);
            // No and Cancel both abort.
            if (!res.Equals(DialogResult.Yes))
            {
                return;
            }
            // The mode stays None only when neither radio button is checked.
            emCopyMode emTemp = emCopyMode.None;
            if (rdbRename.Checked)
            {
                emTemp = emCopyMode.Rename;
            }
            else if (rdbCopy.Checked)
            {
                emTemp = emCopyMode.Copy;
            }

            sMsg = "Process start.";
            SetStatus(sMsg, 0, false);
            BeginPrc_RenameProcess(emTemp);

        }
        /// <summary>
        /// 閉じる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Pathのブラウズボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPathBrowse_Click(object sender, EventArgs e)
		{
			Button btn = (Button)sender;
            TextBox txt = null;
            // The text box is chosen by the button's Name, which lets the menu's Open item reuse
            // this handler by passing btnInputPathBrowse.
            switch (btn.Name)
			{
                case "btnInputPathBrowse":
                    txt = txtInputPath;
                    break;
                case "btnOutputPathBrowse":
                    txt = txtOutputPath;
                    break;
            }
            if(txt != null)
            {
                string sPath = "";
                clsGuiUtil.SelectFolder(txt.Text.Trim(), ref sPath);
                txt.Text = sPath;
                txt.Focus();
            }
		}


        /// <summary>
        /// 検索(前方)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void txtFind_TextChanged(object sender, EventArgs e)
        {
            // Refilters on every change of the trimmed search text.
            string sFind = txtFind.Text.Trim();
            // 対象ファイル再表示
            SetFileList(sFind);
        }

        /// <summary>
        /// 拡張子チェックスクロール
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sclExtension_Scroll(object sender, ScrollEventArgs e)
        {
            clsGuiUtil.BeginUpdate(pnlExtensionBack);
            int iScrollValue = e.NewValue;
            // Shifts the panel up by 17 pixels per row, less one: value 1 moves it up 16, value 2
            // up 33, and value 0 places it at y = 1.
            int iHeight = 0;
            // 高さ計算
            iHeight = (iScrollValue * 16) + (iScrollValue - 1);
            pnlExtension.Location = new Point(pnlExtension.Location.X, -iHeight);
            clsGuiUtil.EndUpdate(pnlExtensionBack);
        }

        /// <summary>
		/// Controlクリア
		/// </summary>
		/// <param name="ctl"></param>
		public void ClearChildControl(Control ctl)
        {
            // Marshals onto the UI thread when needed. Controls.Clear removes the children from
            // the control without disposing them.
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ClearControl(this.ClearChildControl), new object[] { ctl });
            }
            else
            {
                ctl.Controls.Clear();
            }
        }

        
        private void tmMemory_Tick(object sender, EventArgs e)
        {
            SetTotalMemory();
        }

        /// <summary>
		/// TotalMemory表示
		/// </summary>
		private void SetTotalMemory(string def = "")
        {
            // In debug mode, shows text such as "Mem: 1,234,567 byte.", or def in place of the
            // number when given. Outside debug, the label is emptied on every tick.
            string sMsg = "Mem: ";
            if (def.Length == 0)
            {
                sMsg += string.Format("{0} byte.", clsCommonUtil.GetMemoryInfo());
            }
            else
            {
                sMsg += def;
            }
            if (!_Debug)
            {
                sMsg = "";
            }
            ToolStripStatusLabel_SetText(tsMem, sMsg);
        }
        private void ToolStripStatusLabel_SetText(ToolStripStatusLabel ts, string str)
        {
            // ToolStripStatusLabel has no Invoke of its own, so the form's Invoke carries the
            // change to the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate ()
                {
                    ts.Text = str;
                });
            }
            else
            {
                ts.Text = str;
            }
        }



        /// <summary>
        /// キャンセルによる中止
        /// </summary>
        public void SetStatusInterrupt()
        {
            // Appends to the text last given to SetStatuslbl.
            string status = _StatusMsg + " interrupted.";
            SetStatus(status);
        }
        /// <summary>
        /// 完了ステータス
        /// </summary>
        public void SetStatusDone()
        {
            string status = _StatusMsg + " Done.";
            SetStatus(status);
        }
        /// <summary>
        /// ステータスラベル処理
        /// </summary>
        /// <param name="sMsg"></param>
        public void SetStatuslbl(string sMsg)
        {
            _StatusMsg = sMsg;
            SetStatus(_StatusMsg);
        }

        /// <summary>
        /// ステータスラベル
        /// </summary>
        /// <param name="status"></param>
        private void SetStatus(string status)
        {
            ToolStripStatusLabel_SetText(tsStatus, status);
        }
        /// <summary>
        /// Delegate types used to re-call these methods on the UI thread through Invoke;
        /// Delegate_SetStatus serves both SetStatus and UpdateStatus.
        /// </summary>
        public delegate void Delegate_ClearControl(Control ctl);
        public delegate void Delegate_DgvSetItem(string[] arrFiles);
        public delegate void Delegate_SetStatus(string sStatus, int iNum, bool bVisible);
        /// <summary>
		/// ステータスバー初期化
		/// </summary>
		/// <param name="sStatus"></param>
		/// <param name="iMax"></param>
		public void SetStatus(string sStatus, int iMax, bool bProgressVisible)
        {
            // Callable from either thread. Off the UI thread it re-invokes itself through Invoke
            // and waits; on the UI thread it forwards with the counter switched on.
            if (this.InvokeRequired)
            {
                Delegate_SetStatus d = new Delegate_SetStatus(SetStatus);
                object[] args = { sStatus, iMax, bProgressVisible };
                this.Invoke(d, args);
            }
            else
            {
                SetStatus(sStatus, iMax, true, bProgressVisible);
            }
        }

        public delegate void Delegate_SetStatusCounter(string sStatus, int iNum, bool bCounter, bool bVisible);
        /// <summary>
        /// ステータスバー初期化
        /// </summary>
        /// <param name="sStatus"></param>
        /// <param name="iMax"></param>
        /// <param name="bCounter"></param>
        public void SetStatus(string sStatus, int iMax, bool bCounter, bool bProgressVisible)
        {
            if (this.InvokeRequired)
            {
                Delegate_SetStatusCounter d = new Delegate_SetStatusCounter(SetStatus);
                object[] args = { sStatus, iMax, bCounter, bProgressVisible };
                this.Invoke(d, args);
            }
            else
            {
                // Starts a fresh progress run: the bar's Maximum becomes iMax and its value 0, and
                // with bCounter the counter reads "[0/12]" for iMax 12. Refresh repaints at once
                // instead of waiting for the next paint message.
                tsStatus_SetText(sStatus);
                string sTemp = "";
                if (bCounter)
                {
                    sTemp = string.Format("[0/{0}]", iMax);
                }
                tsProgressCount.Text = sTemp;
                tsProgressCount.Alignment = ToolStripItemAlignment.Right;
                tsProgressCount.Visible = bProgressVisible;
                tsProgress.Maximum = iMax;
                tsProgress.Value = 0;
                tsProgress.Visible = bProgressVisible;
                this.Refresh();
            }
        }
        /// <summary>
        /// プログレス反映
        /// </summary>
        /// <param name="sStatus"></param>
        /// <param name="iValue"></param>
        public void UpdateStatus(string sStatus, int iValue, bool bProgressVisible)
        {
            if (this.InvokeRequired)
            {
                Delegate_SetStatus d = new Delegate_SetStatus(UpdateStatus);
                object[] args = { sStatus, iValue, bProgressVisible };
                this.Invoke(d, args);
            }
            else
            {
                UpdateStatus(sStatus, iValue, true, bProgressVisible);
            }
        }
        /// <summary>
		/// プログレス反映
		/// </summary>
		/// <param name="sStatus"></param>
		/// <param name="iValue"></param>
		/// <param name="bCounter"></param>
		public void UpdateStatus(string sStatus, int iValue, bool bCounter, bool bProgressVisible)
        {
            if (this.InvokeRequired)
            {
                Delegate_SetStatusCounter d = new Delegate_SetStatusCounter(UpdateStatus);
                object[] args = { sStatus, iValue, bCounter, bProgressVisible };
                this.Invoke(d, args);
            }
            else
            {
                // The counter uses the Maximum set by the last SetStatus, as in "[3/12]". iValue
                // must lie between 0 and that Maximum, since the progress bar rejects other
                // values. The worker passes 1 up to the file count, which equals the Maximum it
                // set.
                tsStatus_SetText(sStatus);
                string sTemp = "";
                if (bCounter)
                {
                    sTemp = string.Format("[{0}/{1}]", iValue, tsProgress.Maximum);
                }
                tsProgressCount.Text = sTemp;
                tsProgressCount.Alignment = ToolStripItemAlignment.Right;
                tsProgressCount.Visible = bProgressVisible;
                tsProgress.Value = iValue;
                tsProgress.Visible = bProgressVisible;
                this.Refresh();
            }
        }
        /// <summary>
        /// tsStatus活用
        /// </summary>
        /// <param name="str"></param>
        private void tsStatus_SetText(string str)
        {
            // Same marshalling pattern as ToolStripStatusLabel_SetText, for the status text.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate ()
                {
                    tsStatus.Text = str;
                });
            }
            else
            {
                tsStatus.Text = str;
            }
        }

        /// <summary>
        /// 開始処理
        /// </summary>
        private void BeginPrc_RenameProcess(emCopyMode emMode)
        {
            // Starts only when no run is active. Every setting is read from the controls here on
            // the UI thread, and the target list is copied, so edits during the run do not reach
            // the worker. A new Thread is a foreground thread by default, so the process stays
            // alive until the run finishes.
            if (PrcThread == null)
            {
                //  情報登録
                _FileManage = new clsFileManageFunc(this, _EntryFiles.ToArray(), txtInputPath.Text.Trim(), txtOutputPath.Text.Trim(),
                    emMode, txtPrefix.Text.Trim(), (int)nudDigit.Value, (long)nudStartNo.Value, _Debug);
                // Thread生成
                PrcThread = new System.Threading.Thread(DoPrc_RenameProcess);
                OnPrcThread = true;
                // Thread実行
                PrcThread.Start();
            }
        }

        /// <summary>
        /// 本処理
        /// </summary>
        private void DoPrc_RenameProcess()
        {
            // Runs on the worker thread. _FileManage is cleared before the final report, so a
            // close request during the report is no longer treated as a running job.
            bool bSts = false;
            string sErr = "";
            if (_FileManage != null)
            {
                _FileManage.Prc();
                // Anything but Success, including None, is reported as an error with ErrMsg.
                if (_FileManage.ResultState.Equals(emResultState.Success))
                {
                    bSts = true;
                }
                else
                {
                    bSts = false;
                    sErr = _FileManage.ErrMsg;
                }
                _FileManage.Dispose();
            }
            else
            {
                bSts = false;
                sErr = "Failed to set processing conditions.";
            }
            _FileManage = null;
            EndPrc_RenameProcess(bSts, sErr);
        }
        public delegate void Delegate_EndPrc(bool bSuccess, string sErr);
        /// <summary>
        /// 本処理終了処理
        /// </summary>
        private void EndPrc_RenameProcess(bool bSuccess, string sErr)
        {
            // Invoke is synchronous, so the worker thread waits here until the UI thread has run
            // the rest, including the result message box.
            if (this.InvokeRequired)
            {
                Delegate_EndPrc d = new Delegate_EndPrc(EndPrc_RenameProcess);
                object[] args = { bSuccess, sErr };
                this.Invoke(d, args);
            }
            else
            {
                // Clearing PrcThread first allows a new run to start from this point on.
                PrcThread = null;
                OnPrcThread = false;
                string sMsg = "";
                if (bSuccess)
                {
                    sMsg = "Process complate.";
                    // On success, the target list is emptied and the count label reset to "0 item"
                    // in black.
                    _EntryFiles.Clear();
                    clsGuiUtil.BeginUpdate(dgvEntryFile);
                    dgvEntryFile_SetAll(_EntryFiles.ToArray());
                    clsGuiUtil.EndUpdate(dgvEntryFile);
                    clsGuiUtil.lblNum_SetText(lblEntryFileNum, dgvEntryFile, 0, "item", "items", true);
                }
                else
                {
                    sMsg = string.Format("Error: {0}", sErr);
                }
                SetStatus(sMsg,0,false);
                clsCommonUtil.ShowMsg(sMsg, MessageBoxButtons.OK);
                // A close confirmed during the run happens now; FormClosing sees _CloseAfterPrc
                // and does not ask again.
                if (_CloseAfterPrc)
                {
                    this.Close();
                    return;
                }
                // 再ロードして初期状態に戻す
                btnReload_Click(null, null);
            }
        }



    }
}
