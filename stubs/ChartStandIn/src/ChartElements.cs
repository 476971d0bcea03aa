// Stands in for the framework chart (System.Windows.Forms.DataVisualization.Charting), whose Mono build is empty:
// chart areas, axes, grids, labels, legends and titles with the members 002, 006 and 007 call. They hold the
// settings; Chart hands them on to ZedGraph when it draws.

using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    #region named elements and their collections
    /// <summary>
    /// Holds the chart areas, axes, grids, labels, legends and titles as plain settings objects for
    /// Chart to read when it draws. The named collections give an unnamed element the prefix plus
    /// the lowest unused number. After an insert, replace, remove or clear, they point an added or
    /// replacing ChartArea at the owning chart and invalidate that chart. An axis reports its set
    /// Minimum and Maximum, or, while those are NaN, the range the last layout stored. Its pixel
    /// conversions and the scale view's drawn range go through the area's chart. While the area has
    /// no chart, they fall back to NaN or to the axis values.
    /// </summary>
    public abstract class ChartNamedElement
    {
        public string Name { get; set; } = "";
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        internal Chart m_cChart;
        private readonly string _sPrefix;

        internal ChartNamedElementCollection(Chart cChart, string sPrefix)
        {
            m_cChart = cChart;
            _sPrefix = sPrefix;
        }

        public int IndexOf(string sName)
        {
            for (int ii = 0; ii < Count; ii++)
            {
                if (this[ii].Name == sName)
                {
                    return ii;
                }
            }
            return -1;
        }

        protected override void InsertItem(int index, T item)
        {
            // Unnamed elements get the next free default name, as the framework chart does.
            if (string.IsNullOrEmpty(item.Name))
            {
                int iNo = 1;
                while (IndexOf(_sPrefix + iNo) >= 0)
                {
                    iNo++;
                }
                item.Name = _sPrefix + iNo;
            }
            // A name already in the collection is inserted unchanged, and SetItem checks no names
            // either, unlike the framework collection, which throws ArgumentException for a
            // duplicate name; with two equal names here, IndexOf finds the first.
            base.InsertItem(index, item);
            onChanged(item);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            onChanged(item);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            onChanged(null);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            onChanged(null);
        }

        private void onChanged(T item)
        {
            if (item is ChartArea)
            {
                (item as ChartArea).m_cChart = m_cChart;
            }
            if (m_cChart != null)
            {
                m_cChart.Invalidate();
            }
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart cChart) : base(cChart, "ChartArea") { }
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart cChart) : base(cChart, "Legend") { }
    }

    public class TitleCollection : ChartNamedElementCollection<Title>
    {
        internal TitleCollection(Chart cChart) : base(cChart, "Title") { }
    }
    #endregion

    #region ChartArea
    public class ChartArea : ChartNamedElement
    {
        internal Chart m_cChart;

        public ChartArea()
        {
            AxisX = new Axis(this, true, false);
            AxisY = new Axis(this, false, false);
            AxisY2 = new Axis(this, false, true);
        }

        public ChartArea(string sName) : this()
        {
            Name = sName;
        }

        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisY2 { get; private set; }
        public ChartCursor CursorX { get; } = new ChartCursor();
        public ChartCursor CursorY { get; } = new ChartCursor();
        public ElementPosition InnerPlotPosition { get; } = new ElementPosition();
    }
    #endregion

    #region Axis
    public class Axis
    {
        internal readonly ChartArea m_cArea;
        internal readonly bool m_bX;
        internal readonly bool m_bSecondary;
        internal double m_dMinimum = double.NaN;
        internal double m_dMaximum = double.NaN;
        // The range the last layout gave the axis while Minimum/Maximum are automatic (NaN).
        internal double m_dAutoMin = double.NaN;
        internal double m_dAutoMax = double.NaN;

        internal Axis(ChartArea cArea, bool bX, bool bSecondary)
        {
            m_cArea = cArea;
            m_bX = bX;
            m_bSecondary = bSecondary;
            MajorGrid = new Grid(true);
            MinorGrid = new Grid(false);
            MajorTickMark = new TickMark(true);
            MinorTickMark = new TickMark(false);
            ScaleView = new AxisScaleView(this);
        }

        /// <summary>Set value, or after a layout the value the chart chose while it is automatic (NaN).</summary>
        public double Minimum
        {
            get { return double.IsNaN(m_dMinimum) ? m_dAutoMin : m_dMinimum; }
            set { m_dMinimum = value; m_dAutoMin = double.NaN; invalidate(); }
        }

        public double Maximum
        {
            get { return double.IsNaN(m_dMaximum) ? m_dAutoMax : m_dMaximum; }
            set { m_dMaximum = value; m_dAutoMax = double.NaN; invalidate(); }
        }

        // As on the framework chart, a new range is drawn at the next paint.
        private void invalidate()
        {
            if (m_cArea.m_cChart != null)
            {
                m_cArea.m_cChart.Invalidate();
            }
        }

        public double Interval { get; set; } = double.NaN;
        public double IntervalOffset { get; set; }
        public bool IsLogarithmic { get; set; }
        public double Crossing { get; set; } = double.NaN;
        public string Title { get; set; } = "";
        public Font TitleFont { get; set; } = new Font("Microsoft Sans Serif", 8F);
        public Color TitleForeColor { get; set; } = Color.Black;
        public bool IsLabelAutoFit { get; set; } = true;
        public int LabelAutoFitMaxFontSize { get; set; } = 10;
        public int LabelAutoFitMinFontSize { get; set; } = 6;
        public LabelAutoFitStyles LabelAutoFitStyle { get; set; }
        public Grid MajorGrid { get; private set; }
        public Grid MinorGrid { get; private set; }
        public TickMark MajorTickMark { get; private set; }
        public TickMark MinorTickMark { get; private set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public CustomLabelsCollection CustomLabels { get; } = new CustomLabelsCollection();
        public AxisScaleView ScaleView { get; private set; }
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();

        /// <summary>Pixel position (chart control coordinates) of an axis value, through the drawn ZedGraph axis.</summary>
        public double ValueToPixelPosition(double dValue)
        {
            if (m_cArea.m_cChart == null)
            {
                return double.NaN;
            }
            return m_cArea.m_cChart.valueToPixel(this, dValue);
        }

        /// <summary>Axis value at a pixel position (chart control coordinates).</summary>
        public double PixelPositionToValue(double dPosition)
        {
            if (m_cArea.m_cChart == null)
            {
                return double.NaN;
            }
            return m_cArea.m_cChart.pixelToValue(this, dPosition);
        }
    }

    public class Grid
    {
        internal Grid(bool bEnabled)
        {
            Enabled = bEnabled;
        }

        public bool Enabled { get; set; }
        public double Interval { get; set; } = double.NaN;
        public double IntervalOffset { get; set; } = double.NaN;
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    public class TickMark
    {
        internal TickMark(bool bEnabled)
        {
            Enabled = bEnabled;
        }

        public bool Enabled { get; set; }
    }

    public class LabelStyle
    {
        public Font Font { get; set; } = new Font("Microsoft Sans Serif", 8F);
        public Color ForeColor { get; set; } = Color.Black;
    }

    public class CustomLabel
    {
        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public string Text { get; set; } = "";
        public int RowIndex { get; set; }
        public LabelMarkStyle LabelMark { get; set; }
    }

    public class CustomLabelsCollection : Collection<CustomLabel>
    {
    }

    public class AxisScaleView
    {
        private readonly Axis _cAxis;

        internal AxisScaleView(Axis cAxis)
        {
            _cAxis = cAxis;
        }

        public bool Zoomable { get; set; } = true;
        public double Position { get; set; } = double.NaN;
        public double Size { get; set; } = double.NaN;
        public double SmallScrollSize { get; set; } = double.NaN;

        /// <summary>Lowest value shown: the zoom position, else the drawn axis minimum.</summary>
        public double ViewMinimum
        {
            get
            {
                if (!double.IsNaN(Position) && !double.IsNaN(Size))
                {
                    return Position;
                }
                return _cAxis.m_cArea.m_cChart == null ? _cAxis.Minimum : _cAxis.m_cArea.m_cChart.drawnRange(_cAxis, true);
            }
        }

        /// <summary>Highest value shown: the end of the zoom, else the drawn axis maximum.</summary>
        public double ViewMaximum
        {
            get
            {
                if (!double.IsNaN(Position) && !double.IsNaN(Size))
                {
                    return Position + Size;
                }
                return _cAxis.m_cArea.m_cChart == null ? _cAxis.Maximum : _cAxis.m_cArea.m_cChart.drawnRange(_cAxis, false);
            }
        }

        public void ZoomReset()
        {
            Position = double.NaN;
            Size = double.NaN;
        }
    }

    public class AxisScrollBar
    {
        public bool Enabled { get; set; } = true;
        public double Size { get; set; } = 14.0;
        public ScrollBarButtonStyles ButtonStyle { get; set; }
        public bool IsPositionedInside { get; set; } = true;
        public Color BackColor { get; set; } = Color.White;
        public Color ButtonColor { get; set; } = Color.LightGray;
        public Color LineColor { get; set; } = Color.Black;
    }
    #endregion

    #region ChartCursor, ElementPosition
    // The framework names this class Cursor; under that name it would make the programs' own Cursor.Current
    // (System.Windows.Forms.Cursor) ambiguous in files that use both namespaces, so it is held as ChartCursor.
    public class ChartCursor
    {
        public bool AutoScroll { get; set; } = true;
        public bool IsUserSelectionEnabled { get; set; }
    }

    public class ElementPosition
    {
        public bool Auto { get; set; } = true;
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
    #endregion

    #region Legend, Title
    public class Legend : ChartNamedElement
    {
        public Legend() { }

        public Legend(string sName)
        {
            Name = sName;
        }

        public ElementPosition Position { get; } = new ElementPosition();
        public string DockedToChartArea { get; set; } = "NotSet";
        public LegendTableStyle TableStyle { get; set; }
    }

    public class Title : ChartNamedElement
    {
        public Title(string sText)
        {
            Text = sText;
        }

        public string Text { get; set; } = "";
    }
    #endregion

    #region HitTestResult
    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; } = ChartElementType.Nothing;
        public Series Series { get; internal set; }
        public int PointIndex { get; internal set; } = -1;
    }
    #endregion
}
