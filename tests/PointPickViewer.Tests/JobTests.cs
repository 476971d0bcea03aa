/*
 * Each test writes fresh input files, runs the viewer's main form with a callback, and checks its
 * grid, labels, chart series, written files and closing behaviour. Dialogs have no named fields,
 * so they are searched control by control: the output dialog is filled, file dialogs get a name
 * and Save, and others get OK. The plot test works on the embedded Python: it switches
 * matplotlib's backend in the running interpreter and closes Tk figure windows from a separate
 * python3 process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PointPickViewer;
using Python.Runtime;
using Xunit;

/// <summary>PointPickViewer's load, point, frame, series, output and close through fmMain, on f_0001..0003.dat.</summary>
public class JobTests
{
    /// <summary>
    /// Depth-first over every descendant, each parent before its children; this reaches controls
    /// nested inside panels of a dialog.
    /// </summary>
    static IEnumerable<Control> All(Control c)
    {
        foreach (Control ch in c.Controls)
        {
            yield return ch;
            foreach (Control g in All(ch)) { yield return g; }
        }
    }

    /// <summary>Answers a file dialog with sFile: its file name box, then its Save/Open button.</summary>
    static void AnswerFile(Form f, string sFile)
    {
        // The first editable (DropDown) combo box is taken as the file name box; with none,
        // FirstOrDefault gives null and the next line throws.
        ComboBox cmb = All(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
        cmb.Text = sFile;
        // '&' mnemonic markers are removed before comparing, so "&Save" matches; only a button
        // reading Save is accepted.
        All(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Save").PerformClick();
    }

    [Fact]
    public void DropFiles_ListNumbered()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.Run(new string[0], frm =>
        {
            // The files go in reverse order, yet row 0 is 0001 and row 2 is f_0003, so the grid is
            // ordered by file, not by arrival order.
            clsThreadFunc cThread = Ui.Drop(frm, arrFile.Reverse().ToArray());
            DataGridView dgv = Ui.Get<DataGridView>(frm, "dgvFileList");
            Assert.Equal(3, dgv.Rows.Count);
            Assert.Equal("0001", dgv.Rows[0].Cells[0].Value);
            Assert.EndsWith("f_0003.dat", (string)dgv.Rows[2].Cells[1].Value);
        });
    }

    [Fact]
    public void SetPoint_PlotsNearestIAndT()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            // One value per file at point 0.1; the title spans all three file ids.
            Assert.Equal(new[] { 0.607, 1.213, 1.820 }, Ui.SeriesY(frm, "PointPick"));
            Assert.Equal(new[] { 0.9, 0.8, 0.7 }, Ui.SeriesY(frm, "Transmittance"));
            Assert.Equal("0001 - 0003", Ui.Get<Label>(frm, "lblTitle").Text);
            Assert.Equal("Q [nm-1]", Ui.Get<Label>(frm, "lblOutputType").Text);
            // range 2-3
            Ui.Get<RadioButton>(frm, "rdbDisplayRange").Checked = true;
            Ui.Get<NumericUpDown>(frm, "nudDisplayStart").Value = 2;
            Ui.Get<NumericUpDown>(frm, "nudDisplayLast").Value = 3;
            Ui.SetPoint(frm, 0.1m);
            Assert.Equal("0002 - 0003", Ui.Get<Label>(frm, "lblTitle").Text);
        });
    }

    [Fact]
    public void RowEnter_ShowsFrameAndMarksPoint()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            // Row index 1 is the second file; the labels then show its point, intensity and
            // transmittance.
            Ui.Call(frm, "dgvFileList_RowEnter", null, new DataGridViewCellEventArgs(0, 1));
            Assert.StartsWith("0.1000", Ui.Get<Label>(frm, "lblQ").Text);
            Assert.StartsWith("1.2130", Ui.Get<Label>(frm, "lblI").Text);
            Assert.Equal("0.80000", Ui.Get<Label>(frm, "lblTransmittance").Text);
            // Mono paints nothing in a label shorter than a line of its font: the value must show in blue
            Label lblT = Ui.Get<Label>(frm, "lblTransmittance");
            using (var bmp = new Bitmap(lblT.Width, lblT.Height))
            {
                lblT.DrawToBitmap(bmp, new Rectangle(0, 0, lblT.Width, lblT.Height));
                // Scans every pixel for one with red below 100 and blue above 150, i.e. the blue
                // text drawn in the label.
                Assert.Contains(Enumerable.Range(0, bmp.Width * bmp.Height).Select(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width)), c => c.R < 100 && c.B > 150);
            }
            Assert.Equal("0002:", Ui.Get<Label>(frm, "lblFileId").Text);
            // The active series holds only the entered row's point.
            Assert.Equal(new[] { 1.213 }, Ui.SeriesY(frm, "ActivePointPick"));
        });
    }

    [Fact]
    public void SeriesSwitches()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            Ui.Get<CheckBox>(frm, "ckbSwitchTransmittance").Checked = false;
            // An unticked series is gone from the chart (null), while the other stays.
            Assert.Null(Ui.SeriesY(frm, "Transmittance"));
            Assert.NotNull(Ui.SeriesY(frm, "PointPick"));
            Ui.Get<CheckBox>(frm, "ckbSwitchPointPick").Checked = false;
            Ui.Get<CheckBox>(frm, "ckbSwitchTransmittance").Checked = true;
            Assert.Null(Ui.SeriesY(frm, "PointPick"));
            Assert.NotNull(Ui.SeriesY(frm, "Transmittance"));
        });
    }

    [Fact]
    public void Output_TextMatrixImage()
    {
        string sDir = Ui.TempDir();
        string[] arrFile = Ui.WriteDat(sDir);
        // File names in the order the save dialogs are expected: matrix, point text, then image.
        var queFile = new Queue<string>(new[] { "matrix.dat", "PointPick.dat", "PointPick.png" }.Select(s => Path.Combine(sDir, s)));
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            List<string> lstSeen = Ui.Answer(DialogResult.OK, f =>
            {
                if (f is fmOutputDialog)
                {
                    foreach (string s in new[] { "chkAllText", "chkPointPickText", "chkPointPickImage" }) { Ui.Get<CheckBox>(f, s).Checked = true; }
                    Ui.Get<Button>(f, "btnOutput").PerformClick();
                }
                else if (All(f).OfType<ComboBox>().Any()) { AnswerFile(f, queFile.Dequeue()); }
                else { f.DialogResult = DialogResult.OK; }
            });
            Ui.Call(frm, "btnOutput_Click", null, EventArgs.Empty);
            // The completion message starts with a summary line and ends with a completion word.
            Assert.Contains(lstSeen, s => s.StartsWith("All complate.\r\n\r\n") && s.Trim().EndsWith("complate."));
        });
        string[] arrText = File.ReadAllLines(Path.Combine(sDir, "PointPick.dat"));
        Assert.Contains("# Output type: Q [nm-1]", arrText);
        Assert.Contains("# FileID\tI\tTransmittance", arrText);
        // File 0001's intensity at the point, written to more places than the plotted 0.607.
        Assert.StartsWith("0001\t0.6065", arrText.First(s => s.StartsWith("0001")));
        string[] arrMatrix = File.ReadAllLines(Path.Combine(sDir, "matrix.dat"));
        // 50 data rows once the "#" header lines are skipped, and 4 tab-separated columns in the
        // last row.
        Assert.Equal(50, arrMatrix.Count(s => !s.StartsWith("#")));
        Assert.Equal(4, arrMatrix.Last().Split('\t').Length);
        // "point: 0.1000000" stands centred above the plot frame (the first row dark over most of the width)
        using (Bitmap bmp = new Bitmap(Path.Combine(sDir, "PointPick.png")))
        {
            Func<int, int, bool> fnDark = (x, y) => bmp.GetPixel(x, y).GetBrightness() < 0.5f;
            // The frame top is the first row where, within the middle three fifths of the width,
            // more than 3/10 of the image width is dark; e.g. at 640 px wide, more than 192 of x =
            // 128..511.
            int iFrameTop = Enumerable.Range(0, bmp.Height).First(y => Enumerable.Range(bmp.Width / 5, bmp.Width * 3 / 5).Count(x => fnDark(x, y)) > bmp.Width * 3 / 10);
            // The title must leave a dark pixel in the 120 px band centred on the image, somewhere
            // above the frame top.
            Assert.Contains(Enumerable.Range(0, iFrameTop), y => Enumerable.Range(bmp.Width / 2 - 60, 120).Any(x => fnDark(x, y)));
        }
    }

    static void CloseFigure()
    {
        // Creates a hidden Tk root, then sends each interpreter whose name starts with
        // "matplotlib" a command that evaluates its window's WM_DELETE_WINDOW handler.
        string sCode = "import tkinter; t = tkinter.Tk(); t.withdraw(); [t.tk.call('send', i, 'eval [wm protocol . WM_DELETE_WINDOW]') for i in t.tk.call('winfo', 'interps') if i.startswith('matplotlib')]";
        Process.Start(new ProcessStartInfo("/usr/bin/python3", "-c \"" + sCode + "\"") { UseShellExecute = false }).WaitForExit();
    }

    /// <summary>matplotlib stays loaded from test to test: the backend is switched in the running interpreter.</summary>
    static void SwitchBackend(string sBackend)
    {
        // Python objects may be touched only while holding the GIL, which is released when the
        // using block ends.
        using (Py.GIL())
        {
            dynamic plt = Py.Import("matplotlib.pyplot");
            plt.switch_backend(sBackend);
        }
    }

    [Fact]
    public void CloseAfterTwo3dPlots_Exits()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.UsePlotScript();
        var sw = new Stopwatch();
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            clsPythonFunc cPython = Ui.Get<clsPythonFunc>(frm, "_cPython");
            Ui.Answer(DialogResult.OK, Ui.PressPlot);
            Action fnPlot = () =>
            {
                Ui.Call(frm, "btnAllPlot_Click", null, EventArgs.Empty);
                // the user closes the figure with its close button: Tk's send runs the window's WM_DELETE_WINDOW handler
                Ui.Wait(() => { CloseFigure(); return Ui.Get<Thread>(cPython, "ShowPlotThread") == null; }, 60000);
                Assert.Null(Ui.Get<Thread>(cPython, "ShowPlotThread"));
            };
            // an Agg plot starts Python, then two plots in Tk windows as the program shows them
            fnPlot();
            // The first plot runs under Agg and starts Python; the next two open real Tk windows.
            SwitchBackend("TkAgg");
            fnPlot();
            fnPlot();
            // back to the other tests' backend; timed with Close, as the plots' leftovers may be collected in either
            sw.Start();
            SwitchBackend("Agg");
            // No to the close question, which still ends with the form disposed.
            Ui.Answer(DialogResult.No);
            frm.Close();
            sw.Stop();
            Assert.True(frm.IsDisposed);
        });
        // The whole backend switch plus Close must finish within 5 s.
        Assert.True(sw.Elapsed.TotalSeconds < 5, "Close took " + sw.Elapsed.TotalSeconds + " s");
    }

    [Fact]
    public void ClearLogAboutClose()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            Ui.Call(frm, "btnListClear_Click", null, EventArgs.Empty);
            Assert.Equal(0, Ui.Get<DataGridView>(frm, "dgvFileList").Rows.Count);
            // Clearing the list also resets the plot count.
            Assert.Equal(0, Ui.Get<clsThreadFunc>(frm, "_cThread").PlotCount);
            Ui.Call(frm, "btnLogClear_Click", null, EventArgs.Empty);
            Assert.Equal("", Ui.Get<TextBox>(frm, "txtLog").Text);
            List<string> lstSeen = Ui.Answer(DialogResult.OK);
            Ui.Call(frm, "mnAboutToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Contains("fmAbout", lstSeen);
            // Close asks to save the picked data
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            // Picked data exists again, so Close asks whether to save it; No lets the form close
            // without saving.
            lstSeen = Ui.Answer(DialogResult.No);
            frm.Close();
            Assert.True(frm.IsDisposed || !frm.Visible);
            Assert.Contains(lstSeen, s => s.StartsWith("Do you want to save it?"));
        });
    }
}
