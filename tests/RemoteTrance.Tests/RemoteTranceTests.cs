/*
 * Round-trips one RemoteTrance command through a client and server that share a process name and
 * marshal name. The OnTrance handler captures the event argument and sets a ManualResetEvent that
 * the test waits on. A second case connects a client to a name no server hosts and expects
 * StartClient to fail with a message.
 */
using System;
using System.Threading;
using RemoteTrance;
using RemoteTranceObject;
using Xunit;

namespace RemoteTrance.Tests
{
    public class RemoteTranceTests
    {
        [Fact]
        public void CommandSentThroughClientArrivesAtServer()
        {
            string sProcess = "RemoteTranceTest";
            clsRemoteServer cServer = new clsRemoteServer(sProcess, "marshal");
            clsFileInfo.clsFileInfoEventArg cArg = null;
            ManualResetEvent evDone = new ManualResetEvent(false);
            // The handler may run on another thread, so the event handle gives the test a point at
            // which cArg has been set.
            cServer.FileInfo.OnTrance += e => { cArg = e; evDone.Set(); };

            clsRemoteClient cClient = new clsRemoteClient(sProcess, "marshal");
            Assert.True(cClient.StartClient(), cClient.ErrMsg);
            cClient.FileInfo.DataTrance((int)emRemoteTraceCommand.UpdatePlotData, new[] { "a.dat", "b.dat" }, 0.1);

            // A 5 s limit on the event: a lost command fails here instead of blocking the run.
            Assert.True(evDone.WaitOne(5000));
            Assert.Equal(emRemoteTraceCommand.UpdatePlotData, (emRemoteTraceCommand)cArg.Command);
            Assert.Equal(new[] { "a.dat", "b.dat" }, cArg.FileList);
            Assert.Equal(0.1, cArg.Point);
        }

        [Fact]
        public void ClientOfUnhostedChannelFails()
        {
            // Nothing in the test process hosts this name, so the connection attempt has nothing
            // to reach.
            clsRemoteClient cClient = new clsRemoteClient("RemoteTranceNobody", "marshal");
            Assert.False(cClient.StartClient());
            Assert.NotEqual("", cClient.ErrMsg);
        }
    }
}
