/*
 * Drives the converter's main form end to end inside the test process. Each test first runs an
 * external Python script that writes a small master/data file pair into a fresh temp folder. It
 * then opens the form with command-line style arguments, calls the form's private click handlers
 * by reflection, and pumps the message loop until the status text or grids show the outcome. A
 * WinForms timer, started in the constructor, answers every other visible form from `_Answers` and
 * records each one in `_Dialogs` and `_FormResults`, so a test must queue its answers before the
 * click that raises the dialogs. Tests run one at a time in name order because the embedded Python
 * runtime is started once and T9 shuts it down.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using clsImgAggrPrj;
using NorleTor;
using Python.Runtime;
using RemoteTrance;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EigerHdfConverter.Tests
{
    /// <summary>
    /// Runs the tests by name: Python can be started once per process, and T9 (Close) shuts it down.
    /// </summary>
    public class NameOrderer : ITestCaseOrderer
    {
        /// <summary>
        /// Ordinal comparison puts '_' (0x5F) before lower-case letters, so "T1_Load…" runs before
        /// "T1b_…", and "T2_", "T2b", "T2c", "T2d" run in that order. T0 is always first and T9
        /// always last.
        /// </summary>
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(tc => tc.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// xUnit finds the orderer by its full type name and assembly name, so both strings must follow
    /// any rename of the class or assembly.
    /// </summary>
    [TestCaseOrderer("EigerHdfConverter.Tests.NameOrderer", "EigerHdfConverter.Tests")]
    public class EigerHdfConverterTests : IDisposable
    {
        // A 6 x 4 Eiger master + data file, 3 uint32 frames: frame k pixel(y,x) = 24k + 6y + x,
        // pixel(3,5) saturated (0xFFFFFFFF), pixel_mask_applied = 1 with pixel(0,0) masked.
        // pair_master.h5 is the same master with a second datalist, data_000002: 2 frames in pair_data_000002.h5.
        const string MAKE_EIGER = @"
import sys, shutil, h5py, numpy as np
d = sys.argv[1]
data = np.array([[[24*k + 6*y + x for x in range(6)] for y in range(4)] for k in range(3)], dtype=np.uint32)
data[:, 3, 5] = 0xFFFFFFFF
with h5py.File(d + '/sample_data_000001.h5', 'w') as f:
    f['entry/data/data'] = data
with h5py.File(d + '/sample_master.h5', 'w') as f:
    f['entry/data/data_000001'] = h5py.ExternalLink('sample_data_000001.h5', '/entry/data/data')
    det = 'entry/instrument/detector/'
    for k, v in dict(bit_depth_image=32, pixel_mask_applied=1, x_pixel_size=7.5e-05, y_pixel_size=7.5e-05, description=b'EIGER test').items():
        f[det + k] = v
    for k, v in dict(x_pixels_in_detector=6, y_pixels_in_detector=4, nimages=3, data_collection_date=b'2026-12-13T10:00:00').items():
        f[det + 'detectorSpecific/' + k] = v
    m = np.zeros((4, 6), dtype=np.uint32); m[0, 0] = 1
    f[det + 'detectorSpecific/pixel_mask'] = m
with h5py.File(d + '/pair_data_000002.h5', 'w') as f:
    f['entry/data/data'] = data[:2]
shutil.copy(d + '/sample_master.h5', d + '/pair_master.h5')
with h5py.File(d + '/pair_master.h5', 'a') as f:
    f['entry/data/data_000002'] = h5py.ExternalLink('pair_data_000002.h5', '/entry/data/data')
";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, and Dispose
        /// deletes it.
        /// </summary>
        readonly string _sDir = Path.Combine(Path.GetTempPath(), "ehc_" + Guid.NewGuid().ToString("N"));
        string _sMaster => Path.Combine(_sDir, "sample_master.h5");
        /// <summary>
        /// Answers are consumed first in, first out by the timer. Once the queue is empty, every
        /// further dialog is answered Yes.
        /// </summary>
        readonly Queue<DialogResult> _Answers = new Queue<DialogResult>();
        readonly List<string> _Dialogs = new List<string>();
        /// <summary>
        /// This list runs in step with `_Dialogs`: entry i holds the main form's DialogResult at
        /// the moment dialog i was seen. For example, T3 reads index 1 to show the form was already
        /// set to OK when the exit prompt opened.
        /// </summary>
        readonly List<DialogResult> _FormResults = new List<DialogResult>();
        /// <summary>
        /// A WinForms timer ticks only while a message loop runs. A modal dialog runs its own loop,
        /// and Pump calls DoEvents, so dialogs are answered both during a handler call and while
        /// waiting.
        /// </summary>
        readonly System.Windows.Forms.Timer _Closer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// This is null until Start. The timer's tick handler reads it to skip the main form and to
        /// record its DialogResult.
        /// </summary>
        fmMain _fm;

        /// <summary>
        /// Runs once, before the first test instance, so every Start sees the same current
        /// directory.
        /// </summary>
        static EigerHdfConverterTests()
        {
            // The program imports py/Worker.py from the current directory (copied beside the test dll).
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Runs before each test body, so the data files exist when the test starts.
        /// </summary>
        public EigerHdfConverterTests()
        {
            Directory.CreateDirectory(_sDir);
            string sScript = Path.Combine(_sDir, "make_eiger.py");
            File.WriteAllText(sScript, MAKE_EIGER);
            using (Process prc = Process.Start(new ProcessStartInfo("/usr/bin/python3", sScript + " " + _sDir) { UseShellExecute = false }))
            {
                // Waits for the script so that the h5 files are complete before the form reads
                // them.
                prc.WaitForExit();
            }
            // Every dialog that opens over the form (message box, About) is answered with the next
            // queued result (Yes when none is queued) and its text is recorded.
            _Closer.Tick += (s, e) =>
            {
                // The loop works on a snapshot because answering a dialog closes it, which would
                // change `OpenForms` during enumeration.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (f == _fm || !f.Visible) continue;
                    // A message box keeps its text in a private `msgbox_text` field. Any other
                    // form is recorded as "TypeName:Caption", as in "fmAbout:About" in T6.
                    FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    _Dialogs.Add(fi is null ? f.GetType().Name + ":" + f.Text : (string)fi.GetValue(f));
                    _FormResults.Add(_fm is null ? DialogResult.None : _fm.DialogResult);
                    // Setting DialogResult on a modal form ends its dialog loop and returns this
                    // value to the code that showed it.
                    f.DialogResult = _Answers.Count > 0 ? _Answers.Dequeue() : DialogResult.Yes;
                }
            };
            _Closer.Start();
        }

        public void Dispose()
        {
            // The timer is stopped first so that no tick can touch a form being disposed.
            _Closer.Stop();
            if (_fm != null)
            {
                // What FormClosed does (disposes the Python helper, whose finalizer would clear PATH),
                // without the Close that shuts Python down.
                typeof(fmMain).GetMethod("fmMain_FormClosed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_fm, new object[] { null, null });
                // The form is disposed without Close, so the exit prompt never appears and the
                // Python runtime stays initialised for later tests.
                _fm.Dispose();
            }
            // The recursive delete also removes every output file a test wrote into the folder.
            Directory.Delete(_sDir, true);
        }

        #region helpers
        /// <summary>
        /// The 300 ms pump with a condition that never holds lets the form's startup handlers and
        /// any startup dialog run before the test continues.
        /// </summary>
        fmMain Start(params string[] args)
        {
            _fm = new fmMain(args);
            _fm.Show();
            Pump(() => false, 300);
            return _fm;
        }

        /// <summary>
        /// Polls every 20 ms while processing window messages. It returns silently on timeout, so
        /// failures show up in the asserts that follow, not here.
        /// </summary>
        static void Pump(Func<bool> cond, int iMs = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!cond() && sw.ElapsedMilliseconds < iMs)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Looks up a private handler with the (object, EventArgs) signature and calls it
        /// synchronously on the test thread with a null sender. A dialog shown inside the handler
        /// blocks until the timer answers it.
        /// </summary>
        void Click(string sHandler)
        {
            typeof(fmMain).GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(object), typeof(EventArgs) }, null).Invoke(_fm, new object[] { null, EventArgs.Empty });
        }

        T Ctl<T>(string sName)
        {
            // Reads a private field by name. A wrong name leaves GetField returning null, so the
            // call fails with a NullReferenceException.
            return (T)typeof(fmMain).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_fm);
        }

        string Status => Ctl<ToolStripStatusLabel>("tsStatus").Text;

        /// <summary>
        /// Sets the path box, then presses Load, just as a user would.
        /// </summary>
        void Load(string sFile)
        {
            Ctl<TextBox>("txtHdfFile").Text = sFile;
            Click("btnLoad_Click");
        }

        /// <summary>
        /// Binary output is always switched on, and text output only when "Csv" is listed. Each
        /// format name selects the checkbox "chkOutput" + name, for example "Tif" selects
        /// chkOutputTif. Both output folders are set to the same path.
        /// </summary>
        void SetOutput(bool bIndiv, bool bAverage, string sPath, params string[] arrFormats)
        {
            Ctl<CheckBox>("chkOutput").Checked = true;
            Ctl<CheckBox>("chkOutputIndiv").Checked = bIndiv;
            Ctl<CheckBox>("chkOutputAverage").Checked = bAverage;
            Ctl<CheckBox>("chkOutputBinary").Checked = true;
            Ctl<TextBox>("txtBinaryPath").Text = sPath;
            Ctl<CheckBox>("chkOutputText").Checked = arrFormats.Contains("Csv");
            Ctl<TextBox>("txtTextPath").Text = sPath;
            foreach (string sFormat in arrFormats)
            {
                Ctl<CheckBox>("chkOutput" + sFormat).Checked = true;
            }
        }

        static double[][] ReadTif(string sFile)
        {
            clsPilatusTif cTif = new clsPilatusTif();
            Assert.True(cTif.SetImageFile(sFile), cTif.ErrMsg);
            // Rows are indexed [y][x], so element [0] is the top row of the image.
            return cTif.arrData;
        }
        #endregion

        [Fact]
        public void T0_Start_with_PYTHONNET_PYDLL_already_set_to_the_library_path()
        {
            // Runs first: Python is started once per process, from the value set here.
            string sDll = Directory.GetDirectories("/usr/lib", "*-linux-gnu").Select(s => Path.Combine(s, "libpython3.11.so.1.0")).First(File.Exists);
            // This must be set before the first Start of the run, because Python is initialised
            // once, from this value.
            Environment.SetEnvironmentVariable("PYTHONNET_PYDLL", sDll);
            Start();
            Load(_sMaster);

            // Column 1 of the datalist grid holds the datalist name.
            Assert.Equal("data_000001", Ctl<DataGridView>("dgvDatalist").Rows[0].Cells[1].Value);
        }

        [Fact]
        public void T1_Load_from_the_Hdf_argument_shows_datalists_and_detector()
        {
            // The Hdf= argument makes the form ask to load the file. The empty queue makes the
            // timer answer Yes.
            Start("Hdf=" + _sMaster);
            DataGridView dgv = Ctl<DataGridView>("dgvDatalist");
            // The load can finish after Start's 300 ms pump, so the test waits for the grid to
            // fill.
            Pump(() => dgv.Rows.Count > 0);

            Assert.Equal("Do you want to load the entry Hdf file?", _Dialogs.Single());
            Assert.Equal("data_000001", dgv.Rows[0].Cells[1].Value);
            // Column 2 holds the frame count as text, 3 for this sample.
            Assert.Equal("3", dgv.Rows[0].Cells[2].Value);
            Assert.Equal(3, Ctl<DataGridView>("dgvIndex").Rows.Count);
            // The size is shown as width x height, 6 x 4 for this sample.
            Assert.Equal("6 x 4", Ctl<Label>("lblDetectorSize").Text);
            // Formatting with the current culture makes the expected text match however the form
            // prints the number.
            Assert.Equal(string.Format("{0} x {0}", 7.5e-05), Ctl<Label>("lblPixelSize").Text);
            Assert.Equal("32 bit depth", Ctl<Label>("lblBitDepthImage").Text);
        }

        [Fact]
        public void T1b_Load_rejects_a_data_file_and_a_non_h5_file()
        {
            Start();
            _Answers.Enqueue(DialogResult.Yes);
            _Answers.Enqueue(DialogResult.OK);
            Load(Path.Combine(_sDir, "sample_data_000001.h5"));
            // The data file, unlike the master, holds no datalist links, so it is refused.
            Assert.Equal("- This file is not master file.", _Dialogs.Last());

            File.WriteAllText(Path.Combine(_sDir, "a.txt"), "");
            Load(Path.Combine(_sDir, "a.txt"));
            // Two dialogs come from the data file and only one from the text file, whose extension
            // is rejected at once.
            Assert.Equal(3, _Dialogs.Count);
            Assert.Equal("- This file is not Hdf file (.h5).\r\n", _Dialogs.Last());
            Assert.Equal(0, Ctl<DataGridView>("dgvDatalist").Rows.Count);
        }

        [Fact]
        public void T2_Output_writes_individual_and_average_tif_cbf_csv()
        {
            Start();
            Load(_sMaster);
            SetOutput(true, true, _sDir, "Tif", "Cbf", "Csv");
            Click("btnOutput_Click");
            // The status ends in "Done" only after every selected output has been written.
            Pump(() => Status.EndsWith("Done"));

            Assert.Equal("Outputing checked-on data...Done", Status);
            // The names are the master's base name "sample", then datalist 1 with the frame index
            // in parentheses, and the range 0-2 for the average.
            string[] arrNames = { "sample[1(0)_masked]", "sample[1(1)_masked]", "sample[1(2)_masked]", "sample[1(0-2)_masked_average]" };
            foreach (string sExt in new[] { ".tif", ".cbf", ".csv" })
            {
                Assert.All(arrNames, s => Assert.True(File.Exists(Path.Combine(_sDir, s + sExt)), s + sExt));
            }
            // masked pixel -1, saturated pixel -2, the average is the mean of the frames
            double[][] arrAvg = ReadTif(Path.Combine(_sDir, "sample[1(0-2)_masked_average].tif"));
            // Row 0 holds x, 24 + x and 48 + x in the three frames, so the mean is 24 + x: 25 to
            // 29 for x = 1..5. Pixel (0,0) is masked, so it is -1.
            Assert.Equal(new double[] { -1, 25, 26, 27, 28, 29 }, arrAvg[0]);
            Assert.Equal(-2, arrAvg[3][5]);
            // Frame 1's row 0 is also 24 + x, which matches the average row.
            Assert.Equal(new double[] { -1, 25, 26, 27, 28, 29 }, ReadTif(Path.Combine(_sDir, "sample[1(1)_masked].tif"))[0]);
            // Frame 0's row 0 is just x, with the masked pixel shown as -1.
            Assert.Equal("-1,1,2,3,4,5", File.ReadAllLines(Path.Combine(_sDir, "sample[1(0)_masked].csv"))[0]);
            clsPilatusCbf cCbf = new clsPilatusCbf();
            Assert.True(cCbf.SetImageFile(Path.Combine(_sDir, "sample[1(2)_masked].cbf")), cCbf.ErrMsg);
            // Frame 2's row 0 is 48 + x, which gives 49 to 53.
            Assert.Equal(new double[] { -1, 49, 50, 51, 52, 53 }, cCbf.arrData[0]);
        }

        [Fact]
        public void T2b_Output_without_an_output_folder_is_refused()
        {
            Start();
            Load(_sMaster);
            // An empty folder for binary output should be refused before any work starts.
            SetOutput(true, false, "", "Tif");
            Click("btnOutput_Click");

            Assert.Equal("- Please entry the output path for binary data.\r\n", _Dialogs.Last());
            // The busy flag stays false, so no run was started.
            Assert.False(_fm.OnPrc_EigerProcess);
        }

        [Fact]
        public void T2c_Output_leaves_out_a_frame_unticked_in_the_index_grid()
        {
            Start();
            Load(_sMaster);
            // Column 0 of the index grid is the tick for each frame. Unticking row 1 should drop
            // frame 1.
            Ctl<DataGridView>("dgvIndex").Rows[1].Cells[0].Value = false;
            SetOutput(true, false, _sDir, "Tif");
            Click("btnOutput_Click");
            Pump(() => Status.EndsWith("Done"));

            Assert.Equal(new[] { "sample[1(0)_masked].tif", "sample[1(2)_masked].tif" },
                Directory.GetFiles(_sDir, "*.tif").Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void T2d_Output_leaves_out_a_datalist_unticked_in_the_datalist_grid()
        {
            Start();
            // The pair master holds two datalists: data_000001 with 3 frames and data_000002 with
            // 2.
            Load(Path.Combine(_sDir, "pair_master.h5"));
            DataGridView dgv = Ctl<DataGridView>("dgvDatalist");
            // as a click on the check box of the second row: the row is made current, then unticked
            dgv.CurrentCell = dgv.Rows[1].Cells[0];
            dgv.Rows[1].Cells[0].Value = false;
            SetOutput(true, false, _sDir, "Tif");
            Click("btnOutput_Click");
            Pump(() => Status.EndsWith("Done"));

            // Only data_000001's three frames are written. Its output keeps the number 1, and the
            // master's base name "pair" comes through.
            Assert.Equal(new[] { "pair[1(0)_masked].tif", "pair[1(1)_masked].tif", "pair[1(2)_masked].tif" },
                Directory.GetFiles(_sDir, "*.tif").Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void T3_Set_sends_the_average_to_the_parent_and_closes_with_OK()
        {
            // A unique channel name keeps this test from meeting a server left over from another
            // run.
            string sProcess = "ehc_parent_" + Guid.NewGuid().ToString("N");
            clsRemoteServer cServer = new clsRemoteServer(sProcess, "hdf");
            string[] arrReceived = null;
            int iCommand = -1;
            // The handler records the command and file list that the form sends to this fake
            // parent.
            cServer.FileInfo.OnTrance += e => { iCommand = e.Command; arrReceived = e.FileList; };

            // These arguments start the form in its child mode. It is told the parent's process
            // id, the channel name, the marshal name "hdf" that the server listens on, and a work
            // folder.
            Start("Simple=1", "Parent=" + Process.GetCurrentProcess().Id, "Process=" + sProcess, "Marshal=hdf",
                "WorkDir=" + _sDir, "Hdf=" + _sMaster);
            Pump(() => Ctl<DataGridView>("dgvDatalist").Rows.Count > 0);
            _Answers.Enqueue(DialogResult.Yes);
            _Answers.Enqueue(DialogResult.No);      // keep Python for the next tests: no to "exit?"
            Click("btnSet_Click");
            Pump(() => _Dialogs.Count == 2);

            string sTemp = Path.Combine(_sDir, "hdf_temp_image.tif");
            // The form sends one file, the average image written into WorkDir.
            Assert.Equal(new[] { sTemp }, arrReceived);
            Assert.Equal((int)emRemoteTraceCommand.CreateNewTrace, iCommand);
            Assert.Equal("Do you want to exit the application?", _Dialogs[1]);
            Assert.Equal(DialogResult.OK, _FormResults[1]);
            // The image sent is the three-frame average, so row 0 is the same as in T2.
            Assert.Equal(new double[] { -1, 25, 26, 27, 28, 29 }, ReadTif(sTemp)[0]);
            File.Delete(Path.Combine(Path.GetTempPath(), sProcess));    // the channel's socket
        }

        [Fact]
        public void T3b_Set_without_a_listening_parent_keeps_the_error_and_frees_Output()
        {
            // No server listens on this channel name, so sending must fail.
            Start("Simple=1", "Parent=" + Process.GetCurrentProcess().Id, "Process=ehc_none_" + Guid.NewGuid().ToString("N"),
                "Marshal=hdf", "WorkDir=" + _sDir, "Hdf=" + _sMaster);
            Pump(() => Ctl<DataGridView>("dgvDatalist").Rows.Count > 0);
            Click("btnSet_Click");
            Pump(() => Status.Contains("Error["));
            // The extra wait gives any delayed close or cleanup time to happen before the asserts
            // check that the form stayed open and idle.
            Pump(() => false, 2500);

            Assert.StartsWith("Sending data to NorleTor...Error[", Status);
            Assert.True(_fm.Visible);
            Assert.False(_fm.OnPrc_EigerProcess);
        }

        [Fact]
        public void T4_Cancel_during_output_interrupts_the_run()
        {
            Start();
            Load(_sMaster);
            SetOutput(true, false, _sDir, "Tif");
            // While the test holds the queue's lock the worker can hand over no result, so the run
            // cannot end before the cancel.
            lock (Ctl<clsEigerHdfPythonFunc>("_cPython").Lock)
            {
                Click("btnOutput_Click");
                // Cancel's confirmation gets the default Yes, so the interrupt goes ahead.
                Click("btnCancel_Click");
            }
            Pump(() => Status.EndsWith("Interrupted."));

            // The last dialog recorded is Cancel's confirmation.
            Assert.Equal("Do you want to interrupt the process?", _Dialogs.Last());
            Assert.Equal("Outputing checked-on data...Interrupted.", Status);
            Assert.False(_fm.OnPrc_EigerProcess);
        }

        [Fact]
        public void T5_Close_during_output_interrupts_the_run_and_a_second_Close_asks_to_exit()
        {
            Start();
            Load(_sMaster);
            SetOutput(true, false, _sDir, "Tif");
            _Answers.Enqueue(DialogResult.Yes);     // output
            _Answers.Enqueue(DialogResult.No);      // keep Python for the next tests: no to "exit?"
            lock (Ctl<clsEigerHdfPythonFunc>("_cPython").Lock)
            {
                Click("btnOutput_Click");
                _fm.Close();
            }
            Pump(() => Status.EndsWith("Interrupted."));

            Assert.Equal("Outputing checked-on data...Interrupted.", Status);
            // Only the two queued answers were used, so the timer has not yet answered anything by
            // default.
            Assert.Equal(2, _Dialogs.Count);
            // The queue is now empty, so the timer answers this prompt Yes.
            _fm.Close();
            Assert.Equal("Do you want to exit the application?", _Dialogs.Last());
        }

        [Fact]
        public void T6_About_shows_the_about_box()
        {
            Start();
            // The About box has no `msgbox_text` field, so it is recorded by type name and
            // caption.
            Click("mnAboutToolStripMenuItem_Click");

            Assert.Equal("fmAbout:About", _Dialogs.Single());
        }

        [Fact]
        public void T7_Process_manager_runs_the_commands_of_a_second_timer_run()
        {
            clsProcessManagerFunc cManage = new clsProcessManagerFunc("/bin/sh", 2, 100);
            foreach (string sName in new[] { "first", "second" })
            {
                string sFile = Path.Combine(_sDir, sName);
                // Each run gets a new sh command that creates a marker file, so a file can only
                // exist if its own run executed.
                cManage.SetProcessStatus(new[] { "-c \"touch " + sFile + "\"" });
                cManage.StartProcess(true, false, true);
                // The wait can last at most 10 s. The second pass of the loop shows that a second
                // run executes its new command, not the first one again.
                Pump(() => cManage.ExecDone, 10000);
                Assert.True(File.Exists(sFile), sName);
            }
        }

        [Fact]
        public void T9_Close_removes_the_work_folder_restores_the_environment_and_stops_Python()
        {
            string sWork = Path.Combine(_sDir, "work");
            // A temp image inside the work folder checks that close removes a folder that is not
            // empty.
            Directory.CreateDirectory(sWork);
            File.WriteAllText(Path.Combine(sWork, "hdf_temp_image.tif"), "");
            Environment.SetEnvironmentVariable("PYTHONNET_PYDLL", null);
            // Dropping PATH entries that end in "emb-python" gives a baseline that close must
            // restore exactly.
            string sPath = string.Join(":", Environment.GetEnvironmentVariable("PATH").Split(':').Where(s => !s.EndsWith("emb-python")));
            Environment.SetEnvironmentVariable("PATH", sPath);

            Start("WorkDir=" + sWork);
            // Start sets the variable to the bare library name when it is unset.
            Assert.Equal("libpython3.11.so.1.0", Environment.GetEnvironmentVariable("PYTHONNET_PYDLL"));
            // With the queue empty, the exit prompt is answered Yes, so the form closes for real.
            _fm.Close();

            Assert.Equal("Do you want to exit the application?", _Dialogs.Single());
            Assert.False(Directory.Exists(sWork));
            Assert.Null(Environment.GetEnvironmentVariable("PYTHONNET_PYDLL"));
            Assert.Equal(sPath, Environment.GetEnvironmentVariable("PATH"));
            Assert.False(PythonEngine.IsInitialized);
        }
    }
}
