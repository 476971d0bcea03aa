/*
 * Settings dialog that lets the user edit three analysis settings held in the caller's config
 * object: the maximum number of plots shown at once, the default Q^2 range of the Guinier graph,
 * and the path to autorg.exe. The constructor builds the designer controls, then Init sets value
 * ranges, tooltip, tab order and event handlers, and only then Load copies the stored settings
 * into the controls. On Save the entries are validated and confirmed, SetSystemConf writes them
 * back into ANA_SYSTEM_INFO, and SaveAnaSystem persists them under the startup folder. When the
 * flounder flag is set, the Guinier panel is hidden and disabled, but its values are still loaded
 * and saved.
 */
#region 使用
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using clsImgAggrPrj;
#endregion

namespace NorleTor
{
    /// <summary>
    /// 設定画面
    /// </summary>
    public partial class fmConf : Form
    {
        #region フィールド

        /************************************************************************/
        /* 固定値                                                               */
        /************************************************************************/
        private const string DEF_STR							= "---";					// デフォルト文字
        /// <summary>
        /// Filled in by InitControl as the startup folder followed by "system\".
        /// </summary>
        private string DEF_SYSLOG_PATH						= "";								// systemフォルダへのパス

        /************************************************************************/
        /* 内部使用                                                             */
        /************************************************************************/
        private clsAnalysisToolConfigProcess _cConfPrc		= null;								// 設定クラス

        /// <summary>
        /// 呼び出し元のform
        /// </summary>
        private fmMain FORM_MAIN							= null;

        /// <summary>
        /// guinierに関わる項目を非表示にするか
        /// </summary>
        private bool _bFlounder								= false;
        #endregion

        #region コンストラクタとデストラクタ
        /// <summary>
        /// The order of calls matters here. InitializeComponent creates the controls. Init must
        /// then set each NumericUpDown's Minimum and Maximum before Load assigns stored values,
        /// because a Value outside that range throws. frm must be an fmMain, or the cast throws.
        /// </summary>
        public fmConf(Form frm, clsAnalysisToolConfigProcess cConf, bool bFlounder)
        {
            InitializeComponent();

            this.FORM_MAIN = (fmMain)frm;							// 呼び出し元のform
            this._cConfPrc = cConf;									// 設定クラス
            this._bFlounder = bFlounder;

            this.Init();

            this.Load();
        }

        /// <summary>
        /// Drops the references to the calling form and the shared config object once the dialog
        /// closes.
        /// </summary>
        private void fmConf_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.FORM_MAIN = null;
            this._cConfPrc = null;
        }
        #endregion

        #region イベント

