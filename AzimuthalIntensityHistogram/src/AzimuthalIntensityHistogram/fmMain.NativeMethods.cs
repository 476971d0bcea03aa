using System;
using System.Windows.Forms;
using clsImgAggrPrj;
using System.Runtime.InteropServices;

namespace AzimuthalIntensityHistogram
{
    public partial class fmMain : Form
    {
        #region (DllImport)
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall)]
        private extern static bool SetProcessWorkingSetSize(IntPtr hwndProc, Int32 dwMinSize, Int32 dwMaxSize);

        /// <summary>
        /// The handle this returns is a pseudo-handle and needs no closing.
        /// </summary>
        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall)]
        private extern static IntPtr GetCurrentProcess();

        /// <summary>
        /// CharSet.Auto binds to the Unicode SendMessageW on current Windows.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private extern static IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        #endregion
    }
}
