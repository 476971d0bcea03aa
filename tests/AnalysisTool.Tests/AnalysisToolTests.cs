/*
 * Each test drives the main window made from an empty argument list on .dat files written to a
 * temp folder of its own. Private fields and event handlers are reached by name. Every action that
 * may open a modal dialog runs inside Answer, whose timer answers from the message loop. Message
 * boxes are recorded in _arrMsg and clicked by button text. Other dialogs go to a callback,
 * usually Fill, which sets controls and then clicks OK or Save. The constructor creates the folder
 * and shows the main form, and Dispose disposes every open form before deleting the folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using NorleTor;
using Xunit;
using static AnalysisTool.Tests.Ui;

namespace AnalysisTool.Tests
{
    /// <summary>
    /// AnalysisTool's jobs from fmMain as Program.Main creates it, on .dat files written to a temp folder:
    /// q = 0.005..0.3 step 0.005, I = I0·exp(−q²·30²/3), sigma 1 %, header "Q [A-1]".
    /// </summary>
    public class AnalysisToolTests : IDisposable
    {

        /// <summary>
        /// The Guid in "N" form gives each test instance its own folder, so no test sees another
        /// test's files.
        /// </summary>
        private readonly string _sTemp = Path.Combine(Path.GetTempPath(), "ana_test_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds the text of every message box that Answer clicks, in order, so that tests can
        /// assert on which messages appeared and how many.
        /// </summary>
        private readonly List<string> _arrMsg = new List<string>();
        private readonly fmMain _frmMain;

        public AnalysisToolTests()
        {
            Directory.CreateDirectory(_sTemp);
            _frmMain = new fmMain(new string[0]);
            // Show opens the form as non-modal, so Answer's timer, which picks only modal forms,
            // never tries to answer the main window.
            _frmMain.Show();
        }

        public void Dispose()
        {
            // OpenForms is copied first because disposing a form removes it from that collection
            // during the loop. Plot windows and dialogs that a test left open are disposed here
            // too.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                f.Dispose();
            }
            // The delete is recursive, so output folders and captured images made by a test go
            // with the folder.
            Directory.Delete(_sTemp, true);
        }

        #region jobs
        [Fact]
        public void FileListTakesNewDatFilesOnlyAndClearAsks()
        {
            string sA = WriteDat("a.dat", 1000), sB = WriteDat("b.dat", 2000), sTxt = WriteDat("c.txt", 1000);
            uclAnaControl ucl = (uclAnaControl)Get(_frmMain, "uclCtrlAna");

            // The first entry holds a duplicate of a.dat and a .txt file. The second entry repeats
            // a.dat. The test expects each .dat to appear once, with a.dat before b.dat despite
            // the entry order, and exactly one message naming c.txt.
            Answer("OK", null, () => ucl.EntryDatFileAnalysisList(new[] { sB, sA, sTxt, sA }));
            Answer("OK", null, () => ucl.EntryDatFileAnalysisList(new[] { sA }));
            Assert.Equal(new[] { sA, sB }, FileList());
            Assert.Single(_arrMsg, m => m.Contains("c.txt"));

            // Answering No to the clear confirmation keeps both entries. Yes empties the list.
            Answer("No", null, () => Call(ucl, "btnListClear_Click", null, EventArgs.Empty));
            Assert.Equal(2, FileList().Count);
            Answer("Yes", null, () => Call(ucl, "btnListClear_Click", null, EventArgs.Empty));
            Assert.Empty(FileList());
        }

        [Fact]
        public void PlotWindowsLoadAndDrawEveryFile()
        {
            fmAnaPlt frmLog = OpenPlot("btnLnY_Click", WriteDat("a.dat", 1000), WriteDat("b.dat", 2000));
            List<clsAnalysisInfo> arrAna = (List<clsAnalysisInfo>)Get(frmLog, "m_arrAnalysisList");
            Assert.Equal(new[] { true, false }, arrAna.Select(a => a.bStd));
            Assert.Equal("Q [A-1]", arrAna[0].sOutputType);
            // The q grid runs from 0.005 to 0.3 in steps of 0.005, which gives 60 points, so a
            // count of 60 identifies a data series.
            Assert.Equal(2, Chart(frmLog).Series.Count(s => s.Points.Count == 60));
            Axis axX = Chart(frmLog).ChartAreas[0].AxisX;
            double dWidth = axX.ScaleView.ViewMaximum - axX.ScaleView.ViewMinimum;
            // One wheel notch of 120 at the chart centre is expected to narrow the visible X range
            // to between half and four fifths of its width.
            Call(frmLog, "chtMain_MouseWheel", null, new MouseEventArgs(MouseButtons.None, 0, Chart(frmLog).Width / 2, Chart(frmLog).Height / 2, 120));
            Assert.InRange(axX.ScaleView.ViewMaximum - axX.ScaleView.ViewMinimum, dWidth * 0.5, dWidth * 0.8);
            ((CheckBox)Get(frmLog, "ckbLogX")).Checked = true;
            // With log X on, the first X value becomes log10(0.005), which is about -2.301.
            Assert.Equal(Math.Log10(0.005), Chart(frmLog).Series.First(s => s.Points.Count == 60).Points[0].XValue, 9);

            // No files are passed, so the plot uses the two entries already in the list.
            fmAnaPlt frmGui = OpenPlot("btnGuinier_Click");
            Series ser = Chart(frmGui).Series.First(s => s.Points.Count == 60);
            Assert.Equal(0.005 * 0.005, ser.Points[0].XValue, 12);
            Assert.Equal(Math.Log(1000) - 0.0075, ser.Points[0].YValues[0], 6);
            Assert.StartsWith("[Guinier] Gui01", frmGui.Text);
        }

        [Fact]
        public void ConfigSettingSavesAnaSystemBesideTheExe()
        {
            // The file sits next to the executable rather than in the temp folder, so the finally
            // block restores its old text or deletes it if it did not exist before.
            string sFile = Path.Combine(Application.StartupPath, "ana_system.xml");
            bool bExisted = File.Exists(sFile);
            string sOld = bExisted ? File.ReadAllText(sFile) : null;
            try
            {
                // The callback sets ntbAnaMaxPlot to 5 and clicks Save, and "Yes" answers the
                // message box that follows.
                Answer("Yes", f => Fill(f, "ntbAnaMaxPlot", 5m), () => Call(_frmMain, "configSettingToolStripMenuItem_Click", null, EventArgs.Empty));
                clsAnalysisToolConfigProcess cConf = new clsAnalysisToolConfigProcess();
                Assert.True(cConf.LoadAnaSystem(Application.StartupPath + Path.DirectorySeparatorChar), cConf.ErrMsg);
                Assert.Equal(5, cConf.ANA_SYSTEM_INFO.AnalysisMaxPlot);
            }
            finally
            {
                if (bExisted) { File.WriteAllText(sFile, sOld); } else { File.Delete(sFile); }
            }
        }

        [Fact]
        public void NormalizationScaleConcentrationReset()
        {
            fmAnaPlt frm = OpenPlot("btnLnY_Click", WriteDat("a.dat", 1000), WriteDat("b.dat", 2000));
            List<clsAnalysisInfo> arrAna = (List<clsAnalysisInfo>)Get(frm, "m_arrAnalysisList");

            // The range is 0.01 to 0.1. b was written with twice a's I0, so the factor 0.5 brings
            // b onto the standard a.
            Answer("OK", f => Fill(f, "rdoSclRange", true, "txtSclMin", "0.01", "txtSclMax", "0.1"), () => Call(frm, "scaleToolStripMenuItem_Click", null, EventArgs.Empty));
            Assert.Equal(0.5, arrAna[1].cShowData.dFactor, 9);
            Assert.EndsWith("/ Scale", frm.Text);

            arrAna[1].cShowData.dConc = 4;
            Call(frm, "cNormToolStripMenuItem_Click", null, EventArgs.Empty);
            // After the concentration is set to 4, the normalisation factor is 0.25 and not 0.5 ×
            // 0.25, so it replaces the earlier scale factor.
            Assert.Equal(0.25, arrAna[1].cShowData.dFactor, 9);
            // The first shown intensity divided by exp(−0.0075) gives 2000 × 0.25 = 500, which
            // shows that the factor reaches the displayed data.
            Assert.Equal(500, arrAna[1].cShowData.arrData[0].dI / Math.Exp(-0.0075), 6);

            Call(frm, "resetToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { 1.0, 1.0 }, arrAna.Select(a => a.cShowData.dFactor));
        }

        [Fact]
        public void GraphSettingsPointPlotAndRange()
        {
            fmAnaPlt frm = OpenPlot("btnKratky_Click", WriteDat("a.dat", 1000));

            // The dialog switches to point markers and fixes X to 0.01–0.1 and Y to 0–5. The OK
            // answer covers any message box it opens.
            Answer("OK", f => Fill(f, "rdoPoint", true, "txtRngStartX", "0.01", "txtRngLastX", "0.1", "txtRngStartY", "0", "txtRngLastY", "5"),
                () => Call(frm, "rangeSpecificationToolStripMenuItem_Click", null, EventArgs.Empty));
            Series ser = Chart(frm).Series.First(s => s.Points.Count == 60);
            Assert.Equal(SeriesChartType.Point, ser.ChartType);
            Assert.Equal(0.01, Chart(frm).ChartAreas[0].AxisX.Minimum, 6);
            Assert.Equal(0.1, Chart(frm).ChartAreas[0].AxisX.Maximum, 6);
        }

        [Fact]
        public void OutputDataFilePerFileAndCollected()
        {
            fmAnaPlt frm = OpenPlot("btnKratky_Click", WriteDat("a.dat", 1000), WriteDat("b.dat", 2000));
            string sOut = Path.Combine(_sTemp, "out");
            Directory.CreateDirectory(sOut);

            // The dialog asks for one file per input and a collected file named "all". "Yes"
            // answers the confirmation.
            Answer("Yes", f => Fill(f, "txtOutPath", sOut, "chkOutIndiv", true, "chkOutCollect", true, "txtOutCollect", "all"),
                () => Call(frm, "outputFileToolStripMenuItem_Click", null, EventArgs.Empty));
            string[] arrA = File.ReadAllLines(Path.Combine(sOut, "a_kra.dat"));
            Assert.Contains("# Type: Analysis Log", arrA);
            Assert.Contains(arrA, l => l.StartsWith("# X axis OutputType: Q [A-1]"));
            string[] arrRow = arrA.Last().Split('\t');
            // The last row is q = 0.3, where the exponent is 0.09·900/3 = 27.
            Assert.Equal(0.3, double.Parse(arrRow[0], CultureInfo.InvariantCulture), 9);
            // Kratky rows: q, I, sigma, q, I·q², its sigma; I·q² compared relative to its size (about 1.7e-10 here)
            Assert.Equal(1.0, double.Parse(arrRow[4], CultureInfo.InvariantCulture) / (1000 * Math.Exp(-27) * 0.09), 6);
            Assert.True(File.Exists(Path.Combine(sOut, "b_kra.dat")));
            // The second file's lines in the collected file carry "_02".
            Assert.Contains(File.ReadAllLines(Path.Combine(sOut, "all.dat")), l => l.Contains("_02"));
        }

        [Fact]
        public void CaptureImageAtTheAskedSize()
        {
            fmAnaPlt frm = OpenPlot("btnLnY_Click", WriteDat("a.dat", 1000));
            string sPng = Path.Combine(_sTemp, "cap.png");

            Answer("OK", f => Fill(f, "txtCapFile", sPng, "nudCapWidth", 640m, "nudCapHeight", 480m),
                () => Call(frm, "captureImageToolStripMenuItem_Click", null, EventArgs.Empty));
            // The image is disposed inside the using block so the PNG file is released before
            // Dispose deletes the folder.
            using (System.Drawing.Image img = System.Drawing.Image.FromFile(sPng))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, img.RawFormat);
                Assert.Equal(640, img.Width);
            }
        }

        [Fact]
        public void AboutShowsNameAndVersion()
        {
            // with ATSAS linked (as the shipped ana_system.xml does) the notices carry italic words
            object stLink = Get(_frmMain, "_stLinkageExtExe");
            // The field is changed on the object that was read and then written back into the
            // form, so the handler sees the flag even if the field holds a value type.
            stLink.GetType().GetField("bLinkageAtsas").SetValue(stLink, true);
            _frmMain.GetType().GetField("_stLinkageExtExe", ANY).SetValue(_frmMain, stLink);
            string sAbout = "";
            // The callback collects the text of every control, closes the dialog itself and
            // returns true so it is not handled again.
            Answer("OK", f => { sAbout = string.Join(" ", Controls(f).Select(c => c.Text)); f.Close(); return true; },
                () => Call(_frmMain, "aboutToolStripMenuItem_Click", null, EventArgs.Empty));
            Assert.Contains("AnalysisTool", sAbout);
            Assert.Contains("0.0.22", sAbout);
            Assert.Contains("J. Appl. Cryst.", sAbout);
        }
        #endregion

        #region rules
        [Fact]
        public void PlotButtonRefusesMoreFilesThanAnalysisMaxPlot()
        {
            ((clsAnalysisToolConfigProcess)Get(_frmMain, "_cAnaConfPrc")).ANA_SYSTEM_INFO.AnalysisMaxPlot = 1;
            // With the maximum set to 1, entering two files is expected to make the plot button
            // refuse with a message and open no plot window.
            uclAnaControl ucl = (uclAnaControl)Get(_frmMain, "uclCtrlAna");
            ucl.EntryDatFileAnalysisList(new[] { WriteDat("a.dat", 1000), WriteDat("b.dat", 1000) });

            Answer("OK", null, () => Call(ucl, "btnLnY_Click", null, EventArgs.Empty));
            Assert.Contains(_arrMsg, m => m.Contains("(MAX: 1)"));
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is fmAnaPlt);
        }

        [Fact]
        public void ScaleCancelledKeepsFactorsAndTitle()
        {
            fmAnaPlt frm = OpenPlot("btnLnY_Click", WriteDat("a.dat", 1000), WriteDat("b.dat", 2000));
            // The callback clicks Cancel directly instead of using Fill, so no value is changed.
            Answer("OK", f => { ((Button)Get(f, "btnCancel")).PerformClick(); return true; }, () => Call(frm, "scaleToolStripMenuItem_Click", null, EventArgs.Empty));
            Assert.False(frm.Text.Contains("Scale"));
            Assert.Equal(1.0, ((List<clsAnalysisInfo>)Get(frm, "m_arrAnalysisList"))[1].cShowData.dFactor);
        }

        [Fact]
        public void OutputCancelledWritesNothing()
        {
            fmAnaPlt frm = OpenPlot("btnLnY_Click", WriteDat("a.dat", 1000));
            string sOut = Path.Combine(_sTemp, "out");
            Directory.CreateDirectory(sOut);
            // The dialog is filled and its OK is clicked, and then "Cancel" answers the
            // confirmation message box, so nothing is written.
            Answer("Cancel", f => Fill(f, "txtOutPath", sOut, "chkOutIndiv", true), () => Call(frm, "outputFileToolStripMenuItem_Click", null, EventArgs.Empty));
            Assert.Empty(Directory.GetFiles(sOut));
        }

        [Fact]
        public void ScalePeakFitUsesTheStandardMaximumInRange()
        {
            fmAnaPlt frm = OpenPlot("btnLnY_Click", WriteDat("a.dat", 1000), WriteDat("b.dat", 4000));
            // Both curves share one shape, so within q 0.1–0.2 their maxima sit at q = 0.1 and
            // stand in the ratio 1000 : 4000, which gives 0.25.
            Answer("OK", f => Fill(f, "rdoSclPeak", true, "txtSclMin", "0.1", "txtSclMax", "0.2"), () => Call(frm, "scaleToolStripMenuItem_Click", null, EventArgs.Empty));
            Assert.Equal(0.25, ((List<clsAnalysisInfo>)Get(frm, "m_arrAnalysisList"))[1].cShowData.dFactor, 9);
        }

        [Fact]
        public void MoveAsksOnlyWhenSetIsPressed()
        {
            fmMove frm = new fmMove(3, 10);
            Answer("Yes", f =>
            {
                NumericUpDown nud = (NumericUpDown)Get(f, "nudTo");
                // The clicks are posted through BeginInvoke so they run after the callback
                // returns, and the timer can then answer the confirmation. Two up steps move the
                // index from 3 to 5.
                f.BeginInvoke((Action)(() => { nud.UpButton(); nud.UpButton(); ((Button)Get(f, "btnSet")).PerformClick(); }));
                return true;
            }, () => frm.ShowDialog());
            // Exactly one message is expected, which shows that only Set asks.
            Assert.Equal(new[] { "Move data to a specified index?\r\n003-->005" }, _arrMsg);
            Assert.Equal(5, frm.ToIndex);
        }

        [Fact]
        public void CaptureFailurePutsTheChartBack()
        {
            fmAnaPlt frm = OpenPlot("btnLnY_Click", WriteDat("a.dat", 1000));
            // The target folder "none" does not exist, so the capture fails. The test then checks
            // that the chart is docked to Fill again.
            object[] arrArg = { Path.Combine(_sTemp, "none", "cap.png"), false, 0, 640, 480, "" };
            Assert.False((bool)Call(frm, "CapturePlot", arrArg));
            Assert.Equal(DockStyle.Fill, Chart(frm).Dock);
        }
        #endregion

        #region helpers
        private string WriteDat(string sName, double dI0)
        {
            return Ui.WriteDat(_sTemp, sName, dI0);
        }

        private List<string> FileList()
        {
            // The main list is the _arrAnalysisList field of the uclCtrlAna control.
            return (List<string>)Get(Get(_frmMain, "uclCtrlAna"), "_arrAnalysisList");
        }

        /// <summary>Enters the files in the main list and clicks a plot button of the main window; returns the new plot window.</summary>
        private fmAnaPlt OpenPlot(string sButtonHandler, params string[] arrFile)
        {
            uclAnaControl ucl = (uclAnaControl)Get(_frmMain, "uclCtrlAna");
            if (arrFile.Length > 0)
            {
                ucl.EntryDatFileAnalysisList(arrFile);
            }
            // Open forms are recorded before the click. Single then fails unless exactly one new
            // fmAnaPlt appeared.
            List<Form> arrBefore = Application.OpenForms.Cast<Form>().ToList();
            Answer("OK", null, () => Call(ucl, sButtonHandler, null, EventArgs.Empty));
            return (fmAnaPlt)Application.OpenForms.Cast<Form>().Single(f => f is fmAnaPlt && !arrBefore.Contains(f));
        }

        /// <summary>Runs act while a timer answers its dialogs: fnDialog handles the program's own, message boxes get sAnswer.</summary>
        private void Answer(string sAnswer, Func<Form, bool> fnDialog, Action act)
        {
            // Forms already handled are skipped on later ticks, so each dialog is answered once.
            HashSet<Form> arrDone = new HashSet<Form>();
            // This WinForms timer ticks on the UI thread, so it keeps firing while act blocks
            // inside a modal dialog's message loop.
            Timer tm = new Timer { Interval = 100 };
            tm.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !arrDone.Contains(f)).ToList())
                {
                    arrDone.Add(f);
                    // Message boxes are recognised by the form's type name.
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        _arrMsg.Add((string)Get(f, "msgbox_text"));
                        // Mnemonic "&" signs are stripped before matching. If no button text
                        // matches, the first button is clicked.
                        List<Button> arrBtn = Controls(f).OfType<Button>().ToList();
                        (arrBtn.FirstOrDefault(b => b.Text.Replace("&", "") == sAnswer) ?? arrBtn[0]).PerformClick();
                    }
                    else if (fnDialog == null || !fnDialog(f))
                    {
                        // A dialog that the callback does not take, for example one whose expected
                        // field Fill cannot find, is retried on later ticks.
                        arrDone.Remove(f);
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
                // Disposing the timer stops it once act returns, even if act throws.
                tm.Dispose();
            }
        }

        /// <summary>Sets the named controls (text, check, value) of a dialog and then clicks its OK (or Save) button.</summary>
        private static bool Fill(Form f, params object[] arrNameValue)
        {
            // The first control name serves as a check that this is the intended dialog. Returning
            // false lets Answer try again later.
            if (f.GetType().GetField((string)arrNameValue[0], ANY) == null)
            {
                return false;
            }
            // The arguments come as name/value pairs. The value's type must match the control:
            // decimal for NumericUpDown, bool for a check box or radio button, and string for any
            // other control.
            for (int i = 0; i < arrNameValue.Length; i += 2)
            {
                object ctl = Get(f, (string)arrNameValue[i]);
                if (ctl is NumericUpDown) { ((NumericUpDown)ctl).Value = (decimal)arrNameValue[i + 1]; }
                else if (ctl is CheckBox) { ((CheckBox)ctl).Checked = (bool)arrNameValue[i + 1]; }
                else if (ctl is RadioButton) { ((RadioButton)ctl).Checked = (bool)arrNameValue[i + 1]; }
                else { ((Control)ctl).Text = (string)arrNameValue[i + 1]; }
            }
            // Dialogs that have no btnOK are confirmed through btnSave.
            Button btn = (Button)(f.GetType().GetField("btnOK", ANY) ?? f.GetType().GetField("btnSave", ANY)).GetValue(f);
            // clicked from the message loop, so that the timer keeps answering the message boxes the click opens
            f.BeginInvoke(new Action(btn.PerformClick));
            return true;
        }

        #endregion
    }
}
