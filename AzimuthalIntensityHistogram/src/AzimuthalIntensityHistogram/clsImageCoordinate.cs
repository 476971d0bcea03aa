using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// 同心リングの座標：各画素の散乱角をビーム中心・カメラ距離・波長・検出器の傾き・画素サイズから求め、
    /// q をリング幅 (画素ピッチ × 中心の 1 画素分の q) で区切ってリングに分ける
    /// </summary>
    public class clsImageCoordinate
    {
        private Point[][] _arrCoord = null;

        /// <summary>
        /// リング数
        /// </summary>
        public int Length
        {
            get { return _arrCoord.Length; }
        }

        public PointF Center { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }

        public clsImageCoordinate(PointF pfCenter, double dDistance, double dWavelength, double dHorizontal, double dVertical,
                                  double dPixWidth, double dPixHeight, double dPixPitch, int iWidth, int iHeight)
            : this(null, null, pfCenter, dDistance, dWavelength, dHorizontal, dVertical, dPixWidth, dPixHeight, dPixPitch, iWidth, iHeight)
        {
        }

        /// <summary>
        /// sender が BackgroundWorker なら進捗を報告し、キャンセルされたら e.Cancel を立てて例外で抜ける
        /// </summary>
        /// <param name="dHorizontal">垂直軸まわりの検出器の傾き (度)</param>
        /// <param name="dVertical">水平軸まわりの検出器の傾き (度)</param>
        /// <param name="dPixPitch">リング幅 (画素単位, 例 0.25)</param>
        public clsImageCoordinate(object sender, DoWorkEventArgs e, PointF pfCenter, double dDistance, double dWavelength,
                                  double dHorizontal, double dVertical, double dPixWidth, double dPixHeight, double dPixPitch,
                                  int iWidth, int iHeight)
        {
            BackgroundWorker bw = sender as BackgroundWorker;
            Center = pfCenter;
            Width = iWidth;
            Height = iHeight;

            string strData = string.Format("<max>{0}\t<cap>{1}\t<percent>\t<vis>", iHeight, "Get coordinate...");
            if (bw != null)
            {
                bw.ReportProgress(0, strData);
            }

            double dSinH = Math.Sin(dHorizontal * Math.PI / 180.0);
            double dCosH = Math.Cos(dHorizontal * Math.PI / 180.0);
            double dSinV = Math.Sin(dVertical * Math.PI / 180.0);
            double dCosV = Math.Cos(dVertical * Math.PI / 180.0);
            // q of one pixel step from the centre, times the pitch, is the ring width in q.
            double dQUnit = GetQ(dWavelength, Math.Atan(dPixWidth / dDistance)) * dPixPitch;

            List<List<Point>> arrRing = new List<List<Point>>();
            for (int y = 0; y < iHeight; y++)
            {
                if (bw != null)
                {
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        throw new OperationCanceledException();
                    }
                    bw.ReportProgress(y, strData);
                }
                double dy = (y - pfCenter.Y) * dPixHeight;
                for (int x = 0; x < iWidth; x++)
                {
                    double dx = (x - pfCenter.X) * dPixWidth;
                    // The pixel in the lab frame: the detector plane turned about the x axis
                    // (vertical tilt), then about the y axis (horizontal tilt), at the distance
                    // along the beam.
                    double vx = dx * dCosH + dy * dSinV * dSinH;
                    double vy = dy * dCosV;
                    double vz = -dx * dSinH + dy * dSinV * dCosH + dDistance;
                    double d2Theta = Math.Atan2(Math.Sqrt(vx * vx + vy * vy), vz);
                    int iRing = (int)Math.Floor(GetQ(dWavelength, d2Theta) / dQUnit);
                    while (arrRing.Count <= iRing)
                    {
                        arrRing.Add(new List<Point>());
                    }
                    arrRing[iRing].Add(new Point(x, y));
                }
            }

            _arrCoord = new Point[arrRing.Count][];
            for (int i = 0; i < arrRing.Count; i++)
            {
                _arrCoord[i] = arrRing[i].ToArray();
            }
            if (bw != null)
            {
                bw.ReportProgress(iHeight, strData);
            }
        }

        /// <summary>
        /// リング iIndex の画素 (y, x の順)
        /// </summary>
        public Point[] GetCoordinate(int iIndex)
        {
            return _arrCoord[iIndex];
        }

        /// <summary>
        /// q = 4π sin(θ) / λ
        /// </summary>
        private static double GetQ(double dWavelength, double d2Theta)
        {
            return 4.0 * Math.PI * Math.Sin(d2Theta / 2.0) / dWavelength;
        }
    }
}
