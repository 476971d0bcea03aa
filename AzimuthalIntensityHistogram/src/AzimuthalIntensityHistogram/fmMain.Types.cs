using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Windows.Forms.DataVisualization.Charting;

using clsImgAggrPrj;
using System.Runtime.Remoting.Channels;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// None is -1, so Original, Process and Temp take 0, 1 and 2; a member added before Original
    /// would shift those values.
    /// </summary>
    public enum emBitmapMode
    {
        None = -1,
        Original,
        Process,
        Temp
    }

    public enum emDataState
    {
        Normal = 0,
        Dead = 1,
        Invalid = 2
    }

    /// <summary>
    /// Plain holder for track bar settings; nothing here keeps Value between Min and Max.
    /// </summary>
    public struct stTrackBarParam
    {
        public int Min;
        public int Max;
        public int Value;
        public int TickFrequency;
        public TickStyle TickStyle;

        public stTrackBarParam(int iMin = 0,
                               int iMax = 0,
                               int iValue = 0,
                               int iTickFrequency = 0,
                               TickStyle tsStyle = TickStyle.None)
        {
            this.Min = iMin;
            this.Max = iMax;
            this.Value = iValue;
            this.TickFrequency = iTickFrequency;
            this.TickStyle = tsStyle;
        }
    }

    /// <summary>
    /// None is 0, so a default or zeroed emDotMark means no mark.
    /// </summary>
    public enum emDotMark
    {
        None = 0,
        Circle,
        Plus,
        Cross,
        Square,
    }

    public struct stComboInfo
    {
        public string sName;
        public double dValue;
    }

    /// <summary>
    /// The constructor sets all ten fields; the parameterless default leaves every number 0 and
    /// Center at the origin.
    /// </summary>
    public struct stCoordinateInfo
    {
        public PointF Center;
        public double Distance;
        public double Wavelength;
        public double Horizontal;
        public double Vertical;
        public double PixWidth;
        public double PixHeight;
        public double PixPitch;
        public int ImageWidth;
        public int ImageHeight;

        public stCoordinateInfo(PointF pfCenter,
                           double dDistance,
                           double dWavelength,
                           double dHorizontal,
                           double dVertical,
                           double dPixWidth,
                           double dPixHeight,
                           double dPixPitch,
                           int iImageWidth,
                           int iImageHeight)
        {
            this.Center = new PointF(pfCenter.X, pfCenter.Y);
            this.Distance = dDistance;
            this.Wavelength = dWavelength;
            this.Horizontal = dHorizontal;
            this.Vertical = dVertical;
            this.PixWidth = dPixWidth;
            this.PixHeight = dPixHeight;
            this.PixPitch = dPixPitch;
            this.ImageWidth = iImageWidth;
            this.ImageHeight = iImageHeight;
        }
    }
	
    public partial class fmMain : Form
    {
        private delegate void SetPnlIndexVisible(bool bVisible);
        private delegate void SetTbIndexParam(stTrackBarParam stParam);
        private delegate void SetNudIndexParam(int iMin, int iMax, int iValue);
        private delegate void SetMaskFile(string sText);

        // 表の列の列挙
        private enum emLevelTableColumn
        {
            /// <summary>
            /// Members count up from 0 to match column positions, so reordering them changes which
            /// column each one names.
            /// </summary>
            Color = 0,
            Level,
            Value
        }
    }
}
