/*
 * Wraps an embedded Python module named Worker, which reads Eiger HDF master files, and turns its
 * results into detector parameters, a pixel mask and image files. A caller first calls
 * GetParameters to check the file and fill the detector properties, then SetOrdersGetMainData and
 * SetOutputPath, then BeginPrc_GetMainData. That worker thread loads the pixel mask if needed,
 * builds a queue and a MainDataChecker that share _Lock, and hands the output orders to
 * Worker.StartThread. Each received frame goes through FuncOutput, which converts it, optionally
 * averages it, and writes TIFF, CBF or CSV files. Every Python call runs while holding the GIL.
 * The finalizer puts back the PATH and PYTHONNET_PYDLL values captured in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Python.Runtime;

namespace NorleTor
{
    /// <summary>
    /// Module HDF Python関数クラス                                2020/10/05
    /// </summary>
    public class clsEigerHdfPythonFunc : IDisposable
    {
        #region フィールド

        /// <summary>
        /// Marker written by ConvGetMainData into any pixel whose raw count is above 10^9;
        /// averaging in FuncOutput leaves it unchanged because it is not positive.
        /// </summary>
        const int VAL_OUTLIER = -2;
        /// <summary>
        /// Marker written by ConvGetMainData into pixels that the loaded PixelMask flags as
        /// positive, but only when PixelMaskApplied is above zero; it takes priority over the
        /// outlier check.
        /// </summary>
        const int VAL_MASK = -1;

        /// <summary>
        /// Name of the process environment variable that is captured in the constructor and
        /// restored in the finalizer.
        /// </summary>
        const string STR_ENV_VAR_PYTHONNET_PYDLL = "PYTHONNET_PYDLL";            // Pythonインタプリタのパスを渡す
        const string STR_ENV_PATH = "PATH";
        const string STR_PYTHON_DLL = "python39.dll";

        System.Diagnostics.Stopwatch _sw;
        /// <summary>
        /// Parallelism count passed to the constructor; DoPrc_GetMainData halves it to size the
        /// MainDataChecker.
        /// </summary>
        private int _ParallelNum = 0;
        public MainDataChecker MainChecker = null;

        //アプリ起動直後の環境変数を保持
        private string _BeforeEnvironmentalVariables = "";
        /// <summary>
        /// PATH as it was at construction, or "" when it was unset; the finalizer restores it, or
        /// removes PATH when this is empty.
        /// </summary>
        private string _BeforePath = "";
        private string _CheckPath = "";

        private string _APP_Name = "";
        private string _APP_Version = "";
        private string _WorkPath = "";
        private string _ImportPython = "";

        private Thread _GetMainDataThread;
        private MainDataChecker _Checker;
        private System.Timers.Timer _Tim;
        /// <summary>
        /// Bit flags that IsOutputUnit tests with a bitwise AND, so more than one output format can
        /// be requested at once.
        /// </summary>
        private int _OutputUnit = 1;

        private Thread GetParametersThread;
        private Thread GetMainDataThread;
        public bool OnPrc_GetParameters;
        private bool _Debug;

        // スレッド間でポインティングされないオブジェクトを守るための参照配列
        private nint _threadState = IntPtr.Zero;
        private nint _gilState = IntPtr.Zero;

        #endregion
        #region プロパティ

        /// <summary>
        /// HDF Master File使用フラグ
        /// </summary>
        public bool IsMasterFile { get; private set; } = false;
        /// <summary>
        /// HDF Master File名
        /// </summary>
        public string HdfFile { get; private set; } = "";

        #region "Eigerファイルパラメータ"
        /// <summary>
        /// データブロック情報名称
        /// </summary>
        public stDatalist[] Datalists { get; private set; } = null;
        /// <summary>
        /// データブロック情報数量
        /// </summary>
        public int[] DataNums { get; private set; } = null;

        /// <summary>
        /// 入射波長
        /// </summary>
        public double IncidentWavelength { get; private set; } = 0;

        /// <summary>
        /// フォトンエネルギー
        /// </summary>
        public double PhotonEnergy { get; private set; } = 0;

        /// <summary>
        /// ビームセンター X[pixels]
        /// </summary>
        public double BeamCenterX { get; private set; } = 0;
        /// <summary>
        /// ビームセンター Y[pixels]
        /// </summary>
        public double BeamCenterY { get; private set; } = 0;
        /// <summary>
        /// データ深さ
        /// </summary>
        public int BitDepthImage { get; private set; } = 0;
        /// <summary>
        /// データ深さ
        /// </summary>
        public int BitDepthReadout { get; private set; } = 0;
        /// <summary>
        /// データ収集時間(s)
        /// </summary>
        public double CountTime { get; private set; } = 0;        //SUM(FrameTime) over all the images.
        /// <summary>
        /// 説明
        /// </summary>
        public string Description { get; private set; } = "";               //comment
        /// <summary>
        /// オートサム設定値
        /// -1:オフ
        /// 0:オート
        /// 以上数値:設定時間
        /// </summary>
        public int AutoSummation { get; private set; } = 0;        //For disabled mode, the entry is missing
        /// <summary>
        /// 圧縮タイプ
        /// </summary>
        public string Compression { get; private set; } = "";                //0=none, 1=bslz4（None圧縮）, 2=lz4
        /// <summary>
        /// カウントレート補正計数
        /// </summary>
        public long CountrateCorrectionCountCutoff { get; private set; } = 0;    //NaN if mode is not enabled in the acquisition setup
        /// <summary>
        /// データ収集日付（ISO 8601 format）
        /// </summary>
        public string DataCollectionDate { get; private set; } = "";       //ISO 8601 format, 'date+time', where date=CCYY-MM-DD, time=hh:mm:[ss].[ssssss]
        /// <summary>
        /// 検出器のファームウェアバージョン
        /// </summary>
        public string EigerFwVersion { get; private set; } = "";          //Firmware version
        /// <summary>
        /// 計数時間
        /// </summary>
        public double FrameCountTime { get; private set; } = 0;                   //Exposure time
        /// <summary>
        /// 計数時間（インターバル時間）
        /// </summary>
        public double FramePeriod { get; private set; } = 0;                    //Period between exposures
        /// <summary>
        /// Image 数量
        /// </summary>
        public int NImages { get; private set; } = 0;         //Number of successful images
        /// <summary>
        /// Trigger 数量
        /// </summary>
        public int NTrigger { get; private set; } = 0;    //Number of successful exposures
        /// <summary>
        /// 除外ピクセル数
        /// </summary>
        public long NumberOfExcludedPixels { get; private set; } = 0;//Number of excluded pixels
        /// <summary>
        /// ソフトウェアバージョン
        /// </summary>
        public string SoftwareVersion { get; private set; } = "";        //Version
        /// <summary>
        /// トリガーモード
        /// </summary>
        public string TriggerMode { get; private set; } = "";                 //0 for inactive, 1 for timebinned positive edge triggering.

        /// <summary>
        /// 検出器サイズ(pixels) X
        /// </summary>
        public int XPixelsInDetector { get; private set; } = 0;
        /// <summary>
        /// 検出器サイズ(pixels) Y
        /// </summary>
        public int YPixelsInDetector { get; private set; } = 0;

        /// <summary>
        /// 検出器の距離[mm]
        /// </summary>
        public double DetectorDistance { get; private set; } = 0;       //Distance from the sample to the detector (mm)
        /// <summary>
        /// 製品の製造番号
        /// </summary>
        public string DetectorNumber { get; private set; } = "";        // Serial number of the EIGER V2 detector
        /// <summary>
        /// 検出器のリードアウト時間
        /// </summary>
        public double DetectorReadoutTime { get; private set; } = 0;     //Readout time (ms)
        /// <summary>
        /// フレーム時間
        /// </summary>
        public double FrameTime { get; private set; } = 0;
        /// <summary>
        /// ピクセルマスクの有無
        /// </summary>
        public int PixelMaskApplied { get; private set; } = 0;      //PixelMaskApplied is optional. Set to 0 if mask was not used. Some old nexus files do not have it at all.
        /// <summary>
        /// センサー素材
        /// </summary>
        public string SensorMaterial { get; private set; } = "";
        /// <summary>
        /// センサーの厚み
        /// </summary>
        public double SensorThickness { get; private set; } = 0;     // mm thickness
        /// <summary>
        /// DectrisのHPAペースに設定されるエネルギー値
        /// </summary>
        public double ThresholdEnergy { get; private set; } = 0;      //keV
        /// <summary>
        /// ピクセルサイズ(μｍ) X
        /// </summary>
        public double XPixelSize { get; private set; } = 0;                   //pixel size (for each chip and type of EIGER detector)
        /// <summary>
        /// ピクセルサイズ(μｍ) Y
        /// </summary>
        public double YPixelSize { get; private set; } = 0;                   //pixel size (for each chip and type of EIGER detector)
        /// <summary>
        /// ピクセルマスク配列
        /// 
        /// 0  :通常データ
        /// -1 :マスクデータ
        /// -2 :外れ値
        /// </summary>
        public int[][] PixelMask { get; private set; } = null;

        #endregion

        /// <summary>
        /// callback結果リスト
        /// </summary>
        public Queue<stRecieveMainData> RecieveMainData { get; set; } = null;
        /// <summary>
        /// 処理済みのHDFデータ数
        /// </summary>
        public int ProcessedNum { get; private set; } = 0;
        /// <summary>
        /// callback終了フラグ
        /// </summary>
        public bool Finish { get; private set; } = false;
        /// <summary>
        /// callback完全終了フラグ
        /// </summary>
        public bool CallbackEnd { get; private set; } = false;

        /// <summary>
        /// HDFデータ取得処理中フラグ
        /// </summary>
        public bool OnPrc_GetMainData { get; private set; } = false;

        /// <summary>
        /// 出力順番データ
        /// </summary>
        public clsOutputOrder[] Orders { get; private set; } = null;
        /// <summary>
        /// Lock object shared with MainDataChecker, which DoPrc_GetMainData constructs with it, and
        /// exposed through the Lock property so other code can synchronise on the same object.
        /// </summary>
        private object _Lock = new object();
        /// <summary>
        /// Guards only the ProcessedNum increment in FuncOutput, which may run on several threads.
        /// </summary>
        private object _LockProcessed = new object();
        private string _OutputTextPath = "";
        private string _OutputImagePath = "";
        public emResultState ResultState { get; private set; } = emResultState.None;
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";
        public emProcessClass PrcClass { get; private set; } = emProcessClass.None;

        //Timer next process lock object
        public object Lock { get { return _Lock; } }
        #endregion
        #region メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sImportPy">pythonインタプリタのパス</param>
        public clsEigerHdfPythonFunc(string sImportPy, int iParallelNum, string sAppName, string sAppVersion, string sWorkPath, bool bDebug)
        {
            // An empty path leaves _ImportPython as ""; the value is still appended to sys.path
            // below.
            if (sImportPy.Length > 0)
            {
                _ImportPython = sImportPy;
            }
            _APP_Name = sAppName;
            _APP_Version = sAppVersion;
            _WorkPath = sWorkPath;
            _ParallelNum = iParallelNum;
            _Debug = bDebug;
            // The ?? "" fallback means an unset variable and an empty one are stored the same way,
            // and the finalizer then removes the variable in both cases.
            _BeforeEnvironmentalVariables = System.Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL) ?? "";
            _BeforePath = System.Environment.GetEnvironmentVariable(STR_ENV_PATH) ?? "";
            // The GIL must be held for any Python object access; the using block releases it once
            // the path has been appended.
            using (Py.GIL())
            {
                dynamic sys = Py.Import("sys");
                // Adding this directory to sys.path lets the later Py.Import("Worker") calls find
                // the module there.
                sys.path.append(sImportPy);

                string sPyString = string.Format("Python Ver:{0}", sys.version);
            }
        }

        /// <summary>
        /// 明示的な内部リソース開放
        /// </summary>
        public void Dispose()
        {
            // Disposing does not restore the environment variables, because that happens only in
            // the finalizer; SuppressFinalize therefore also skips that restore for explicitly
            // disposed instances.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 破棄処理実装部
        /// </summary>
        /// <param name="bDisposing">明示的な破棄処理か確認</param>
        protected virtual void Dispose(bool bDisposing)
        {
        }

        /// <summary>
        /// 暗黙的な内部リソースの開放(デストラクタ)
        /// </summary>
        ~clsEigerHdfPythonFunc()
        {
            //アプリ起動直後の環境変数を復元
            if (_BeforeEnvironmentalVariables.Length > 0)
            {
                // Puts back the interpreter DLL setting captured at construction, so settings made
                // while this instance existed do not outlive it.
                System.Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, _BeforeEnvironmentalVariables);
            }
            else
            {
                // Passing null removes the variable from the process environment, which matches
                // the state captured when it was unset or empty.
                System.Environment.SetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL, null);
            }
            _CheckPath = System.Environment.GetEnvironmentVariable(STR_ENV_VAR_PYTHONNET_PYDLL);
            //アプリ起動直後の環境変数を復元
            if (_BeforePath.Length > 0)
            {
                // Restores the PATH captured at construction, which drops any entries that
                // AddEnvPath prepended later.
                System.Environment.SetEnvironmentVariable(STR_ENV_PATH, _BeforePath);
            }
            else
            {
                System.Environment.SetEnvironmentVariable(STR_ENV_PATH, null);
            }
            _CheckPath = System.Environment.GetEnvironmentVariable(STR_ENV_PATH);
            // Calls the overridable cleanup with false so a subclass knows it is running from the
            // finalizer.
            this.Dispose(false);
        }

        /// <summary>
        /// 処理クラスを設定
        /// </summary>
        /// <param name="emClass"></param>
        public void SetClass(emProcessClass emClass)
        {
            //初回設定であれば、クラスを設定する
            if (this.PrcClass == emProcessClass.None)
            {
                // Only the first non-None value is kept; later calls do nothing until PrcClass is
                // None again.
                this.PrcClass = emClass;
            }
        }

        /// <summary>
        /// Pythonスクリプトのパスを誌すパスを設定
        /// </summary>
        /// <param name="paths"></param>
        private void AddEnvPath(params string[] paths)
        {
            // Splits the current PATH into entries; each entry is compared whole, by exact string
            // match, against the new paths.
            List<string> envPaths = Environment.GetEnvironmentVariable(STR_ENV_PATH).Split(Path.PathSeparator).ToList();

            foreach (string path in paths)
            {
                // Skips empty strings and paths already present, so calling this repeatedly adds
                // no duplicates.
                if (path.Length > 0 && !envPaths.Contains(path))
                {
                    // Each new path is put at the front, so with several arguments the last one
                    // ends up first: AddEnvPath("a","b") on PATH "x" gives "b;a;x" on Windows.
                    envPaths.Insert(0, path);
                }
            }

            // Writes at process scope only, so neither the user nor the machine environment
            // changes.
            Environment.SetEnvironmentVariable(STR_ENV_PATH, string.Join(Path.PathSeparator.ToString(), envPaths), EnvironmentVariableTarget.Process);
        }

        public void SetOrdersGetMainData(clsOutputOrder[] arrOrders)
        {
            // A null argument keeps the previous Orders; otherwise the order references are copied
            // into a new array owned by this instance.
            if (arrOrders != null)
            {
                this.Orders = new clsOutputOrder[arrOrders.Length];
                Array.Copy(arrOrders, this.Orders, arrOrders.Length);
            }
        }

        /// <summary>
        /// Flattens one output order into the stMainOrder form handed to Python: each file of each
        /// sub-order becomes one stEigerFileInfo entry, tagged with the order Id, whose datalists
        /// carry copies of their index arrays.
        /// </summary>
        private clsImgAggrPrj.stMainOrder ConvStOrder(clsOutputOrder cOrder)
        {
            List<clsImgAggrPrj.stEigerFileInfo> lstFile = new List<clsImgAggrPrj.stEigerFileInfo>();
            // This list is created once per order and cleared for each file, so every stFile
            // receives only its own datalists.
            List<clsImgAggrPrj.stDatalistInfo> lstDatalists = new List<clsImgAggrPrj.stDatalistInfo>();

            //出力順番ループ
            for (int i = 0; i < cOrder.Orders.Length; i++)
            {
                //ファイル情報格納
                clsImgAggrPrj.stEigerFileInfo stFile = new clsImgAggrPrj.stEigerFileInfo();
                stFile.Id = cOrder.Id;

                //ファイルループ
                for (int j = 0; j < cOrder.Orders[i].Files.Length; j++)
                {
                    lstDatalists.Clear();
                    stFile.File = cOrder.Orders[i].Files[j].File;

                    //データ種別ループ
                    for (int k = 0; k < cOrder.Orders[i].Files[j].Datalists.Length; k++)
                    {
                        //データ種別情報
                        clsImgAggrPrj.stDatalistInfo stData = new clsImgAggrPrj.stDatalistInfo();

                        stData.Id = cOrder.Id;
                        stData.Datalist = cOrder.Orders[i].Files[j].Datalists[k].Datalist;
                        // The indexes are copied into a new array, so GetIndexStr's in-place sort
                        // on the order's arrays does not change the data sent to Python.
                        stData.Indexes = new int[cOrder.Orders[i].Files[j].Datalists[k].Indexes.Length];
                        Array.Copy(cOrder.Orders[i].Files[j].Datalists[k].Indexes, stData.Indexes, cOrder.Orders[i].Files[j].Datalists[k].Indexes.Length);
                        lstDatalists.Add(stData);
                    }
                    // Copies the collected datalists into a new array, so clearing lstDatalists
                    // for the next file leaves this one unchanged.
                    stFile.Datalists = new clsImgAggrPrj.stDatalistInfo[lstDatalists.Count];
                    Array.Copy(lstDatalists.ToArray(), stFile.Datalists, lstDatalists.Count);
                    lstFile.Add(stFile);

                }
            }
            // The result's file count is the total number of files across all sub-orders, for
            // example two sub-orders of three files each give six entries.
            clsImgAggrPrj.stMainOrder stOrder = new clsImgAggrPrj.stMainOrder(cOrder.Id, lstFile.ToArray());
            return stOrder;
        }

        /// <summary>
        /// Converts the orders one at a time and keeps their input order; CallMainData then splits
        /// the result into batches.
        /// </summary>
        private clsImgAggrPrj.stMainOrder[] ConvStOrders(clsOutputOrder[] arrOrders)
        {
            List<clsImgAggrPrj.stMainOrder> lstOrder = new List<clsImgAggrPrj.stMainOrder>();

            //出力バッファループ
            for (int i = 0; i < arrOrders.Length; i++)
            {
                //出力情報格納
                clsImgAggrPrj.stMainOrder stOrder = this.ConvStOrder(arrOrders[i]);
                lstOrder.Add(stOrder);
            }
            return lstOrder.ToArray();
        }

        /// <summary>
        /// Asks Worker.GetMaskData for the mask of the given files and copies it into PixelMask as
        /// YPixelsInDetector rows of XPixelsInDetector ints. GetParameters must run first so that
        /// the detector size is known, because both loops use it.
        /// </summary>
        public bool GetMaskData(string[] arrFiles)
        {
            ErrMsg = "";
            ErrTrace = "";
            bool bRet = true;

            using (Py.GIL())
            {

                //HDFファイル名組み立て
                dynamic wrk = Py.Import("Worker");

                using (Py.CreateScope())
                {

                    dynamic dyn = null;
                    List<object> lst = new List<object>();

                    //設定値取得
                    dyn = wrk.GetMaskData(new List<string>(arrFiles), this.XPixelsInDetector, this.YPixelsInDetector);

                    // The Python result is treated as a sequence with one row object per detector
                    // row; each row is converted by CastNumArr.
                    lst.AddRange((object[])dyn);

                    // Replaces any earlier mask; ConvGetMainData indexes this array as
                    // [row][column].
                    this.PixelMask = new int[this.YPixelsInDetector][];
                    //データ種別＆データインデックスループ
                    for (int k = 0; k < this.YPixelsInDetector; k++)
                    {
                        this.PixelMask[k] = new int[this.XPixelsInDetector];
                        // A row with fewer than XPixelsInDetector entries would make the inner
                        // copy run past its end, so Worker must return full-width rows.
                        int[] arrInts = CastNumArr<int>(lst[k]);
                        for (int l = 0; l < this.XPixelsInDetector; l++)
                        {
                            this.PixelMask[k][l] = arrInts[l];
                        }
                    }
                }
            }

            return bRet;
        }


        /// <summary>
        /// Resets every HDF and detector property to its default, so that a failed GetParameters
        /// call leaves no values from an earlier file.
        /// </summary>
        private void InitParameters()
        {
            //HDFパラメータ初期化
            this.IsMasterFile = false;
            this.HdfFile = "";
            this.Datalists = null;
            this.DataNums = null;

            //Eigerファイルパラメータ初期化
            this.IncidentWavelength = 0.0D;
            this.BeamCenterX = 0.0D;
            this.BeamCenterY = 0.0D;
            this.BitDepthImage = 0;
            this.BitDepthReadout = 0;
            this.CountTime = 0.0D;
            this.Description = "";
            this.AutoSummation = 0;
            this.Compression = "";
            this.CountrateCorrectionCountCutoff = 0;
            this.DataCollectionDate = "";
            this.EigerFwVersion = "";
            this.FrameCountTime = 0.0D;
            this.FramePeriod = 0.0D;
            this.NImages = 0;
            this.NTrigger = 0;
            this.NumberOfExcludedPixels = 0;
            this.PhotonEnergy = 0.0D;
            this.SoftwareVersion = "";
            this.TriggerMode = "";
            this.XPixelsInDetector = 0;
            this.YPixelsInDetector = 0;
            this.DetectorDistance = 0.0D;
            this.DetectorNumber = "";
            this.DetectorReadoutTime = 0.0D;
            this.FrameTime = 0.0D;
            this.PixelMaskApplied = 0;
            this.SensorMaterial = "";
            this.SensorThickness = 0.0D;
            this.ThresholdEnergy = 0.0D;
            this.XPixelSize = 0.0D;
            this.YPixelSize = 0.0D;
            this.PixelMask = null;
        }

        /// <summary>
        /// Eigerファイル情報取得
        /// </summary>
        public bool GetParameters(string sHdfFile)
        {
            // Clears the error text from earlier calls; on failure ErrMsg holds one message
            // starting with "- ".
            ErrMsg = "";
            ErrTrace = "";
            bool bRet = true;

            //HDFファイル存在チェック
            if (!clsImgAggrPrj.clsCommonUtil.chkFileExists(sHdfFile))
            {
                //HDF存在しないエラー
                ErrMsg = "- This file is not exists.";
                return false;
            }

            // Called only after the file is known to exist, so a missing file leaves the earlier
            // parameters in place.
            InitParameters();

            //HDFファイル名設定
            this.HdfFile = sHdfFile;

            using (Py.GIL())
            {

                //HDFファイル名組み立て
                dynamic wrk = Py.Import("Worker");

                using (Py.CreateScope())
                {
                    // Set false before the Python check, so an exception thrown from IsMasterFile
                    // leaves the flag false.
                    IsMasterFile = false;
                    //ディレクトリチェック
                    dynamic dyn = wrk.IsMasterFile(HdfFile);
                    object obj = dyn;
                    // Worker.IsMasterFile returns a number; any value above zero counts as a
                    // master file.
                    if (this.CastNum<int>(obj) > 0)
                    {
                        IsMasterFile = true;
                    }

                    if (IsMasterFile)
                    {
                        List<object> lst = new List<object>();

                        //設定値取得
                        dyn = wrk.GetHdfParameters(this.HdfFile);
                        // The sequence has fixed positions: 0 holds the datalist names, 1 the data
                        // counts, 2 to 21 and 24 to 33 the scalar parameters assigned below, and
                        // 22 and 23 the detector width and height.
                        lst.AddRange((object[])dyn);

                        // Names are converted now, but Datalists is only filled after the size
                        // check, so it is set even when that check fails.
                        string[] arrDatalist = this.CastDatalists(lst[0]);
                        this.DataNums = CastNumArr<int>(lst[1]);
                        // The detector size is read first because it decides whether the other
                        // parameters are trusted; a value of zero or less in either position gives
                        // the error branch.
                        this.XPixelsInDetector = CastNum<int>(lst[22]);
                        this.YPixelsInDetector = CastNum<int>(lst[23]);

                        if (this.XPixelsInDetector > 0 &&
                            this.YPixelsInDetector > 0)
                        {
                            // String fields go through CastString, which decodes byte sequences,
                            // while numeric fields are parsed from their text form by CastNum.
                            this.IncidentWavelength = CastNum<double>(lst[2]);
                            this.BeamCenterX = CastNum<double>(lst[3]);
                            this.BeamCenterY = CastNum<double>(lst[4]);
                            this.BitDepthImage = CastNum<int>(lst[5]);
                            this.BitDepthReadout = CastNum<int>(lst[6]);
                            this.CountTime = CastNum<double>(lst[7]);
                            this.Description = CastString(lst[8]);
                            this.AutoSummation = CastNum<int>(lst[9]);
                            this.Compression = CastString(lst[10]);
                            this.CountrateCorrectionCountCutoff = CastNum<long>(lst[11]);
                            this.DataCollectionDate = CastString(lst[12]);
                            this.EigerFwVersion = CastString(lst[13]);
                            this.FrameCountTime = CastNum<double>(lst[14]);
                            this.FramePeriod = CastNum<double>(lst[15]);
                            this.NImages = CastNum<int>(lst[16]);
                            this.NTrigger = CastNum<int>(lst[17]);
                            this.NumberOfExcludedPixels = CastNum<long>(lst[18]);
                            this.PhotonEnergy = CastNum<double>(lst[19]);
                            this.SoftwareVersion = CastString(lst[20]);
                            this.TriggerMode = CastString(lst[21]);
                            this.DetectorDistance = CastNum<double>(lst[24]);
                            this.DetectorNumber = CastString(lst[25]);
                            this.DetectorReadoutTime = CastNum<double>(lst[26]);
                            this.FrameTime = CastNum<double>(lst[27]);
                            this.PixelMaskApplied = CastNum<int>(lst[28]);
                            this.SensorMaterial = CastString(lst[29]);
                            this.SensorThickness = CastNum<double>(lst[30]);
                            this.ThresholdEnergy = CastNum<double>(lst[31]);
                            this.XPixelSize = CastNum<double>(lst[32]);
                            this.YPixelSize = CastNum<double>(lst[33]);
                        }
                        else
                        {
                            //検出器情報取得エラー
                            ErrMsg = "- Failed to acquire detector information.";
                            bRet = false;
                        }
                        // One entry per datalist name; each gets its value, high and low from a
                        // separate Worker.GetDataNum call on the same file.
                        this.Datalists = new stDatalist[arrDatalist.Length];
                        //データ種別＆データインデックスループ
                        for (int i = 0; i < arrDatalist.Length; i++)
                        {
                            //種別エントリ設定値取得
                            dyn = wrk.GetDataNum(this.HdfFile, arrDatalist[i]);

                            // GetDataNum is expected to return at least three numbers, in the
                            // order value, high, low.
                            List<object> lstVal = new List<object>();
                            lstVal.AddRange((object[])dyn);


                            int iVal = this.CastNum<int>(lstVal[0]);
                            int iHigh = this.CastNum<int>(lstVal[1]);
                            int iLow = this.CastNum<int>(lstVal[2]);


                            //戻り値を格納
                            this.Datalists[i].Name = arrDatalist[i];
                            // Datalists elements are written in place after the array is created,
                            // so their Name, Value, High and Low come only from this loop.
                            this.Datalists[i].Value = iVal;
                            this.Datalists[i].High = iHigh;
                            this.Datalists[i].Low = iLow;
                        }

                    }
                    else
                    {
                        //マスターファイルではないエラー
                        ErrMsg = "- This file is not master file.";
                        bRet = false;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// 出力順番リストのファイルIndexリストを取得
        /// </summary>
        public void CallMainData(ref MainDataChecker checker)
        {
            //Eigerファイルが存在するかチェック
            if (this.IsMasterFile)
            {
                // Keeps the checker that Worker sends results to; the same object is also passed
                // to Python below.
                this._Checker = checker;
                Finish = false;

                //メインデータ取得パラメータ
                clsImgAggrPrj.stMainOrder[] stOrders = this.ConvStOrders(this.Orders);
                List<clsImgAggrPrj.stMainOrder[]> lstOrders = new List<clsImgAggrPrj.stMainOrder[]>();

                // Up to 25 orders go as a single batch; more than that are split into batches of
                // 50.
                if (stOrders.Length <= 25)
                {
                    lstOrders.Add(stOrders);
                }
                else
                {
                    List<clsImgAggrPrj.stMainOrder[]> lstClassifyOrders = new List<clsImgAggrPrj.stMainOrder[]>();
                    // For 120 orders this gives batches of 50, 50 and 20; for 30 orders the first
                    // pass goes straight to the remainder branch and makes one batch of 30.
                    for (int i = 0; i < stOrders.Length; i += 50)
                    {
                        clsImgAggrPrj.stMainOrder[] arrOrders = null;
                        // Strictly less than means a final chunk of exactly 50 is handled by the
                        // remainder branch, which gives the same 50 elements.
                        if (i + 50 < stOrders.Length)
                        {
                            arrOrders = new clsImgAggrPrj.stMainOrder[50];
                            Array.Copy(stOrders, i, arrOrders, 0, 50);
                        }
                        else if (i + 50 >= stOrders.Length)
                        {
                            // Remainder size: with 120 orders and i = 100 this is 20.
                            int iNum = (stOrders.Length - i);
                            arrOrders = new clsImgAggrPrj.stMainOrder[iNum];
                            Array.Copy(stOrders, i, arrOrders, 0, iNum);
                        }
                        lstOrders.Add(arrOrders);
                    }
                }

                using (Py.GIL())
                {
                    //HDFファイル名組み立て
                    dynamic wrk = Py.Import("Worker");

                    using (Py.CreateScope())
                    {
                        string sCurPath = System.Environment.CurrentDirectory;

                        //使用しない
                        string sMaskFile = "";

                        // Wraps the .NET checker as a Python object so Worker can call it back
                        // with the data it reads; stOrders.Length is passed as the total so the
                        // Python side knows how many orders to expect.
                        var inst = checker.ToPython();
                        //新規スレッドで取得データ継続取得（親から100個を超えないように子で50個づつ作る）
                        wrk.StartThread(lstOrders.ToArray(), stOrders.Length, this.XPixelsInDetector, this.YPixelsInDetector, sMaskFile, checker.ParallelMax, inst);

                    }
                }

            }

        }
        /// <summary>
        /// An empty path argument leaves the stored path as "", so Path.Combine later gives a file
        /// name relative to the current directory.
        /// </summary>
        public void SetOutputPath(string sImagePath, string sTextPath, int iUnit)
        {
            _OutputImagePath = "";
            _OutputTextPath = "";
            // Stored as bit flags; IsOutputUnit tests each format against it.
            _OutputUnit = iUnit;
            if (sImagePath.Length > 0)
            {
                _OutputImagePath = sImagePath;
            }
            if (sTextPath.Length > 0)
            {
                _OutputTextPath = sTextPath;
            }
        }

        /// <summary>
        /// Handles one received frame: finds its order by Id, converts and optionally averages the
        /// pixels, then writes each selected format. ProcessedNum is incremented even when no order
        /// matches, so the count covers every frame handed in.
        /// </summary>
        public void FuncOutput(stRecieveMainData st)
        {

            double[][] dbls = null;
            //順番リストから種別のタグ名称を作成
            clsOutputOrder order = GetOrder(st.Id);

            if (order != null)
            {
                //データ変換
                dbls = this.ConvGetMainData(st);
                //平均化
                if (order.IsAverage)
                {
                    // The divider is the total number of indexes over the first file's datalists:
                    // datalists with 2, 1 and 1 indexes give 4, so a pixel of 10 becomes 2.5.
                    int iDivider = this.GetIndexNum(order.Orders[0].Files[0].Datalists);

                    // A divider of 0 or 1 skips averaging, which avoids dividing by zero and
                    // needless passes.
                    if (iDivider > 1)
                    {
                        for (int j = 0; j < dbls.Length; j++)
                        {
                            for (int k = 0; k < dbls[j].Length; k++)
                            {
                                // Only positive values are divided, so zeros, mask (-1) and
                                // outlier (-2) markers keep their meaning.
                                if (dbls[j][k] > 0)
                                {
                                    dbls[j][k] = dbls[j][k] / iDivider;
                                }
                            }
                        }
                    }
                }

                //出力ファイル名取得
                string sOutputFile = GetFileHeaderToOrder(order.IsMask, order.IsAverage, order.IsNormalize, order.Orders[0].Files[0]);

                // Bundles the tag text, every detector parameter from GetParameters, the first
                // sub-order, the pixel data and an "AppName Version" label into one image object,
                // which each writer below uses.
                clsHdfImage hdf = new clsHdfImage(this.GetTagName(order.IsMask, order.IsAverage, order.IsNormalize, order.Orders[0].Files[0].Datalists),//TagName
                                                  this.IncidentWavelength,
                                                  this.BeamCenterX,
                                                  this.BeamCenterY,
                                                  this.BitDepthImage,
                                                  this.BitDepthReadout,
                                                  this.CountTime,
                                                  this.Description,
                                                  this.AutoSummation,
                                                  this.Compression,
                                                  this.CountrateCorrectionCountCutoff,
                                                  this.DataCollectionDate,
                                                  this.EigerFwVersion,
                                                  this.FrameCountTime,
                                                  this.FramePeriod,
                                                  this.NImages,
                                                  this.NTrigger,
                                                  this.NumberOfExcludedPixels,
                                                  this.PhotonEnergy,
                                                  this.SoftwareVersion,
                                                  this.TriggerMode,
                                                  this.XPixelsInDetector,
                                                  this.YPixelsInDetector,
                                                  this.DetectorDistance,
                                                  this.DetectorNumber,
                                                  this.DetectorReadoutTime,
                                                  this.FrameTime,
                                                  this.PixelMaskApplied,
                                                  this.SensorMaterial,
                                                  this.SensorThickness,
                                                  this.ThresholdEnergy,
                                                  this.XPixelSize,
                                                  this.YPixelSize,
                                                  order.Orders[0],
                                                  dbls,
                                                  string.Format("{0} {1}", this._APP_Name, this._APP_Version));

                // The first argument is fixed at 1 here.
                clsHdfImageFunc func = new clsHdfImageFunc(1, _Debug);//1:並列実行予定であり、今後設定を追加予定


                string sOutput = "";
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();

                //画像出力
                if (this.IsOutputUnit(OutputUnit.Tif))
                {
                    //書込み時間取得開始
                    sw.Start();

                    //出力実行
                    sOutput = System.IO.Path.Combine(this._OutputImagePath, sOutputFile + ".tif");
                    func.OutputImageData(hdf, sOutput);

                    //書込み時間取得終了
                    sw.Stop();

                    string.Format("{0:0.000}s", (double)sw.ElapsedMilliseconds / 1000);
                    sw.Reset();
                }


                //画像出力
                if (this.IsOutputUnit(OutputUnit.Cbf))
                {
                    //書込み時間取得開始
                    sw.Start();

                    //出力実行
                    sOutput = System.IO.Path.Combine(this._OutputImagePath, sOutputFile + ".cbf");
                    func.OutputImageData(hdf, sOutput);

                    //書込み時間取得終了
                    sw.Stop();

                    string.Format("{0:0.000}s", (double)sw.ElapsedMilliseconds / 1000);
                    sw.Reset();
                }


                //高速書き込み
                if (this.IsOutputUnit(OutputUnit.Csv))
                {
                    //書込み時間取得開始
                    sw.Start();

                    //出力実行
                    sOutput = System.IO.Path.Combine(this._OutputTextPath, sOutputFile + ".csv");
                    func.OutputTextData(hdf, sOutput);

                    //書込み時間取得終了
                    sw.Stop();

                    string.Format("{0:0.000}s", (double)sw.ElapsedMilliseconds / 1000);
                    sw.Reset();
                }

                sw = null;
                func = null;
                hdf = null;
            }
            //処理完了数を確認
            lock (this._LockProcessed)
            {
                // Incremented under _LockProcessed because frames may be handled on several
                // threads at once.
                this.ProcessedNum++;
            }

            dbls = null;
            // Forces a collection after each frame so the large jagged arrays made per frame are
            // reclaimed.
            System.GC.Collect();
        }

        /// <summary>
        /// Linear search by Id that returns the first match, or null when no order has that Id;
        /// Orders must already be set.
        /// </summary>
        private clsOutputOrder GetOrder(int iId)
        {
            clsOutputOrder order = null;
            for (int i = 0; i < this.Orders.Length; i++)
            {
                if (Orders[i].Id == iId)
                {
                    order = Orders[i];
                    break;
                }
            }
            return order;
        }

        /// <summary>
        /// 順番リストから出力ファイル名を作成
        /// </summary>
        /// <param name="stFile"></param>
        /// <returns></returns>
        private string GetFileHeaderToOrder(bool bIsMask, bool bIsAverage, bool bIsNormalize, clsImgAggrPrj.stEigerFileInfo stFile)
        {
            // "_master" is removed everywhere in the path string, not only from the file name,
            // before the extension is dropped.
            string sFileName = clsImgAggrPrj.clsCommonUtil.getFileNameWithoutExtension(stFile.File.Replace("_master", ""));

            string sHeaderString = GetTagHeader(stFile.Datalists);
            if (bIsMask)
            {
                sHeaderString += "_masked";
            }
            if (bIsAverage)
            {
                sHeaderString += "_average";
            }
            if (bIsNormalize)
            {
                sHeaderString += "_normalize";
            }
            // The result has the form name[header]; for example, one datalist with DatalistIndex 0
            // and indexes {1,2} plus the mask flag gives the header "0(1-2)_masked".
            return string.Format("{0}[{1}]", sFileName, sHeaderString);

        }

        private bool IsOutputUnit(OutputUnit emUnit)
        {
            // True when any bit of emUnit is also set in _OutputUnit.
            bool bRet = false;
            //& 使用
            if ((this._OutputUnit & (int)emUnit) != 0)
            {
                bRet = true;
            }
            return bRet;
        }


        /// <summary>
        /// 取得データを数値配列に変換
        /// </summary>
        /// <param name="st"></param>
        /// <returns></returns>
        public double[][] ConvGetMainData(stRecieveMainData st)
        {
            // Returns null when width or height is zero or less; FuncOutput does not check for
            // null before averaging.
            double[][] dbls = null;
            object dyn = null;
            //データ種別を加味した結果出力
            if (st.Width > 0 && st.Height > 0)
            {
                // Rows are indexed by height and columns by width, matching PixelMask's
                // [row][column] layout.
                dbls = new double[st.Height][];
                //データ種別＆データインデックスループ
                for (int k = 0; k < st.Height; k++)
                {
                    dbls[k] = new double[st.Width];
                    for (int l = 0; l < st.Width; l++)
                    {
                        dyn = st.Data[k, l];
                        // Each element is parsed from its text form as a whole number, so
                        // fractional values would fail to parse.
                        long lVal = (long)CastNum<long>(dyn);

                        dbls[k][l] = lVal;

                        // Needs PixelMask to be loaded whenever PixelMaskApplied is above zero;
                        // DoPrc_GetMainData loads it before any data is requested.
                        if (this.PixelMaskApplied > 0 && this.PixelMask[k][l] > 0)
                        {
                            // Mask takes priority over the outlier check for the same pixel.
                            dbls[k][l] = VAL_MASK;
                        }
                        else if (dbls[k][l] > Math.Pow(10, 9))
                        {
                            // Counts above 10^9 are replaced by the outlier marker.
                            dbls[k][l] = VAL_OUTLIER;
                        }

                    }
                }

            }
            return dbls;

        }

        /// <summary>
        /// 順番リストから種別のタグ名称を作成
        /// </summary>
        /// <param name="arrDatalists"></param>
        /// <returns></returns>
        private string GetTagName(bool bIsMask, bool bIsAverage, bool bIsNormalize, clsImgAggrPrj.stDatalistInfo[] arrDatalists)
        {
            // Builds the text tag stored in the image: for each datalist that has indexes it adds
            // "Name(indexes) ", with a trailing space, then " masked", " average" and " normalize"
            // for each flag that is set.
            string sTag = "";
            //出力順番ループ
            for (int i = 0; i < arrDatalists.Length; i++)
            {
                // Datalists without indexes are left out, which also keeps GetIndexStr from
                // getting an empty array.
                if (arrDatalists[i].Indexes.Length > 0)
                {
                    //種別取得
                    string sDatalist = arrDatalists[i].Datalist;
                    //インデックス設定名称取得
                    string sIndex = this.GetIndexStr(arrDatalists[i].Indexes);

                    // For example a datalist with indexes {1,2,3,5} adds "Name(1-3_5) ".
                    string sOutputtag = string.Format("{0}({1}) ", sDatalist, sIndex);
                    sTag += sOutputtag;
                }
            }
            // Because the earlier parts end with a space, a flag produces two spaces before its
            // word.
            if (bIsMask)
            {
                sTag += " masked";
            }
            if (bIsAverage)
            {
                sTag += " average";
            }
            if (bIsNormalize)
            {
                sTag += " normalize";
            }
            return sTag;
        }

        /// <summary>
        /// 順番リストから種別のタグ名称を作成
        /// </summary>
        /// <param name="arrInfos"></param>
        /// <returns></returns>
        private string GetTagHeader(clsImgAggrPrj.stDatalistInfo[] arrInfos)
        {
            // Builds the file-name header by using each datalist's DatalistIndex instead of its
            // name, with no separators, for example "0(1-2)3(4)".
            string sTag = "";
            //出力順番ループ
            for (int i = 0; i < arrInfos.Length; i++)
            {
                // Datalists with no indexes are skipped, as in GetTagName.
                if (arrInfos[i].Indexes.Length > 0)
                {
                    //種別取得
                    string sDatalist = string.Format("{0}", arrInfos[i].DatalistIndex);
                    //インデックス設定名称取得
                    string sIndex = this.GetIndexStr(arrInfos[i].Indexes);

                    // No trailing space here, unlike GetTagName, so the header can be used inside
                    // a file name.
                    string sOutputtag = string.Format("{0}({1})", sDatalist, sIndex);
                    sTag += sOutputtag;
                }
            }

            return sTag;
        }

        /// <summary>
        /// Compresses a list of indexes into ranges joined by "_". For example {5,1,2,3} gives "1",
        /// then "1-", stays "1-" at 3, then "1-3" and "1-3_5". The array must not be empty, since
        /// the final Substring would fail on an empty string.
        /// </summary>
        private string GetIndexStr(int[] arrIndexes)
        {
            string sIndex = "";
            // Sorts the caller's array in place, so the order's Indexes stay sorted after this
            // call.
            Array.Sort<int>(arrIndexes);
            int iAvg = -1;
            //出力順番ループ
            for (int n = 0; n < arrIndexes.Length; n++)
            {
                // iAvg holds the previous index; the first index always starts the string.
                if (n == 0)
                {
                    sIndex = arrIndexes[0].ToString();
                }
                else if (iAvg + 1 == arrIndexes[n])
                {
                    // A run of consecutive numbers adds only one "-" however long it is.
                    if (!sIndex.Substring(sIndex.Length - 1).Equals("-"))
                    {
                        //数値が連続するタグなら、-を付加
                        sIndex += "-";
                    }
                }
                else
                {
                    // A gap closes any open run with the previous number before "_" and the new
                    // number; duplicates such as {2,2} are not consecutive and give "2_2".
                    if (sIndex.Substring(sIndex.Length - 1).Equals("-"))
                    {
                        //-の後が飛んでいれば-の後に直前の数値を付加
                        sIndex += arrIndexes[n - 1].ToString();
                    }
                    // Every index that does not follow its predecessor starts a new group.
                    sIndex += "_" + arrIndexes[n].ToString();
                }
                iAvg = arrIndexes[n];
            }

            // A run that reaches the last index is still open here, so it is closed with the final
            // number.
            if (sIndex.Substring(sIndex.Length - 1).Equals("-"))
            {
                //最後が-なら最後の数値を付加して終了
                sIndex += arrIndexes[arrIndexes.Length - 1].ToString();
            }
            return sIndex;

        }

        /// <summary>
        /// Pythonエンジンの存在を(存在しなければ)初期化する
        /// </summary>
        private void ConfirmPythonEngine()
        {
            // Initializes the Python runtime only the first time, so repeated calls keep the
            // existing interpreter state.
            if (!PythonEngine.IsInitialized)
            {
                PythonEngine.Initialize();
            }
        }

        /// <summary>
        /// 各種パラメータの初期化処理
        /// </summary>
        private void InitEigerParameters()
        {
            //Eigerファイルパラメータ初期化
            this.Datalists = null;
            // Resets only part of the detector properties; the other parameters keep their values,
            // unlike InitParameters.
            this.DataNums = null;
            this.BeamCenterX = 0.0D;
            this.BeamCenterY = 0.0D;
            this.BitDepthImage = 0;
            this.BitDepthReadout = 0;
            this.PhotonEnergy = 0.0D;

            this.XPixelsInDetector = 0;
            this.YPixelsInDetector = 0;

            this.PixelMaskApplied = 0;

            this.XPixelSize = 0.0D;
            this.YPixelSize = 0.0D;
        }

        /// <summary>
        /// 文字取得
        /// </summary>
        /// <param name="arrObj"></param>
        /// <returns></returns>
        private string[] CastDatalists(object arrObj)
        {
            // The argument must convert to object[] whose elements are strings; any other element
            // type makes the string cast throw.
            List<string> list = new List<string>();
            List<object> dList = new List<object>();
            dList.AddRange((object[])arrObj);
            for (int i = 0; i < dList.Count; i++)
            {
                // Names are kept in the order Worker returned them, and GetParameters relies on
                // that order.
                list.Add((string)dList[i]);
            }
            return list.ToArray();
        }

        /// <summary>
        /// 文字取得
        /// </summary>
        /// <param name="arrObj"></param>
        /// <returns></returns>
        private string CastString(object arrObj)
        {
            // Python strings arrive as arrays of byte values; each element is unboxed as an int
            // and must lie between 0 and 255 for Convert.ToByte.
            List<byte> list = new List<byte>();
            List<object> dList = new List<object>();
            dList.AddRange((object[])arrObj);
            for (int i = 0; i < dList.Count; i++)
            {
                // The unbox to int needs each element to be a boxed int exactly; other numeric
                // types throw.
                list.Add(Convert.ToByte((int)dList[i]));
            }
            // The bytes are decoded as UTF-8, so multi-byte characters spread over several
            // elements are put back together.
            return Encoding.GetEncoding("UTF-8").GetString(list.ToArray()); //utf-8で文字列化し、保存
        }

        /// <summary>
        /// dynam型変数から数値取得
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private T CastNum<T>(object obj)
        {
            // Converts by parsing obj.ToString() into the requested type, so any object whose text
            // is a valid number works, for example a value whose text is "42" becomes int 42.
            Type type = typeof(T);
            if (type == typeof(int))
            {
                return (T)(object)int.Parse(obj.ToString());
            }
            else if (type == typeof(short))
            {
                return (T)(object)short.Parse(obj.ToString());
            }
            else if (type == typeof(long))
            {
                return (T)(object)long.Parse(obj.ToString());
            }
            else if (type == typeof(ulong))
            {
                return (T)(object)ulong.Parse(obj.ToString());
            }
            else if (type == typeof(double))
            {
                return (T)(object)double.Parse(obj.ToString());
            }
            else if (type == typeof(float))
            {
                return (T)(object)float.Parse(obj.ToString());
            }
            // Any type other than int, short, long, ulong, double or float returns default(T), for
            // example 0, without parsing.
            return default;
        }

        /// <summary>
        /// dynam型配列から数値配列取得
        /// </summary>
        /// <param name="arrObj"></param>
        /// <returns></returns>
        private T[] CastNumArr<T>(object arrObj)
        {
            // The argument must convert to object[]; each element goes through CastNum, so the
            // result has the same length and order.
            List<object> list1 = new List<object>();
            list1.AddRange((object[])arrObj);

            List<T> list = new List<T>();
            for (int i = 0; i < list1.Count; i++)
            {
                // A null element makes CastNum's ToString call throw.
                list.Add(CastNum<T>(list1[i]));
            }


            return list.ToArray();
        }

        /// <summary>
        /// dynam型1次多項式から数値配列取得
        /// </summary>
        /// <param name="dyn"></param>
        /// <returns></returns>
        private T[][] CastNumPolyArr<T>(dynamic dyn, int width, int height)
        {
            // Rebuilds a height by width grid from a flat, row-major sequence.
            T[][] result = new T[height][];
            object val = null;
            for (int i = 0; i < height; i++)
            {
                result[i] = new T[width];
                for (int j = 0; j < width; j++)
                {
                    // Row-major position: with width 4, row 2 and column 1 read element 9.
                    int iPos = i * width + j;
                    val = dyn[iPos];
                    // Each value is parsed as a whole number first, then converted to T through
                    // its text, so fractional input fails.
                    long ll = (long)CastNum<long>(val);

                    result[i][j] = CastNum<T>(ll);

                }
            }
            return result;
        }

        /// <summary>
        /// 総Index数量
        /// </summary>
        /// <param name="arrInfo"></param>
        /// <returns></returns>
        public int GetIndexNum(clsImgAggrPrj.stDatalistInfo[] arrInfo)
        {
            // Counts every index over all datalists, the same as summing Indexes.Length;
            // FuncOutput uses it as the averaging divider.
            int iRet = 0;
            for (int i = 0; i < arrInfo.Length; i++)
            {
                for (int j = 0; j < arrInfo[i].Indexes.Length; j++)
                {
                    iRet += 1;
                }
            }
            return iRet;
        }

        #region "データ取得処理"
        /// <summary>
        /// Starts the data-collection thread only when no thread reference is held;
        /// DoPrc_GetMainData clears that reference when it finishes, which allows another run.
        /// CallbackEnd and ProcessedNum are reset before the start so callers can poll them.
        /// </summary>
        public void BeginPrc_GetMainData()
        {
            // The check uses only the field and no lock, so it guards against repeated calls from
            // one caller thread.
            if (this.GetMainDataThread == null)
            {
                this.CallbackEnd = false;
                this.ProcessedNum = 0;
                this.GetMainDataThread = new Thread(DoPrc_GetMainData);
                this.GetMainDataThread.Start();
            }
        }

        /// <summary>
        /// Body of the worker thread: loads the pixel mask when needed, builds a new queue and
        /// checker, and passes the orders to Python. Orders must be set before this runs.
        /// </summary>
        private void DoPrc_GetMainData()
        {
            //ピクセルマスクが未取得であれば取得
            if (this.PixelMaskApplied > 0 && PixelMask == null)
            {
                //ファイルを検索
                List<string> lstFiles = new List<string>();
                // Collects each distinct file path across all orders, sub-orders and files, in
                // first-seen order, so the mask request lists each file only once.
                for (int i = 0; i < Orders.Length; i++)
                {
                    for (int j = 0; j < Orders[i].Orders.Length; j++)
                    {
                        for (int k = 0; k < Orders[i].Orders[j].Files.Length; k++)
                        {
                            if (lstFiles.IndexOf(Orders[i].Orders[j].Files[k].File) < 0)
                            {
                                lstFiles.Add(Orders[i].Orders[j].Files[k].File);
                            }
                        }
                    }
                }
                // The mask is loaded only when PixelMaskApplied is above zero and none is loaded
                // yet; ConvGetMainData needs it under that same condition.
                this.GetMaskData(lstFiles.ToArray());
            }


            this.RecieveMainData = null;
            this.MainChecker = null;
            // Half of the parallelism count, rounded down, with a floor of 1: 5 gives 2, and 1
            // gives 0, which is raised to 1.
            int iThread = (this._ParallelNum / 2);
            if (iThread == 0)
            {
                iThread = 1;
            }
            this.RecieveMainData = new Queue<stRecieveMainData>();
            // The checker gets the new queue and the shared _Lock, so the results it puts in
            // RecieveMainData are guarded by the same lock that the Lock property exposes.
            this.MainChecker = new MainDataChecker(this.RecieveMainData, this._Lock, iThread);

            // CallMainData does nothing unless IsMasterFile is true, so GetParameters must have
            // succeeded on a master file first.
            this.CallMainData(ref this.MainChecker);

            // Set after CallMainData returns, marking that the hand-off to Python is complete.
            this.CallbackEnd = true;

            //処理完了通知
            this.OnPrc_GetMainData = false;
            // Clearing the reference lets BeginPrc_GetMainData start a new run.
            this.GetMainDataThread = null;

        }
        #endregion

        #endregion
    }
}
