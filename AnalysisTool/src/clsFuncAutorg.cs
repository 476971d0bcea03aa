/*
 * Runs an external autorg analysis on one .dat file and reads the result table it produces. There
 * are two paths. The first is the command-line program given at construction, which prints the
 * table to standard output. The second is a client of a running autorg_kek server, which writes
 * the table to a temporary file that is reused across calls and deleted by Dispose. Both paths go
 * through RunProcess, which waits up to PROCESS_TIMEOUT and turns a nonzero exit into ErrMsg.
 * ParseResult then fills m_cResultData from the first data row. The version string is asked for
 * once and then cached.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace NorleTor
{
    /// <summary>
    /// 自動 Guinier 解析プログラムの種類 (fmAnaPlt.AUTORG_APP と同じ順番)
    /// </summary>
    public enum emAutorgAppIndex
    {
        None = 0,
        Autorg = 1,
        Autorg_kek = 2,
    }

    /// <summary>
    /// autorg の結果表の形式 (csv: ',' 区切り)
    /// </summary>
    public enum emOutputFormat
    {
        /// <summary>
        /// GetFormatName lowercases this name, so it is passed as "csv" after -f.
        /// </summary>
        Csv = 0,
    }

    /// <summary>
    /// autorg 結果 1 ファイル分 (FirstPoint/LastPoint は 1 始まり)
    /// </summary>
    public class clsAutorgResultData
    {
        /// <summary>
        /// These NaN and zero defaults are what callers see after a failed run, because ClearResult
        /// and a parse failure both replace the whole object.
        /// </summary>
        public double dRg = double.NaN;
        public double dRgStdev = double.NaN;
        public double dI0 = double.NaN;
        public double dI0Stdev = double.NaN;
        public int iFirstPoint = 0;
        public int iLastPoint = 0;
        public double dQuality = double.NaN;
        public double dAggregated = double.NaN;
        public double dMinQ = double.NaN;
        public double dMaxQ = double.NaN;
    }

    /// <summary>
    /// 外部 autorg の呼出し。
    /// bKek = false: コマンドライン autorg (ana_system.xml の autorg_exe) を "-f csv file.dat" で実行し、標準出力の表を読む。
    /// bKek = true : autorg_kek サーバーにクライアント (autorg_talvitec/lib/AutorgClient.exe) 経由で問合せ、-o の一時ファイルの表を読む。
    /// 表: 見出し行 File,Rg,RgStdev,I0,I0Stdev,FirstPoint,LastPoint,Quality,Aggregated,MinQ,MaxQ と 1 ファイル 1 行。
    /// </summary>
    public class clsFuncAutorg : IDisposable
    {
        #region 定数
        /// <summary>
        /// Both relative paths are combined with the directory of this assembly in RunClient.
        /// </summary>
        private const string CLIENT_EXE = "autorg_talvitec/lib/AutorgClient.exe";
        // On Mono a managed exe runs under the runtime binary: the client runs under this copy of it (laid out by the build).
        private const string CLIENT_RUNTIME = "autorg_talvitec/autorg_talvitec";
        /// <summary>
        /// 120000 ms, that is two minutes, passed to WaitForExit.
        /// </summary>
        private const int PROCESS_TIMEOUT = 120000;
        #endregion

        #region メンバ
        private bool _bKek;
        private string _sAutorgExe;
        /// <summary>
        /// null means the version has not been asked for yet. "" means it was asked for and could
        /// not be read, so the query is not repeated.
        /// </summary>
        private string _sVersion = null;
        /// <summary>
        /// Stays empty until the first Autorg_kek call creates the file.
        /// </summary>
        private string _sTempFile = "";

        /// <summary>
        /// This object is replaced rather than reset, so a caller holding an earlier reference
        /// keeps that earlier run's values.
        /// </summary>
        public clsAutorgResultData m_cResultData = new clsAutorgResultData();

        public emOutputFormat Format { get; set; } = emOutputFormat.Csv;

        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";

        /// <summary>
        /// 使用した autorg のバージョン (最初の参照時に問い合わせる)
        /// </summary>
        public string AutorgVersion
        {
            get { return GetVerString(); }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// bKek also decides which program GetVerString queries. sAutorgExe is used only on the
        /// command-line path.
        /// </summary>
        public clsFuncAutorg(bool bKek, string sAutorgExe, bool bDebug)
        {
            _bKek = bKek;
            _sAutorgExe = sAutorgExe;
        }
        #endregion

        #region 解析
        /// <summary>
        /// コマンドライン autorg で 1 ファイルを解析する
        /// </summary>
        public bool Autorg(string sDatFile)
        {
            string sStdOut = "";
            string sStdErr = "";

            // Clearing first means a failure leaves NaN values and the new error, not values from
            // the previous file.
            ClearResult();
            // Gives a command line such as -f csv "path.dat". The quotes keep a path with spaces
            // as one argument.
            if (!RunProcess(_sAutorgExe, "-f " + GetFormatName() + " " + Quote(sDatFile), ref sStdOut, ref sStdErr))
            {
                return false;
            }

            return ParseResult(sStdOut);
        }

        /// <summary>
        /// autorg_kek サーバー (起動済み) で 1 ファイルを解析する
        /// </summary>
        public bool Autorg_kek(string sDatFile)
        {
            string sStdOut = "";
            string sStdErr = "";

            ClearResult();
            if (_sTempFile.Length == 0)
            {
                // GetTempFileName creates an empty file, which the next step deletes.
                _sTempFile = Path.GetTempFileName();
            }

            // Deleting first makes the File.Exists test below show whether the server wrote a
            // result on this call. Without it, the empty temp file or the previous call's output
            // would pass that test. File.Delete does not throw when the file is missing.
            File.Delete(_sTempFile);
            if (!RunClient(Quote(sDatFile) + " -f " + GetFormatName() + " -o " + Quote(_sTempFile), ref sStdOut, ref sStdErr))
            {
                return false;
            }

            // サーバーが結果ファイルを書かなかった時も失敗とする
            if (!File.Exists(_sTempFile))
            {
                ErrMsg = "Can't connect to the autorg_kek server!";
                return false;
            }

            return ParseResult(File.ReadAllText(_sTempFile));
        }

        /// <summary>
        /// autorg_kek サーバーを停止する
        /// </summary>
        public void CloseAutorg_talvitec_server()
        {
            string sStdOut = "";
            string sStdErr = "";

            // "-P" is sent through the client, and its success or failure is not checked.
            RunClient("-P", ref sStdOut, ref sStdErr);
        }

        /// <summary>
        /// autorg のバージョン文字列 (取得できない時は空)
        /// </summary>
        public string GetVerString()
        {
            if (_sVersion == null)
            {
                string sStdOut = "";
                string sStdErr = "";
                bool bRet;

                if (_bKek)
                {
                    bRet = RunClient("-v", ref sStdOut, ref sStdErr);
                }
                else
                {
                    bRet = RunProcess(_sAutorgExe, "-v", ref sStdOut, ref sStdErr);
                }

                _sVersion = "";
                if (bRet)
                {
                    // Only the first line of the trimmed output is kept. Trim also removes a
                    // trailing '\r' from Windows line ends.
                    _sVersion = sStdOut.Trim().Split('\n')[0].Trim();
                }
            }

            return _sVersion;
        }
        #endregion

        #region 内部処理
        private void ClearResult()
        {
            m_cResultData = new clsAutorgResultData();
            ErrMsg = "";
            ErrTrace = "";
        }

        private string GetFormatName()
        {
            return Format.ToString().ToLower();
        }

        private static string Quote(string sArg)
        {
            return "\"" + sArg + "\"";
        }

        /// <summary>
        /// 結果表の最初のデータ行を m_cResultData に読む
        /// </summary>
        private bool ParseResult(string sTable)
        {
            char cSep = ',';
            List<string> arrLine = new List<string>();

            // Removing '\r' lets Windows and Unix line ends split the same way, and blank lines
            // are dropped.
            foreach (string sLine in sTable.Replace("\r", "").Split('\n'))
            {
                if (sLine.Trim().Length > 0)
                {
                    arrLine.Add(sLine.Trim());
                }
            }

            // A header starting with "File" and at least one data row are required. Only the first
            // data row is read, and any later rows are ignored.
            if (arrLine.Count < 2 || !arrLine[0].StartsWith("File"))
            {
                ErrMsg = "The autorg result has no data row.";
                ErrTrace = sTable;
                return false;
            }

            // 先頭列はファイル名 (区切り文字を含み得る) なので、数値列は行末から数える
            string[] arrItem = arrLine[1].Split(cSep);
            // The ten numeric columns are counted from the end. For example, a file name "a,b.dat"
            // splits into two items, so the row has 12 items, iCol = 2, and Rg is arrItem[2]. A
            // row with fewer than 11 items has no file column, so it fails.
            int iCol = arrItem.Length - 10;
            if (iCol < 1)
            {
                ErrMsg = "The autorg result row is too short: " + arrLine[1];
                return false;
            }

            try
            {
                // The invariant culture makes '.' the decimal point whatever the system locale is.
                // A locale that uses a comma decimal would otherwise misread the values.
                CultureInfo ci = CultureInfo.InvariantCulture;

                m_cResultData.dRg = double.Parse(arrItem[iCol], ci);
                m_cResultData.dRgStdev = double.Parse(arrItem[iCol + 1], ci);
                m_cResultData.dI0 = double.Parse(arrItem[iCol + 2], ci);
                m_cResultData.dI0Stdev = double.Parse(arrItem[iCol + 3], ci);
                // The point numbers are stored 1-based, exactly as in the table. They are not
                // converted here.
                m_cResultData.iFirstPoint = int.Parse(arrItem[iCol + 4], ci);
                m_cResultData.iLastPoint = int.Parse(arrItem[iCol + 5], ci);
                m_cResultData.dQuality = double.Parse(arrItem[iCol + 6], ci);
                m_cResultData.dAggregated = double.Parse(arrItem[iCol + 7], ci);
                m_cResultData.dMinQ = double.Parse(arrItem[iCol + 8], ci);
                m_cResultData.dMaxQ = double.Parse(arrItem[iCol + 9], ci);
            }
            catch (Exception ex)
            {
                // The result is reset so that fields already parsed before the failing column are
                // not left behind.
                m_cResultData = new clsAutorgResultData();
                ErrMsg = "The autorg result can't be read: " + arrLine[1];
                ErrTrace = ex.StackTrace;
                return false;
            }

            return true;
        }

        /// <summary>
        /// クライアントを実行する (Mono ではランタイムの写しがあればそれで実行)
        /// </summary>
        private bool RunClient(string sArgs, ref string retStdOut, ref string retStdErr)
        {
            string sDir = Path.GetDirectoryName(typeof(clsFuncAutorg).Assembly.Location);
            string sClient = Path.Combine(sDir, CLIENT_EXE);
            string sRuntime = Path.Combine(sDir, CLIENT_RUNTIME);

            // Type.GetType("Mono.Runtime") is non-null only under Mono. The client's path then
            // becomes the first argument to the bundled runtime copy. When that copy is missing,
            // the client is started directly.
            if (Type.GetType("Mono.Runtime") != null && File.Exists(sRuntime))
            {
                return RunProcess(sRuntime, Quote(sClient) + " " + sArgs, ref retStdOut, ref retStdErr);
            }

            return RunProcess(sClient, sArgs, ref retStdOut, ref retStdErr);
        }

        /// <summary>
        /// 外部プログラムを実行して終了を待つ。終了コード 0 以外は失敗 (標準エラーを ErrMsg に)
        /// </summary>
        private bool RunProcess(string sExe, string sArgs, ref string retStdOut, ref string retStdErr)
        {
            try
            {
                ProcessStartInfo cInfo = new ProcessStartInfo(sExe, sArgs);
                // Redirecting the output streams requires UseShellExecute to be false.
                cInfo.UseShellExecute = false;
                cInfo.CreateNoWindow = true;
                cInfo.RedirectStandardOutput = true;
                cInfo.RedirectStandardError = true;

                using (Process cProc = Process.Start(cInfo))
                {
                    // 標準エラーは別スレッドで読む (両方のパイプが詰まらないように)
                    System.Threading.Tasks.Task<string> tErr = cProc.StandardError.ReadToEndAsync();
                    // ReadToEnd returns only once the process closes its standard output.
                    retStdOut = cProc.StandardOutput.ReadToEnd();
                    // WaitForExit returns false when the timeout passes. The process is then
                    // killed and the call fails without reading standard error.
                    if (!cProc.WaitForExit(PROCESS_TIMEOUT))
                    {
                        cProc.Kill();
                        ErrMsg = "\"" + sExe + "\" did not finish.";
                        return false;
                    }
                    // Result blocks until the background read of standard error has finished.
                    retStdErr = tErr.Result;

                    if (cProc.ExitCode != 0)
                    {
                        // Standard error and standard output together become the message. If both
                        // are empty, the message gives the exit code instead.
                        ErrMsg = (retStdErr + retStdOut).Trim();
                        if (ErrMsg.Length == 0)
                        {
                            ErrMsg = "\"" + sExe + "\" ended with code " + cProc.ExitCode.ToString() + ".";
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers a failure to start the process, such as a missing program, and any other
                // exception raised while it runs.
                ErrMsg = "\"" + sExe + "\" can't be run: " + ex.Message;
                ErrTrace = ex.StackTrace;
                return false;
            }

            return true;
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            // The name is cleared afterwards, so a second call does nothing.
            if (_sTempFile.Length > 0 && File.Exists(_sTempFile))
            {
                File.Delete(_sTempFile);
            }
            _sTempFile = "";
        }
        #endregion
    }
}
