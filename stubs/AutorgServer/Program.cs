// Replacement for the autorg server (autorg_kek / autorg_talvitec, an outside program that is not in the repo)
// that AutorgClient (001) and serial_analyzer_client_example (008) talk to, and for ATSAS's command-line autorg
// that AnalysisTool (002) runs. It fits the Guinier law to SAXS .dat curves (clsGuinierFit.cs).
//   autorg_kek.exe -S
//       server on 127.0.0.1:49999. One reply per message received, in one write:
//       ASK_READY → ACK; --version → MESSAGE;<version>; --stop_server → ACK, then it exits;
//       autorg request: input tokens (files and options), the output path, [--ATSAS], [--robust], each → ACK;
//           EXECUTE → fits every file, writes the result table at the output path, replies SUCCESS
//           (or an error text when a file can't be read or fitted);
//       SERIAL_ANALYZER (first message) → ACK, then PROCESS_ARGS, the folders (.dat folder, spectra folder,
//           output folder) one per message, START_PROCESS: fits each .dat of the first folder in the background
//           into <output folder>/autorg_kek_results.csv; GET_NUM_STEPS → number of files, REQUEST_INFO → files
//           done, CANCEL_PROCESS → stops. A new PROCESS_ARGS starts over. The spectra folder is not read.
//       Relative paths are taken from the server's working folder.
//   autorg_kek.exe [--mininterval=N] [--smaxrg=X] [--sminrg=X] [-f csv|ssv] [-o OUT] file.dat...
//       command-line mode: the result table to OUT (or stdout), exit 0; a file that can't be read or fitted:
//       error text on stderr, exit 1 (the rows of the other files are still written). -v prints the version.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace AutorgServer
{
    internal static class Program
    {
        public const string VERSION = "1.0 (autorg_kek replacement)";
        private const int PORT = 49999;

        private static int Main(string[] args)
        {
            if (args.Contains("-S") || args.Contains("--start_server"))
            {
                return RunServer();
            }
            if (args.Contains("-v") || args.Contains("--version"))
            {
                Console.WriteLine(VERSION);
                return 0;
            }
            return RunCommandLine(args);
        }

        #region コマンドライン
        private static int RunCommandLine(string[] args)
        {
            string sErr = "";
            clsAutorgOption cOpt = clsAutorgOption.Parse(args, ref sErr);
            if (cOpt == null || cOpt.Files.Count == 0)
            {
                Console.Error.WriteLine(cOpt == null ? sErr : "No input file.");
                return 1;
            }
            string sTable;
            bool bRet = Execute(cOpt, out sTable, ref sErr);
            if (cOpt.Output.Length > 0)
            {
                File.WriteAllText(cOpt.Output, sTable);
            }
            else
            {
                Console.Write(sTable);
            }
            if (!bRet)
            {
                Console.Error.WriteLine(sErr);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 全ファイルを解析して結果表を作る (解析できたファイルの行だけ; 失敗があれば false)
        /// </summary>
        public static bool Execute(clsAutorgOption cOpt, out string sTable, ref string sErr)
        {
            List<clsGuinierResult> lstRes = new List<clsGuinierResult>();
            List<string> lstErr = new List<string>();
            foreach (string sFile in cOpt.Files)
            {
                string sMsg = "";
                clsGuinierResult cRes = clsGuinierFit.Autorg(sFile, cOpt, ref sMsg);
                if (cRes == null)
                {
                    lstErr.Add(sMsg);
                }
                else
                {
                    lstRes.Add(cRes);
                }
            }
            sTable = clsGuinierFit.GetTable(lstRes, cOpt.Ssv, cOpt.Atsas);
            sErr = string.Join("; ", lstErr);
            return lstErr.Count == 0;
        }
        #endregion

        #region サーバ
        private static int RunServer()
        {
            TcpListener cListener = new TcpListener(IPAddress.Loopback, PORT);
            try
            {
                cListener.Start();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("autorg_kek: can't listen on 127.0.0.1:" + PORT + ": " + ex.Message);
                return 1;
            }
            while (true)
            {
                TcpClient cClient = cListener.AcceptTcpClient();
                Thread th = new Thread(() => new clsSession(cClient).Run());
                th.IsBackground = true;
                th.Start();
            }
        }
        #endregion
    }

    #region 接続ごとの処理
    /// <summary>
    /// 一接続の対話: 受けたメッセージ 1 つに返事 1 つ
    /// </summary>
    internal class clsSession
    {
        private enum emMode { None, Autorg, Serial, SerialArgs }

        private TcpClient _cClient;
        private emMode _emMode = emMode.None;
        private List<string> _lstToken = new List<string>();
        private clsSerialJob _cJob;

        public clsSession(TcpClient cClient)
        {
            _cClient = cClient;
        }

        public void Run()
        {
            try
            {
                using (_cClient)
                {
                    NetworkStream stream = _cClient.GetStream();
                    byte[] arrBuff = new byte[65536];
                    int iLen;
                    while ((iLen = stream.Read(arrBuff, 0, arrBuff.Length)) > 0)
                    {
                        string sReply = Reply(Encoding.UTF8.GetString(arrBuff, 0, iLen));
                        byte[] arrReply = Encoding.UTF8.GetBytes(sReply);
                        stream.Write(arrReply, 0, arrReply.Length);
                        if (sReply == "ACK" && _emMode == emMode.None && _bStop)
                        {
                            stream.Flush();
                            _cClient.Close();
                            Environment.Exit(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("autorg_kek: " + ex.Message);
            }
        }

        private bool _bStop = false;

        private string Reply(string sMsg)
        {
            switch (_emMode)
            {
                case emMode.None:
                    if (sMsg == "ASK_READY")
                    {
                        return "ACK";
                    }
                    if (sMsg == "--version")
                    {
                        return "MESSAGE;" + Program.VERSION;
                    }
                    if (sMsg == "--stop_server")
                    {
                        _bStop = true;
                        return "ACK";
                    }
                    if (sMsg == "SERIAL_ANALYZER")
                    {
                        _emMode = emMode.Serial;
                        return "ACK";
                    }
                    _emMode = emMode.Autorg;
                    _lstToken.Clear();
                    return Reply(sMsg);

                case emMode.Autorg:
                    if (sMsg != "EXECUTE")
                    {
                        _lstToken.Add(sMsg);
                        return "ACK";
                    }
                    _emMode = emMode.None;
                    return ExecuteAutorg();

                case emMode.SerialArgs:
                    if (sMsg != "START_PROCESS")
                    {
                        _lstToken.Add(sMsg);
                        return "ACK";
                    }
                    _emMode = emMode.Serial;
                    _cJob = new clsSerialJob(_lstToken.ToArray());
                    _cJob.Start();
                    return "ACK";

                default:
                    switch (sMsg)
                    {
                        case "PROCESS_ARGS":
                            if (_cJob != null)
                            {
                                _cJob.Cancel();
                            }
                            _lstToken.Clear();
                            _emMode = emMode.SerialArgs;
                            return "ACK";
                        case "GET_NUM_STEPS":
                            return (_cJob == null) ? "0" : _cJob.NumSteps.ToString();
                        case "REQUEST_INFO":
                            return (_cJob == null) ? "0" : _cJob.Done.ToString();
                        case "CANCEL_PROCESS":
                            if (_cJob != null)
                            {
                                _cJob.Cancel();
                            }
                            return "ACK";
                        default:
                            return "Unknown command: " + sMsg;
                    }
            }
        }

        /// <summary>
        /// 末尾から EXECUTE の前の [--robust] [--ATSAS] と出力先を取り、残りを入力として解析する
        /// </summary>
        private string ExecuteAutorg()
        {
            List<string> lstTok = new List<string>(_lstToken);
            bool bRobust = false, bAtsas = false;
            if (lstTok.Count > 0 && lstTok[lstTok.Count - 1] == "--robust")
            {
                bRobust = true;
                lstTok.RemoveAt(lstTok.Count - 1);
            }
            if (lstTok.Count > 0 && lstTok[lstTok.Count - 1] == "--ATSAS")
            {
                bAtsas = true;
                lstTok.RemoveAt(lstTok.Count - 1);
            }
            if (lstTok.Count < 2)
            {
                return "ERROR;no input file or output path";
            }
            string sOutput = lstTok[lstTok.Count - 1];
            lstTok.RemoveAt(lstTok.Count - 1);

            string sErr = "";
            clsAutorgOption cOpt = clsAutorgOption.Parse(lstTok, ref sErr);
            if (cOpt == null)
            {
                return "ERROR;" + sErr;
            }
            cOpt.Robust |= bRobust;
            cOpt.Atsas |= bAtsas;
            if (cOpt.Files.Count == 0)
            {
                return "ERROR;no input file";
            }
            string sTable;
            bool bRet = Program.Execute(cOpt, out sTable, ref sErr);
            try
            {
                File.WriteAllText(sOutput, sTable);
            }
            catch (Exception ex)
            {
                return "ERROR;can't write " + sOutput + ": " + ex.Message;
            }
            return bRet ? "SUCCESS" : "ERROR;" + sErr;
        }
    }
    #endregion

    #region シリアル解析
    /// <summary>
    /// 第 1 フォルダの .dat を順に解析し、最後のフォルダの autorg_kek_results.csv に 1 行ずつ書く
    /// </summary>
    internal class clsSerialJob
    {
        public const string RESULT_FILE = "autorg_kek_results.csv";

        private string[] _arrFile = new string[0];
        private string _sOutput = "";
        private volatile bool _bCancel = false;
        private int _iDone = 0;
        private Thread _th;

        public int NumSteps { get { return _arrFile.Length; } }
        public int Done { get { return _iDone; } }

        public clsSerialJob(string[] arrArg)
        {
            if (arrArg.Length > 0 && Directory.Exists(arrArg[0]))
            {
                _arrFile = Directory.GetFiles(arrArg[0], "*.dat").OrderBy(s => s, StringComparer.Ordinal).ToArray();
            }
            if (arrArg.Length > 0)
            {
                _sOutput = arrArg[arrArg.Length - 1];
            }
        }

        public void Start()
        {
            _th = new Thread(Work);
            _th.IsBackground = true;
            _th.Start();
        }

        public void Cancel()
        {
            _bCancel = true;
            _th.Join();
        }

        private void Work()
        {
            if (_arrFile.Length == 0)
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(_sOutput);
                string sResult = Path.Combine(_sOutput, RESULT_FILE);
                clsAutorgOption cOpt = new clsAutorgOption();
                File.WriteAllText(sResult, clsGuinierFit.GetTable(new clsGuinierResult[0], false, false));
                foreach (string sFile in _arrFile)
                {
                    if (_bCancel)
                    {
                        break;
                    }
                    string sErr = "";
                    clsGuinierResult cRes = clsGuinierFit.Autorg(sFile, cOpt, ref sErr);
                    if (cRes == null)
                    {
                        Console.Error.WriteLine("autorg_kek: " + sErr);
                    }
                    else
                    {
                        string sTable = clsGuinierFit.GetTable(new[] { cRes }, false, false);
                        File.AppendAllText(sResult, sTable.Substring(sTable.IndexOf('\n') + 1));
                    }
                    Interlocked.Increment(ref _iDone);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("autorg_kek: " + ex.Message);
            }
        }
    }
    #endregion
}
