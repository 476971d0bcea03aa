// Stands in for the framework chart (System.Windows.Forms.DataVisualization.Charting), whose Mono build is empty:
// series and data points with the members 002, 006 and 007 call. Chart draws each series as a ZedGraph curve.

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    #region Series
    public class Series : ChartNamedElement
    {
        private readonly Dictionary<string, string> _dicCustomProperty = new Dictionary<string, string>();

        public Series()
        {
            Points = new DataPointCollection();
        }

        public Series(string sName) : this()
        {
            Name = sName;
        }

        public DataPointCollection Points { get; private set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public string ChartArea { get; set; } = "";
        public string Legend { get; set; } = "";
        public string LegendText { get; set; } = "";
        public bool IsVisibleInLegend { get; set; } = true;
        public AxisType YAxisType { get; set; } = AxisType.Primary;
        public Color Color { get; set; } = Color.Empty;
        public int BorderWidth { get; set; } = 1;
        public ChartDashStyle BorderDashStyle { get; set; } = ChartDashStyle.Solid;
        public MarkerStyle MarkerStyle { get; set; } = MarkerStyle.None;
        public int MarkerSize { get; set; } = 5;

        /// <summary>Custom properties such as "PointWidth" (width of a column as a share of the point spacing).</summary>
        public void SetCustomProperty(string sName, string sValue)
        {
            _dicCustomProperty[sName] = sValue;
        }

        /// <summary>"PointWidth" as a number (0.8 when unset or invalid, as in the framework chart).</summary>
        internal float getPointWidth()
        {
            string sValue;
            float fWidth;
            if (_dicCustomProperty.TryGetValue("PointWidth", out sValue) &&
                float.TryParse(sValue, Globalization.NumberStyles.Float, Globalization.CultureInfo.InvariantCulture, out fWidth) && fWidth > 0)
            {
                return fWidth;
            }
            return 0.8f;
        }
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart cChart) : base(cChart, "Series") { }
    }
    #endregion

    #region DataPoint
    public class DataPoint
    {
        internal DataPoint(double dXValue, double dYValue)
        {
            XValue = dXValue;
            YValues = new double[] { dYValue };
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; } = new double[] { 0d };
        public string AxisLabel { get; set; } = "";
        public Color Color { get; set; } = Color.Empty;
        public Color MarkerColor { get; set; } = Color.Empty;
        public Color MarkerBorderColor { get; set; } = Color.Empty;
        public int MarkerBorderWidth { get; set; } = 1;
        internal bool IsEmpty { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        /// <summary>Adds a point and returns its index.</summary>
        public int AddXY(double dXValue, double dYValue)
        {
            DataPoint cPt = new DataPoint(dXValue, dYValue);
            // A NaN value is an empty point: a gap in the curve.
            cPt.IsEmpty = double.IsNaN(dYValue);
            Add(cPt);
            return Count - 1;
        }
    }
    #endregion
}
