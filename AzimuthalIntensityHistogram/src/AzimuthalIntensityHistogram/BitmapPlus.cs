/*
 * Speeds up pixel writes by copying a bitmap's pixels into a byte array once, writing there, and
 * copying them back. Calls must run BeginAccess, then any number of SetPixel calls, then
 * EndAccess. The bitmap stays locked in between, and changes reach it only at EndAccess.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// Bitmap への高速な画素書込 (BeginAccess ～ EndAccess の間だけ SetPixel できる)
    /// </summary>
    public class BitmapPlus
    {
        private Bitmap _bmp = null;
        private BitmapData _bmpData = null;
        private byte[] _arrBuff = null;

        public BitmapPlus(Bitmap bmp)
        {
            _bmp = bmp;
        }

        /// <summary>
        /// 画素をバッファへ読み込む
        /// </summary>
        public void BeginAccess()
        {
            _bmpData = _bmp.LockBits(new Rectangle(0, 0, _bmp.Width, _bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            // Rows may be padded, so the buffer holds Stride bytes per row rather than Width × 4.
            _arrBuff = new byte[_bmpData.Stride * _bmp.Height];
            Marshal.Copy(_bmpData.Scan0, _arrBuff, 0, _arrBuff.Length);
        }

        /// <summary>
        /// 画素の設定 (範囲外は無視)
        /// </summary>
        public void SetPixel(int x, int y, Color clr)
        {
            if (x < 0 || x >= _bmp.Width || y < 0 || y >= _bmp.Height)
            {
                return;
            }
            // Each pixel takes four bytes and each row takes Stride bytes, stored in the order
            // blue, green, red, alpha; e.g. pixel (2, 1) with stride 40 starts at byte 48.
            int iPos = y * _bmpData.Stride + x * 4;
            _arrBuff[iPos] = clr.B;
            _arrBuff[iPos + 1] = clr.G;
            _arrBuff[iPos + 2] = clr.R;
            _arrBuff[iPos + 3] = clr.A;
        }

        /// <summary>
        /// バッファを Bitmap へ書き戻す
        /// </summary>
        public void EndAccess()
        {
            Marshal.Copy(_arrBuff, 0, _bmpData.Scan0, _arrBuff.Length);
            _bmp.UnlockBits(_bmpData);
            _bmpData = null;
            _arrBuff = null;
        }
    }
}
