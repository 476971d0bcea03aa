using System.Windows.Forms;

namespace AzimuthalIntensityHistogram
{
    class Program
    {
        static void Main()
        {
            // Dispose runs on both paths, and the form is shown only when Init returns
            // STATUS_READY.
            if (ConstNum.STATUS_READY != RefParent.Init())
            {
                RefParent.Dispose();
                return;
            }

            Application.EnableVisualStyles();
            Application.Run(new fmMain());

            RefParent.Dispose();
        }
    }
}
