/*
 * Manages an external remote trace server process and the clsRemoteClient channel used to send it
 * commands. The server is launched with a key=value argument string, confirmed alive by PID, and
 * can be restarted after a user prompt or closed; SetServerPID adopts a server that is already
 * running. StartClientChannel opens the channel and caches its process name and marshal values.
 * SendServer reuses those values to rebuild the channel once when CheckClient finds it missing or
 * not working. SendDataCommand and SendCommand both pass a command code, a file list and a point
 * value through SendServer to Client.FileInfo.DataTrance.
 */
using System;
using System.Linq;
//2023/3/3 プロセスidの確認
using System.Diagnostics;
//2023/4/4　時間計測の処理につかう
using System.Threading;
using clsImgAggrPrj;



using RemoteTrance;


namespace NorleTor
{
    public class clsRemoteTraceFunc
    {
        /// <summary>
        /// Null until StartClientChannel succeeds, and set back to null when a start or reconnect
        /// fails, so callers must check it before use.
        /// </summary>
        public clsRemoteClient Client { get; private set; }
        /// <summary>
        /// -1 means no server is tracked. StartExe, CloseServerExe and SetServerPID are the only
        /// places that change it.
        /// </summary>
        public int ServerPid { get; private set; } = -1;

        /// <summary>
        /// Arguments of the last successful StartClientChannel, kept so SendServer can reconnect.
        /// </summary>
        private string _sProcessName = "";
        private string _sMarshal = "";

