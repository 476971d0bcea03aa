using System;
using System.Windows.Forms;

namespace AzimuthalIntensityHistogram {
    static class Program {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args) {
            // Both calls must run before the first form is created; the command-line args go to
            // fmMain unchanged.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmMain(args));
        }
    }
}
