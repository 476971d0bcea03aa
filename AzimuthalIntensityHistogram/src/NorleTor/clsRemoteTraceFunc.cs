/*
 * Manages a separate server process and a client channel to it. StartClientChannel creates a
 * clsRemoteClient and keeps the process and marshal names, so SendServer can reconnect with them
 * whenever the channel check fails. StartServerExe may offer to restart a running server, then
 * StartExe launches the executable with a space-separated key=value argument string and polls
 * until the new PID is alive. ServerPid is shared state, with -1 meaning no known server, and it
 * is read or set by the check, close and register methods. The public send methods all go through
 * SendServer, which reports failures through ErrMsg and ErrTrace.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using RemoteTrance;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// クラス：外部処理モジュール連携を管理
    /// </summary>
    public class clsRemoteTraceFunc
    {
        /// <summary>
        /// プロパティ：クライアント通信I/F
        /// </summary>
        public clsRemoteClient Client { get; private set; }

        /// <summary>
        /// 変数：サーバ処理プロセス名
        /// </summary>
        private String _sProcessName = "";
        /// <summary>
        /// 変数：通信マーシャル情報
        /// </summary>
        private String _sMarshal = "";

        /// <summary>
        /// プロパティ：サーバプロセス(PID)
        /// </summary>
        public int ServerPid { get; private set; } = -1;
        /// <summary>
        /// プロパティ：エラーメッセージ
        /// </summary>
        public String ErrMsg { get; private set; } = "";
        /// <summary>
        /// プロパティ：エラートレース
        /// </summary>
        public String ErrTrace { get; private set; } = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsRemoteTraceFunc(){}
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsRemoteTraceFunc()
        {
            if (Client != null)
            {
                this.Client = null;
            }
        }

        /// <summary>
        /// クライアント通信開始
        /// </summary>
        /// <param name="sProcessName">見通し用プロセス名</param>
        /// <param name="sMarshal">マーシャリング名</param>
        /// <returns>成否</returns>
        public bool StartClientChannel(String sProcessName, String sMarshal)
        {
            bool bRet = false;

            // Any previous client is discarded before a new one is made, so a failed start leaves
            // Client null rather than keeping the old connection.
            if (this.Client != null)
            {
                this.Client = null;
            }
            this.Client = new clsRemoteClient(sProcessName, sMarshal);

            if (!this.Client.StartClient())
            {
                // The client's error text is copied before the client is dropped, so callers can
                // read the reason from ErrMsg afterwards.
                this.ErrMsg = this.Client.ErrMsg;
                this.Client = null;
                bRet = false;
            }
            else
            {
                // The names are stored only after a successful start, and SendServer reuses them
                // to reconnect; until a start succeeds, reconnect attempts use the initial empty
                // strings.
                this._sProcessName = sProcessName;
                this._sMarshal = sMarshal;

                bRet = true;
            }

            return bRet;
        }
        /// <summary>
        /// サーバプロセス起動を指示
        /// </summary>
        /// <param name="bExternal">アプリからの起動</param>
        /// <param name="pLocation">開始位置</param>
        /// <param name="sProcessName">プロセス名</param>
        /// <param name="sMarshal">通信名</param>
        /// <param name="iInterval">リトライ間隔(msec)</param>
        /// <param name="bDebug">デバグモード</param>
        private String GetStartServerCommand(bool bExternal, Point pLocation, String sProcessName, String sMarshal, int iInterval, bool bDebug)
        {
            String sCommand = "";

            // Produces text such as "External=True Location=10,20 Process=P Marshal=M Interval=500
            // Debug=False", because bool.ToString yields "True" or "False" and the point is
            // written as X,Y.
            sCommand = "External=" + bExternal.ToString();
            sCommand += " Location=" + pLocation.X.ToString() + "," + pLocation.Y.ToString();
            sCommand += " Process=" + sProcessName;
            sCommand += " Marshal=" + sMarshal;
            sCommand += " Interval=" + iInterval.ToString();
            sCommand += " Debug=" + bDebug.ToString();

            return sCommand;
        }
        /// <summary>
        /// 実行ファイルを指定引数でサーバとしてプロセス起動する
        /// </summary>
        /// <param name="sStartExe">実行ファイルパス</param>
        /// <param name="pLocation">開始位置</param>
        /// <param name="sProcessName">プロセス名</param>
        /// <param name="sMarshal">通信名</param>
        /// <param name="iInterval">リトライ間隔(msec)</param>
        /// <param name="bDebug">デバグモード</param>
        /// <returns>成否</returns>
        private bool StartExe(String sStartExe, bool bExternal, Point pLocation, String sProcessName, String sMarshal, int iInterval, bool bDebug)
        {
            bool bRet = false;

            String sCom = GetStartServerCommand(bExternal, pLocation, sProcessName, sMarshal, iInterval, bDebug);

            String sOutMsg = "";
            String sErrMsg = "";

            // After a PID is obtained, each pass waits one second and then checks the process.
            // Every pass counts toward the limit of 10.
            int iWaitCnt = 10;
            int iChkCnt = 0;
            bool bLoop = true;
            int iPid = -1;

            // ServerPid is overwritten with the PID reported on each pass, so after a failed run
            // it can hold a PID whose process check did not succeed.
            this.ServerPid = -1;
            while (bLoop)
            {
                // Every pass launches the executable again; a failed start only shows a message
                // box and the loop goes on to the next pass.
                if (!clsCommonUtil.startProcess(sStartExe, sCom, false, ref iPid, ref sOutMsg, ref sErrMsg))
                {
                    clsCommonUtil.showMsg("Err: PointPickViewer starting error. ---" + sErrMsg, (int)MessageBoxButtons.OK);
                }
                this.ServerPid = iPid;
                // A negative PID skips the wait and the check but still uses up one of the 10
                // passes, so repeated negative PIDs end the loop quickly with a false result.
                if (this.ServerPid >= 0)
                {
                    System.Threading.Thread.Sleep(1000);
                    if (clsCommonUtil.checkProcessByPid(this.ServerPid))
                    {
                        bLoop = false;
                        bRet = true;
                    }
                }

                iChkCnt++;
                // If the process is alive after the first one-second wait, the method returns true
                // after one pass; if it never is, it returns false after 10 passes.
                if (iChkCnt >= iWaitCnt)
                {
                    bLoop = false;
                }
            }

            return bRet;
        }
        /// <summary>
        /// 検査サーバプロセスを起動
        /// </summary>
        /// <param name="sStartExe">実行ファイルパス</param>
        /// <param name="pLocation">開始位置</param>
        /// <param name="sProcessName">プロセス名</param>
        /// <param name="sMarshal">通信名</param>
        /// <param name="iInterval">リトライ間隔(msec)</param>
        /// <param name="bDebug">デバグモード</param>
        public bool StartServerExe(String sStartExe, bool bExternal, Point pLocation, String sProcessName, String sMarshal, int iInterval, bool bDebug)
        {
            bool bRet = false;
            bool bStart = true;

            // If a tracked server is still alive, the user is asked. Only Yes closes it and starts
            // a new one, while No or Cancel leave it running and the method returns false.
            if (CheckServerExe())
            {
                if (clsCommonUtil.showMsg("Do you want to restart it?", (int)MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    CloseServerExe();
                }
                else
                {
                    bStart = false;
                }
            }

            if (bStart)
            {
                bRet = StartExe(sStartExe, bExternal, pLocation, sProcessName, sMarshal, iInterval, bDebug);
            }

            return bRet;
        }
        /// <summary>
        /// サーバプロセスを停止する
        /// </summary>
        public void CloseServerExe()
        {
            // Nothing happens unless the tracked PID is alive, so a dead or unknown server leaves
            // ServerPid as it is.
            if (CheckServerExe())
            {
                clsCommonUtil.closeProcess(ServerPid);
                this.ServerPid = -1;
            }
        }
        /// <summary>
        /// サーバプロセスの起動を確認
        /// </summary>
        /// <returns>起動の成否</returns>
        public bool CheckServerExe()
        {
            bool bRet = false;

            // A negative PID means no server is tracked, so no process lookup is made.
            if (this.ServerPid >= 0)
            {
                bRet = clsCommonUtil.checkProcessByPid(this.ServerPid);
            }

            return bRet;
        }
        /// <summary>
        /// クライアント通信チェック（サーバプロセスへ接続しているか）
        /// </summary>
        /// <returns>接続の成否</returns>
        public bool CheckClient()
        {
            bool bRet = true;

            // A connection counts only when a client object exists and its own channel check also
            // passes.
            if (this.Client == null)
            {
                bRet = false;
            }
            else if (!this.Client.CheckClientChannel())
            {
                bRet = false;
            }

            return bRet;
        }
        /// <summary>
        /// サーバプロセスへメッセージを送信
        /// </summary>
        /// <param name="emCommand">処理実行コマンド</param>
        /// <param name="arrFile">処理対象ファイルパス</param>
        /// <param name="dPoint">処理に必要なパラメータ</param>
        /// <returns>送信の成否</returns>
        private bool SendServer(emRemoteTraceCommand emCommand, String[] arrFile, double dPoint)
        {
            bool bRet = false;

            // The error fields are cleared first so that they describe only this send.
            this.ErrMsg = "";
            this.ErrTrace = "";

            // On a failed check the client is dropped and a channel is reopened with the saved
            // names; if that fails, Client stays null, the method returns false, and ErrMsg holds
            // the client's start error.
            if(!CheckClient())
            {
                this.Client = null;
                if(!StartClientChannel(this._sProcessName, this._sMarshal))
                {
                    bRet = false;
                }
            }
            if (this.Client != null)
            {
                try
                {
                    // The command goes over as its integer value, together with the file array and
                    // the numeric parameter.
                    this.Client.FileInfo.DataTrance((int)emCommand, arrFile, dPoint);

                    bRet = true;
                }
                catch (Exception ex)
                {
                    // Any exception from the send becomes a false result, with the command name in
                    // the message and the stack trace kept in ErrTrace.
                    this.ErrMsg = "sendServer Err: Cmd=" + emCommand.ToString() + " Msg=" + ex.Message;
                    this.ErrTrace = ex.StackTrace;
                    bRet = false;
                }
            }

            return bRet;
        }
        /// <summary>
        /// サーバプロセスへ画像ファイルパスを送信する
        /// </summary>
        /// <param name="dPoint">処理に必要なパラメータ</param>
        /// <param name="arrFile">ファイルパス</param>
        /// <returns>送信の成否</returns>
        public bool SendDataCommand(double dPoint, String[] arrFile)
        {
            // LINQ ToArray passes a new copy of the array, and a null arrFile throws here before
            // SendServer runs.
            return SendServer(emRemoteTraceCommand.FILE_TRANCE, arrFile.ToArray(), dPoint);
        }
        /// <summary>
        /// サーバプロセスへコマンドを送信する
        /// </summary>
        /// <param name="emCom">コマンド</param>
        /// <returns>送信の成否</returns>
        public bool SendCommand(emRemoteTraceCommand emCom)
        {
            // Commands without data send an empty file array and 0.0 as the parameter.
            return SendServer(emCom, new String[] { }, 0.0);
        }
        /// <summary>
        /// プロセスIDをZファインダーサーバに登録する
        /// </summary>
        /// <param name="iPid">プロセスID</param>
        /// <returns>登録の成否</returns>
        public bool SetServerPID(int iPid)
        {
            bool bRet = false;

            // Only a non-negative PID whose process is running is stored; otherwise ServerPid
            // keeps its previous value and false is returned.
            if (iPid >= 0)
            {
                bRet = clsCommonUtil.checkProcessByPid(iPid);
                if (bRet)
                {
                    this.ServerPid = iPid;
                }
            }

            return bRet;
        }
    }
}
