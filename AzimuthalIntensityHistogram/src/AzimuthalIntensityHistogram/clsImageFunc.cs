/*
 * Holds a two-layer image for a zoomable view, together with the transform that places it on
 * screen. Layer 0 is a copy of the source bitmap and layer 1 is an overlay. Callers build the
 * overlay in three steps: take a layer with DrawArrangement, paint single pixels on it with
 * DrawPoint, then store it with DrawPostProcess. MainMatrix maps image pixels to display
 * coordinates. MovePicture and SetScale append steps to it, GetActualPositionToMain runs it
 * backwards to get a pixel, and GetMainMsPosToThumb runs it forwards from a thumbnail position.
 * The mask given at construction marks pixels that DrawPoint skips.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// 画像の表示：層 (0 = 元画像, 1 = 重ね描き) と、拡大・移動の変換行列
    /// </summary>
    public class clsImageFunc : IDisposable
    {
        private const int LAYER_NUM = 2;

        /// <summary>
        /// Slot 0 is filled by the constructor. Slot 1 stays null until DrawPostProcess stores a
        /// bitmap, and readers fall back to slot 0 while it is null.
        /// </summary>
        private Bitmap[] _arrLayer = new Bitmap[LAYER_NUM];
        /// <summary>
        /// Index into _arrLayer that is set through EnableLayer. It must be 0 or 1 for MainBitmap
        /// to index the array.
        /// </summary>
        private int _iEnableLayer = 0;
        /// <summary>
        /// Indexed [y][x] by image pixel. A null mask means no pixel is excluded.
        /// </summary>
        private int[][] _arrMask = null;
        private Graphics _graphics = null;

        /// <summary>
        /// 画像 → 表示 の変換 (拡大率と移動)
        /// </summary>
        public Matrix MainMatrix { get; set; } = new Matrix();

        public Graphics MainGraphics
        {
            get { return _graphics; }
            set { _graphics = value; }
        }

        public int ImageWidth { get; private set; }
        public int ImageHeight { get; private set; }
        public int MarginWidth { get; private set; }
        public int MarginHeight { get; private set; }

        public double MainScaleWidth
        {
            // A GDI+ Matrix lists its elements as m11, m12, m21, m22, dx, dy. Index 0 is the
            // horizontal scale and index 3 the vertical scale while no rotation or shear is
            // applied.
            get { return MainMatrix.Elements[0]; }
        }

        public double MainScaleHeight
        {
            get { return MainMatrix.Elements[3]; }
        }

        /// <summary>
        /// Uses the horizontal factor only; SetScale scales both axes by the same factor.
        /// </summary>
        public double MainScale
        {
            get { return MainScaleWidth; }
        }

        /// <summary>
        /// 拡大率 (%)
        /// </summary>
        public int MainScale100
        {
            // Example: a scale of 0.333 gives 33.3, which rounds to 33 (%).
            get { return (int)Math.Round(MainScale * 100); }
        }

        /// <summary>
        /// MainBitmap が返す層
        /// </summary>
        public int EnableLayer
        {
            set { _iEnableLayer = value; }
        }

        /// <param name="arrMask">マスク [y][x] (0 以外の画素には DrawPoint で描かない)</param>
        public clsImageFunc(Bitmap bmp, int iWidth, int iHeight, int iMarginWidth, int iMarginHeight, int[][] arrMask)
        {
            // The bitmap is copied, so layer 0 belongs to this object and the caller may dispose
            // its own bitmap.
            _arrLayer[0] = new Bitmap(bmp);
            ImageWidth = iWidth;
            ImageHeight = iHeight;
            MarginWidth = iMarginWidth;
            MarginHeight = iMarginHeight;
            _arrMask = arrMask;
        }

        public Bitmap MainBitmap()
        {
            // A layer that has not been stored yet falls back to the original image.
            return _arrLayer[_iEnableLayer] ?? _arrLayer[0];
        }

        /// <summary>
        /// 表示の大きさは MainMatrix (画像 → 表示) に含まれるので、ここでは保持しない
        /// </summary>
        public void SetMainShowSize(int iWidth, int iHeight)
        {
        }

        public void SetGraphics(Graphics g)
        {
            _graphics = g;
            // Pixels stay square when zoomed in.
            _graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            // Together with nearest-neighbour sampling, this keeps each zoomed pixel aligned with
            // its own transformed square instead of shifting it by half a pixel.
            _graphics.PixelOffsetMode = PixelOffsetMode.Half;
        }

        #region 層
        /// <summary>
        /// 層の画像 (bCopy なら複製)
        /// </summary>
        public Bitmap DrawArrangement(int iLayer, bool bCopy)
        {
            // Without bCopy the stored layer itself is returned, so drawing on it changes the
            // layer at once, and the caller must not dispose it.
            Bitmap bmp = _arrLayer[iLayer] ?? _arrLayer[0];
            return bCopy ? new Bitmap(bmp) : bmp;
        }

        /// <summary>
        /// 点を描く (bBlend: 半透明色を重ねる / 偽なら置き換える、bMasked: マスクされた画素にも描く)
        /// </summary>
        public Bitmap DrawPoint(Color clr, Point[] arrPoint, bool bBlend, bool bMasked, Bitmap bmp)
        {
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(clr))
            {
                // SourceOver blends the colour by its alpha, while SourceCopy writes the colour,
                // alpha included, over the pixel.
                g.CompositingMode = bBlend ? CompositingMode.SourceOver : CompositingMode.SourceCopy;
                for (int i = 0; i < arrPoint.Length; i++)
                {
                    // The point is used as a [Y][X] index, so it must lie inside the mask. A true
                    // bMasked skips the lookup completely.
                    if (!bMasked && _arrMask != null && _arrMask[arrPoint[i].Y][arrPoint[i].X] != 0)
                    {
                        continue;
                    }
                    // A 1×1 rectangle on an untransformed Graphics sets exactly the one pixel at
                    // (X, Y).
                    g.FillRectangle(brush, arrPoint[i].X, arrPoint[i].Y, 1, 1);
                }
            }
            return bmp;
        }

        /// <summary>
        /// 層 iLayer を bmp にする (bDispose なら前の画像を破棄)
        /// </summary>
        public void DrawPostProcess(int iLayer, bool bDispose, Bitmap bmp)
        {
            // Layer 0 is never disposed here. A bitmap taken from DrawArrangement without a copy
            // is the stored one, so it must be stored back with bDispose false, or the new layer
            // would be disposed too.
            if (bDispose && _arrLayer[iLayer] != null && iLayer > 0)
            {
                _arrLayer[iLayer].Dispose();
            }
            _arrLayer[iLayer] = bmp;
        }
        #endregion

        #region 座標・拡大・移動
        /// <summary>
        /// 表示上の位置 → 画像の画素位置
        /// </summary>
        public Point GetActualPositionToMain(int x, int y, bool ceil)
        {
            PointF[] arrPos = { new PointF(x, y) };
            using (Matrix mtx = MainMatrix.Clone())
            {
                // Inverting a clone maps display to image without touching MainMatrix. Example:
                // with scale 2 and offset (10, 0), display (31, 5) becomes (10.5, 2.5), which
                // floors to (10, 2) and ceils to (11, 3).
                mtx.Invert();
                mtx.TransformPoints(arrPos);
            }
            if (ceil)
            {
                return new Point((int)Math.Ceiling(arrPos[0].X), (int)Math.Ceiling(arrPos[0].Y));
            }
            return new Point((int)Math.Floor(arrPos[0].X), (int)Math.Floor(arrPos[0].Y));
        }

        /// <summary>
        /// 画像全体を iWidth × iHeight に縮めた縮小図上の位置 → 表示上の位置
        /// </summary>
        public Point GetMainMsPosToThumb(Point pos, int iWidth, int iHeight)
        {
            // Thumbnail coordinates are first scaled to image pixels. Example: on a 100-wide
            // thumbnail of a 1000-wide image, X 25 becomes pixel 250, and MainMatrix then maps
            // that to the display.
            PointF[] arrPos = { new PointF((float)pos.X * ImageWidth / iWidth, (float)pos.Y * ImageHeight / iHeight) };
            MainMatrix.TransformPoints(arrPos);
            return Point.Round(arrPos[0]);
        }

        /// <summary>
        /// 表示を (x, y) だけ動かす
        /// </summary>
        public void MovePicture(int x, int y)
        {
            // Append applies the shift after the existing transform, so x and y are display pixels
            // whatever the zoom.
            MainMatrix.Translate(x, y, MatrixOrder.Append);
        }

        /// <summary>
        /// 表示上の (x, y) を中心に fScale 倍する
        /// </summary>
        public void SetScale(int x, int y, float fScale)
        {
            // Moving (x, y) to the origin, scaling, then moving back keeps the display point (x,
            // y) fixed. Example: scaling by 2 about (100, 100) sends display 150 to 50, then 100,
            // then 200, while 100 stays at 100.
            MainMatrix.Translate(-x, -y, MatrixOrder.Append);
            MainMatrix.Scale(fScale, fScale, MatrixOrder.Append);
            MainMatrix.Translate(x, y, MatrixOrder.Append);
        }
        #endregion

        public void Dispose()
        {
            // Slots are set to null, so a second Dispose does nothing and MainBitmap afterwards
            // returns null.
            for (int i = 0; i < LAYER_NUM; i++)
            {
                if (_arrLayer[i] != null)
                {
                    _arrLayer[i].Dispose();
                    _arrLayer[i] = null;
                }
            }
        }
    }
}
