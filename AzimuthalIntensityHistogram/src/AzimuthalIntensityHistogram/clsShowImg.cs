/*
 * Records the size of a shown image and the margin around it, without holding the bitmap itself.
 * The margins are fixed at construction, with zero for the parameterless constructor. SetImgInfo
 * gives the current size and the 100% base size the same values.
 */
using System.Drawing;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// 表示画像の大きさと余白
    /// </summary>
    public class clsShowImg
    {
        /// <summary>
        /// 画像の幅・高さ (画素)
        /// </summary>
        public int Width { get; private set; } = 0;
        public int Height { get; private set; } = 0;

        /// <summary>
        /// 等倍 (100%) での幅・高さ
        /// </summary>
        public int WidthBase { get; private set; } = 0;
        public int HeightBase { get; private set; } = 0;

        /// <summary>
        /// 画像の周りの余白 (画素)
        /// </summary>
        public int MarginWidth { get; private set; } = 0;
        public int MarginHeight { get; private set; } = 0;

        public clsShowImg() : this(0, 0)
        {
        }

        public clsShowImg(int iMarginWidth, int iMarginHeight)
        {
            MarginWidth = iMarginWidth;
            MarginHeight = iMarginHeight;
        }

        /// <summary>
        /// 画像そのものは clsImageFunc が持つので、ここでは保持しない (大きさは SetImgInfo)
        /// </summary>
        public void SetBitmap(Bitmap bmp)
        {
        }

        /// <summary>
        /// Both the current and the base sizes take iWidth and iHeight, so right after this call
        /// the current size equals the 100% size.
        /// </summary>
        public void SetImgInfo(int iWidth, int iHeight, int iMinScale)
        {
            Width = iWidth;
            Height = iHeight;
            WidthBase = iWidth;
            HeightBase = iHeight;
        }
    }
}
