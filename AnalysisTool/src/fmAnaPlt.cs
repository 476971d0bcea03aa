/*
 * Sets up a plot window for analysis data: a chart, a checkable file list grid, up to three
 * Guinier result panels with scroll bars, a point-detail panel and a status strip with a memory
 * readout. The constructor stores its collaborators, builds the output helper from the owning main
 * form, sets the tooltips and then calls Init, which sizes the form, resets every label and result
 * panel, initialises the chart and finally calls InitEvent. InitPlacement lays out the split
 * containers for a given plot mode: Guinier and N_Kratky keep the result area, and other modes
 * collapse it. The memory timer runs only between Shown and FormClosed, and closing drops the
 * shared references and disposes the two grids.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms.DataVisualization.Charting;

namespace NorleTor
{
    public partial class fmAnaPlt : Form
    {
        #region 定数
        /// <summary>
        /// Placeholder text shown in scale labels, the file label and the N-Kratky checkbox
        /// whenever there is no value to display.
        /// </summary>
        private const string DEF_STR = "---";
        private const int FORM_WIDTH = 1280;
        private const int FORM_HEIGHT = 720;
        /// <summary>
        /// Assigned to tmMemory.Interval in Init; Timer intervals are in milliseconds, so the
        /// memory readout refreshes every 3 seconds.
        /// </summary>
        private const int TOTALMEMORY_UPDATE = 3000;
        private const int PNL_GUIRES_WIDTH = 450;
        /// <summary>
        /// Also used as sbvGuiResult.LargeChange in InitPlacement, so one page of vertical
        /// scrolling moves exactly the three rows held by pnlGuiRes_0, pnlGuiRes_1 and pnlGuiRes_2.
        /// </summary>
        private const int GUI_RESULT_SHOW = 3;        // パネルに一度に表示するGuinier解析結果の行数

        private string[] AUTORG_APP = new string[] { "", "autorg", "autorg_talvitec" }; // 注釈 : enum emAutorgAppIndexと順番が同じであること
        private string[] CAPTION_MSG = new string[] { "Drawing...", "Loading...", "Processing..." };
        private const string APP_AUTORG_TALVITEC = "autorg_talvitec/lib/AutorgClient.exe";

        // パネルに表示する解析結果のラベル
        private readonly string[] OUTPUT_RESULT_LABEL = new string[] { "Conc.", "Rg", "dRg", "I(0)", "dI(0)", "I(0)/C", "dI(0)/C" };
        private readonly string[] ARR_IMG_TYPE = new string[] { ".jpg", ".png", ".bmp", };
        private readonly string[] ARR_INFO_SPACE = new string[] { "Top", "Bottom" };
        private readonly string[] ARR_OUTPUT_X_LABEL = new string[] { "X axis", "X squared", "" };
        #endregion

        #region 型
        #endregion

        #region フィールド
        private clsImgAggrPrj.clsConfigProcess _cConfPrc;
        private clsAnalysisToolConfigProcess _cAnaConfPrc;
        private clsFuncAutorg _cAutorg;
        /// <summary>
        /// Created up front with empty strings and nulls, so the field is non-null from
        /// construction until FormClosed sets it to null.
        /// </summary>
        private clsGuinierAnalysis _cGuiAna = new clsGuinierAnalysis(string.Empty, string.Empty, null, null);
        private clsImgAggrPrj.clsColorFunc _cColorTable = new clsImgAggrPrj.clsColorFunc();      // カラーテーブル 
        private clsAnalysisPlot _cAnaPlt;
        private clsAnalysisOutput _cOutput;
        /// <summary>
        /// Owning main form; the constructor reads its AppName, Version and SAVE_FILE_EXTENSION,
        /// and Init reads COLOR_BACKGROUND, so it must be non-null before either runs.
        /// </summary>
        private fmMain FORM_MAIN;

        private bool m_bDebug;
        private bool m_bShowRight;
        private bool m_bChartPointVal;
        private bool m_bChtZoomLimit;
        public clsSettingInfo m_cSettingInfo;
        private bool m_bPltMark;
        private bool PLOT_ZOOM;

        private bool FLG_MOUSE_CAP;
        private System.Drawing.Point LAST_MOUSE_POS;
        private System.Drawing.Point START_MS_CAP_POS;
        private System.Drawing.PointF MS_CAP_1;
        private System.Drawing.PointF MS_CAP_2;
        private System.Drawing.PointF PLT_AREA_PX_ST;
        private System.Drawing.PointF PLT_AREA_PX_LT;
        private System.Drawing.PointF PLT_ALL_VAL_MIN;
        private System.Drawing.PointF PLT_ALL_VAL_MAX;
        private System.Drawing.PointF PLT_SHOW_VAL_MIN;
        private System.Drawing.PointF PLT_SHOW_VAL_MAX;
        private clsImgAggrPrj.clsDblRange PLT_SHOW_GUI_PT;
        private bool enterShiftKey;
        private emAutorgAppIndex _emNkratkyAutorg;
        private double[] m_arrDataRange;
        private stLinkageExternalExe m_stLinkageExe;

        private int[] m_arrI_ResultCtrlLeft = new int[10];
        private double m_dBefValueDatagrid = double.NaN;
        private string _sChartLabelX = string.Empty;
        private string _sChartLabelY = string.Empty;
        private string m_sChartLabelXUnit = string.Empty;

        private bool m_bInsert;

        private System.Windows.Forms.DataVisualization.Charting.SeriesChartType m_emPltType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
        private bool _bLogX;
        /// <summary>
        /// The constructor passes _bLogX and _bLogY to clsAnalysisOutput before Init runs, so the
        /// output helper receives these initializer values (X linear, Y log); Init later assigns
        /// the same pair again.
        /// </summary>
        private bool _bLogY = true;
        private string m_sStatusMsg = string.Empty;

        private int _iEntryCount;
        private List<string> _arrNoGuinierResult = new List<string>();
        private int m_iFileListSelectIndex = -1;

        private bool _bPnlNoticeMove;
        private System.Drawing.Point _pPnlNoticePos;

        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;
        private int rowIndexFromMouseDown = -1;
        private int rowIndexOfItemUnderMouseToDrop = -1;

        /// <summary>
        /// Reads the mode from m_cAnaFrmData, which a field initializer creates, so the property
        /// can be read as soon as the form exists.
        /// </summary>
        public emAnaPltMode PlotMode { get { return this.m_cAnaFrmData.emClass; } }
        #endregion

        #region コントロール
        private Panel pnlMsCap;
        private ToolTip ttpBtn;
        private MenuStrip mnsTools;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem outputToolStripMenuItem;
        private ToolStripMenuItem outputFileToolStripMenuItem;
        private ToolStripMenuItem captureImageToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem standerdizationToolStripMenuItem;
        private ToolStripMenuItem scaleToolStripMenuItem;
        private ToolStripMenuItem cNormToolStripMenuItem;
        private ToolStripMenuItem resetToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem rangeSpecificationToolStripMenuItem;
        private SplitContainer spcnBkHorizontal;
        private Panel pnlAction;
        private Label lblCaption;
        private Chart chtMain;
        private Button btnAnaHideR;
        private DataGridView dgPltFileList;
        private DataGridView dgPltHideList;
        private ToolStripMenuItem inputToolStripMenuItem;
        private ToolStripMenuItem inputDatFileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private Panel pnlPointInfo;
        private GroupBox grpPointDetails;
        private Button btnUnChecked;
        private Button btnChecked;
        private Button btnChtDraw;
        private Label lblPltYHeader;
        private Label lblPltY;
        private Label lblPltX;
        private Label lblPltXHeader;
        private Label lblPltFile;
        private Label label1;
        private GroupBox groupBox2;
        private Label lblScaleMaxY;
        private Label label24;
        private Label lblScaleMinY;
        private GroupBox groupBox1;
        private Label lblScaleMaxX;
        private Label label15;
        private Label lblScaleMinX;
        private Timer tmMemory;
        private DataGridViewTextBoxColumn clH_Id;
        private DataGridViewImageColumn clH_Std;
        private DataGridViewImageColumn clH_Clr;
        private DataGridViewTextBoxColumn clH_File;
        private DataGridViewTextBoxColumn clH_Factor;
        private DataGridViewTextBoxColumn clH_Conc;
        private ToolStripMenuItem guinierAnalysisToolStripMenuItem;
        private ToolStripMenuItem manualToolStripMenuItem;
        private ToolStripMenuItem autoautorgToolStripMenuItem;
        private ToolStripMenuItem outputResultDataToolStripMenuItem;
        private Panel pnlGuiResult;
        private Panel pnlFileList;
        private Panel pnlGuiRes_0;
        private Label lblGuiResI0PerC_0;
        private Label lblGuiRes_HI0PerC_0;
        private Label lblGuiResI0_0;
        private Label lblGuiRes_HI0_0;
        private Label lblGuiResRg_0;
        private Label lblGuiRes_HRg_0;
        private Label lblGuiResLimit_0;
        private Label lblGuiRes_HLimit_0;
        private Label lblGuiResRngQ2_0;
        private Label lblGuiRes_HRngQ2_0;
        private VScrollBar sbvGuiResult;
        private HScrollBar sbhGuiResult;
        private SplitContainer spcnRightVertical;
        private Panel pnlGuiRes_2;
        private Label lblGuiResI0PerC_2;
        private Label lblGuiRes_HI0PerC_2;
        private Label lblGuiResI0_2;
        private Label lblGuiRes_HI0_2;
        private Label lblGuiResRg_2;
        private Label lblGuiRes_HRg_2;
        private Label lblGuiResLimit_2;
        private Label lblGuiRes_HLimit_2;
        private Label lblGuiResRngQ2_2;
        private Label lblGuiRes_HRngQ2_2;
        private Panel pnlGuiRes_1;
        private Label lblGuiResI0PerC_1;
        private Label lblGuiRes_HI0PerC_1;
        private Label lblGuiResI0_1;
        private Label lblGuiRes_HI0_1;
        private Label lblGuiResRg_1;
        private Label lblGuiRes_HRg_1;
        private Label lblGuiResLimit_1;
        private Label lblGuiRes_HLimit_1;
        private Label lblGuiResRngQ2_1;
        private Label lblGuiRes_HRngQ2_1;
        private Label lblGuiResFile_2;
        private Label lblGuiRes_HFile_2;
        private Label lblGuiResFile_1;
        private Label lblGuiRes_HFile_1;
        private Label lblGuiResFile_0;
        private Label lblGuiRes_HFile_0;
        private ContextMenuStrip cntMnGuiAna;
        private ToolStripMenuItem cntMnManualToolStripMenuItem;
        private ToolStripMenuItem cntMnAutoToolStripMenuItem;
        private Label lblGuiResRngQ_0;
        private Label lblGuiRes_HRngQ_0;
        private Label lblGuiResRngQ_2;
        private Label lblGuiRes_HRngQ_2;
        private Label lblGuiResRngQ_1;
        private Label lblGuiRes_HRngQ_1;
        private Label lblGuiRes_HAggr_2;
        private Label lblGuiRes_Quality_2;
        private Label lblGuiRes_HQuality_2;
        private Label lblGuiRes_HAggr_1;
        private Label lblGuiRes_Quality_1;
        private Label lblGuiRes_HQuality_1;
        private Label lblGuiRes_HAggr_0;
        private Label lblGuiRes_Quality_0;
        private Label lblGuiRes_HQuality_0;
        private Button btnListDelete;
        private ToolStripMenuItem allAutoautorgToolStripMenuItem;
        private ToolStripMenuItem cntMnAllAutoautorgToolStripMenuItem;
        private StatusStrip sttAnalysis;
        private ToolStripStatusLabel tsStatus;
        private ToolStripProgressBar tsProgress;
        private ToolStripStatusLabel tsMem;
        private ToolStripMenuItem cntMnAutoautorgkekToolStripMenuItem;
        private ToolStripMenuItem cntMnAllAutoautorgkekToolStripMenuItem;
        private Label lblGuiRes_Autorg_0;
        private Label lblGuiRes_Autorg_1;
        private Label lblGuiRes_Autorg_2;
        private ToolStripMenuItem AutorgkekToolStripMenuItem;
        private ToolStripMenuItem AllAutoautorgkekToolStripMenuItem;
        private Label lblGuiRes_Aggr_2;
        private Label lblGuiRes_Aggr_1;
        private Label lblGuiRes_Aggr_0;
        private Panel pnlNotice;
        private Button btnNoticeClose;
        private DataGridView dgvNoGuinierResultList;
        private Label lblNotice;
        private DataGridViewTextBoxColumn clFile;
        private CheckBox ckbNKraStandard;
        private CheckBox ckbLogY;
        private CheckBox ckbLogX;
        private Button btnListReColor;
        private DataGridViewCheckBoxColumn clChk;
        private DataGridViewTextBoxColumn clId;
        private DataGridViewImageColumn clStd;
        private DataGridViewImageColumn clColor;
        private DataGridViewTextBoxColumn clName;
        private DataGridViewTextBoxColumn clFactor;
        private DataGridViewTextBoxColumn clMulti;
        private DataGridViewTextBoxColumn clConc;
        #endregion

        #region プロパティ
        private clsAnaFrmInfo m_cAnaFrmData = new clsAnaFrmInfo();
        private List<clsAnalysisInfo> m_arrAnalysisList = new List<clsAnalysisInfo>();
        private List<clsAnaGuiResult> m_arrAnaGuiResult = new List<clsAnaGuiResult>();
        private clsAnaOutput m_cOutput = new clsAnaOutput();

        private string m_sFormTitle = string.Empty;
        #endregion

        // コンストラクタ
        public fmAnaPlt(clsImgAggrPrj.clsConfigProcess cConf, clsAnalysisToolConfigProcess cAnaConf, stLinkageExternalExe stLinkage, fmMain frm, clsAnalysisPlot cPlt, bool debug)
        {
            // Must come first, because every later statement, including the tooltip setup and
            // Init, touches designer-created controls.
            this.InitializeComponent();

            this._cConfPrc = cConf;
            this._cAnaConfPrc = cAnaConf;
            this._cAutorg = null;

            this.m_bDebug = debug;
            m_stLinkageExe = stLinkage;
            this.FORM_MAIN = frm;

            this._cAnaPlt = cPlt;
            // Captures the log flags as they are at this moment (false, true), together with the
            // main form's name, version and save extension.
            this._cOutput = new clsAnalysisOutput(cConf, this.FORM_MAIN.AppName, this.FORM_MAIN.Version, this.FORM_MAIN.SAVE_FILE_EXTENSION, this._bLogX, this._bLogY, this.m_bDebug);

            // Tooltip設定
            this.ttpBtn.InitialDelay = 1000;
            this.ttpBtn.ReshowDelay = 1000;
            this.ttpBtn.AutoPopDelay = 10000;
            this.ttpBtn.ShowAlways = true;
            this.ttpBtn.SetToolTip(this.btnChecked, "All checked");
            this.ttpBtn.SetToolTip(this.btnUnChecked, "All unchecked");
            // The tooltip text for the hide button comes from GetMsgOnttpBtn rather than a fixed
            // string.
            this.ttpBtn.SetToolTip(this.btnAnaHideR, this.GetMsgOnttpBtn());

            // Called last, because it uses FORM_MAIN and the collaborators assigned above.
            this.Init();
        }

        #region Form
        // Show時
        private void fmAnaPlt_Shown(object sender, EventArgs e)
        {
            // Activating the form and then setting TopMost true and immediately false brings the
            // window to the front without leaving it pinned above other windows.
            this.Activate();

            // Form Activate
            base.TopMost = true;
            base.TopMost = false;

            // The memory timer starts only once the form is visible; FormClosed stops it again.
            this.tmMemory.Enabled = true;       // Timer開始
        }

        // Resize開始
        private void fmAnaPlt_ResizeBegin(object sender, EventArgs e)
        {
            // Layout is suspended for the whole drag and the matching ResumeLayout in ResizeEnd
            // applies it, so the controls are laid out once when the drag finishes rather than on
            // every intermediate size.
            this.SuspendLayout();
        }

        // Resize終了
        private void fmAnaPlt_ResizeEnd(object sender, EventArgs e)
        {
            // Invalidate forces a full repaint, and the layout requested by PerformLayout takes
            // effect when ResumeLayout releases the suspension from ResizeBegin.
            this.Invalidate();
            this.PerformLayout();
            this.ResumeLayout();
        }

        // プロットリストを閉じる
        private void fmAnaPlt_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Stopped before anything is released, so no further timer ticks arrive while the
            // fields below are being cleared.
            this.tmMemory.Enabled = false;                   // Timerストップ

            // The analysis list is emptied and then released before DelArrAnaListInfo runs.
            this.m_arrAnalysisList.Clear();
            this.m_arrAnalysisList = null;
            this.DelArrAnaListInfo();

            // Drops the references to the main form and the helper objects so this closed form no
            // longer holds them.
            this.FORM_MAIN = null;

            this._cAnaPlt = null;
            this._cConfPrc = null;
            this._cAutorg = null;
            this._cGuiAna = null;
            this._cColorTable = null;
            this._cOutput = null;

            // Both grids are disposed explicitly, and GC.Collect then forces a collection of
            // everything released above.
            if (this.dgPltFileList != null)
            {
                this.dgPltFileList.Dispose();
            }
            if (this.dgPltHideList != null)
            {
                this.dgPltHideList.Dispose();
            }
            GC.Collect();
        }
        #endregion

        #region Method
        // リサイズ時の配置
        private void InitPlacement(emAnaPltMode emMode)
        {
            // Every placement change is bracketed by BeginUpdate and EndUpdate on this form.
            clsImgAggrPrj.clsGuiUtil.BeginUpdate(this);

            // Main Placement
            this.spcnBkHorizontal.Left = 0;
            // The split container starts 3 px below the menu. Its height removes the menu, that
            // gap, the status strip and 40 px of frame; for example, with a 720 px form, a 24 px
            // menu and a 22 px status strip, 720 - (24 + 3 + 22 + 40) = 631.
            this.spcnBkHorizontal.Top = this.mnsTools.Height + 3;
            this.spcnBkHorizontal.Width = (this.Width - 16); ;
            this.spcnBkHorizontal.Height = (this.Height - (this.mnsTools.Height + 3 + this.sttAnalysis.Height + 40)); ;
            this.spcnBkHorizontal.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

            // Leaves 500 px for the right-hand column; for example, a split container 1264 px wide
            // gives a splitter distance of 764.
            this.spcnBkHorizontal.SplitterDistance = (this.spcnBkHorizontal.Width - 500);

            this.pnlPointInfo.Dock = DockStyle.Bottom;

            // Right Vertical Placement
            this.spcnRightVertical.Left = 0;
            this.spcnRightVertical.Top = 0;
            this.spcnRightVertical.Width = (this.spcnBkHorizontal.Panel2.Width - 2);
            // The height excludes pnlPointInfo, which is docked to the bottom of the same panel,
            // so the vertical split ends just above it.
            this.spcnRightVertical.Height = (this.spcnBkHorizontal.Panel2.Height - this.pnlPointInfo.Height);
            this.spcnRightVertical.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

            this.pnlFileList.Dock = DockStyle.Fill;

            this.pnlGuiResult.Dock = DockStyle.Fill;
            // The bottom panel keeps a fixed height of 279 px plus the horizontal scroll bar,
            // enough for the three result panels placed at tops 1, 92 and 183 (91 px apart). With
            // Panel2 fixed and the splitter locked, resizing changes only the file list area.
            this.spcnRightVertical.SplitterDistance = this.spcnRightVertical.Height - (279 + this.sbhGuiResult.Height);
            this.spcnRightVertical.FixedPanel = FixedPanel.Panel2;
            this.spcnRightVertical.IsSplitterFixed = true;

            // Result Area Placement
            this.sbhGuiResult.Width = this.pnlGuiResult.Width - (this.sbvGuiResult.Width + 3);
            this.sbvGuiResult.Height = this.pnlGuiResult.Height - (this.sbhGuiResult.Height + 3);
            this.sbhGuiResult.Left = 1;
            this.sbhGuiResult.Top = (this.pnlGuiResult.Height - (this.sbhGuiResult.Height + 1));
            this.sbvGuiResult.Top = 1;
            this.sbvGuiResult.Left = (this.pnlGuiResult.Width - (this.sbvGuiResult.Width + 1));
            this.sbhGuiResult.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.sbvGuiResult.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.sbhGuiResult.Minimum = 0;
            this.sbhGuiResult.Value = 0;
            this.sbvGuiResult.Minimum = 0;
            this.sbvGuiResult.LargeChange = GUI_RESULT_SHOW;
            this.sbvGuiResult.Value = 0;
            this.pnlGuiRes_0.Left = 1;
            this.pnlGuiRes_0.Top = 1;

            // Each result panel is as wide as the horizontal scroll bar, so it never reaches under
            // the vertical scroll bar.
            this.pnlGuiRes_0.Width = this.sbhGuiResult.Width;

            this.pnlGuiRes_1.Left = this.pnlGuiRes_0.Left;
            this.pnlGuiRes_1.Top = 92;
            this.pnlGuiRes_1.Width = this.pnlGuiRes_0.Width;

            this.pnlGuiRes_2.Left = this.pnlGuiRes_0.Left;
            this.pnlGuiRes_2.Top = 183;
            this.pnlGuiRes_2.Width = this.pnlGuiRes_0.Width;

            // Only Guinier and N_Kratky modes anchor the result panels on all sides and compute
            // the horizontal scroll range; every other mode collapses Panel2 so the file list
            // takes the whole right column.
            if (emMode.Equals(emAnaPltMode.Guinier) || emMode.Equals(emAnaPltMode.N_Kratky))
            {
                this.pnlGuiRes_0.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                this.pnlGuiRes_1.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                this.pnlGuiRes_2.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
                this.sbhGuiResult_SetMaximum();
            }
            else
            {
                spcnRightVertical.Panel2Collapsed = true;
            }

            // All three checkboxes are hidden and disabled first. Log mode then shows the two axis
            // checkboxes, and N_Kratky mode shows and enables the standard checkbox; any other
            // mode keeps all three hidden.
            this.ckbNKraStandard.Text = DEF_STR;
            this.ckbLogX.Visible = false;
            this.ckbLogX.Enabled = false;
            this.ckbLogY.Visible = false;
            this.ckbLogY.Enabled = false;
            this.ckbNKraStandard.Visible = false;
            this.ckbNKraStandard.Enabled = false;
            if (emMode.Equals(emAnaPltMode.Log))
            {
                this.ckbLogX.Visible = true;
                this.ckbLogY.Visible = true;
            }
            else if (emMode.Equals(emAnaPltMode.N_Kratky))
            {
                this.ckbNKraStandard.Enabled = true;
                this.ckbNKraStandard.Visible = true;
            }

            // Draw sits 5 px in from the bottom-right corner of the file list panel, Delete sits 1
            // px to its left, and the two check buttons sit at the left on the same row.
            this.btnChtDraw.Top = (this.pnlFileList.Height - (this.btnChtDraw.Height + 5));
            this.btnChtDraw.Left = (this.pnlFileList.Width - (this.btnChtDraw.Width + 5));

            this.btnListDelete.Top = this.btnChtDraw.Top;
            this.btnListDelete.Left = (this.btnChtDraw.Left - (this.btnListDelete.Width + 1));

            this.btnListReColor.Visible = false;
            this.btnListReColor.Enabled = false;

            // Check Button Placement
            this.btnChecked.Left = 3;
            this.btnChecked.Top = this.btnChtDraw.Top;
            this.btnUnChecked.Left = (this.btnChecked.Left + this.btnChecked.Width + 1);
            this.btnUnChecked.Top = this.btnChtDraw.Top;

            this.btnChtDraw.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.btnListDelete.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.btnChecked.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.btnUnChecked.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);

            this.dgPltFileList.Left = 0;
            this.dgPltFileList.Top = 0;
            this.dgPltFileList.Width = this.pnlFileList.Width;
            // The grid is shortened by the button row height plus 10 px, so it ends above the
            // buttons.
            this.dgPltFileList.Height = (this.pnlFileList.Height - (this.btnUnChecked.Height + 10));
            this.dgPltFileList.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);

            // ダミーのDay GridView
            this.dgPltHideList.Left = -1024;
            this.dgPltHideList.Top = -1024;
            this.dgPltHideList.Visible = false;
            this.dgPltHideList.Enabled = false;

            // plotChart Placement
            this.chtMain.Dock = DockStyle.Fill;

            // Appendix Placement
            this.btnAnaHideR.Left = this.spcnBkHorizontal.Panel1.Width - this.btnAnaHideR.Width + 1;
            this.btnAnaHideR.Top = -1;

            // pnlAction
            this.pnlAction.Left = (this.spcnBkHorizontal.Panel1.Width - this.pnlAction.Width) / 2;
            this.pnlAction.Top = (this.spcnBkHorizontal.Panel1.Height - this.pnlAction.Height) / 2;
            this.pnlAction.Visible = false;

            clsImgAggrPrj.clsGuiUtil.EndUpdate(this);
        }

        // 初期化
        private void Init()
        {
            // The result rows and their vertical scroll bar start hidden.
            this.pnlGuiRes_0.Visible = false;
            this.pnlGuiRes_1.Visible = false;
            this.pnlGuiRes_2.Visible = false;
            this.sbvGuiResult.Visible = false;

            // Reads the main form's colour, which is why the constructor assigns FORM_MAIN before
            // calling Init.
            this.pnlMsCap.BackColor = FORM_MAIN.COLOR_BACKGROUND;

            clsImgAggrPrj.clsGuiUtil.BeginUpdate(this);

            // Starting size of 1280 x 720; MinimumSize below limits how far the user can shrink
            // it.
            this.Width = FORM_WIDTH;
            this.Height = FORM_HEIGHT;

            this.SetCtrl_ZOrder();
            this.SetCtrl_TabIndex();

            this.m_arrAnalysisList.Clear();
            this.InitStringColor();

            // Each of the three result rows is positioned, its header labels laid out and its data
            // cleared by passing null.
            this.pnlGuiResult_SetTop(0);
            this.pnlGuiResult_SetTop(1);
            this.pnlGuiResult_SetTop(2);
            this.pnlGuiResult_SetHeaderLeft(0);
            this.pnlGuiResult_SetHeaderLeft(1);
            this.pnlGuiResult_SetHeaderLeft(2);
            this.lblGuiRes_HRng_SetText(string.Empty);
            this.pnlGuiResult_SetData(0, null);
            this.pnlGuiResult_SetData(1, null);
            this.pnlGuiResult_SetData(2, null);
            this.guinierAnalysisMenuItem_SetMenu();

            // The minimum height keeps the point-detail panel, the result panel and 150 px for the
            // chart, menu and status strip visible.
            this.MinimumSize = new System.Drawing.Size(500, pnlPointInfo.Height + pnlGuiResult.Height + 150);
            this.pnlMsCap_SetVisible(false);
            this.pnlNotice_Init();

            this.lblScaleMinX.Text = DEF_STR;
            this.lblScaleMaxX.Text = DEF_STR;
            this.lblScaleMinY.Text = DEF_STR;
            this.lblScaleMaxY.Text = DEF_STR;
            // Calls the click handler directly with null sender and arguments, so its effect is
            // applied once at start-up as if the button had been pressed.
            this.btnAnaHideR_Click(null, null);

            this.grpPointDetails.Width = (this.pnlPointInfo.Width - (this.grpPointDetails.Left + 5));
            this.grpPointDetails.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.lblPltFile.Width = (this.grpPointDetails.Width - (this.lblPltFile.Left + 5));
            this.lblPltFile.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            lblPltFile.Text = DEF_STR;
            this.lblPltHeader_Init(true);
            // Passing NaN for both coordinates puts the point-detail labels in their no-point
            // state.
            this.lblPlt_SetValue(double.NaN, double.NaN);

            this.InitChart();               // Chartコントロールの初期化
            this.SetStatuslbl(string.Empty);
            this.SetTotalMem(DEF_STR);
            this.tsProgress_Visible(false);

            // The first three columns of the file list have fixed widths that the user cannot
            // drag.
            this.dgPltFileList.Columns[0].Resizable = DataGridViewTriState.False;
            this.dgPltFileList.Columns[1].Resizable = DataGridViewTriState.False;
            this.dgPltFileList.Columns[2].Resizable = DataGridViewTriState.False;

            this.dgPltHideList.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Regular);
            // Cells enter edit mode only when F2 is pressed, so ordinary clicks select rows rather
            // than starting an edit.
            this.dgPltFileList.EditMode = DataGridViewEditMode.EditOnF2;

            this.tmMemory.Interval = TOTALMEMORY_UPDATE;

            // Restores linear X and log Y and mirrors them into the checkboxes, matching the
            // values the constructor passed to the output helper.
            this._bLogX = false;
            this._bLogY = true;
            this.ckbLogX.Checked = this._bLogX;
            this.ckbLogY.Checked = this._bLogY;
            this.ckbNKraStandard.Checked = true;

            this._iEntryCount = 0;

            // Called after every control state above has been set, as the last step before
            // EndUpdate.
            this.InitEvent();

            clsImgAggrPrj.clsGuiUtil.EndUpdate(this);
        }
        #endregion
    }
}
