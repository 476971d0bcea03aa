/*
 * Exposes one object over IPC remoting so that a client process can pass a command, a file list
 * and a point value to the server. Each DataTrance call from a client runs in the server process
 * and raises OnTrance there with a clsFileInfoEventArg. An infinite lease keeps the published
 * object alive between calls.
 */
using System;

namespace RemoteTranceObject
{
    #region 共有オブジェクト (clsFileInfo)
    /// <summary>
    /// サーバが ipc://プロセス名/マーシャル名 で公開するオブジェクト。
    /// クライアントは DataTrance を呼び、サーバのプロセス内で OnTrance が発生する
    /// (イベントの受け手はサーバ側にだけ居るので、デリゲートはチャネルを越えない)。
    /// </summary>
    public class clsFileInfo : MarshalByRefObject
    {
        public delegate void CallEventHandler(clsFileInfoEventArg e);

        /// <summary>
        /// コマンド受信イベント (リモーティングのスレッドで発生する)
        /// </summary>
        public event CallEventHandler OnTrance;

        /// <summary>
        /// コマンド・ファイル・ポイントを受け取り OnTrance を発生させる
        /// </summary>
        public void DataTrance(int iCommand, string[] arrFile, double dPoint)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot turn it null.
            CallEventHandler handler = OnTrance;
            if (handler != null)
            {
                // A null file list is replaced by an empty array, so handlers can iterate FileList
                // directly.
                handler(new clsFileInfoEventArg(iCommand, arrFile ?? new string[0], dPoint));
            }
        }

        /// <summary>
        /// 公開中に切断されないよう、リースを無期限にする
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // A null lease gives the object unlimited lifetime under .NET Remoting.
            return null;
        }

        #region イベント引数
        public class clsFileInfoEventArg : EventArgs
        {
            public int Command { get; private set; }
            public string[] FileList { get; private set; }
            public double Point { get; private set; }

            public clsFileInfoEventArg(int iCommand, string[] arrFile, double dPoint)
            {
                Command = iCommand;
                FileList = arrFile;
                Point = dPoint;
            }
        }
        #endregion
    }
    #endregion
}