        /// <summary>
        /// Cleared at the start of StartClientChannel, CheckServerExe, SendServer and SetServerPID,
        /// so they describe only the latest of those calls.
        /// </summary>
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsRemoteTraceFunc()
        {
            #region サンプル
            //サンプル記載はTrackFormの「RemoteProc.cs」
            //サンプルにてはfrmTrackにて起動クライアント・サーバ毎のログ処理の共有化している
            //株側で別呼び出し可能にした
            #endregion
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsRemoteTraceFunc()
        {
            // Only drops the reference; the finalizer neither closes the client channel nor stops
            // the server process.
            if (Client != null)
            {
                Client = null;
            }
        }

        /// <summary>
        /// クライアント指定にて設定
        /// </summary>
        /// <param name="sProcessName"></param>
        /// <param name="sMarshal"></param>
        public bool StartClientChannel(string sProcessName, string sMarshal)
        {
            bool bRet = false;

            ErrMsg = "";
            ErrTrace = "";

            if (Client != null)
            {
                Client = null;
            }

            // A failed StartClient leaves Client null and the cached names unchanged, so a later
            // reconnect still uses the last values that worked.
            Client = new clsRemoteClient( sProcessName, sMarshal);

            if (Client.StartClient() == false)
            {
                ErrMsg = Client.ErrMsg;
                //起動エラーはクライアントを破棄して返す
                Client = null;

                bRet = false;
            }
            else
            {
                _sProcessName = sProcessName;
                _sMarshal = sMarshal;

                bRet = true;
            }

            return bRet;
        }

        #region リモートトレースクラス内に移送予定

        /// <summary>
        /// サーバ起動時の引数に設定する文言を作成
        /// </summary>
        /// <param name="bExternal"></param>
        /// <param name="pLocation"></param>
        /// <param name="iPid"></param>
        /// <param name="sProcessName"></param>
        /// <param name="sMarshal"></param>
        /// <param name="iInterval"></param>
        /// <param name="bDebug"></param>
        /// <returns></returns>
        private string GetStartServerCommand(bool bExternal, System.Drawing.Point pLocation, int iPid, string sProcessName, string sMarshal, int iInterval, bool bDebug)
        {
            // Example: bExternal true, Location (10,20), PID 1234, process ECAT, marshal 32000 and
            // interval 100 give "External=True Location=10,20 ParentPID=1234 Process=ECAT
            // Marshal=32000 Interval=100". Values are not quoted, so a space inside one would
            // split it.
            string sCommand = "";
            sCommand = "External=" + bExternal.ToString();
            sCommand += " Location=" + pLocation.X.ToString() + "," + pLocation.Y.ToString();
            sCommand += " ParentPID=" + iPid.ToString();
            sCommand += " Process=" + sProcessName;
            sCommand += " Marshal=" + sMarshal;
            sCommand += " Interval=" + iInterval.ToString();
            // The Debug key is present only when bDebug is true.
            if (bDebug == true)
            {
                sCommand += " Debug=1";
            }
            return (sCommand);
        }

        /// <summary>
        /// サーバプロセス起動
        /// </summary>
        /// <param name="sStartExe"></param>
        /// <param name="bExternal"></param>
        /// <param name="pLocation"></param>
        /// <param name="iPid"></param>
        /// <param name="sProcessName"></param>
        /// <param name="sMarshal"></param>
        /// <param name="iInterval"></param>
        /// <param name="bDebug"></param>
        /// <returns></returns>
        private bool StartExe(string sStartExe, bool bExternal, System.Drawing.Point pLocation, int iPid, string sProcessName, string sMarshal, int iInterval, bool bDebug)
        {
            bool bRet = false;

            string sCommand = GetStartServerCommand(bExternal, pLocation, iPid, sProcessName, sMarshal, iInterval, bDebug);

            string sStdOut = "";
            string sStdErr = "";
            // Up to 10 attempts; one that returns a PID waits 1 second before the liveness check.
            int iTryCount = 10;
            int iTryCnt = 0;
            bool bTryCheck = true;

            int iSpid = -1; ;

            // Cleared before the first attempt so a previous server's PID is not reported as the
            // new one.
            ServerPid = -1;

            // Each pass launches a new instance. An attempt that reports no PID retries at once
            // without waiting, and one whose process is gone after the 1-second wait also retries.
            while (bTryCheck == true)
            {
                //RawDataTrace2 -External True -Location 32000,32001 -ParentPID 12101 -Process "ECAT" -Marshal 32000
                if (clsCommonUtil.startProcess(sStartExe, sCommand, false, ref iSpid, ref sStdOut, ref sStdErr) == false)
                {
                    // A launch failure only shows a message; the loop still counts the attempt and
                    // tries again.
                    clsCommonUtil.showMsg($"Err: {sStartExe} starting error. ---{sStdErr}", 0);
                }

                // Takes the latest reported PID even if the check below fails. After the tenth
                // failed attempt it may therefore hold a PID that is no longer running, and
                // CheckServerExe then reports false.
                ServerPid = iSpid;

                if (ServerPid >= 0)
                {
                    Thread.Sleep(1000);
                    if (clsCommonUtil.checkProcessByPid(ServerPid) == true)
                    {
                        //起動確認
                        bTryCheck = false;
                        bRet = true;
                    }
                }

                // Every pass is counted, so the loop ends after the tenth attempt whether or not a
                // PID was obtained.
                iTryCnt++;
                if (iTryCnt >= iTryCount)
                {
                    bTryCheck = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Serverプロセスを標準出力し起動し、クライアント経由にて値のやり取りが可能になるようにする
        /// </summary>
        /// <param name="pLocation"></param>
        /// <param name="iInterval"></param>
        /// <param name="bDebug"></param>
        /// <returns></returns>
        public bool StartServerExe(string sStartExe, bool bExternal, System.Drawing.Point pLocation, int iPid, string sProcessName, string sMarshal, int iInterval, bool bDebug)
        {
            // Only a server tracked through ServerPid is detected, and if it is running the user
            // is asked whether to restart it. Declining keeps the running server and returns
            // false, so false here does not always mean that no server is running.
            bool bRet = false;

            bool bServer = true;
            if (CheckServerExe() == true)
            {
                if (clsCommonUtil.showMsg("Do you want to restart it?", 3) == System.Windows.Forms.DialogResult.Yes)
                {  //Serverプロセスが存在したら確認の上で　プロセス起動を強制終了し停止
                    // The old server is closed before launching so the new one does not run beside
                    // it.
                    CloseServerExe();
                }
                else
                {
                    bServer = false;
                }
            }
            if (bServer == true)
            {
                bRet = StartExe(sStartExe, bExternal, pLocation, iPid, sProcessName, sMarshal, iInterval, bDebug);
            }
            return bRet;
        }

        /// <summary>
        /// サーバプロセスの終了
        /// </summary>
        public void CloseServerExe()
        {
            // Only closes a server whose tracked PID is still alive. If it already exited,
            // ServerPid keeps its old value until the next start or SetServerPID.
            if (CheckServerExe() == true)
            {
                clsCommonUtil.closeProcess(ServerPid);

                ServerPid = -1;
            }
        }

        /// <summary>
        /// サーバプロセスの状態確認
        /// </summary>
        /// <returns>True: 起動している Flase: いない</returns>
        public bool CheckServerExe()
        {
            // With no tracked PID this returns false and leaves ErrMsg empty; with a PID whose
            // process is gone it returns false and sets ErrMsg.
            bool bRet = false;

            //エラー情報の破棄
            ErrMsg = "";
            ErrTrace = "";

            if (ServerPid >= 0)
            {
                bRet = clsCommonUtil.checkProcessByPid(ServerPid);

                if (bRet == false)
                {
                    ErrMsg = "No server exe.";
                }
            }

            return bRet;
        }
        #endregion


        /// <summary>
        /// クライアントの確認
        /// </summary>
        /// <returns>True: クライアント設定 Flase: 未設定</returns>
        public bool CheckClient()
        {
            // True only when a client exists and its own channel check passes; a null Client skips
            // that check.
            bool bRet = true;

            if (Client == null)
            {
                bRet = false;
            }
            else
            {
                //クライアントの稼働状態を確認
                if (Client.CheckClientChannel() == false)
                {
                    //不得確認
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// サーバへコマンドを送信し、戻り値を返し続ける
        /// 」1回の操作毎に装置内の軸数分のデータを戻す
        /// データは更新ごとに装置情報数・個数が変更するためデータレスで設定する
        /// 
        /// 例）　5軸の場合、Index=正回転数・逆回転数・実際軸数・・、Data=0,0,5
        ///    10軸の場合、Index=正回転数・逆回転数・実際軸数・・。Data=0,0,10…
        /// </summary>
        /// <param name="emCommand"></param>
        /// <param name="arrFile"></param>
        /// <param name="dPoint"></param>
        /// <returns></returns>
        private bool SendServer(emRemoteTraceCommand emCommand, string[] arrFile, double dPoint)
        {
            // Sends one command with its file list and point value through the client, first
            // rebuilding the channel once from the cached names if CheckClient fails.
            bool bRet = false;

            //エラー情報の破棄
            ErrMsg = "";
            ErrTrace = "";

            if (CheckClient() == false)
            {
                // Cleared first so that, if the reconnect fails, the send below is skipped and
                // false is returned.
                Client = null;

                if (StartClientChannel(_sProcessName, _sMarshal) == false)
                {
                    //再接続指示でクライアントが起動不能
                    bRet = false;
                }
            }

            if (Client != null)
            {
                // An exception from the transfer, including one raised by a null arrFile, is shown
                // to the user and kept in ErrMsg and ErrTrace.
                try
                {
                    string sMsg = "SendServer:" + $"-Command: {emCommand}\r\n";
                    sMsg += $"-Point: {dPoint}\r\n";
                    sMsg += $"-File: {arrFile.Length}";

                    //ファイル情報を送信し、処理を起動する                
                    Client.FileInfo.DataTrance((int)emCommand, arrFile, dPoint);

                    bRet = true;
                }
                catch (Exception e)
                {
                    ErrMsg = $"sendServer Err: Cmd=" + emCommand.ToString() + " Msg=" + e.Message;
                    clsCommonUtil.showMsg(ErrMsg, 0);
                    ErrTrace = e.StackTrace;
                    bRet = false;
                }
            }
            return bRet;
        }

        /// <summary>
        /// サーバに転送データを生成
        /// </summary>
        /// <param name="dPoint"></param>
        /// <param name="arrFile"></param>
        /// <returns></returns>
        public bool SendDataCommand(double dPoint, string[] arrFile)
        {
            // ToArray passes a copy, so the caller's own array is not the one handed to the
            // client. A null arrFile throws here, before SendServer's error handling.
            return SendServer(emRemoteTraceCommand.CreateNewTrace, arrFile.ToArray(), dPoint);
        }

        /// <summary>
        /// サーバに転送データを生成
        /// </summary>
        /// <param name="emCom"></param>
        /// <returns></returns>
        public bool SendCommand(emRemoteTraceCommand emCom)
        {
            // Commands without data send an empty file list and a point of 0.
            return SendServer(emCom, new string[0], 0);
        }

        /// <summary>
        /// サーバプロセスのPIDを設定する
        /// Serverプロセス監視用
        /// </summary>
        /// <param name="iPid"></param>
        public bool SetServerPID(int iPid)
        {
            // Adopts a PID only if that process is running, so a server started elsewhere can be
            // tracked, checked and closed here. A negative PID is ignored: the call returns false,
            // leaves ErrMsg empty and keeps the current ServerPid.
            bool bRet = false;

            ErrMsg = "";
            ErrTrace = "";

            if (iPid >= 0)
            {
                bRet = clsCommonUtil.checkProcessByPid(iPid);

                if (bRet == false)
                {
                    ErrMsg = "No server exe.";
                }
                else
                {
                    ServerPid = iPid;
                }
            }

            return bRet;

        }
    }
}
