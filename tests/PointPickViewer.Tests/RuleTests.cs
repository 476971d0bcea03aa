/*
 * Pins down the rules the viewer's jobs depend on. A load keeps only files whose unit matches the
 * first frame and whose extension is .dat, and it reports a partial read. Setting a point picks
 * the nearest q row and refuses zero. A single frame still gives a Y axis with height. Files with
 * no header load as type Others and can still be plotted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PointPickViewer;
using Python.Runtime;
using Xunit;

/// <summary>Rules the jobs rest on: what a load accepts, which row a point picks, what Set refuses.</summary>
public class RuleTests
{
    [Fact]
    public void Load_SkipsOtherTypeAndExtension_ReportsPartialRead()
    {
        string sDir = Ui.TempDir();
        string[] arrFile = Ui.WriteDat(sDir);
        string sOther = Path.Combine(sDir, "a_0004.dat");
        // Its output type is Q [A-1], not the Q [nm-1] of the frames already loaded, so this file
        // is skipped.
        File.WriteAllText(sOther, "# Output type: Q [A-1]\n0.1\t5\n0.2\t4\n");
        string sAxis = Path.Combine(sDir, "b_0005.dat");
        // This file has no Output type line, only a column header carrying the same unit, and it
        // is still accepted.
        File.WriteAllText(sAxis, "# Q [nm-1]\tI\n0.1\t7\n0.2\t6\n");
        string sText = Path.Combine(sDir, "c_0006.txt");
        // Same content as a loaded frame, but the .txt extension keeps it out.
        File.Copy(arrFile[0], sText);
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            clsThreadFunc cThread = Ui.Drop(frm, new[] { sOther, sAxis, sText });
            Assert.Equal(4, cThread.PlotCount);
            // The accepted file becomes the fourth frame. Its Id is 4, its position in the list,
            // not the 0005 in its name.
            Assert.Equal(sAxis, cThread.PlotDatas[3].FileName);
            Assert.Equal(4, cThread.PlotDatas[3].Id);
            Assert.Equal("Some files could not be read.", cThread.ErrMsg);
        });
    }

    [Fact]
    public void Load_OnlyUnreadFileFirst_ListStaysUsable()
    {
        string sDir = Ui.TempDir();
        string[] arrFile = Ui.WriteDat(sDir);
        string sText = Path.Combine(sDir, "c_0006.txt");
        File.Copy(arrFile[0], sText);
        Ui.Run(new string[0], frm =>
        {
            clsThreadFunc cThread = Ui.Get<clsThreadFunc>(frm, "_cThread");
            var dea = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { sText }), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            // Ui.Drop cannot be used here: it waits for PlotCount to rise, which never happens
            // when the only file is refused.
            Ui.Call(frm, "dgvFileList_DragDrop", null, dea);
            // Waits only for the worker to finish. The grid must be re-enabled afterwards, or the
            // next drop would be impossible.
            Ui.Wait(() => !cThread.OnPrc_PreparePlot);
            Assert.Equal(0, cThread.PlotCount);
            Assert.True(Ui.Get<DataGridView>(frm, "dgvFileList").Enabled);
            Ui.Drop(frm, arrFile);
            Assert.Equal(3, cThread.PlotCount);
        });
    }

    [Fact]
    public void Point_OneFlatFrame_AxisYHasHeight()
    {
        string sDir = Ui.TempDir();
        string sFile = Path.Combine(sDir, "f_0001.dat");
        // One frame with two rows. At point 0.1 the series holds a single value, 5, so the Y range
        // has no spread from the data.
        File.WriteAllText(sFile, "# Output type: Q [nm-1]\n0.1\t5\t0.01\n0.2\t4\t0.01\n");
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, new[] { sFile });
            Ui.SetPoint(frm, 0.1m);
            var cht = Ui.Get<System.Windows.Forms.DataVisualization.Charting.Chart>(frm, "chtPointPick");
            Assert.Equal(new[] { 5.0 }, Ui.SeriesY(frm, "PointPick"));
            // Even with one flat value, the axis must still span a range above zero.
            Assert.True(cht.ChartAreas[0].AxisY.Maximum > cht.ChartAreas[0].AxisY.Minimum);
        });
    }

    [Fact]
    public void Point_PicksNearestRow_ZeroRefused()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            List<string> lstSeen = Ui.Answer(DialogResult.OK);
            // Zero is refused with a message box. Answer(OK) closes it, and no PointPick series is
            // created.
            Ui.SetPoint(frm, 0m);
            Assert.Contains(lstSeen, s => s.Contains("Please enter a value greater than 0."));
            Assert.Null(Ui.SeriesY(frm, "PointPick"));
            // Rows sit at 0.10 and 0.11, so the midpoint 0.105 decides the pick. 0.1049 gives
            // exp(−0.5)·k, while 0.1051 gives exp(−0.605)·k, which is 0.546, 1.092 and 1.638.
            Ui.SetPoint(frm, 0.1049m);
            Assert.Equal(new[] { 0.607, 1.213, 1.820 }, Ui.SeriesY(frm, "PointPick"));
            Ui.SetPoint(frm, 0.1051m);
            Assert.Equal(new[] { 0.546, 1.092, 1.638 }, Ui.SeriesY(frm, "PointPick"));
        });
    }

    [Fact]
    public void Unitless_LoadAsOthers_3dPlotOpens()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        // Removing every # line drops the type and transmittance headers, so the frames carry no
        // unit.
        foreach (string s in arrFile) { File.WriteAllLines(s, File.ReadAllLines(s).Where(l => !l.StartsWith("#"))); }
        Ui.UsePlotScript();
        long lRows = 0;
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            // Frames without a type are labelled Others, yet the 3D plot below still receives all
            // three rows.
            Assert.Equal("Others", Ui.Get<Label>(frm, "lblOutputType").Text);
            Ui.Answer(DialogResult.OK, Ui.PressPlot);
            Ui.Call(frm, "btnAllPlot_Click", null, EventArgs.Empty);
            Ui.Wait(() => Ui.Get<bool>(Ui.Get<clsPythonFunc>(frm, "_cPython"), "OnPrc_ShowPlot") == false, 60000);
            using (Py.GIL())
            {
                dynamic m = Py.Import("PointPickViewerPlot");
                lRows = (long)m._zdata.__len__();
            }
        });
        Assert.Equal(3, lRows);
    }
}
