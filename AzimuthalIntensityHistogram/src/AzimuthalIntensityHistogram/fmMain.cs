/*
 * Sets up the main window of a tool that builds azimuthal intensity histograms from diffraction
 * image files, and checks the user's entries before a run. The constructor calls
 * InitializeComponent, then SetStartingMode, then Init. SetStartingMode turns Key=Value
 * command-line arguments into the mode flags _bDebug, _bExternal and _bFlounder, so it must run
 * before Init, whose steps read those flags. Init loads the configuration, picks a working folder,
 * sets every control's range and text, orders tab stops and finally attaches the event handlers.
 * The CheckEntry methods return false and gather user-facing messages when required inputs are
 * missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;
using NorleTor;
using clsImgAggrPrj;


namespace AzimuthalIntensityHistogram
{
    public partial class fmMain : Form
    {
        const string APP_NAME = "Azimuthal Intensity Histogram";
        const string APP_VERSION = "0.0.20";

        const int FORM_WIDTH = 1280;
        const int FORM_HEIGHT = 720;
        /// <summary>
        /// Lowest zoom value; InitControl gives nudScale and tbScale the same range from here up to
        /// PBX_MAIN_MAX_SCALE, both starting at 100.
        /// </summary>
        int PBX_MAIN_MIN_SCALE = 100;
        const int PBX_MAIN_MAX_SCALE = 7000;

        /// <summary>
        /// Accepted image extensions, stored without a leading dot because CheckEntryDataLoad
        /// strips the dot before calling Array.IndexOf.
        /// </summary>
        readonly string[] IMAGE_EXTENSION = { "tif", "cbf", "osc", "stl" };
        readonly Color COLOR_THRESHOLD = Color.Gold;

        /// <summary>
        /// Interval of the tmMemory timer, applied in InitControl; the Timer control counts it in
        /// milliseconds, so this is 3 seconds.
        /// </summary>
        const int TOTALMEMORY_UPDATE = 3000;

        const string DEF_STR = "---";
        const string XML_SYSTEM = "system.xml";

        private string _sProcessName = "";
        private string _sProcessMarshal = "";

        private string _sMaskFile = "";
        private string _sExtension = "";

        private string _sBeforeText = "";
        private int _iMainScale = 100;
        private int _iMainBeforeScale = -1;

        DoWorkEventHandler _befDoWork = null;

        List<string> _arrEntryFile = null;

        bool _bWorkingImage = false;
        /// <summary>
        /// Relative folder name, ending in the platform separator so that file names can be
        /// appended straight to _sWorkingPath.
        /// </summary>
        static readonly string WORKING_FOLDER = "AihTmp" + System.IO.Path.DirectorySeparatorChar;
        /// <summary>
        /// Stays empty unless SetWorkingSetting finds NorleTor.exe or Flounder.exe beside the
        /// program, or debug mode is on.
        /// </summary>
        private string _sWorkingPath = "";
        private string _sWorkingFileHeader = "";

        private clsShowImg _cShow = null;
        private clsImageFunc _cPictImage = null;

        private clsDataIntensity _cIntensity = null;
        private clsImageCoordinate _cCoordinate = null;


        private List<clsHistogram> _arrHistogram = null;

        double _dDataThreshold = 1;
        double _dBefThreshold = 1;

        double _dSignificant = 3;
        double _dBefSignificant = 3;

        bool _bThreshold = true;

        List<Point> _arrThresholdCoord = null;
        long _EffectiveCount = 0;

        List<int> _EffectiveCountArr;
        List<int> _ThresholdCountArr;
        List<int> _ThresholdRealCountArr;
        List<int> _IndexArr;

        List<long> _Percentile_60 = null;
        List<long> _Percentile_70 = null;
        List<long> _Percentile_80 = null;

        /// <summary>
        /// Starts true, but SetStartingMode clears it at once and sets it again only for a positive
        /// Debug= argument.
        /// </summary>
        bool _bDebug = true;

        bool _bChangeMask = false;

        clsAzConfigPrc _cAzPrc = null;

        stCoordinateInfo _stBefCoordInfo;

        int _iPid = -1;
        bool _bExternal = false;
        int _iParentPID = -1;
        Point _pLocation = new Point();

        bool _bFlounder = false;

        bool _bMsCapMain = false;
        int _iIndexStart = 0;
        int _iIndexLast = 0;
        Point _posMainLastMsPos = new Point(0, 0);


        string _sCurrentPath = "";
        string _sStatusMsg = "";

        /// <summary>
        /// Pixel-pitch choices built by InitPixPitch and shown in cmbPixPitch, each pairing a "1 /
        /// n" label with the value 1/n.
        /// </summary>
        stComboInfo[] _arrPixPitch = null;


        //	拡大図表示用のマトリョ〜シカ
        Matrix _mtxPrev = null;
        PointF _pfCenter = new PointF();

        //	NorleTor(、主になんちゃってSTLローダー)経由で読み込まれるであろう各パラメータ値
        double _dDistance = 0;
        double _dWavelength = 0;
        double _dHorizontal = 0;
        double _dVertical = 0;
        double _dPixWidth = 0;
        double _dPixHeight = 0;
        double _dPixPitch = 0;

        object _workerAugument = null;
        bool _bProcessPercent = false;
        int _iProcessMax = 0;
        int _iProcessCurrent = 0;
        object _objResult = null;


        bool _bProgressAction = false;

        bool _bTrace = false;

        bool _bOutputChange = false;


        #region ファイル指定

        #region ファイル指定 - Public

        public fmMain(string[] args)
        {
            // The designer controls must exist before SetStartingMode logs each argument and
            // before Init configures them.
            InitializeComponent();
            SetStartingMode(args);
            Init();
        }
        #endregion

        #region ファイル指定 - Private

        //2018.06.05 Adjustment & Visibility adjustment for display flounder.
        private void Init()
        {
            // Both lists are created empty here, so later code can add to them without null
            // checks.
            _arrHistogram = new List<clsHistogram>();
            _arrThresholdCoord = new List<Point>();

            _sCurrentPath = Application.StartupPath;
            // chkPathEnd is applied to the startup folder, so the file names appended to
            // _sCurrentPath later (system.xml, NorleTor.exe, Flounder.exe) are joined onto it.
            _sCurrentPath = clsCommonUtil.chkPathEnd(_sCurrentPath);

            Process WinProc = Process.GetCurrentProcess();
            if (WinProc != null)
            {
                // The process id is kept only to show it in the debug title; the Process object is
                // disposed at once because nothing else reads it.
                _iPid = WinProc.Id;
                WinProc.Dispose();
                WinProc = null;
            }

            _cAzPrc = new clsAzConfigPrc();

            // If the config check or load throws, the exception is swallowed and start-up goes on
            // with whatever state _cAzPrc holds; InitControl later reads
            // _cAzPrc.AzConf.Significant.
            try
            {
                if (_cAzPrc.CheckConfig(_sCurrentPath))
                {
                    _cAzPrc.loadConfig(_sCurrentPath);
                }
            }
            catch (Exception)
            {

            }


            _arrEntryFile = new List<string>();

            // Runs before InitControl so that _sWorkingPath is set from the debug flag that
            // SetStartingMode parsed.
            SetWorkingSetting();

            // InitControl runs before InitEvent, so none of the value changes it makes raise this
            // form's handlers; where a handler's effect is needed, InitControl calls it directly.
            InitControl();

            SetTabIndex();

            InitEvent();


            // Set after InitEvent, so if this changes the Checked state,
            // rdbThresholdSignificant_CheckedChanged runs and applies the significance mode.
            rdbSignificant.Checked = true;

        }

        /**********************************************************/
        private void SetStartingMode(string[] args)
        /**********************************************************/
        {
            string sOpt = "";
            // Both flags are reset first, so a later Init sees only what these arguments turn on.
            _bDebug = false;
            _bExternal = false;
            int iWork = 0;

            foreach (string sArg in args)
            {
                // Each argument is matched by its key prefix; arguments with no known key are
                // skipped but still logged at the end of the loop.
                if (Regex.IsMatch(sArg, @"^ParentPID="))
                {
                    sOpt = sArg.Replace("ParentPID=", "").Trim();
                    iWork = 0;
                    // A non-numeric ParentPID leaves _iParentPID at -1.
                    if (Int32.TryParse(sOpt, out iWork))
                    {
                        _iParentPID = iWork;
                    }
                }
                else if (Regex.IsMatch(sArg, @"^Flounder="))
                {
                    sOpt = sArg.Replace("Flounder=", "").Trim();
                    iWork = 0;
                    if (Int32.TryParse(sOpt, out iWork))
                    {
                        // Only a positive integer turns the mode on: "Flounder=1" sets it, while
                        // "Flounder=0" or "Flounder=yes" leave it false.
                        if (iWork > 0)
                        {
                            _bFlounder = true;
                        }
                    }
                }
                else if (Regex.IsMatch(sArg, @"^Process="))
                {
                    sOpt = sArg.Replace("Process=", "");
                    _sProcessName = sOpt;
                }
                else if (Regex.IsMatch(sArg, @"^Marshal="))
                {
                    sOpt = sArg.Replace("Marshal=", "");
                    _sProcessMarshal = sOpt;
                }
                else if (Regex.IsMatch(sArg, @"^Location="))
                {
                    sOpt = sArg.Replace("Location=", "");
                    // The value is "x,y"; for example "Location=300,150" gives the point (300,
                    // 150).
                    _pLocation = GetLocation(sOpt);
                }
                else if (Regex.IsMatch(sArg, @"^MaskFile="))
                {
                    sOpt = sArg.Replace("MaskFile=", "");
                    // Double quotes are removed, so a path passed as MaskFile="C:\a b\m.tif" is
                    // stored without them.
                    sOpt = sOpt.Replace("\"", "");
                    _sMaskFile = sOpt;
                }
                else if (Regex.IsMatch(sArg, @"^Ext="))
                {
                    sOpt = sArg.Replace("Ext=", "");
                    _sExtension = sOpt;
                }
                else if (Regex.IsMatch(sArg, @"^Debug="))
                {
                    sOpt = sArg.Replace("Debug=", "");
                    iWork = 0;
                    if (Int32.TryParse(sOpt, out iWork))
                    {
                        if (iWork > 0)
                        {
                            _bDebug = true;
                        }
                    }
                }
                txtLog_AddText(sArg);
            }

            // External mode needs both Process= and Marshal= with non-empty values; either one
            // alone leaves _bExternal false.
            if (_sProcessName.Length > 0 && _sProcessMarshal.Length > 0)
            {
                _bExternal = true;
            }
        }

        /**********************************************************/
        private void InitControl()
        /**********************************************************/
        {
            // For example, a FLOUNDER start in debug mode with process id 1234 gives "Azimuthal
            // Intensity Histogram 0.0.20 FLOUNDER Ver. -DEBUG [PID: 1234]".
            string sTitle = APP_NAME +  " " + APP_VERSION;
            if (_bFlounder)
            {
                sTitle += " FLOUNDER Ver.";
            }
            if (_bDebug)
            {
                sTitle += string.Format(" -DEBUG [PID: {0}]", _iPid);
            }
            Text = sTitle;

            Width = FORM_WIDTH;
            if (_bDebug)
            {
                // Debug mode widens the window from 1280 to 1480 pixels.
                Width = 1480;
            }
            Height = FORM_HEIGHT;

            // Only in external mode is Location set, to the point passed on the command line as
            // Location=.
            if (_bExternal)
            {
                StartPosition = FormStartPosition.CenterScreen;
                Location = _pLocation;
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            // The button text names the program that results are sent to: FLOUNDER in Flounder
            // mode, otherwise NorleTor.
            string sReflect = "Apply to ";
            if (_bFlounder)
            {
                sReflect += "FLOUNDER";
            }
            else
            {
                sReflect += "NorleTor";
            }
            btnReflect.Text = sReflect;

            clsGuiUtil.dgv_Clear(dgvImage);

            txtMask_SetText(_sMaskFile);

            txtCal.Text = "";
            btnSet.Enabled = false;

            lblImgExtension.Visible = _bDebug;
            lblImgExtension_SetText("");

            txtParentPid.Enabled = _bDebug;
            txtParentPid.Text = "";

            nudScale.Maximum = PBX_MAIN_MAX_SCALE;
            nudScale.Minimum = PBX_MAIN_MIN_SCALE;
            nudScale.Increment = 1;
            nudScale.DecimalPlaces = 0;
            nudScale.Value = 100;

            // Decimal.MinValue and Decimal.MaxValue bounds leave these fields open to any value,
            // including negatives; only the angle fields below are held to -90..90.
            nudCenterX.Maximum = Decimal.MaxValue;
            nudCenterX.Minimum = Decimal.MinValue;
            nudCenterX.DecimalPlaces = 5;
            nudCenterX.Increment = 1;
            nudCenterX.Value = (Decimal)0.00000;

            nudCenterY.Maximum = Decimal.MaxValue;
            nudCenterY.Minimum = Decimal.MinValue;
            nudCenterY.DecimalPlaces = 5;
            nudCenterY.Increment = 1;
            nudCenterY.Value = (Decimal)0.00000;

            nudDistance.Maximum = Decimal.MaxValue;
            nudDistance.Minimum = Decimal.MinValue;
            nudDistance.DecimalPlaces = 5;
            nudDistance.Increment = 1;
            nudDistance.Value = (Decimal)0.00000;

            nudWavelength.Maximum = Decimal.MaxValue;
            nudWavelength.Minimum = Decimal.MinValue;
            nudWavelength.DecimalPlaces = 5;
            nudWavelength.Increment = 1;
            nudWavelength.Value = (Decimal)0.00000;

            nudHorizontal.Maximum = (Decimal)90.00000;
            nudHorizontal.Minimum = (Decimal)(-90.00000);
            nudHorizontal.DecimalPlaces = 5;
            nudHorizontal.Increment = 1;
            nudHorizontal.Value = (Decimal)0.00000;

            nudVertical.Maximum = (Decimal)90.00000;
            nudVertical.Minimum = (Decimal)(-90.00000);
            nudVertical.DecimalPlaces = 5;
            nudVertical.Increment = 1;
            nudVertical.Value = (Decimal)0.00000;

            nudPixWidth.Maximum = Decimal.MaxValue;
            nudPixWidth.Minimum = Decimal.MinValue;
            nudPixWidth.DecimalPlaces = 3;
            nudPixWidth.Increment = 1;
            nudPixWidth.Value = (Decimal)0.000;

            nudPixHeight.Maximum = Decimal.MaxValue;
            nudPixHeight.Minimum = Decimal.MinValue;
            nudPixHeight.DecimalPlaces = 3;
            nudPixHeight.Increment = 1;
            nudPixHeight.Value = (Decimal)0.000;

            double dSignificant = 3;
            // A configured significance is used only when it is above zero; zero or a negative
            // value falls back to 3.
            if (_cAzPrc.AzConf.Significant > 0)
            {
                dSignificant = _cAzPrc.AzConf.Significant;
            }
            nudSignificant.Maximum = Decimal.MaxValue;
            nudSignificant.Minimum = 0.000M;
            nudSignificant.DecimalPlaces = 3;
            // Significance steps by 0.1 with three decimals and cannot go below zero.
            nudSignificant.Increment = 0.1M;
            nudSignificant.Value = (decimal)dSignificant;

            InitChart();

            clsConfigProcess cSystem = new clsConfigProcess();
            // Used when system.xml is missing or fails to load; InitPixPitch reads it as "offer
            // 1/1 to 1/5 but leave out 1/3".
            string sSystemPitch = "5, -3";
            if (cSystem.loadSystem(_sCurrentPath + XML_SYSTEM))
            {
                sSystemPitch = cSystem.SYSTEM_INFO.PixPitch;
            }
            InitPixPitch(sSystemPitch);
            cmbPixPitch_SetItem();
            cSystem = null;
            // The handler is called by hand because InitEvent has not yet attached it, so setting
            // SelectedIndex alone would not apply the first pitch.
            cmbPixPitch.SelectedIndex = 0;
            cmbPixPitch_SelectedIndexChanged(null, null);

            lblActPos_SetText(0, 0);
            lblDataIntensity_SetText(0);

            clsGuiUtil.lblFileNum_SetText(lblImageFileNum, 0);

            //2018.06.05 not use visibility setting using DisplayMode.
            rdbThreshold.Enabled = false;
            // The threshold mode controls are disabled, hidden and zeroed, which leaves
            // significance as the only mode the user can pick.
            rdbThreshold.Visible = false;
            nudDataThreshold.Enabled = false;
            nudDataThreshold.Visible = false;
            nudDataThreshold.Value = (decimal)0;

            SetDataInfo(true);

            SetCircleInfo(null, 0, null);

            tbScale.Maximum = PBX_MAIN_MAX_SCALE;
            tbScale.Minimum = PBX_MAIN_MIN_SCALE;
            // The track bar gets the same range and starting value as nudScale, so the two
            // controls can mirror each other.
            tbScale.Value = 100;

            pnlIndex_SetVisible(false);

            // Output starts with no pending change, so the Apply button stays disabled until there
            // is something to send.
            _bOutputChange = false;
            btnReflect_SetEnable(false);

            tsProgress_Visible(false);
            tsStatus_SetText("");

            // Tooltips wait one second before showing and stay for ten; the three browse buttons
            // have icons, so they get a "Browse" tip.
            ttpBtn.InitialDelay = 1000;
            ttpBtn.ReshowDelay = 1000;
            ttpBtn.AutoPopDelay = 10000;
            ttpBtn.ShowAlways = true;
            ttpBtn.SetToolTip(btnImageBrowse, "Browse");
            ttpBtn.SetToolTip(btnMaskBrowse, "Browse");
            ttpBtn.SetToolTip(btnCalBrowse, "Browse");


            tmMemory.Interval = TOTALMEMORY_UPDATE;
            // The timer starts here, but its Tick handler is attached later in InitEvent.
            tmMemory.Enabled = true;
        }
        /**********************************************************/
        private void SetWorkingSetting()
        /**********************************************************/
        {
            string sNorleTorExe = clsCommonUtil.chkPathEnd(_sCurrentPath) + "NorleTor.exe";
            string sFlounderExe = clsCommonUtil.chkPathEnd(_sCurrentPath) + "Flounder.exe";

            // A working folder is used only when NorleTor.exe or Flounder.exe sits next to this
            // program, or in debug mode. Otherwise _sWorkingPath stays empty.
            if (clsCommonUtil.chkFileExists(sNorleTorExe))
            {
                _bWorkingImage = true;
            }
            else if (clsCommonUtil.chkFileExists(sFlounderExe))
            {
                _bWorkingImage = true;
            }

            if (_bDebug)
            {
                _bWorkingImage = true;
            }

            if (_bWorkingImage)
            {
                // For example, a start folder of C:\Aih gives a working path of C:\Aih\AihTmp\.
                _sWorkingPath = clsCommonUtil.chkPathEnd(_sCurrentPath) + WORKING_FOLDER;
            }
        }

        /**********************************************************/
        private void InitChart()
        /**********************************************************/
        {
            chtHistogram.Series.Clear();
            chtHistogram.Legends.Clear();
        }
        /**********************************************************/
        private void InitPixPitch(string sPitch)
        /**********************************************************/
        {
            // Each comma-separated number is read with int.TryParse, which allows the surrounding
            // spaces in "5, -3"; parts that do not parse are skipped.
            string[] temp = sPitch.Split(new char[] { ',' });
            List<int> arrMinus = new List<int>();
            arrMinus.Clear();
            int iX = (-1);
            for (int i = 0; i < temp.Length; i++)
            {
                int iWork = (-1);
                if (int.TryParse(temp[i], out iWork))
                {
                    // A negative entry marks a denominator to leave out, and a non-negative entry
                    // sets the largest denominator; if several are given, the last one wins.
                    if (iWork < 0)
                    {
                        arrMinus.Add(iWork);
                    }
                    else
                    {
                        iX = iWork;
                    }
                }
            }
            // One slot for each denominator 1..iX, minus one for each excluded entry. With "5, -3"
            // that is 5 - 1 = 4 slots.
            _arrPixPitch = new stComboInfo[iX - arrMinus.Count];
            int iPit = 0;
            // Each denominator i+1 is checked against the excluded list; the inner loop ends early
            // on a match, so j < Count means "excluded".
            for (int i = 0; i < iX; i++)
            {
                int j = 0;
                for (j = 0; j < arrMinus.Count; j++)
                {
                    int iWork = (int)Math.Abs(arrMinus[j]);
                    if (i + 1 == iWork) break;
                }
                if (j >= arrMinus.Count)
                {
                    _arrPixPitch[iPit] = new stComboInfo();
                    _arrPixPitch[iPit].sName = "1 / " + (i + 1).ToString();
                    // With "5, -3" the entries are 1/1, 1/2, 1/4 and 1/5, with values 1, 0.5, 0.25
                    // and 0.2, in that order.
                    _arrPixPitch[iPit].dValue = 1 / (double)(i + 1);
                    iPit++;
                }
            }
        }
        /**********************************************************/
        /// <summary>
        /// 2016.05.13 新規作成
        /// </summary>
        private void InitEvent()
        /**********************************************************/
        {
            //btnStart
            btnStart.Click += btnStart_Click;
            btnMaskClear.Click += btnMaskClear_Click;
            btnImageClear.Click += btnImageClear_Click;

            btnHome.Click += btnHome_Click;

            btnSet.Click += btnSet_Click;

            btnReflect.Click += btnReflect_Click;

            // The three browse buttons share one handler, which must work out from its sender
            // which field to fill.
            btnImageBrowse.Click += btnFileBrowse_Click;
            btnMaskBrowse.Click += btnFileBrowse_Click;
            btnCalBrowse.Click += btnFileBrowse_Click;

            // The Output button and the Output menu item share one handler, so both do the same
            // thing.
            btnOutput.Click += tsmiOutput_Click;

            dgvImage.Enter += clsGuiUtil.control_Enter;
            dgvImage.Leave += clsGuiUtil.control_Leave;
            dgvImage.DragEnter += clsGuiUtil.control_DragEnter;
            // Drag-enter is shared, but each drop target has its own drop handler: the image grid
            // takes a list of files, while the mask and calibration boxes take one path each.
            dgvImage.DragDrop += dgvImage_DragDrop;

            txtMask.Enter += clsGuiUtil.control_Enter;
            txtMask.Leave += clsGuiUtil.control_Leave;
            txtMask.DragEnter += clsGuiUtil.control_DragEnter;
            txtMask.DragDrop += txtFile_DragDrop;

            txtCal.Enter += clsGuiUtil.control_Enter;
            txtCal.Leave += clsGuiUtil.control_Leave;
            txtCal.DragEnter += clsGuiUtil.control_DragEnter;
            txtCal.DragDrop += txtFile_DragDrop;
            // Only the calibration box watches its text; InitControl has already cleared it and
            // disabled btnSet before this handler is attached.
            txtCal.TextChanged += txtCal_TextChanged;

            nudCenterX.Enter += clsGuiUtil.control_Enter;
            // Numeric fields use ntb_Leave instead of control_Leave when they lose focus.
            nudCenterX.Leave += clsGuiUtil.ntb_Leave;

            nudCenterY.Enter += clsGuiUtil.control_Enter;
            nudCenterY.Leave += clsGuiUtil.ntb_Leave;

            nudDistance.Enter += clsGuiUtil.control_Enter;
            nudDistance.Leave += clsGuiUtil.ntb_Leave;

            nudWavelength.Enter += clsGuiUtil.control_Enter;
            nudWavelength.Leave += clsGuiUtil.ntb_Leave;

            nudHorizontal.Enter += clsGuiUtil.control_Enter;
            nudHorizontal.Leave += clsGuiUtil.ntb_Leave;

            nudVertical.Enter += clsGuiUtil.control_Enter;
            nudVertical.Leave += clsGuiUtil.ntb_Leave;

            nudPixWidth.Enter += clsGuiUtil.control_Enter;
            nudPixWidth.Leave += clsGuiUtil.ntb_Leave;

            nudPixHeight.Enter += clsGuiUtil.control_Enter;
            nudPixHeight.Leave += clsGuiUtil.ntb_Leave;

            nudSignificant.Enter += clsGuiUtil.control_Enter;
            nudSignificant.Leave += clsGuiUtil.ntb_Leave;

            // The index and scale fields each pair an up-down control with a track bar, and each
            // of the four has its own ValueChanged handler.
            nudIndex.ValueChanged += nudIndex_ValueChanged;
            nudIndex.Enter += clsGuiUtil.control_Enter;
            nudIndex.Leave += clsGuiUtil.ntb_Leave;

            nudScale.ValueChanged += nudScale_ValueChanged;
            nudScale.Enter += clsGuiUtil.control_Enter;
            nudScale.Leave += clsGuiUtil.ntb_Leave;

            tbIndex.ValueChanged += tbIndex_ValueChanged;

            tbScale.ValueChanged += tbScale_ValueChanged;

            cmbPixPitch.SelectedIndexChanged += cmbPixPitch_SelectedIndexChanged;

            tsmiClose.Click += tsmiClose_Click;
            tsmiOutput.Click += tsmiOutput_Click;
            tsmiAbout.Click += tsmiAbout_Click;
            tsmiSetting.Click += tsmiSetting_Click;

            // Wheel, capture and button events on the main picture box drive zoom and dragging of
            // the displayed image.
            pbxMain.MouseWheel += pbx_MouseWheel;

            pbxMain.MouseCaptureChanged += pbxMain_MouseCaptureChanged;
            pbxMain.MouseDown += pbxMain_MouseDown;
            pbxMain.MouseEnter += pbxMain_MouseEnter;
            pbxMain.MouseMove += pbxMain_MouseMove;
            pbxMain.MouseUp += pbxMain_MouseUp;

            // Both radio buttons share one handler, which runs for the button being cleared and
            // for the one being set.
            rdbThreshold.CheckedChanged += rdbThresholdSignificant_CheckedChanged;
            rdbSignificant.CheckedChanged += rdbThresholdSignificant_CheckedChanged;

            tmMemory.Tick += tmMemory_Tick;

            FormClosing += fmMain_FormClosing;
            FormClosed += fmMain_FormClosed;
        }
        /**********************************************************/
        private void SetTabIndex()
        /**********************************************************/
        {
            int iIdx = 0;
            // TabIndex counts within each parent container, so the counter restarts at 0 for each
            // group of sibling controls below.
            grpCondition.TabIndex = iIdx++;
            pnlDataThreshold.TabIndex = iIdx++;
            btnStart.TabIndex = iIdx++;
            btnOutput.TabIndex = iIdx++;
            btnReflect.TabIndex = iIdx++;
            pnlDataInfo.TabIndex = iIdx++;
            pnlScale.TabIndex = iIdx++;
            pnlIndex.TabIndex = iIdx++;

            iIdx = 0;
            pnlImage.TabIndex = iIdx++;
            pnlMask.TabIndex = iIdx++;
            btnMaskClear.TabIndex = iIdx++;
            pnlCal.TabIndex = iIdx++;
            nudCenterX.TabIndex = iIdx++;
            nudCenterY.TabIndex = iIdx++;
            nudDistance.TabIndex = iIdx++;
            nudWavelength.TabIndex = iIdx++;
            nudHorizontal.TabIndex = iIdx++;
            nudVertical.TabIndex = iIdx++;
            nudPixWidth.TabIndex = iIdx++;
            nudPixHeight.TabIndex = iIdx++;
            cmbPixPitch.TabIndex = iIdx++;

            iIdx = 0;
            rdbSignificant.TabIndex = iIdx++;
            nudSignificant.TabIndex = iIdx++;
            btnSet.TabIndex = iIdx++;

            iIdx = 0;
            dgvImage.TabIndex = iIdx++;
            btnImageBrowse.TabIndex = iIdx++;
            btnImageClear.TabIndex = iIdx++;

            iIdx = 0;
            txtMask.TabIndex = iIdx++;
            btnMaskBrowse.TabIndex = iIdx++;

            iIdx = 0;
            tbScale.TabIndex = iIdx++;
            nudScale.TabIndex = iIdx++;

            iIdx = 0;
            tbIndex.TabIndex = iIdx++;
            nudIndex.TabIndex = iIdx++;

        }


        /**********************************************************/
        private Point GetLocation(string sLocation)
        /**********************************************************/
        {
            // Split always returns at least one element, so sLoc[0] exists even for an empty
            // string.
            string[] sLoc = sLocation.Split(new char[] { ',' });
            int iX = 0, iY = 0;
            int iWork = 0;
            // A missing or non-numeric part gives 0: "120,40" gives (120, 40), "120" gives (120,
            // 0) and "abc" gives (0, 0).
            if (Int32.TryParse(sLoc[0], out iWork))
            {
                iX = iWork;
            }
            if (sLoc.Length > 1 && Int32.TryParse(sLoc[1], out iWork))
            {
                iY = iWork;
            }

            Point pWork = new Point(iX, iY);
            return pWork;
        }

        /**********************************************************/
        private bool CheckEntryCondition(ref string retErr)
        /**********************************************************/
        {
            bool bRet = true;
            // All checks run and their messages are joined, so the user sees every missing entry
            // at once instead of only the first.
            retErr = "";
            if (dgvImage.Rows.Count == 0)
            {
                bRet = false;
                retErr += " - Please entry the image file..\r\n";
            }
            // Only an exact zero is rejected; the numeric fields allow negative values, and those
            // pass this check.
            if (nudDistance.Value == 0)
            {
                bRet = false;
                retErr += " - Please entry the distance.\r\n";
            }
            if (nudWavelength.Value == 0)
            {
                bRet = false;
                retErr += " - Please entry the wavelength.\r\n";
            }
            if (nudPixWidth.Value == 0)
            {
                bRet = false;
                retErr += " - Please entry the pixwidth.\r\n";
            }
            if (nudPixHeight.Value == 0)
            {
                bRet = false;
                retErr += " - Please entry the pixheight.\r\n";
            }
            // A selected index of -1 means no pixel pitch is chosen.
            if (cmbPixPitch.SelectedIndex < 0)
            {
                bRet = false;
                retErr += " - Please select the PixPitch.\r\n";
            }
            return bRet;
        }
        /**********************************************************/
        private bool CheckEntryThreshold(ref string retErr)
        /**********************************************************/
        {
            bool bRet = true;
            retErr = "";
            return bRet;
        }
        /**********************************************************/
        private bool CheckEntryDataLoad(string sFile, ref string retErr)
        /**********************************************************/
        {
            // Unlike CheckEntryCondition, this does not clear retErr; it writes a message only
            // when a check fails, so callers should not rely on it being empty after success.
            bool bRet = true;
            if (sFile.Length == 0)
            {
                bRet = false;
                retErr = "- Please entry the load data file.";
            }
            else if (!clsCommonUtil.chkFileExists(sFile))
            {
                bRet = false;
                retErr = string.Format("- The entry data file is invalid.\r\n\r\n[{0}]\r\n", sFile);
            }
            else
            {
                // The dot is removed so that ".tif" matches "tif" in IMAGE_EXTENSION; the match
                // uses Array.IndexOf on the string exactly as returned by getFileExtension.
                string sExtension = clsCommonUtil.getFileExtension(sFile);
                sExtension = sExtension.Replace(".", "");
                if (Array.IndexOf(IMAGE_EXTENSION, sExtension) < 0)
                {
                    bRet = false;
                    retErr = string.Format("- The entry data file extension is wrong.\r\n\r\n[{0}]\r\n", sFile);

                }
            }
            return bRet;
        }
        #endregion

        #endregion
    }
}
