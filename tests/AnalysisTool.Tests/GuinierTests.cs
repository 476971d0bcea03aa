/*
 * Exercises the Guinier side of the program through fmMain and its plot windows, plus some
 * analysis classes used directly. Curves come from Ui.WriteDat with Rg 30, so fits have known
 * answers: a fit of points 1..8 should give Rg 30 and I0 1000. Tests needing the autorg_talvitec
 * server start it with StartServer, and Dispose stops any process of that name still running
 * before deleting the temp folder. fmMain is created lazily by Main, so tests of the analysis
 * classes open no window. Answer's timer answers the modal dialogs and remembers the last plot
 * window in LastPlot, which OpenPlot falls back on when a window closes itself during Load.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NorleTor;
using Xunit;
using static AnalysisTool.Tests.Ui;

namespace AnalysisTool.Tests
{
    /// <summary>
    /// Guinier analysis of AnalysisTool (002): manual fit, command-line autorg, autorg_kek server, N_Kratky,
    /// result output and the server stop on close; each from fmMain as Program creates it. The autorg server
    /// (127.0.0.1:49999) is started as the README says (the client's -S under autorg_talvitec/autorg_talvitec) and
    /// stopped again by every test.
    /// </summary>
    public class GuinierTests : IDisposable
    {
        /// <summary>
        /// Folder of the assembly that defines fmMain; the autorg_talvitec tree is looked for
        /// beneath it.
        /// </summary>
        private static readonly string BIN = Path.GetDirectoryName(typeof(fmMain).Assembly.Location);
        /// <summary>
        /// Executable set as AutorgExe by the tests that run command-line autorg.
        /// </summary>
        private static readonly string AUTORG_EXE = Path.Combine(BIN, "autorg_talvitec", "executables", "autorg_kek.exe");

        private readonly string _sTemp = Path.Combine(Path.GetTempPath(), "gui_test_" + Guid.NewGuid().ToString("N"));
        private readonly List<string> _arrMsg = new List<string>();
        /// <summary>
        /// Created on first use by Main, not in the constructor.
        /// </summary>
        private fmMain _frmMain;

        public GuinierTests()
        {
            Directory.CreateDirectory(_sTemp);
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Dispose();
            }
            // Any process of that name, whether started by this test or left over, is asked to
            // shut down.
            if (Process.GetProcessesByName("autorg_talvitec").Length > 0)
            {
                // A clsFuncAutorg made only to send the server its close request.
                new clsFuncAutorg(true, "", false).CloseAutorg_talvitec_server();
                // Waits up to 10 s for every such process to end; the result is not checked.
                SpinWait.SpinUntil(() => Process.GetProcessesByName("autorg_talvitec").Length == 0, 10000);
            }
            Directory.Delete(_sTemp, true);
        }

        #region jobs
        [Fact]
        public void ManualFitKeepsResultAndLine()
        {
            fmAnaPlt frm = OpenPlot(emAnaPltMode.Guinier, WriteDat("a.dat", 1000));
            // Selects the first file in the plot's list for the single-file menu items.
            Set(frm, "m_iFileListSelectIndex", 0);

            // points 1..8: q 0.005..0.04, qRg <= 1.2
            Answer(f => f is fmGuiAnalysis ? Fill(f, "nudStart", 1m, "nudLast", 8m) : false,
                () => Call(frm, "manualToolStripMenuItem_Click", null, EventArgs.Empty));

            clsAnaGuiResult cRes = Results(frm)[0];
            Assert.Equal(30.0, cRes.Rg, 2);
            Assert.Equal(1000.0, cRes.I0, 1);
            Assert.Equal(emAutorgAppIndex.None, cRes.emAutorg);
            // The q·Rg maximum is the last fitted q times Rg: 0.04·30 = 1.2.
            Assert.Equal(0.04 * 30, cRes.cSRgLimit.Max, 6);
            // The fit line is drawn as a series of two points.
            Assert.Contains(Chart(frm).Series, s => s.Name.EndsWith("_GuiLine") && s.Points.Count == 2);
        }

        [Fact]
        public void AutorgAllFilesListsFailures()
        {
            // Rising curve (iSign +1), expected to yield no Guinier result.
            string sBad = WriteDat("rise.dat", 1000, +1);
            fmAnaPlt frm = OpenPlot(emAnaPltMode.Guinier, WriteDat("a.dat", 1000), sBad);
            // Set on the main window's config before the menu click runs the executable at this
            // path.
            AnaConf().ANA_SYSTEM_INFO.AutorgExe = AUTORG_EXE;

            // fnDialog declines every form, so only message boxes are answered, each with its
            // leftmost button.
            Answer(f => false, () => Call(frm, "allAutoautorgToolStripMenuItem_Click", null, EventArgs.Empty));

            clsAnaGuiResult cRes = Results(frm)[0];
            Assert.Equal(30.0, cRes.Rg, 1);
            Assert.Equal(1000.0, cRes.I0, 0);
            Assert.Equal(emAutorgAppIndex.Autorg, cRes.emAutorg);
            Assert.Contains("replacement", cRes.AutorgVersion);
            // Only the rising file is listed as having no result.
            Assert.Equal(new[] { sBad }, (List<string>)Get(frm, "_arrNoGuinierResult"));
        }

        [Fact]
        public void AutorgKekOneFileThroughTheServer()
        {
            // The server must be up before the menu item sends it the file.
            StartServer();
            fmAnaPlt frm = OpenPlot(emAnaPltMode.Guinier, WriteDat("a.dat", 1000));
            Set(frm, "m_iFileListSelectIndex", 0);

            // the dialog shows the server's fit; OK keeps it
            Answer(f => f is fmGuiAnalysis ? Fill(f) : false,
                () => Call(frm, "cntMnAutoautorgkekToolStripMenuItem_Click", null, EventArgs.Empty));

            // The result records Autorg_kek as its source and enables the line; a q·Rg maximum of
            // 1.2 matches a range ending at q 0.04 with Rg 30.
            clsAnaGuiResult cRes = Results(frm)[0];
            Assert.Equal(30.0, cRes.Rg, 1);
            Assert.Equal(1000.0, cRes.I0, 0);
            Assert.Equal(emAutorgAppIndex.Autorg_kek, cRes.emAutorg);
            Assert.True(cRes.LineEnable);
            Assert.Equal(1.2, cRes.cSRgLimit.Max, 2);
        }

        [Fact]
        public void NKratkyFitsAllFilesWithKekAndPeaksAtStandardLines()
        {
            StartServer();
            fmAnaPlt frm = null;
            // Opening an N_Kratky window asks which method to use; choosing the kek server fits
            // every file while the window opens.
            Answer(f => f is fmAnaAutorgSelection ? Fill(f, "rdoAutorgKek", true) : false,
                () => frm = OpenPlot(emAnaPltMode.N_Kratky, WriteDat("a.dat", 1000), WriteDat("b.dat", 500)));

            Assert.False(frm.IsDisposed);
            Assert.All(Results(frm), r => Assert.Equal(30.0, r.Rg, 1));
            Chart cht = Chart(frm);
            Assert.Contains(cht.Series, s => s.Name == "N_Kratky_X_Standard");
            // Highest point of the data series, skipping the reference series whose names start
            // with N_Kratky_.
            DataPoint cTop = cht.Series.Where(s => !s.Name.StartsWith("N_Kratky_")).SelectMany(s => s.Points).OrderBy(p => p.YValues[0]).Last();
            // A Guinier curve in normalized Kratky form is x²·e^(−x²/3) with x = q·Rg, peaking at
            // x = √3 with 3/e ≈ 1.104, the same for both files since I0 divides out.
            Assert.Equal(3 / Math.E, cTop.YValues[0], 2);
            // Points lie 0.005·30 = 0.15 apart in q·Rg, so the highest one is within 0.15 of √3.
            Assert.InRange(cTop.XValue, Math.Sqrt(3) - 0.15, Math.Sqrt(3) + 0.15);
        }

        [Fact]
        public void OutputResultDataWritesTheGuinierTable()
        {
            fmAnaPlt frm = OpenPlot(emAnaPltMode.Guinier, WriteDat("a.dat", 1000));
            Set(frm, "m_iFileListSelectIndex", 0);
            Answer(f => f is fmGuiAnalysis ? Fill(f, "nudStart", 1m, "nudLast", 8m) : false,
                () => Call(frm, "manualToolStripMenuItem_Click", null, EventArgs.Empty));

            // what the settings dialog of File>Output>Output result data hands back
            clsSettingInfo cSet = new clsSettingInfo();
            cSet.sOutPath = Path.Combine(_sTemp, "out");
            // Only the collected table named result is written, no per-file output.
            cSet.bOutIndiv = false;
            cSet.bOutCollect = true;
            cSet.sOutCollect = "result";
            frm.m_cSettingInfo = cSet;
            // ProcessSetting is invoked with the output mode directly and works from the
            // m_cSettingInfo set above.
            Answer(f => false, () => Call(frm, "ProcessSetting", emSettingMode.OutResult));

            string[] arrLine = File.ReadAllLines(Path.Combine(_sTemp, "out", "result.dat"));
            Assert.Contains("# Type: Guinier Result", arrLine);
            string[] arrRow = arrLine.Last().Split('\t');
            // The row starts with the file number 001; column 8 holds Rg with two decimals and
            // column 10 I0 with five.
            Assert.Equal("001", arrRow[0]);
            Assert.Equal("30.00", arrRow[8]);
            Assert.Equal("1000.00000", arrRow[10]);
        }

        [Fact]
        public void CloseStopsTheServerAndWaitsForIt()
        {
            StartServer();
            // Exactly one server process runs after StartServer.
            Assert.Single(Process.GetProcessesByName("autorg_talvitec"));

            // Close is expected to stop the server and return only after its process is gone,
            // since the check follows with no wait.
            Main().Close();

            Assert.Empty(Process.GetProcessesByName("autorg_talvitec"));
        }

        [Fact]
        public void AutorgOneFileShowsItsQRgLimit()
        {
            fmAnaPlt frm = OpenPlot(emAnaPltMode.Guinier, WriteDat("a.dat", 1000));
            AnaConf().ANA_SYSTEM_INFO.AutorgExe = AUTORG_EXE;
            Set(frm, "m_iFileListSelectIndex", 0);

            // the dialog shows the command-line autorg's fit (q 0.005..0.04, Rg 30) and its q·Rg limit
            string sLimit = "";
            Answer(f =>
            {
                // Hidden or other forms are declined; the label is read before Fill presses OK.
                if (!(f is fmGuiAnalysis) || !f.Visible)
                {
                    return false;
                }
                sLimit = ((Label)Get(f, "lblLimit")).Text;
                return Fill(f);
            }, () => Call(frm, "autoautorgToolStripMenuItem_Click", null, EventArgs.Empty));

            // 0.005·30 = 0.15 up to 0.04·30 = 1.20, with two decimals each.
            Assert.Equal("0.15 - 1.20", sLimit);
            Assert.Equal(emAutorgAppIndex.Autorg, Results(frm)[0].emAutorg);
        }
        #endregion

        #region faults
        [Fact]
        public void CloseGivesUpOnAServerThatDoesNotStop()
        {
            // a process named autorg_talvitec that -P does not reach: the runtime copy running the csharp shell
            string sShell = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "csharp.exe");
            ProcessStartInfo cInfo = new ProcessStartInfo(Path.Combine(BIN, "autorg_talvitec", "autorg_talvitec"), "\"" + sShell + "\"");
            cInfo.UseShellExecute = false;
            // Standard input is redirected and never written, so the shell waits and does not end
            // on its own; output is redirected to keep it off the test console.
            cInfo.RedirectStandardInput = true;
            cInfo.RedirectStandardOutput = true;
            // Created before the process starts, so only Close is timed below.
            Main();
            Stopwatch sw = new Stopwatch();
            using (Process cProc = Process.Start(cInfo))
            {
                // ends it after 30 s, so that a close that waits for it without limit comes back
                using (new System.Threading.Timer(s => { if (!cProc.HasExited) cProc.Kill(); }, null, 30000, Timeout.Infinite))
                {
                    // The 20 s bound lies below the 30 s kill, so a Close that waited for the
                    // process to end would fall outside the range.
                    sw.Start();
                    Main().Close();
                    sw.Stop();
                }
                // Kills the process if Close left it running and waits, so it is gone before
                // Dispose looks for the name.
                if (!cProc.HasExited)
                {
                    cProc.Kill();
                }
                cProc.WaitForExit();
            }
            Assert.InRange(sw.Elapsed.TotalSeconds, 0, 20);
        }

        [Fact]
        public void FitNeedsThreePointsAndAFallingCurve()
        {
            // The loaded, unfitted curve of a.dat; the analysis is built straight from its
            // cOrgData.
            clsAnalysisInfo cAna = Load(WriteDat("a.dat", 1000));
            clsGuinierAnalysis cGui = new clsGuinierAnalysis("", "a.dat", cAna.cOrgData, new clsAnaGuiResult());
            // Indexes 0 and 1 span only two points: Fit returns false and Rg stays NaN.
            Assert.False(cGui.Fit(0, 1));
            Assert.True(double.IsNaN(cGui.ResultData.Rg));

            cAna = Load(WriteDat("rise.dat", 1000, +1));
            cGui = new clsGuinierAnalysis("", "rise.dat", cAna.cOrgData, new clsAnaGuiResult());
            Assert.False(cGui.Fit(0, 7));
            Assert.False(cGui.ResultData.LineEnable);
        }

        [Fact]
        public void AutorgFailureKeepsTheErrorText()
        {
            // Command-line mode with the real executable, given an input file that does not exist.
            clsFuncAutorg cAutorg = new clsFuncAutorg(false, AUTORG_EXE, false);
            Assert.False(cAutorg.Autorg(Path.Combine(_sTemp, "none.dat")));
            Assert.Contains("none.dat", cAutorg.ErrMsg);
            // Rg is NaN after a failure, not 0.
            Assert.True(double.IsNaN(cAutorg.m_cResultData.dRg));
        }

        [Fact]
        public void NKratkyWithNoneClosesTheWindow()
        {
            fmAnaPlt frm = null;
            // Fill with no pairs presses OK on the selection dialog as it opened; the window then
            // closes itself during Load, so OpenPlot returns it, disposed, through LastPlot.
            Answer(f => f is fmAnaAutorgSelection ? Fill(f) : false,
                () => frm = OpenPlot(emAnaPltMode.N_Kratky, WriteDat("a.dat", 1000)));
            Assert.True(frm.IsDisposed);
        }
        #endregion

        #region helpers
        /// <summary>autorg_talvitec/autorg_talvitec autorg_talvitec/lib/AutorgClient.exe -S: returns once the server answers</summary>
        private static void StartServer()
        {
            // Runs the launcher with the client and -S from inside the autorg_talvitec folder,
            // since the client path is relative to it.
            ProcessStartInfo cInfo = new ProcessStartInfo(Path.Combine(BIN, "autorg_talvitec", "autorg_talvitec"), "lib/AutorgClient.exe -S");
            cInfo.WorkingDirectory = Path.Combine(BIN, "autorg_talvitec");
            cInfo.UseShellExecute = false;
            using (Process cProc = Process.Start(cInfo))
            {
                // A launcher that does not exit within 60 s fails the test.
                Assert.True(cProc.WaitForExit(60000));
            }
        }

        private string WriteDat(string sName, double dI0, int iSign = -1)
        {
            return Ui.WriteDat(_sTemp, sName, dI0, iSign);
        }

        private static clsAnalysisInfo Load(string sFile)
        {
            clsAnalysisInfo cAna = new clsAnalysisInfo();
            clsAnaGuiResult cGui = new clsAnaGuiResult();
            string sErr = "";
            // Tab separator, Guinier mode; only success is asserted, sErr is not shown.
            Assert.True(NorleTor.clsDatUtil.LoadDatLnAnalysisToNorleTor(sFile, "\t", emAnaPltMode.Guinier, ref cAna, ref cGui, ref sErr));
            return cAna;
        }

        private fmMain Main()
        {
            if (_frmMain == null)
            {
                _frmMain = new fmMain(new string[0]);
                _frmMain.Show();
            }
            return _frmMain;
        }

        private clsAnalysisToolConfigProcess AnaConf()
        {
            return (clsAnalysisToolConfigProcess)Get(Main(), "_cAnaConfPrc");
        }

        /// <summary>The plot window as the main window's buttons open it (fmMain.AddFrmAnaPlt).</summary>
        private fmAnaPlt OpenPlot(emAnaPltMode emClass, params string[] arrFile)
        {
            fmMain frm = Main();
            List<Form> arrBefore = Application.OpenForms.Cast<Form>().ToList();
            // Builds the window description a plot button would, named like Guinier01, and opens
            // the window without a click.
            clsAnaFrmInfo cInfo = new clsAnaFrmInfo { emClass = emClass, sName = emClass + "01", arrFile = arrFile.ToList() };
            frm.AddFrmAnaPlt(cInfo);
            // FirstOrDefault, so a window that already closed gives null rather than an exception.
            Form frmPlt = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is fmAnaPlt && !arrBefore.Contains(f));
            // a window that closed itself during Load is no longer open
            return (fmAnaPlt)(frmPlt ?? LastPlot);
        }

        /// <summary>
        /// Most recent live plot window seen by Answer's timer; static, so it outlives the test
        /// instance.
        /// </summary>
        private static fmAnaPlt LastPlot;

        private static List<clsAnaGuiResult> Results(fmAnaPlt frm)
        {
            return (List<clsAnaGuiResult>)Get(frm, "m_arrAnaGuiResult");
        }

        /// <summary>
        /// Runs act while a timer answers the dialogs it opens: fnDialog handles the program's own dialogs, every
        /// message box is answered with its first button (Yes / OK) and its text kept in _arrMsg.
        /// </summary>
        private void Answer(Func<Form, bool> fnDialog, Action act)
        {
            // Ticks every 200 ms on the UI thread, inside the message loop of whatever modal
            // dialog act is blocked in.
            System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer { Interval = 200 };
            tm.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Recorded on each tick while the window still lives, for OpenPlot to fall
                    // back on.
                    if (f is fmAnaPlt && !f.IsDisposed)
                    {
                        LastPlot = (fmAnaPlt)f;
                    }
                    // fnDialog sees every visible form, main and plot windows included, and runs
                    // first; only a message box it declines is answered. Nothing records handled
                    // forms, so a form still visible is offered again next tick.
                    if (f.Visible && !fnDialog(f) && f.GetType().Name == "MessageBoxForm")
                    {
                        _arrMsg.Add(f.Text + ": " + string.Join(" ", Controls(f).OfType<Label>().Select(l => l.Text)));
                        // Buttons are ordered by their left edge and the leftmost is clicked.
                        Button btn = Controls(f).OfType<Button>().OrderBy(b => b.Left).First();
                        btn.PerformClick();
                    }
                }
            };
            tm.Start();
            try
            {
                act();
            }
            finally
            {
                // Stopped and disposed even when act throws.
                tm.Stop();
                tm.Dispose();
            }
        }

        /// <summary>Sets the named controls (NumericUpDown value, RadioButton check) and clicks OK.</summary>
        private static bool Fill(Form f, params object[] arrNameValue)
        {
            // Hidden forms are skipped, so a dialog still closing after OK is not pressed again.
            if (!f.Visible)
            {
                return false;
            }
            for (int i = 0; i < arrNameValue.Length; i += 2)
            {
                object ctl = Get(f, (string)arrNameValue[i]);
                // Any control that is not a NumericUpDown is taken for a RadioButton.
                if (ctl is NumericUpDown)
                {
                    ((NumericUpDown)ctl).Value = (decimal)arrNameValue[i + 1];
                }
                else
                {
                    ((RadioButton)ctl).Checked = (bool)arrNameValue[i + 1];
                }
            }
            ((Button)Get(f, "btnOK")).PerformClick();
            return true;
        }

        #endregion
    }
}
