/*
 * Exercises the file renaming form in-process on files each test writes into a fresh temp folder,
 * calling its private handlers and reading private fields through reflection. A WinForms timer
 * answers every open form other than the main one with _Reply and records its message text, or its
 * type name and caption. Tests load a folder, add files to the entry list, and set prefix, digit
 * count, start number and copy or rename. They then run Start and pump messages until the worker
 * thread field clears, and check the files on disk and the recorded messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FileManager;
using Xunit;

namespace FileManager.Tests
{
    // Drives fmMain as Program creates it, through its handlers, on folders each test makes.
    // Message boxes and dialogs are answered by a timer that records their text.
    public class fmMainTests : IDisposable
    {
        /// <summary>
        /// Public and non-public members alike, so Get and Call find handlers and controls whatever
        /// their access.
        /// </summary>
        const BindingFlags BF = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// One folder per test instance; Dispose removes it with everything written inside.
        /// </summary>
        readonly string _Dir = Path.Combine(Path.GetTempPath(), "FileManager_" + Guid.NewGuid().ToString("N"));
        readonly List<string> _Msgs = new List<string>();
        /// <summary>
        /// Resolves to the WinForms timer, whose ticks run on the UI thread while messages are
        /// pumped, including inside a modal dialog's loop.
        /// </summary>
        readonly Timer _Answer = new Timer { Interval = 100 };
        /// <summary>
        /// Result given to every dialog: Yes unless a test changes it, as the browse test does with
        /// OK.
        /// </summary>
        DialogResult _Reply = DialogResult.Yes;
        fmMain _Fm;

        public fmMainTests()
        {
            Directory.CreateDirectory(_Dir);
            _Answer.Tick += (s, e) =>
            {
                // Unlike a visibility check, this answers every form except the main one; ToArray
                // snapshots the list because closing a dialog changes it.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x != _Fm).ToArray())
                {
                    FieldInfo fi = f.GetType().GetField("msgbox_text", BF);
                    _Msgs.Add(fi != null ? (string)fi.GetValue(f) : f.GetType().Name + ":" + f.Text);
                    f.DialogResult = _Reply;
                }
            };
            _Answer.Start();
        }

        public void Dispose()
        {
            _Answer.Dispose();
            // A test that closed the form has already disposed it, so the second Dispose is
            // skipped.
            if (_Fm != null && !_Fm.IsDisposed) _Fm.Dispose();
            Directory.Delete(_Dir, true);
        }

        /// <summary>
        /// No message pumping here: handlers called afterwards run synchronously on the test
        /// thread.
        /// </summary>
        fmMain Start(params string[] args)
        {
            _Fm = new fmMain(args);
            _Fm.Show();
            return _Fm;
        }

        /// <summary>
        /// Repeated calls reuse the same "in" folder; each file holds its own name as content.
        /// </summary>
        string In(params string[] names)
        {
            string sIn = Path.Combine(_Dir, "in");
            Directory.CreateDirectory(sIn);
            foreach (string s in names) File.WriteAllText(Path.Combine(sIn, s), s);
            return sIn;
        }

        /// <summary>
        /// Throws NullReferenceException when no field has that name.
        /// </summary>
        T Get<T>(string name) { return (T)typeof(fmMain).GetField(name, BF).GetValue(_Fm); }

        /// <summary>
        /// Takes the first method GetMethods returns whose name and parameter count match and whose
        /// parameters accept each non-null argument; a null argument matches any parameter type.
        /// </summary>
        void Call(string name, params object[] a)
        {
            typeof(fmMain).GetMethods(BF).First(m => m.Name == name && m.GetParameters().Length == a.Length
                && m.GetParameters().Select((p, i) => a[i] == null || p.ParameterType.IsInstanceOfType(a[i])).All(b => b)).Invoke(_Fm, a);
        }

        /// <summary>
        /// The sender is the named button, so a handler shared by several buttons (add or exclude,
        /// up or down) can tell which one was pressed.
        /// </summary>
        void Click(string handler, string button = null) { Call(handler, button == null ? null : Get<Button>(button), EventArgs.Empty); }

        /// <summary>
        /// The file name is read from column 0 of each row.
        /// </summary>
        string[] Rows(string grid) { return Get<DataGridView>(grid).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray(); }

        void Load(string sIn)
        {
            Get<TextBox>("txtInputPath").Text = sIn;
            Click("btnFolderLoad_Click");
        }

        void AddAll()
        {
            Get<DataGridView>("dgvAllFile").SelectAll();
            // The shared add/exclude handler adds the selection when btnAddEntry is the sender.
            Click("btnAddExclude_Click", "btnAddEntry");
        }

        /// <summary>
        /// Both radio buttons are set explicitly, so the mode doesn't depend on the form's default.
        /// </summary>
        void SetOutput(string sPrefix, int iDigit, int iStart, bool bCopy)
        {
            Get<TextBox>("txtPrefix").Text = sPrefix;
            Get<NumericUpDown>("nudDigit").Value = iDigit;
            Get<NumericUpDown>("nudStartNo").Value = iStart;
            Get<RadioButton>("rdbCopy").Checked = bCopy;
            Get<RadioButton>("rdbRename").Checked = !bCopy;
        }

        /// <summary>
        /// Polls PrcThread every 10 ms for up to 20 s. If the field is still null right after the
        /// click, as when Start refuses its input, the loop ends at once.
        /// </summary>
        void RunStart()
        {
            Click("btnStart_Click");
            DateTime tEnd = DateTime.Now.AddSeconds(20);
            while (Get<System.Threading.Thread>("PrcThread") != null && DateTime.Now < tEnd)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Ordinal order, so the expected arrays are sorted by character code.
        /// </summary>
        static string[] Names(string sDir) { return Directory.GetFiles(sDir).Select(Path.GetFileName).OrderBy(s => s, StringComparer.Ordinal).ToArray(); }

        [Fact]
        public void LoadListsFilesAndOneBoxPerExtension_EmptyFolderGivesMessage()
        {
            Start();
            string sIn = In("b10.txt", "b2.txt", "a.jpg");
            Load(sIn);
            // Digit runs compare as numbers: b2 comes before b10, unlike the ordinal order that
            // Names uses.
            Assert.Equal(new[] { "a.jpg", "b2.txt", "b10.txt" }, Rows("dgvAllFile"));
            // One check box per extension, in sorted order.
            Assert.Equal(new[] { ".jpg", ".txt" }, Get<CheckBox[]>("_SearchExt").Select(c => c.Text));
            // Loading fills the output path with the input folder.
            Assert.Equal(sIn, Get<TextBox>("txtOutputPath").Text);

            string sEmpty = Path.Combine(_Dir, "empty");
            Directory.CreateDirectory(sEmpty);
            Load(sEmpty);
            Assert.Equal(string.Format("\"{0}\" is empty.", sEmpty), _Msgs.Last());
        }

        [Fact]
        public void LongDigitRunsSortAsNumbers()
        {
            Start();
            // date-time stamps, past an int
            Load(In("b20240101120000.txt", "b9.txt", "b20231231235959.txt"));
            // Numbers such as 20240101120000 exceed int range yet still sort numerically: 9 <
            // 20231231235959 < 20240101120000.
            Assert.Equal(new[] { "b9.txt", "b20231231235959.txt", "b20240101120000.txt" }, Rows("dgvAllFile"));
        }

        [Fact]
        public void DropAndBrowseFillThePathBoxes()
        {
            Start();
            string sIn = In("a.txt");
            Call("txtDir_DragDrop", Get<TextBox>("txtInputPath"), new[] { sIn });
            // The dropped folder is shown with a trailing separator.
            Assert.Equal(sIn + Path.DirectorySeparatorChar, Get<TextBox>("txtInputPath").Text);
            Click("btnFolderLoad_Click");
            Assert.Equal(new[] { "a.txt" }, Rows("dgvAllFile"));
            // Loading from the dropped path created no extra folder beside "in".
            Assert.Equal(new[] { "in" }, Directory.GetDirectories(_Dir).Select(Path.GetFileName));

            _Reply = DialogResult.OK;
            Get<TextBox>("txtOutputPath").Text = _Dir;
            // The folder browser is answered OK, and the box keeps _Dir afterwards.
            Click("btnPathBrowse_Click", "btnOutputPathBrowse");
            Assert.Equal(_Dir, Get<TextBox>("txtOutputPath").Text);
        }

        [Fact]
        public void FilterByExtensionAndPrefix_ReloadKeepsChecks()
        {
            Start();
            string sIn = In("a.jpg", "b2.txt", "b10.txt", "c.txt");
            Load(sIn);
            Get<CheckBox[]>("_SearchExt").First(c => c.Text == ".jpg").Checked = false;
            // Unticking an extension refilters at once, without a reload.
            Assert.Equal(new[] { "b2.txt", "b10.txt", "c.txt" }, Rows("dgvAllFile"));
            Get<TextBox>("txtFind").Text = "b";
            // The find text "b" keeps b2 and b10 and drops c.txt.
            Assert.Equal(new[] { "b2.txt", "b10.txt" }, Rows("dgvAllFile"));

            File.WriteAllText(Path.Combine(sIn, "b3.png"), "");
            Click("btnReload_Click", "btnReload");
            Assert.Equal(new[] { ".jpg", ".png", ".txt" }, Get<CheckBox[]>("_SearchExt").Select(c => c.Text));
            // After the reload, the unticked .jpg stays unticked, and the new .png box also comes
            // up unticked, so b3.png stays hidden.
            Assert.Equal(new[] { false, false, true }, Get<CheckBox[]>("_SearchExt").Select(c => c.Checked));
            Assert.Equal(new[] { "b2.txt", "b10.txt" }, Rows("dgvAllFile"));
        }

        [Fact]
        public void AddExcludeAndReorderTargets()
        {
            Start();
            Load(In("a.txt", "b.txt", "c.txt"));
            AddAll();
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, Rows("dgvEntryFile"));
            Assert.Equal("3 items", Get<Label>("lblEntryFileNum").Text);

            DataGridView dgv = Get<DataGridView>("dgvEntryFile");
            dgv.Rows[2].Selected = true;
            Click("btnUpDown_Click", "btnUp");
            // Moving row 2 up swaps it with row 1, and the backing list _EntryFiles follows the
            // grid order.
            Assert.Equal(new[] { "a.txt", "c.txt", "b.txt" }, Get<List<string>>("_EntryFiles"));
            dgv.ClearSelection();
            dgv.Rows[0].Selected = true;
            // Excluding removes the selected first entry, a.txt.
            Click("btnAddExclude_Click", "btnExcludeFile");
            Assert.Equal(new[] { "c.txt", "b.txt" }, Rows("dgvEntryFile"));
        }

        [Fact]
        public void CopyToNumberedNamesInListOrder()
        {
            Start();
            string sIn = In("a.txt", "b.txt", "c.jpg");
            Load(sIn);
            AddAll();
            SetOutput("img_", 3, 1, true);
            RunStart();
            // Copies keep their extensions and are numbered 001..003 in entry-list order; the
            // originals stay.
            Assert.Equal(new[] { "a.txt", "b.txt", "c.jpg", "img_001.txt", "img_002.txt", "img_003.jpg" }, Names(sIn));
            Assert.Equal("Process complate.", _Msgs.Last());
            // A finished run empties the entry list.
            Assert.Empty(Get<List<string>>("_EntryFiles"));
        }

        [Fact]
        public void RenameMovesIntoOutputFolder()
        {
            Start();
            string sIn = In("a.txt", "b.txt");
            string sOut = Path.Combine(_Dir, "out");
            Load(sIn);
            AddAll();
            Get<TextBox>("txtOutputPath").Text = sOut;
            SetOutput("x-", 2, 0, false);
            RunStart();
            // Rename starting at 0 with 2 digits gives x-00 and x-01 in the new output folder and
            // moves the files out of "in".
            Assert.Equal(new[] { "x-00.txt", "x-01.txt" }, Names(sOut));
            Assert.Empty(Names(sIn));
        }

        [Fact]
        public void AboutCloseAndDebugMode()
        {
            // The "Debug1" argument switches the form to debug mode, shown as a suffix in the
            // title.
            Start("Debug1");
            Assert.Equal("FileRenamer 1.0.0 -Debug", _Fm.Text);
            Click("aboutToolStripMenuItem_Click");
            Assert.Equal("fmAbout:About", _Msgs.Last());

            _Fm.Close();
            Assert.Equal("Close FileRenamer?", _Msgs.Last());
            // The close question was answered Yes, so the form is disposed.
            Assert.True(_Fm.IsDisposed);
        }

        [Fact]
        public void CloseDuringARunWaitsForTheRunThenCloses()
        {
            Start();
            string sIn = In("b.txt");
            string sFifo = Path.Combine(sIn, "a.txt");
            // a.txt is a named pipe; opening it for reading blocks until a writer opens it, so the
            // run stalls on the first entry.
            System.Diagnostics.Process.Start("mkfifo", sFifo).WaitForExit();
            Load(sIn);
            AddAll();
            SetOutput("n", 1, 1, true);
            Click("btnStart_Click");    // the run waits on a.txt, a FIFO, until it is written
            try
            {
                _Fm.Close();            // "Processing is in progress, would you like to exit?" Yes
                Assert.Equal("Processing is in progress, would you like to exit?", _Msgs.Last());
                // The form stays alive while the run is blocked.
                Assert.False(_Fm.IsDisposed);
            }
            finally
            {
                // Writing runs on a task because opening the pipe for writing blocks until the
                // reader has it open. The finally makes the write happen even if an assert fails,
                // so the run never stays blocked.
                System.Threading.Tasks.Task.Run(() => File.WriteAllText(sFifo, "a"));
            }
            DateTime tEnd = DateTime.Now.AddSeconds(20);
            // The form closes by itself once the blocked run completes.
            while (!_Fm.IsDisposed && DateTime.Now < tEnd)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(_Fm.IsDisposed);
            Assert.Equal("Process complate.", _Msgs.Last());
            // Entries are numbered in list order: a.txt becomes n1.txt and b.txt becomes n2.txt.
            Assert.Equal(new[] { "a.txt", "b.txt", "n1.txt", "n2.txt" }, Names(sIn));
        }

        [Fact]
        public void Start_RefusesProhibitedPrefixAndWritesNothing()
        {
            Start();
            string sIn = In("a.txt");
            Load(sIn);
            AddAll();
            SetOutput("bad name", 3, 1, true);
            RunStart();
            // The space is prohibited, and the message shows it as '?'.
            Assert.Contains("- Prohibited characters are used in the prefix.[ bad?name ]", _Msgs.Last());
            Assert.Equal(new[] { "a.txt" }, Names(sIn));
        }

        [Fact]
        public void Start_RefusesWhenTheLastNumberOverflowsTheDigits()
        {
            Start();
            string sIn = In("a.txt", "b.txt");
            Load(sIn);
            AddAll();
            // Start 9 with two files needs number 10 as well, which one digit cannot hold, so the
            // run is refused.
            SetOutput("n", 1, 9, true);
            RunStart();
            Assert.Contains("- The specified number of digits will result in overflow.", _Msgs.Last());
            Assert.Equal(new[] { "a.txt", "b.txt" }, Names(sIn));
        }

        [Fact]
        public void Start_RefusesWithoutTargets()
        {
            Start();
            Load(In("a.txt"));
            // No file was added to the entry list.
            RunStart();
            Assert.StartsWith("- Please select the file.", _Msgs.Last());
        }

        [Fact]
        public void UpDown_RefusesSeveralSelectedRows()
        {
            Start();
            Load(In("a.txt", "b.txt", "c.txt"));
            AddAll();
            Get<DataGridView>("dgvEntryFile").SelectAll();
            Click("btnUpDown_Click", "btnDown");
            Assert.Equal("Please specify one order at a time.", _Msgs.Last());
            // The refusal leaves the entry order unchanged.
            Assert.Equal(new[] { "a.txt", "b.txt", "c.txt" }, Get<List<string>>("_EntryFiles"));
        }
    }
}
