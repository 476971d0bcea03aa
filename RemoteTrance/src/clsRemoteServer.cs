/*
 * Opens an IPC server channel named after the given process and publishes one clsFileInfo instance
 * under a marshal name, so another process can reach it at ProcessUri followed by that name. The
 * constructor does all setup in a fixed order: register the channel, marshal the object, then read
 * the channel URI. GetCommandToString turns a received command name back into
 * emRemoteTraceCommand.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using RemoteTranceObject;

namespace RemoteTrance
{
    #region リモートトレース サーバ
    /// <summary>
    /// IPC チャネル (ポート名 = プロセス名) を開き、clsFileInfo をマーシャル名で公開する
    /// </summary>
    public class clsRemoteServer
    {
        private IpcServerChannel _cChannel;

        /// <summary>公開中のオブジェクト (OnTrance をここで購読する)</summary>
        public clsFileInfo FileInfo { get; private set; }

        /// <summary>チャネルの URI (ipc://プロセス名)</summary>
        public string ProcessUri { get; private set; } = "";

        public clsRemoteServer(string sProcess, string sMarshal)
        {
            _cChannel = new IpcServerChannel(sProcess, sProcess);
            // Registered with ensureSecurity set to false, so the channel runs without its
            // security option.
            ChannelServices.RegisterChannel(_cChannel, false);

            FileInfo = new clsFileInfo();
            RemotingServices.Marshal(FileInfo, sMarshal, typeof(clsFileInfo));

            ProcessUri = _cChannel.GetChannelUri();
        }

        /// <summary>
        /// コマンド名から emRemoteTraceCommand を得る (不明な名前は None)
        /// </summary>
        public emRemoteTraceCommand GetCommandToString(string sCommand)
        {
            emRemoteTraceCommand emCommand;
            // TryParse alone accepts numeric text such as "99" that names no member, so IsDefined
            // rejects it. Matching is case-sensitive (ignoreCase false), so "end" yields None, not
            // END.
            if (!Enum.TryParse(sCommand, false, out emCommand) || !Enum.IsDefined(typeof(emRemoteTraceCommand), emCommand))
            {
                emCommand = emRemoteTraceCommand.None;
            }
            return emCommand;
        }
    }
    #endregion
}
