using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using clsImgAggrPrj;
using RemoteTrance;
using RemoteTranceObject;

namespace PointPickViewer
{
    /// <summary>PointPick Viewer</summary>
    public partial class fmMain : Form
    {
        #region CONST定義
        /// <summary>
        /// アプリケーション名
        /// </summary>
        const string APP_NAME = "PointPickViewer";
        /// <summary>
        /// バージョン
        /// </summary>
        const string APP_VERSION = "1.1.9";
        /// <summary>
        /// 未読み込み時文字列
        /// </summary>
        const string DEF_STR = "---";
        /// <summary>
        /// フォーム幅
        /// </summary>
        const int FORM_WIDTH = 1000;
        /// <summary>
        /// フォーム高さ
        /// </summary>
        const int FORM_HEIGHT = 720;
        /// <summary>
        /// 描画間隔
        /// </summary>
        const int TIME_DRAW_INTERVAL = 1000;
        /// <summary>
        /// メモリタイマー
        /// </summary>
        const int TIM_TOTALMEMORY_UPDATE = 3000;
        /// <summary>
        /// グラフステップ数
        /// </summary>
        const int NUM_CHT_MAIN_STEP = 10;
        /// <summary>
        /// 描画間隔
        /// </summary>
        const int CHART_MAIN_GAPDEPTH = 700;
        /// <summary>
        /// 描画深さ
        /// </summary>
        private const int CHART_MAIN_DEPTH = 300;
        /// <summary>
        /// 初期表示傾き幅
        /// </summary>
        const int CHAR_DEF_INCLINATION = 8;
        /// <summary>
        /// 初期表示回転値
        /// </summary>
        const int CHAR_DEF_ROTATION = 9;
        /// <summary>
        /// Pythonインポートライブラリ名
        /// </summary>
        const string STR_IMPORT_PYTHON = "PointPickViewerPlot";
        /// <summary>
        /// 3Dプロットウィンドウタイトル
        /// </summary>
        const string STR_PLOT_WINDOW_TITLE = "3D plot";
        /// <summary>
        /// PythonDLL変数名
        /// </summary>
        const string STR_ENV_VAR_PYTHONNET_PYDLL = "PYTHONNET_PYDLL";
        /// <summary>
        /// PATH変数名
        /// </summary>
        const string STR_ENV_PATH = "PATH";
        /// <summary>
        /// Python DLL名
        /// </summary>
        static readonly string STR_PYTHON_DLL = (Environment.OSVersion.Platform == PlatformID.Unix) ? "libpython3.11.so.1.0" : "python39.dll";
        /// <summary>
        /// プロット拒否除算率
        /// </summary>
        const int PLOT_THINOUT_RATE = 5;
        /// <summary>
        /// 確認レベルエラー率
        /// </summary>
        const double ATENTION_ERROR_RATE = 0.8;
        /// <summary>
        /// メインプロット最大数
        /// </summary>
        private const int MainPlotMax = 100000;
        #endregion

