using System;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using RemoteTranceObject;

namespace RemoteTrance
{
    #region リモートトレース クライアント
    /// <summary>
    /// ipc://プロセス名/マーシャル名 の clsFileInfo に接続する
    /// </summary>
    public class clsRemoteClient
    {
        /// <summary>
        /// Static, so every instance shares the lock and the single registered channel.
        /// </summary>
        private static readonly object _Lock = new object();
        private static IpcClientChannel _cChannel;

        private string _sUri;

        /// <summary>サーバの clsFileInfo (プロキシ)</summary>
        public clsFileInfo FileInfo { get; private set; }

        public string ErrMsg { get; private set; } = "";

        public clsRemoteClient(string sProcess, string sMarshal)
        {
            _sUri = "ipc://" + sProcess + "/" + sMarshal;
        }

        /// <summary>
        /// クライアントチャネルを登録し、サーバのオブジェクトに接続できるか確かめる
        /// </summary>
        public bool StartClient()
        {
            ErrMsg = "";
            try
            {
                lock (_Lock)
                {
                    // クライアントチャネルはプロセスに一つ
                    if (_cChannel == null)
                    {
                        // The lock keeps two instances from both seeing null and registering a
                        // second channel.
                        _cChannel = new IpcClientChannel();
                        ChannelServices.RegisterChannel(_cChannel, false);
                    }
                }
                // Activator.GetObject only builds a proxy, so an absent server is not noticed
                // here.
                FileInfo = (clsFileInfo)Activator.GetObject(typeof(clsFileInfo), _sUri);
            }
            catch (Exception ex)
            {
                ErrMsg = "StartClient Err: " + _sUri + " " + ex.Message;
                FileInfo = null;
                return false;
            }

            // CheckClientChannel clears ErrMsg and sets its own message on failure.
            if (!CheckClientChannel())
            {
                FileInfo = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// サーバに届くか (一度呼び出してみる)
        /// </summary>
        public bool CheckClientChannel()
        {
            ErrMsg = "";
            if (FileInfo == null)
            {
                ErrMsg = "No client: " + _sUri;
                return false;
            }
            try
            {
                // Any call on the proxy goes to the server, so an exception here means the server
                // cannot be reached. The server-side override returns a null lease.
                FileInfo.GetLifetimeService();
            }
            catch (Exception ex)
            {
                ErrMsg = "No server: " + _sUri + " " + ex.Message;
                return false;
            }
            return true;
        }
    }
    #endregion
}
