using System;
using System.Windows.Forms;

namespace PointPickViewer
{
    static class Program
    {
        [STAThread]
        
        static void Main(string[] args)
        {
            // Visual styles and text rendering must be set before fmMain creates its first window.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmMain(args));
        }
    }
}
