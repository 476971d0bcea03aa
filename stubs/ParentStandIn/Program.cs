// Stand-in for the parent program of the suite, which is not in the repo: the program that starts
// EigerHdfConverter (004) and AzimuthalIntensityHistogram (007) and receives their results, and that
// drives PointPickViewer (006) as a trace server. It talks over the RemoteTrance channel only:
//   ParentStandIn listen <process> <marshal>
//       hosts a server at ipc://<process>/<marshal> and prints every command received (command name,
//       point, files) until the process is stopped (Ctrl+C or kill).
//   ParentStandIn send <process> <marshal> <command> [point] [files...]
//       sends one command (emRemoteTraceCommand name) to a running server; exit 1 when it can't.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using RemoteTrance;
using RemoteTranceObject;

namespace ParentStandIn
{
    internal static class Program
    {
        private const string USAGE = "usage: ParentStandIn listen <process> <marshal>\n       ParentStandIn send <process> <marshal> <command> [point] [files...]";

        private static int Main(string[] args)
        {
            if (args.Length >= 3 && args[0] == "listen")
            {
                return Listen(args[1], args[2]);
            }
            if (args.Length >= 4 && args[0] == "send")
            {
                return Send(args[1], args[2], args[3], args.Skip(4).ToArray());
            }
            Console.Error.WriteLine(USAGE);
            return 2;
        }

        #region listen
        private static int Listen(string sProcess, string sMarshal)
        {
            clsRemoteServer cServer = new clsRemoteServer(sProcess, sMarshal);
            cServer.FileInfo.OnTrance += cFileInfo_OnTrance;
            Console.WriteLine("Listening on " + cServer.ProcessUri + "/" + sMarshal + " (PID " + System.Diagnostics.Process.GetCurrentProcess().Id + ")");
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void cFileInfo_OnTrance(clsFileInfo.clsFileInfoEventArg e)
        {
            string sLine = "Command=" + ((emRemoteTraceCommand)e.Command).ToString()
                + " Point=" + e.Point.ToString(CultureInfo.InvariantCulture)
                + " Files=" + e.FileList.Length.ToString();
            foreach (string sFile in e.FileList)
            {
                sLine += Environment.NewLine + "  " + sFile;
            }
            Console.WriteLine(sLine);
            Console.Out.Flush();
        }
        #endregion

        #region send
        private static int Send(string sProcess, string sMarshal, string sCommand, string[] arrRest)
        {
            emRemoteTraceCommand emCommand;
            if (!Enum.TryParse(sCommand, false, out emCommand) || !Enum.IsDefined(typeof(emRemoteTraceCommand), emCommand))
            {
                Console.Error.WriteLine("Unknown command: " + sCommand);
                return 2;
            }

            // The first argument after the command is the point when it reads as a number.
            double dPoint = 0;
            string[] arrFile = arrRest;
            if (arrRest.Length > 0 && double.TryParse(arrRest[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dPoint))
            {
                arrFile = arrRest.Skip(1).ToArray();
            }

            clsRemoteClient cClient = new clsRemoteClient(sProcess, sMarshal);
            if (!cClient.StartClient())
            {
                Console.Error.WriteLine(cClient.ErrMsg);
                return 1;
            }
            try
            {
                cClient.FileInfo.DataTrance((int)emCommand, arrFile, dPoint);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Send Err: " + ex.Message);
                return 1;
            }
            return 0;
        }
        #endregion
    }
}
