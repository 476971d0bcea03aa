/*
 * Main window of the analysis tool. The constructor reads command-line switches, and Init then
 * loads the shared config objects and decides which external programs can be linked: autorg.exe
 * under the ATSAS path, and autorg_talvitec. Init then hands those objects to the two user
 * controls it lays out side by side. The plot list object _cAnaPlt is passed by reference to the
 * controls and to each plot window opened through AddFrmAnaPlt, and uclAna redraws its list from
 * it. The status strip shows a job label, a progress bar and, in debug mode only, a memory figure
 * refreshed by a timer. On closing, a running autorg_talvitec server is asked to stop and is
 * waited for.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics;

using clsImgAggrPrj;
using PointPickViewer;
using System.Threading;

namespace NorleTor
{
	public class fmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Built-in name and version, used when no parent values were passed; the title bar and
        /// About box use these directly.
        /// </summary>
        private const string APP_NAME = "AnalysisTool";
        private const string APP_VERSION = "0.0.22";

        /// <summary>
        /// Returns the parent application's name when one was passed as ParentApp=, otherwise
        /// APP_NAME.
        /// </summary>
        public string AppName
        {
            get
            {
                string sAppName = ParentAppName;

                if (sAppName.Length == 0)
                {
                    sAppName = APP_NAME;
                }

                return sAppName;
            }
        }

        /// <summary>
        /// Same fallback as AppName: the ParentVersion= argument if non-empty, else APP_VERSION.
        /// </summary>
        public string Version
        {
            get
            {
                string sAppVer = ParentVersion;

                if (sAppVer.Length == 0)
                {
                    sAppVer = APP_VERSION;
                }

                return sAppVer;
            }
        }
        /// <summary>
        /// Set only by GetArguments; stays empty unless the matching argument is given.
        /// </summary>
        public string ParentAppName
        {
            get; private set;
        } = "";
        public string ParentVersion
        {
            get; private set;
        } = "";

        /// <summary>
        /// Pixel sizes applied in InitControl, overriding the designer size of the form.
        /// </summary>
        private const int FORM_HEIGHT = 720;
        private const int FORM_WIDTH = 1280;

        private const int LEFT_WIDTH = 574;
        private const int LEFT_HEIGHT = 631;

        /// <summary>
        /// Left edge of the list control; InitControl places it one pixel further left, at 630.
        /// </summary>
        private const int RIGHT_LEFT = 631;
        private const int RIGHT_TOP = 0;
        private const int RIGHT_WIDTH = 635;
        private const int RIGHT_HEIGHT = 631;

        /// <summary>
        /// Timer interval in milliseconds for the memory readout.
        /// </summary>
        private const int TOTALMEMORY_UPDATE = 3000;

        /// <summary>
        /// Process name checked on closing to decide whether the server must be shut down.
        /// </summary>
        private const string APP_AUTORG_TALVITEC = "autorg_talvitec.exe";
        private const string DAT_AUTORG_TALVITEC = "autorg_talvitec_client.bat";
        private const string APP_AUTORG_TALVITEC_PATH = @"autorg_talvitec\";
        private const string LIB_AUTORG_TALVITEC = @"lib\";

        public string[] SAVE_FILE_EXTENSION = new string[] { ".dat" };

        /// <summary>
        /// Placeholder shown in the memory label until the first timer tick.
        /// </summary>
        private const string DEF_STR = "---";

        /// <summary>
        /// Starts true, but InitSetting overwrites it from the system config.
        /// </summary>
        private bool _bDebug = true;

        private clsImgAggrPrj.clsConfigProcess _cConfPrc = null;

        private string _sCurrentPath = "";
        private string _sStatusMsg = "";

        private clsAnalysisPlot _cAnaPlt = new clsAnalysisPlot();

        /// <summary>
        /// Link flags for external programs; a struct, so each consumer receiving it gets a copy of
        /// the values at that moment.
        /// </summary>
        private stLinkageExternalExe _stLinkageExtExe;

        private int _iPid = 0;
        private int _iParentPid = 0;
        /// <summary>
        /// Set from the Flounder= argument; when true the ATSAS lookup and the third-party credits
        /// are skipped.
        /// </summary>
        private bool _bFlounder = false;

        private clsAnalysisToolConfigProcess _cAnaConfPrc = null;

        private bool _bAutoPanelMove;
        private Point _pAutoPanelPos;

        public readonly Color COLOR_DGV_COUNTER_NON = Color.FromArgb(255, 119, 102);
        public readonly Color COLOR_SETTING_STRING = Color.MediumBlue;
        public readonly Color COLOR_BACKGROUND = SystemColors.GradientInactiveCaption;
        public readonly Color COLOR_INFO_BACK = Color.AliceBlue;
        public readonly Color COLOR_IMG_BACK = Color.LightSlateGray;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip ttpBtn;
        private System.Windows.Forms.Timer tmMemory;
        private System.Windows.Forms.MenuStrip msMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Panel pnlBack;
        private System.Windows.Forms.StatusStrip sttStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.ToolStripStatusLabel tsMem;
        private uclAnaLst uclAna;
        private uclAnaControl uclCtrlAna;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configSettingToolStripMenuItem;
        

        /// <summary>
        /// Arguments must be parsed before Init because InitSetting and InitControl read the flags
        /// they set.
        /// </summary>
        public fmMain(string[] args)
		{
            InitializeComponent();

            GetArguments(args);
            Init();
        }

        /// <summary>
        /// Creates the tool's own config object and loads it from the program folder; returns false
        /// on load failure.
        /// </summary>
        private bool GetAnaSys()
        {
            _cAnaConfPrc = new clsAnalysisToolConfigProcess();
            return _cAnaConfPrc.LoadAnaSystem(_sCurrentPath);
        }

        /// <summary>
        /// Each argument is matched by its prefix and the rest becomes the value; unknown arguments
        /// are ignored. Example: "ParentPID=4312" sets _iParentPid to 4312, while "ParentPID=abc"
        /// fails TryParse and leaves it at 0.
        /// </summary>
        private void GetArguments(string[] args)
        {
            if (0 < args.Length)
            {
                foreach (string argument in args)
                {
                    int iArg = 0;
                    string sArg = "";
                    #region ParentParam
                    if (System.Text.RegularExpressions.Regex.IsMatch(argument, @"^ParentPID="))
                    {
                        iArg = 0;

                        // Replace removes every occurrence of the prefix, not only the leading
                        // one.
                        sArg = argument.Replace("ParentPID=", "");

                        if (int.TryParse(sArg, out iArg))
                        {
                            _iParentPid = iArg;
                        }

                        continue;
                    }
                    if (System.Text.RegularExpressions.Regex.IsMatch(argument, @"^ParentApp="))
                    {
                        sArg = argument.Replace("ParentApp=", "");
                        ParentAppName = sArg;
                        continue;
                    }
                    if(System.Text.RegularExpressions.Regex.IsMatch(argument, @"^ParentVersion="))
                    {
                        sArg = argument.Replace("ParentVersion=", "");
                        ParentVersion = sArg;
                        continue;
                    }
                    #endregion

                    if (System.Text.RegularExpressions.Regex.IsMatch(argument, @"^Flounder="))
                    {
                        //Flounder疑似起動
                        sArg = argument.Replace("Flounder=", "");
                        iArg = 0;
                        if (int.TryParse(sArg, out iArg))
                        {
                            // Only a positive number turns the mode on; "Flounder=0" leaves it
                            // off.
                            if (iArg > 0)
                            {
                                _bFlounder = true;
                            }
                        }
                        continue;
                    }

                    if (System.Text.RegularExpressions.Regex.IsMatch(argument, @"^Debug="))
                    {
                        //Debug疑似起動
                        sArg = argument.Replace("Debug=", "");
                        iArg = 0;
                        if (int.TryParse(sArg, out iArg))
                        {
                            // A positive value sets debug on, but InitSetting later replaces it
                            // from the config: if the config Debug entry is empty the flag becomes
                            // false.
                            if (iArg > 0)
                            {
                                _bDebug = true;
                            }
                        }
                        continue;
                    }
                }
            }
        }

        void Init()
        {
            // Makes relative paths used by the config loaders resolve against the executable's
            // folder.
            Environment.CurrentDirectory = Application.StartupPath;
            _sCurrentPath = clsImgAggrPrj.clsCommonUtil.chkPathEnd(Application.StartupPath);
            // Normalises forward slashes so later concatenations use the platform separator.
            _sCurrentPath = _sCurrentPath.Replace('/', Path.DirectorySeparatorChar);
            System.Diagnostics.Process p = System.Diagnostics.Process.GetCurrentProcess();
            if (p != null)
            {
                // Own process id, shown in the debug title suffix.
                _iPid = p.Id;
                p.Dispose();
                p = null;
            }

            // Must precede InitControl, which passes the config objects, link flags and final
            // debug flag to the controls.
            InitSetting(_sCurrentPath);

            
            InitControl();
            InitEvent();
            
            SetCtrlZOrder();
            SetTabIndex();
            SetStatuslbl("");
            SetTotalMem(DEF_STR);
            tsProgress_Visible(false);

            // Memory label refreshes every 3000 ms from here on.
            tmMemory.Interval = TOTALMEMORY_UPDATE;
            tmMemory.Enabled = true;
        }

        void InitControl()
        {
            #region Form
            string sDebug = "";
            // Debug suffix example: PID 5120 with parent 4312 gives " - DEBUG [PID: 5120]
            // [ParentPID: 4312]".
            if (_bDebug)
            {
                sDebug = String.Format(" - DEBUG [PID: {0}]", _iPid);
                if (_iParentPid > 0)
                {
                    sDebug += String.Format(" [ParentPID: {0}]", _iParentPid);
                }
            }

            string sExp = "";
            if (_bFlounder)
            {
                sExp = " FLOUNDER Ver.";
            }

            this.Text = APP_NAME + " " + APP_VERSION + sExp + sDebug;
            this.Width = FORM_WIDTH;
            this.Height = FORM_HEIGHT;

            this.MaximizeBox = false;

            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            #endregion
            #region uclAna
            // Both controls receive the same _cAnaPlt instance, so entries added by one appear in
            // the other.
            uclAna.Init(_cAnaPlt, this, _bFlounder, _bDebug);
            uclAna.Height = RIGHT_HEIGHT;
            uclAna.Width = RIGHT_WIDTH;
            uclAna.Left = RIGHT_LEFT - 1;
            uclAna.Top = RIGHT_TOP;
            uclAna.BackColor = COLOR_BACKGROUND;
            // Anchored right so the list keeps its distance from the right edge when the form is
            // resized.
            uclAna.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            uclAna.Visible = true;
            uclAna.Enabled = true;
            #endregion
            #region uclCtrlAna
            uclCtrlAna.Visible = true;
            // _stLinkageExtExe is copied into the control here, so flag changes made on the form
            // afterwards do not reach it.
            uclCtrlAna.Init(this, _cAnaPlt, _cConfPrc, _cAnaConfPrc, _stLinkageExtExe, _bFlounder, _bDebug);
            uclCtrlAna.Left = 0;
            uclCtrlAna.Top = 0;
            #endregion
        }

        void InitEvent()
        {
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);

            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            this.configSettingToolStripMenuItem.Click += new System.EventHandler(this.configSettingToolStripMenuItem_Click);
            
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fmMain_FormClosed);

            this.tmMemory.Tick += new System.EventHandler(this.tmMemory_Tick);
        }
		
		void SetTabIndex()
		{
            
        }

        /// <summary>
        /// The panel goes to the front first, then the controls inside it, with uclAna ending on
        /// top.
        /// </summary>
        void SetCtrlZOrder()
        {
            pnlBack.BringToFront();
            uclCtrlAna.BringToFront();
            uclAna.BringToFront();
        }

        /// <summary>
        /// Runs only when a path is configured but the file is missing. It tries each entry of
        /// ATSAS_DEF_PATH in order and keeps the first existing one. Example: defaults [A, B], A
        /// missing, B present: the loop checks A, then B succeeds, so B is saved and linkage set.
        /// If none exist, the config is left unchanged.
        /// </summary>
        private void SetAtsasPath()
        {
            string sPath = _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe;

            if(sPath.Length > 0)
            {
                int i = 0;

                bool bChk = clsCommonUtil.chkFileExists(sPath);

                if (!bChk)
                {
                    for (; !bChk;)
                    {
                        if (i >= _cAnaConfPrc.ATSAS_DEF_PATH.Length)
                        {
                            break;
                        }

                        bChk = clsCommonUtil.chkFileExists(_cAnaConfPrc.ATSAS_DEF_PATH[i]);

                        sPath = _cAnaConfPrc.ATSAS_DEF_PATH[i];

                        ++i;
                    }

                    if (bChk)
                    {
                        _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe = sPath;
                        _cAnaConfPrc.SaveAnaSystem(clsImgAggrPrj.clsCommonUtil.chkPathEnd(Application.StartupPath));

                        _stLinkageExtExe.bLinkageAtsas = true;
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: system config, then analysis config (creating _cAnaConfPrc), then the
        /// ATSAS lookup, link flags, default-path fallback, and finally the debug flag.
        /// </summary>
        void InitSetting(string sPath)
        {
            _cConfPrc = new clsImgAggrPrj.clsConfigProcess();

            string sErrMsg = "";

            if (!_cConfPrc.fixSpell(sPath))
            {
                sErrMsg = _cConfPrc.ErrMsg;
            }

            if (!_cConfPrc.loadSystem(sPath))
            {
                sErrMsg = "[SYSTEM] " + _cConfPrc.ErrMsg;
            }

            // GetAnaSys creates _cAnaConfPrc, so every later reference to it depends on this call.
            if (!GetAnaSys())
            {
                sErrMsg += _cAnaConfPrc.ErrMsg;
            }

            #region atsasのインストールチェック
            //未設定の時、環境変数より取得.
            if (_cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe.Length == 0)
            {
                // When no autorg path is set, it is derived from the ATSAS environment variable as
                // its bin\autorg.exe and saved only if that file exists.
                if (!_bFlounder)
                {
                    try
                    {
                        if (Environment.GetEnvironmentVariable("ATSAS") != null)
                        {
                            //atsasのパス.
                            string sATSAS = Environment.GetEnvironmentVariable("ATSAS").ToString();
                            // Strips quotes that often surround paths in environment variables.
                            sATSAS = sATSAS.Replace("\"", "");

                            if (sATSAS.Length > 0)
                            {
                                sATSAS = clsImgAggrPrj.clsCommonUtil.chkPathEnd(sATSAS);

                                string sAutorg = sATSAS + @"bin\autorg.exe";

                                if (clsImgAggrPrj.clsCommonUtil.chkFileExists(sAutorg))
                                {
                                    _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe = sAutorg;
                                    _cAnaConfPrc.SaveAnaSystem(_sCurrentPath);
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any failure during the lookup leaves the path empty, so the tool starts
                        // without ATSAS.
                        _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe = "";
                    }
                }
            }

            // Sets the flags from the current path before SetAtsasPath, which may still switch
            // ATSAS linkage on.
            SetLinkageFlg();

            SetAtsasPath();

            // A path that is still set without linkage means neither the configured file nor any
            // default exists; the user is told and the path is cleared in memory only.
            if(_cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe.Length > 0 && !_bFlounder && !_stLinkageExtExe.bLinkageAtsas)
            {
                sErrMsg = "\"autorg.exe\" was not found.";
                sErrMsg += "\r\nPlease set up the place of \"autorg.exe\"";
                sErrMsg += "\r\nat AnalysisTool[Options] – [ConfigSetting] if you need.";
                clsCommonUtil.showMsg(sErrMsg, 0);
                _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe = "";
            }
            #endregion

            #region Debug Flg
            // The config decides debug mode: an empty entry forces it off, a positive number turns
            // it on, and any other value keeps the current flag.
            if (_cConfPrc.SYSTEM_INFO.Debug.Length > 0)
            {
                int i = -1;
                if (int.TryParse(_cConfPrc.SYSTEM_INFO.Debug, out i))
                {
                    if (i > 0)
                    {
                        _bDebug = true;
                    }
                }
            }
            else
            {
                _bDebug = false;

            }
            #endregion

            #region SysLog
            if (_cConfPrc.SYSTEM_INFO.SysLogPath.Length > 0)
            {
                clsCommonUtil.chkPathEnd(_cConfPrc.SYSTEM_INFO.SysLogPath);
            }
            #endregion

        }

        /// <summary>
        /// Gnuplot is always marked unavailable and autorg_talvitec always available. ATSAS is
        /// marked available only when the configured file exists.
        /// </summary>
        void SetLinkageFlg()
        {
            // Resets ATSAS first so a stale true from an earlier call cannot remain.
            _stLinkageExtExe.bLinkageAtsas = false;
            _stLinkageExtExe.bLinkageGnuplot = false;
            _stLinkageExtExe.bLinkageAutorgTalvitec = true;

            string sExe = "";

            sExe = _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe;
            if (sExe.Length > 0)
            {
                if (clsCommonUtil.chkFileExists(sExe))
                {
                    _stLinkageExtExe.bLinkageAtsas = true;
                }
            }
        }
        /// <summary>
        /// Public so plot windows and controls can ask the list to redraw after changing _cAnaPlt.
        /// </summary>
        public void UpdateAnaPltList()
        {
            uclAna.UpdateList();
        }

        /// <summary>
        /// Opens a plot window for cAna. The window handle is stored before the window is shown, so
        /// the list entry can refer to the window. The window is centred on the main form before
        /// Show; for example, a form at X=100 that is 1280 wide and a child 800 wide gives X = 100
        /// + 240 = 340. Data is set, the entry is registered and the list refreshed before Load
        /// runs.
        /// </summary>
        public void AddFrmAnaPlt(clsAnaFrmInfo cAna)
        {
            fmAnaPlt cfmAnaPlt = new fmAnaPlt(_cConfPrc, _cAnaConfPrc, _stLinkageExtExe, this, _cAnaPlt, _bDebug);

            cAna.hwndFrm = cfmAnaPlt.Handle;

            cfmAnaPlt.Location = new Point(this.Location.X + ((this.Width - cfmAnaPlt.Width) / 2), this.Location.Y + ((this.Height - cfmAnaPlt.Height) / 2));
            cfmAnaPlt.Show();
            cfmAnaPlt.SetData(cAna);

            _cAnaPlt.AddArrAnaListInfo(cAna);

            uclAna.UpdateList();

            cfmAnaPlt.Load();
        }

        /// <summary>
        /// Fills retFiles from a .dat file dialog and returns the helper's success flag; in single
        /// mode a one-element array is created so the chosen path can be written into it by ref.
        /// </summary>
        private bool GetDatFileToDialogBox(string sPath, bool bMulti, ref string[] retFiles, ref string retErr)
        {
            bool bRet = false;

            string sDatFilter = "dat file(*.dat)|*.dat";

            retFiles = null;

            if (bMulti)
            {
                bRet = clsGuiUtil.selectFileMulti(sDatFilter, sPath, ref retFiles, ref retErr);
            }
            else
            {
                retFiles = new string[1];
                bRet = clsGuiUtil.selectFileOne(sDatFilter, sPath, ref retFiles[0], ref retErr);
            }

            return bRet;
        }
        #region Status Method
        /// <summary>
        /// Appends a suffix to the last label set by SetStatuslbl; for example "Loading" becomes
        /// "Loading interrupted.". SetStatus leaves _sStatusMsg alone, so repeated calls do not
        /// stack suffixes.
        /// </summary>
        public void SetStatusInterrupt()
        {
            string strJobname = _sStatusMsg + " interrupted.";
            SetStatus(strJobname);
        }

        public void SetStatusDone()
        {
            string strJobname = _sStatusMsg + " Done.";
            SetStatus(strJobname);
        }

        /// <summary>
        /// Stores the label so SetStatusDone and SetStatusInterrupt can build on it.
        /// </summary>
        public void SetStatuslbl(string sMsg)
        {
            _sStatusMsg = sMsg;
            SetStatus(_sStatusMsg);
        }

        private void SetStatus(string status)
        {
            tsStatus.Text = status;
        }

        /// <summary>
        /// An empty argument queries current memory; any other text is shown as is. Outside debug
        /// mode the label is blanked regardless.
        /// </summary>
        private void SetTotalMem(string def = "")
        {
            tsMem.Text = "TotalMemory: ";
            if (def.Length == 0)
            {
                tsMem.Text += clsCommonUtil.getMemoryInfo() + " bytes.";
            }
            else
            {
                tsMem.Text += def;

            }

            if (_bDebug == false)
            {
                tsMem.Text = "";
            }
        }

        /// <summary>
        /// Note the parameter order: maximum first, then minimum.
        /// </summary>
        public void tsProgress_Set(int iMax, int iMin)
        {
            tsProgress.Minimum = iMin;
            tsProgress.Maximum = iMax;
        }
        private void tsProgress_Visible(bool bVisible)
        {
            tsProgress.Visible = bVisible;
        }

        /// <summary>
        /// The value must lie within the bar's range or the progress bar throws. Refresh forces a
        /// repaint, and the 200 ms sleep blocks the window thread on each update.
        /// </summary>
        private void tsProgress_Update(int iValue)
        {
            tsProgress.Value = iValue;
            this.Refresh();
            System.Threading.Thread.Sleep(200);
        }
        #endregion
        #region Element Event
        private void tmMemory_Tick(object sender, EventArgs e)
        {
            SetTotalMem("");
        }
        #endregion
        #region Menu Event
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }
        
        /// <summary>
        /// Opens a multi-select .dat dialog with no start folder and hands the chosen files to the
        /// control's analysis list. A failure with an empty message shows nothing.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string[] sDatFile = null;
            string sErrMsg = "";
            string sPath = "";

            if (GetDatFileToDialogBox(sPath, true, ref sDatFile, ref sErrMsg))
            {
                uclCtrlAna.EntryDatFileAnalysisList(sDatFile);
            }
            else
            {
                if (sErrMsg.Length > 0)
                {
                    clsCommonUtil.showMsg(sErrMsg, 0);
                }
            }
        }

        /// <summary>
        /// Credits for linked programs are added only outside Flounder mode and only for programs
        /// whose link flag is set.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<string> StsMsg = new List<string>();
            string sMsg = "";
            sMsg = "Created by A. Sato and B. Ito and C. Mori and D. Kato ";
            StsMsg.Add(sMsg);
            sMsg = "Copyright (C) SAXS Group, EltaVo, TALVITEC, 2019 - ";
            StsMsg.Add(sMsg);


            if (_bFlounder == false)
            {
                if (_stLinkageExtExe.bLinkageAtsas)
                {
                    StsMsg.Add("");
                    StsMsg.Add("");
                    sMsg = "This system links the \"autorg.exe\" of ATSAS. ";
                    StsMsg.Add(sMsg);
                    sMsg = "ATSAS Copyright (C) ATSAS Team, EMBL, ";
                    StsMsg.Add(sMsg);
                    sMsg = "Hamburg Outstation, 2007-2014 ";
                    StsMsg.Add(sMsg);
                    sMsg = "If you used \"autorg\", you have to cite: ";
                    StsMsg.Add(sMsg);
                    sMsg = "Petoukhov <font italic>et al</font>. (2012) <font italic>J. Appl. Cryst.</font> 45. 342-350.";
                    StsMsg.Add(sMsg);
                    sMsg = " http://dx.doi.org/10.1107/S0021889812007662 ";
                    StsMsg.Add(sMsg);
                }

                if(_stLinkageExtExe.bLinkageAutorgTalvitec)
                {
                    StsMsg.Add("");
                    StsMsg.Add("");
                    sMsg = "This system links the \"autorg_talvitec\". ";
                    StsMsg.Add(sMsg);
                    sMsg = "autorg_talvitec created by A. Sato and E. Ueda ";
                    StsMsg.Add(sMsg);
                    sMsg = "Copyright (C) SAXS Group, EltaVo, TALVITEC, 2016 - ";
                    StsMsg.Add(sMsg);
              }   
            }

            
            

            fmAbout cfmAbout = new fmAbout(COLOR_SETTING_STRING, APP_NAME, APP_VERSION, StsMsg.ToArray());
            cfmAbout.Text = "About";

            // Shown modally, and disposed afterwards because a form shown with ShowDialog is not
            // disposed when it closes.
            cfmAbout.ShowDialog(this);
            cfmAbout.Dispose();
        }

        private void configSettingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog edits the shared _cAnaConfPrc object directly; its result is not used
            // here.
            fmConf cfmConf = new fmConf(this, _cAnaConfPrc, _bFlounder);
            cfmConf.Text = "Config setting";
            DialogResult drRes = cfmConf.ShowDialog(this);

            cfmConf.Dispose();
        }

        #endregion
        #region Application Event
        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops memory refreshes so no tick runs against a closing form.
            tmMemory.Enabled = false;

            // The server shutdown and wait happen only when a process with that name is running.
            if (clsImgAggrPrj.clsCommonUtil.chkProcess(APP_AUTORG_TALVITEC))
            {
                //autorg_talvitec.exeのプロセスが存在する
                //autorg_kekを閉じる
                clsFuncAutorg clsAutorg = new clsFuncAutorg(true, "", false);
                // Asks the server to close, then polls every 500 ms until its process is gone.
                // The wait is limited to 20 polls, and the window thread stays blocked for the whole wait.
                clsAutorg.CloseAutorg_talvitec_server();
                
                int iWaitCnt = 0;
                for (bool bLoop = true; bLoop && iWaitCnt < 20; ++iWaitCnt)
                {
                    System.Threading.Thread.Sleep(500);

                    //プロセスが存在する限り待機する.
                    bLoop = clsImgAggrPrj.clsCommonUtil.chkProcess(APP_AUTORG_TALVITEC);

                }

                // Disposed even when the process is still running after the 20 polls.
                clsAutorg.Dispose();
                clsAutorg = null;
            }

            // Clears any cancel request set before this handler ran, so closing continues.
            if (e.Cancel)
            {
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Drops references to the shared objects and forces a collection once the window is gone.
        /// </summary>
        private void fmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            _cConfPrc = null;
            _cAnaPlt = null;            

            System.GC.Collect();
        }

        /// <summary>
        /// オブジェクトを開放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
		{
			// The components container owns the tooltip and the memory timer created in
			// InitializeComponent, so disposing it stops and releases both.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
        #endregion
        #region 機械的に生成されたメソッド
        /// <summary>
        /// デザイナ サポート メソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmMain));
            this.ttpBtn = new System.Windows.Forms.ToolTip(this.components);
            this.tmMemory = new System.Windows.Forms.Timer(this.components);
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlBack = new System.Windows.Forms.Panel();
            this.uclAna = new NorleTor.uclAnaLst();
            this.uclCtrlAna = new NorleTor.uclAnaControl();
            this.sttStatus = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tsMem = new System.Windows.Forms.ToolStripStatusLabel();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configSettingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.msMain.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.sttStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // msMain
            // 
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Size = new System.Drawing.Size(1483, 24);
            this.msMain.TabIndex = 13;
            this.msMain.Text = "menuStrip1";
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
            // pnlBack
            // 
            this.pnlBack.Controls.Add(this.uclAna);
            this.pnlBack.Controls.Add(this.uclCtrlAna);
            this.pnlBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBack.Location = new System.Drawing.Point(0, 24);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new System.Drawing.Size(1483, 687);
            this.pnlBack.TabIndex = 14;
            // 
            // uclAna
            // 
            this.uclAna.Location = new System.Drawing.Point(619, 3);
            this.uclAna.Name = "uclAna";
            this.uclAna.Size = new System.Drawing.Size(648, 660);
            this.uclAna.TabIndex = 1;
            // 
            // uclCtrlAna
            // 
            this.uclCtrlAna.Location = new System.Drawing.Point(6, 13);
            this.uclCtrlAna.Name = "uclCtrlAna";
            this.uclCtrlAna.Size = new System.Drawing.Size(609, 629);
            this.uclCtrlAna.TabIndex = 0;
            // 
            // sttStatus
            // 
            this.sttStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatus,
            this.tsProgress,
            this.tsMem});
            this.sttStatus.Location = new System.Drawing.Point(0, 688);
            this.sttStatus.Name = "sttStatus";
            this.sttStatus.Size = new System.Drawing.Size(1483, 23);
            this.sttStatus.TabIndex = 33;
            this.sttStatus.Text = "statusStrip1";
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(39, 18);
            this.tsStatus.Text = "Status";
            // 
            // tsProgress
            // 
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(200, 17);
            // 
            // tsMem
            // 
            this.tsMem.Name = "tsMem";
            this.tsMem.Size = new System.Drawing.Size(1227, 18);
            this.tsMem.Spring = true;
            this.tsMem.Text = "TotalMemory:";
            this.tsMem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configSettingToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // configSettingToolStripMenuItem
            // 
            this.configSettingToolStripMenuItem.Name = "configSettingToolStripMenuItem";
            this.configSettingToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.configSettingToolStripMenuItem.Text = "Config setting";
            // 
            // fmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1483, 711);
            this.Controls.Add(this.sttStatus);
            this.Controls.Add(this.pnlBack);
            this.Controls.Add(this.msMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "fmMain";
            this.Text = "Form1";
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.pnlBack.ResumeLayout(false);
            this.sttStatus.ResumeLayout(false);
            this.sttStatus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
    #region クラス/構造体
    /// <summary>
    /// 解析ツールから外部EXEを使用するための情報を格納
    /// </summary>
    public struct stLinkageExternalExe
    {
        /// <summary>
        /// true = gunplot.exeが使用できる.
        /// </summary>
        public bool bLinkageGnuplot;
        /// <summary>
        /// true = atsas/bin/autorg.exeが使用できる.
        /// </summary>
        public bool bLinkageAtsas;
        /// <summary>
        /// true = autorg_talvitec can be used. SetLinkageFlg always sets this to true.
        /// </summary>
        public bool bLinkageAutorgTalvitec;

        /// <summary>
        /// Every flag defaults to false, matching a field that has never been assigned.
        /// </summary>
        public stLinkageExternalExe (bool bGnuplot = false, bool bAtsas = false, bool bAutorgTalvitec = false)
        {
            bLinkageGnuplot = bGnuplot;

            bLinkageAtsas = bAtsas;

            bLinkageAutorgTalvitec = bAutorgTalvitec;
        }
    }
    #endregion
}
