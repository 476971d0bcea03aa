using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace AutorgClient.Tests
{
    /// <summary>
    /// AutorgClient (001) and serial_analyzer_client_example (008) against the autorg server replacement
    /// on 127.0.0.1:49999; every test leaves no server running.
    /// </summary>
    public class AutorgClientTests : IDisposable
    {
        /// <summary>
        /// FindRoot runs once per class load, so every path below is fixed for all tests.
        /// </summary>
        private static readonly string ROOT = FindRoot();
        private static readonly string CLIENT = Path.Combine(ROOT, "AutorgClient", "bin", "Debug", "AutorgClient.exe");
        private static readonly string SERVER = Path.Combine(ROOT, "AutorgClient", "bin", "executables", "autorg_kek.exe");
        private static readonly string SERIAL = Path.Combine(ROOT, "serial_analyzer_client_example", "bin", "Debug", "serial_analyzer_client_example.exe");

        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets a fresh GUID-named
        /// directory.
        /// </summary>
        private readonly string _sTemp = Path.Combine(Path.GetTempPath(), "autorg_test_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Only StartServer sets this; StartVersionStop starts its server through the client, so
        /// the field stays null there.
        /// </summary>
        private Process _prcServer;

        public AutorgClientTests()
        {
            Directory.CreateDirectory(_sTemp);
            // Stops a server left over from an earlier test or run, so later readiness polls
            // cannot be answered by it.
            StopServer();
        }

        public void Dispose()
        {
            StopServer();
            // StopServer only sends the stop message; the process started here gets 5 s to exit
            // before it is killed.
            if (_prcServer != null && !_prcServer.WaitForExit(5000))
            {
                _prcServer.Kill();
            }
            Directory.Delete(_sTemp, true);
        }

        [Fact]
        public void StartVersionStop()
        {
            // Output is not redirected, so Run returns an empty string and only the exit code is
            // checked.
            Assert.Equal(0, Run(CLIENT, "-S", _sTemp, false).Item1);
            Tuple<int, string> ver = Run(CLIENT, "-v", _sTemp, true);
            Assert.Equal(0, ver.Item1);
            Assert.Contains("autorg_kek replacement", ver.Item2);
            Assert.Equal(0, Run(CLIENT, "-P", _sTemp, true).Item1);
            // Ask returns null once the connection is refused, so this waits up to 5 s for the
            // port to close after -P.
            Assert.True(SpinWait.SpinUntil(() => Ask("ASK_READY") == null, 5000));
        }

        [Fact]
        public void FitsEveryFileAndFailsOnUnreadable()
        {
            StartServer(_sTemp);
            // Two curves with Rg 30 and 20, giving one CSV row each.
            string sA = WriteCurve(Path.Combine(_sTemp, "a.dat"), 30);
            string sB = WriteCurve(Path.Combine(_sTemp, "b.dat"), 20);
            string sOut = Path.Combine(_sTemp, "out.csv");

            // The quotes keep each path a single argument even if the temp path contains spaces.
            Assert.Equal(0, Run(CLIENT, $"\"{sA}\" \"{sB}\" -o \"{sOut}\"", _sTemp, true).Item1);
            string[] arrLine = File.ReadAllLines(sOut);
            // One header row plus one row per input file.
            Assert.Equal(3, arrLine.Length);
            Assert.Equal("File,Rg,RgStdev,I0,I0Stdev,FirstPoint,LastPoint,Quality,Aggregated,MinQ,MaxQ", arrLine[0]);
            // Skip(1) drops the File column, so index 0 is Rg, 2 is I0, 4 is FirstPoint and 9 is
            // MaxQ; every other field must parse as an invariant-culture number.
            double[] arrA = arrLine[1].Split(',').Skip(1).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            Assert.InRange(arrA[0], 29.5, 30.5);
            Assert.InRange(arrA[2], 990, 1010);
            Assert.Equal(1, arrA[4]);
            // For Rg 30, 1.3/30 ≈ 0.0433, the usual Guinier limit of qmax·Rg ≤ 1.3.
            Assert.InRange(arrA[9], 0, 1.3 / 30);
            // The second row begins with b's path, so rows follow the order of the arguments.
            Assert.StartsWith(sB + ",", arrLine[2]);

            // A missing second file makes the whole run exit with 1, even though the first file is
            // valid.
            Assert.Equal(1, Run(CLIENT, $"\"{sA}\" \"{Path.Combine(_sTemp, "none.dat")}\" -o \"{sOut}\"", _sTemp, true).Item1);
        }

        [Fact]
        public void FitsFileWithNonAsciiPath()
        {
            StartServer(_sTemp);
            string sA = WriteCurve(Path.Combine(_sTemp, "試料_é.dat"), 30);
            string sOut = Path.Combine(_sTemp, "out.csv");

            Assert.Equal(0, Run(CLIENT, $"\"{sA}\" -o \"{sOut}\"", _sTemp, true).Item1);
            // The non-ASCII name must come back unchanged in the first column for StartsWith to
            // match.
            Assert.StartsWith(sA + ",", File.ReadAllLines(sOut)[1]);
        }

        [Fact]
        public void ExecuteWithoutServerFails()
        {
            // No server is started, and the constructor has stopped any old one, so the client
            // cannot connect.
            Tuple<int, string> res = Run(CLIENT, "a.dat -o out.csv", _sTemp, true);
            Assert.Equal(1, res.Item1);
            Assert.Contains("Can't connect to the autorg_kek server!", res.Item2);
        }

        [Fact]
        public void SerialAnalyzerExampleRunsTwiceAndWritesResults()
        {
            // On Unix "F:" is an ordinary folder name, so this tree is built under the temp
            // directory, which is also the example's working directory.
            string sDat = Path.Combine(_sTemp, "F:", "Guinier", "Data", "20161006", "OA01", "Backsub");
            Directory.CreateDirectory(sDat);
            WriteCurve(Path.Combine(sDat, "s1.dat"), 30);
            WriteCurve(Path.Combine(sDat, "s2.dat"), 25);
            StartServer(_sTemp);

            Tuple<int, string> res = Run(SERIAL, "", _sTemp, true);
            Assert.Equal(0, res.Item1);
            // Lines are trimmed to drop a trailing '\r'; exactly two START_PROCESS lines are
            // expected.
            Assert.Equal(2, res.Item2.Split('\n').Count(s => s.Trim() == "Sending START_PROCESS"));
            // The step count of 2 must sit on the line after the message, joined by the platform's
            // newline.
            Assert.Contains("Sending GET_NUM_STEPS" + Environment.NewLine + "2", res.Item2);
            string sResult = Path.Combine(_sTemp, "F:", "Guinier", "autorg", "autorg_kek-0_6_3-x64", "test", "temp", "autorg_kek_results.csv");
            // The results file may still be growing when the example exits, so this polls up to 5
            // s for a header plus two rows.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(sResult) && File.ReadAllLines(sResult).Length == 3, 5000));
        }

        #region helpers
        private static string FindRoot()
        {
            string sDir = Path.GetDirectoryName(typeof(AutorgClientTests).Assembly.Location);
            // Climbs parent folders until one contains AutorgClient. At the filesystem root
            // GetDirectoryName returns null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(sDir, "AutorgClient")))
            {
                sDir = Path.GetDirectoryName(sDir);
            }
            return sDir;
        }

        /// <summary>q = 0.005..0.1 (40 points), I = 1000·exp(−q²·Rg²/3), σ 1%</summary>
        private static string WriteCurve(string sFile, double dRg)
        {
            // The header line ends in '\n', while the data lines use AppendLine and so
            // Environment.NewLine.
            StringBuilder sb = new StringBuilder("# q I sigma\n");
            for (int k = 0; k < 40; k++)
            {
                // The step 0.095/39 puts k=0 at q=0.005 and k=39 at q=0.1. For Rg=30 at q=0.005, I
                // = 1000·exp(−0.0075) ≈ 992.5.
                double dQ = 0.005 + k * 0.095 / 39, dI = 1000 * Math.Exp(-dQ * dQ * dRg * dRg / 3);
                // Invariant culture keeps '.' as the decimal separator whatever the test machine's
                // locale is.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}", dQ, dI, dI * 0.01));
            }
            File.WriteAllText(sFile, sb.ToString());
            return sFile;
        }

        private static Tuple<int, string> Run(string sExe, string sArgs, string sDir, bool bRedirect)
        {
            // Only the executable path is quoted; callers quote any arguments that need it.
            ProcessStartInfo info = new ProcessStartInfo("mono", $"\"{sExe}\" {sArgs}");
            info.UseShellExecute = false;
            info.WorkingDirectory = sDir;
            info.RedirectStandardOutput = bRedirect;
            using (Process prc = Process.Start(info))
            {
                // Reading starts before the wait so a child that fills the output pipe cannot
                // block while the test waits for it to exit.
                Task<string> tOut = bRedirect ? prc.StandardOutput.ReadToEndAsync() : Task.FromResult("");
                if (!prc.WaitForExit(90000))
                {
                    prc.Kill();
                    // Assert.Fail throws, so a hung process never reaches the return.
                    Assert.Fail(sExe + " " + sArgs + " did not end");
                }
                // Result blocks until the child closes its output, which follows its exit.
                return Tuple.Create(prc.ExitCode, tOut.Result);
            }
        }

        private void StartServer(string sDir)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", $"\"{SERVER}\" -S");
            info.UseShellExecute = false;
            info.WorkingDirectory = sDir;
            _prcServer = Process.Start(info);
            // Polls for up to 20 s; Ask returns null until the server accepts connections.
            Assert.True(SpinWait.SpinUntil(() => Ask("ASK_READY") == "ACK", 20000), "server not ready");
        }

        /// <summary>One message on a new connection; null when no server answers.</summary>
        private static string Ask(string sMsg)
        {
            try
            {
                // A new connection is made for each message; the constructor throws when the
                // connection is refused, and that is caught below.
                using (TcpClient client = new TcpClient("127.0.0.1", 49999))
                {
                    NetworkStream stream = client.GetStream();
                    // The request is sent as ASCII and the reply decoded as UTF-8.
                    byte[] arrMsg = Encoding.ASCII.GetBytes(sMsg);
                    stream.Write(arrMsg, 0, arrMsg.Length);
                    byte[] arrBuff = new byte[1024];
                    // A single Read of at most 1024 bytes, so a longer or split reply is cut
                    // short. A closed connection reads 0 bytes and gives "", not null.
                    return Encoding.UTF8.GetString(arrBuff, 0, stream.Read(arrBuff, 0, arrBuff.Length));
                }
            }
            catch (Exception)
            {
                // Any failure, whether connecting, writing or reading, counts as no server
                // answering.
                return null;
            }
        }

        private static void StopServer()
        {
            if (Ask("--stop_server") != null)
            {
                // The wait result is ignored, so a server that does not stop within 5 s does not
                // fail the caller here.
                SpinWait.SpinUntil(() => Ask("ASK_READY") == null, 5000);
            }
        }
        #endregion
    }
}
