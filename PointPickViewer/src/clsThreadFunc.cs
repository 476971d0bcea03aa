using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using clsImgAggrPrj;

namespace PointPickViewer
{
    /// <summary>
    /// Loads the queued files on a worker thread and passes progress and status to fmMain through
    /// Invoke. _syncFile guards the two file lists and _syncPlotData guards adding to _PlotDatas.
    /// </summary>
    public class clsThreadFunc
    {
        #region delegate
        /// <summary>
        /// Each delegate wraps an fmMain method that is passed to Invoke, so its signature must
        /// match that method.
        /// </summary>
        public delegate void DelegateSetStatusInterrupt();
        public delegate void DelegateSetStatusDone();
        public delegate void DelegateSetStatus(string sStatus);
        public delegate void DelegateSetStatuslbl(string sMsg);
        public delegate void DelegateRecieveData(double dPoint, string[] arrFiles);
        public delegate void DelegateLockControl(bool bLock);
        public delegate void DelegateSetProgress(int iMax, int iMin);
        public delegate void DelegateUpdateProgress(int iValue);
        public delegate void DelegateVisibleProgress(bool bVisible);
        public delegate void DelegatePostProcessEntryFile();

        #endregion
        //-------------------------------------------------------------
        //定数
        //-------------------------------------------------------------
        private const float ATENTION_ERROR_RATE = 0.8f;
        //-------------------------------------------------------------
        //変数
        //-------------------------------------------------------------
        private fmMain Parent;
        private bool _bDebug;
        private Stopwatch _sw;
        private clsImgAggrPrj.clsDblRange _RangeX;
        private int _BeforeProcessCount;
        private object _syncFile;
        private object _syncPlotData;

        //-------------------------------------------------------------
        //プロパティ
        //-------------------------------------------------------------
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";

        public string[] DoneFiles
        {
            // ToArray returns a copy, so callers cannot change the internal lists through these
            // properties.
            get { return _DoneFiles.ToArray(); }
        }
        public string[] OnTraceFiles
        {
            get { return _OnTraceFiles.ToArray(); }
        }
        public clsPlotData[] PlotDatas
        {
            get { return _PlotDatas.ToArray(); }
        }

        public int PlotCount
        {
            get
            {
                int c = 0;
                // Gives 0 when the list is null.
                if (_PlotDatas != null) { c = PlotDatas.Length; }
                return c;
            }
        }
        //読み込んだ単一プロットデータ
        public clsPlotData PlotData { get; private set; }
        //終了フラグ
        public bool OnClose { get; set; }

        /// <summary>
        /// reuslt 表示のスレッドの作業内容
        /// </summary>
        public bool OnPrc_PreparePlot { get; private set; }
        private System.Threading.Thread PreparePlotThread;

        private string _fixedMsg = "";

        //-------------------------------------------------------------
        //リスト
        //-------------------------------------------------------------
        //処理中ファイルのリスト
        private List<string> _OnTraceFiles = new List<string>();
        //処理済ファイルのリスト
        private List<string> _DoneFiles = new List<string>();
        //処理データのリスト
        private List<clsPlotData> _PlotDatas = new List<clsPlotData>();

        //PlotFileの出力タイプ
        public clsImgAggrPrj.emOutputType OutputType { get; private set; } = emOutputType.None;

        //-------------------------------------------------------------
        //処理状態
        //-------------------------------------------------------------
        public emResultState Result { get; private set; } = emResultState.None;

        //*************************************************************
        // コンストラクタ
        //*************************************************************
        public clsThreadFunc(fmMain frm, bool bDebug)
        {
            Parent = frm;
            _bDebug = bDebug;
            _syncFile = new object();
            _syncPlotData = new object();

            //初期化
            ErrMsg = "";
            ErrTrace = "";
            Result = emResultState.None;
        }
        //*************************************************************
        // デストラクタ
        //*************************************************************
        ~clsThreadFunc()
        {
            try
            {
                if (!(_sw is null)) { _sw.Stop(); }
                _sw = null;
                _syncFile = null;
                _syncPlotData = null;
            }
            catch (Exception) { }
        }


