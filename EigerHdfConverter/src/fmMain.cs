using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Timers;
using System.Threading;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using Python.Runtime;
using clsImgAggrPrj;
using PointPickViewer;
using System.Security.Policy;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Collections.Concurrent;


namespace NorleTor
{
    /// <summary>
    /// Holds all state for one window. Work runs on the UI thread, on dedicated worker threads and
    /// on thread-pool threads for the two System.Timers timers, so control updates from those
    /// threads go through the Invoke-wrapped SetStatus, UpdateStatus, SetControlParameters and
    /// SendEigerDataParent.
    /// </summary>
    public class fmMain : Form
    {
        #region "Define"

        public delegate void DelegateSetVisible(bool bVisible);
        /// <summary>
        /// Delegate types that let SetStatus, UpdateStatus, SetControlParameters and
        /// SendEigerDataParent call themselves again through Invoke when they are entered from a
        /// worker or timer thread.
        /// </summary>
        private delegate void Delegate_SendEigerDataParent();
        private delegate void Delegate_SetControlParameters(stDatalist[] arrDatalists);
        /// <summary>
        /// Shared by SetStatus and UpdateStatus; the int is the new progress maximum for the first
        /// and the current progress value for the second.
        /// </summary>
        public delegate void Delegate_SetStatus(string sStatus, int iNum, bool bVisible);

        /// <summary>
        /// Placeholder text for labels that have no value yet, such as the detector info before a
        /// file is loaded or the parent PID when none was passed.
        /// </summary>
        private const string STR_DEF = "---";
        private const string STR_APP_NAME = "EigerHdfConverter";
        /// <summary>
        /// Appears in the window title and the About box, is passed to the Python helper, and is
        /// written together with the name into every temporary image as its creator string.
        /// </summary>
        private const string STR_APP_VERSION = "0.0.4";
        private const string STR_IMPORT_PYTHON = "HdfDataFunc";
        private const string STR_PROCESS_EXE = "EigerHdfImageOutput.exe";
        /// <summary>
        /// File name of the averaged image that DoPrc_GetTargetData writes into the work folder and
        /// whose full path is sent to the parent.
        /// </summary>
        private const string STR_TEMP_HDF_IMAGE_FILE = "hdf_temp_image.tif";

        /// <summary>
        /// Milliseconds between ticks of both timers and between checks of the result queue in
        /// DoPrc_GetTargetData.
        /// </summary>
        private const int TIMER_PROCESS_MGR = 1000;
        private const int TIMER_CYCLE = 4;

        /// <summary>
        /// Relative folder combined with the work folder into _ConditionPath at the start of each
        /// Output run.
        /// </summary>
        private const string STR_CONDITION_DIR = @"cond\";
        /// <summary>
        /// Default work folder name, placed under the current path when no WorkDir= argument is
        /// given.
        /// </summary>
        private const string STR_WORK_DIR = "ehc_work";

        /// <summary>
        /// pythonnet reads this variable to find the Python shared library, so it has to be set
        /// before PythonEngine.Initialize runs in the constructor.
        /// </summary>
        private const string STR_ENV_VAR_PYTHONNET_PYDLL = "PYTHONNET_PYDLL";
        private const string STR_ENV_PATH = "PATH";
        /// <summary>
        /// Picks the shared library file by platform: a Unix platform gets the .so name, every
        /// other platform the Windows DLL name.
        /// </summary>
        private static readonly string STR_PYTHON_DLL = Environment.OSVersion.Platform == PlatformID.Unix ? "libpython3.11.so.1.0" : "python39.dll";

        #endregion

        #region "Argument Definition"

        private int _iTimerCount = 0;

        /// <summary>
        /// Worker count for Python and for the parallel writes; it comes from Parallel= or is
        /// derived from the logical processor count, and is never below 1.
        /// </summary>
        private int _ParallelNum = 0;
        /// <summary>
        /// True only when a Simple= argument parses to a number above 0; the form is then driven by
        /// a parent process, loads the given file without asking, and offers Set instead of text
        /// output.
        /// </summary>
        private bool _Simple = false;
        /// <summary>
        /// Parent process id from Parent=; it stays 0 when missing or not a number, which
        /// btnSet_Click rejects.
        /// </summary>
        private int _ParentPid = 0;
        /// <summary>
        /// Only shown in the title in debug mode.
        /// </summary>
        private int _OwnPid = 0;

        /// <summary>
        /// Set by a Debug= value above 0; it adds timing to status messages, shows the parent
        /// labels, and asks before deleting the work folder.
        /// </summary>
        private bool _Debug = false;

        /// <summary>
        /// Sum of output format values handed to the helper by SetOutputPath; each Output click
        /// rebuilds it.
        /// </summary>
        private int _OutputUnit = 0;
        private int _InterruptionCount = 0;

        /// <summary>
        /// Created by whichever run needs it first and shared by all of them; load, target-data and
        /// start-process runs reset it, while btnOutput_Click only starts it and
        /// OnTimer_EigerProcess resets it when that run ends.
        /// </summary>
        private Stopwatch _swTotal = null;
        /// <summary>
        /// Copy of the orders of the latest Output run.
        /// </summary>
        private clsOutputOrder[] _OutputOrder = null;

        /// <summary>
        /// Python-side helper created once in Init; it holds the file's parameters and data lists,
        /// the order list, the result queue and the checker of a running job, and is disposed in
        /// fmMain_FormClosed.
        /// </summary>
        private clsEigerHdfPythonFunc _cPython = null;
        private clsProcessManagerFunc _cManage = null;

        /// <summary>
        /// Created in btnSet_Click and set back to null after one send in SendEigerDataParent, so
        /// every Set builds a fresh client.
        /// </summary>
        private clsRemoteTraceFunc _Remote = null;

        //datalist 選択情報
        private stDatalistInfo[] _TargetDatalistIndex = null;
        //datalist 選択情報
        private bool[] _TargetDatalist = null;
        //取り込むデータ情報
        private stDatalistInfo[] _TargetData = null;

        private clsOutputOrder[] _Orders = null;

        /// <summary>
        /// Values of PYTHONNET_PYDLL and PATH found at start-up; an empty string means the variable
        /// was unset or empty, and fmMain_FormClosing then removes the variable instead of
        /// restoring it.
        /// </summary>
        private string _sBeforeEnvironmentalVariables = "";
        private string _sBeforePath = "";

        /// <summary>
        /// Work folder plus STR_CONDITION_DIR, set at each Output click.
        /// </summary>
        private string _ConditionPath = "";

        /// <summary>
        /// Base folder with a trailing separator; the work folder defaults to a folder under it.
        /// </summary>
        private string _CurrentPath = "";
        private string _WorkPath = "";

        /// <summary>
        /// Process name and marshal key from the arguments; they open the client channel to the
        /// parent in SendEigerDataParent and are shown in debug mode.
        /// </summary>
        private string _Process = "";
        private string _MarshalKey = "";

        /// <summary>
        /// File used in every order built later; set from Hdf= and by btnLoad_Click before the
        /// helper reads it.
        /// </summary>
        private string _HdfFile = "";
        /// <summary>
        /// Full path of the last temporary image; empty until DoPrc_GetTargetData writes one
        /// successfully.
        /// </summary>
        private string _HdfTempImageFile = "";

        /// <summary>
        /// Output folders for image and text data; each stays empty when its kind of output is
        /// switched off.
        /// </summary>
        private string _OutputBinaryPath = "";
        private string _OutputTextPath = "";

        /// <summary>
        /// Status prefix of the running output job; the timer handlers append Interrupting, Done or
        /// Interrupted to it.
        /// </summary>
        private string _StatusMsg = "";

        /// <summary>
        /// Row of the data list whose indexes dgvIndex shows, which is also the entry of
        /// _TargetDatalistIndex that index checks write to; -1 after a reload until a row is
        /// selected.
        /// </summary>
        private int _DatalistSelect = -1;

        /// <summary>
        /// Raised by btnCancel_Click and by a close attempt during a job; OnTimer_EigerProcess
        /// passes it to the checker, and each new run clears it.
        /// </summary>
        public bool OnCancel { get; private set; } = false;
        /// <summary>
        /// Set when the form should close once work ends; SetControlParameters and PostProcessing
        /// check it.
        /// </summary>
        public bool OnClose { get; private set; } = false;
        /// <summary>
        /// Parameters and averaged image of the last Set run, built by SetEigerParameters.
        /// </summary>
        public clsEigerHdf EigerData { get; private set; } = null;

        /// <summary>
        /// True while the target-data thread runs; CheckPrcThread uses it to refuse loading or
        /// closing.
        /// </summary>
        public bool OnPrc_GetTargetData { get; private set; } = false;

        private Thread StartProcessThread = null;
        /// <summary>
        /// Guards BeginPrc_StartProcess against a second start; PostProcessing clears it.
        /// </summary>
        public bool OnPrc_StartProcess { get; private set; } = false;

        private Thread GetTargetDataThread = null;

        private Thread EigerProcessThread = null;
        /// <summary>
        /// Count of received items already written by OnTimer_EigerProcess in the current run.
        /// </summary>
        private int _Processed = 0;
        /// <summary>
        /// True from BeginPrc_EigerProcess until the timer handler or DoPrc_GetTargetData ends the
        /// run; it blocks a second run and makes CheckPrcThread refuse loading and closing.
        /// </summary>
        public bool OnPrc_EigerProcess { get; private set; } = false;

        /// <summary>
        /// One-shot timer that drains and writes received data; its handler starts it again until
        /// the run ends.
        /// </summary>
        private System.Timers.Timer _PrcTim = null;
        /// <summary>
        /// One-shot timer that refreshes the progress bar and starts itself again while items
        /// remain.
        /// </summary>
        private System.Timers.Timer _tmProgress = null;

        /// <summary>
        /// Given to the MainDataChecker created by DoPrc_GetTargetData.
        /// </summary>
        private object _Lock = new object();

        /// <summary>
        /// Outcome of the latest job, read when the final status text is built.
        /// </summary>
        private emResultState _ResultStatus = emResultState.None;

        #endregion

        #region "Controls"

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolTip ttpBtn;
        private System.Windows.Forms.StatusStrip sttStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsProgressCount;
        private System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.GroupBox grpData;
        private System.Windows.Forms.DataGridView dgvDatalist;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clChkDatalist;
        private System.Windows.Forms.DataGridViewTextBoxColumn clDatalist;
        private System.Windows.Forms.DataGridViewTextBoxColumn clEntry;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel pnlDataInfo;
        private System.Windows.Forms.Label lblBitDepthImage;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblPixelSize;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblDetectorSize;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDatalistNum;
        private System.Windows.Forms.DataGridView dgvIndex;
        private System.Windows.Forms.DataGridViewCheckBoxColumn clChkIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn clIndex;
        private System.Windows.Forms.Label lblIndexNum;
        private System.Windows.Forms.CheckBox chkIndexAllCheck;
        private System.Windows.Forms.GroupBox grpOutput;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkOutputText;
        private System.Windows.Forms.Panel pnlText;
        private System.Windows.Forms.Button btnTextPathBrowse;
        private System.Windows.Forms.TextBox txtTextPath;
        private System.Windows.Forms.CheckBox chkOutputCsv;
        private System.Windows.Forms.CheckBox chkOutputTxt;
        private System.Windows.Forms.CheckBox chkOutputBinary;
        private System.Windows.Forms.Panel pnlBinary;
        private System.Windows.Forms.Button btnBinaryPathBrowse;
        private System.Windows.Forms.TextBox txtBinaryPath;
        private System.Windows.Forms.CheckBox chkOutputTif;
        private System.Windows.Forms.CheckBox chkOutputCbf;
        private System.Windows.Forms.Button btnOutput;
        private System.Windows.Forms.CheckBox chkSumDatalist;
        private System.Windows.Forms.CheckBox chkOutputAverage;
        private System.Windows.Forms.CheckBox chkOutputTotal;
        private System.Windows.Forms.CheckBox chkOutputIndiv;
        private System.Windows.Forms.CheckBox chkDatalistAllCheck;
        private System.Windows.Forms.CheckBox chkOutput;
        private System.Windows.Forms.Button btnSet;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel pnlHdfFile;
        private System.Windows.Forms.Button btnHdfLoad;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnHdfFileBrowse;
        private System.Windows.Forms.TextBox txtHdfFile;
        private System.Windows.Forms.Label lblMarshal;
        private System.Windows.Forms.Label lblMarshalHeader;
        private System.Windows.Forms.Label lblProcess;
        private System.Windows.Forms.Label lblProcessHeader;
        private System.Windows.Forms.Label lblParentPid;
        private System.Windows.Forms.Label lblParentPidHeader;

        #endregion

        #region "Construction"

        /// <summary>
        /// Parses the arguments, fills in defaults for the paths and the worker count, sets the
        /// environment for the embedded runtime, starts the Python engine and finally calls Init.
        /// </summary>
        public fmMain(String[] args)
        {
            InitializeComponent();

            // Without arguments every field keeps its initializer, so the form runs stand-alone
            // with the defaults below.
            if (args.Length > 0)
            {
                GetArguments(args, ref _ParentPid, ref _Process, ref _MarshalKey, ref _HdfFile,
                    ref _CurrentPath, ref _WorkPath, ref _ParallelNum, ref _Simple, ref _Debug);
            }

            // Without a Current= argument the start-up folder is used. It is given a trailing
            // separator.
            if (_CurrentPath.Length == 0)
            {
                _CurrentPath = Application.StartupPath;
                _CurrentPath = Application.StartupPath.chkPathEnd();
            }

            if (_WorkPath.Length == 0)
            {
                // Example: with a current path of C:\app\ the work folder becomes C:\app\ehc_work.
                _WorkPath = Path.Combine(_CurrentPath, STR_WORK_DIR);
            }

            // Adds up the logical processors reported for each CPU entry, giving the total used
            // for the default worker count.
            clsSystemInfoFunc cSys = new clsSystemInfoFunc();
            int iProcessNum = 0;
            for (int i = 0; i < cSys.CpuNum; i++)
            {
                stSystemInfo stInfo = cSys.GetSystemInfo(i);
                iProcessNum += (int)stInfo.uiLogicalProcessorNum;
            }

            // Only the id is kept, for the debug title; the Process object is disposed straight
            // away.
            var prcSelf = Process.GetCurrentProcess();
            if (prcSelf is not null)
            {
                _OwnPid = prcSelf.Id;
                prcSelf.Dispose(); prcSelf = null;
            }

            // Two thirds of the logical processors, with the integer division done first: 12 gives
            // (12 / 3) * 2 = 8, 16 gives 5 * 2 = 10, and 2 gives 0, which the next line raises to
            // 1.
            if (_ParallelNum == 0)
            {
                _ParallelNum = (iProcessNum / 3) * 2;
            }
            if (_ParallelNum < 1) _ParallelNum = 1;


            #region "Set Env"
            // Errors here only show a message; start-up goes on and the engine is still started
            // with whatever environment is in place.
            try
            {
                //Env["PYTHONNET_PYDLL"]にヘッダmodule:dllを登録
                string sBeforeEnvironmentalVariables =
                    Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
                string sValue = STR_PYTHON_DLL;
                _sBeforeEnvironmentalVariables = "";
                if (sBeforeEnvironmentalVariables is not null && sBeforeEnvironmentalVariables.ToString().Length > 0)
                {
                    //前の情報の保持
                    string sDefVal = sBeforeEnvironmentalVariables.ToString();
                    _sBeforeEnvironmentalVariables = sDefVal;
                    // PYTHONNET_PYDLL names one library, so the DLL name replaces the existing
                    // value, which is only kept to be restored on exit.
                }
                Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, sValue);

                sBeforeEnvironmentalVariables =
                    Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);

                //Env[PATH]に python embedded を登録
                sBeforeEnvironmentalVariables =
                    Environment.GetEnvironmentVariable(STR_ENV_PATH);

                // The embedded runtime folder under the start-up folder is put at the front of
                // PATH so its libraries are found before any others.
                string sAddPath = Path.Combine(Application.StartupPath, "emb-python");
                _sBeforePath = "";
                if (sBeforeEnvironmentalVariables is not null && sBeforeEnvironmentalVariables.ToString().Length > 0)
                {
                    //前の情報の保持
                    string sDefVal = sBeforeEnvironmentalVariables.ToString();
                    _sBeforePath = sDefVal;
                }

                string sExpandVariable = Environment.ExpandEnvironmentVariables(sAddPath); ;

                // Runs inside the try, so an exception from AddEnvPath ends this block with the
                // error message.
                AddEnvPath(new string[] { sExpandVariable });

                sBeforeEnvironmentalVariables =
                    Environment.GetEnvironmentVariable(STR_ENV_PATH);
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg(string.Format("ERR: Env [{0}]", ex.Message), 0);
            }
            #endregion

            // The engine is started once per process. Init must follow, because it creates the
            // Python helper object. The decoder gives the object[]/int conversions the helper
            // casts to, and the GIL is released once so that Py.GIL() works on every thread and
            // the worker thread started by Python runs.
            if (!PythonEngine.IsInitialized)
            {
                PythonEngine.Initialize();
                PyObjectConversions.RegisterDecoder(new clsPyObjectDecoder());
                PythonEngine.BeginAllowThreads();
            }

