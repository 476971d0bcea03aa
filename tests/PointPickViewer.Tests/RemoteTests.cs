/*
 * Drives the remote and external features of fmMain. It starts a configured tool from the menu and
 * sends RemoteTrance commands to a form hosting the server under a per-process name. It checks
 * folder monitoring and the debug panel's sending of commands to its own server. Every command is
 * sent from a worker task while the test's UI thread keeps pumping messages through Ui.Wait. The
 * form can therefore handle the command while the client call is still open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PointPickViewer;
using RemoteTrance;
using Xunit;

/// <summary>External tools menu, remote server, folder monitoring, debug panel.</summary>
public class RemoteTests
{
    /// <summary>Sends one command from a RemoteTrance client (another thread) while the UI thread pumps.</summary>
    static void Send(string sProcess, emRemoteTraceCommand emCmd, string[] arrFile = null, double dPoint = 0)
    {
        // Client and server meet by the process and marshal names, so both are passed the same
        // string the form was started with.
        var cClient = new clsRemoteClient(sProcess, sProcess);
        Assert.True(cClient.StartClient(), cClient.ErrMsg);
        // DataTrance runs on a pool thread so the UI thread is not blocked on it. If the test
        // thread waited on the call directly, no messages would be pumped until it returned.
        Task t = Task.Run(() => cClient.FileInfo.DataTrance((int)emCmd, arrFile ?? new string[0], dPoint));
        // Pumps for up to the default 15 s. If the call has not finished by then, the assertion
        // below fails instead of hanging.
        Ui.Wait(() => t.IsCompleted);
        Assert.True(t.IsCompleted);
    }

    [Fact]
    public void ToolsMenu_StartsThenBringsForward()
    {
        // Init reads system.xml beside the exe, which under the runner is the runner's folder: put it there for this test.
        string sSys = Path.Combine(Application.StartupPath, "system.xml");
        // Keeps any existing system.xml so the finally block can restore or delete it after the
        // test.
        string sOld = File.Exists(sSys) ? File.ReadAllText(sSys) : null;
        File.WriteAllText(sSys, "<system><point_pick_viewer_menu><menu><menu_name>Tools</menu_name>" +
            "<custom_func><func><menu>Sleep</menu><exe>/bin/sleep</exe><args>30</args></func></custom_func></menu></point_pick_viewer_menu></system>");
        int iPid1 = 0, iPid2 = 0;
        try
        {
            Ui.Run(new string[0], frm =>
            {
                var mnu = Ui.Get<MenuStrip>(frm, "menuSt").Items.OfType<ToolStripMenuItem>().First(m => m.Text == "Tools");
                ToolStripItem item = mnu.DropDownItems[0];
                Assert.Equal("Sleep", item.Text);
                object cInfo = Ui.Get<Array>(frm, "m_arrMenuItem").GetValue(0);
                Func<int> fnPid = () => (int)cInfo.GetType().GetProperty("Pid").GetValue(cInfo);
                // The second click must not start a new process: the Pid stored in the first menu
                // entry's info object stays the same.
                item.PerformClick();
                iPid1 = fnPid();
                item.PerformClick();
                iPid2 = fnPid();
            });
        }
        finally
        {
            if (sOld == null) { File.Delete(sSys); } else { File.WriteAllText(sSys, sOld); }
        }
        Assert.True(iPid1 > 0);
        // Equal ids show that the second click reused the running process instead of starting
        // another.
        Assert.Equal(iPid1, iPid2);
        Process prc = Process.GetProcessById(iPid1);
        Assert.False(prc.HasExited);
        // The tool sleeps for 30 s, so it is killed here instead of outliving the test run.
        prc.Kill();
    }

    [Fact]
    public void RemoteServer_UpdateStopOutputClearEnd()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        // Appending this test process's id keeps the channel name apart from other runs on the
        // same machine.
        string sProcess = "PPV9_" + Process.GetCurrentProcess().Id;
        bool bClosed = false;
        Ui.Run(new[] { "External=True", "Location=10,10", "Process=" + sProcess, "Marshal=" + sProcess, "Interval=1" }, frm =>
        {
            frm.FormClosed += (s, e) => bClosed = true;
            clsThreadFunc cThread = Ui.Get<clsThreadFunc>(frm, "_cThread");
            // UpdatePlotData with point 0.1 loads the three files. It picks the q = 0.10 row,
            // giving I = k·exp(−0.5), which is 0.607, 1.213 and 1.820 for k = 1..3.
            Send(sProcess, emRemoteTraceCommand.UpdatePlotData, arrFile, 0.1);
            Ui.Wait(() => Ui.SeriesY(frm, "PointPick") != null);
            Assert.Equal(new[] { 0.607, 1.213, 1.820 }, Ui.SeriesY(frm, "PointPick"));
            Assert.Contains("[Monitor]", frm.Text);
            Send(sProcess, emRemoteTraceCommand.StopMonitor);
            Assert.DoesNotContain("[Monitor]", frm.Text);
            // Prompts are answered No before OutputData, so its save question is recorded and
            // declined rather than left open.
            List<string> lstSeen = Ui.Answer(DialogResult.No);
            Send(sProcess, emRemoteTraceCommand.OutputData);
            Assert.Contains(lstSeen, s => s.StartsWith("Do you want to save it?"));
            Send(sProcess, emRemoteTraceCommand.Clear);
            Assert.Equal(0, cThread.PlotCount);
            Send(sProcess, emRemoteTraceCommand.END);
            // END closes the form while the body is still running; Ui.Run's cleanup skips disposal
            // once the form is disposed.
            Assert.True(bClosed);
        });
    }

    [Fact]
    public void MonitorFolder_PicksUpNewFilesOnce()
    {
        string sMon = Ui.TempDir();
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        string sProcess = "PPV10_" + Process.GetCurrentProcess().Id;
        Ui.Run(new[] { "External=True", "Process=" + sProcess, "Marshal=" + sProcess, "Interval=1", "MonitorPath=" + sMon, "Extension=.dat", "Prefix=f_" }, frm =>
        {
            clsThreadFunc cThread = Ui.Get<clsThreadFunc>(frm, "_cThread");
            Send(sProcess, emRemoteTraceCommand.StartMonitor);
            // The g_ file has the wrong prefix for Prefix=f_ and must never be counted.
            File.WriteAllText(Path.Combine(sMon, "g_0001.dat"), File.ReadAllText(arrFile[0]));
            foreach (string s in arrFile.Take(2)) { File.Copy(s, Path.Combine(sMon, Path.GetFileName(s))); }
            // Only the two f_ files count, so the count reaches 2, not 3.
            Ui.Wait(() => cThread.PlotCount == 2);
            File.Copy(arrFile[2], Path.Combine(sMon, Path.GetFileName(arrFile[2])));
            Ui.Wait(() => cThread.PlotCount == 3);
            // The condition is never true, so this simply pumps for 2.5 s of further monitor
            // cycles at Interval=1 before the final count.
            Ui.Wait(() => false, 2500);
            // each file is handed on once: no frame is added again on later cycles, and g_ is not taken
            Assert.Equal(3, cThread.PlotCount);
        });
    }

    [Fact]
    public void DebugPanel_TraceStartThenSendToItself()
    {
        string[] arrFile = Ui.WriteDat(Ui.TempDir());
        Ui.Run(new[] { "Debug=1", "Interval=1" }, frm =>
        {
            ComboBox cmb = Ui.Get<ComboBox>(frm, "cmbDebugCommand");
            // Trace Start from the debug panel must create the form's own server, checked through
            // CLS_SERVER.
            cmb.SelectedItem = "Trace Start";
            Ui.Call(frm, "btnDebugSend_Click", null, EventArgs.Empty);
            Assert.NotNull(Ui.Get<clsRemoteServer>(frm, "CLS_SERVER"));
            var dea = new DragEventArgs(new DataObject(DataFormats.FileDrop, arrFile), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            // Files dropped on the debug grid become the file list that the debug send passes with
            // the command.
            Ui.Call(frm, "dgvDebugSendData_DragDrop", null, dea);
            Ui.Get<NumericUpDown>(frm, "ntbDebugPoint").Value = 0.1m;
            cmb.SelectedItem = emRemoteTraceCommand.NewDataPoint.ToString();
            // NewDataPoint goes through the form's own server. The chart then shows the same 0.1
            // picks as a direct load would.
            Ui.Call(frm, "btnDebugSend_Click", null, EventArgs.Empty);
            Ui.Wait(() => Ui.SeriesY(frm, "PointPick") != null);
            Assert.Equal(new[] { 0.607, 1.213, 1.820 }, Ui.SeriesY(frm, "PointPick"));
        });
    }
}
