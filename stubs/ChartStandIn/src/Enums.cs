// Stands in for the framework chart (System.Windows.Forms.DataVisualization.Charting), whose Mono build is empty:
// the enumerations of that namespace with the values 002, 006 and 007 use (numbers as in the framework).

namespace System.Windows.Forms.DataVisualization.Charting
{
    #region enumerations
    public enum SeriesChartType
    {
        Point = 0,
        FastPoint = 1,
        Line = 3,
        FastLine = 6,
        Column = 10
    }

    public enum MarkerStyle
    {
        None = 0,
        Circle = 2
    }

    public enum ChartDashStyle
    {
        NotSet = 0,
        Dash = 1,
        Solid = 5
    }

    public enum AxisType
    {
        Primary = 0,
        Secondary = 1
    }

    public enum ChartImageFormat
    {
        Jpeg = 0,
        Png = 1,
        Bmp = 2
    }

    public enum ChartElementType
    {
        Nothing = 0,
        DataPoint = 16
    }

    [Flags]
    public enum LabelAutoFitStyles
    {
        None = 0,
        DecreaseFont = 2,
        StaggeredLabels = 4
    }

    [Flags]
    public enum AntiAliasingStyles
    {
        None = 0,
        Text = 1,
        Graphics = 2,
        All = 3
    }

    public enum LegendTableStyle
    {
        Auto = 0,
        Wide = 1
    }

    public enum ScrollBarButtonStyles
    {
        None = 0,
        SmallScroll = 2
    }

    public enum LabelMarkStyle
    {
        None = 0
    }
    #endregion
}
