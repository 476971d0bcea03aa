using System;
using System.Windows.Forms;

namespace NorleTor
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // This must run before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmMain(args));
            // Windows still open when the main window closes (plot windows) are disposed here, not left to the
            // finalizers at exit.
            Application.ExitThread();
        }
    }
}
