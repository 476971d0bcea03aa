/*
 * Builds one of four dialog layouts chosen by emSettingMode, fills it from a clsSettingInfo, and
 * on OK validates the input and writes it back. The constructor stores the mode and settings, then
 * InitializeComponent creates only that mode's controls and SetControl copies the stored values
 * into them. btnOK_Click calls GetControl, which checks the input and then updates the same
 * settings object before it is handed to the owner's m_cSettingInfo. Controls for the other modes
 * are never created, so SetControl and GetControl must switch on the same _emSet.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// グラフフォームの設定画面: 表示範囲 (Range)、データ出力 (OutData / OutResult)、画像キャプチャ (Capture)、
    /// スケーリング (Scale)。OK で編集した設定を呼び出し元の m_cSettingInfo に渡す。
    /// </summary>
    public class fmAnaPltSettings : Form
    {
        /// <summary>
        /// Owner whose m_cSettingInfo receives the edited settings when OK succeeds.
        /// </summary>
        private fmAnaPlt _frmOwner;
        /// <summary>
        /// Decides which controls exist; fields for the other modes stay null.
        /// </summary>
        private emSettingMode _emSet;
        /// <summary>
        /// Read by SetControl and updated in place by GetControl.
        /// </summary>
        private clsSettingInfo _cSet;

        #region コントロール
        private TableLayoutPanel tlpMain;
        private Button btnOK;
        private Button btnCancel;

        // Range
        private RadioButton rdoLine;
        private RadioButton rdoPoint;
        private CheckBox chkMark;
        private TextBox txtRngStartX;
        private TextBox txtRngLastX;
        private TextBox txtRngStartY;
        private TextBox txtRngLastY;
        private Button btnRngReset;

        // OutData / OutResult
        private TextBox txtOutPath;
        private Button btnOutPath;
        private CheckBox chkOutIndiv;
        private CheckBox chkOutCollect;
        private TextBox txtOutCollect;

        // Capture
        private TextBox txtCapFile;
        private Button btnCapFile;
        private CheckBox chkCapInfo;
        private RadioButton rdoCapTop;
        private RadioButton rdoCapBottom;
        private NumericUpDown nudCapWidth;
        private NumericUpDown nudCapHeight;

        // Scale
        private RadioButton rdoSclPeak;
        private RadioButton rdoSclRange;
        private TextBox txtSclMin;
        private TextBox txtSclMax;
        #endregion

        public fmAnaPltSettings(fmAnaPlt frmOwner, emSettingMode emSet, clsSettingInfo cSet, double[] arrDataX, string sLabelX, bool bLogX, bool bLogY, bool bDebug)
        {
            _frmOwner = frmOwner;
            // Must be set before InitializeComponent, which switches on it to pick the rows to
            // build.
            _emSet = emSet;
            _cSet = cSet;

            InitializeComponent(sLabelX, bLogX, bLogY);
            // Must follow InitializeComponent, because it writes into controls that exist only
            // after that call has run for this mode.
            SetControl();
        }

        #region 画面
        /// <summary>
        /// Lays out a three-column grid (label, first control, optional second control) holding
        /// only the rows for _emSet, then the OK/Cancel row. The Y label reads LogY when bLogY is
        /// true, and the client size is taken from the grid's preferred size.
        /// </summary>
        private void InitializeComponent(string sLabelX, bool bLogX, bool bLogY)
        {
            this.tlpMain = new TableLayoutPanel();
            this.tlpMain.ColumnCount = 3;
            this.tlpMain.AutoSize = true;
            this.tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpMain.Padding = new Padding(8);

            string sLabelY = bLogY ? "LogY" : "Y";
            switch (_emSet)
            {
                case emSettingMode.Range:
                    this.Text = "Graph settings";
                    this.rdoLine = new RadioButton() { Text = "Line", AutoSize = true };
                    this.rdoPoint = new RadioButton() { Text = "Point", AutoSize = true };
                    this.chkMark = new CheckBox() { Text = "Marker", AutoSize = true };
                    AddRow("Plot type", this.rdoLine, this.rdoPoint);
                    AddRow("", this.chkMark, null);
                    this.txtRngStartX = new TextBox();
                    this.txtRngLastX = new TextBox();
                    this.txtRngStartY = new TextBox();
                    this.txtRngLastY = new TextBox();
                    AddRow(sLabelX + " (start / last)", this.txtRngStartX, this.txtRngLastX);
                    AddRow(sLabelY + " (start / last)", this.txtRngStartY, this.txtRngLastY);
                    this.btnRngReset = new Button() { Text = "Reset", AutoSize = true };
                    this.btnRngReset.Click += new EventHandler(this.btnRngReset_Click);
                    AddRow("", this.btnRngReset, null);
                    break;

                case emSettingMode.OutData:
                case emSettingMode.OutResult:
                    this.Text = (_emSet == emSettingMode.OutData) ? "Output data file" : "Output result data";
                    this.txtOutPath = new TextBox() { Width = 300 };
                    this.btnOutPath = new Button() { Text = "Browse", AutoSize = true };
                    this.btnOutPath.Click += new EventHandler(this.btnOutPath_Click);
                    AddRow("Output folder", this.txtOutPath, this.btnOutPath);
                    this.chkOutIndiv = new CheckBox() { Text = "Output individually", AutoSize = true };
                    AddRow("", this.chkOutIndiv, null);
                    this.chkOutCollect = new CheckBox() { Text = "Output to one file", AutoSize = true };
                    this.txtOutCollect = new TextBox() { Width = 300 };
                    AddRow("", this.chkOutCollect, null);
                    AddRow("File name", this.txtOutCollect, null);
                    break;

                case emSettingMode.Capture:
                    this.Text = "Capture image";
                    this.txtCapFile = new TextBox() { Width = 300 };
                    this.btnCapFile = new Button() { Text = "Browse", AutoSize = true };
                    this.btnCapFile.Click += new EventHandler(this.btnCapFile_Click);
                    AddRow("Image file", this.txtCapFile, this.btnCapFile);
                    this.chkCapInfo = new CheckBox() { Text = "Information", AutoSize = true };
                    AddRow("", this.chkCapInfo, null);
                    this.rdoCapTop = new RadioButton() { Text = "Top", AutoSize = true };
                    this.rdoCapBottom = new RadioButton() { Text = "Bottom", AutoSize = true };
                    AddRow("Information position", this.rdoCapTop, this.rdoCapBottom);
                    this.nudCapWidth = new NumericUpDown() { Minimum = 100, Maximum = 10000 };
                    this.nudCapHeight = new NumericUpDown() { Minimum = 100, Maximum = 10000 };
                    AddRow("Image size (W x H)", this.nudCapWidth, this.nudCapHeight);
                    break;

                case emSettingMode.Scale:
                    this.Text = "Scale";
                    this.rdoSclPeak = new RadioButton() { Text = "Peak", AutoSize = true };
                    this.rdoSclRange = new RadioButton() { Text = "Range", AutoSize = true };
                    AddRow("Fitting", this.rdoSclPeak, this.rdoSclRange);
                    this.txtSclMin = new TextBox();
                    this.txtSclMax = new TextBox();
                    AddRow(sLabelX + " (min / max)", this.txtSclMin, this.txtSclMax);
                    break;
            }

            this.btnOK = new Button() { Text = "OK", AutoSize = true };
            this.btnCancel = new Button() { Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            AddRow("", this.btnOK, this.btnCancel);

            this.Controls.Add(this.tlpMain);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = this.tlpMain.PreferredSize;
        }

        private void AddRow(string sLabel, Control ctl1, Control ctl2)
        {
            // The post-increment gives the new row the old count as its index, so on an empty
            // panel the first call fills row 0 and leaves RowCount at 1.
            int iRow = this.tlpMain.RowCount++;
            this.tlpMain.Controls.Add(new Label() { Text = sLabel, AutoSize = true, Anchor = AnchorStyles.Left }, 0, iRow);
            this.tlpMain.Controls.Add(ctl1, 1, iRow);
            // A null second control leaves column 2 of this row empty; column 0 always gets a
            // label, even an empty one.
            if (ctl2 != null)
            {
                this.tlpMain.Controls.Add(ctl2, 2, iRow);
            }
        }

        /// <summary>
        /// 設定値を画面へ
        /// </summary>
        private void SetControl()
        {
            switch (_emSet)
            {
                case emSettingMode.Range:
                    // Every plot type other than Point is shown as Line, so exactly one of the two
                    // radio buttons is checked.
                    this.rdoLine.Checked = _cSet.emRngPltType != SeriesChartType.Point;
                    this.rdoPoint.Checked = _cSet.emRngPltType == SeriesChartType.Point;
                    this.chkMark.Checked = _cSet.bRngPltMark;
                    SetRangeText(_cSet.cRngStart, _cSet.cRngLast);
                    break;

                case emSettingMode.OutData:
                case emSettingMode.OutResult:
                    this.txtOutPath.Text = _cSet.sOutPath;
                    this.chkOutIndiv.Checked = _cSet.bOutIndiv;
                    this.chkOutCollect.Checked = _cSet.bOutCollect;
                    this.txtOutCollect.Text = _cSet.sOutCollect;
                    break;

                case emSettingMode.Capture:
                    this.txtCapFile.Text = _cSet.sCapFile;
                    this.chkCapInfo.Checked = _cSet.bCapInfo;
                    // 0 means Top; any other stored value is shown as Bottom.
                    this.rdoCapTop.Checked = _cSet.iCapInfoSpace == 0;
                    this.rdoCapBottom.Checked = _cSet.iCapInfoSpace != 0;
                    // The stored size is clamped into the 100..10000 range because NumericUpDown
                    // rejects a Value outside Minimum..Maximum; for example, a stored width of 50
                    // is shown as 100.
                    this.nudCapWidth.Value = Math.Max(this.nudCapWidth.Minimum, Math.Min(this.nudCapWidth.Maximum, _cSet.iCapImgWidth));
                    this.nudCapHeight.Value = Math.Max(this.nudCapHeight.Minimum, Math.Min(this.nudCapHeight.Maximum, _cSet.iCapImgHeight));
                    break;

                case emSettingMode.Scale:
                    // 0 checks Peak and 1 checks Range; any other value leaves both unchecked.
                    this.rdoSclPeak.Checked = _cSet.iSclFitMode == 0;
                    this.rdoSclRange.Checked = _cSet.iSclFitMode == 1;
                    // G7 keeps seven significant digits, so a minimum of 0.0123456789 is shown as
                    // 0.01234568.
                    this.txtSclMin.Text = _cSet.cSclRange.Min.ToString("G7");
                    this.txtSclMax.Text = _cSet.cSclRange.Max.ToString("G7");
                    break;
            }
        }

        private void SetRangeText(PointF ptStart, PointF ptLast)
        {
            // Uses the default current-culture format, which matches the double.TryParse calls in
            // GetControl.
            this.txtRngStartX.Text = ptStart.X.ToString();
            this.txtRngStartY.Text = ptStart.Y.ToString();
            this.txtRngLastX.Text = ptLast.X.ToString();
            this.txtRngLastY.Text = ptLast.Y.ToString();
        }
        #endregion

        #region イベント
        private void btnRngReset_Click(object sender, EventArgs e)
        {
            // Only the text boxes change; _cSet keeps its range until OK passes validation.
            SetRangeText(_cSet.cDefResetRangeStart, _cSet.cDefResetRangeLast);
        }

        private void btnOutPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                // The dialog opens at the current text, which is replaced only when the user
                // confirms.
                fbd.SelectedPath = this.txtOutPath.Text;
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtOutPath.Text = fbd.SelectedPath;
                }
            }
        }

        private void btnCapFile_Click(object sender, EventArgs e)
        {
            string sFile = clsGuiUtil.getSaveFile("PNG (*.png)|*.png|JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp", "png", "Capture image", clsCommonUtil.getDirectoryName(this.txtCapFile.Text + "x") ?? "", this.txtCapFile.Text);
            // An empty result is taken as a cancel and leaves the current text unchanged.
            if (sFile.Length > 0)
            {
                this.txtCapFile.Text = sFile;
            }
        }

        /// <summary>
        /// 入力を確認して設定に入れ、呼び出し元へ渡す
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            string sErr = "";
            // If validation fails, the message is shown and the dialog stays open with no
            // DialogResult set.
            if (!GetControl(ref sErr))
            {
                clsCommonUtil.showMsg(sErr);
                return;
            }
            // Passes back the same object that GetControl has just updated.
            _frmOwner.m_cSettingInfo = _cSet;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 画面から設定値へ (不正な入力は false と sErr)
        /// </summary>
        private bool GetControl(ref string retErr)
        {
            // The Range and Scale cases share these locals.
            double dX1, dX2, dY1, dY2;
            switch (_emSet)
            {
                case emSettingMode.Range:
                    // Parsing stops at the first box that fails, and every failure gives the same
                    // message.
                    if (!double.TryParse(this.txtRngStartX.Text, out dX1) || !double.TryParse(this.txtRngLastX.Text, out dX2)
                        || !double.TryParse(this.txtRngStartY.Text, out dY1) || !double.TryParse(this.txtRngLastY.Text, out dY2))
                    {
                        retErr = "- The display range is not a number.";
                        return false;
                    }
                    // Start must be strictly less than last on both axes, so equal values such as
                    // 0 and 0 are rejected.
                    if (dX1 >= dX2 || dY1 >= dY2)
                    {
                        retErr = "- The start of the display range must be less than the last.";
                        return false;
                    }
                    // Settings are written only after every check for this mode has passed, so
                    // rejected input leaves _cSet untouched.
                    _cSet.emRngPltType = this.rdoPoint.Checked ? SeriesChartType.Point : SeriesChartType.Line;
                    _cSet.bRngPltMark = this.chkMark.Checked;
                    // The values are narrowed to float for PointF, so precision beyond float is
                    // lost.
                    _cSet.cRngStart = new PointF((float)dX1, (float)dY1);
                    _cSet.cRngLast = new PointF((float)dX2, (float)dY2);
                    break;

                case emSettingMode.OutData:
                case emSettingMode.OutResult:
                    // The folder only has to be non-blank after trimming; whether it exists is not
                    // checked here.
                    if (this.txtOutPath.Text.Trim().Length == 0)
                    {
                        retErr = "- Select the output folder.";
                        return false;
                    }
                    // At least one output method must be selected.
                    if (!this.chkOutIndiv.Checked && !this.chkOutCollect.Checked)
                    {
                        retErr = "- Select the output method.";
                        return false;
                    }
                    // The single-file name is checked only when that method is selected, and
                    // chkSaveFile fills retErr itself.
                    if (this.chkOutCollect.Checked && !clsCommonUtil.chkSaveFile(this.txtOutCollect.Text.Trim(), ref retErr))
                    {
                        return false;
                    }
                    _cSet.sOutPath = this.txtOutPath.Text.Trim();
                    _cSet.bOutIndiv = this.chkOutIndiv.Checked;
                    _cSet.bOutCollect = this.chkOutCollect.Checked;
                    _cSet.sOutCollect = this.txtOutCollect.Text.Trim();
                    break;

                case emSettingMode.Capture:
                    string sDir = clsCommonUtil.getDirectoryName(this.txtCapFile.Text.Trim());
                    // The file-name part must be non-empty and the directory part must name an
                    // existing folder; the file itself does not need to exist.
                    if (clsCommonUtil.getFileName(this.txtCapFile.Text.Trim()).Length == 0 || string.IsNullOrEmpty(sDir) || !clsCommonUtil.chkDirExists(sDir))
                    {
                        retErr = "- Select the image file.";
                        return false;
                    }
                    _cSet.sCapFile = this.txtCapFile.Text.Trim();
                    _cSet.bCapInfo = this.chkCapInfo.Checked;
                    // Bottom is stored as 1 and Top as 0, matching SetControl.
                    _cSet.iCapInfoSpace = this.rdoCapBottom.Checked ? 1 : 0;
                    _cSet.iCapImgWidth = (int)this.nudCapWidth.Value;
                    _cSet.iCapImgHeight = (int)this.nudCapHeight.Value;
                    // Height over width as a double, so 600 by 800 gives 0.75; the width is at
                    // least 100 because of the NumericUpDown minimum, so the divisor is never
                    // zero.
                    _cSet.dCapImgRaito = (double)_cSet.iCapImgHeight / _cSet.iCapImgWidth;
                    break;

                case emSettingMode.Scale:
                    // Only parsing is checked here; the two values go into clsDblRange in the
                    // order they were entered.
                    if (!double.TryParse(this.txtSclMin.Text, out dX1) || !double.TryParse(this.txtSclMax.Text, out dX2))
                    {
                        retErr = "- The scale range is not a number.";
                        return false;
                    }
                    // Range is stored as 1, and anything else as 0 (Peak).
                    _cSet.iSclFitMode = this.rdoSclRange.Checked ? 1 : 0;
                    _cSet.cSclRange = new clsDblRange(dX1, dX2);
                    break;
            }
            return true;
        }
        #endregion
    }
}
