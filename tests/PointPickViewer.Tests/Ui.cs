using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PointPickViewer;

/// <summary>Drives fmMain as Program.Main makes it, on its own UI thread, on .dat files written here.</summary>
static class Ui
{
    /// <summary>f_0001..0003.dat: q = 0.01..0.50, I = k·exp(−q²/0.02), T = 1 − k/10, type Q [nm-1].</summary>
    public static string[] WriteDat(string sDir)
    {
        Directory.CreateDirectory(sDir);
        var lstFile = new List<string>();
        for (int k = 1; k <= 3; k++)
        {
            var lines = new List<string> { "# Output type: Q [nm-1]", "# Transmittance: " + (1 - k / 10.0).ToString(System.Globalization.CultureInfo.InvariantCulture) };
            for (int i = 1; i <= 50; i++)
            {
                double q = i * 0.01;
                lines.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\t{1}\t{2}", q, k * Math.Exp(-q * q / 0.02), 0.01));
            }
            string sFile = Path.Combine(sDir, string.Format("f_{0:0000}.dat", k));
            File.WriteAllLines(sFile, lines);
            lstFile.Add(sFile);
        }
        return lstFile.ToArray();
    }

    public static string TempDir()
    {
        string s = Path.Combine(Path.GetTempPath(), "ppv_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(s);
        return s;
    }

    /// <summary>Runs body on a new STA thread with the form Program.Main makes; closes it after, answering prompts No.</summary>
    public static void Run(string[] args, Action<fmMain> body)
    {
        Exception exFail = null;
        var th = new Thread(() =>
        {
            fmMain frm = null;
            try
            {
                frm = new fmMain(args);
                body(frm);
            }
            catch (Exception ex) { exFail = ex; }
            finally
            {
                if (frm != null && !frm.IsDisposed)
                {
                    Answer(DialogResult.No);
                    frm.Close();
                    frm.Dispose();
                }
            }
        });
        th.SetApartmentState(ApartmentState.STA);
        th.Start();
        th.Join();
        if (exFail != null) { throw new Exception(exFail.ToString()); }
    }

    /// <summary>Starts a timer that closes every other open form (message box, dialog) with rResult; returns the texts seen.</summary>
    public static List<string> Answer(DialogResult rResult, Action<Form> onForm = null)
    {
        var lstSeen = new List<string>();
        if (s_tm != null) { s_tm.Stop(); }
        var tm = s_tm = new System.Windows.Forms.Timer { Interval = 200 };
        tm.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (f is fmMain || !f.Visible) { continue; }
                FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                lstSeen.Add(fi != null ? (string)fi.GetValue(f) : f.GetType().Name);
                if (onForm != null) { onForm(f); } else { f.DialogResult = rResult; }
            }
        };
        tm.Start();
        return lstSeen;
    }

    [ThreadStatic] static System.Windows.Forms.Timer s_tm;

    /// <summary>The 3D plot's script is imported from <exe dir>/py; under the test runner the exe is the runner's, so the
    /// copy beside the tests is put on the path, with matplotlib's Agg backend.</summary>
    public static void UsePlotScript()
    {
        Environment.SetEnvironmentVariable("PYTHONPATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "py"));
        Environment.SetEnvironmentVariable("MPLBACKEND", "Agg");
    }

    /// <summary>Answer for btnAllPlot_Click: Plot in fmPlotSetting, OK in any other dialog.</summary>
    public static void PressPlot(Form f)
    {
        if (f is fmPlotSetting) { Get<Button>(f, "btnPlot").PerformClick(); }
        else { f.DialogResult = DialogResult.OK; }
    }

    public static object Call(object o, string sName, params object[] args)
    {
        MethodInfo mi = o.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
            .First(m => m.Name == sName && m.GetParameters().Length == args.Length);
        return mi.Invoke(o, args);
    }

    public static T Get<T>(object o, string sName)
    {
        return (T)o.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }

    public static void Wait(Func<bool> fnDone, int iMs = 15000)
    {
        DateTime dtEnd = DateTime.Now.AddMilliseconds(iMs);
        while (!fnDone() && DateTime.Now < dtEnd)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        Application.DoEvents();
    }

    /// <summary>Drops the files on the list and waits for the worker to load them.</summary>
    public static clsThreadFunc Drop(fmMain frm, string[] arrFile)
    {
        clsThreadFunc cThread = Get<clsThreadFunc>(frm, "_cThread");
        int iBefore = cThread.PlotCount;
        var dea = new DragEventArgs(new DataObject(DataFormats.FileDrop, arrFile), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
        Call(frm, "dgvFileList_DragDrop", null, dea);
        Wait(() => !cThread.OnPrc_PreparePlot && cThread.PlotCount > iBefore);
        return cThread;
    }

    /// <summary>Types the point and presses Set.</summary>
    public static void SetPoint(fmMain frm, decimal dPoint)
    {
        Get<NumericUpDown>(frm, "ntbPoint").Value = dPoint;
        Call(frm, "btnSetCondition_Click", null, EventArgs.Empty);
    }

    public static double[] SeriesY(fmMain frm, string sName)
    {
        var cht = Get<System.Windows.Forms.DataVisualization.Charting.Chart>(frm, "chtPointPick");
        int idx = cht.Series.IndexOf(sName);
        if (idx < 0) { return null; }
        return cht.Series[idx].Points.Select(p => Math.Round(p.YValues[0], 3)).ToArray();
    }
}