        /// <summary>
        /// OnTraceFileをクリアする
        /// </summary>
        public void ClearFiles()
        {
            _OnTraceFiles.Clear();
        }
        /// <summary>
        /// DoneFileをクリアする
        /// </summary>
        public void ClearDoneFiles()
        {
            _DoneFiles.Clear();
        }

        public void SetRangeX(clsImgAggrPrj.clsDblRange range)
        {
            // Keeps its own range built from Min and Max, not the caller's instance.
            _RangeX = new clsImgAggrPrj.clsDblRange(range.Min, range.Max);
        }

        /// <summary>
        /// 処理するデータをセットする
        /// </summary>
        /// <param name="arrFiles"></param>
        /// <returns></returns>
        public bool ReceiveData(string[] arrFiles)
        {
            bool bRtn = false;
            //エラーメッセージ初期化
            ErrMsg = "";
            ErrTrace = "";

            //ファイルリストに登録
            if (_syncFile != null)
            {

                try
                {
                    lock (_syncFile)
                    {
                        // A file already in the queue is removed once before the batch is
                        // appended, so sending it again moves it to the end. For example, queue
                        // [a,b] plus [b,c] gives [a,b,c]. Duplicates inside arrFiles itself are
                        // all added.
                        if (_OnTraceFiles.Count > 0)
                        {
                            for (int i = 0; i < arrFiles.Length; i++)
                            {
                                int x = -1;
                                x = _OnTraceFiles.IndexOf(arrFiles[i]);
                                if (x >= 0)
                                {
                                    _OnTraceFiles.RemoveAt(x);
                                }
                            }
                        }
                        _OnTraceFiles.AddRange(arrFiles);
                        bRtn = true;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a null arrFiles, returns false with ErrMsg and
                    // ErrTrace set instead of throwing.
                    bRtn = false;
                    ErrMsg = ex.Message;
                    ErrTrace = ex.StackTrace;
                }
            }
            else
            {
                bRtn = false;
                ErrMsg = "_sysLock not created.";
            }

            return bRtn;
        }

        /// <summary>
        /// OnTraceFileから処理済みファイルを削除する
        /// </summary>
        private void DeleteOnTraceFile()
        {
            int x;
            if (_DoneFiles != null)
            {
                lock (_syncFile)
                {
                    x = -1;
                    // Walks backwards so that RemoveAt(i) does not shift entries not yet visited.
                    // A done file that is not in the queue stays in _DoneFiles.
                    for (int i = _DoneFiles.Count - 1; i >= 0; i--)
                    {
                        x = -1;
                        x = _OnTraceFiles.IndexOf(_DoneFiles[i]);
                        if (x >= 0)
                        {
                            _OnTraceFiles.RemoveAt(x);
                            _DoneFiles.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// datファイルを読み込む
        /// </summary>
        /// <param name="file"></param>
        /// <param name="emOutput"></param>
        /// <param name="retData"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool LoadPlotFile(string file, emOutputType emOutput,
            ref clsPlotData retData, ref string retErr)
        {
            bool bRtn = false;
            retErr = "";
            retData = null;
            string sErrMsg = "";
            clsPlotData data = new clsPlotData();

            //------------------------------------------------
            //データファイル読み込み
            //------------------------------------------------
            if (!clsDatUtil.LoadDatToNorleTor(file, ref data, ref sErrMsg))
            {
                // Each fallback reader starts with fresh data and a cleared message, so nothing
                // from a failed reader is carried over.
                data = new clsPlotData();
                sErrMsg = "";
                if (!clsDatUtil.LoadSubtractDataToAxis(file, ref data, ref sErrMsg))
                {
                    data = new clsPlotData();
                    sErrMsg = "";
                    if (!clsDatUtil.LoadSubtractDataToOthers(file, ref data, ref sErrMsg))
                    {
                        // Only the last reader's error is reported.
                        retErr = sErrMsg;
                        return bRtn;
                    }
                }
            }

            if (emOutput.Equals(emOutputType.None))
            {
                bRtn = true;
                retData = new clsPlotData(data);
            }
            else
            {
                // A file of a different output type returns false with an empty retErr.
                if (emOutput.Equals(data.OutputType))
                {
                    bRtn = true;
                    retData = new clsPlotData(data);
                }
            }

            return bRtn;
        }

        public void ClearPlotFileList()
        {
            _PlotDatas.Clear();
        }

        /// <summary>
        /// ファイルリストに登録されているファイルを読み込む
        /// </summary>
        /// <returns></returns>
        private bool EntryPlotFileList(string[] arrFile)
        {
            bool bRtn = true;

            //エラーメッセージ初期化
            ErrMsg = "";
            ErrTrace = "";
            // Cleared on every run, so DeleteOnTraceFile only sees files loaded in this run.
            _DoneFiles.Clear();
            // Loaded series are collected here and added to _PlotDatas in one AddRange after the
            // loop.
            List<clsPlotData> _tmpData = new List<clsPlotData>();
            _tmpData.Clear();

            _fixedMsg = "File load ";
            string status;

            //プログレスバー更新（最大値、値）をセットする
            if (Parent != null)
            {
                Parent.Invoke(new DelegateSetStatuslbl(Parent.SetStatuslbl), new object[] { _fixedMsg + "..." });
                Parent.Invoke(new DelegateSetProgress(Parent.SetProgress), new object[] { arrFile.Length, 0 });
                Parent.Invoke(new DelegateVisibleProgress(Parent.VisibleProgress), new object[] { true });
            }

            string sErrMsg = "";
            int iIdx = 0;

            var Files = new List<string>(arrFile);
            int fileCount = Files.Count;

            foreach (string _file in Files)
            {
                sErrMsg = "";
                if (CheckEntryFile(_file, ref sErrMsg))
                {
                    //ファイル読み込み
                    sErrMsg = "";
                    clsPlotData _readData = null;
                    emOutputType tmpOutput = emOutputType.None;

                    // Once any series is stored, files of another output type are skipped and
                    // counted as unread. _PlotDatas grows only after the loop, so a batch loaded
                    // into an empty list is not filtered.
                    if (_PlotDatas.Count > 0)
                    {
                        tmpOutput = _PlotDatas[0].OutputType;
                    }

                    if (LoadPlotFile(_file, tmpOutput, ref _readData, ref sErrMsg))
                    {
                        // A file with no points is not marked done, so it stays queued and counts
                        // toward the partial-read error.
                        if (_readData.arrData.Length != 0)
                        {
                            double maxVal = 0;
                            double minVal = 0;

                            clsImgAggrPrj.clsDblRange range = new clsImgAggrPrj.clsDblRange(
                                _readData.arrData[0].Col1, _readData.arrData[_readData.arrData.Length - 1].Col1);

                            // The same two variables are refilled by the next call, so each pair
                            // is passed on before it is overwritten.
                            _readData.GetMaxMinValue(false, false, range, out maxVal, out minVal);
                            Parent.SetResetYMaxMin(maxVal, minVal);
                            _readData.GetMaxMinValue(true, false, range, out maxVal, out minVal);
                            Parent.SetLogResetYMaxMin(maxVal, minVal);

                            _tmpData.Add(_readData);
                            _DoneFiles.Add(_file);
                        }
                    }
                }

                //プログレスバー更新（値）
                if (Parent != null)
                {
                    // Counts every file, rejected ones included, and is 1-based. For example, the
                    // third of ten shows "File load [3/10] ...".
                    Parent.Invoke(new DelegateUpdateProgress(Parent.UpdateProgress), new object[] { ++iIdx });
                    status = string.Format("{0}[{1}/{2}] ...", _fixedMsg, iIdx, arrFile.Length);
                    Parent.Invoke(new DelegateSetStatus(Parent.tsStatus_SetText), new object[] { status });
                }
            }

            if (bRtn)
            {
                //読み込み終了
                if (Parent != null)
                {
                    //プログレスバー更新（値）
                    Parent.Invoke(new DelegateUpdateProgress(Parent.UpdateProgress),
                        new object[] { arrFile.Length });
                }

                //上位に処理済ファイル、Dataを反映する
                lock (_syncPlotData)
                {
                    if (_tmpData.Count > 0)
                    {
                        _PlotDatas.AddRange(_tmpData);
                        // Renumbers every series after the append. For example, 2 existing plus 3
                        // new gives IDs 1 to 5.
                        SetDataId();
                        if (OutputType.Equals(emOutputType.None))
                        {
                            // Set only while None. ClearPlotFileList leaves it unchanged.
                            OutputType = _PlotDatas[0].OutputType;
                        }
                    }
                }

                // Succeeds only when every file in the batch loaded. For example, 8 of 10 gives
                // false with this message.
                if (fileCount == _DoneFiles.Count)
                {
                    bRtn = true;
                }
                else
                {
                    bRtn = false;
                    ErrMsg = "Some files could not be read.";
                }

            }
            else
            {
                ErrMsg = sErrMsg;
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// 入力ファイルが有効か実施する
        /// </summary>
        /// <param name="file"></param>
        /// <param name="retErr"></param>
        /// <returns></returns>
        private bool CheckEntryFile(string file, ref string retErr)
        {
            bool bRtn = true;

            retErr = "";

            //拡張子
            if (!clsImgAggrPrj.clsCommonUtil.getFileExtension(file).Equals(".dat"))
            {
                // string.Equals is case-sensitive, so only an extension returned exactly as ".dat"
                // passes.
                bRtn = false;
                retErr = "- This file is invalid.\r\n";
            }

            return bRtn;
        }

        private void SetDataId()
        {
            for (int i = 0; i < _PlotDatas.Count; i++)
            {
                // IDは1から開始
                _PlotDatas[i].Id = i + 1;
            }
        }

        public void BeginPrc_PreparePlot()
        {
            string sDebug = "";

            // Allows only one worker at a time.
            if (OnPrc_PreparePlot)
            {
                return;
            }

            if (PreparePlotThread is null)
            {
                sDebug = "--> BeginPrc_PreparePlot()";
                if (_bDebug) { Parent.Invoke(new DelegateSetStatus(Parent.tsDebug_SetText), new object[] { sDebug }); }

                // A new Thread is a foreground thread by default, so it keeps the process alive
                // until it finishes.
                PreparePlotThread = new Thread(DoPrc_PreparePlot);
                // Set before Start, so a call made while the thread is starting already sees it.
                OnPrc_PreparePlot = true;
                PreparePlotThread.Start();
            }
        }
        private void DoPrc_PreparePlot()
        {
            Result = emResultState.Processing;
            ErrMsg = "";
            ErrTrace = "";

            string sDebug = "--> DoPrc_PreparePlot()";
            if (Parent != null && _bDebug)
            {
                Parent.Invoke(new DelegateSetStatus(Parent.tsDebug_SetText), new object[] { sDebug });
            }

            try
            {
                _BeforeProcessCount = OnTraceFiles.Length;

                // OnTraceFiles is a copy, so files received during this run stay queued for the
                // next one.
                if (EntryPlotFileList(OnTraceFiles))
                {
                    Result = emResultState.Success;
                }
                else
                {
                    Result = emResultState.Error;
                }
                
                // Removes only the files that loaded. The rest stay queued.
                DeleteOnTraceFile();

            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                Result = emResultState.Error;

            }
            finally
            {
                //処理完了メッセージを表示
                if (Parent != null)
                {
                    // Runs in finally so the main window is notified even after an exception.
                    // Invoke waits for the handler to finish.
                    Parent.Invoke(new DelegatePostProcessEntryFile(Parent.PostProcessEntryFile));
                }

                // Cleared only after the handler returns, so a BeginPrc_PreparePlot call made from
                // within PostProcessEntryFile returns at once.
                OnPrc_PreparePlot = false;
                PreparePlotThread = null;
            }
        }

    }


}