        /// <summary>
        /// 初期設定
        /// </summary>
        private void Init()
        {
            this.InitControl();
            this.SetTabIndex();
            this.InitEvent();
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        private void InitControl()
        {
            this.ttpBtn.InitialDelay = 1000;//ボタンの上にマウスカーソルが合ってからツールチップが表示されるまでの時間。
            this.ttpBtn.ReshowDelay = 1000;//隣接したボタンを移動した時に表示されるまでの時間。
            this.ttpBtn.AutoPopDelay = 10000;//ツールチップが表示されている時間。
            this.ttpBtn.ShowAlways = true;

            this.ttpBtn.SetToolTip(this.btnAutorgPathBrowse, "Browse");

            //基本設定
            this.DEF_SYSLOG_PATH = clsCommonUtil.chkPathEnd(Application.StartupPath);
            this.DEF_SYSLOG_PATH += @"system\";

            //最大解析表示数
            this.ntbAnaMaxPlot.Minimum = 1;
            // Upper bound is int.MaxValue so that SetSystemConf can cast Value to int without
            // overflow.
            this.ntbAnaMaxPlot.Maximum = int.MaxValue;
            this.ntbAnaMaxPlot.DecimalPlaces = 0;
            this.ntbAnaMaxPlot.Increment = 1;
            this.ntbAnaMaxPlot.Value = 1;

            //ギニエプロットの範囲
            this.ntbGuiAnaViewMin.Minimum = 0;
            // The Guinier range has no practical upper limit. Seven decimal places allow values as
            // small as 0.0000001 to be entered and shown.
            this.ntbGuiAnaViewMin.Maximum = decimal.MaxValue;
            this.ntbGuiAnaViewMin.DecimalPlaces = 7;
            this.ntbGuiAnaViewMin.Increment = 0.001m;
            this.ntbGuiAnaViewMin.Value = 0;

            this.ntbGuiAnaViewMax.Minimum = 0;
            this.ntbGuiAnaViewMax.Maximum = decimal.MaxValue;
            this.ntbGuiAnaViewMax.DecimalPlaces = 7;
            this.ntbGuiAnaViewMax.Increment = 0.001m;
            this.ntbGuiAnaViewMax.Value = 0;

            //atsasオートrg連動
            this.ckbLinkageAtsas.Checked = false;
            this.txtAutorgPath.Text = "";

            // A true flounder flag hides and disables the whole Guinier panel, including the ATSAS
            // settings inside it.
            this.pnlGuinier_SetEnable(!this._bFlounder);
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        private void InitEvent()
        {
            //ギニエプロットの範囲
            this.ntbGuiAnaViewMax.Enter += clsGuiUtil.control_Enter;
            // Handlers are attached after InitControl has run. As a result, the initial Checked =
            // false there does not reach ckb_CheckedChanged, but the assignment in Load does.
            this.ntbGuiAnaViewMax.Leave += clsGuiUtil.ntb_Leave;
            this.ntbGuiAnaViewMin.Enter += clsGuiUtil.control_Enter;
            this.ntbGuiAnaViewMin.Leave += clsGuiUtil.ntb_Leave;
            //最大解析表示数
            this.ntbAnaMaxPlot.Enter += clsGuiUtil.control_Enter;
            this.ntbAnaMaxPlot.Leave += clsGuiUtil.ntb_Leave;

            //atsasオートrg連動
            this.txtAutorgPath.Enter += clsGuiUtil.control_Enter;
            this.txtAutorgPath.Leave += clsGuiUtil.control_Leave;
            //ドラッグアンドドロップイベント
            this.txtAutorgPath.DragEnter += clsGuiUtil.control_DragEnter;
            // Uses this form's own handler so that dropped files are checked against the ".exe"
            // extension.
            this.txtAutorgPath.DragDrop += this.txtFile_DragDrop;

            this.btnSave.Click += this.btnSave_Click;
            this.btnCancel.Click += this.btnCancel_Click;

            this.ckbLinkageAtsas.CheckedChanged += this.ckb_CheckedChanged;
            this.btnAutorgPathBrowse.Click += this.btnAutorgPathBrowse_Click;

            this.FormClosing += this.fmConf_FormClosing;
        }

        /// <summary>
        /// Tabの順番
        /// </summary>
        private void SetTabIndex()
        {
            // TabIndex orders controls only among siblings in the same container, so the counter
            // restarts at zero for each group of controls set below.
            int iTabNo = 0;
            this.grpMain.TabIndex = iTabNo++;
            this.btnSave.TabIndex = iTabNo++;
            this.btnCancel.TabIndex = iTabNo++;

            iTabNo = 0;
            //最大解析表示数
            this.ntbAnaMaxPlot.TabIndex = iTabNo++;

            //guinierに関わる項目
            this.pnlGuinier.TabIndex = iTabNo++;

            iTabNo = 0;
            //Guinier plotの範囲
            this.ntbGuiAnaViewMin.TabIndex = iTabNo++;
            this.ntbGuiAnaViewMax.TabIndex = iTabNo++;

            //atsasオートrg連動
            this.ckbLinkageAtsas.TabIndex = iTabNo++;

            this.pnlLinkageAtsas.TabIndex = iTabNo++;

            // These two controls sit inside pnlLinkageAtsas, so they are numbered from zero within
            // that panel.
            iTabNo = 0;
            this.txtAutorgPath.TabIndex = iTabNo++;
            this.btnAutorgPathBrowse.TabIndex = iTabNo++;

        }

        /// <summary>
        /// データ表示
        /// </summary>
        private void Load()
        {
            //最大解析表示数
            int iMaxPlot = 300;
            // A stored value of zero or less counts as unset and falls back to 300, which also
            // keeps Value inside the control's minimum of 1.
            if (this._cConfPrc.ANA_SYSTEM_INFO.AnalysisMaxPlot > 0)
            {
                iMaxPlot = this._cConfPrc.ANA_SYSTEM_INFO.AnalysisMaxPlot;
            }
            this.ntbAnaMaxPlot.Value = iMaxPlot;

            //ギニエプロットの範囲
            double dMinGuinierView = 0.0;
            double dMaxGuinierView = 0.005;
            // Each bound falls back on its own when its stored value is not positive. For example,
            // stored min 0.001 with max 0 is shown as 0.001 to 0.005.
            if (this._cConfPrc.ANA_SYSTEM_INFO.GuinierViewMin > 0.0)
            {
                dMinGuinierView = this._cConfPrc.ANA_SYSTEM_INFO.GuinierViewMin;
            }
            if (this._cConfPrc.ANA_SYSTEM_INFO.GuinierViewMax > 0.0)
            {
                dMaxGuinierView = this._cConfPrc.ANA_SYSTEM_INFO.GuinierViewMax;
            }
            this.ntbGuiAnaViewMin.Value = (decimal)dMinGuinierView;
            this.ntbGuiAnaViewMax.Value = (decimal)dMaxGuinierView;

            //atsasオートrg連動
            string strAutorgPath = this._cConfPrc.ANA_SYSTEM_INFO.AutorgExe;
            // A non-empty stored path ticks the checkbox, which fires ckb_CheckedChanged and
            // enables the path panel. With an empty path no event fires, so the panel keeps the
            // enabled state set by the designer.
            if (strAutorgPath.Length > 0)
            {
                this.ckbLinkageAtsas.Checked = true;
            }
            this.txtAutorgPath.Text = strAutorgPath;
        }

        /// <summary>
        /// 表示データから解析設定を取得
        /// </summary>
        private void SetSystemConf()
        {
            //atsasオートrg連動
            string strAutorgPath = "";
            // The path is stored only while the checkbox is ticked. Unticking stores "", so the
            // box reopens unticked and any typed path is dropped.
            if (this.ckbLinkageAtsas.Checked == true)
            {
                strAutorgPath = this.txtAutorgPath.Text.Trim();
            }
            this._cConfPrc.ANA_SYSTEM_INFO.AutorgExe = strAutorgPath;

            //最大解析表示数
            int iMaxPlot = (int)this.ntbAnaMaxPlot.Value;
            this._cConfPrc.ANA_SYSTEM_INFO.AnalysisMaxPlot = iMaxPlot;

            //ギニエプロットの範囲
            double dMinGuinierView = (double)this.ntbGuiAnaViewMin.Value;
            double dMaxGuinierView = (double)this.ntbGuiAnaViewMax.Value;

            this._cConfPrc.ANA_SYSTEM_INFO.GuinierViewMin = dMinGuinierView;
            this._cConfPrc.ANA_SYSTEM_INFO.GuinierViewMax = dMaxGuinierView;
        }

        /// <summary>
        /// 画面に入力された値のチェック
        /// </summary>
        /// <param name="retErr">[OUT]エラーメッセージ</param>
        /// <returns>true:正常 false:エラー</returns>
        private bool CheckEntryData(ref string retErr)
        {
            // Only the Guinier range is checked. The upper bound must be strictly greater than the
            // lower, so 0.005 to 0.005 is rejected as well as a reversed range.
            retErr = "";
            bool bRtn = true;

            //ギニエプロットの範囲
            double dMinGuinierView = (double)this.ntbGuiAnaViewMin.Value;
            double dMaxGuinierView = (double)this.ntbGuiAnaViewMax.Value;

            if (dMaxGuinierView <= dMinGuinierView)
            {
                retErr += "- Please enter the Guinier graph range.\r\n";
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// ファイル選択ダイアログ
        /// </summary>
        /// <param name="filter">フォルダー指定："Directory|."</param>
        /// <param name="sDefFolder">初期フォルダ</param>
        /// <returns>選択文字列。キャンセルは""。</returns>
        private string SelectFile(string filter, string sDefFolder = "")
        {
            // Returns "" when the user cancels. An empty sDefFolder leaves the dialog to choose
            // its own starting folder.
            string strRet = "";
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = filter;
            fileDialog.InitialDirectory = sDefFolder;
            fileDialog.Title = "Select the data file.";
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                strRet = fileDialog.FileName;
            }
            fileDialog.Dispose();
            fileDialog = null;

            return strRet;
        }

        /// <summary>
        /// ファイル選択ダイアログを表示する
        /// </summary>
        /// <param name="filter">フィルタ</param>
        /// <param name="path">表示時のパス</param>
        /// <param name="multi">複数設定可</param>
        /// <param name="retFiles">[OUT]選択したファイルのパス文字列の空間</param>
        /// <returns>true:選択 false:キャンセル</returns>
        private bool SelectFile(string filter, string path, bool multi, ref string[] retFiles)
        {
            // retFiles is assigned only on OK, so on cancel it keeps whatever the caller passed
            // in. Any exception is shown to the user and reported as false, and the dialog is
            // disposed in every case.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            bool bSelect = false;
            try
            {
                openFileDialog.Filter = filter;
                openFileDialog.Title = "select the file.";
                openFileDialog.Multiselect = multi;

                // The initial folder is set only for a non-empty path. Otherwise the dialog's
                // default location applies.
                if (path.Length > 0)
                {
                    openFileDialog.InitialDirectory = path;
                }

                openFileDialog.CheckFileExists = true;
                openFileDialog.CheckPathExists = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    bSelect = true;
                    retFiles = openFileDialog.FileNames;
                }
            }
            catch (Exception e)
            {
                clsCommonUtil.showMsg(e.Message, 0);
            }
            finally
            {
                if (openFileDialog != null)
                {
                    openFileDialog.Dispose();
                    openFileDialog = null;
                }
            }
            return bSelect;
        }

        /// <summary>
        /// フォルダ選択ダイアログ
        /// </summary>
        /// <param name="sDefault">初期フォルダ</param>
        /// <returns>選択文字列。キャンセルは""。</returns>
        private string SelectFolder(string sDefault = "")
        {
            // Returns the chosen folder, or "" on cancel. sDefault preselects a folder in the
            // dialog.
            string strRet = "";

            FolderBrowserDialog fileDialog = new FolderBrowserDialog();
            fileDialog.SelectedPath = sDefault;
            fileDialog.Description = "Select the data folder.";
            fileDialog.ShowNewFolderButton = true;	// 新しいフォルダ作成ボタン

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                strRet = fileDialog.SelectedPath;
            }
            fileDialog.Dispose();
            fileDialog = null;

            return strRet;
        }

        /// <summary>
        /// 参照ボタン押下イベント
        /// </summary>
        /// <param name="sender">呼び出し元ボタン名アドレス</param>
        /// <param name="e">パラメータ</param>
        private void btnAutorgPathBrowse_Click(object sender, EventArgs e)
        {

            // Opens the dialog in the folder of the current path. For example,
            // "C:\atsas\bin\autorg.exe" starts it in that folder's directory, and an empty box
            // leaves the start folder to the dialog.
            string dir = this.txtAutorgPath.Text.Trim();
            if (dir.Length > 0)
            {
                dir = clsCommonUtil.getDirectoryName(dir);
            }
            string filter = "exe file(*.exe)|*.exe";
            string strFle = this.SelectFile(filter, dir);

            // Cancelling returns "", so the existing path is kept.
            if (strFle.Length > 0)
            {
                this.txtAutorgPath.Text = strFle;
            }
        }

        /// <summary>
        /// 保存ボタン押下イベント
        /// </summary>
        /// <param name="sender">呼び出し元ボタン名アドレス</param>
        /// <param name="e">パラメータ</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The steps run in a fixed order: validate, ask for confirmation, copy the control
            // values into the config object, then write the file. A failed check or a No answer
            // leaves the config object untouched.
            string strErrMsg = "";
            List<string> lstMsg = new List<string>();

            // チェック
            if (this.CheckEntryData(ref strErrMsg) == false)
            {
                clsCommonUtil.showMsg(strErrMsg, 0);
                return;
            }

            // 保存確認メッセージ
            if (clsCommonUtil.showMsg("Do you want to save?", 3) == DialogResult.No)
            {
                return;
            }

            // 設定を取得
            this.SetSystemConf();

            // AnalysisTool用の設定ファイルに保存
            string strExeFolderPath = clsCommonUtil.chkPathEnd(Application.StartupPath);
            // The config object has already been updated in memory at this point. If the write
            // fails, the error is shown, the dialog stays open and those in-memory values remain.
            bool bRtn = this._cConfPrc.SaveAnaSystem(strExeFolderPath);
            if (bRtn == false)
            {
                strErrMsg = this._cConfPrc.ErrMsg;
                clsCommonUtil.showMsg(strErrMsg, 0);
            }
            else
            {
                // The OK result is set before Close so that a caller using ShowDialog can tell
                // that the save succeeded.
                this.DialogResult = DialogResult.OK;
                lstMsg.Clear();
            }

            if (bRtn == true)
            {
                // The new values are written to the settings file but are only applied when the
                // tool restarts, as the message says.
                System.Windows.Forms.MessageBox.Show("The setting changes will take effect after you restart AnalysisTool.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.Close();
            }

        }

        /// <summary>
        /// キャンセルボタン押下イベント
        /// </summary>
        /// <param name="sender">呼び出し元ボタン名アドレス</param>
        /// <param name="e">パラメータ</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling SetSystemConf, so the config object keeps its earlier values.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// //ドラッグアンドドロップイベント
        /// </summary>
        /// <param name="sender">呼び出し元ボタン名アドレス</param>
        /// <param name="e">パラメータ</param>
        private void txtFile_DragDrop(object sender, DragEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            string ext	= ".exe";  // 拡張子
            // Reads the dropped paths as a file list and passes them to the shared helper with
            // ".exe" as the accepted extension.
            string[] drags = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            clsGuiUtil.txtFile_DragDrop(tb, drags, ext);
        }

        /// <summary>
        /// //ドラッグアンドドロップイベント
        /// </summary>
        /// <param name="sender">呼び出し元ボタン名アドレス</param>
        /// <param name="e">パラメータ</param>
        private void txtDir_DragDrop(object sender, DragEventArgs e)
        {
            TextBox tb = (TextBox)sender;
            // Same as the file drop handler but without an extension, and it calls the helper that
            // handles folders.
            string[] drags = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            clsGuiUtil.txtDir_DragDrop(tb, drags);
        }

        /// <summary>
        /// 選択が変更されたときに発生
        /// </summary>
        /// <param name="sender">呼び出し元チェックボックス</param>
        /// <param name="e">パラメータ</param>
        private void ckb_CheckedChanged(object sender, EventArgs e)
        {
            // The sender is matched by control name, so one handler can serve several checkboxes.
            // A name without a mapped panel leaves con null and changes nothing.
            CheckBox ckb = (CheckBox)sender;
            Control con = null;

            if (ckb.Name == "ckbLinkageAtsas")
            {
                con = this.pnlLinkageAtsas;
            }

            if (con != null)
            {
                // A ticked box enables the panel and an unticked box disables it, so the path box
                // and browse button follow the checkbox.
                con.Enabled = ckb.Checked;
            }

            con = null;
            ckb = null;
        }

        /// <summary>
        /// guinierに関わる項目の表示設定
        /// </summary>
        /// <param name="bEnable">true:表示 false:非表示</param>
        private void pnlGuinier_SetEnable(bool bEnable)
        {
            // Enabled and Visible are set together, so a hidden panel's controls also cannot take
            // focus.
            this.pnlGuinier.Enabled = bEnable;
            this.pnlGuinier.Visible = bEnable;
            return;
        }

        #endregion


    }
}