        private clsMonitorDirectryFunc CLS_MONITOR;
        private bool m_bDebug;
        private bool m_bExternal;
        private bool m_bLogShow;
        private int m_iParentPid;
        private int m_iPid;
        private bool m_bOnMonitor;
        private fmMain.stIntRange m_stShowMainRange;
        private fmMain.stIntRange m_stEntryMainRange;
        private bool m_bLimitRange;
        private bool m_bLogX;
        private bool m_bLogY;
        private bool m_bColormapReverse;
        private Point m_posMouseCapture;
        private bool m_bMouseOn;
        private int m_iOnInclination;
        private int m_iOnRotation;
        private double m_dPoint;
        private double m_dEntryPoint;
        private Point m_pLocation;
        private bool m_bMonitorStop;
        private clsThreadFunc _cThread;
        private double m_dMainPlotColorStdDiv;
        private fmMain.emGraphSwitch m_emGraphSwitch;
        private bool m_bTransmittanceEnable;
        private clsRemoteServer CLS_SERVER;
        private int m_iDrawCount;
        private bool m_bSelectPlotOn;
        private bool m_bRowEnter;
        private int m_iStepInclination;
        private int m_iStepRotation;
        private int m_iSlopeOnCount;
        private bool m_bSlopeOn;
        private bool m_bPrcAction;
        private bool m_bAction;
        private bool m_bTrace;
        private bool m_bMonitor;
        private PointF POINTPICK_PLT_AREA_PX_ST;
        private PointF POINTPICK_PLT_AREA_PX_LT;
        private clsImgAggrPrj.clsConfigProcess CLS_CONFPRC;
        private ToolStripMenuItem[] MenuItem;
        private fmMain.clsProcessStartInfo[] m_arrMenuItem;
        private bool _bNoShowAtention;
        private bool _bPythonShow;
        private clsPythonFunc _cPython;
        private System.ComponentModel.IContainer components;
        private Timer tmDraw;
        private StatusStrip sttStatus;
        private ToolStripStatusLabel tsStatus;
        private ToolStripProgressBar tsProgress;
        private ToolStripStatusLabel tsMem;
        private Timer tmMemory;
        private Timer tmMonitor;
        private MenuStrip menuSt;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem outputToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private Panel pnlBack;
        private GroupBox grpDebug;
        private DataGridView dgvColorTable;
        private DataGridViewImageColumn clClr;
        private DataGridViewTextBoxColumn clR;
        private DataGridViewTextBoxColumn clG;
        private DataGridViewTextBoxColumn clB;
        private TextBox txtDebug;
        private Label label4;
        private NumericUpDown ntbDebugPoint;
        private Label label3;
        private Label lblDebugFileNum;
        private DataGridView dgvDebugSendData;
        private DataGridViewTextBoxColumn clDbNo;
        private DataGridViewTextBoxColumn clDbFile;
        private Label label2;
        private Button btnDebugSend;
        private ComboBox cmbDebugCommand;
        private Panel pnlChart;
        private System.Windows.Forms.DataVisualization.Charting.Chart chtPointPick;
        private Button btnLog;
        private Panel pnlInfo;
        private Label lblH_Pid;
        private Label lblPid;
        private Label lblH_DrawCount;
        private Label lblDrawCount;
        private Label lblH_ProcessUri;
        private Label lblProcessUri;
        private Label lblOutputType;
        private Label lblH_OutputType;
        private Label lblFileNum;
        private Button btnLogClear;
        private Label label1;
        private TextBox txtLog;
        private GroupBox grpDetail;
        private Label lblFileId;
        private Label lblFile;
        private Label lblH_I;
        private Label lblI;
        private Label lblH_Q;
        private Label lblQ;
        private Panel pnlAction;
        private Label lblActionMessage;
        private DataGridView dgvFileList;
        private Panel pnlAtention;
        private Button btnAtentionClose;
        private Label lblAtention;
        private DataGridView dgvAtentionItem;
        private DataGridViewTextBoxColumn dgInfoFile;
        private Label lblH_Transmittance;
        private Label lblTransmittance;
        private CheckBox ckbNoShow;
        private DataGridViewTextBoxColumn clNo;
        private DataGridViewTextBoxColumn clFile;
        private Button btnAllPlot;
        private ToolStripStatusLabel tsDebug;
        private Panel pnlPointPickSetting;
        private Button btnOutput;
        private GroupBox grpPointPickSetting;
        private Label label14;
        private Panel pnlDisplayRange;
        private Label label13;
        private NumericUpDown nudDisplayLast;
        private NumericUpDown nudDisplayStart;
        private RadioButton rdbDisplayRange;
        private RadioButton rdbDisplayAll;
        private Button btnSetCondition;
        private NumericUpDown ntbPoint;
        private Label label9;
        private NumericUpDown nudPlotMax;
        private Label label12;
        private Panel pnlGraphSwitch;
        private CheckBox ckbSwitchTransmittance;
        private CheckBox ckbSwitchPointPick;
        private Label lblPoint;
        private Label lblH_Point;
        private Label lblPlotMax;
        private Label lblMaxPointsHeader;
        private Label lblTitle;
        private Label lblDisplayPlot;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private Label lblDisplayRange;
        private Label label6;

