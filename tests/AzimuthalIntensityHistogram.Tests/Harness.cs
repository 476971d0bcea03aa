/*
 * Base class for the GUI tests, which builds fmMain, sets its controls and private fields by name
 * through reflection, and runs its handlers directly. Modal dialogs opened by a handler are
 * answered by a 100 ms timer. On each tick it applies the next queued step to the next newly
 * visible form, so Answer must be called before the Click or Call that opens the dialogs. Each
 * dialog's text, or else its type name, is appended to _arrMsg in the order the dialogs were
 * answered. Dispose stops the timer, disposes the form and removes the temp directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using clsImgAggrPrj;
using AzimuthalIntensityHistogram;

namespace AzimuthalIntensityHistogram.Tests
{
    /// <summary>
    /// Drives fmMain as Program starts it: images written through 005's clsPilatusTif, private handlers
    /// invoked by reflection, the program's modal dialogs answered in order by a WinForms timer.
    /// </summary>
    public abstract class Harness : IDisposable
    {
        protected readonly string _sDir = Path.Combine(Path.GetTempPath(), "aih_" + Guid.NewGuid().ToString("N"));
        protected fmMain _fm;
        /// <summary>
        /// One entry per answered dialog: the message box text if the form has a private
        /// msgbox_text field, else the form's type name.
        /// </summary>
        protected readonly List<string> _arrMsg = new List<string>();
        /// <summary>
        /// Steps are used first in, first out, one per newly seen dialog.
        /// </summary>
        readonly Queue<Action<Form>> _queStep = new Queue<Action<Form>>();
        /// <summary>
        /// Forms already answered, so a dialog still open on later ticks is not handled twice.
        /// </summary>
        readonly HashSet<Form> _setSeen = new HashSet<Form>();
        /// <summary>
        /// Created on the first Answer call and shared by all later calls.
        /// </summary>
        Timer _tm;

        /// <summary>
        /// Both hot pixels lie away from the centre (32, 32) that Enter types in.
        /// </summary>
        protected static readonly Point HOT1 = new Point(50, 32), HOT2 = new Point(20, 50);

        protected Harness()
        {
            Directory.CreateDirectory(_sDir);
            // Mono's file dialog opens in its last folder (~/.mono/mwf_config), else on the Desktop, and
            // blocks with an error box when neither exists.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
        }

        public void Dispose()
        {
            if (_tm != null) { _tm.Stop(); _tm.Dispose(); }
            if (_fm != null) _fm.Dispose();
            Directory.Delete(_sDir, true);
        }

        /// <summary>64×64 int32 Pilatus TIFF of 100 with two hot pixels of 10000.</summary>
        protected string WriteTif(string sName, double dBase = 100)
        {
            // The array is indexed [y][x], which is why the hot pixels are set as [Y][X].
            double[][] arr = new double[64][];
            for (int y = 0; y < 64; y++)
            {
                arr[y] = new double[64];
                for (int x = 0; x < 64; x++) arr[y][x] = dBase;
            }
            arr[HOT1.Y][HOT1.X] = 10000;
            arr[HOT2.Y][HOT2.X] = 10000;
            // The fourth argument works out to 4096 + 4·4096 = 20480.
            clsPilatusTif cTif = new clsPilatusTif(new[] { sName }, 64, 64, (ulong)(4096 + 4 * 64 * 64), 10000, dBase, 4096, 4,
                "", emDataType.Int, emDataType.Int, arr, "");
            string sFile = Path.Combine(_sDir, sName);
            File.WriteAllBytes(sFile, cTif.SetImgByteData());
            return sFile;
        }

        protected void NewForm(params string[] args)
        {
            _fm = new fmMain(args);
            _fm.Show();
            // DoEvents lets the form's load and show handlers run before the test touches its
            // controls.
            Application.DoEvents();
        }

        /// <summary>Images in the list, the geometry of the test image typed in.</summary>
        protected void Enter(params string[] arrFile)
        {
            // The array is wrapped so that Call passes it as one string[] argument, instead of
            // params spreading its strings as separate arguments.
            if (arrFile.Length > 0) Call("dgvImage_SetAll", new object[] { arrFile });
            Ctl<NumericUpDown>("nudCenterX").Value = 32;
            Ctl<NumericUpDown>("nudCenterY").Value = 32;
            Ctl<NumericUpDown>("nudDistance").Value = 100;
            Ctl<NumericUpDown>("nudWavelength").Value = 1;
            Ctl<NumericUpDown>("nudPixWidth").Value = 0.172M;
            Ctl<NumericUpDown>("nudPixHeight").Value = 0.172M;
        }

        /// <summary>Start with "Start processing?" answered Yes.</summary>
        protected void Start()
        {
            // The answer is queued first because the handler blocks in its modal dialog; the timer
            // answers from inside that dialog's message loop.
            Answer(Yes);
            Click("btnStart_Click");
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it with that result.
        /// </summary>
        protected static void Yes(Form f) { f.DialogResult = DialogResult.Yes; }
        protected static void Ok(Form f) { f.DialogResult = DialogResult.OK; }

        /// <summary>Types the name into the file dialog and presses its Save / Open button.</summary>
        protected static Action<Form> FileDialog(string sFile, string sButton)
        {
            // BeginInvoke delays the typing until the dialog's own message loop runs, after the
            // timer tick returns.
            return f => f.BeginInvoke((Action)(() =>
            {
                Control[] arrAll = All(f);
                // The first drop-down combo box is taken as the file name box, and the button is
                // matched by its caption with the '&' mnemonic removed.
                arrAll.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = sFile;
                arrAll.OfType<Button>().First(b => b.Text.Replace("&", "") == sButton).PerformClick();
            }));
        }

        static Control[] All(Control c)
        {
            // Depth-first flattening of all nested controls, each parent before its children.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x))).ToArray();
        }

        /// <summary>Each step handles the next dialog that opens (message boxes, fmSetting, fmAbout).</summary>
        protected void Answer(params Action<Form>[] arrStep)
        {
            foreach (Action<Form> step in arrStep) _queStep.Enqueue(step);
            // Later calls only add steps; the running timer picks them up.
            if (_tm != null) return;
            _tm = new Timer { Interval = 100 };
            _tm.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // The main form, the progress window, hidden forms and forms already answered
                    // are skipped; nothing is handled while the queue is empty.
                    if (f == _fm || f.GetType().Name == "fmProgress" || !f.Visible || _setSeen.Contains(f) || _queStep.Count == 0) continue;
                    _setSeen.Add(f);
                    FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    _arrMsg.Add(fi != null ? (string)fi.GetValue(f) : f.GetType().Name);
                    _queStep.Dequeue()(f);
                    // At most one dialog is handled per tick.
                    break;
                }
            };
            _tm.Start();
        }

        /// <summary>
        /// The sender is null, so this suits only handlers that ignore it.
        /// </summary>
        protected void Click(string sHandler) { Call(sHandler, null, EventArgs.Empty); }

        protected object Call(string sName, params object[] args)
        {
            // The first method matching both name and parameter count is invoked; exceptions it
            // throws arrive wrapped in TargetInvocationException.
            foreach (MethodInfo mi in typeof(fmMain).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (mi.Name == sName && mi.GetParameters().Length == args.Length) return mi.Invoke(_fm, args);
            }
            throw new MissingMethodException(sName);
        }

        protected T Get<T>(string sField)
        {
            // Only non-public instance fields are looked up; an unknown name leaves GetField null
            // and fails with NullReferenceException.
            return (T)typeof(fmMain).GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_fm);
        }

        protected void Set(string sField, object value)
        {
            typeof(fmMain).GetField(sField, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_fm, value);
        }

        /// <summary>
        /// Designer controls are private fields, so they are read like any other field.
        /// </summary>
        protected T Ctl<T>(string sName) where T : class { return Get<T>(sName); }

        /// <summary>
        /// Returns a copy, so later changes to the program's list do not affect it.
        /// </summary>
        protected Point[] Flagged() { return Get<List<Point>>("_arrThresholdCoord").ToArray(); }

        /// <summary>Colour of an image pixel in the picture the program shows (layer 0).</summary>
        protected Color Shown(Point p) { return Get<clsImageFunc>("_cPictImage").DrawArrangement(0, false).GetPixel(p.X, p.Y); }

        /// <summary>Ring index of an image pixel.</summary>
        protected int RingOf(Point p)
        {
            // Linear search for the first ring whose coordinates contain the pixel; returns -1
            // when none does.
            clsImageCoordinate cCoord = Get<clsImageCoordinate>("_cCoordinate");
            for (int i = 0; i < cCoord.Length; i++)
            {
                if (Array.IndexOf(cCoord.GetCoordinate(i), p) >= 0) return i;
            }
            return -1;
        }
    }
}
