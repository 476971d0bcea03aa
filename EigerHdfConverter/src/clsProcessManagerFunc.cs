/*
 * Runs one external executable once per command string and records each run's PID, exit code and
 * output lines in a shared status list. SetProcessStatus fills that list; StartProcess then picks
 * a mode from ParallelMax. A value of 1 runs the commands in order, a negative value runs them all
 * through Parallel.For, and 0 starts nothing. A value above 1 arms two one-shot timers: one
 * launches batches so that up to ParallelMax commands sit in a monitor list, and the other drops
 * monitor entries whose process is gone and counts them in ComplatedCount. Each launch goes
 * through clsProcessOneFunc, and its result replaces the entry at the same index in the status
 * list under the _sys lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using System.Diagnostics;
using System.IO;
using clsImgAggrPrj;

namespace NorleTor
{
    public class clsProcessManagerFunc
    {
        /// <summary>
        /// Interval in milliseconds for both one-shot timers in timer mode. Each handler re-arms
        /// its timer at the end of a tick, so this is the gap between the end of one tick and the
        /// start of the next.
        /// </summary>
        private const int TIMER_MONITOR = 1000;

        /// <summary>
        /// One entry per command, in command order, so an entry's index is the command's index.
        /// Launches replace entries in place rather than adding new ones.
        /// </summary>
        protected List<clsProcessStatus> _arrStatus;
        /// <summary>
        /// Used only in timer mode: entries that were launched and not yet found gone by
        /// SetMonitorStatus. Its size is what the launch tick compares with ParallelMax.
        /// </summary>
        protected List<clsProcessStatus> _arrMonitor;

        /// <summary>
        /// One-shot timer whose ticks launch batches (OnTimeProcessMonitor).
        /// </summary>
        private System.Timers.Timer _Timer;
        /// <summary>
        /// One-shot timer whose ticks poll the running processes (OnTimerMonitorStatus).
        /// </summary>
        private System.Timers.Timer _Monitor;

        /// <summary>
        /// Launch options saved by StartProcess so that every StartProcessOne call uses the same
        /// values, including calls made later from timer ticks on other threads.
        /// </summary>
        private bool _bNoWindow;
        private bool _bUseShell;
        private bool _bRedirect;

        /// <summary>
        /// Next command index for timer mode. StartProcess resets it, and each tick moves it forward.
        /// </summary>
        private int _iExecIndex;

        /// <summary>
        /// Counts monitored processes found gone by SetMonitorStatus, so it only grows in timer
        /// mode. StartProcess resets it to 0.
        /// </summary>
        public int ComplatedCount { get; private set; }

        /// <summary>
        /// Setting this true stops the status timer from re-arming after its current tick.
        /// StartProcess does not reset it; only SetTimerMoniteorStatus clears it.
        /// </summary>
        public bool MonitorStop { get; set; } = false;

        /// <summary>
        /// Setting this true makes the next launch tick switch OperationStatus to Stop and leave
        /// the timer off. Processes already started keep running, and ExecDone stays false.
        /// </summary>
        public bool ProcessStop { get; set; } = false;

        /// <summary>
        /// Returns a new array on each call, but its elements are the same status objects held in
        /// the list.
        /// </summary>
        public clsProcessStatus[] Status { get { return _arrStatus.ToArray(); } }
        public int MonitorCycle { get; protected set; }

        /// <summary>
        /// In timer mode this turns true once every command has been launched, not when the
        /// processes finish. In the other modes it turns true when the launch loop returns without
        /// an exception.
        /// </summary>
        public bool ExecDone { get; private set; } = false;

        public emOperationStatus OperationStatus { get; private set; } = emOperationStatus.None;
        public int ParallelMax { get; protected set; } = 1;
        public string ExePath { get; protected set; } = "";

        private System.Timers.Timer _tmMonitor = new System.Timers.Timer();
        /// <summary>
        /// Lock object shared by the launch path, both timer handlers and the status replacement;
        /// it guards changes to _arrStatus entries and to _arrMonitor.
        /// </summary>
        private object _sys = new object();

        public string ErrMsg { get; protected set; } = "";
        public string ErrTrace { get; protected set; } = "";

        /// <summary>
        /// コンストラタ
        /// </summary>
        /// <param name="sExePath"></param>
        /// <param name="iParallelMax"></br>
        /// 負値:並列処理(全行処理)
        /// 0  :制御なしバッチ(exeにて制御)
        /// 1  :順次処理(1行ずつ)
        /// 1超:並列処理(Parallel.For)</param>
        /// <param name="iMonitorCycle">モニタ周期</param>
        public clsProcessManagerFunc( string sExePath, int iParallelMax, int iMonitorCycle)
        {
            // Both lists start empty. Without a SetProcessStatus call before StartProcess, every
            // mode finds no commands and finishes at once.
            _arrStatus = new List<clsProcessStatus>();

            ExePath = sExePath;
            ParallelMax = iParallelMax;
            MonitorCycle = iMonitorCycle;

            _arrMonitor = new List<clsProcessStatus>();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsProcessManagerFunc()
        {
            // Runs on the finalizer thread and only drops references and disables the spare timer;
            // the batch and monitor timers are not touched.
            _arrStatus = null;

            _tmMonitor.Enabled = false;
            _tmMonitor = null;
        }

        /// <summary>
        /// プロセス実行
        /// </summary>
        /// <param name="bNoWindow"></br>
        /// プロセスのグラフィカル ユーザー インターフェイス (GUI) ウィンドウを新しく開始するかどうかを示す値
        /// 2023/9 デバック不能にて効かない？</param>
        /// <param name="bUseShell"></br>
        ///  shell プロセスを開始するために使用するアプリケーション
        ///  shell を使用しない場合:true</param>
        /// <param name="bRedirect"></param>
        public void StartProcess(bool bNoWindow, bool bUseShell, bool bRedirect)
        {
            // Options go into fields first because timer mode launches later, from its tick
            // handler, and reads them there.
            _bNoWindow = bNoWindow;
            _bUseShell = bUseShell;
            _bRedirect = bRedirect;

            bool bRet = false;

            // Resets the run state so the same object can run a fresh batch. _arrStatus itself is
            // not reset, so entries from a previous run keep their Processed and Pid values unless
            // SetProcessStatus is called again.
            ExecDone = false;
            ComplatedCount = 0;
            _iExecIndex = 0;
            ProcessStop = false;
            OperationStatus = emOperationStatus.InOperation;

            // ParallelMax 1 and negative values block until every launch is done. Values above 1
            // return at once and leave the work to the timers. A value of 0 falls through with
            // nothing started.
            if(ParallelMax == 1)
            {
                bRet = StartProcessSingle();
            }
            else if( ParallelMax < 0)
            {
                bRet = StartProcessParallel();
            }
            else if( ParallelMax > 1)
            {
                // Both timers fire after TIMER_MONITOR ms and run independently of each other on
                // thread-pool threads.
                SetTimerMoniteor();
                SetTimerMoniteorStatus();
            }

            if (bRet == false)
            {
                string sLogMsg = $"StartProcess Err: {ErrMsg}";
                string sLogTrc = $"-- {ErrTrace}";
            }
        }

        /// <summary>
        /// プロセス並列処理
        /// </summary>
        /// <param name="iStart">実行インデックス</param>
        /// <param name="iCount">最大並列数</param>
        /// <returns></returns>
        private bool StartProcessParallel(int iStart, int iCount)
        {
            // Launches commands iStart through iStart+iCount-1 one after another on the calling
            // timer thread. With iCount 0 nothing runs and the result is true. An exception stops
            // the rest of the range and is kept in ErrMsg and ErrTrace; a launch that merely
            // returns false does not stop the loop.
            bool bRet = false;
            ErrMsg = "";
            ErrTrace = "";

            //　並列処理数設定
            ParallelOptions opt = new ParallelOptions();
            opt.MaxDegreeOfParallelism = ParallelMax;

            try
            {
                for (int i = iStart; i < (iStart + iCount); i++)
                {
                    StartProcessOne(i, _bRedirect, _bNoWindow, _bUseShell);
                }

                bRet = true;
            }
            catch (Exception e)
            {
                bRet = false;
                ErrMsg = e.Message;
                ErrTrace = e.StackTrace;
            }

            return bRet;
        }

        /// <summary>
        /// プロセス並列処理
        /// </summary>
        /// <returns></returns>
        private bool StartProcessParallel()
        {
            // Runs every command through Parallel.For, which returns only after all iterations
            // finish. A negative ParallelMax is mapped to -1, which places no limit on the degree
            // of parallelism.
            bool bRet = false;
            ErrMsg = "";
            ErrTrace = "";

            //　並列処理数設定
            ParallelOptions opt = new ParallelOptions();
            opt.MaxDegreeOfParallelism = (ParallelMax < 0) ? -1 : ParallelMax;

            try
            {
                // Each iteration handles only its own index, and the list write inside
                // StartProcessOne is taken under _sys because List<T> does not support concurrent
                // writes. An exception in any iteration comes out of Parallel.For as an
                // AggregateException; its message lands in ErrMsg and ExecDone stays false.
                var result = Parallel.For(0, _arrStatus.Count, opt, (i) =>
                {
                    int Index = i;
                    StartProcessOne(Index, _bRedirect, _bNoWindow, _bUseShell);                    
                });

                bRet = true;
                ExecDone = true;
                OperationStatus = emOperationStatus.None;
                ProcessStop = false;
            }
            catch (Exception e)
            {
                bRet = false;
                ErrMsg = e.Message;
                ErrTrace = e.StackTrace;
            }

            return bRet;
        }

        /// <summary>
        /// プロセス実行　順次処理
        /// 処理完了を待つ
        /// </summary>
        /// <returns></returns>
        private bool StartProcessSingle()
        {
            // Launches the commands in list order on the calling thread. A launch that returns
            // false leaves its entry unprocessed and the loop moves on, so ExecDone becomes true
            // even when some launches failed. An exception ends the loop early and leaves ExecDone
            // false.
            bool bRet = false;
            ErrMsg = "";
            ErrTrace = "";

            try
            {
                for (int i = 0; i < _arrStatus.Count; i++)
                {
                    StartProcessOne(i, _bRedirect, _bNoWindow, _bUseShell);
                }

                ExecDone = true;
                OperationStatus = emOperationStatus.None;
                ProcessStop = false;
                bRet = true;

            }
            catch (Exception e)
            {
                bRet = false;
                ErrMsg = e.Message;
                ErrTrace = e.StackTrace;
            }

            return bRet;
        }

        /// <summary>
        /// プロセス実行　単独処理
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="bRedirect"></param>
        /// <param name="bNoWindow"></param>
        /// <param name="bUseShell"></param>
        /// <returns></returns>
        private bool StartProcessOne(int iIndex, bool bRedirect, bool bNoWindow, bool bUseShell)
        {
            bool bRet = false;
            clsProcessStatus cCheck;
            lock (_sys)
            {
                // Copied under the lock because ChangeProcessStatus removes and then inserts,
                // which briefly shifts later entries down by one. Reading without the lock could
                // pick up a neighbouring command.
                cCheck = new clsProcessStatus(_arrStatus[iIndex]);
            }

            clsProcessOneFunc cExec = new clsProcessOneFunc(ExePath, cCheck.Command, bRedirect, bNoWindow, bUseShell);
            bRet = cExec.Execute();

            if (bRet == true)
            {
                //Index
                int iId = iIndex;

                //ExitCode
                int iExit = cExec.ExitCode;
                //Command
                string sCom = cCheck.Command;
                //pid
                int iPid = cExec.Pid;

                //Result
                bool bResult = false;

                // Done is set from whether Result has any element. Split in Execute always yields
                // at least one element; for example, empty output gives one empty string.
                if (cExec.Result != null)
                {
                    if (cExec.Result.Length > 0)
                    {
                        bResult = true;
                    }
                }

                // The new status records Processed true, the list index as Id, and the PID and
                // exit code reported by the launch; CheckUpdateProcess reads these fields later.
                clsProcessStatus cNew = new clsProcessStatus(true, iId, sCom, iPid, bResult, iExit, cExec.Result);

                // Parallel.For iterations and timer ticks may write to the list at the same time,
                // so the replacement is serialised on _sys.
                lock (_sys)
                {
                    ChangeProcessStatus(iIndex, cNew);
                }

                OperationStatus = emOperationStatus.InOperation;

                string sLongMsg = $"-->Monitor Id: {cNew.Id}\tPID: {cNew.Pid}\tCmd: {cNew.Command}\t";
                string sLogTrc = $"";

                cNew = null;
            }
            else
            {
                // On a failed launch the entry keeps its previous values (Processed false and Pid
                // 0 after SetProcessStatus), and this error text overwrites whatever an earlier
                // launch left.
                ErrMsg = cExec.ErrMsg;
                ErrTrace = cExec.ErrTrace;
            }

            cCheck = null;
            cExec = null;

            return bRet;
        }

        /// <summary>
        /// プロセス制御クラス　状態の更新
        /// </summary>
        /// <param name="iIndex"></param>
        /// <param name="cNew"></param>
        public void ChangeProcessStatus(int iIndex, clsProcessStatus cNew)
        {
            // Indices outside the list are ignored without error. RemoveAt followed by Insert
            // keeps the new entry at the same position. Callers in this class hold _sys around the
            // call; an outside call during a run would race with those updates.
            if (iIndex >= 0 && iIndex < _arrStatus.Count)
            {
                _arrStatus.RemoveAt(iIndex);
                _arrStatus.Insert(iIndex, cNew);
            }
        }

        /// <summary>
        /// プロセス制御クラス　状態の更新
        /// </summary>
        public void UpdateProcess()
        {
            // Calls CheckUpdateProcess on every entry. An exception from one entry is caught and
            // that entry is skipped, so the remaining entries are still visited.
            ErrMsg = "";
            ErrTrace = "";

            List<int> arrPidExist = new List<int>();

            //プロセスが存在するかをチェック
            string sExeBaseName = Path.GetFileNameWithoutExtension(ExePath);
            for (int i = 0; i < _arrStatus.Count; i++)
            {
                clsProcessStatus cCheck = _arrStatus[i];
                try
                {
                    cCheck.CheckUpdateProcess();
                }
                catch (Exception e)
                {
                    string sLogMsg = $"UpdateProcess Err: PID[{cCheck.Pid}]";
                    string sLogTrc = $"-- {e.Message}";

                    sLogTrc = $"-- {e.StackTrace}";
                    continue;
                }
            }
        }

        /// <summary>
        /// 状態の格納
        /// </summary>
        /// <param name="arrCommand"></param>
        public void SetProcessStatus(string[] arrCommand)
        {
            // Entry i gets Id i, the command text, Processed false, Pid 0, Done false and ExitCode
            // -1. Pid 0 keeps CheckUpdateProcess false for entries that were never launched.
            if (_arrStatus == null)
            {
                _arrStatus = new List<clsProcessStatus>();
            }

            // Clearing first makes a second call replace the previous batch instead of appending
            // to it.
            _arrStatus.Clear();

            for (int i = 0; i < arrCommand.Length; i++)
            {
                clsProcessStatus cSt = new clsProcessStatus(false, i, arrCommand[i], 0, false, -1, null);

                _arrStatus.Add(cSt);
            }
        }

        /// <summary>
        /// タイマ起動
        /// プロセス制御用
        /// </summary>
        private void SetTimerMoniteor()
        {
            // AutoReset false makes the timer fire only once, and OnTimeProcessMonitor re-enables
            // it at the end of a tick. Ticks therefore never overlap, even when launches take
            // longer than the interval.
            _Timer = new System.Timers.Timer(TIMER_MONITOR);
            _Timer.Elapsed += new ElapsedEventHandler(OnTimeProcessMonitor);
            _Timer.AutoReset = false;
            _Timer.Enabled = true;
        }
        /// <summary>
        /// タイマ起動
        /// プロセス状態監視用 
        /// </summary>
        private void SetTimerMoniteorStatus()
        {
            // Same one-shot pattern as the launch timer. MonitorStop is cleared here so that a
            // stop request left from an earlier run does not end the new monitor loop after its
            // first tick.
            _Monitor = new System.Timers.Timer(TIMER_MONITOR);
            _Monitor.Elapsed += new ElapsedEventHandler(OnTimerMonitorStatus);
            _Monitor.AutoReset = false;
            _Monitor.Enabled = true;

            MonitorStop = false;
        }

        /// <summary>
        /// モニタにて監視していたプロセス数を監視可能数まで減らす
        /// ※削除は逆向きループ
        /// </summary>
        private void SetMonitorStatus()
        {
            //プロセス毎に確認
            Process[] arrProcess = System.Diagnostics.Process.GetProcesses();
            // Takes one process snapshot per pass and compares every monitored PID with it. The
            // executable name is checked as well because PIDs can be reused, so a PID now held by
            // another program does not count as still running.
            string sExeBaseName = Path.GetFileNameWithoutExtension(ExePath);

            // Iterates backwards because RemoveAt shifts later entries down; a forward loop would
            // skip the entry after each one removed.
            for(int iMon = _arrMonitor.Count-1; iMon >= 0; iMon--)
            {
                int iExitIndex = -1;

                //PID一致チェック
                foreach (Process p in arrProcess)
                {
                    try
                    {
                        // Reading ProcessName can throw for a process that exits or cannot be
                        // queried during the scan. That process is written to the console and the
                        // scan continues with the next one.
                        if (_arrMonitor[iMon].Pid ==  p.Id && p.ProcessName.Equals(clsCommonUtil.getFileNameWithoutExtension(sExeBaseName)))
                        {
                            iExitIndex = iMon;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Error: {0}", ex.Message);
                    }
                }

                //プロセス情報と一致しない場合、状態を更新
                if (iExitIndex < 0)
                {
                    // No live process with this PID and executable name was found, so the entry
                    // counts as finished and leaves the monitor list, which frees a slot for the
                    // next launch tick.
                    iExitIndex = -1;
                    //終了検出：
                    for (int i = 0; i < _arrStatus.Count; i++)
                    {
                        if( _arrMonitor[iMon].Pid == _arrStatus[i].Pid)
                        {
                            clsProcessStatus cCheck = _arrStatus[i];
                        }
                    }

                    //終了にて実行数カウント
                    ComplatedCount++;

                    //終了したプロセスを監視から削除
                    _arrMonitor.RemoveAt(iMon);
                }
            }
        }

        /// <summary>
        /// プロセス監視
        /// プロセス監視状態の確認
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnTimerMonitorStatus(Object source, ElapsedEventArgs e)
        {
            // The timer is disabled first and re-armed only at the end, so a slow pass never
            // overlaps the next one. The lock keeps the monitor list stable while the launch tick
            // adds entries.
            _Monitor.Enabled = false;

            lock (_sys)
            {
                SetMonitorStatus();
            }

            // Only MonitorStop ends this loop, and it takes effect after the current pass. The
            // timer keeps polling even after all launches are done.
            if (MonitorStop == false)
            {
                _Monitor.Enabled = true;
            }
        }

        /// <summary>
        /// プロセス制御　タイマにて定期的なプロセス状態の確認
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnTimeProcessMonitor(Object source, ElapsedEventArgs e)
        {
            // Disabled at once so the tick runs alone. It is re-armed below only while commands
            // remain and no stop was requested.
            _Timer.Enabled = false;

            // A stop request sets OperationStatus to Stop, which skips all launching below and
            // leaves the timer off.
            if (ProcessStop == true)
            {
                //プロセス中止フラグによる監視停止
                OperationStatus = emOperationStatus.Stop;
            }

            if (OperationStatus.Equals(emOperationStatus.InOperation))
            {
                // Fills the free slots. Example: with ParallelMax 3, 7 commands and 1 monitored
                // process, iRemain is 2, so the command at _iExecIndex and the next one start.
                // Near the end, with _iExecIndex 5 and 3 free slots, 5+3 exceeds 7, so iRemain is
                // cut to 2.
                if ( _arrMonitor.Count < ParallelMax)
                {
                    int iRemain = ParallelMax - _arrMonitor.Count;
                    int iIndex = _iExecIndex;

                    if( (iIndex + iRemain) > _arrStatus.Count)
                    {
                        iRemain = _arrStatus.Count - iIndex;
                    }

                    ///プロセス並列処理にてiRemain値分起動する
                    StartProcessParallel(iIndex, iRemain);

                    // Entries are added only after launching, so the monitor list holds the
                    // replaced statuses that carry the PIDs. Adding them before the launch would
                    // keep the old objects, which still hold Pid 0.
                    lock (_sys)
                    {
                        for(int i = 0; i < iRemain; i++)
                        {
                            //監視配列に格納
                            _arrMonitor.Add( _arrStatus[(iIndex + i)]);
                        }
                    }

                    // Advances past the whole batch, including commands whose launch failed; those
                    // are not retried.
                    _iExecIndex = (iIndex + iRemain);
                }

                // Once every command has been launched, the run is marked done and this timer
                // stays off while the status timer keeps running. With an empty list, the first
                // tick cuts iRemain to 0, launches nothing and ends the run here.
                if (_iExecIndex < _arrStatus.Count)
                {
                    if (ProcessStop == false)
                    {
                        _Timer.Enabled = true;
                    }
                }
                else
                {
                    ExecDone = true;
                    OperationStatus = emOperationStatus.None;
                    ProcessStop = false;
                }
            }
        }

        /// <summary>
        /// プロセス毎の起動と状態取得、ロギング
        /// </summary>
        public class clsProcessOneFunc
        {
            /// <summary>
            /// Pid and ExitCode hold what clsProcessUtil.StartProcess reported on the last Execute;
            /// ExitCode stays -1 until then.
            /// </summary>
            public int Pid { get; private set; }
            public int ExitCode { get; private set; } = -1;
            public string ExePath { get; private set; } = "";
            public string Command { get; private set; } = "";

            public bool Redirect { get; private set; }
            public bool NoWindow { get; private set; }

            public string ErrMsg { get; private set; } = "";
            public string ErrTrace { get; private set; } = "";

            /// <summary>
            /// Empty until Execute replaces it with the split output lines. Result hands out a copy
            /// of it.
            /// </summary>
            private List<string> _arrResult;
            public string[] Result { get { return _arrResult.ToArray(); } }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="sExePath"></param>
            /// <param name="sCommad"></param>
            /// <param name="bRedirect"></br>
            /// 標準出力を取得するか否かを制御する
            /// Exec側でログなどを出力する際はfalse
            /// リダイレクトしない場合
            /// ・非同期での標準出力に対応しない
            /// 　標準出力ストリームに状態が出ない
            /// ・標準出力情報取得をしない
            /// ・プロセスの終了検知はExitCode=1になるまで待つ</param>
            /// <param name="bNoWindows"></br>
            /// デバック表示にてウィンドウ表示は非対応
            /// bUseShell の設定による
            /// ※bUseShell = falseの際不要
            /// ウィンドウを新しく開始するかどうかを示す値
            /// true: しない
            /// false: する
            /// </param>
            /// <param name="bUseShell"></br>
            /// shell プロセスを開始するために使用するアプリケーション
            /// shell を使用しない場合:false
            /// しない場合は、 PATH 上の実行可能ファイルの名前を使用して直接実行できます</param>
            public clsProcessOneFunc(string sExePath, string sCommand, bool bRedirect, bool bNoWindows, bool bUseShell)
            {
                ExePath = sExePath;
                Command = sCommand;
               
                Redirect = bRedirect;
                NoWindow = bNoWindows;

                _arrResult = new List<string>();

            }

            /// <summary>
            /// デストラクタ
            /// </summary>
            ~clsProcessOneFunc()
            {
                _arrResult = null;
            }

            /// <summary>
            /// プロセス実行
            /// </summary>
            public bool Execute()
            {
                //外部状態取得
                int iPid = -1;
                // Runs the executable once through clsProcessUtil.StartProcess, with Command as
                // its arguments, and copies the reported PID and exit code even when the start
                // fails.
                int iExitCode = -1;
                string sResult = "";
                string sErr = "";

                bool bRet = clsProcessUtil.StartProcess(ExePath, Command, Redirect, NoWindow, out iPid, out iExitCode,out sErr, ref sResult);

                Pid = iPid;
                ExitCode = iExitCode;

                // Line endings are normalised so that CRLF does not produce an extra empty line.
                // Example: output "a", CRLF, "b", LF becomes the three lines a, b and an empty
                // string. A lone CR also splits.
                var sString = sResult.Replace("\r\n", "\n");

                string[] arrResult = sString.Split(new char[] { '\n', '\r' });

                _arrResult = new List<string>(arrResult);

                string sLongMsg = $"-->Monitor PID: {Pid}\tCmd: {Command}\tExitCode: {ExitCode}";
                // Index 0 always exists here because Split returns at least one element.
                string sLogTrc = $"---- Result: {_arrResult[0]}";

                return bRet;
            }
        }
    }

    /// <summary>
    /// Snapshot of one command's run: launch flag, list index, command text, PID, done flag, exit
    /// code and output lines. The setters are protected, so the code here changes an entry by
    /// replacing the whole object.
    /// </summary>
    public class clsProcessStatus
    {
        public int Id { get; protected set; } = -1;
        public bool Processed { get; protected set; }

        public string Command { get; protected set; } = "";
        public int Pid { get; protected set; }

        public bool Done { get; protected set; }
        public int ExitCode { get; protected set; } = -1;

        private List<string> _arrResult = new List<string>();
        public string[] Result { get { return _arrResult.ToArray(); } }

        public clsProcessStatus(bool bProcess = false, int iId = -1, string sCommand = "", int iPid = -1, bool bDone = false, int iExitCode = -1, string[] arrResult = null)
        {
            // A null arrResult keeps the empty list from the field initialiser, so Result never
            // returns null.
            Processed = bProcess;

            Id = iId;
            Command = sCommand;
            Pid = iPid;
            Done = bDone;
            ExitCode = iExitCode;

            if( arrResult != null)
            {
                _arrResult = new List<string>(arrResult);
            }
        }

        public clsProcessStatus( clsProcessStatus source)
        {
            // Copy constructor. Result returns a new array and a new list is built from it, so the
            // copy's output lines are separate from the source's.
            Processed = source.Processed;

            Id = source.Id;
            Command = source.Command;
            Pid = source.Pid;
            Done = source.Done;
            ExitCode = source.ExitCode;
            _arrResult = new List<string>(source.Result);
        }

        public bool CheckUpdateProcess()
        {
            // True only for an entry that was launched, has a positive PID and is not marked Done.
            bool bRet = false;
            if ( (Pid > 0) && (Processed == true) && (Done == false) )
            {
                //プロセス実行済みかつ完了していない場合
                bRet = true;
            }

            return bRet;
        }
    }
}