            Init();
        }

        /// <summary>
        /// Prepends each non-empty path that PATH does not already hold as an exact entry, then
        /// writes PATH back. Because each new path is inserted at position 0, passing X then Y
        /// yields Y;X;old entries, and a path already present anywhere is left where it is.
        /// </summary>
        private void AddEnvPath(params string[] paths)
        {
            var envPaths = Environment.GetEnvironmentVariable(STR_ENV_PATH).Split(Path.PathSeparator).ToList();
            foreach (var path in paths)
            {
                if ((path.Length > 0) && (!envPaths.Contains(path)))
                {
                    envPaths.Insert(0, path);
                }
            }
            // Process scope keeps the change out of the user and machine settings; it lasts until
            // the process ends or fmMain_FormClosing restores the saved value.
            Environment.SetEnvironmentVariable(STR_ENV_PATH, string.Join(Path.PathSeparator.ToString(), envPaths), EnvironmentVariableTarget.Process);
        }

        /// <summary>
        /// Builds the helper only once, then sets up the controls, z-order, tab order and events,
        /// and creates the two timers in a stopped state. It must not run twice, because SetEvent
        /// would attach every handler again.
        /// </summary>
        private void Init()
        {
            //繰り返しの初期化処理は避ける　-->　分かりにくたる

            if (_cPython is null)
            {
                // Uses the process working directory, not _CurrentPath, to locate the py folder
                // passed to the helper.
                string sPath = Path.Combine(Directory.GetCurrentDirectory(), "py");
                _cPython = new clsEigerHdfPythonFunc(sPath, _ParallelNum, STR_APP_NAME, STR_APP_VERSION, _WorkPath, _Debug);
            }

            InitControl();

            SetZOrder();
            SetTabIndex();
            SetEvent();

            // AutoReset is false, so each Elapsed fires once on a thread-pool thread and the
            // handler decides whether to start the timer again; Stop leaves the timer idle until
            // DoPrc_EigerProcess starts it.
            _PrcTim = new System.Timers.Timer();
            _PrcTim.Interval = TIMER_PROCESS_MGR;
            // Hook up the Elapsed event for the timer. 
            _PrcTim.Elapsed += OnTimer_EigerProcess;
            _PrcTim.Enabled = true;
            _PrcTim.AutoReset = false;
            _PrcTim.Stop();

            _tmProgress = new System.Timers.Timer();
            _tmProgress.Interval = TIMER_PROCESS_MGR;
            // Hook up the Elapsed event for the timer. 
            _tmProgress.Elapsed += OnTimer_Progress;
            _tmProgress.Enabled = true;
            _tmProgress.AutoReset = false;
            _tmProgress.Stop();

        }

        /// <summary>
        /// Resets every control to its empty state and arranges the layout for the two launch
        /// modes; the final heights are chained so the window fits whichever buttons remain.
        /// </summary>
        private void InitControl()
        {
            string sAppInfo = String.Format("{0} {1}", STR_APP_NAME, STR_APP_VERSION);
            // Title example: EigerHdfConverter 0.0.4 SIM [1234:Debug] for a Simple, debug instance
            // with process id 1234.
            if (_Simple)
            {
                sAppInfo += " SIM";
            }
            if (_Debug)
            {
                sAppInfo += string.Format(" [{0}:Debug]", _OwnPid);
            }
            this.Text = sAppInfo;

            //コントロールの設定
            clsGuiUtil.dgv_Clear(dgvDatalist);
            clsGuiUtil.dgv_Clear(dgvIndex);
            lblNum_SetText(lblDatalistNum, dgvDatalist, 0, true);
            lblNum_SetText(lblIndexNum, dgvIndex, 0, true);

            // Places the Output checkbox on the group box's top edge so it serves as the group's
            // caption; SetZOrder brings it to the front.
            chkOutput.Top = grpOutput.Top;
            chkOutput.Left = grpOutput.Left + 5;

            txtBinaryPath.Text = "";
            txtTextPath.Text = "";

            chkDatalistAllCheck.Checked = false;
            chkIndexAllCheck.Checked = false;
            chkOutputIndiv.Checked = false;
            chkOutputTotal.Checked = false;
            chkOutputAverage.Checked = false;
            chkSumDatalist.Checked = false;

            chkOutputBinary.Checked = false;
            chkOutputTif.Checked = false;
            chkOutputCbf.Checked = false;
            chkOutputText.Checked = false;
            chkOutputCsv.Checked = false;
            chkOutputTxt.Checked = false;

            // All three checkboxes were unchecked just above, so the output group and both folder
            // panels start disabled until chkControlEnable_CheckedChanged enables them.
            pnlBinary.Enabled = chkOutputBinary.Checked;
            pnlText.Enabled = chkOutputText.Checked;
            grpOutput.Enabled = chkOutput.Checked;

            tsStatus.Visible = true;
            tsStatus.Text = "";

            tsProgress.Visible = false;

            tsProgressCount.Text = "";
            tsProgressCount.Visible = false;

            lblBitDepthImage.ForeColor = Color.MediumBlue;
            lblBitDepthImage.Text = STR_DEF;
            lblDetectorSize.ForeColor = Color.MediumBlue;
            lblDetectorSize.Text = STR_DEF;
            lblPixelSize.ForeColor = Color.MediumBlue;
            lblPixelSize.Text = STR_DEF;

            // Each debug label shows the placeholder unless the matching argument was given.
            string sPid = STR_DEF;
            string sProcess = STR_DEF;
            string sMarshalKey = STR_DEF;
            if (_ParentPid > 0) sPid = _ParentPid.ToString();
            if (_Process.Length > 0) sProcess = _Process;
            if (_MarshalKey.Length > 0) sMarshalKey = _MarshalKey;

            lblParentPid.ForeColor = Color.MediumBlue;
            lblParentPid.Text = sPid;
            lblProcess.ForeColor = Color.MediumBlue;
            lblProcess.Text = sProcess;
            lblMarshal.ForeColor = Color.MediumBlue;
            lblMarshal.Text = sMarshalKey;

            lblParentPidHeader.Visible = _Debug;
            lblParentPid.Visible = _Debug;
            lblProcessHeader.Visible = _Debug;
            lblProcess.Visible = _Debug;
            lblMarshalHeader.Visible = _Debug;
            lblMarshal.Visible = _Debug;

            pnlDataInfo.Visible = true;

            ttpBtn.SetToolTip(btnBinaryPathBrowse, "Browse");
            ttpBtn.SetToolTip(btnTextPathBrowse, "Browse");
            ttpBtn.SetToolTip(btnHdfFileBrowse, "Browse");

            // Simple mode takes the file from the arguments, so file entry, the Open menu and text
            // output are hidden or disabled, and Output and Cancel move up under the image panel.
            if (_Simple)
            {
                //大元からの呼び出し
                pnlHdfFile.Enabled = false;

                chkOutputText.Visible = false;
                chkOutputText.Enabled = false;

                pnlText.Visible = false;
                pnlText.Enabled = false;

                btnOutput.Top = pnlBinary.Top + pnlBinary.Height + 15;
                btnCancel.Top = btnOutput.Top;

                openToolStripMenuItem.Enabled = false;
            }
            else
            {
                //単体起動
                btnSet.Visible = false;
                // Set needs a parent process, so stand-alone mode hides it together with Close.
                btnSet.Enabled = false;
                btnClose.Visible = false;
                btnClose.Enabled = false;
            }

            // Total and Txt are hidden and disabled in both modes, so they keep the unchecked
            // state set above and never add orders or formats.
            chkOutputTotal.Visible = false;
            chkOutputTotal.Enabled = false;

            chkOutputTxt.Visible = false;
            chkOutputTxt.Enabled = false;

            // Heights are derived top-down from the lowest button: the output group ends 20 px
            // below it, the data group 15 px below the output group and the window 75 px below the
            // data group.
            grpOutput.Height = btnOutput.Top + btnOutput.Height + 20;
            grpData.Height = grpOutput.Top + grpOutput.Height + 15;

            this.Height = grpData.Top + grpData.Height + 75;
        }

        /// <summary>
        /// Tab order is numbered per container: each reset to 0 starts the order inside a new
        /// parent, such as the file panel, the data group, the output group or a folder panel.
        /// </summary>
        private void SetTabIndex()
        {
            int iTabIndex = 0;
            pnlHdfFile.TabIndex = iTabIndex++;
            grpData.TabIndex = iTabIndex++;

            iTabIndex = 0;
            txtHdfFile.TabIndex = iTabIndex++;
            btnHdfFileBrowse.TabIndex = iTabIndex++;

            iTabIndex = 0;
            dgvDatalist.TabIndex = iTabIndex++;
            chkDatalistAllCheck.TabIndex = iTabIndex++;
            dgvIndex.TabIndex = iTabIndex++;
            chkIndexAllCheck.TabIndex = iTabIndex++;
            btnSet.TabIndex = iTabIndex++;
            btnClose.TabIndex = iTabIndex++;

            // These continue the data group's count because the checkbox and the output group sit
            // in that same container.
            chkOutput.TabIndex = iTabIndex++;
            grpOutput.TabIndex = iTabIndex++;
            iTabIndex = 0;
            chkOutputIndiv.TabIndex = iTabIndex++;
            chkOutputTotal.TabIndex = iTabIndex++;
            chkOutputAverage.TabIndex = iTabIndex++;
            chkSumDatalist.TabIndex = iTabIndex++;
            chkOutputBinary.TabIndex = iTabIndex++;
            pnlBinary.TabIndex = iTabIndex++;
            chkOutputText.TabIndex = iTabIndex++;
            pnlText.TabIndex = iTabIndex++;
            btnOutput.TabIndex = iTabIndex++;
            btnCancel.TabIndex = iTabIndex++;

            iTabIndex = 0;
            txtBinaryPath.TabIndex = iTabIndex++;
            btnBinaryPathBrowse.TabIndex = iTabIndex++;
            chkOutputTif.TabIndex = iTabIndex++;
            chkOutputCbf.TabIndex = iTabIndex++;

            iTabIndex = 0;
            txtTextPath.TabIndex = iTabIndex++;
            btnTextPathBrowse.TabIndex = iTabIndex++;
            chkOutputCsv.TabIndex = iTabIndex++;
            chkOutputTxt.TabIndex = iTabIndex++;

        }

        /// <summary>
        /// Draws the Output checkbox over the group box border it is placed on in InitControl.
        /// </summary>
        private void SetZOrder()
        {
            chkOutput.BringToFront();
        }

        /// <summary>
        /// Wires handlers in code. Several handlers serve more than one control and tell them apart
        /// by control name, so renaming a control stops its branch from matching.
        /// </summary>
        private void SetEvent()
        {
            this.Shown += new System.EventHandler(this.fmMain_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fmMain_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmMain_FormClosing);

            // Other methods detach and re-attach the grid handlers with new delegate instances;
            // that works because delegates for the same method on the same object compare equal.
            this.chkDatalistAllCheck.CheckedChanged += new System.EventHandler(this.chkAllCheck_CheckedChanged);
            this.chkIndexAllCheck.CheckedChanged += new System.EventHandler(this.chkAllCheck_CheckedChanged);

            this.chkOutput.CheckedChanged += new System.EventHandler(this.chkControlEnable_CheckedChanged);
            this.chkOutputBinary.CheckedChanged += new System.EventHandler(this.chkControlEnable_CheckedChanged);
            this.chkOutputText.CheckedChanged += new System.EventHandler(this.chkControlEnable_CheckedChanged);

            this.dgvDatalist.SelectionChanged += new System.EventHandler(this.dgvDatalist_SelectionChanged);
            this.dgvDatalist.CellValueChanged += new DataGridViewCellEventHandler(this.dgvDatalist_CellValueChanged);
            this.dgvIndex.CellValueChanged += new DataGridViewCellEventHandler(this.dgvIndex_CellValueChanged);

            this.txtHdfFile.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.txtHdfFile.Leave += new System.EventHandler(clsGuiUtil.control_Leave);
            this.txtHdfFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtFile_DragDrop);
            this.txtHdfFile.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);

            this.txtBinaryPath.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.txtBinaryPath.Leave += new System.EventHandler(clsGuiUtil.control_Leave);
            this.txtBinaryPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtDir_DragDrop);
            this.txtBinaryPath.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);

            this.txtTextPath.Enter += new System.EventHandler(clsGuiUtil.control_Enter);
            this.txtTextPath.Leave += new System.EventHandler(clsGuiUtil.control_Leave);
            this.txtTextPath.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtDir_DragDrop);
            this.txtTextPath.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);

            this.btnOutput.Click += new EventHandler(btnOutput_Click);

            this.btnBinaryPathBrowse.Click += new EventHandler(btnPathBrowse_Click);
            this.btnTextPathBrowse.Click += new EventHandler(btnPathBrowse_Click);

            this.btnHdfFileBrowse.Click += new EventHandler(btnFileBrowse_Click);

            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnHdfLoad.Click += new EventHandler(btnLoad_Click);

            this.openToolStripMenuItem.Click += new System.EventHandler(this.mnOpenToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.mnCloseToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.mnAboutToolStripMenuItem_Click);
        }

        private void LockControl(bool bEnabled)
        {
            dgvDatalist.Enabled = bEnabled;
            chkDatalistAllCheck.Enabled = bEnabled;
            dgvIndex.Enabled = bEnabled;
            chkIndexAllCheck.Enabled = bEnabled;

            chkOutput.Enabled = bEnabled;
            grpOutput.Enabled = bEnabled;
            btnSet.Enabled = bEnabled;
            btnClose.Enabled = bEnabled;
        }

        /// <summary>
        /// Copies the check column of every data list row into _TargetDatalist and returns how many
        /// are checked; _TargetDatalist must have at least as many entries as the grid has rows,
        /// and each check cell must hold a bool.
        /// </summary>
        private int SetDatalistCheck()
        {
            int iRet = 0;
            for (int i = 0; i < dgvDatalist.Rows.Count; i++)
            {
                _TargetDatalist[i] = (bool)dgvDatalist.Rows[i].Cells[(int)emDatalistCol.chk].Value;
                if (_TargetDatalist[i]) iRet++;
            }

            return iRet;
        }

        /// <summary>
        /// Datalist選択に対して、indexをセットする
        /// </summary>
        private int SetDatalistIndexCheck(int iSelect)
        {

            // A negative selection means no data list row is selected; nothing is changed and 0 is
            // returned.
            int iRet = 0;
            if (iSelect < 0) return iRet;

            List<int> lstTarget = new List<int>();

            // Row position equals index because dgvIndex_SetAll adds row i for index i, so the
            // checked row numbers are the checked indexes.
            for (int i = 0; i < dgvIndex.Rows.Count; i++)
            {
                if ((bool)dgvIndex.Rows[i].Cells[(int)emIndexCol.chk].Value)
                {
                    lstTarget.Add(i);
                }
            }

            _TargetDatalistIndex[iSelect].Indexes = lstTarget.ToArray();
            iRet = lstTarget.Count;

            return iRet;
        }

        /// <summary>
        /// Refills the index grid for one data list, one row per index of that list, checked when
        /// the index is in stList.Indexes. The grid's change handler is detached meanwhile so
        /// filling rows does not write back into the selection.
        /// </summary>
        private void dgvIndex_SetAll(stDatalistInfo stList)
        {
            dgvIndex.CellValueChanged -= new DataGridViewCellEventHandler(this.dgvIndex_CellValueChanged);
            clsGuiUtil.dgv_Clear(dgvIndex);

            // The helper's list position is found by name; the row count comes from that list's
            // Value.
            int iSelect = -1;
            for (int i = 0; i < _cPython.Datalists.Length; i++)
            {
                if (stList.Datalist.Equals(_cPython.Datalists[i].Name))
                {
                    iSelect = i;
                    break;
                }
            }

            for (int i = 0; i < _cPython.Datalists[iSelect].Value; i++)
            {
                bool bCheck = false;
                // Linear search of the checked indexes for each row; example: Value 4 and Indexes
                // [1,3] give rows 0 to 3 with rows 1 and 3 checked.
                for (int j = 0; j < stList.Indexes.Length; j++)
                {
                    if (i == stList.Indexes[j])
                    {
                        bCheck = true;
                        break;
                    }
                }
                dgvIndex.Rows.Add();
                dgvIndex.Rows[i].Cells[(int)emDatalistCol.chk].Value = bCheck;
                dgvIndex.Rows[i].Cells[(int)emDatalistCol.datalist].Value = string.Format("{0}", i);
            }

            // Commits any pending cell edit before the handler is attached again.
            dgvIndex.CommitEdit(DataGridViewDataErrorContexts.Commit);

            dgvIndex.CellValueChanged += new DataGridViewCellEventHandler(this.dgvIndex_CellValueChanged);
        }

        /// <summary>
        /// True when no Output run is going or no helper exists; btnOutput_Click goes on only when
        /// it is true, btnCancel_Click only when it is false.
        /// </summary>
        private bool CheckProcess()
        {
            bool bRet = true;

            if (_cPython is not null)
            {
                if (OnPrc_EigerProcess)
                {
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Returns false when any of the three jobs runs and puts one line per running job into
        /// retErr; loading and closing use it to refuse while work is going on.
        /// </summary>
        private bool CheckPrcThread(ref string retErr)
        {
            bool bRet = true;

            retErr = "";
            string sMsg = "";
            if (_cPython is not null && _cPython.OnPrc_GetParameters)
            {
                bRet = false;
                sMsg = "- Get parameters\r\n";
            }
            if (OnPrc_EigerProcess)
            {
                bRet = false;
                if (sMsg.Length > 0) sMsg = sMsg + ",";
                sMsg = string.Format("{0}- Output data\r\n", sMsg);
            }
            if (OnPrc_GetTargetData)
            {
                bRet = false;
                if (sMsg.Length > 0) sMsg = sMsg + ",";
                sMsg = string.Format("{0}- Get target data\r\n", sMsg);
            }
            if (!bRet)
            {
                retErr = string.Format("Another process is currently underway.\r\n\r\n{0}", sMsg);
            }
            return bRet;
        }



        /// <summary>
        /// hdfファイルのチェック
        /// </summary>
        private bool CheckEntryHdfFile(string sFile, ref string retErr)
        {
            // Gives at most one error: an empty name, then a wrong extension, then a missing file,
            // each checked only when the one before passed.
            bool bRet = true;
            retErr = "";
            if (sFile.Length == 0)
            {
                bRet = false;
                retErr += "- Please entry the Hdf file.\r\n";
            }
            else
            {
                string sFileExt = clsCommonUtil.getFileExtension(sFile);
                // The extension must equal .h5 exactly.
                if (!sFileExt.Equals(".h5"))
                {
                    bRet = false;
                    retErr += "- This file is not Hdf file (.h5).\r\n";
                }
                else
                {
                    if (!clsCommonUtil.chkFileExists(sFile))
                    {
                        bRet = false;
                        retErr += "- This file is not exists.\r\n";
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// ターゲットデータ情報確認
        /// </summary>
        private bool CheckEntryTarget(ref string retErr)
        {
            // Passes when at least one data list is both checked and has at least one checked
            // index; a checked list with no indexes does not count.
            bool bRet = true;
            retErr = "";
            if (_TargetDatalist is null)
            {
                bRet = false;
                retErr += "- Hdf file is not loaded.\r\n";
            }
            else
            {
                bool bBreak = false;
                for (int i = 0; i < _TargetDatalist.Length; i++)
                {
                    if (_TargetDatalist[i] && _TargetDatalistIndex[i].Indexes.Length > 0)
                    {
                        bBreak = true;
                        break;
                    }
                }
                if (!bBreak)
                {
                    retErr += "- Please check the checkboxes for the datalist and index number to be output.\r\n";
                    bRet = false;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 出力情報確認
        /// </summary>
        private bool CheckEntryOutput(ref string retErr)
        {
            // Collects every problem instead of stopping at the first, so the message lists all
            // missing settings at once; any failure leaves the result false.
            bool bRet = true;
            retErr = "";

            string sErr = "";
            string sVal = "";

            if (_TargetDatalist is null)
            {
                bRet = false;
                retErr += "- Hdf file is not loaded.\r\n";
            }
            else
            {
                //ターゲット情報
                bRet = CheckEntryTarget(ref sErr);
                retErr += sErr;

                // At least one unit (individual, total or average) and one target (image or text)
                // must be chosen.
                if (!chkOutputIndiv.Checked
                    && !chkOutputTotal.Checked && !chkOutputAverage.Checked)
                {
                    retErr += "- Please set the output unit.\r\n";
                    bRet = false;
                }

                if (!chkOutputBinary.Checked && !chkOutputText.Checked)
                {
                    retErr += "- Please set the output target.\r\n";
                    bRet = false;
                }

                //バイナリ情報
                if (chkOutputBinary.Checked)
                {
                    // Each chosen target also needs a format and a folder that
                    // clsCommonUtil.checkEntryPath accepts.
                    if (!chkOutputTif.Checked && !chkOutputCbf.Checked)
                    {
                        retErr += "- Please set the output file format for binary data.\r\n";
                        bRet = false;
                    }

                    sVal = txtBinaryPath.Text.Trim();
                    if (sVal.Length == 0)
                    {
                        retErr += "- Please entry the output path for binary data.\r\n";
                        bRet = false;
                    }
                    else
                    {
                        sErr = "";
                        if (!clsCommonUtil.checkEntryPath(sVal, ref sErr))
                        {
                            retErr += string.Format("- The output path of the binary is invalid.\r\n", sErr);
                            bRet = false;
                        }
                    }
                }

                //テキスト情報
                if (chkOutputText.Checked)
                {
                    if (!chkOutputTxt.Checked && !chkOutputCsv.Checked)
                    {
                        retErr += "- Please set the output file format for text data.\r\n";
                        bRet = false;
                    }

                    sVal = txtTextPath.Text.Trim();
                    if (sVal.Length == 0)
                    {
                        retErr += "- Please entry the output path for text data.\r\n";
                        bRet = false;
                    }
                    else
                    {
                        sErr = "";
                        if (!clsCommonUtil.checkEntryPath(sVal, ref sErr))
                        {
                            retErr += string.Format("- The output path of the text is invalid.\r\n", sErr);
                            bRet = false;
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Clears every output, then reads each Key=value argument; unknown arguments are ignored
        /// and a repeated key keeps its last value. Numbers that do not parse become 0, so
        /// Parallel=abc falls back to the default worker count and Simple=abc or Debug=0 leave that
        /// mode off.
        /// </summary>
        private void GetArguments(string[] arrArgs, ref int retParentPid, ref string retProcess, ref string retMarshal,
            ref string retHdfFile, ref string retCurrent, ref string retWorkDir, ref int retParallelNum, ref bool retSimple, ref bool retDebug)
        {
            retHdfFile = "";
            retParentPid = 0;
            retProcess = "";
            retMarshal = "";
            retCurrent = "";
            retWorkDir = "";
            retParallelNum = 0;
            retSimple = false;
            retDebug = false;

            string sData = "";
            int i = 0;
            foreach (string sAry in arrArgs)
            {
                // The anchored pattern matches the key only at the start; Replace then removes the
                // key text to leave the value.
                if (Regex.IsMatch(sAry, "^Hdf="))
                {
                    sData = sAry.Replace("Hdf=", "");
                    retHdfFile = sData;
                }
                else if (Regex.IsMatch(sAry, "^Parent="))
                {
                    sData = sAry.Replace("Parent=", "");
                    i = 0;
                    int.TryParse(sData, out i);
                    retParentPid = i;
                }
                else if (Regex.IsMatch(sAry, "^Process="))
                {
                    sData = sAry.Replace("Process=", "");
                    retProcess = sData;
                }
                else if (Regex.IsMatch(sAry, "^Marshal="))
                {
                    sData = sAry.Replace("Marshal=", "");
                    retMarshal = sData;
                }
                else if (Regex.IsMatch(sAry, "^Current="))
                {
                    sData = sAry.Replace("Current=", "");
                    retCurrent = sData;
                }
                else if (Regex.IsMatch(sAry, "^WorkDir="))
                {
                    sData = sAry.Replace("WorkDir=", "");
                    retWorkDir = sData;
                }
                else if (Regex.IsMatch(sAry, "^Parallel="))
                {
                    sData = sAry.Replace("Parallel=", "");
                    i = 0;
                    int.TryParse(sData, out i);
                    retParallelNum = i;
                }
                else if (Regex.IsMatch(sAry, "^Simple="))
                {
                    sData = sAry.Replace("Simple=", "");
                    i = 0;
                    int.TryParse(sData, out i);
                    if (i > 0)
                    {
                        retSimple = true;
                    }
                }
                else if (Regex.IsMatch(sAry, "^Debug="))
                {
                    sData = sAry.Replace("Debug=", "");
                    i = 0;
                    int.TryParse(sData, out i);
                    if (i > 0)
                    {
                        retDebug = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the unit part of the confirmation text, joined with commas, for example Indiv,
        /// Average, Summary datalist; the summary item only appears with Total or Average, matching
        /// how SetOrderOutputInfo uses it.
        /// </summary>
        private string GetStrOutputUnit()
        {
            string sMsg = "";
            if (chkOutputIndiv.Checked)
            {
                sMsg += "Indiv";
            }
            if (chkOutputTotal.Checked)
            {
                if (sMsg.Length > 0) sMsg += ", ";
                sMsg += "Total";
            }
            if (chkOutputAverage.Checked)
            {
                if (sMsg.Length > 0) sMsg += ", ";
                sMsg += "Average";
            }
            if (chkOutputTotal.Checked || chkOutputAverage.Checked)
            {
                if (chkSumDatalist.Checked)
                {
                    if (sMsg.Length > 0) sMsg += ", ";
                    sMsg += "Summary datalist";
                }
            }

            return sMsg;
        }

        /// <summary>
        /// One line per entry that has checked indexes, in the form ---- name [indexes]; entries
        /// with none are left out.
        /// </summary>
        private string GetStrOutputObject(stDatalistInfo[] arrInfos)
        {
            string sMsg = "";
            for (int i = 0; i < arrInfos.Length; i++)
            {
                if (arrInfos[i].Indexes.Length > 0)
                {
                    if (i > 0) sMsg += "\r\n";
                    string sName = arrInfos[i].Datalist;
                    var strIndex = GetIndexStr(arrInfos[i].Indexes);
                    var strTmp = string.Format("---- {0} [{1}]", sName, strIndex);
                    sMsg += strTmp;
                }
            }

            return sMsg;
        }

        /// <summary>
        /// Sorts the array in place and compresses runs of consecutive numbers: [0,1,2,5,7,8]
        /// becomes 0-2_5_7-8. A run is opened with a dash and closed with the previous value at a
        /// gap or at the end. The array must not be empty; callers only pass entries whose Indexes
        /// length is above 0.
        /// </summary>
        private string GetIndexStr(int[] arrIndexes)
        {
            string strTmp = "";
            // Sorting changes the caller's array, which here is the Indexes array held in the
            // selection model.
            Array.Sort(arrIndexes);
            int p = -1;
            for (int j = 0; j < arrIndexes.Length; j++)
            {
                if (j == 0)
                {
                    strTmp = arrIndexes[0].ToString();
                }
                else
                {
                    // p holds the previous value, so a step of exactly one extends the open run.
                    if ((p + 1) == arrIndexes[j])
                    {
                        if (!strTmp.Substring(strTmp.Length - 1).Equals("-")) strTmp += "-";
                    }
                    else
                    {
                        // Trace for [0,1,2,5]: after 2 the text is 0-, so reaching 5 first writes
                        // 2 to close the run, giving 0-2, and then _5.
                        if (strTmp.Substring(strTmp.Length - 1).Equals("-"))
                            strTmp += arrIndexes[j - 1].ToString();
                        strTmp += "_" + arrIndexes[j].ToString();
                    }
                }
                p = arrIndexes[j];
            }
            // Closes a run that lasts to the end, so [3,4] turns 3- into 3-4.
            if (strTmp.Substring(strTmp.Length - 1).Equals("-"))
                strTmp += arrIndexes[arrIndexes.Length - 1].ToString();

            return strTmp;
        }

        private string GetTargetOrderConfirmMsg(stDatalistInfo[] arrInfo)
        {
            string sTemp = GetStrOutputObject(arrInfo);

            string sRet = string.Format("- Object:\r\n{0}", sTemp);

            return sRet;
        }

        /// <summary>
        /// Builds the text of the Output confirmation: file, objects, unit, order count, and the
        /// chosen formats and folders.
        /// </summary>
        private string GetOutputOrderConfirmMsg(int iNum)
        {
            string sRet = "";
            string sTemp = "";

            sTemp = GetStrOutputUnit();

            //出力オブジェクト
            var arrObject = SetOrderOutputObject();

            //Hdfファイル
            sRet += string.Format("- Hdf: {0}\r\n", _HdfFile);

            sTemp = GetTargetOrderConfirmMsg(arrObject);
            sRet += string.Format("{0}\r\n", sTemp);

            //出力単位
            sTemp = GetStrOutputUnit();
            sRet += string.Format("- Unit: {0}\r\n", sTemp);

            // iNum is the order count from SetOrderOutputInfo, so it counts averages as well as
            // single indexes.
            sRet += string.Format("- Total number of: {0}\r\n", iNum);

            //バイナリ出力
            if (chkOutputBinary.Checked)
            {
                sTemp = "";
                if (chkOutputTif.Checked) sTemp += "Tif";
                if (chkOutputCbf.Checked)
                {
                    if (sTemp.Length > 0) sTemp += ", ";
                    sTemp += "Cbf";
                }
                sRet += string.Format("- Output image: {0}\r\n", sTemp);
                sRet += string.Format("-- path: {0}\r\n", txtBinaryPath.Text.Trim());
            }

            //テキスト情報
            if (chkOutputText.Checked)
            {
                sTemp = "";
                if (chkOutputTxt.Checked) sTemp += "Txt";
                if (chkOutputCsv.Checked)
                {
                    if (sTemp.Length > 0) sTemp += ", ";
                    sTemp += "Csv";
                }
                sRet += string.Format("- Output text: {0}\r\n", sTemp);
                sRet += string.Format("-- path: {0}\r\n", txtTextPath.Text.Trim());
            }

            return sRet;
        }

        /// <summary>
        /// Returns the selection entries of the checked data lists in grid order; a checked list
        /// with no checked indexes is included and is skipped later by the text builders.
        /// </summary>
        private stDatalistInfo[] SetOrderOutputObject()
        {
            List<stDatalistInfo> lstObject = new List<stDatalistInfo>();
            bool bOutputIndiv = chkOutputIndiv.Checked;
            bool bOutputTotal = chkOutputTotal.Checked;
            bool bOutputAverage = chkOutputAverage.Checked;
            bool bSumDataList = chkSumDatalist.Checked;


            for (int i = 0; i < _TargetDatalist.Length; i++)
            {
                if (_TargetDatalist[i])
                {
                    // The entry is a value copy, but its Indexes array is still the one held in
                    // _TargetDatalistIndex.
                    lstObject.Add(_TargetDatalistIndex[i]);
                }
            }

            return lstObject.ToArray();
        }

        /// <summary>
        /// 出力順序情報をセットする
        /// </summary>
        /// <param name="retNum">総数</param>
        private clsOutputOrder[] SetOrderOutputInfo(ref int retNum)
        {
            // Builds the order list for an Output run and returns its length in retNum.
            // Single-index orders are appended; per-list and combined average or total orders are
            // inserted at the front, so they come first. Example: lists A [0,1] and B [3],
            // Individual, Average and Summarize on: A adds singles 0 and 1 and a per-list average
            // (id 2) at the front; B adds single 3 but no per-list average, having one index; the
            // combined A+B average (id 4) goes to the front last, giving ids 4, 2, 0, 1, 3 and
            // retNum 5.
            List<clsOutputOrder> lstOrder = new List<clsOutputOrder>();
            clsOutputOrder stOrder = null;

            //Sum処理用
            List<stDatalistInfo> lstDatalistInfo = new List<stDatalistInfo>();

            retNum = 0;

            //出力順序確認
            bool bMasked = false;
            // The mask flag of every order follows the file's PixelMaskApplied value.
            if (_cPython.PixelMaskApplied > 0) bMasked = true;
            bool bOutputIndiv = chkOutputIndiv.Checked;
            bool bOutputTotal = chkOutputTotal.Checked;
            bool bOutputAverage = chkOutputAverage.Checked;
            bool bSumDataList = chkSumDatalist.Checked;
            if ((bOutputTotal || bOutputAverage) && chkSumDatalist.Checked)
            {
                bSumDataList = true;
            }


            int i, j = 0;


            // Number of checked lists; per-list summaries are only built when more than one list
            // is checked and that list has more than one index.
            int iTargetChkNum = 0;
            for (i = 0; i < _TargetDatalist.Length; i++)
            {
                if (_TargetDatalist[i])
                {
                    iTargetChkNum++;
                }
            }


            int iOrderId = 0;
            for (i = 0; i < _TargetDatalist.Length; i++)
            {
                if (_TargetDatalist[i] && _TargetDatalistIndex[i].Indexes.Length > 0)
                {
                    if (bOutputIndiv)
                    {
                        for (j = 0; j < _TargetDatalistIndex[i].Indexes.Length; j++)
                        {
                            // Each single-index order wraps one index in the chain of list entry,
                            // file entry, main order and output order, all sharing the same id.
                            stDatalistInfo stInfo =
                                new stDatalistInfo(iOrderId, _TargetDatalistIndex[i].DatalistIndex, _TargetDatalistIndex[i].Datalist,
                                new int[] { _TargetDatalistIndex[i].Indexes[j] });
                            stEigerFileInfo stFile = new stEigerFileInfo(iOrderId, _HdfFile, new stDatalistInfo[] { stInfo });
                            stMainOrder stMainOrder = new stMainOrder(iOrderId, new stEigerFileInfo[] { stFile });

                            // The third argument carries bOutputAverage: false for single and
                            // total orders, true for average orders.
                            stOrder = new clsOutputOrder(iOrderId, bMasked, false, false, new stMainOrder[] { stMainOrder });
                            lstOrder.Add(stOrder);

                            iOrderId++;
                        }
                    }
                    if (bOutputTotal || bOutputAverage)
                    {
                        // Every checked list with indexes joins the combined order built after the
                        // loop.
                        lstDatalistInfo.Add(_TargetDatalistIndex[i]);

                        //データ合計のみ
                        if (bSumDataList && iTargetChkNum > 1 && (_TargetDatalistIndex[i].Indexes.Length > 1))
                        {
                            stEigerFileInfo stFile = new stEigerFileInfo(iOrderId, _HdfFile, new stDatalistInfo[] { _TargetDatalistIndex[i] });
                            stMainOrder stMainOrder = new stMainOrder(iOrderId, new stEigerFileInfo[] { stFile });
                            if (bOutputTotal)
                            {
                                stOrder = new clsOutputOrder(iOrderId, bMasked, false, false, new stMainOrder[] { stMainOrder });
                                lstOrder.Insert(0, stOrder);
                                iOrderId++;
                            }
                            if (bOutputAverage)
                            {
                                stOrder = new clsOutputOrder(iOrderId, bMasked, bOutputAverage, false, new stMainOrder[] { stMainOrder });
                                lstOrder.Insert(0, stOrder);
                                iOrderId++;
                            }
                        }
                    }
                }
            }
            if (lstDatalistInfo.Count > 0)
            {
                //複数Datalist指定はまとめる
                stEigerFileInfo stFile = new stEigerFileInfo(iOrderId, _HdfFile, lstDatalistInfo.ToArray());
                // All lists with checked indexes go into one file entry, so their indexes are
                // taken together in one order.
                stMainOrder stMainOrder = new stMainOrder(iOrderId, new stEigerFileInfo[] { stFile });
                if (bOutputTotal)
                {
                    stOrder = new clsOutputOrder(iOrderId, bMasked, false, false, new stMainOrder[] { stMainOrder });
                    lstOrder.Insert(0, stOrder);
                    iOrderId++;
                }
                if (bOutputAverage)
                {
                    // iOrderId is not advanced after this last order, as nothing follows it.
                    stOrder = new clsOutputOrder(iOrderId, bMasked, bOutputAverage, false, new stMainOrder[] { stMainOrder });
                    lstOrder.Insert(0, stOrder);
                }
            }

            retNum = lstOrder.Count;

            return lstOrder.ToArray();
        }

        /// <summary>
        /// bin値出力（Datasetのindex単位出力用）
        /// </summary>
        /// <param name="sTagName">temp名用</param>
        /// <param name="arrData"></param>
        /// <returns></returns>
        private bool OutputTempImageData(string sHdfFile, string sTagName
            , stDatalistInfo[] arrInfo, double[][] arrData, string sOutputFile)
        {
            // Writes one image file from arrData: every detector parameter the helper read from
            // the file, the order built from arrInfo, the data and the creator string go into a
            // clsHdfImage, and clsHdfImageFunc writes it to sOutputFile and returns whether that
            // worked. arrInfo must hold at least one entry, as its first Id becomes the order id.
            stEigerFileInfo stFile = new stEigerFileInfo(arrInfo[0].Id, sHdfFile, arrInfo);
            stMainOrder stMainOrder = new stMainOrder(arrInfo[0].Id, new stEigerFileInfo[] { stFile });

            clsHdfImage cImg = null;
            clsHdfImageFunc cFunc = null;

            bool bRet = false;

            cImg =
                new clsHdfImage(
                sTagName,
                _cPython.IncidentWavelength,
                _cPython.BeamCenterX,
                _cPython.BeamCenterY,
                _cPython.BitDepthImage,
                _cPython.BitDepthReadout,
                _cPython.CountTime,
                _cPython.Description,
                _cPython.AutoSummation,
                _cPython.Compression,
                _cPython.CountrateCorrectionCountCutoff,
                _cPython.DataCollectionDate,
                _cPython.EigerFwVersion,
                _cPython.FrameCountTime,
                _cPython.FramePeriod,
                _cPython.NImages,
                _cPython.NTrigger,
                _cPython.NumberOfExcludedPixels,
                _cPython.PhotonEnergy,
                _cPython.SoftwareVersion,
                _cPython.TriggerMode,
                _cPython.XPixelsInDetector,    //size x
                _cPython.YPixelsInDetector,
                _cPython.DetectorDistance,
                _cPython.DetectorNumber,
                _cPython.DetectorReadoutTime,
                _cPython.FrameTime,
                _cPython.PixelMaskApplied,
                _cPython.SensorMaterial,
                _cPython.SensorThickness,
                _cPython.ThresholdEnergy,
                _cPython.XPixelSize,      //estimate
                _cPython.YPixelSize,      //estimate
                stMainOrder,
                arrData,
                string.Format("{0} {1}", STR_APP_NAME, STR_APP_VERSION)
            );

            cFunc = new clsHdfImageFunc(1, _Debug);
            bRet = cFunc.OutputImageData(cImg, sOutputFile);

            cFunc = null;
            cImg = null;

            return bRet;
        }

        /// <summary>
        /// Rebuilds EigerData for the current file from the helper's parameters, the selection
        /// entries and the image data; data lists whose Value is 0 are left out of the name list.
        /// </summary>
        private void SetEigerParameters(stDatalistInfo[] arrTargetDatalistInfo, double[][] arrDatas)
        {
            EigerData = new clsEigerHdf(_HdfFile);

            List<string> lstDatalists = new List<string>();
            for (int i = 0; i < _cPython.Datalists.Length; i++)
            {
                if (_cPython.Datalists[i].Value > 0)
                {
                    lstDatalists.Add(_cPython.Datalists[i].Name);
                }
            }
            // The mask goes in as a bool here, while the image writer above receives
            // PixelMaskApplied as read.
            bool bMasked = false;
            if (_cPython.PixelMaskApplied > 0) bMasked = true;
            EigerData.SetParameter(4, //countrateversion
                lstDatalists.ToArray(),
                _cPython.IncidentWavelength,
                _cPython.BeamCenterX,
                _cPython.BeamCenterY,
                _cPython.BitDepthImage,
                _cPython.BitDepthReadout,
                _cPython.CountTime,
                _cPython.Description,
                _cPython.AutoSummation,
                _cPython.Compression,
                _cPython.CountrateCorrectionCountCutoff,
                _cPython.DataCollectionDate,
                _cPython.EigerFwVersion,
                _cPython.FrameCountTime,
                _cPython.FramePeriod,
                _cPython.NImages,
                _cPython.NTrigger,
                _cPython.NumberOfExcludedPixels,
                _cPython.PhotonEnergy,
                _cPython.SoftwareVersion,
                _cPython.TriggerMode,
                _cPython.XPixelsInDetector,    //size x
                _cPython.YPixelsInDetector,
                _cPython.DetectorDistance,
                _cPython.DetectorNumber,
                _cPython.DetectorReadoutTime,
                _cPython.FrameTime,
                bMasked,
                _cPython.SensorMaterial,
                _cPython.SensorThickness,
                _cPython.ThresholdEnergy,
                _cPython.XPixelSize,      //estimate
                _cPython.YPixelSize      //estimate
                            );

            EigerData.SetDataInfos(arrTargetDatalistInfo);
            EigerData.SetData(arrDatas);
        }

        /// <summary>
        /// Joins name(indexes) for each entry with indexes and no separator, e.g. A(0-3)B(5) for
        /// lists A and B; DoPrc_GetTargetData builds the temporary image's tag from it.
        /// </summary>
        private string GetTagName(stDatalistInfo[] arrInfos)
        {
            string sTag = "";
            for (int i = 0; i < arrInfos.Length; i++)
            {
                if (arrInfos[i].Indexes.Length > 0)
                {
                    string sName = arrInfos[i].Datalist;
                    var strIndex = GetIndexStr(arrInfos[i].Indexes);
                    var strTmp = string.Format("{0}({1})", sName, strIndex);
                    sTag += strTmp;
                }
            }

            return sTag;
        }

        /// <summary>
        /// Like GetTagName but uses the 1-based list number set in dgvDatalist_SetAll, e.g.
        /// 1(0-3)2(5).
        /// </summary>
        private string GetTagHeader(stDatalistInfo[] arrInfos)
        {
            string sTagHead = "";
            for (int i = 0; i < arrInfos.Length; i++)
            {
                if (arrInfos[i].Indexes.Length > 0)
                {
                    string sName = string.Format("{0}", arrInfos[i].DatalistIndex);
                    var strIndex = GetIndexStr(arrInfos[i].Indexes);
                    var strTmp = string.Format("{0}({1})", sName, strIndex);
                    sTagHead += strTmp;
                }
            }

            return sTagHead;
        }

        /// <summary>
        /// Runs on the UI thread; Invoke makes a worker wait until it is done. In Simple mode it
        /// opens the client channel to the parent with the process name and marshal key and sends
        /// command 0 with the temporary image path; only a successful send closes the form with OK,
        /// and a failure leaves it open with the error in the status bar. Outside Simple mode it
        /// closes with OK straight away.
        /// </summary>
        public void SendEigerDataParent()
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_SendEigerDataParent(SendEigerDataParent));
                return;
            }

            bool bRet = true;
            string sErr = "";
            //単純表示する場合
            if (_Simple)
            {
                string sMsg = "Sending data to NorleTor...";
                SetStatus(sMsg, 0, false);
                bRet = false;
                // _Remote is created by btnSet_Click; without it the send is reported as a client
                // module error.
                if (_Remote != null)
                {
                    if (_Remote.CheckServerExe()
                            && _Remote.StartClientChannel(_Process, _MarshalKey))
                    {
                        bRet = _Remote.SendDataCommand(0, new string[] { _HdfTempImageFile });
                    }
                    if (bRet)
                    {
                        sMsg = sMsg + "Done.";
                    }
                    else
                    {
                        sErr = _Remote.ErrMsg.Replace("\r\n", "");
                        sMsg = sMsg + string.Format("Error[{0}].", sErr);
                    }
                }
                else
                {
                    sErr = "Client module error.";
                    sMsg = sMsg + string.Format("Error[{0}].", sErr);
                }

                // Dropped after one attempt so the next Set starts with a fresh client.
                _Remote = null;

                SetStatus(sMsg, 0, false);
            }

            if (bRet)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// ポスト処理
        /// </summary>
        private void PostProcessing()
        {
            //終了文言定義
            string sMsgEnd = "";
            // Ends a start-process run: builds the final status from _StatusMsg and the result,
            // adds the time in debug mode, clears the run flags, and closes the form with Cancel
            // when a close was asked for meanwhile.
            string sMsgTime = "";

            sMsgEnd = _StatusMsg;
            if (_ResultStatus.Equals(emResultState.Success))
            {
                sMsgEnd += "Done.";
            }
            else if (_ResultStatus.Equals(emResultState.Interruption))
            {
                sMsgEnd += "Interruption.";
            }
            else if (_ResultStatus.Equals(emResultState.Error))
            {
                sMsgEnd += "Error.";
            }


            if (_swTotal is not null)
            {
                _swTotal.Stop();
                sMsgTime = string.Format(" [Time: {0:0.000} s]", _swTotal.ElapsedMilliseconds / 1000.0);
            }

            if (_Debug) sMsgEnd += sMsgTime;

            SetStatus(sMsgEnd, 0, false);

            OnPrc_StartProcess = false;
            StartProcessThread = null;

            if (OnClose)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
        }

        #endregion

        #region "Common Process"

        /// <summary>
        /// データ内容の初期化
        /// </summary>
        private void InitDataInfo()
        {
            // Clears both grids and the detector labels before a new load. The selection handler
            // is detached while the data list grid is cleared, so emptying it does not try to
            // refill the index grid.
            clsGuiUtil.BeginUpdate(this.grpData);
            this.dgvDatalist.SelectionChanged -= new System.EventHandler(this.dgvDatalist_SelectionChanged);
            clsGuiUtil.dgv_Clear(dgvDatalist);
            this.dgvDatalist.SelectionChanged += new System.EventHandler(this.dgvDatalist_SelectionChanged);
            lblNum_SetText(lblDatalistNum, dgvDatalist, 0, false);
            clsGuiUtil.dgv_Clear(dgvIndex);
            lblNum_SetText(lblIndexNum, dgvIndex, 0, false);
            SetDataInfo(null);
            clsGuiUtil.EndUpdate(this.grpData);
        }

        /// <summary>
        /// Shows detector size, pixel size and bit depth from the helper, or the placeholder for
        /// each when passed null.
        /// </summary>
        private void SetDataInfo(clsEigerHdfPythonFunc cPython)
        {
            string strSize = STR_DEF;
            string strPixelSize = STR_DEF;
            string strBitDepth = STR_DEF;
            if (cPython is not null)
            {
                strSize = string.Format("{0} x {1}", cPython.XPixelsInDetector, cPython.YPixelsInDetector);
                strPixelSize = string.Format("{0} x {1}", cPython.XPixelSize, cPython.YPixelSize);
                strBitDepth = string.Format("{0} bit depth", cPython.BitDepthImage);
            }
            lblDetectorSize.Text = strSize;
            lblPixelSize.Text = strPixelSize;
            lblBitDepthImage.Text = strBitDepth;
        }

        /// <summary>
        /// Fills the data list grid from the helper's lists on the UI thread. If a close was asked
        /// for meanwhile, it records an interruption and lets PostProcessing close the form
        /// instead.
        /// </summary>
        public void SetControlParameters(stDatalist[] arrDatalists)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_SetControlParameters(SetControlParameters), new object[] { arrDatalists });
                return;
            }

            //==============================================
            //エラー時の処理
            if (OnClose)
            {
                _ResultStatus = emResultState.Interruption;
                PostProcessing(); return;
            }

            dgvDatalist_SetAll(arrDatalists);

            //==============================================
            //成功時の終了処理
            _ResultStatus = emResultState.Success;

            SetDataInfo(_cPython);

            // Selecting the first row fires the selection handler, which fills the index grid for
            // the first data list. This needs at least one data list to exist.
            dgvDatalist.Rows[0].Selected = true;
        }

        /// <summary>
        /// Sets the status text and restarts the progress display at 0 of iMax, e.g. [0/12];
        /// Refresh repaints at once, as the caller may keep the UI thread busy afterwards.
        /// </summary>
        public void SetStatus(string sStatus, int iMax, bool bProgressVisible)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_SetStatus(SetStatus), new object[] { sStatus, iMax, bProgressVisible });
                return;
            }

            tsStatus.Text = sStatus;

            string sCount = string.Format("[0/{0}]", iMax);
            tsProgressCount.Text = sCount;
            tsProgressCount.Alignment = ToolStripItemAlignment.Right;
            tsProgressCount.Visible = bProgressVisible;

            // Any later UpdateStatus value must stay within this maximum, which the progress bar
            // enforces by throwing.
            tsProgress.Maximum = iMax;
            tsProgress.Value = 0;
            tsProgress.Visible = bProgressVisible;
            this.Refresh();
        }

        /// <summary>
        /// Moves the progress bar to iValue and shows [iValue/max], keeping the maximum from the
        /// last SetStatus.
        /// </summary>
        public void UpdateStatus(string sStatus, int iValue, bool bProgressVisible)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_SetStatus(UpdateStatus), new object[] { sStatus, iValue, bProgressVisible });
                return;
            }

            tsStatus.Text = sStatus;

            string sCount = string.Format("[{0}/{1}]", iValue, tsProgress.Maximum);
            tsProgressCount.Text = sCount;
            tsProgressCount.Alignment = ToolStripItemAlignment.Right;
            tsProgressCount.Visible = bProgressVisible;

            tsProgress.Value = iValue;
            tsProgress.Visible = bProgressVisible;
            this.Refresh();
        }
        #endregion

        #region "Event Process"
        /// <summary>
        /// An Hdf= argument loads the file once the window is visible; in Simple mode btnLoad_Click
        /// then skips validation and confirmation.
        /// </summary>
        private void fmMain_Shown(object sender, EventArgs e)
        {
            if (_HdfFile.Length > 0)
            {
                txtHdfFile.Text = _HdfFile;

                btnLoad_Click(null, null);
            }
        }

        /// <summary>
        /// While any job runs the close is refused and both flags are raised: OnCancel is forwarded
        /// to a running Output job by the timer handler, and SetControlParameters and
        /// PostProcessing close the form when they see OnClose.
        /// </summary>
        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            string retErr = "";

            if (!CheckPrcThread(ref retErr))
            {
                OnCancel = true;
                OnClose = true;
                e.Cancel = true;
                return;
            }

            if (clsCommonUtil.showMsg("Do you want to exit the application?", (int)MessageBoxButtons.YesNo)
                .Equals(DialogResult.Yes))
            {
                string sErr = "";
                // In Simple mode the work folder, which holds the temporary image sent to the
                // parent, is left in place.
                if (!_Simple)
                {
                    bool bDelete = false;
                    if (clsCommonUtil.chkDirExists(_WorkPath))
                    {
                        bDelete = true;
                        // In debug mode the user decides whether the work folder is deleted.
                        if (_Debug)
                        {
                            bDelete = false;
                            if (clsCommonUtil.showMsg("Do you want to delete the working folder?", (int)MessageBoxButtons.YesNo)
                                .Equals(DialogResult.Yes))
                            {
                                bDelete = true;
                            }
                        }
                    }
                    if (bDelete)
                    {
                        sErr = "";
                        if (!clsCommonUtil.deleteDirectory(_WorkPath, true, ref sErr))
                        {
                            clsCommonUtil.showMsg(sErr, 0);
                        }
                    }
                }

                //Env["PYTHONNET_PYDLL"]を元に戻す
                if (_sBeforeEnvironmentalVariables.Length > 0)
                {
                    // Restores the value found at start-up; when there was none the variable is
                    // removed.
                    Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, _sBeforeEnvironmentalVariables);
                }
                else
                {
                    Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, null);
                }
                string sBeforeEnvironmentalVariables =
                    Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);


                //Env[PATH]を元に戻す
                if (_sBeforePath.Length > 0)
                {
                    Environment.SetEnvironmentVariable(STR_ENV_PATH, _sBeforePath);
                }
                else
                {
                    Environment.SetEnvironmentVariable(STR_ENV_PATH, null);
                }
                sBeforeEnvironmentalVariables =
                    Environment.GetEnvironmentVariable(STR_ENV_PATH);

                // The engine is shut down only after the user confirmed; a refused close leaves it
                // running.
                PythonEngine.Shutdown();
            }
            else
            {
                //キャンセル
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The helper is disposed only after a close has completed, including one started by
        /// SendEigerDataParent.
        /// </summary>
        private void fmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_cPython is not null)
            {
                _cPython.Dispose();
                _cPython = null;
            }
        }

        /// <summary>
        /// Enables the container that belongs to the clicked checkbox: chkOutput the output group,
        /// chkOutputBinary the image panel, chkOutputText the text panel; other names change
        /// nothing.
        /// </summary>
        private void chkControlEnable_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;

            Control ctrl = null;

            //グループの設定
            if (chk.Name.Equals("chkOutput"))
            {
                ctrl = grpOutput;
            }
            else if (chk.Name.Equals("chkOutputBinary"))
            {
                ctrl = pnlBinary;
            }
            else if (chk.Name.Equals("chkOutputText"))
            {
                ctrl = pnlText;
            }

            if (ctrl is not null)
            {
                ctrl.Enabled = chk.Checked;
            }
        }

        /// <summary>
        /// Checks or unchecks every row of one grid and updates the selection model in one step.
        /// The grid's change handler is detached during the loop, because it would otherwise
        /// rebuild the model once per row.
        /// </summary>
        private void chkAllCheck_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            DataGridView dgv = null;

            bool bChecked = chk.Checked;
            int iCol = -1;

            if (chk.Name.Equals("chkDatalistAllCheck"))
            {
                dgv = dgvDatalist;
                iCol = (int)emDatalistCol.chk;
                this.dgvDatalist.CellValueChanged -= new DataGridViewCellEventHandler(this.dgvDatalist_CellValueChanged);
            }
            else if (chk.Name.Equals("chkIndexAllCheck"))
            {
                dgv = dgvIndex;
                iCol = (int)emIndexCol.chk;
                this.dgvIndex.CellValueChanged -= new DataGridViewCellEventHandler(this.dgvIndex_CellValueChanged);
            }

            if (dgv is not null)
            {
                for (int i = 0; i < dgv.Rows.Count; i++)
                {
                    dgv.Rows[i].Cells[iCol].Value = bChecked;
                }
            }

            //チェックボックスによるDatalist値変更イベント
            if (chk.Name.Equals("chkDatalistAllCheck"))
            {
                // _TargetDatalist is null until a file is loaded; after that every list takes the
                // new state.
                if (_TargetDatalist is not null)
                {
                    for (int i = 0; i < _TargetDatalist.Length; i++)
                    {
                        _TargetDatalist[i] = bChecked;
                    }
                }
                this.dgvDatalist.CellValueChanged += new DataGridViewCellEventHandler(this.dgvDatalist_CellValueChanged);
            }
            else if (chk.Name.Equals("chkIndexAllCheck"))
            {
                List<int> lstTarget = new List<int>();
                // With a selected list, checking all gives indexes 0 to Value-1 and unchecking
                // gives an empty array; with no selection only the grid rows change.
                if (_DatalistSelect >= 0)
                {
                    if (bChecked)
                    {
                        for (int i = 0; i < _cPython.Datalists[_DatalistSelect].Value; i++)
                        {
                            lstTarget.Add(i);
                        }
                    }
                    _TargetDatalistIndex[_DatalistSelect].Indexes = new int[lstTarget.Count];
                    Array.Copy(lstTarget.ToArray(), _TargetDatalistIndex[_DatalistSelect].Indexes, lstTarget.Count);
                }

                this.dgvIndex.CellValueChanged += new DataGridViewCellEventHandler(this.dgvIndex_CellValueChanged);

                // Updates the Entry column of the selected list to the new count.
                if (_DatalistSelect >= 0)
                {
                    dgvDatalist_Set(_TargetDatalistIndex[_DatalistSelect]);
                }
            }

        }

        #endregion

        #region "Datacorrectioninfo event"

        /// <summary>
        /// datacorrectioninfo表示用のcountを設定
        /// </summary>
        public static void lblNum_SetText(Label lbl, Control ctrlLeftEnd, int iNum, bool bDef)
        {
            // Writes either the placeholder or a count such as 0 item, 1 item or 5 items, then
            // right-aligns the label with the right edge of ctrlLeftEnd; the width is read after
            // the text change, so an auto-sized label is placed by its new width.
            string strDef = STR_DEF;
            int iLeft = ctrlLeftEnd.Left + ctrlLeftEnd.Width;

            if (!bDef)
            {
                strDef = string.Format("{0}", iNum);
                if (iNum < 2)
                {
                    strDef += " item";
                }
                else
                {
                    strDef += " items";
                }
            }
            lbl.Text = strDef;
            lbl.Left = iLeft - lbl.Width;
        }

        /// <summary>
        /// datacorrectioninfo リストビューのセット
        /// </summary>
        /// <param name="arrDatalists"></param>
        public void dgvDatalist_SetAll(stDatalist[] arrDatalists)
        {
            // Rebuilds both selection arrays and the data list grid from arrDatalists: every list
            // starts checked with all of its indexes, so a list with Value 3 gets Indexes [0,1,2]
            // and Entry 3. From here on row i, _TargetDatalist[i] and _TargetDatalistIndex[i]
            // describe the same list.
            clsGuiUtil.BeginUpdate(dgvDatalist);
            this.dgvDatalist.SelectionChanged -= new System.EventHandler(this.dgvDatalist_SelectionChanged);
            clsGuiUtil.dgv_Clear(dgvDatalist);

            if (arrDatalists is not null)
            {
                _TargetDatalist = new bool[arrDatalists.Length];
                _TargetDatalistIndex = new stDatalistInfo[arrDatalists.Length];
                for (int i = 0; i < arrDatalists.Length; i++)
                {
                    _TargetDatalist[i] = true;
                    // The list number is 1-based, unlike the row index; GetTagHeader prints it.
                    _TargetDatalistIndex[i].DatalistIndex = i + 1;
                    _TargetDatalistIndex[i].Datalist = arrDatalists[i].Name;

                    //全indexを選択するので、暫定的にindexを作る
                    _TargetDatalistIndex[i].Indexes = new int[arrDatalists[i].Value];
                    for (int j = 0; j < arrDatalists[i].Value; j++)
                    {
                        _TargetDatalistIndex[i].Indexes[j] = j;
                    }

                    dgvDatalist.Rows.Add();
                    dgvDatalist.Rows[i].Cells[(int)emDatalistCol.chk].Value = true;
                    dgvDatalist.Rows[i].Cells[(int)emDatalistCol.datalist].Value = arrDatalists[i].Name;
                    dgvDatalist.Rows[i].Cells[(int)emDatalistCol.entry].Value = _TargetDatalistIndex[i].Indexes.Length.ToString();
                }
            }

            // No row is left selected, so the index grid stays empty until a row is selected;
            // SetControlParameters then selects the first row.
            clsGuiUtil.dgv_ClearSelection(dgvDatalist);

            clsGuiUtil.EndUpdate(dgvDatalist);
            this.dgvDatalist.SelectionChanged += new System.EventHandler(this.dgvDatalist_SelectionChanged);

            chkDatalistAllCheck.Checked = false;
            lblNum_SetText(lblDatalistNum, dgvDatalist, dgvDatalist.Rows.Count, false);
            // No list is selected yet, so index checks have no target until the selection handler
            // sets this.
            _DatalistSelect = -1;
        }

        /// <summary>
        /// Finds the row whose name matches and writes the entry's checked-index count into its
        /// Entry column, with the selection handler detached around the write. A name that matches
        /// no row changes nothing.
        /// </summary>
        private void dgvDatalist_Set(stDatalistInfo stDatalist)
        {
            int iSelect = -1;
            for (int i = 0; i < _TargetDatalistIndex.Length; i++)
            {
                if (stDatalist.Datalist.Equals(_TargetDatalistIndex[i].Datalist))
                {
                    iSelect = i;
                    break;
                }
            }

            if (iSelect >= 0)
            {
                this.dgvDatalist.SelectionChanged -= new System.EventHandler(this.dgvDatalist_SelectionChanged);
                clsGuiUtil.BeginUpdate(dgvDatalist);

                dgvDatalist.Rows[iSelect].Cells[(int)emDatalistCol.entry].Value = stDatalist.Indexes.Length.ToString();

                clsGuiUtil.EndUpdate(dgvDatalist);
                this.dgvDatalist.SelectionChanged += new System.EventHandler(this.dgvDatalist_SelectionChanged);
                this.Refresh();
            }
        }

        /// <summary>
        /// datacorrectioninfo 選択イベント
        /// →Index情報を選択Detalist情報でセットする
        /// </summary>
        private void dgvDatalist_SelectionChanged(object sender, EventArgs e)
        {
            // Ignored until the helper exists and a row is selected, and for rows past the
            // helper's list count.
            if (_cPython is null)
                return;

            //選択行のdatafile情報
            if (dgvDatalist.SelectedRows.Count == 0) return;
            int iSelect = dgvDatalist.SelectedRows[0].Index;

            //選択したdatafileの情報が無い場合
            if (_cPython.Datalists.Length <= iSelect)
                return;

            // Makes the selected row the target of index checks and refills the index grid from
            // its stored selection, so checks made earlier for that list reappear.
            clsGuiUtil.BeginUpdate(dgvIndex);
            _DatalistSelect = iSelect;
            dgvIndex_SetAll(_TargetDatalistIndex[_DatalistSelect]);
            clsGuiUtil.EndUpdate(dgvIndex);

            // The label shows the list's total index count, not the checked count.
            lblNum_SetText(lblIndexNum, dgvIndex, _cPython.Datalists[iSelect].Value, false);

        }

        #endregion

        #region "Datacorrectioninfo event"
        private void dgvDatalist_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            //note       
            //DataGridView.CellValueChanged イベントは、datalistからのみ変更する場合のみ使用する

            if (e.ColumnIndex.Equals((int)emDatalistCol.chk))
            {
                // Any change in the check column re-reads every row, so _TargetDatalist matches
                // the grid after the event.
                for (int i = 0; i < dgvDatalist.Rows.Count; i++)
                {
                    _TargetDatalist[i] = (bool)dgvDatalist.Rows[i].Cells[(int)emDatalistCol.chk].Value;
                }
            }
        }

        /// <summary>
        /// The grid raises this once the check is committed, so the loop reads the new state of
        /// the cell just clicked and not the old one.
        /// </summary>
        private void dgvIndex_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            //note       
            //DataGridView.CellValueChanged イベントは、datalistからのみ変更する場合のみ使用する

            if (e.ColumnIndex.Equals((int)emIndexCol.chk))
            {
                // Rebuilds the checked indexes of the selected list from the whole grid, replaces
                // its array with a fresh copy and updates that list's Entry column.
                // _DatalistSelect is a valid row here, as the index grid only gets rows after a
                // selection sets it.
                List<int> lstTarget = new List<int>();

                for (int i = 0; i < dgvIndex.Rows.Count; i++)
                {
                    if ((bool)dgvIndex.Rows[i].Cells[(int)emIndexCol.chk].Value)
                    {
                        lstTarget.Add(i);
                    }
                }

                _TargetDatalistIndex[_DatalistSelect].Indexes = new int[lstTarget.Count];
                Array.Copy(lstTarget.ToArray(), _TargetDatalistIndex[_DatalistSelect].Indexes, lstTarget.Count);

                dgvDatalist_Set(_TargetDatalistIndex[_DatalistSelect]);
            }

            // Runs for a change in any column and shows the total row count.
            lblNum_SetText(lblIndexNum, dgvIndex, dgvIndex.Rows.Count, false);

        }

        #endregion

        #region "Path event process"
        /// <summary>
        /// Only the HDF text box filters by extension; other boxes would accept any single dropped
        /// file.
        /// </summary>
        private void txtFile_DragDrop(object sender, DragEventArgs e)
        {
            TextBox txt = (TextBox)sender;

            string sExt = "";
            if (txt.Name == "txtHdfFile")
            {
                sExt = ".h5";
            }
            string[] sFileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            txtFile_DragDrop(txt, sFileName, sExt);
        }

        /// <summary>
        /// フォームサイズ変更に対応したテキストボックス＆ラベルコントロールのD&Dイベント処理
        /// </summary>
        /// <param name="txt">D & D で対象としたテキストボックス</param>
        /// <param name="sFileName">D & D で取り込んだファイル名</param>
        /// <returns></returns>
        private void txtFile_DragDrop(TextBox txt, String[] sFileName, string sExt)
        {

            // Exactly one dropped item is taken; several at once are ignored, though the box still
            // gets focus.
            if (sFileName.Length == 1)
            {
                bool bRet = true;
                if (sExt.Length > 0)
                {
                    bRet = false;
                    if (clsCommonUtil.checkFileExtension(sFileName[0], sExt))
                    {
                        bRet = true;
                    }
                }
                if (bRet)
                {
                    //バックグラウンド処理時、Invoke(メソッド発行元が別スレッド)対策
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(delegate () { txt.Text = sFileName[0].Trim(); }));
                    }
                    else
                    {
                        txt.Text = sFileName[0].Trim();
                    }
                }
            }

            txt.Focus();
        }

        private void txtDir_DragDrop(object sender, DragEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            String[] sFileDir = (String[])e.Data.GetData(DataFormats.FileDrop, false);

            txtDir_DragDrop(txt, sFileDir);
        }

        /// <summary>
        /// フォームサイズ変更に対応したテキストボックス＆ラベルコントロールのD&Dイベント処理
        /// </summary>
        /// <param name="txt">D & D で対象としたテキストボックス</param>
        /// <param name="sFileDir">D & D で取り込んだフォルダ名</param>
        /// <returns></returns>
        private void txtDir_DragDrop(TextBox txt, String[] sFileDir)
        {
            // Takes a single dropped item only when checkEntryPath accepts it, and stores it with
            // a trailing separator.
            if (sFileDir.Length == 1)
            {
                string sTemp = "";
                if (clsCommonUtil.checkEntryPath(sFileDir[0], ref sTemp))
                {
                    string sPath = sFileDir[0].Trim().chkPathEnd();
                    //バックグラウンド処理時、Invoke(メソッド発行元が別スレッド)対策
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvoker(delegate () { txt.Text = sPath; }));
                    }
                    else
                    {
                        txt.Text = sPath;
                    }

                }
            }
        }

        /// <summary>
        /// Maps the browse button to its text box and extension; buttons with other names do
        /// nothing.
        /// </summary>
        private void btnFileBrowse_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            TextBox txt = null;
            string sExt = "";

            if (btn.Name == "btnHdfFileBrowse")
            {
                sExt = ".h5";
                txt = txtHdfFile;
            }

            if (txt is not null)
            {
                btnFileBrowse_Click(new string[] { sExt }, txt);
            }

        }

        private void btnFileBrowse_Click(string[] arrFileExt, TextBox txt)
        {
            string strFilter = clsGuiUtil.getFileFilter(arrFileExt);

            // The dialog opens in the folder of the path already typed, if any.
            string strDefPath = "";
            if (txt is not null)
            {
                strDefPath = txt.Text.Trim();
                if (strDefPath.Length > 0)
                {
                    strDefPath = clsCommonUtil.getDirectoryName(strDefPath);
                }
            }


            string sFilePath = "";
            string sRetErr = "";
            if (clsGuiUtil.selectFileOne(strFilter, strDefPath, ref sFilePath, ref sRetErr))
            {
                if (txt is not null)
                {
                    txt.Text = sFilePath;
                    if (!txt.ReadOnly)
                    {
                        txt.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user pick a folder for the matching path box and writes the returned path into
        /// it.
        /// </summary>
        private void btnPathBrowse_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            TextBox txt = null;

            switch (btn.Name)
            {
                case "btnBinaryPathBrowse":
                    txt = txtBinaryPath;
                    break;
                case "btnTextPathBrowse":
                    txt = txtTextPath;
                    break;
            }

            if (txt is not null)
            {
                string sPath = "";
                clsGuiUtil.selectFolder(txt.Text.Trim(), ref sPath);
                txt.Text = sPath;
                txt.Focus();
            }
        }

        #endregion

        #region "event"

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components is not null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Starts an Output run: checks that no Output run is going and that the settings are
        /// complete, builds the orders, asks for confirmation with the order count, then fixes the
        /// output paths and formats and hands a copy of the orders to BeginPrc_EigerProcess.
        /// </summary>
        private void btnOutput_Click(object sender, EventArgs e)
        {
            if (_cPython is null)
                return;

            if (!CheckProcess())
                return;

            string sRetErr = "";
            if (!CheckEntryOutput(ref sRetErr))
            {
                clsCommonUtil.showMsg(sRetErr, 0);
                return;
            }

            int iSaveNum = 0;
            clsOutputOrder[] arrOrders = SetOrderOutputInfo(ref iSaveNum);
            if (!clsCommonUtil.showMsg("Output under the following conditions.\r\n\r\n" + GetOutputOrderConfirmMsg(iSaveNum), (int)MessageBoxButtons.YesNo)
                .Equals(DialogResult.Yes))
            {
                return;
            }

            if (_swTotal is null)
            {
                _swTotal = new Stopwatch();
            }
            // Not reset here; OnTimer_EigerProcess resets it when the run ends.
            _swTotal.Start();

            OnCancel = false;
            OnClose = false;
            _ResultStatus = emResultState.None;

            _InterruptionCount = 0;

            _ConditionPath = Path.Combine(_WorkPath, STR_CONDITION_DIR);

            // _OutputUnit becomes the sum of the checked image format values, minus OutputUnit.Csv
            // when Csv is checked for text; each folder stays empty when its output is off.
            _OutputBinaryPath = "";
            _OutputUnit = 0;
            _OutputTextPath = "";
            if (chkOutputBinary.Checked)
            {
                _OutputBinaryPath = txtBinaryPath.Text.Trim();
                if (chkOutputTif.Checked)
                    _OutputUnit += (int)OutputUnit.Tif;
                if (chkOutputCbf.Checked)
                    _OutputUnit += (int)OutputUnit.Cbf;
            }
            if (chkOutputText.Checked)
            {
                _OutputTextPath = txtTextPath.Text.Trim();
                if (chkOutputCsv.Checked)
                    _OutputUnit -= (int)OutputUnit.Csv;     //Tsv default
            }

            // The run keeps its own array, separate from the one used for the confirmation.
            _OutputOrder = new clsOutputOrder[arrOrders.Length];
            Array.Copy(arrOrders, _OutputOrder, arrOrders.Length);

            BeginPrc_EigerProcess(emProcessClass.MainData, _OutputOrder);
        }

        #endregion

        #region "Button event"

        /// <summary>
        /// Simple-mode action: checks that the parent process from the arguments is still running,
        /// that something is selected and that the user agrees, then starts a Target run and the
        /// thread that averages the checked indexes and sends the result to the parent.
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            string retErr = "";

            //リモート用強化
            #region "Remotetraceチェック"
            bool bRuleaderError = false;
            // Without a parent PID the data has nowhere to go, so Set stops with a message.
            if (_ParentPid > 0)
            {
                bRuleaderError = false;
                if (_Remote == null)
                {
                    _Remote = new clsRemoteTraceFunc();
                }
                if (_Remote.SetServerPID(_ParentPid))
                {
                    //呼び出しサーバー類は生きているかのチェック
                    if (!_Remote.CheckServerExe())
                    {
                        bRuleaderError = true;
                        retErr = _Remote.ErrMsg;
                    }
                }
                else
                {
                    bRuleaderError = true;
                    retErr = _Remote.ErrMsg;
                }
            }
            else
            {
                //おそらく起らない
                bRuleaderError = true;
                retErr = "The parent process is unknown.";
            }

            if (bRuleaderError)
            {
                clsCommonUtil.showMsg(retErr, 0); return;
            }
            #endregion

            if (!CheckEntryTarget(ref retErr))
            {
                clsCommonUtil.showMsg(retErr, 0); return;
            }

            //出力オブジェクト
            var arrObject = SetOrderOutputObject();

            string sMsg = GetTargetOrderConfirmMsg(arrObject);
            sMsg = "Sets the average of all checked data.\r\n\r\n" + sMsg;
            if (!clsCommonUtil.showMsg(sMsg, (int)MessageBoxButtons.YesNo)
                .Equals(DialogResult.Yes))
            {
                //取り消し
                return;
            }

            // Creates the work folder if needed, then waits 500 ms.
            if (!clsCommonUtil.chkDirExists(_WorkPath))
            {
                string sRetErr = "";
                clsCommonUtil.createDirectory(_WorkPath, ref sRetErr);
                System.Threading.Thread.Sleep(500);
            }

            bool bMasked = false;
            if (_cPython.PixelMaskApplied > 0) bMasked = true;

            stEigerFileInfo stFile = new stEigerFileInfo(0, _HdfFile, arrObject);
            stMainOrder stMainOrder = new stMainOrder(0, new stEigerFileInfo[] { stFile });

            // One order whose third argument is true, as for average orders, holds every checked
            // list of the file.
            clsOutputOrder cOrder = new clsOutputOrder(0, bMasked, true, false, new stMainOrder[] { stMainOrder });
            // Marks the output job as running and hands the order to the helper; for a Target run
            // DoPrc_EigerProcess does nothing else, and the flag stays set until
            // DoPrc_GetTargetData clears it.
            BeginPrc_EigerProcess(emProcessClass.Target, new clsOutputOrder[] { cOrder });

            //信号送信（データ取得）
            BeginPrc_GetTargetData(arrObject);
        }

        /// <summary>
        /// Closes with Cancel only when no job runs and the user agrees; otherwise the click does
        /// nothing.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            string sRetErr = "";
            if (CheckPrcThread(ref sRetErr))
            {
                if (clsCommonUtil.showMsg("Do you want to close this form?", (int)MessageBoxButtons.YesNo)
                        .Equals(DialogResult.Yes))
                {
                    OnClose = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
        }

        /// <summary>
        /// プロセスの中断処理
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Acts only while an Output run is going and no cancel is pending; the flag reaches
            // the Python job through MainChecker, and OnTimer_EigerProcess forwards it again while
            // the checker runs.
            if (OnCancel) return;
            if (CheckProcess())
                return;

            if (clsCommonUtil.showMsg("Do you want to interrupt the process?", (int)MessageBoxButtons.YesNo)
                    .Equals(DialogResult.Yes))
            {
                OnCancel = true;
            }

            // If the user answered No, OnCancel is still false and false is passed.
            if (_cPython.MainChecker is not null)
            {
                _cPython.MainChecker.CancelOn = OnCancel;
            }
        }

        /// <summary>
        /// Loads a file: refuses while any job runs, validates and confirms in stand-alone mode
        /// only, clears the old data, then reads the file's parameters through the helper on the UI
        /// thread and fills the grids on success or shows the helper's error.
        /// </summary>
        private void btnLoad_Click(object sender, EventArgs e)
        {
            string retError = "";

            if (!CheckPrcThread(ref retError))
            {
                clsCommonUtil.showMsg(retError, 0);
                return;
            }

            string sHdfFile = txtHdfFile.Text.Trim();
            //自動的にロードしない場合は確認
            if (!_Simple)
            {
                if (!CheckEntryHdfFile(sHdfFile, ref retError))
                {
                    clsCommonUtil.showMsg(retError, 0);
                    return;
                }

                if (!clsCommonUtil.showMsg("Do you want to load the entry Hdf file?", (int)MessageBoxButtons.YesNo)
                    .Equals(DialogResult.Yes))
                {
                    return;
                }
            }

            OnCancel = false;
            OnClose = false;
            // _HdfFile changes before the read, so it names the new file even when the read fails.
            _HdfFile = sHdfFile;

            InitDataInfo();
            this.Refresh();

            if (_swTotal is null)
            {
                _swTotal = new Stopwatch();
            }
            // Reset so the timing covers only this load.
            _swTotal.Reset();
            _swTotal.Start();

            OnCancel = false;
            _ResultStatus = emResultState.None;

            //Hdf情報を取得する
            if (_cPython.GetParameters(_HdfFile))
            {
                SetControlParameters(_cPython.Datalists);

                SetDataInfo(_cPython);
            }
            else
            {
                clsCommonUtil.showMsg(_cPython.ErrMsg, 0);
            }

        }

        #endregion

        #region "Menu event"
        /// <summary>
        /// Picks a .h5 file and loads it at once through btnLoad_Click, which still asks for
        /// confirmation in stand-alone mode; an error text from the dialog helper is shown.
        /// </summary>
        private void mnOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strMode = "hdf file(*.h5)|*.h5";

            string sFilePath = "";
            string sRetErr = "";
            if (clsGuiUtil.selectFileOne(strMode, "", ref sFilePath, ref sRetErr))
            {
                if (sFilePath.Length > 0)
                {
                    txtHdfFile.Text = sFilePath;
                    btnLoad_Click(null, null);
                }
            }
            else
            {
                if (sRetErr.Length > 0)
                {
                    clsCommonUtil.showMsg(sRetErr, 0);
                }
            }
        }

        /// <summary>
        /// Goes through fmMain_FormClosing, so the running-job check and the exit question apply.
        /// </summary>
        private void mnCloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds two line lists, credits and runtime components, for the modal About dialog, which
        /// is disposed once closed.
        /// </summary>
        private void mnAboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> lstBasic = new List<string>();
            string sMsg = "";

            sMsg = @"Created by A. Example and B. Sample and C. Demo";
            lstBasic.Add(sMsg);
            sMsg = @"Copyright (C) Example Research Group, 2024 - ";
            lstBasic.Add(sMsg);

            List<string> lstUse = new List<string>();
            sMsg = "---------------------------------------------";
            lstUse.Add(sMsg);
            sMsg = string.Format("{0} uses the following system", STR_APP_NAME);
            lstUse.Add(sMsg);
            sMsg = "";
            lstUse.Add(sMsg);

            sMsg = "- Python 3.9 (https://www.python.org/)";
            lstUse.Add(sMsg);
            sMsg = @"   Copyright (C) 2001-2020 Python Software Foundation; All Rights Reserved";
            lstUse.Add(sMsg);
            sMsg = "- Python.NET (https://github.com/pythonnet/pythonnet)";
            lstUse.Add(sMsg);
            sMsg = @"   Copyright (C) 2006-2021 the contributors of the Python.NET project";
            lstUse.Add(sMsg);

            fmAbout fm = new fmAbout(
                Color.MediumBlue,
                STR_APP_NAME,       //アプリケーション名
                STR_APP_VERSION,    //バージョン名
                lstBasic.ToArray(), //基本情報
                lstUse.ToArray())   //使用モジュール情報
            {
                Text = "About"
            };
            fm.ShowDialog(this);
            fm.Dispose();
        }

        #endregion

        #region "Prc get target data"

        /// <summary>
        /// 対象処理開始
        /// </summary>
        private void BeginPrc_GetTargetData(stDatalistInfo[] arrTarget)
        {
            // Starts the target-data thread only when none exists; the entries are copied into
            // _TargetData so the thread keeps its own array. The copy is shallow: the Indexes
            // arrays are shared with the selection model.
            if (GetTargetDataThread is null)
            {
                if (_swTotal is null)
                {
                    _swTotal = new Stopwatch();
                }
                _swTotal.Reset();
                _swTotal.Start();
                OnCancel = false;
                _ResultStatus = emResultState.None;

                _TargetData = new stDatalistInfo[arrTarget.Length];
                Array.Copy(arrTarget, _TargetData, arrTarget.Length);

                GetTargetDataThread = new Thread(new ThreadStart(DoPrc_GetTargetData));
                // The flag is raised before Start so CheckPrcThread sees the job as soon as the
                // thread can run.
                OnPrc_GetTargetData = true;
                GetTargetDataThread.Start();
            }
        }

        /// <summary>
        /// 対象でデータを取得する
        /// </summary>
        private void DoPrc_GetTargetData()
        {

            // Runs on its own thread. It loads the mask if the file needs one, asks Python for the
            // data of the checked indexes as one order, waits for the result, divides positive
            // pixels by the index count, writes the temporary image and, on success, sends its
            // path to the parent through SendEigerDataParent. At the end it clears both its own
            // flags and those of the Target run.
            string sMsgEnd = "";
            string sErr = "";

            bool bMasked = false;
            if (_cPython.PixelMaskApplied > 0) bMasked = true;


            string sMsgTime = "";
            double[][] dblImage = null;


            //画像出力終了？
            _HdfTempImageFile = "";

            //　処理開始ステータス表示　
            SetStatus(sMsgEnd, 0, false);


            //マスクがONの場合かつマスクのデータがない場合
            if ((_cPython.PixelMaskApplied > 0) && (_cPython.PixelMask == null))
            {
                // The mask is fetched only when it is applied and the helper holds none yet, so it
                // is loaded once per file.
                sMsgEnd = "Loading mask data...";
                SetStatus(sMsgEnd, 0, false);

                _cPython.GetMaskData(new string[] { _HdfFile });
            }


            sMsgEnd = "Loading check-on data...";
            SetStatus(sMsgEnd, 0, false);

            //取り込んだデータは、Pythonコンバート時の objEncoder にて、保存する
            _cPython.RecieveMainData = new Queue<stRecieveMainData>();

            // A single order covers every target list, and only the first queued result is used
            // below.
            stEigerFileInfo stFile = new stEigerFileInfo(0, _HdfFile, _TargetData);
            stMainOrder stMainOrder = new stMainOrder(0, new stEigerFileInfo[] { stFile });
            
            clsOutputOrder cOrder = new clsOutputOrder(0, bMasked, true, false, new stMainOrder[] { stMainOrder });

            _cPython.SetOrdersGetMainData(new clsOutputOrder[] { cOrder });

            // The checker wraps the fresh queue, the shared lock and the worker count, and
            // CallMainData receives it by reference.
            MainDataChecker cChecker = new MainDataChecker(_cPython.RecieveMainData, _Lock, _ParallelNum);
            _cPython.CallMainData(ref cChecker);


            // Blocks this thread, checking once every TIMER_PROCESS_MGR ms, until the Python side
            // has queued at least one result.
            while (_cPython.RecieveMainData.Count == 0)
            {
                System.Threading.Thread.Sleep(TIMER_PROCESS_MGR);
            }

            sMsgEnd = "Adjusting acquisition data...";
            SetStatus(sMsgEnd, 0, false);

            //Pythonから受け取ったデータをImageに変換
            dblImage = _cPython.ConvGetMainData(_cPython.RecieveMainData.Dequeue());

            //Indexが１以上の場合は平均値にする
            int iIndex = _cPython.GetIndexNum(_TargetData);

            // When GetIndexNum reports more than one, every positive pixel is divided by it: with
            // 4 and a pixel of 100 the result is 25; zero and negative pixels stay as they are.
            if (iIndex > 1)
            {
                for (int i = 0; i < dblImage.Length; i++)
                {
                    for (int j = 0; j < dblImage[i].Length; j++)
                    {
                        if (dblImage[i][j] > 0)
                        {
                            dblImage[i][j] = dblImage[i][j] / iIndex;
                        }
                    }
                }
            }

            if (dblImage == null)
            {
                _ResultStatus = emResultState.Error;
            }
            else
            {
                //Temp画像作成
                sMsgEnd = "Output image file...";
                SetStatus(sMsgEnd, 0, false);

                // EigerData is rebuilt from the same selection and image before the file is
                // written.
                SetEigerParameters(_TargetData, dblImage);

                // Tag example: list A with indexes 0 to 3 and an applied mask gives
                // A(0-3)_masked_average.
                string sTagName = GetTagName(_TargetData);
                if (bMasked) sTagName += "_masked";
                sTagName += "_average";

                string sOutputTemp = Path.Combine(_WorkPath, STR_TEMP_HDF_IMAGE_FILE);

                //結果保存先のディレクトリが未作成の場合は自動的に作成する
                if (!clsCommonUtil.chkDirExists(_WorkPath))
                {
                    sErr = "";
                    clsCommonUtil.createDirectory(_WorkPath, ref sErr);
                    System.Threading.Thread.Sleep(500);
                }
                // Only a written file sets _HdfTempImageFile and success; a failed write leaves
                // the path empty.
                if (OutputTempImageData(_HdfFile, sTagName, _TargetData, dblImage, sOutputTemp))
                {
                    _HdfTempImageFile = sOutputTemp;
                    _ResultStatus = emResultState.Success;
                }
                else
                {
                    _ResultStatus = emResultState.Error;
                }

            }

            //End
            //result box にStopwatch結果を表示
            if (_swTotal is not null)
            {
                _swTotal.Stop();
                sMsgTime = string.Format(" [Time: {0:0.000} s]", _swTotal.ElapsedMilliseconds / 1000.0);
            }


            //Confirm box作成
            string sMsgStr = "";
            if (_ResultStatus.Equals(emResultState.Success))
            {
                sMsgStr = "Done.";
            }
            else if (_ResultStatus.Equals(emResultState.Error))
            {
                sMsgStr = "Error.";
            }
            else if (_ResultStatus.Equals(emResultState.Interruption))
            {
                sMsgStr = "Interruption.";
            }
            sMsgEnd += sMsgStr;
            if (_Debug) sMsgEnd += sMsgTime;

            SetStatus(sMsgEnd, 0, false);


            // Clearing the thread and flag lets a later Set start a new target-data thread.
            GetTargetDataThread = null;
            OnPrc_GetTargetData = false;
            // The Target run started by btnSet_Click ends here too, so Output works again after a
            // failed send.
            OnPrc_EigerProcess = false;
            EigerProcessThread = null;
            // Returns the helper to the None class.
            _cPython.SetClass(emProcessClass.None);

            // SendEigerDataParent marshals itself to the UI thread, so this call waits until the
            // send and any close have run.
            if (_ResultStatus.Equals(emResultState.Success))
            {
                SendEigerDataParent();
            }
        }

        #endregion

        #region "Connect Process"
        /// <summary>
        /// Starts an output job unless one runs: sets the status, gives the helper a fresh result
        /// queue, the process class, the orders and the output paths, then starts
        /// DoPrc_EigerProcess on a new thread. A second call during a run returns without a
        /// message.
        /// </summary>
        private void BeginPrc_EigerProcess(emProcessClass emClass, clsOutputOrder[] orders)
        {
            //処理実行中　→　処理中止
            if (OnPrc_EigerProcess)
            {
                //処理中止
                return;
            }

            string strMsg = "Outputing checked-on data...";
            _StatusMsg = strMsg;

            //　処理開始ステータス表示　
            SetStatus(_StatusMsg, 0, false);

            // The queue, class, orders and paths are all set before the thread starts, since the
            // Python job and the timer handler read them.
            if (EigerProcessThread is null)
            {
                OnCancel = false;

                //取り込んだデータは、Pythonコンバート時の objEncoder にて、保存する
                _cPython.RecieveMainData = new Queue<stRecieveMainData>();

                _ResultStatus = emResultState.None;
                _cPython.SetClass(emClass);
                _cPython.SetOrdersGetMainData(orders);
                _cPython.SetOutputPath(_OutputBinaryPath, _OutputTextPath, _OutputUnit);
                _Processed = 0;
                EigerProcessThread = new Thread(new ThreadStart(DoPrc_EigerProcess));
                // Raised before Start so the timer handler and CheckProcess see the run at once.
                OnPrc_EigerProcess = true;
                EigerProcessThread.Start();
            }

        }

        private void DoPrc_EigerProcess()
        {
            // Thread body of an output job; for MainData it starts both timers before the Python
            // job, so the first drain and progress update come one interval after the start.
            if (_cPython.PrcClass == emProcessClass.MainData)
            {
                //Python側で処理番号・位置情報は処理済
                _PrcTim.Start();
                _tmProgress.Start();

                // Only the MainData class starts the Python job and its timers here. Other
                // classes leave it to their own callers.
                _cPython.BeginPrc_GetMainData();
            }
        }

        /// <summary>
        /// リアルタイムイベント
        /// </summary>
        /// <param name="source">イベント呼び出し元</param>
        /// <param name="e">デフォルト引数</param>
        private void OnTimer_EigerProcess(object source, ElapsedEventArgs e)
        {
            //ステータス 1/2
            _PrcTim.Stop();

            // Timer tick of an Output run, on a thread-pool thread. It stops its own timer, moves
            // all queued results out of the helper's queue and writes them through FuncOutput in
            // parallel chunks. Then an ended checker callback winds the run up as interrupted, a
            // pending cancel is forwarded and the timer restarted, a processed count equal to the
            // order count ends the run as done, and anything else restarts the timer.
            string sMsgEnd = "";

            if (_cPython is not null)
            {
                if (_cPython.PrcClass.Equals(emProcessClass.MainData))
                {
                    sMsgEnd = _StatusMsg; ;
                    if (OnCancel)
                    {
                        sMsgEnd += "Interrupting.";
                    }
                    // The first tick finds a maximum of 0 and sizes the progress bar to the order
                    // count.
                    if (tsProgress.Maximum == 0)
                    {
                        SetStatus(sMsgEnd, _cPython.Orders.Length, true);
                    }

                    List<stRecieveMainData> arrTemp = new List<stRecieveMainData>();
                    // Results are copied into a local list and the queue cleared inside the
                    // helper's lock, so the lock is held only for the copy and not during the
                    // writes below.
                    if (_cPython.RecieveMainData.Count > 0)
                    {
                        lock (_cPython.Lock)
                        {
                            foreach (stRecieveMainData stIn in _cPython.RecieveMainData)
                            {
                                stRecieveMainData stTemp = new stRecieveMainData(stIn.Id, stIn.Width, stIn.Height, stIn.Processed, stIn.Data);

                                arrTemp.Add(stTemp);
                            }

                            _cPython.RecieveMainData.Clear();

                            //メモリ解放が必要
                            GC.Collect();
                        }
                    }

                    {
                        if (arrTemp.Count > 0)
                        {
                            ParallelOptions pOption = new ParallelOptions();

                            // Chunk size is twice the worker count: with 8 workers and 40 items
                            // the ranges are 0-16, 16-32 and 32-40, with a GC.Collect after each.
                            int iChunk = _ParallelNum * 2;

                            bool bOn = true;
                            int iMinWhile = 0;
                            int iMaxWhile = 0;
                            while (bOn)
                            {
                                //ChunkSizeがMAX以下を保証する
                                iMaxWhile = iMinWhile + iChunk;
                                if (iMaxWhile > arrTemp.Count)
                                {
                                    iMaxWhile = arrTemp.Count;
                                }

                                //本処理に遷移がある場合は、半数処理とする
                                int iPrc = _ParallelNum;
                                // While the Python callback has not ended only half the workers
                                // write, so 8 becomes 4; 1 becomes 0 and is raised back to 1.
                                if (!_cPython.CallbackEnd)
                                {
                                        iPrc = _ParallelNum / 2;
                                }
                                if (iPrc < 1) iPrc = 1;

                                pOption.MaxDegreeOfParallelism = iPrc; //リソースの制限
                                // Parallel.For covers the half-open range from iMinWhile to
                                // iMaxWhile, so FuncOutput is called from several threads at once.
                                Parallel.For(iMinWhile, iMaxWhile, pOption, i =>
                                {
                                    int iIndex = i;

                                    stRecieveMainData stData = arrTemp[iIndex];
                                    _cPython.FuncOutput(stData);

                                });

                                // Counts the items written in this chunk, e.g. 8 for the last
                                // range 32-40.
                                _Processed += iMaxWhile - iMinWhile;

                                iMinWhile += iChunk;
                                if (iMinWhile >= arrTemp.Count)
                                {
                                    bOn = false;
                                }

                                //メモリ解放が必要
                                GC.Collect();
                            }
                        }

                        arrTemp.Clear();
                        arrTemp = null;

                        //メモリ解放が必要
                        GC.Collect();
                    }
                }

                //処理が中断された場合
                if (_cPython.MainChecker is not null)
                {
                    // An ended checker callback finishes the run as interrupted: progress stops,
                    // the run flags clear, the checker and queue are dropped and the stopwatch is
                    // reset; the timer is not started again.
                    if (_cPython.MainChecker.CallbackEnd)
                    {
                        _tmProgress.Stop();

                        OnPrc_EigerProcess = false;
                        EigerProcessThread = null;
                        _cPython.SetClass(emProcessClass.None);

                        //Del Delegate
                        if (_cPython is not null)
                        {
                            if (_cPython.MainChecker is not null)
                            {
                                _cPython.MainChecker = null;
                            }

                            if (_cPython.RecieveMainData is not null)
                            {
                                _cPython.RecieveMainData = null;
                            }
                        }

                        _swTotal.Stop();
                        string strTimeNow = string.Format("{0:0.000}s", _swTotal.ElapsedMilliseconds / 1000.0);
                        sMsgEnd = _StatusMsg + "Interrupted.";
                        if (_Debug) sMsgEnd += string.Format("[{0}]", strTimeNow);
                        SetStatus(sMsgEnd, 0, false);
                        _swTotal.Reset();

                        return;
                    }
                    else if (OnCancel)
                    {
                        // Forwards the cancel to the Python side and keeps polling, so results
                        // still arriving are drained.
                        _cPython.MainChecker.CancelOn = OnCancel;
                        _PrcTim.Start();
                    }
                    else if (_cPython.Orders.Length > 0
                        && _cPython.ProcessedNum == _cPython.Orders.Length)
                    {
                        //スレッド終了＝ProcessedがtargéetDatafindexの件数になったら
                        //ステータス OFF 1/2（ONはPython側でセット）
                        _tmProgress.Stop();

                        //スレッド終了                    
                        OnPrc_EigerProcess = false;
                        // This branch is reached only when the helper's processed count equals a
                        // non-empty order list; it winds the run up like the interrupted case but
                        // reports Done.
                        EigerProcessThread = null;
                        _cPython.SetClass(emProcessClass.None);

                        //Del Delegate
                        if (_cPython is not null)
                        {
                            if (_cPython.MainChecker is not null)
                            {
                                _cPython.MainChecker = null;
                            }

                            if (_cPython.RecieveMainData is not null)
                            {
                                _cPython.RecieveMainData = null;
                            }
                        }

                        _swTotal.Stop();
                        string strTimeNow = string.Format("{0:0.000}s", _swTotal.ElapsedMilliseconds / 1000.0);
                        sMsgEnd = sMsgEnd + "Done";
                        if (_Debug) sMsgEnd += string.Format("[{0}]", strTimeNow);
                        SetStatus(sMsgEnd, 0, false);
                        _swTotal.Reset();

                        return;
                    }
                    else
                    {
                        //処理中止では無い場合は再起～
                        _PrcTim.Start();
                    }
                }
                else
                {
                    // Without a checker yet, the handler keeps polling.
                    _PrcTim.Start();
                }
            }
        }

        /// <summary>
        /// 処理プログレス
        /// </summary>
        /// <param name="source">イベント呼び出し元</param>
        /// <param name="e">デフォルト引数</param>
        private void OnTimer_Progress(object source, ElapsedEventArgs e)
        {
            // Progress tick: updates the bar with the helper's processed count while the
            // processing timer is armed, and starts itself again while fewer results than orders
            // are processed.
            _tmProgress.Stop();

            //プロセス 1/1
            string sMsgEnd = _StatusMsg;
            if (OnCancel)
            {
                sMsgEnd += "Interrupting";
            }

            // The processing timer stops itself at the start of each tick, so the bar is updated
            // between drains and not while one is running.
            if (_PrcTim.Enabled)
            {
                UpdateStatus(sMsgEnd, _cPython.ProcessedNum, true);
            }

            if (_cPython.Orders.Length > 0 && _cPython.ProcessedNum < _cPython.Orders.Length)
            {
                _tmProgress.Start();
            }
        }

        #endregion
        #region "Prc parallel function"

        /// <summary>
        /// 処理開始
        /// </summary>
        private void BeginPrc_StartProcess()
        {
            //処理中は戻し
            if (OnPrc_StartProcess)
            {
                return;
            }

            // Starts DoPrc_StartProcess on a new thread when no start-process run exists;
            // OnPrc_StartProcess and StartProcessThread stay set until PostProcessing clears them.
            if (StartProcessThread is null)
            {
                if (_swTotal is null)
                {
                    _swTotal = new Stopwatch();
                }
                _swTotal.Reset();
                _swTotal.Start();
                OnCancel = false;
                _ResultStatus = emResultState.None;

                StartProcessThread = new Thread(new ThreadStart(DoPrc_StartProcess));
                OnPrc_StartProcess = true;
                StartProcessThread.Start();
            }

        }

        /// <summary>
        /// マルチ処理に入る前の前処理
        /// </summary>
        private void DoPrc_StartProcess()
        {


        }
        #endregion

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Designer layout: creates and positions every control; events are attached in SetEvent,
        /// and InitControl later replaces the title, the label texts and several heights set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ttpBtn = new System.Windows.Forms.ToolTip(this.components);
            this.sttStatus = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgressCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.grpData = new System.Windows.Forms.GroupBox();
            this.lblParentPid = new System.Windows.Forms.Label();
            this.lblParentPidHeader = new System.Windows.Forms.Label();
            this.lblMarshal = new System.Windows.Forms.Label();
            this.lblMarshalHeader = new System.Windows.Forms.Label();
            this.lblProcess = new System.Windows.Forms.Label();
            this.lblProcessHeader = new System.Windows.Forms.Label();
            this.dgvDatalist = new System.Windows.Forms.DataGridView();
            this.clChkDatalist = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clDatalist = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clEntry = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlDataInfo = new System.Windows.Forms.Panel();
            this.lblBitDepthImage = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblPixelSize = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblDetectorSize = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDatalistNum = new System.Windows.Forms.Label();
            this.dgvIndex = new System.Windows.Forms.DataGridView();
            this.clChkIndex = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblIndexNum = new System.Windows.Forms.Label();
            this.chkIndexAllCheck = new System.Windows.Forms.CheckBox();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkOutputText = new System.Windows.Forms.CheckBox();
            this.pnlText = new System.Windows.Forms.Panel();
            this.btnTextPathBrowse = new System.Windows.Forms.Button();
            this.txtTextPath = new System.Windows.Forms.TextBox();
            this.chkOutputCsv = new System.Windows.Forms.CheckBox();
            this.chkOutputTxt = new System.Windows.Forms.CheckBox();
            this.chkOutputBinary = new System.Windows.Forms.CheckBox();
            this.pnlBinary = new System.Windows.Forms.Panel();
            this.btnBinaryPathBrowse = new System.Windows.Forms.Button();
            this.txtBinaryPath = new System.Windows.Forms.TextBox();
            this.chkOutputTif = new System.Windows.Forms.CheckBox();
            this.chkOutputCbf = new System.Windows.Forms.CheckBox();
            this.btnOutput = new System.Windows.Forms.Button();
            this.chkSumDatalist = new System.Windows.Forms.CheckBox();
            this.chkOutputAverage = new System.Windows.Forms.CheckBox();
            this.chkOutputTotal = new System.Windows.Forms.CheckBox();
            this.chkOutputIndiv = new System.Windows.Forms.CheckBox();
            this.chkDatalistAllCheck = new System.Windows.Forms.CheckBox();
            this.chkOutput = new System.Windows.Forms.CheckBox();
            this.btnSet = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlHdfFile = new System.Windows.Forms.Panel();
            this.btnHdfLoad = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnHdfFileBrowse = new System.Windows.Forms.Button();
            this.txtHdfFile = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            this.sttStatus.SuspendLayout();
            this.grpData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatalist)).BeginInit();
            this.pnlDataInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIndex)).BeginInit();
            this.grpOutput.SuspendLayout();
            this.pnlText.SuspendLayout();
            this.pnlBinary.SuspendLayout();
            this.pnlHdfFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(551, 24);
            this.menuStrip1.TabIndex = 42;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.openToolStripMenuItem.Text = "Open";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.closeToolStripMenuItem.Text = "Close";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            // 
            // sttStatus
            // 
            this.sttStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatus,
            this.tsProgressCount,
            this.tsProgress});
            this.sttStatus.Location = new System.Drawing.Point(0, 652);
            this.sttStatus.Name = "sttStatus";
            this.sttStatus.Size = new System.Drawing.Size(551, 23);
            this.sttStatus.TabIndex = 41;
            this.sttStatus.Text = "statusStrip1";
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(39, 18);
            this.tsStatus.Text = "Status";
            // 
            // tsProgressCount
            // 
            this.tsProgressCount.Name = "tsProgressCount";
            this.tsProgressCount.Size = new System.Drawing.Size(48, 18);
            this.tsProgressCount.Text = "[nn/nn]";
            // 
            // tsProgress
            // 
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(200, 17);
            // 
            // grpData
            // 
            this.grpData.Controls.Add(this.lblParentPid);
            this.grpData.Controls.Add(this.lblParentPidHeader);
            this.grpData.Controls.Add(this.lblMarshal);
            this.grpData.Controls.Add(this.lblMarshalHeader);
            this.grpData.Controls.Add(this.lblProcess);
            this.grpData.Controls.Add(this.lblProcessHeader);
            this.grpData.Controls.Add(this.dgvDatalist);
            this.grpData.Controls.Add(this.label1);
            this.grpData.Controls.Add(this.pnlDataInfo);
            this.grpData.Controls.Add(this.lblDatalistNum);
            this.grpData.Controls.Add(this.dgvIndex);
            this.grpData.Controls.Add(this.lblIndexNum);
            this.grpData.Controls.Add(this.chkIndexAllCheck);
            this.grpData.Controls.Add(this.grpOutput);
            this.grpData.Controls.Add(this.chkDatalistAllCheck);
            this.grpData.Controls.Add(this.chkOutput);
            this.grpData.Controls.Add(this.btnSet);
            this.grpData.Controls.Add(this.btnClose);
            this.grpData.Location = new System.Drawing.Point(12, 87);
            this.grpData.Name = "grpData";
            this.grpData.Size = new System.Drawing.Size(520, 547);
            this.grpData.TabIndex = 44;
            this.grpData.TabStop = false;
            // 
            // lblParentPid
            // 
            this.lblParentPid.AutoSize = true;
            this.lblParentPid.Location = new System.Drawing.Point(153, 235);
            this.lblParentPid.Name = "lblParentPid";
            this.lblParentPid.Size = new System.Drawing.Size(35, 12);
            this.lblParentPid.TabIndex = 45;
            this.lblParentPid.Text = "label4";
            // 
            // lblParentPidHeader
            // 
            this.lblParentPidHeader.AutoSize = true;
            this.lblParentPidHeader.Location = new System.Drawing.Point(88, 235);
            this.lblParentPidHeader.Name = "lblParentPidHeader";
            this.lblParentPidHeader.Size = new System.Drawing.Size(56, 12);
            this.lblParentPidHeader.TabIndex = 44;
            this.lblParentPidHeader.Text = "ParentPid:";
            // 
            // lblMarshal
            // 
            this.lblMarshal.AutoSize = true;
            this.lblMarshal.Location = new System.Drawing.Point(276, 251);
            this.lblMarshal.Name = "lblMarshal";
            this.lblMarshal.Size = new System.Drawing.Size(35, 12);
            this.lblMarshal.TabIndex = 43;
            this.lblMarshal.Text = "label4";
            // 
            // lblMarshalHeader
            // 
            this.lblMarshalHeader.AutoSize = true;
            this.lblMarshalHeader.Location = new System.Drawing.Point(207, 251);
            this.lblMarshalHeader.Name = "lblMarshalHeader";
            this.lblMarshalHeader.Size = new System.Drawing.Size(66, 12);
            this.lblMarshalHeader.TabIndex = 42;
            this.lblMarshalHeader.Text = "MarshalKey:";
            // 
            // lblProcess
            // 
            this.lblProcess.AutoSize = true;
            this.lblProcess.Location = new System.Drawing.Point(272, 235);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(35, 12);
            this.lblProcess.TabIndex = 41;
            this.lblProcess.Text = "label4";
            // 
            // lblProcessHeader
            // 
            this.lblProcessHeader.AutoSize = true;
            this.lblProcessHeader.Location = new System.Drawing.Point(207, 235);
            this.lblProcessHeader.Name = "lblProcessHeader";
            this.lblProcessHeader.Size = new System.Drawing.Size(48, 12);
            this.lblProcessHeader.TabIndex = 40;
            this.lblProcessHeader.Text = "Process:";
            // 
            // dgvDatalist
            // 
            this.dgvDatalist.AllowUserToAddRows = false;
            this.dgvDatalist.AllowUserToDeleteRows = false;
            this.dgvDatalist.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvDatalist.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDatalist.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDatalist.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clChkDatalist,
            this.clDatalist,
            this.clEntry});
            this.dgvDatalist.EnableHeadersVisualStyles = false;
            this.dgvDatalist.Location = new System.Drawing.Point(10, 31);
            this.dgvDatalist.MultiSelect = false;
            this.dgvDatalist.Name = "dgvDatalist";
            this.dgvDatalist.RowHeadersVisible = false;
            this.dgvDatalist.RowTemplate.Height = 21;
            this.dgvDatalist.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvDatalist.Size = new System.Drawing.Size(355, 145);
            this.dgvDatalist.TabIndex = 0;
            // 
            // clChkDatalist
            // 
            this.clChkDatalist.HeaderText = "";
            this.clChkDatalist.Name = "clChkDatalist";
            this.clChkDatalist.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clChkDatalist.Width = 35;
            // 
            // clDatalist
            // 
            this.clDatalist.HeaderText = "Datalist";
            this.clDatalist.Name = "clDatalist";
            this.clDatalist.ReadOnly = true;
            this.clDatalist.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clDatalist.Width = 250;
            // 
            // clEntry
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.clEntry.DefaultCellStyle = dataGridViewCellStyle2;
            this.clEntry.HeaderText = "Entry";
            this.clEntry.Name = "clEntry";
            this.clEntry.ReadOnly = true;
            this.clEntry.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clEntry.Width = 50;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "Datalist:";
            // 
            // pnlDataInfo
            // 
            this.pnlDataInfo.Controls.Add(this.lblBitDepthImage);
            this.pnlDataInfo.Controls.Add(this.label6);
            this.pnlDataInfo.Controls.Add(this.lblPixelSize);
            this.pnlDataInfo.Controls.Add(this.label4);
            this.pnlDataInfo.Controls.Add(this.lblDetectorSize);
            this.pnlDataInfo.Controls.Add(this.label3);
            this.pnlDataInfo.Location = new System.Drawing.Point(10, 195);
            this.pnlDataInfo.Name = "pnlDataInfo";
            this.pnlDataInfo.Size = new System.Drawing.Size(495, 36);
            this.pnlDataInfo.TabIndex = 39;
            // 
            // lblBitDepthImage
            // 
            this.lblBitDepthImage.AutoSize = true;
            this.lblBitDepthImage.Location = new System.Drawing.Point(321, 6);
            this.lblBitDepthImage.Name = "lblBitDepthImage";
            this.lblBitDepthImage.Size = new System.Drawing.Size(35, 12);
            this.lblBitDepthImage.TabIndex = 5;
            this.lblBitDepthImage.Text = "label4";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(226, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(88, 12);
            this.label6.TabIndex = 4;
            this.label6.Text = "Bit depth image:";
            // 
            // lblPixelSize
            // 
            this.lblPixelSize.AutoSize = true;
            this.lblPixelSize.Location = new System.Drawing.Point(67, 22);
            this.lblPixelSize.Name = "lblPixelSize";
            this.lblPixelSize.Size = new System.Drawing.Size(35, 12);
            this.lblPixelSize.TabIndex = 3;
            this.lblPixelSize.Text = "label4";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 12);
            this.label4.TabIndex = 2;
            this.label4.Text = "Pixel size:";
            // 
            // lblDetectorSize
            // 
            this.lblDetectorSize.AutoSize = true;
            this.lblDetectorSize.Location = new System.Drawing.Point(70, 6);
            this.lblDetectorSize.Name = "lblDetectorSize";
            this.lblDetectorSize.Size = new System.Drawing.Size(35, 12);
            this.lblDetectorSize.TabIndex = 1;
            this.lblDetectorSize.Text = "label4";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "Image size:";
            // 
            // lblDatalistNum
            // 
            this.lblDatalistNum.AutoSize = true;
            this.lblDatalistNum.Location = new System.Drawing.Point(337, 16);
            this.lblDatalistNum.Name = "lblDatalistNum";
            this.lblDatalistNum.Size = new System.Drawing.Size(35, 12);
            this.lblDatalistNum.TabIndex = 3;
            this.lblDatalistNum.Text = "label2";
            // 
            // dgvIndex
            // 
            this.dgvIndex.AllowUserToAddRows = false;
            this.dgvIndex.AllowUserToDeleteRows = false;
            this.dgvIndex.AllowUserToResizeRows = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvIndex.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvIndex.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvIndex.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clChkIndex,
            this.clIndex});
            this.dgvIndex.EnableHeadersVisualStyles = false;
            this.dgvIndex.Location = new System.Drawing.Point(378, 31);
            this.dgvIndex.MultiSelect = false;
            this.dgvIndex.Name = "dgvIndex";
            this.dgvIndex.RowHeadersVisible = false;
            this.dgvIndex.RowTemplate.Height = 21;
            this.dgvIndex.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvIndex.Size = new System.Drawing.Size(115, 145);
            this.dgvIndex.TabIndex = 37;
            // 
            // clChkIndex
            // 
            this.clChkIndex.HeaderText = "";
            this.clChkIndex.Name = "clChkIndex";
            this.clChkIndex.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.clChkIndex.Width = 35;
            // 
            // clIndex
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.clIndex.DefaultCellStyle = dataGridViewCellStyle4;
            this.clIndex.HeaderText = "Index";
            this.clIndex.Name = "clIndex";
            this.clIndex.ReadOnly = true;
            this.clIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clIndex.Width = 60;
            // 
            // lblIndexNum
            // 
            this.lblIndexNum.AutoSize = true;
            this.lblIndexNum.Location = new System.Drawing.Point(473, 16);
            this.lblIndexNum.Name = "lblIndexNum";
            this.lblIndexNum.Size = new System.Drawing.Size(35, 12);
            this.lblIndexNum.TabIndex = 4;
            this.lblIndexNum.Text = "label3";
            // 
            // chkIndexAllCheck
            // 
            this.chkIndexAllCheck.AutoSize = true;
            this.chkIndexAllCheck.Location = new System.Drawing.Point(381, 179);
            this.chkIndexAllCheck.Name = "chkIndexAllCheck";
            this.chkIndexAllCheck.Size = new System.Drawing.Size(108, 16);
            this.chkIndexAllCheck.TabIndex = 36;
            this.chkIndexAllCheck.Text = "All check on/off";
            this.chkIndexAllCheck.UseVisualStyleBackColor = true;
            // 
            // grpOutput
            // 
            this.grpOutput.Controls.Add(this.btnCancel);
            this.grpOutput.Controls.Add(this.chkOutputText);
            this.grpOutput.Controls.Add(this.pnlText);
            this.grpOutput.Controls.Add(this.chkOutputBinary);
            this.grpOutput.Controls.Add(this.pnlBinary);
            this.grpOutput.Controls.Add(this.btnOutput);
            this.grpOutput.Controls.Add(this.chkSumDatalist);
            this.grpOutput.Controls.Add(this.chkOutputAverage);
            this.grpOutput.Controls.Add(this.chkOutputTotal);
            this.grpOutput.Controls.Add(this.chkOutputIndiv);
            this.grpOutput.Location = new System.Drawing.Point(10, 263);
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.Size = new System.Drawing.Size(498, 271);
            this.grpOutput.TabIndex = 5;
            this.grpOutput.TabStop = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(420, 231);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // chkOutputText
            // 
            this.chkOutputText.AutoSize = true;
            this.chkOutputText.Location = new System.Drawing.Point(12, 148);
            this.chkOutputText.Name = "chkOutputText";
            this.chkOutputText.Size = new System.Drawing.Size(198, 16);
            this.chkOutputText.TabIndex = 19;
            this.chkOutputText.Text = "Output folder for text format data.";
            this.chkOutputText.UseVisualStyleBackColor = true;
            // 
            // pnlText
            // 
            this.pnlText.Controls.Add(this.btnTextPathBrowse);
            this.pnlText.Controls.Add(this.txtTextPath);
            this.pnlText.Controls.Add(this.chkOutputCsv);
            this.pnlText.Controls.Add(this.chkOutputTxt);
            this.pnlText.Location = new System.Drawing.Point(12, 167);
            this.pnlText.Name = "pnlText";
            this.pnlText.Size = new System.Drawing.Size(480, 47);
            this.pnlText.TabIndex = 18;
            // 
            // btnTextPathBrowse
            // 
            this.btnTextPathBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnTextPathBrowse.Image")));
            this.btnTextPathBrowse.Location = new System.Drawing.Point(435, 1);
            this.btnTextPathBrowse.Name = "btnTextPathBrowse";
            this.btnTextPathBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnTextPathBrowse.TabIndex = 2;
            this.btnTextPathBrowse.UseVisualStyleBackColor = true;
            // 
            // txtTextPath
            // 
            this.txtTextPath.AllowDrop = true;
            this.txtTextPath.BackColor = System.Drawing.SystemColors.Window;
            this.txtTextPath.Location = new System.Drawing.Point(3, 3);
            this.txtTextPath.Name = "txtTextPath";
            this.txtTextPath.Size = new System.Drawing.Size(429, 19);
            this.txtTextPath.TabIndex = 1;
            // 
            // chkOutputCsv
            // 
            this.chkOutputCsv.AutoSize = true;
            this.chkOutputCsv.Location = new System.Drawing.Point(16, 28);
            this.chkOutputCsv.Name = "chkOutputCsv";
            this.chkOutputCsv.Size = new System.Drawing.Size(44, 16);
            this.chkOutputCsv.TabIndex = 14;
            this.chkOutputCsv.Text = "Csv";
            this.chkOutputCsv.UseVisualStyleBackColor = true;
            // 
            // chkOutputTxt
            // 
            this.chkOutputTxt.AutoSize = true;
            this.chkOutputTxt.Enabled = false;
            this.chkOutputTxt.Location = new System.Drawing.Point(282, 28);
            this.chkOutputTxt.Name = "chkOutputTxt";
            this.chkOutputTxt.Size = new System.Drawing.Size(124, 16);
            this.chkOutputTxt.TabIndex = 13;
            this.chkOutputTxt.Text = "Txt(TAB-delimited)";
            this.chkOutputTxt.UseVisualStyleBackColor = true;
            this.chkOutputTxt.Visible = false;
            // 
            // chkOutputBinary
            // 
            this.chkOutputBinary.AutoSize = true;
            this.chkOutputBinary.Location = new System.Drawing.Point(12, 65);
            this.chkOutputBinary.Name = "chkOutputBinary";
            this.chkOutputBinary.Size = new System.Drawing.Size(171, 16);
            this.chkOutputBinary.TabIndex = 17;
            this.chkOutputBinary.Text = "Output folder for image data.";
            this.chkOutputBinary.UseVisualStyleBackColor = true;
            // 
            // pnlBinary
            // 
            this.pnlBinary.Controls.Add(this.btnBinaryPathBrowse);
            this.pnlBinary.Controls.Add(this.txtBinaryPath);
            this.pnlBinary.Controls.Add(this.chkOutputTif);
            this.pnlBinary.Controls.Add(this.chkOutputCbf);
            this.pnlBinary.Location = new System.Drawing.Point(12, 84);
            this.pnlBinary.Name = "pnlBinary";
            this.pnlBinary.Size = new System.Drawing.Size(480, 47);
            this.pnlBinary.TabIndex = 16;
            // 
            // btnBinaryPathBrowse
            // 
            this.btnBinaryPathBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnBinaryPathBrowse.Image")));
            this.btnBinaryPathBrowse.Location = new System.Drawing.Point(435, 1);
            this.btnBinaryPathBrowse.Name = "btnBinaryPathBrowse";
            this.btnBinaryPathBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnBinaryPathBrowse.TabIndex = 2;
            this.btnBinaryPathBrowse.UseVisualStyleBackColor = true;
            // 
            // txtBinaryPath
            // 
            this.txtBinaryPath.AllowDrop = true;
            this.txtBinaryPath.BackColor = System.Drawing.SystemColors.Window;
            this.txtBinaryPath.Location = new System.Drawing.Point(3, 3);
            this.txtBinaryPath.Name = "txtBinaryPath";
            this.txtBinaryPath.Size = new System.Drawing.Size(429, 19);
            this.txtBinaryPath.TabIndex = 1;
            // 
            // chkOutputTif
            // 
            this.chkOutputTif.AutoSize = true;
            this.chkOutputTif.Location = new System.Drawing.Point(16, 28);
            this.chkOutputTif.Name = "chkOutputTif";
            this.chkOutputTif.Size = new System.Drawing.Size(38, 16);
            this.chkOutputTif.TabIndex = 11;
            this.chkOutputTif.Text = "Tif";
            this.chkOutputTif.UseVisualStyleBackColor = true;
            // 
            // chkOutputCbf
            // 
            this.chkOutputCbf.AutoSize = true;
            this.chkOutputCbf.Location = new System.Drawing.Point(83, 28);
            this.chkOutputCbf.Name = "chkOutputCbf";
            this.chkOutputCbf.Size = new System.Drawing.Size(42, 16);
            this.chkOutputCbf.TabIndex = 12;
            this.chkOutputCbf.Text = "Cbf";
            this.chkOutputCbf.UseVisualStyleBackColor = true;
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(343, 231);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(75, 23);
            this.btnOutput.TabIndex = 15;
            this.btnOutput.Text = "Output";
            this.btnOutput.UseVisualStyleBackColor = true;
            // 
            // chkSumDatalist
            // 
            this.chkSumDatalist.AutoSize = true;
            this.chkSumDatalist.Location = new System.Drawing.Point(117, 44);
            this.chkSumDatalist.Name = "chkSumDatalist";
            this.chkSumDatalist.Size = new System.Drawing.Size(162, 16);
            this.chkSumDatalist.TabIndex = 10;
            this.chkSumDatalist.Text = "Summarize by datalist unit.";
            this.chkSumDatalist.UseVisualStyleBackColor = true;
            // 
            // chkOutputAverage
            // 
            this.chkOutputAverage.AutoSize = true;
            this.chkOutputAverage.Location = new System.Drawing.Point(117, 22);
            this.chkOutputAverage.Name = "chkOutputAverage";
            this.chkOutputAverage.Size = new System.Drawing.Size(66, 16);
            this.chkOutputAverage.TabIndex = 9;
            this.chkOutputAverage.Text = "Average";
            this.chkOutputAverage.UseVisualStyleBackColor = true;
            // 
            // chkOutputTotal
            // 
            this.chkOutputTotal.AutoSize = true;
            this.chkOutputTotal.Enabled = false;
            this.chkOutputTotal.Location = new System.Drawing.Point(420, 22);
            this.chkOutputTotal.Name = "chkOutputTotal";
            this.chkOutputTotal.Size = new System.Drawing.Size(50, 16);
            this.chkOutputTotal.TabIndex = 8;
            this.chkOutputTotal.Text = "Total";
            this.chkOutputTotal.UseVisualStyleBackColor = true;
            this.chkOutputTotal.Visible = false;
            // 
            // chkOutputIndiv
            // 
            this.chkOutputIndiv.AutoSize = true;
            this.chkOutputIndiv.Location = new System.Drawing.Point(18, 22);
            this.chkOutputIndiv.Name = "chkOutputIndiv";
            this.chkOutputIndiv.Size = new System.Drawing.Size(72, 16);
            this.chkOutputIndiv.TabIndex = 7;
            this.chkOutputIndiv.Text = "Individual";
            this.chkOutputIndiv.UseVisualStyleBackColor = true;
            // 
            // chkDatalistAllCheck
            // 
            this.chkDatalistAllCheck.AutoSize = true;
            this.chkDatalistAllCheck.Location = new System.Drawing.Point(13, 179);
            this.chkDatalistAllCheck.Name = "chkDatalistAllCheck";
            this.chkDatalistAllCheck.Size = new System.Drawing.Size(108, 16);
            this.chkDatalistAllCheck.TabIndex = 35;
            this.chkDatalistAllCheck.Text = "All check on/off";
            this.chkDatalistAllCheck.UseVisualStyleBackColor = true;
            // 
            // chkOutput
            // 
            this.chkOutput.AutoSize = true;
            this.chkOutput.Location = new System.Drawing.Point(24, 243);
            this.chkOutput.Name = "chkOutput";
            this.chkOutput.Size = new System.Drawing.Size(58, 16);
            this.chkOutput.TabIndex = 6;
            this.chkOutput.Text = "Output";
            this.chkOutput.UseVisualStyleBackColor = true;
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(353, 234);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(75, 23);
            this.btnSet.TabIndex = 16;
            this.btnSet.Text = "Set";
            this.btnSet.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(430, 234);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 17;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // pnlHdfFile
            // 
            this.pnlHdfFile.Controls.Add(this.btnHdfLoad);
            this.pnlHdfFile.Controls.Add(this.label2);
            this.pnlHdfFile.Controls.Add(this.btnHdfFileBrowse);
            this.pnlHdfFile.Controls.Add(this.txtHdfFile);
            this.pnlHdfFile.Location = new System.Drawing.Point(12, 27);
            this.pnlHdfFile.Name = "pnlHdfFile";
            this.pnlHdfFile.Size = new System.Drawing.Size(531, 54);
            this.pnlHdfFile.TabIndex = 43;
            // 
            // btnHdfLoad
            // 
            this.btnHdfLoad.Location = new System.Drawing.Point(445, 6);
            this.btnHdfLoad.Name = "btnHdfLoad";
            this.btnHdfLoad.Size = new System.Drawing.Size(75, 23);
            this.btnHdfLoad.TabIndex = 17;
            this.btnHdfLoad.Text = "Load";
            this.btnHdfLoad.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "Hdf file:";
            // 
            // btnHdfFileBrowse
            // 
            this.btnHdfFileBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnHdfFileBrowse.Image")));
            this.btnHdfFileBrowse.Location = new System.Drawing.Point(484, 30);
            this.btnHdfFileBrowse.Name = "btnHdfFileBrowse";
            this.btnHdfFileBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnHdfFileBrowse.TabIndex = 2;
            this.btnHdfFileBrowse.UseVisualStyleBackColor = true;
            // 
            // txtHdfFile
            // 
            this.txtHdfFile.AllowDrop = true;
            this.txtHdfFile.BackColor = System.Drawing.SystemColors.Window;
            this.txtHdfFile.Location = new System.Drawing.Point(3, 32);
            this.txtHdfFile.Name = "txtHdfFile";
            this.txtHdfFile.Size = new System.Drawing.Size(477, 19);
            this.txtHdfFile.TabIndex = 1;
            // 
            // fmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 675);
            this.Controls.Add(this.grpData);
            this.Controls.Add(this.pnlHdfFile);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.sttStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "fmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.sttStatus.ResumeLayout(false);
            this.sttStatus.PerformLayout();
            this.grpData.ResumeLayout(false);
            this.grpData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvDatalist)).EndInit();
            this.pnlDataInfo.ResumeLayout(false);
            this.pnlDataInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvIndex)).EndInit();
            this.grpOutput.ResumeLayout(false);
            this.grpOutput.PerformLayout();
            this.pnlText.ResumeLayout(false);
            this.pnlText.PerformLayout();
            this.pnlBinary.ResumeLayout(false);
            this.pnlBinary.PerformLayout();
            this.pnlHdfFile.ResumeLayout(false);
            this.pnlHdfFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
