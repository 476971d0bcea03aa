// Stands in for the framework chart control (System.Windows.Forms.DataVisualization.Charting.Chart), whose Mono
// build is empty (ChartAreas.Add, HitTest, SaveImage throw NotImplementedException). It keeps the areas, series,
// legends and titles the programs set and hands the drawing on to ZedGraph: each series becomes a ZedGraph curve,
// each axis a ZedGraph axis; pixel mapping, hit testing and SaveImage go through the drawn ZedGraph pane.

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using zg = ZedGraph;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public class Chart : Control, ISupportInitialize
    {
        #region fields
        // Default colours of series without a colour (the framework chart's default palette).
        private static readonly Color[] PALETTE = new Color[]
        {
            Color.FromArgb(65, 140, 240), Color.FromArgb(252, 180, 65), Color.FromArgb(224, 64, 10),
            Color.FromArgb(5, 100, 146), Color.FromArgb(191, 191, 191), Color.FromArgb(26, 59, 105),
            Color.FromArgb(255, 227, 130), Color.FromArgb(18, 156, 221), Color.FromArgb(202, 107, 75),
            Color.FromArgb(0, 92, 219), Color.FromArgb(243, 210, 136), Color.FromArgb(80, 99, 129)
        };
        private const float HIT_TOLERANCE = 7f;

        // The pane drawn by the paint in progress; mapping calls from the Paint event reuse it.
        private zg.GraphPane _cPaintPane;
        #endregion

        #region constructor, properties
        public Chart()
        {
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            Legends = new LegendCollection(this);
            Titles = new TitleCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public SeriesCollection Series { get; private set; }
        public LegendCollection Legends { get; private set; }
        public TitleCollection Titles { get; private set; }
        public AntiAliasingStyles AntiAliasing { get; set; } = AntiAliasingStyles.All;

        public void BeginInit() { }

        public void EndInit()
        {
            Invalidate();
        }
        #endregion

        #region drawing
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The framework chart is redrawn when its form is refreshed; Mono's Form.Refresh invalidates only the
            // form's own children, so the chart follows the form's invalidation itself.
            Form frm = FindForm();
            if (frm != null)
            {
                frm.Invalidated += delegate { Invalidate(); };
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                _cPaintPane = layoutPane(e.Graphics);
                drawPane(_cPaintPane, e.Graphics);
                base.OnPaint(e);
            }
            catch (Exception ex)
            {
                // As the framework chart does, a failure while drawing is shown in the chart instead of ending the program.
                e.Graphics.Clear(BackColor);
                e.Graphics.DrawString(ex.Message, Font, Brushes.Red, ClientRectangle);
            }
            finally
            {
                _cPaintPane = null;
            }
        }

        /// <summary>Writes the drawn chart as an image file.</summary>
        public void SaveImage(string sFileName, ChartImageFormat emFormat)
        {
            using (Bitmap bmp = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    drawPane(layoutPane(g), g);
                }
                bmp.Save(sFileName, getImageFormat(emFormat));
            }
        }

        /// <summary>
        /// Only Jpeg and Bmp keep their format; Gif, Tiff and the EMF formats are written as PNG
        /// here, whereas the framework chart writes the format asked for.
        /// </summary>
        private static ImageFormat getImageFormat(ChartImageFormat emFormat)
        {
            switch (emFormat)
            {
                case ChartImageFormat.Jpeg: return ImageFormat.Jpeg;
                case ChartImageFormat.Bmp: return ImageFormat.Bmp;
                default: return ImageFormat.Png;
            }
        }

        private void drawPane(zg.GraphPane cPane, Graphics g)
        {
            g.SmoothingMode = (AntiAliasing & AntiAliasingStyles.Graphics) != 0 ? SmoothingMode.AntiAlias : SmoothingMode.None;
            g.Clear(BackColor);
            if (cPane != null)
            {
                cPane.Draw(g);
            }
        }
        #endregion

        #region ZedGraph pane
        /// <summary>
        /// Builds the ZedGraph pane of the first chart area from the current settings and lays it out (scale ranges,
        /// plot rectangle) for the control's size; null without a chart area.
        /// </summary>
        private zg.GraphPane layoutPane(Graphics g)
        {
            if (ChartAreas.Count == 0)
            {
                return null;
            }
            // Only the first chart area is drawn, and every series is drawn into it; the framework
            // chart draws each area separately with its own series.
            ChartArea cArea = ChartAreas[0];
            zg.GraphPane cPane = new zg.GraphPane(new RectangleF(0, 0, Math.Max(Width, 2), Math.Max(Height, 2)), "", "", "");
            cPane.IsFontsScaled = false;
            cPane.Border.IsVisible = false;
            cPane.Fill = new zg.Fill(BackColor);
            cPane.Chart.Fill = new zg.Fill(Color.White);

            // Titles
            List<string> lstTitle = new List<string>();
            // All titles are joined into one ZedGraph title drawn with the control's Font and
            // ForeColor; the framework chart draws each Title with its own font, colour and
            // docking.
            foreach (Title cTitle in Titles)
            {
                lstTitle.Add(cTitle.Text);
            }
            cPane.Title.Text = string.Join("\n", lstTitle.ToArray());
            cPane.Title.IsVisible = lstTitle.Count > 0;
            setFont(cPane.Title.FontSpec, Font, ForeColor);

            // Plot area given in percent of the chart area, which lies below the titles as on the framework chart
            if (!cArea.InnerPlotPosition.Auto)
            {
                ElementPosition ep = cArea.InnerPlotPosition;
                float fTop = cPane.Title.IsVisible ? cPane.Margin.Top + cPane.Title.FontSpec.BoundingBox(g, cPane.Title.Text, 1f).Height : 0f;
                cPane.Chart.Rect = new RectangleF(Width * ep.X / 100f, fTop + (Height - fTop) * ep.Y / 100f, Width * ep.Width / 100f, (Height - fTop) * ep.Height / 100f);
            }

            // Series
            bool bY2 = false;
            bool bLegend = false;
            bool bOverlay = false;
            float fPointWidth = 0.8f;
            for (int ii = 0; ii < Series.Count; ii++)
            {
                Series cSer = Series[ii];
                Color clr = cSer.Color.IsEmpty ? PALETTE[ii % PALETTE.Length] : cSer.Color;
                bool bSecondary = cSer.YAxisType == AxisType.Secondary;
                bY2 |= bSecondary;
                string sLabel = cSer.IsVisibleInLegend && Legends.Count > 0 ? (cSer.LegendText != "" ? cSer.LegendText : cSer.Name) : "";
                bLegend |= sLabel != "";
                if (isColumn(cSer.ChartType))
                {
                    fPointWidth = cSer.getPointWidth();
                    bOverlay |= addBars(cPane, cSer, clr, sLabel, bSecondary);
                }
                else
                {
                    addLines(cPane, cSer, clr, sLabel, bSecondary);
                }
            }
            // ZedGraph draws the first curve on top, the framework chart the last series: reverse (legend kept in order).
            cPane.CurveList.Reverse();
            cPane.Legend.IsReverse = true;
            cPane.BarSettings.MinBarGap = 0f;
            cPane.BarSettings.MinClusterGap = Math.Max(0f, (1f - fPointWidth) / fPointWidth);
            if (bOverlay)
            {
                cPane.BarSettings.Type = zg.BarType.Overlay;
            }
            cPane.Legend.IsVisible = bLegend;
            cPane.Legend.Border.IsVisible = false;
            cPane.Legend.Position = cArea.InnerPlotPosition.Auto ? zg.LegendPos.Right : zg.LegendPos.InsideTopRight;

            // Axes
            setAxis(cArea.AxisX, cPane.XAxis);
            setAxis(cArea.AxisY, cPane.YAxis);
            setAxis(cArea.AxisY2, cPane.Y2Axis);
            cPane.Y2Axis.IsVisible = bY2;

            cPane.AxisChange(g);

            // Ranges chosen for automatic axes, read back through Axis.Minimum/Maximum
            keepAutoRange(cArea.AxisX, cPane.XAxis);
            keepAutoRange(cArea.AxisY, cPane.YAxis);
            keepAutoRange(cArea.AxisY2, cPane.Y2Axis);
            return cPane;
        }

        /// <summary>
        /// Only Column is drawn as bars. Every other chart type, such as Bar, Area, Spline or the
        /// stacked types, goes to addLines and is drawn as lines or points, unlike the framework
        /// chart, which draws each type in its own way.
        /// </summary>
        private static bool isColumn(SeriesChartType emType)
        {
            return emType == SeriesChartType.Column;
        }

        private static bool isPointOnly(SeriesChartType emType)
        {
            return emType == SeriesChartType.Point || emType == SeriesChartType.FastPoint;
        }

        private static double getY(DataPoint cPt)
        {
            return (cPt.IsEmpty || cPt.YValues.Length == 0) ? zg.PointPair.Missing : cPt.YValues[0];
        }

        /// <summary>A line or point series: one line curve per run of equal point colours, one marker curve per marker colour.</summary>
        private void addLines(zg.GraphPane cPane, Series cSer, Color clr, string sLabel, bool bSecondary)
        {
            bool bPointOnly = isPointOnly(cSer.ChartType);
            zg.SymbolType emSymbol = getSymbol(cSer.MarkerStyle);
            if (bPointOnly && emSymbol == zg.SymbolType.None)
            {
                emSymbol = zg.SymbolType.Circle;
            }
            if (cSer.ChartType == SeriesChartType.FastLine)
            {
                emSymbol = zg.SymbolType.None;
            }

            // Line runs
            if (!bPointOnly)
            {
                zg.PointPairList lstRun = new zg.PointPairList();
                Color clrRun = Color.Empty;
                for (int ii = 0; ii < cSer.Points.Count; ii++)
                {
                    DataPoint cPt = cSer.Points[ii];
                    Color clrPt = cPt.Color.IsEmpty ? clr : cPt.Color;
                    if (ii > 0 && clrPt != clrRun)
                    {
                        // A new colour starts a new run that begins at the previous point, so the line stays joined.
                        addLineCurve(cPane, cSer, lstRun, clrRun, sLabel, bSecondary);
                        sLabel = "";
                        zg.PointPair ppLast = lstRun[lstRun.Count - 1];
                        lstRun = new zg.PointPairList();
                        lstRun.Add(ppLast.X, ppLast.Y);
                    }
                    clrRun = clrPt;
                    lstRun.Add(cPt.XValue, getY(cPt));
                }
                if (lstRun.Count > 0 || sLabel != "")
                {
                    addLineCurve(cPane, cSer, lstRun, clrRun.IsEmpty ? clr : clrRun, sLabel, bSecondary);
                    sLabel = "";
                }
            }

            // Markers, one curve per colour
            if (emSymbol != zg.SymbolType.None)
            {
                List<Color> lstOrder;
                Dictionary<Color, zg.PointPairList> dicMark = groupByColor(cSer, clr, true, out lstOrder);
                foreach (Color clrMark in lstOrder)
                {
                    zg.LineItem cCurve = cPane.AddCurve(sLabel, dicMark[clrMark], clrMark, emSymbol);
                    sLabel = "";
                    cCurve.Line.IsVisible = false;
                    cCurve.Symbol.Size = cSer.MarkerSize;
                    cCurve.Symbol.Fill = new zg.Fill(clrMark);
                    cCurve.Symbol.Border.Color = clrMark;
                    cCurve.IsY2Axis = bSecondary;
                    cCurve.Label.IsVisible = cCurve.Label.Text != "";
                }
            }
        }

        private static void addLineCurve(zg.GraphPane cPane, Series cSer, zg.PointPairList lstPt, Color clr, string sLabel, bool bSecondary)
        {
            zg.LineItem cCurve = cPane.AddCurve(sLabel, lstPt, clr, zg.SymbolType.None);
            cCurve.Line.Width = Math.Max(cSer.BorderWidth, 1);
            cCurve.Line.Style = getDashStyle(cSer.BorderDashStyle);
            cCurve.IsY2Axis = bSecondary;
            cCurve.Label.IsVisible = sLabel != "";
        }

        /// <summary>A column series: one bar item per point colour. Returns true when it had to be split (bars then overlay).</summary>
        private static bool addBars(zg.GraphPane cPane, Series cSer, Color clr, string sLabel, bool bSecondary)
        {
            List<Color> lstOrder;
            Dictionary<Color, zg.PointPairList> dicBar = groupByColor(cSer, clr, false, out lstOrder);
            foreach (Color clrBar in lstOrder)
            {
                zg.BarItem cBar = cPane.AddBar(sLabel, dicBar[clrBar], clrBar);
                sLabel = "";
                cBar.Bar.Fill = new zg.Fill(clrBar);
                cBar.Bar.Border.IsVisible = false;
                cBar.IsY2Axis = bSecondary;
                cBar.Label.IsVisible = cBar.Label.Text != "";
            }
            return lstOrder.Count > 1;
        }

        /// <summary>The points of a series grouped by colour (marker colour first when bMarker), in order of first use.</summary>
        private static Dictionary<Color, zg.PointPairList> groupByColor(Series cSer, Color clr, bool bMarker, out List<Color> lstOrder)
        {
            Dictionary<Color, zg.PointPairList> dicPt = new Dictionary<Color, zg.PointPairList>();
            lstOrder = new List<Color>();
            foreach (DataPoint cPt in cSer.Points)
            {
                Color clrPt = bMarker && !cPt.MarkerColor.IsEmpty ? cPt.MarkerColor : !cPt.Color.IsEmpty ? cPt.Color : clr;
                if (!dicPt.ContainsKey(clrPt))
                {
                    dicPt[clrPt] = new zg.PointPairList();
                    lstOrder.Add(clrPt);
                }
                dicPt[clrPt].Add(cPt.XValue, getY(cPt));
            }
            if (lstOrder.Count == 0)
            {
                lstOrder.Add(clr);
                dicPt[clr] = new zg.PointPairList();
            }
            return dicPt;
        }

        /// <summary>
        /// Only Circle gives a marker. Square, Diamond, Triangle, Cross and the star styles give
        /// none here, and point series then fall back to circles, while the framework chart draws
        /// each style as named.
        /// </summary>
        private static zg.SymbolType getSymbol(MarkerStyle emStyle)
        {
            switch (emStyle)
            {
                case MarkerStyle.Circle: return zg.SymbolType.Circle;
                default: return zg.SymbolType.None;
            }
        }

        /// <summary>
        /// Only Dash is dashed; Dot, DashDot and DashDotDot are drawn solid here, unlike the
        /// framework chart.
        /// </summary>
        private static DashStyle getDashStyle(ChartDashStyle emStyle)
        {
            switch (emStyle)
            {
                case ChartDashStyle.Dash: return DashStyle.Dash;
                default: return DashStyle.Solid;
            }
        }

        private static void setFont(zg.FontSpec cSpec, Font fnt, Color clr)
        {
            cSpec.Family = fnt.FontFamily.Name;
            cSpec.Size = fnt.SizeInPoints;
            cSpec.IsBold = fnt.Bold;
            cSpec.IsItalic = fnt.Italic;
            cSpec.FontColor = clr;
            cSpec.Border.IsVisible = false;
            cSpec.Fill.IsVisible = false;
        }

        private static void setGrid(zg.MajorGrid cZgGrid, Grid cGrid)
        {
            cZgGrid.IsVisible = cGrid.Enabled;
            cZgGrid.Color = cGrid.LineColor;
            cZgGrid.IsZeroLine = false;
            cZgGrid.DashOff = cGrid.LineDashStyle == ChartDashStyle.Solid ? 0f : 4f;
            cZgGrid.DashOn = cGrid.LineDashStyle == ChartDashStyle.Solid ? 1f : 4f;
        }

        private static void setGrid(zg.MinorGrid cZgGrid, Grid cGrid)
        {
            cZgGrid.IsVisible = cGrid.Enabled;
            cZgGrid.Color = cGrid.LineColor;
            cZgGrid.DashOff = cGrid.LineDashStyle == ChartDashStyle.Solid ? 0f : 4f;
            cZgGrid.DashOn = cGrid.LineDashStyle == ChartDashStyle.Solid ? 1f : 4f;
        }

        private static bool isValue(double dVal)
        {
            return !double.IsNaN(dVal) && !double.IsInfinity(dVal);
        }

        /// <summary>Hands the settings of one axis on to its ZedGraph axis.</summary>
        private void setAxis(Axis cAxis, zg.Axis cZgAxis)
        {
            cZgAxis.Title.Text = cAxis.Title;
            cZgAxis.Title.IsVisible = !string.IsNullOrEmpty(cAxis.Title);
            setFont(cZgAxis.Title.FontSpec, cAxis.TitleFont, cAxis.TitleForeColor);
            setFont(cZgAxis.Scale.FontSpec, cAxis.LabelStyle.Font, cAxis.LabelStyle.ForeColor);
            cZgAxis.Scale.MagAuto = false;
            cZgAxis.Scale.Mag = 0;
            cZgAxis.Type = cAxis.IsLogarithmic ? zg.AxisType.Log : zg.AxisType.Linear;

            // Range: the zoom view, else the set minimum/maximum; NaN leaves it automatic.
            double dMin = cAxis.m_dMinimum;
            double dMax = cAxis.m_dMaximum;
            if (isValue(cAxis.ScaleView.Position) && isValue(cAxis.ScaleView.Size))
            {
                dMin = cAxis.ScaleView.Position;
                dMax = cAxis.ScaleView.Position + cAxis.ScaleView.Size;
            }
            if (isValue(dMin))
            {
                cZgAxis.Scale.Min = dMin;
            }
            if (isValue(dMax))
            {
                cZgAxis.Scale.Max = dMax;
            }

            // Steps: custom labels, else the axis interval (with its offset from the minimum), else the grid interval.
            double dStep = double.NaN;
            double dBase = double.NaN;
            if (cAxis.CustomLabels.Count > 0)
            {
                CustomLabel cFirst = cAxis.CustomLabels[0];
                dBase = (cFirst.FromPosition + cFirst.ToPosition) / 2d;
                dStep = cAxis.CustomLabels.Count > 1 ?
                    (cAxis.CustomLabels[1].FromPosition + cAxis.CustomLabels[1].ToPosition) / 2d - dBase :
                    cFirst.ToPosition - cFirst.FromPosition;
                List<CustomLabel> lstLabel = new List<CustomLabel>(cAxis.CustomLabels);
                cZgAxis.ScaleFormatEvent += delegate (zg.GraphPane pane, zg.Axis axis, double dVal, int iIndex)
                {
                    foreach (CustomLabel cLabel in lstLabel)
                    {
                        if (cLabel.FromPosition <= dVal && dVal <= cLabel.ToPosition)
                        {
                            return cLabel.Text;
                        }
                    }
                    return "";
                };
            }
            else if (isValue(cAxis.Interval) && cAxis.Interval > 0)
            {
                dStep = cAxis.Interval;
                if (isValue(dMin))
                {
                    dBase = dMin + (isValue(cAxis.IntervalOffset) ? cAxis.IntervalOffset : 0d);
                }
            }
            else if (isValue(cAxis.MajorGrid.Interval) && cAxis.MajorGrid.Interval > 0)
            {
                dStep = cAxis.MajorGrid.Interval;
            }
            if (cAxis.m_bX && cAxis.CustomLabels.Count == 0)
            {
                // Point axis labels (DataPoint.AxisLabel) are shown at their X values.
                Dictionary<double, string> dicAxisLabel = new Dictionary<double, string>();
                foreach (Series cSer in Series)
                {
                    foreach (DataPoint cPt in cSer.Points)
                    {
                        if (!string.IsNullOrEmpty(cPt.AxisLabel))
                        {
                            dicAxisLabel[cPt.XValue] = cPt.AxisLabel;
                        }
                    }
                }
                if (dicAxisLabel.Count > 0)
                {
                    cZgAxis.ScaleFormatEvent += delegate (zg.GraphPane pane, zg.Axis axis, double dVal, int iIndex)
                    {
                        string sText;
                        return dicAxisLabel.TryGetValue(dVal, out sText) ? sText : dVal.ToString("g");
                    };
                }
            }
            if (isValue(dStep) && dStep > 0 && !cAxis.IsLogarithmic)
            {
                cZgAxis.Scale.MajorStep = dStep;
                if (isValue(dBase))
                {
                    if (isValue(dMin))
                    {
                        dBase += Math.Ceiling((dMin - dBase) / dStep - 1e-9) * dStep;
                    }
                    cZgAxis.Scale.BaseTic = dBase;
                }
            }
            if (isValue(cAxis.MinorGrid.Interval) && cAxis.MinorGrid.Interval > 0 && !cAxis.IsLogarithmic)
            {
                cZgAxis.Scale.MinorStep = cAxis.MinorGrid.Interval;
            }

            setGrid(cZgAxis.MajorGrid, cAxis.MajorGrid);
            setGrid(cZgAxis.MinorGrid, cAxis.MinorGrid);
            cZgAxis.MajorTic.IsOpposite = false;
            cZgAxis.MinorTic.IsOpposite = false;
            cZgAxis.MajorTic.IsInside = false;
            cZgAxis.MinorTic.IsInside = false;
            cZgAxis.MajorTic.IsOutside = cAxis.MajorTickMark.Enabled;
            cZgAxis.MinorTic.IsOutside = cAxis.MinorTickMark.Enabled;
        }

        private static void keepAutoRange(Axis cAxis, zg.Axis cZgAxis)
        {
            cAxis.m_dAutoMin = cZgAxis.Scale.Min;
            cAxis.m_dAutoMax = cZgAxis.Scale.Max;
        }

        private zg.Axis getZgAxis(zg.GraphPane cPane, Axis cAxis)
        {
            if (cAxis.m_bX)
            {
                return cPane.XAxis;
            }
            return cAxis.m_bSecondary ? (zg.Axis)cPane.Y2Axis : cPane.YAxis;
        }

        /// <summary>The pane of the paint in progress, else a freshly laid out one.</summary>
        private zg.GraphPane currentPane()
        {
            if (_cPaintPane != null)
            {
                return _cPaintPane;
            }
            using (Bitmap bmp = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    return layoutPane(g);
                }
            }
        }
        #endregion

        #region pixel mapping, hit test
        internal double valueToPixel(Axis cAxis, double dValue)
        {
            zg.GraphPane cPane = currentPane();
            if (cPane == null)
            {
                return double.NaN;
            }
            zg.Axis cZgAxis = getZgAxis(cPane, cAxis);
            cZgAxis.Scale.SetupScaleData(cPane, cZgAxis);
            return cZgAxis.Scale.Transform(dValue);
        }

        internal double pixelToValue(Axis cAxis, double dPosition)
        {
            zg.GraphPane cPane = currentPane();
            if (cPane == null)
            {
                return double.NaN;
            }
            zg.Axis cZgAxis = getZgAxis(cPane, cAxis);
            cZgAxis.Scale.SetupScaleData(cPane, cZgAxis);
            return cZgAxis.Scale.ReverseTransform((float)dPosition);
        }

        internal double drawnRange(Axis cAxis, bool bMin)
        {
            zg.GraphPane cPane = currentPane();
            if (cPane == null)
            {
                return double.NaN;
            }
            zg.Axis cZgAxis = getZgAxis(cPane, cAxis);
            return bMin ? cZgAxis.Scale.Min : cZgAxis.Scale.Max;
        }

        public HitTestResult HitTest(int x, int y)
        {
            return HitTest(x, y, false);
        }

        /// <summary>
        /// The data point at a pixel position: the nearest marker or line point within a few pixels, or the column
        /// under it; otherwise nothing.
        /// </summary>
        public HitTestResult HitTest(int x, int y, bool ignoreTransparent)
        {
            // The ignoreTransparent argument is not used, and only data points are found. Axes,
            // gridlines, legend, titles and the plot area, which the framework chart's HitTest
            // also reports, leave the result as constructed here.
            HitTestResult cRet = new HitTestResult();
            zg.GraphPane cPane = currentPane();
            if (cPane == null)
            {
                return cRet;
            }
            cPane.XAxis.Scale.SetupScaleData(cPane, cPane.XAxis);
            cPane.YAxis.Scale.SetupScaleData(cPane, cPane.YAxis);
            cPane.Y2Axis.Scale.SetupScaleData(cPane, cPane.Y2Axis);
            double dBest = double.MaxValue;
            for (int iSer = Series.Count - 1; iSer >= 0; iSer--)
            {
                Series cSer = Series[iSer];
                zg.Scale cYScale = cSer.YAxisType == AxisType.Secondary ? cPane.Y2Axis.Scale : cPane.YAxis.Scale;
                bool bColumn = isColumn(cSer.ChartType);
                float fHalfWidth = bColumn ? getHalfBarPixels(cPane, cSer) : 0f;
                float fBase = bColumn ? cYScale.Transform(Math.Max(cYScale.Min, Math.Min(cYScale.Max, 0d))) : 0f;
                for (int ii = 0; ii < cSer.Points.Count; ii++)
                {
                    double dY = getY(cSer.Points[ii]);
                    if (dY == zg.PointPair.Missing || !isValue(dY))
                    {
                        continue;
                    }
                    float fX = cPane.XAxis.Scale.Transform(cSer.Points[ii].XValue);
                    float fY = cYScale.Transform(dY);
                    double dDist;
                    if (bColumn)
                    {
                        if (Math.Abs(x - fX) > fHalfWidth || y < Math.Min(fY, fBase) || y > Math.Max(fY, fBase))
                        {
                            continue;
                        }
                        dDist = Math.Abs(x - fX);
                    }
                    else
                    {
                        dDist = Math.Sqrt((x - fX) * (x - fX) + (y - fY) * (y - fY));
                        if (dDist > Math.Max(HIT_TOLERANCE, cSer.MarkerSize / 2f + 2f))
                        {
                            continue;
                        }
                    }
                    if (dDist < dBest)
                    {
                        dBest = dDist;
                        cRet.ChartElementType = ChartElementType.DataPoint;
                        cRet.Series = cSer;
                        cRet.PointIndex = ii;
                    }
                }
            }
            return cRet;
        }

        /// <summary>Half the pixel width of a column: PointWidth times the smallest X spacing of the series.</summary>
        private static float getHalfBarPixels(zg.GraphPane cPane, Series cSer)
        {
            double dSpacing = double.MaxValue;
            for (int ii = 1; ii < cSer.Points.Count; ii++)
            {
                double dDiff = Math.Abs(cSer.Points[ii].XValue - cSer.Points[ii - 1].XValue);
                if (dDiff > 0 && dDiff < dSpacing)
                {
                    dSpacing = dDiff;
                }
            }
            if (dSpacing == double.MaxValue)
            {
                dSpacing = 1d;
            }
            float fWidth = cSer.getPointWidth();
            double dX0 = cSer.Points.Count > 0 ? cSer.Points[0].XValue : 0d;
            return Math.Abs(cPane.XAxis.Scale.Transform(dX0 + dSpacing * fWidth / 2d) - cPane.XAxis.Scale.Transform(dX0));
        }
        #endregion
    }
}
