/*
 * Collects X values, Y labels and rows of Z values in C#, keeps a running minimum and maximum of Z
 * unless a fixed range is given, and hands everything to a Python module that draws a 3D surface.
 * The caller sets X, Y and the rows first, then calls BeginPrc_ShowPlot, which stores the plot
 * options in fields and starts one background thread. That thread starts the Python engine once
 * under a static lock, imports the module named in the constructor from the "py" folder, sends the
 * data and runs SurfacePlot. OnPrc_ShowPlot blocks a second plot until the thread resets it or
 * Close clears it. Test and NumPyArray are standalone Python.NET demos.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using Python.Runtime;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using System.Windows.Forms;
using System.Diagnostics;
using clsImgAggrPrj;
using System.Runtime.InteropServices;
using static clsImgAggrPrj.clsCommonUtil;

namespace PointPickViewer
{
    public class clsPythonFunc : IDisposable
    {
        private const string PLOT_TITLE = "Surface 3D";
        /// <summary>
        /// Form whose status labels are updated through Invoke from the plot thread; stays null
        /// when the constructor gets no form, and every use checks for that.
        /// </summary>
        private fmMain Parent;
        private int ParentPID;
        private Stopwatch _sw;
        /// <summary>
        /// Imported Python module, kept in a field so Close can ask it to close the window from
        /// another thread.
        /// </summary>
        private dynamic _PyCtrl;
        /// <summary>y軸データ</summary>
        private List<int> Ydata;
        private bool _bLogZ;
        private int _iPlotMode;
        private string _sPlotWindowTitle = "";
        private string _sImportPython = "";
        private string _x_title = "";
        private string _y_title = "";
        private string _z_title = "";

        [DllImport("user32.dll")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        // Propaties
        public emResultState ResultState { get; private set; } = emResultState.None;
        public List<float> Xdata { get; private set; }
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";
        /// <summary>
        /// Starts at the most negative float (and MinData at the largest float), so the first row
        /// added without a range replaces both.
        /// </summary>
        public float MaxData { get; private set; } = float.MinValue;
        public float MinData { get; private set; } = float.MaxValue;
        /// <summary>
        /// True while the Python surface call is running; mirrored into the form's plot label.
        /// </summary>
        public bool DisplayWindow { get; private set; } = false;

        /// <summary>
        /// One float array per Z row, sent to Python in list order.
        /// </summary>
        public List<float[]> Data { get; private set; }
        private bool _bDebug;
        private Thread ShowPlotThread;
        /// <summary>
        /// Set before the plot thread starts and cleared when it ends or by Close;
        /// BeginPrc_ShowPlot returns early while it is true.
        /// </summary>
        private bool OnPrc_ShowPlot = false;
        private string _sImagePath = "";
        private string _sColormap = "";

        /// <summary>
        /// sImportPy must not be null because its Length is read; an empty name leaves the module
        /// name as "".
        /// </summary>
        public clsPythonFunc(fmMain frm, int iParentPid, string sImportPy, string sPlotWindowTitle, bool bDebug)
        {
            if (frm != null)
            {
                Parent = frm;
            }
            if (sImportPy.Length > 0)
            {
                _sImportPython = sImportPy;
            }
            _sPlotWindowTitle = sPlotWindowTitle;
            ParentPID = iParentPid;
            _bDebug = bDebug;
        }

        public delegate void DelegateSetStatus(string sStatus);
        public delegate void DelegateSetVisible(bool bVisible);

        //ここからIDispoasble

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Both the explicit and the finalizer paths shut the engine down under the static lock;
        /// the engine is process-wide, so disposing any instance ends Python for every instance.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            lock (_lock)
            {
                PythonEngine.Shutdown();
            }
            _PyCtrl = null;
        }
        ~clsPythonFunc()
        {
            Dispose(false);
        }

        //ここまでIDispoasble

        /// <summary>X:data</summary>
        public void SetDataX(double[] arrX)
        {
            // A null array clears X; otherwise each double is narrowed to float.
            Xdata = null;
            if (arrX != null)
            {
                Xdata = new List<float>();
                for (int i = 0; i < arrX.Length; i++)
                {
                    Xdata.Add((float)arrX[i]);
                }
            }
        }
        public void SetDataX(float[] arrX)
        {
            Xdata = null;
            if (arrX != null)
            {
                Xdata = new List<float>(arrX);
            }
        }
        public void SetDataX(List<float> arrX)
        {
            // Copies the list so later changes by the caller do not reach the plot.
            Xdata = new List<float>(arrX);
        }

        /// <summary>Y:label</summary>
        public void SetDataY(int[] arrY)
        {
            // A null array clears the Y labels; otherwise they are copied one by one.
            Ydata = null;
            if (arrY != null)
            {
                Ydata = new List<int>();
                for (int i = 0; i < arrY.Length; i++)
                {
                    Ydata.Add(arrY[i]);
                }
            }
        }
        /// <summary>Y:label</summary>
        public void SetDataY(List<int> arrY)
        {
            Ydata = new List<int>(arrY);
        }

        public void InitData()
        {
            // Drops the rows but keeps MinData and MaxData, unlike ResetData, so the running range
            // carries into the next rows.
            Data = null;
        }
        /// <summary>Z:data</summary>
        /// <param name="arrData"></param>
        /// <param name="cRangeY"></param>
        public void SetData(double[] arrData, clsDblRange cRangeY)
        {
            // Creates the list without resetting the extremes, unlike the float overload.
            if (Data == null)
            {
                Data = new List<float[]>();
            }
            // A null array adds no row and leaves the extremes unchanged.
            if (arrData != null)
            {
                List<float> lData = new List<float>();
                for (int i = 0; i < arrData.Length; i++)
                {
                    // With no range, the array's extremes widen the running ones; rows [1, 5] then
                    // [-2, 3] give MinData -2 and MaxData 5.
                    if (cRangeY == null)
                    {
                        double dMax = arrData.Max();
                        double dMin = arrData.Min();
                        if (dMax > MaxData)
                        {
                            MaxData = (float)dMax;
                        }
                        if (dMin < MinData)
                        {
                            MinData = (float)dMin;
                        }
                    }
                    lData.Add((float)arrData[i]);
                }
                #region 20240123 DRRより縦軸最大最小を使っていなかったのを修正
                // A given range overwrites both extremes outright, so the range from the last call
                // wins.
                if (cRangeY != null)
                {
                    MaxData = (float)cRangeY.Max;
                    MinData = (float)cRangeY.Min;
                }
                #endregion
                Data.Add(lData.ToArray());
            }
        }
        public void ResetData()
        {
            Data = new List<float[]>();
            MinData = float.MaxValue;
            MaxData = float.MinValue;
        }
        /// <summary>
        /// Creating the list here also resets the extremes, so the first array sets the range from
        /// scratch.
        /// </summary>
        public void SetData(float[] arrData, clsDblRange cRangeY)
        {
            if (Data == null)
            {
                Data = new List<float[]>();
                MinData = float.MaxValue;
                MaxData = float.MinValue;
            }
            if (arrData != null)
            {
                if (cRangeY == null)
                {
                    // LINQ Max and Min throw InvalidOperationException on an empty array.
                    float fMax = arrData.Max();
                    float fMin = arrData.Min();
                    if (fMax > MaxData)
                    {
                        MaxData = fMax;
                    }
                    if (fMin < MinData)
                    {
                        MinData = fMin;
                    }
                }
                else
                {
                    MaxData = (float)cRangeY.Max;
                    MinData = (float)cRangeY.Min;
                }
                // The caller's array itself is stored, so later changes to it show up in the plot.
                Data.Add(arrData);
            }
        }
        public void SetDataRange(List<double[]> arrData, clsDblRange cRangeY)
        {
            if (Data == null)
            {
                Data = new List<float[]>();
            }
            // Each row goes through SetData, which applies the same range rules one row at a time.
            for (int i = 0; i < arrData.Count; i++)
            {
                SetData(arrData[i], cRangeY);
            }
        }
        public void SetDataRange(List<float[]> arrData, clsDblRange cRangeY)
        {
            if (Data == null)
            {
                Data = new List<float[]>();
            }
            for (int i = 0; i < arrData.Count; i++)
            {
                SetData(arrData[i], cRangeY);
            }
        }

        /// <summary>
        /// Static, so every instance shares it for engine start-up and shutdown.
        /// </summary>
        static private object _lock = new object();

        public void BeginPrc_ShowPlot(string sX_Title, string sY_Title, string sZ_Title, bool bLog, int iPlotMode,string sImagePath,string sColormap)
        {
            if (OnPrc_ShowPlot == true)
            {
                return;
            }
            // The thread field is cleared at the end of the plot thread and by Close, so it is
            // null whenever no plot is running.
            if (ShowPlotThread == null)
            {
                string sStatus = "--> ShowPlotThread";
                if (_bDebug == true && Parent != null)
                {
                    Parent.Invoke(new DelegateSetStatus(Parent.tsDebug_SetText), new object[] { sStatus });
                }
                // The thread reads these fields rather than parameters, so they must be set before
                // Start.
                _x_title = sX_Title;
                _y_title = sY_Title;
                _z_title = sZ_Title;
                _bLogZ = bLog;
                _iPlotMode = iPlotMode;
                _sImagePath = sImagePath;
                _sColormap = sColormap;
                ShowPlotThread = new Thread(DoPrc_ShowPlot);
                // Setting the flag before Start makes a call made just after this one return
                // early.
                OnPrc_ShowPlot = true;
                ShowPlotThread.Start();
            }
        }

        /// <summary>
        /// Runs on the plot thread; every form update goes through Parent.Invoke so it executes on
        /// the UI thread.
        /// </summary>
        public void DoPrc_ShowPlot()
        {
            ResultState = emResultState.Processing;
            string sStatus = "-->DoPrc_ShowPlot()";
            if (_bDebug == true && Parent != null)
            {
                Parent.Invoke(new DelegateSetStatus(Parent.tsDebug_SetText), new object[] { sStatus });
            }

            #region Mathplotlib描画ここから
            #region Initializing
            // if the python system is NOT initialized, we need to initialize the python system
            lock (_lock)
            {
                // Only the first plot thread in the process starts the engine; the lock keeps two
                // threads from starting it together.
                if (PythonEngine.IsInitialized == false)
                {
                    PythonEngine.Initialize();
                    // BeginAllowThreads releases the GIL held since Initialize for good, so every
                    // plot thread takes it only in the Py.GIL() block below.
                    PythonEngine.BeginAllowThreads();
                }
            }
            #endregion Initializing

            string dir;
            // The Python module is expected in the "py" folder next to the executable.
            dir = Path.Combine(Application.StartupPath, "py");

            using (Py.GIL())
            {
                try
                {
                    dynamic sys = Py.Import("sys");
                    // Adds the folder to sys.path so the import below can find the module; each
                    // run appends it again.
                    sys.path.append(dir);

                    _PyCtrl = Py.Import(_sImportPython);
                    _PyCtrl.Set_xdata(this.Xdata);
                    _PyCtrl.Set_ydata(this.Ydata);
                    // Resets the module's row counter before the rows are sent, so row numbering
                    // starts over for each plot.
                    _PyCtrl.ResetCount();
                    for (int iNo = 0; iNo < this.Data.Count; iNo++)
                    {
                        List<float> lZdata = new List<float>(this.Data[iNo]);
                        int iPos = (int)_PyCtrl.Set_zdata(lZdata);
                    }
                    // If no row was added, these are still the largest float and the most negative
                    // float.
                    double dMin = this.MinData;
                    double dMax = this.MaxData;
                    DisplayWindow = true;
                    if (Parent != null)
                    {
                        Parent.Invoke(new DelegateSetVisible(Parent.lblDisplayPlot_SetVisible), new object[] { DisplayWindow });
                    }
                    // DisplayWindow stays true until this call returns; the cleanup below runs
                    // only afterwards.
                    _PyCtrl.SurfacePlot(dMin, dMax, _iPlotMode, _sPlotWindowTitle,"",_sImagePath,_sColormap,_x_title, _y_title, _z_title);
                }
                catch (Exception e)
                {
                    // Python errors are shown in a message box, and the cleanup below still runs
                    // so another plot can start.
                    clsCommonUtil.showMsg(string.Format("3D Plot error: {0}", e.Message));
                }
            }

            #endregion Mathplotlib描画ここまで
            DisplayWindow = false;
            // Clearing the flag and the thread field lets BeginPrc_ShowPlot start a new thread.
            OnPrc_ShowPlot = false;
            ShowPlotThread = null;
            ResultState = emResultState.None;
            sStatus = "<--DoPrc_ShowPlot()";
            if (Parent != null)
            {
                if (_bDebug == true)
                {
                    Parent.Invoke(new DelegateSetStatus(Parent.tsDebug_SetText), new object[] { sStatus });
                }
                // Clears the status text and hides the plot label once the window is gone.
                Parent.Invoke(new DelegateSetStatus(Parent.tsStatus_SetText), new object[] { "" });
                Parent.Invoke(new DelegateSetVisible(Parent.lblDisplayPlot_SetVisible), new object[] { DisplayWindow });
            }

        }
        /// <summary>
        /// 配置Plotウィンドウの破棄
        /// </summary>
        public void Close()
        {
            // The module is asked to close only while a plot is running and after it has been
            // imported.
            if (OnPrc_ShowPlot == true)
            {
                if (_PyCtrl != null)
                {
                    _PyCtrl.Close();
                }
            }
            // Clears the state at once, so a new plot can start before the old thread reaches its
            // own cleanup.
            ShowPlotThread = null;
            OnPrc_ShowPlot = false;
            DisplayWindow = false;
        }

        public void Test()
        {
            string dir;
            // Looks for its helper modules in the folder of this source file, not in the "py"
            // folder.
            dir = Path.GetDirectoryName(GetThisFilePath());
            Console.WriteLine("this directory={0}", dir);
            Console.WriteLine("Begin Plot");
            using (Py.GIL())
            {
                dynamic sys = Py.Import("sys");

                sys.path.append(dir);

                dynamic np = Py.Import("numpy");
                dynamic plt = Py.Import("matplotlib.pyplot");
                dynamic md = Py.Import("matrix_data");
                dynamic mp = Py.Import("matrix_plot");
                dynamic utils = Py.Import("utils");

                dynamic x = np.arange(5000);
                dynamic y = np.linspace(0.005, 0.5, 400); // 0.005～0.5 
                dynamic peaks = utils.get_peaks(1000, 300, 50, 3000, 400, 30);

                dynamic data = md.get_data(x, y, peaks);

                plt.ion();
                dynamic fig = plt.figure(figsize: new List<int>() { 10, 8 });
                dynamic ax = fig.add_subplot(111, projection: "3d");
                // Draws 100 frames, with i going 2, 52, ..., 4952; each frame clears the axes and
                // plots the slice of data up to i, then pauses 0.01 seconds.
                for (var i = 2; i < 5001; i += 50)
                {
                    ax.cla();
                    ax.set_ylim(0, 5000);
                    ax.set_zlim(0, 1);
                    dynamic slice = utils.get_slice(data, 0, i * 1);
                    mp.simple_plot_3d(ax, x, slice);
                    plt.draw();
                    plt.pause(0.01);
                }
                // Closes every figure, then asks the helper module to close the window titled
                // "Figure 1".
                plt.close("all");
                utils.close_window("Figure 1");
            }
            Console.WriteLine("End Plot");
        }

        /// <summary>
        /// CallerFilePath fills in the source path of the calling file when the code is built.
        /// </summary>
        private static string GetThisFilePath([CallerFilePath] string path = null)
        {
            return path;
        }
        /// <summary>
        /// Appends [1, 2, 3] ten times; np.append returns a new array, so a is reassigned, and the
        /// printed sums run 6, 12, ..., 60.
        /// </summary>
        public void NumPyArray()
        {
            string dir;
            dir = Path.GetDirectoryName(GetThisFilePath());
            Console.WriteLine("this directory={0}", dir);
            Console.WriteLine("Begin Numpy");
            using (Py.GIL())
            {
                dynamic sys = Py.Import("sys");

                sys.path.append(dir);

                dynamic np = Py.Import("numpy");

                dynamic a = np.array(new List<float>());

                for (var i = 0; i < 10; i++)
                {
                    dynamic b = np.array(new List<float>() { 1, 2, 3 });

                    a = np.append(a, b);
                    Console.WriteLine("sum(buffer)={0}", np.sum(a));
                }
            }
            Console.WriteLine("End Numpy");
        }
        public void Update()
        {

        }


    }
}
