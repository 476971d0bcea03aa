using System;
using System.Windows.Forms;

namespace NorleTor
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント (引数は fmMain.GetArguments が読む)
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmMain(args));
        }
    }
}
