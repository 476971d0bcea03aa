/*
 * Starts an external program and blocks until it exits. The caller gets the process id, the exit
 * code and, on request, everything the program wrote to standard output.
 */
using System;
using System.Diagnostics;

namespace NorleTor
{
    /// <summary>
    /// 外部プロセス実行 (clsProcessManagerFunc 用)
    /// </summary>
    public static class clsProcessUtil
    {
        /// <summary>
        /// プロセスを起動して終了を待つ (bRedirect: 標準出力を retResult に返す)
        /// </summary>
        public static bool StartProcess(string sExe, string sCommand, bool bRedirect, bool bNoWindow,
            out int retPid, out int retExitCode, out string retErr, ref string retResult)
        {
            // The out values are set before the try, so a failed start returns false with -1 ids
            // and an error text. retResult is left unchanged unless output is redirected.
            retPid = -1;
            retExitCode = -1;
            retErr = "";
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(sExe, sCommand);
                // Redirection and CreateNoWindow take effect only without shell execution.
                info.UseShellExecute = false;
                info.CreateNoWindow = bNoWindow;
                info.RedirectStandardOutput = bRedirect;
                using (Process prc = Process.Start(info))
                {
                    retPid = prc.Id;
                    if (bRedirect)
                    {
                        // Reading to the end before WaitForExit lets the child keep writing;
                        // waiting first could stall once the output pipe fills.
                        retResult = prc.StandardOutput.ReadToEnd();
                    }
                    prc.WaitForExit();
                    retExitCode = prc.ExitCode;
                }
                return true;
            }
            catch (Exception ex)
            {
                retErr = ex.Message;
                return false;
            }
        }
    }
}
