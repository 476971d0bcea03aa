/*
 * Checks that loaded frames reach the Python 3D plot. Three generated files are dropped and a
 * point is set. All Plot is pressed, with fmPlotSetting answered by its Plot button. Once the plot
 * call ends, the arrays left in the PointPickViewerPlot module are measured under the GIL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PointPickViewer;
using Python.Runtime;
using Xunit;

/// <summary>The 3D plot through Python (matplotlib's Agg backend, so show() returns at once).</summary>
public class PlotTests
{
    [Fact]
    public void Plot3d_SendsFramesToPython()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.UsePlotScript();
        long lRows = 0, lIds = 0, lX = 0, lZ = 0;
        Ui.Run(new string[0], frm =>
        {
            Ui.Drop(frm, arrFile);
            Ui.SetPoint(frm, 0.1m);
            List<string> lstSeen = Ui.Answer(DialogResult.OK, Ui.PressPlot);
            Ui.Call(frm, "btnAllPlot_Click", null, EventArgs.Empty);
            clsPythonFunc cPython = Ui.Get<clsPythonFunc>(frm, "_cPython");
            // The limit is 60 s rather than Wait's default of 15 s, because the whole Python plot
            // call must finish before the flag drops.
            Ui.Wait(() => Ui.Get<bool>(cPython, "OnPrc_ShowPlot") == false, 60000);
            Assert.Equal(new[] { "fmPlotSetting" }, lstSeen.ToArray());
            using (Py.GIL())
            {
                dynamic m = Py.Import("PointPickViewerPlot");
                lRows = (long)m._zdata.__len__();
                lIds = (long)m._ydata.__len__();
                lX = (long)m._xdata.__len__();
                lZ = (long)m._zdata[0].__len__();
            }
        });
        // WriteDat writes three frames of 50 rows each, so there is one z row and one y entry per
        // frame and 50 q values on x.
        Assert.Equal(3, lRows);
        Assert.Equal(3, lIds);
        Assert.Equal(50, lX);
        Assert.Equal(50, lZ);
    }
}