        private clsImgAggrPrj.clsColorFunc CLS_COLORTABLE = new clsImgAggrPrj.clsColorFunc();
        /// <summary>プロットリストクリア</summary>
        private Button btnListClear;
        private readonly Color COLOR_SETTING_STRING = Color.MediumBlue;
        private readonly Color COLOR_HOVER_STRING = Color.Tomato;
        private readonly Color COLOR_DEF_STRING = SystemColors.WindowText;
        private clsImgAggrPrj.clsDblRange m_cXRangeReset = new clsImgAggrPrj.clsDblRange(double.NaN, double.NaN);
        private clsImgAggrPrj.clsDblRange m_cXRangeLogReset = new clsImgAggrPrj.clsDblRange(double.NaN, double.NaN);
        private clsImgAggrPrj.clsDblRange m_cYRangeReset = new clsImgAggrPrj.clsDblRange(double.NaN, double.NaN);
        private clsImgAggrPrj.clsDblRange m_cYRangeLogReset = new clsImgAggrPrj.clsDblRange(double.NaN, double.NaN);
        private clsImgAggrPrj.clsDblRange m_cMainXRange = new clsImgAggrPrj.clsDblRange(double.NaN, double.NaN);
        private clsImgAggrPrj.clsDblRange m_cMainYRange = new clsImgAggrPrj.clsDblRange(double.NaN, double.NaN);
        private clsImgAggrPrj.clsDblRange m_cMainColorRange = new clsImgAggrPrj.clsDblRange(double.NaN, double.NaN);
        private string m_sColormap = "hot";
        private string m_sAppTitle = "";
        private clsImgAggrPrj.emOutputType m_emOutputType = clsImgAggrPrj.emOutputType.NONE;
        private fmMain.stFileInfo m_stLastOutput = new fmMain.stFileInfo("", "");
        private string m_sStatusMsg = "";
        private string m_sProcessName = "";
        private string m_sProcessMarshal = "";
        private int m_iDrawInterval = 10;
        private int m_iSelectIndex = -1;
        private int m_iSelectBefIndex = -1;
        private clsPlotPointData m_cPointData = new clsPlotPointData();
        private string _sCurrentPath = "";
        private string _sBeforeEnvironmentalVariables = "";
        private string _sBeforePath = "";
        /// <summary>コンストラクタ</summary>
        public fmMain(string[] args)
        {
            InitializeComponent();
            // Without arguments the mode flags keep their defaults, so the viewer starts in normal
            // mode with debugging off.
            if (args.Length > 0)
            {
                // 引数がある場合は、引数により通常起動モードと外部連携モードを判断する
                SetStartingMode(args);
            }
            // m_bExternal, m_sProcessName and m_sProcessMarshal are set only by SetStartingMode,
            // which must run first.
            if (m_bExternal)
            {
                // 外部連携モードの場合はプロセス起動の準備を行う
                if ((m_sProcessName.Length > 0) && (m_sProcessMarshal.Length > 0))
                {
                    // The server starts only when both Process= and Marshal= were given. If either
                    // is missing, external mode runs without it.
                    StartServer(m_sProcessName, m_sProcessMarshal);
                }
                // m_pLocation comes from the Location= argument and stays at its default point
                // when that argument is absent.
                this.Location = m_pLocation;
            }
            else
            {
                // 通常起動時画面位置を取得し、フォームロケーション変更
                this.StartPosition = FormStartPosition.CenterScreen;
            }
            // The PID is read before Init because Init passes m_iPid to clsPythonFunc, and the
            // debug title shows it.
            Process currentProcess = Process.GetCurrentProcess();
            if (currentProcess != null)
            {
                m_iPid = currentProcess.Id;
                currentProcess.Dispose();
                currentProcess = null;
            }
            // The Python environment variables are set before Init so they are in place when
            // clsPythonFunc is created. A failure is only reported, and Init still runs.
            try
            {
                //-- Python-dll setting
                string pythonDllEnv = System.Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
                string setPythonDLL = STR_PYTHON_DLL;
                _sBeforeEnvironmentalVariables = "";
                // PYTHONNET_PYDLL names one library, so the default DLL name replaces any value
                // already set, which is only kept to be restored on exit.
                if ((pythonDllEnv != null) && (pythonDllEnv.ToString().Length > 0))
                {
                    // すでにセットされている場合
                    string befDllName = pythonDllEnv.ToString();
                    // The value found at startup is kept, so the setting from before this change
                    // stays known.
                    _sBeforeEnvironmentalVariables = befDllName;
                }
                // Without a target argument, this changes only this process's environment.
                System.Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, setPythonDLL);
                pythonDllEnv = System.Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
                //-- Paths setting
                string path = System.Environment.GetEnvironmentVariable(STR_ENV_PATH);
                path = System.Environment.GetEnvironmentVariable(STR_ENV_PATH);
                // The emb-python folder under the executable's folder goes to the front of PATH,
                // so DLLs in it are found before those in other PATH entries.
                string appPath = System.IO.Path.Combine(Application.StartupPath, "emb-python");
                _sBeforePath = "";
                if ((path != null) && (path.ToString().Length > 0))
                {
                    // すでにセットされている場合
                    string befPath = path.ToString();
                    // The PATH seen at startup is kept before AddEnvPath changes it.
                    _sBeforePath = befPath;
                }
                // Any %name% tokens in the path are expanded before it is compared with PATH
                // entries and added.
                string expandAppPath = System.Environment.ExpandEnvironmentVariables(appPath);
                this.AddEnvPath(expandAppPath);
                path = System.Environment.GetEnvironmentVariable(STR_ENV_PATH);
            }
            catch (System.Exception e)
            {
                clsCommonUtil.showMsg(string.Format("ERR: Env [{0}]", e.Message));
            }
            Init();
        }
        //-----------------------------
        //-- 初期化処理
        //-----------------------------
        #region 初期化処理
        /// <summary>環境変数(Path)に値を追加する</summary>
        /// <param name="paths">環境変数に追加する値</param>
        /// <remarks>引数の値が0以上の時、値を環境変数の先頭に連結する</remarks>
        private void AddEnvPath(params string[] paths)
        {
            // 環境変数(Path)をList<string>に
            List<string> envPaths = Environment.GetEnvironmentVariable(STR_ENV_PATH).Split(Path.PathSeparator).ToList();
            // Each non-empty value that is not already an exact entry is inserted at the front, so
            // later arguments end up ahead of earlier ones. For example, PATH "x" with values "a"
            // and "b" gives "b;a;x". Entries already present keep their place.
            foreach (string addValue in paths)
            {
                if (addValue.Length > 0)
                {
                    //--引数の値が0以上の時、値を環境変数の先頭に連結する
                    if (!(envPaths.Contains(addValue)))
                    {
                        envPaths.Insert(0, addValue);
                    }
                }
            }
            //--引数を連結後の環境変数(Path)をセット
            Environment.SetEnvironmentVariable(STR_ENV_PATH, string.Join(Path.PathSeparator.ToString(), envPaths), EnvironmentVariableTarget.Process);
        }
        /// <summary>プロセスマーシャラーの起動</summary>
        /// <param name="sProcess">プロセス名</param>
        /// <param name="sMarshal">マーシャル名</param>
        /// <remarks>通信用にマーシャラーを起動する</remarks>
        private void StartServer(string sProcess, string sMarshal)
        {
            // A second call keeps the existing server and ignores the new names.
            if (CLS_SERVER != null)
            {
                return;
            }
            CLS_SERVER = new clsRemoteServer(sProcess, sMarshal);
            // Removing the handler before adding it keeps exactly one subscription.
            CLS_SERVER.FileInfo.OnTrance -= new clsFileInfo.CallEventHandler(this.clsFileInfo_OnTrance);
            CLS_SERVER.FileInfo.OnTrance += new clsFileInfo.CallEventHandler(this.clsFileInfo_OnTrance);
        }
        /// <summary>初期化処理</summary>
        private void Init()
        {
            // デバッグ開始ログ
            if (m_bDebug)
            {
                tsDebug_SetText("--> Init()");
            }
            //-----
            // カラーテーブルの初期化
            //-----
            clsImgAggrPrj.clsColorInfo cBaseSt = new clsImgAggrPrj.clsColorInfo(255, 255, 255, 0);
            clsImgAggrPrj.clsColorInfo cBaseLt = new clsImgAggrPrj.clsColorInfo(255, 255, 0, 25);
            clsImgAggrPrj.clsColorInfo cBaseHt = new clsImgAggrPrj.clsColorInfo(255, 100, 100, 100);
            // The color table is built before SetControl, which fills dgvColorTable from it.
            CLS_COLORTABLE.createColorTable(20, 15, cBaseSt, cBaseLt, cBaseHt, null, clsImgAggrPrj.emColorTableMode.BALANCE_RGB_SHIFT, false, false);
            //-----
            // フォルダパスを実行パスに変更する
            //-----
            Environment.CurrentDirectory = Application.StartupPath;
            _sCurrentPath = clsCommonUtil.chkPathEnd(Application.StartupPath);
            //-----
            // サーバ環境設定
            //-----
            CLS_CONFPRC = new clsImgAggrPrj.clsConfigProcess();
            // If the system configuration fails to load, CLS_CONFPRC is null and InitControlMenu
            // adds no configured menus.
            if (!CLS_CONFPRC.loadSystem(_sCurrentPath))
            {
                CLS_CONFPRC = null;
            }
            //-----
            // 各関数初期化
            //-----
            _bNoShowAtention = false;
            // m_iPid and m_bDebug are passed in here, so both must already be set.
            _cPython = new clsPythonFunc(this, m_iPid, STR_IMPORT_PYTHON, STR_PLOT_WINDOW_TITLE, m_bDebug);
            _cThread = new clsThreadFunc(this, m_bDebug);
            //------------------------------
            // プロットエリアとステータス領域の設定。
            //------------------------------
            SetControl();           // コントロールの配置設定
            SetTabIndex();          // タブインデックスの設定
            SetCtrlZOrder();        // Z-オーダーの設定
            SetEvent();             // イベントハンドラ（クリック時処理、バー描画時処理）の動的追加
            InitChartPointPick();   // PointPick Chartのコンフィグ設定
            // This must run after SetControl, which empties txtLog; parameters logged any earlier
            // would be wiped.
            SetLogStartMode();      // 通常起動時、引数情報をログに保存
            //---メッセージ表示
            pnlAction_SetVisible(false, "");
            pnlAtention_SetVisible(false, "", null);
            //-----
            // フォームの最前面設定
            //-----
            this.ShowInTaskbar = true;
            Show();
            Activate();
        }
        /// <summary>起動モードの設定</summary>
        /// <param name="args">プログラム起動引数</param>
        private void SetStartingMode(string[] args)
        {
            string sValue = "";
            //-----
            // 外部連携、デバッグオフ時の変数初期化
            //-----
            m_bDebug = false;
            // Both flags are reset first so that only the arguments seen here can switch them on.
            m_bExternal = false;
            foreach (string arg in args)
            {
                if (Regex.IsMatch(arg, "^External="))
                {
                    sValue = arg.Replace("External=", "").Trim();
                    sValue = sValue.ToLower();
                    // Only "true", in any letter case, enables external mode. Once enabled, a
                    // later External= with another value does not turn it off.
                    if (sValue.Equals("true"))
                    {
                        m_bExternal = true;
                    }
                }
                else if (Regex.IsMatch(arg, "^Process="))
                {
                    // For Process=, Marshal= and Location=, a repeated argument overwrites the
                    // earlier one.
                    sValue = arg.Replace("Process=", "").Trim();
                    m_sProcessName = sValue;
                }
                else if (Regex.IsMatch(arg, "^Marshal="))
                {
                    sValue = arg.Replace("Marshal=", "").Trim();
                    m_sProcessMarshal = sValue;
                }
                else if (Regex.IsMatch(arg, "^Location="))
                {
                    sValue = arg.Replace("Location=", "").Trim();
                    m_pLocation = GetLocation(sValue);
                }
                else if (Regex.IsMatch(arg, "^Interval="))
                {
                    sValue = arg.Replace("Interval=", "").Trim();
                    // An Interval= value that cannot be parsed sets -1. When the argument is
                    // absent, the value stays 10.
                    if (!(int.TryParse(sValue, out m_iDrawInterval)))
                    {
                        m_iDrawInterval = -1;
                    }
                }
                else if (Regex.IsMatch(arg, "^MonitorPath="))
                {
                    sValue = arg.Replace("MonitorPath=", "").Trim();
                    // Whichever of MonitorPath=, Extension= or Prefix= comes first creates the
                    // monitor, so their order does not matter. Only MonitorPath= turns monitoring
                    // on.
                    if (CLS_MONITOR == null)
                    {
                        CLS_MONITOR = new clsMonitorDirectryFunc();
                    }
                    CLS_MONITOR.MonitorPath = sValue;
                    m_bOnMonitor = true;
                }
                else if (Regex.IsMatch(arg, "^Extension="))
                {
                    sValue = arg.Replace("Extension=", "").Trim();
                    // Only the whole value is trimmed, so "csv, txt" yields "csv" and " txt" with
                    // the space kept.
                    string[] sValueSplit = sValue.Split(',');
                    if (CLS_MONITOR == null)
                    {
                        CLS_MONITOR = new clsMonitorDirectryFunc();
                    }
                    CLS_MONITOR.SetFileExtension(sValueSplit);
                }
                else if (Regex.IsMatch(arg, "^Prefix="))
                {
                    sValue = arg.Replace("Prefix=", "").Trim();

                    string[] sValueSplit = sValue.Split(',');
                    if (CLS_MONITOR == null)
                    {
                        CLS_MONITOR = new clsMonitorDirectryFunc();
                    }
                    CLS_MONITOR.SetFilePrefix(sValueSplit);
                }
                else if (Regex.IsMatch(arg, "^Debug="))
                {
                    sValue = arg.Replace("Debug=", "").Trim();
                    int iDebug = 0;
                    // Only a positive integer turns debug on; "0", "-1" or "yes" leave it off.
                    if ((int.TryParse(sValue, out iDebug)) && (iDebug > 0))
                    {
                        m_bDebug = true;
                    }
                }
                else if (Regex.IsMatch(arg, "^ParentPID="))
                {
                    sValue = arg.Replace("ParentPID=", "").Trim();
                    // A non-numeric value gives 0, which the start log shows as "None.".
                    if (!(int.TryParse(sValue, out m_iParentPid)))
                    {
                        m_iParentPid = 0;
                    }
                }
            }
        }
        /// <summary>
        /// 起動時のパラメーターを保存する
        /// </summary>
        private void SetLogStartMode()
        {
            string sMonitorPath = "";
            string sPrefix = "";
            string sExtension = "";
            if (CLS_MONITOR != null)
            {
                sMonitorPath = CLS_MONITOR.MonitorPath;
                // Extensions and prefixes are joined with commas, so {"csv","txt"} becomes
                // "csv,txt". Without a monitor, all three fields are logged empty.
                if (CLS_MONITOR.Extension.Length > 0)
                {
                    foreach (string ext in CLS_MONITOR.Extension)
                    {
                        if (sExtension.Length > 0)
                        {
                            sExtension = sExtension + ",";
                        }
                        sExtension = sExtension + ext;
                    }
                }
                if (CLS_MONITOR.Prefix.Length > 0)
                {
                    foreach (string pre in CLS_MONITOR.Prefix)
                    {
                        if (sPrefix.Length > 0)
                        {
                            sPrefix = sPrefix + ",";
                        }
                        sPrefix = sPrefix + pre;
                    }
                }
            }
            string sParent = "None.";
            if (m_iParentPid > 0)
            {
                sParent = m_iParentPid.ToString();
            }
            string sLog = "Start --> " + "\r\n";
            sLog = sLog + " -External=" + m_bExternal.ToString() + ", ";
            sLog = sLog + "Location=" + m_pLocation.ToString() + "\r\n";
            sLog = sLog + " -ParentPID=" + sParent + "\r\n";
            sLog = sLog + " -Process=" + m_sProcessName + ", ";
            sLog = sLog + "Marshal=" + m_sProcessMarshal + "\r\n";
            sLog = sLog + " -MonitorPath=" + sMonitorPath + "\r\n";
            sLog = sLog + " -Extension=" + sExtension + ", ";
            sLog = sLog + "Prefix=" + sPrefix + "\r\n";
            sLog = sLog + " -Intarval=" + m_iDrawInterval.ToString() + ", ";
            sLog = sLog + "Debug=" + m_bDebug.ToString() + "\r\n";
            txtLog_SetLog(sLog);
        }
        /// <summary>コントロールの初期化（デバッグ）</summary>
        private void SetControlDebug()
        {
            clsImgAggrPrj.clsGuiUtil.BeginUpdate(this);
            //-----
            // フォームのタイトル、フォーム幅インテグレーション表示
            //-----
            SetTitleStatus();
            FormBorderStyle = FormBorderStyle.Sizable;
            //-----
            // デバッグ画面表示
            //-----
            grpDebug.Enabled = true;
            dgvDebugSendData.AllowDrop = true;
            dgvDebugSendData.Enabled = true;
            lblH_ProcessUri.Visible = true;
            lblProcessUri.Visible = true;
            tsMem.Visible = true;
            tmMonitor.Enabled = true;
            clsImgAggrPrj.clsGuiUtil.EndUpdate(this);
        }
        /// <summary>タイトルにステータスを表示する</summary>
        /// <param name="sStatus">ステータス名</param>
        /// <remarks>引数のステータス名をタイトルに表示する。ステータス省略時は、タイトルにバージョン名のみ表示する</remarks>
        private void SetTitleStatus(string sStatus = "")
        {
            // m_sAppTitle is empty until SetControl sets it, so a call before then shows no
            // application name.
            string sViewTitle = m_sAppTitle;
            // With status "Busy" in debug mode, the title reads "PointPickViewer 1.1.9 [Busy] -
            // DEBUG [PID: 1234]".
            if (sStatus.Length > 0)
            {
                sViewTitle = sViewTitle + " [" + sStatus + "]";
            }
            if (m_bDebug)
            {
                sViewTitle = sViewTitle + string.Format(" - DEBUG [PID: {0}]", m_iPid);
            }
            Text = sViewTitle;
            // Refresh repaints at once, so the new title shows even while the UI thread stays
            // busy.
            Refresh();
        }
        /// <summary>
        /// コントロールの初期設定
        /// </summary>
        /// <remarks>全てのコントロールを初期値に設定。</remarks>
        private void SetControl()
        {
            if (m_bDebug)
            {
                tsDebug_SetText("--> SetControl()");
            }
            //-----
            // フォームのタイトル、フォーム幅インテグレーション表示
            //-----
            m_sAppTitle = APP_NAME + " " + APP_VERSION;
            SetTitleStatus();
            InitStringColor();
            InitControlMenu();
            m_bLogShow = true;
            form_ShowLog();
            //-----
            // デバッグ画面は非表示
            //-----
            FormBorderStyle = FormBorderStyle.FixedSingle;
            if (m_bDebug == true)
            {
                FormBorderStyle = FormBorderStyle.Sizable;
            }
            // The panel is centered on the form's outer width; a width of 1000 with a 400-wide
            // panel gives Left 300. Vertically it is centered over pnlChart.
            pnlAction.Left = (this.Width - pnlAction.Width) / 2;
            pnlAction.Top = pnlChart.Top + (pnlChart.Height - pnlAction.Height) / 2;
            lblActionMessage.Top = (pnlAction.Height - lblActionMessage.Height) / 2;
            //-----
            // 確認パネルの配置
            //-----
            pnlAtention.Left = this.Width - 30 - pnlAtention.Width;
            pnlAtention.Top = this.Height - 150 - pnlAtention.Height;
            btnAtentionClose.Left = (pnlAtention.Width - btnAtentionClose.Width) / 2;
            btnAtentionClose.Top = pnlAtention.Height - 5 - btnAtentionClose.Height;
            //-----
            // 選択判定領域設定
            //-----
            lblOutputType.Left = lblH_OutputType.Left + lblH_OutputType.Width + 2;
            lblPoint.Left = lblH_Point.Left + lblH_Point.Width + 2;
            SetPickInfo(clsImgAggrPrj.emOutputType.NONE, 0, true);
            //-----
            // グリッドヘッダー初期化(画像名はセンタリング)
            //-----
            dgvFileList.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            //-----
            // 入力コントロール初期値
            //-----
            ntbPoint.DecimalPlaces = 7;
            // Decimal.MaxValue leaves these inputs with no practical upper limit, and a minimum of
            // zero keeps them from going negative.
            ntbPoint.Maximum = Decimal.MaxValue;
            ntbPoint.Minimum = Decimal.Zero;
            ntbPoint.Increment = 0.01m;
            ntbPoint.Value = Decimal.Zero;
            ntbDebugPoint.DecimalPlaces = 7;
            ntbDebugPoint.Maximum = Decimal.MaxValue;
            ntbDebugPoint.Minimum = Decimal.Zero;
            ntbDebugPoint.Value = Decimal.Zero;
            nudPlotMax.DecimalPlaces = 0;
            nudPlotMax.Maximum = Decimal.MaxValue;
            nudPlotMax.Minimum = Decimal.Zero;
            nudPlotMax.Increment = Decimal.One;
            nudDisplayStart.DecimalPlaces = 0;
            nudDisplayStart.Maximum = Decimal.MaxValue;
            nudDisplayStart.Minimum = Decimal.Zero;
            nudDisplayStart.Increment = Decimal.One;
            nudDisplayStart.Value = Decimal.Zero;
            nudDisplayLast.DecimalPlaces = 0;
            nudDisplayLast.Maximum = Decimal.MaxValue;
            nudDisplayLast.Minimum = Decimal.Zero;
            nudDisplayLast.Increment = Decimal.One;
            nudDisplayLast.Value = Decimal.Zero;
            rdbDisplayAll.Checked = true;
            rdbDisplayRange.Checked = false;
            pnlDisplayRange.Enabled = rdbDisplayRange.Checked;
            //---メッセージ表示
            pnlAction_SetVisible(true);
            //-----
            // ファイルリスト設定
            //-----
            dgvFileList.AllowDrop = true;
            dgvFileList.Enabled = true;
            string uri = DEF_STR;
            // The URI shows "---" when there is no server. When a process name was given, "/" and
            // the marshal name are appended even without a server, for example "---/name".
            if ((CLS_SERVER != null) && (CLS_SERVER.ProcessUri.Length > 0))
            {
                uri = CLS_SERVER.ProcessUri;
            }
            if (m_sProcessName.Length > 0)
            {
                uri = uri + "/" + m_sProcessMarshal;
            }
            lblProcessUri.Text = uri;
            //-----
            // 文字表示限定
            //-----
            lblH_ProcessUri.Visible = m_bDebug;
            lblProcessUri.Visible = m_bDebug;
            lblMaxPointsHeader.Visible = m_bDebug;
            lblPlotMax.Visible = m_bDebug;
            lblPlotMax_SetText(MainPlotMax);
            lblDisplayRange.Text = DEF_STR;
            clsImgAggrPrj.clsGuiUtil.lbl_SetTextDouble(lblPoint, 0, clsImgAggrPrj.clsCommonUtil.getFormatToString(7));
            tsMem.Visible = m_bDebug;
            grpDebug.Enabled = m_bDebug;
            clsImgAggrPrj.clsGuiUtil.dgv_Clear(dgvDebugSendData);
            clsImgAggrPrj.clsGuiUtil.lblFileNum_SetText(lblDebugFileNum, 0, true);
            //-----
            // PID
            //-----
            Process currentProcess = Process.GetCurrentProcess();
            string sProcessId = currentProcess.Id.ToString();
            // The Process object is released right after its ID is read.
            currentProcess.Close();
            currentProcess.Dispose();
            lblPid.Text = sProcessId;
            //-----
            // 各コントロールの初期化
            //-----
            ckbNoShow.Checked = false;
            cmbDebugCommand_SetItem();
            cmbDebugCommand.SelectedIndex = -1;
            cmbDebugCommand.Text = DEF_STR;
            lblDrawCount_Set(0, true);
            SetStatuslbl("");
            SetTotalMem(DEF_STR);
            tsProgress_Visible(false);
            tsDebug_SetText("");
            clsImgAggrPrj.clsGuiUtil.dgv_Clear(dgvDebugSendData);
            lblDisplayPlot_SetVisible(false);
            // 表示範囲初期化
            bool bInitBool = true;
            rdbDisplayAll.Checked = bInitBool;
            rdbDisplayRange.Checked = !bInitBool;
            pnlDisplayRange.Enabled = rdbDisplayRange.Checked;
            //-----
            // タイマー設定
            //-----
            tmDraw.Interval = TIME_DRAW_INTERVAL;
            // The draw timer starts off, and the monitor timer runs only in debug mode. The memory
            // timer always runs.
            tmDraw.Enabled = false;              // 画像描画スレッドタイマ
            tmMemory.Interval = TIM_TOTALMEMORY_UPDATE;
            tmMemory.Enabled = true;
            tmMonitor.Interval = TIME_DRAW_INTERVAL;
            tmMonitor.Enabled = m_bDebug;
            clsImgAggrPrj.clsGuiUtil.lblFileNum_SetText(lblFileNum, dgvFileList, 0, true);
            lblH_Q_SetText(clsImgAggrPrj.emOutputType.NONE, true);
            SetDetailInfo(-1);
            SetShowRange();
            SetMainInfo();
            // The log is cleared here, which is why Init writes the startup parameters only after
            // SetControl returns.
            txtLog.Text = "";
            txtDebug.Text = "";
            dgvColorTable_SetAll();
            // Checking both switches matches the Both graph state set next.
            ckbSwitchPointPick.Checked = true;
            ckbSwitchTransmittance.Checked = true;
            m_emGraphSwitch = emGraphSwitch.Both;
        }
        /// <summary>コントロールの初期設定（メニュー）</summary>
        private void InitControlMenu()
        {
            // Menus are added only when a configuration was loaded and lists at least one menu
            // entry. Otherwise MenuItem and m_arrMenuItem stay null.
            if (CLS_CONFPRC != null && CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu.Count > 0)
            {
                // Layout is suspended while items are added and performed once at the end.
                SuspendLayout();
                List<ToolStripMenuItem> masterToolStripMenuItem = new List<ToolStripMenuItem>();
                List<ToolStripMenuItem> subMenuItem = new List<ToolStripMenuItem>();
                List<clsProcessStartInfo> subProcessItem = new List<clsProcessStartInfo>();

                masterToolStripMenuItem.Add(fileToolStripMenuItem);
                // Processing
                for (int i = 0; i < CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu.Count; i++)
                {
                    ToolStripMenuItem mnuTmp = new ToolStripMenuItem();
                    mnuTmp.Text = CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].MenuName;
                    mnuTmp.ToolTipText = CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].MenuName;
                    //--
                    ToolStripMenuItem[] subMnu = new ToolStripMenuItem[CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc.Count];
                    for (int j = 0; j < CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc.Count; j++)
                    {
                        subMnu[j] = new ToolStripMenuItem();
                        // Each sub-item name is the menu name plus a two-digit index starting at
                        // 1, for example "Tools01" and "Tools02". The same name is stored in the
                        // matching clsProcessStartInfo.
                        subMnu[j].Name = $"{CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].MenuName}{j + 1:00}";
                        subMnu[j].Size = new System.Drawing.Size(159, 22);
                        subMnu[j].Text = CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc[j].Menu;
                        //--
                        clsProcessStartInfo psiTmp = new clsProcessStartInfo(subMnu[j].Name,
                                                                         CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc[j].Exe,
                                                                         CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu[i].CustomFunc[j].Args);
                        // Items go into both lists together, so index k of MenuItem and of
                        // m_arrMenuItem refers to the same entry across all menus.
                        subMenuItem.Add(subMnu[j]);
                        subProcessItem.Add(psiTmp);
                    }
                    // A menu with no custom functions still gets added, with an empty drop-down.
                    mnuTmp.DropDownItems.AddRange(subMnu);
                    masterToolStripMenuItem.Add(mnuTmp);
                }
                menuSt.Items.AddRange(masterToolStripMenuItem.ToArray());
                ResumeLayout(false);
                PerformLayout();
                MenuItem = subMenuItem.ToArray();
                m_arrMenuItem = subProcessItem.ToArray();
            }
        }
        #endregion
    }
}
