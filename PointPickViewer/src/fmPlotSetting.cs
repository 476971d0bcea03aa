using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace PointPickViewer
{
    public partial class fmPlotSetting : Form
    {
        public enum emOutput3DMode
        { 
            None    = 0,
            Image   = 1,
            Data    = 2,
        }

        private string[] IMG_TYPE       = { ".png", ".jpg", ".bmp" };

        private string[] ColormapList =
{
    "viridis",
    "plasma",
    "inferno",
    "magma",
    "cividis",

    // Sequential
    "Greys",
    "Purples",
    "Blues",
    "Greens",
    "Oranges",
    "Reds",
    "YlOrBr",
    "YlOrRd",
    "OrRd",
    "PuRd",
    "RdPu",
    "BuPu",
    "GnBu",
    "PuBu",
    "YlGnBu",
    "PuBuGn",
    "BuGn",
    "YlGn",

    // Sequential (grayscale)
    "binary",
    "gist_yarg",
    "gist_gray",
    "gray",
    "bone",
    "pink",
    "spring",
    "summer",
    "autumn",
    "winter",
    "cool",
    "Wistia",
    "hot",
    "afmhot",
    "gist_heat",
    "copper",

    // Diverging
    "PiYG",
    "PRGn",
    "BrBG",
    "PuOr",
    "RdGy",
    "RdBu",
    "RdYlBu",
    "RdYlGn",
    "Spectral",
    "coolwarm",
    "bwr",
    "seismic",

    // Cyclic
    "twilight",
    "twilight_shifted",
    "hsv",

    // Qualitative
    "Pastel1",
    "Pastel2",
    "Paired",
    "Accent",
    "Dark2",
    "Set1",
    "Set2",
    "Set3",
    "tab10",
    "tab20",
    "tab20b",
    "tab20c",

    // Miscellaneous
    "flag",
    "prism",
    "ocean",
    "gist_earth",
    "terrain",
    "gist_stern",
    "gnuplot",
    "gnuplot2",
    "CMRmap",
    "cubehelix",
    "brg",
    "gist_rainbow",
    "rainbow",
    "jet",
    "turbo",
    "nipy_spectral",
    "gist_ncar",
};
        /// <summary>
        /// The range, log and colour map outputs keep the values passed to the constructor unless
        /// Plot passes CheckEntry, so after Cancel they still hold the inputs.
        /// </summary>
        public string ImagePath { get; private set; }   = "";
        public string TextPath { get; private set; }    = "";
        public double XRangeStart { get; private set; }
        public double XRangeLast { get; private set; }
        public double YRangeStart { get; private set; }
        public double YRangeLast { get; private set; }
        public bool LogX { get; private set; }
        public bool LogY { get; private set; }
        public string Colormap { get; private set; } = "";
        public bool ColormapReverse;
        /// <summary>
        /// PlotMode is a bit set: 1 for surface, 2 for wire and 3 for both. CheckEntry rejects 0,
        /// so it never leaves the dialog.
        /// </summary>
        public int PlotMode { get; private set; }
        private clsDblRange XRangeReset;
        private clsDblRange YRangeReset;        

        /// <summary>
        /// sColormap must not be null, because InitControl reads its Length.
        /// </summary>
        public fmPlotSetting(clsDblRange cXRangeReset, clsDblRange cYRangeReset, double dXRangeStart, double dXRangeLast, double dYRangeStart, double dYRangeLast, bool bLogX, bool bLogY, string sColormap, bool bColormapReverse)
        {
            InitializeComponent();

            // The reset ranges are built as new objects from Min and Max rather than holding the
            // caller's objects.
            XRangeReset = new clsDblRange(cXRangeReset.Min, cXRangeReset.Max);
            YRangeReset = new clsDblRange(cYRangeReset.Min, cYRangeReset.Max);

            Init(dXRangeStart, dXRangeLast, dYRangeStart, dYRangeLast, bLogX, bLogY, sColormap, bColormapReverse);
        }

        /// <summary>
        /// The properties are assigned before InitControl, which reads them to fill the controls.
        /// </summary>
        private void Init(double dXRangeStart, double dXRangeLast, double dYRangeStart, double dYRangeLast, bool bLogX, bool bLogY, string sColormap, bool bColormapReverse)
        {
            XRangeStart     = dXRangeStart;
            XRangeLast      = dXRangeLast;
            YRangeStart     = dYRangeStart;
            YRangeLast      = dYRangeLast;
            LogX            = bLogX;
            LogY            = bLogY;
            Colormap        = sColormap;
            ColormapReverse = bColormapReverse;

            InitControl();
            SetTabIndex();
            // Handlers are attached last, so the Value assignments in InitControl do not raise
            // nudRange_ValueChanged. That is why InitControl calls lblLog_SetText itself.
            SetEvent();
        }

        private void InitControl()
        {
            cmbColormap.Items.Clear();
            cmbColormap.Items.AddRange(ColormapList);
            // A name that is not in ColormapList leaves nothing selected, and Plot then returns
            // the incoming Colormap unchanged.
            if (Colormap.Length > 0)
            { 
                cmbColormap.SelectedItem = Colormap;
            }

            chkX.Checked    = LogX;
            chkY.Checked    = LogY;
            lblLogX.Visible = chkX.Checked;
            lblLogY.Visible = chkY.Checked;

            double  dStart = 0.0f;
            double  dLast = 0.0f;

            // X Range
            nudXRangeStart.Minimum                  = -decimal.MaxValue;
            // Minimum and Maximum are widened before Value is set, because NumericUpDown throws
            // when Value is outside its range and the default range is 0 to 100.
            nudXRangeStart.Maximum                  = decimal.MaxValue;
            nudXRangeStart.Increment                = (decimal)0.001;
            nudXRangeStart.DecimalPlaces            = 7;
            // A value that checkDoubleValueEnable rejects is shown as 0. X values it accepts are
            // shown as given, negatives included.
            if (clsCommonUtil.checkDoubleValueEnable(XRangeStart))
            {
                dStart = XRangeStart;
            }
            nudXRangeStart.Value                    = (decimal)dStart;

            // X Range
            nudXRangeLast.Minimum                   = -decimal.MaxValue;
            nudXRangeLast.Maximum                   = decimal.MaxValue;
            nudXRangeLast.Increment                 = (decimal)0.001;
            nudXRangeLast.DecimalPlaces             = 7;
            if (clsCommonUtil.checkDoubleValueEnable(XRangeLast))
            {
                dLast = XRangeLast;
            }
            nudXRangeLast.Value                     = (decimal)dLast;

            lblLog_SetText(lblLogX, dStart, dLast);
            // These are reset so that rejected Y values fall back to 0 rather than to the X
            // values.
            dStart = 0.0f;
            dLast = 0.0f;

            // Y Range
            nudYRangeStart.Minimum                  = -decimal.MaxValue;
            nudYRangeStart.Maximum                  = decimal.MaxValue;
            nudYRangeStart.Increment                = (decimal)0.001;
            nudYRangeStart.DecimalPlaces            = 7;
            // For Y, zero and negative values are also shown as 0.
            if (clsCommonUtil.checkDoubleValueEnable(YRangeStart) && (YRangeStart > 0))
            {
                dStart = YRangeStart;
            }
            nudYRangeStart.Value                    = (decimal)dStart;

            // Y Range
            nudYRangeLast.Minimum                   = -decimal.MaxValue;
            nudYRangeLast.Maximum                   = decimal.MaxValue;
            nudYRangeLast.Increment                 = (decimal)0.001;
            nudYRangeLast.DecimalPlaces             = 7;
            if (clsCommonUtil.checkDoubleValueEnable(YRangeLast) && (YRangeLast > 0))
            {
                dLast = YRangeLast;
            }
            nudYRangeLast.Value                     = (decimal)dLast;

            lblLog_SetText(lblLogY, dStart, dLast);

            // Plot mode always opens as surface only, because no earlier PlotMode is passed in.
            chkSurface.Checked              = true;
            chkWire.Checked                 = false;
            chkColormapReverse.Checked      = ColormapReverse;
        }

        private void SetTabIndex()
        {
            int nIdx = 0;
            // TabIndex is ordered within each parent: the group box and the two buttons on the
            // form, then the inputs inside the group from 0.
            grpPlotSetting.TabIndex         = nIdx++;
            btnPlot.TabIndex                = nIdx++;
            btnCancel.TabIndex              = nIdx++;

            nIdx = 0;
            nudXRangeStart.TabIndex         = nIdx++;
            nudXRangeLast.TabIndex          = nIdx++;
            btnResetX.TabIndex              = nIdx++;
            chkX.TabIndex                   = nIdx++;
            nudYRangeStart.TabIndex         = nIdx++;
            nudYRangeLast.TabIndex          = nIdx++;
            btnResetY.TabIndex              = nIdx++;
            chkY.TabIndex                   = nIdx++;
            chkSurface.TabIndex             = nIdx++;
            chkWire.TabIndex                = nIdx++;
            cmbColormap.TabIndex            = nIdx++;
            chkColormapReverse.TabIndex     = nIdx++;
        }

        private void SetEvent()
        {
            nudXRangeStart.Enter        += clsGuiUtil.control_Enter;
            nudXRangeStart.Leave        += clsGuiUtil.ntb_Leave;
            nudXRangeStart.ValueChanged += new EventHandler(nudRange_ValueChanged);

            nudXRangeLast.Enter         += clsGuiUtil.control_Enter;
            nudXRangeLast.Leave         += clsGuiUtil.ntb_Leave;
            nudXRangeLast.ValueChanged  += new EventHandler(nudRange_ValueChanged);

            nudYRangeStart.Enter        += clsGuiUtil.control_Enter;
            nudYRangeStart.Leave        += clsGuiUtil.ntb_Leave;
            nudYRangeStart.ValueChanged += new EventHandler(nudRange_ValueChanged);

            nudYRangeLast.Enter         += clsGuiUtil.control_Enter;
            nudYRangeLast.Leave         += clsGuiUtil.ntb_Leave;
            nudYRangeLast.ValueChanged  += new EventHandler(nudRange_ValueChanged);

            cmbColormap.Enter           += clsGuiUtil.control_Enter;
            cmbColormap.Leave           += clsGuiUtil.control_Leave;

            btnResetX.Click             += new EventHandler(btnReset_Click);
            btnResetY.Click             += new EventHandler(btnReset_Click);
            btnCancel.Click             += new EventHandler(btnCancel_Click);
            btnPlot.Click               += new EventHandler(btnPlot_Click);
            chkX.CheckedChanged         += new EventHandler(chkAxis_CheckedChanged);
            chkY.CheckedChanged         += new EventHandler(chkAxis_CheckedChanged);
        }

        /// <summary>
        /// Every failure is added to retErr as its own line instead of stopping at the first. The
        /// method returns false if any check fails.
        /// </summary>
        private bool CheckEntry(ref string retErr)
        {
            bool    bRet = true;
            retErr = "";

            double dStart = 0.0f;
            double dLast = 0.0f;
            
            dStart = Convert.ToDouble(nudXRangeStart.Value);
            dLast = Convert.ToDouble(nudXRangeLast.Value);
            // A log axis needs both bounds above 0, since log10 is undefined for 0 or less. A
            // linear axis also allows 0.
            if (chkX.Checked)
            {
                if (dStart <= 0)
                {
                    bRet = false;
                    retErr += "- Invalid starting value for \"X Range\".\r\n";
                }
                if (dLast <= 0)
                {
                    bRet = false;
                    retErr += "- Invalid final value for \"X Range\".\r\n";
                }
            }
            else
            { 
                if (dStart < 0)
                {
                    bRet = false;
                    retErr += "- Invalid starting value for \"X Range\".\r\n";
                }
                if (dLast < 0)
                {
                    bRet = false;
                    retErr += "- Invalid final value for \"X Range\".\r\n";
                }
            }
            // 0 counts as unset for the order check, so start 5 with last 0 passes, while start 5
            // with last 2 fails.
            if ((dStart != 0) && (dLast != 0))
            { 
                if (dStart > dLast)
                {
                    bRet = false;
                    retErr += "- An invalid value was entered in the \"X Range\" field.\r\n";
                }
            }

            dStart = Convert.ToDouble(nudYRangeStart.Value);
            dLast = Convert.ToDouble(nudYRangeLast.Value);
            if (chkY.Checked)
            {
                if (dStart <= 0)
                {
                    bRet = false;
                    retErr += "- Invalid starting value for \"Y Range\".\r\n";
                }
                if (dLast <= 0)
                {
                    bRet = false;
                    retErr += "- Invalid final value for \"Y Range\".\r\n";
                }
            }
            else
            {
                if (dStart < 0)
                {
                    bRet = false;
                    retErr += "- Invalid starting value for \"Y Range\".\r\n";
                }
                if (dLast < 0)
                {
                    bRet = false;
                    retErr += "- Invalid final value for \"Y Range\".\r\n";
                }
            }
            if ((dStart != 0) && (dLast != 0))
            {
                if (dStart > dLast)
                {
                    bRet = false;
                    retErr += "- An invalid value was entered in the \"Y Range\" field.\r\n";
                }
            }
            // At least one of surface or wire must be chosen, which keeps PlotMode non-zero.
            if (!chkSurface.Checked && !chkWire.Checked)
            { 
                bRet = false;
                retErr += "- Please select the plot mode.\r\n";
            }

            return bRet;
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            double  dMax = 0.0f;
            double  dMin = 0.0f;

            // The buttons are told apart by their designer Name strings, so renaming a button in
            // the designer stops its reset.
            if (((Button)sender).Name.Equals("btnResetX"))
            {
                dMax        = XRangeReset.Max;
                dMin        = XRangeReset.Min;

                // Setting Value raises ValueChanged, which refreshes the log label.
                nudXRangeStart.Value    = (decimal)dMin;
                nudXRangeLast.Value   = (decimal)dMax;
            }
            else if (((Button)sender).Name.Equals("btnResetY"))
            {
                // Y bounds of 0 or less reset to 0, matching how InitControl shows Y. X bounds are
                // used as they are.
                if (YRangeReset.Max > 0)
                { 
                    dMax        = YRangeReset.Max;
                }
                if (YRangeReset.Min > 0)
                { 
                    dMin        = YRangeReset.Min;
                }

                nudYRangeStart.Value    = (decimal)dMin;
                nudYRangeLast.Value     = (decimal)dMax;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnPlot_Click(object sender, EventArgs e)
        {
            string  sMsg = "";
            // Nothing is written to the outputs unless every check passes. On failure the messages
            // are shown and the dialog stays open.
            bool    bRet = CheckEntry(ref sMsg);
            if (!bRet)
            {
                clsCommonUtil.showMsg(sMsg);
                return;
            }

            double dStart = 0.0f;
            double dLast = 0.0f;
            dStart = Convert.ToDouble(nudXRangeStart.Value);
            dLast = Convert.ToDouble(nudXRangeLast.Value);
            XRangeStart = dStart;
            XRangeLast = dLast;

            dStart = Convert.ToDouble(nudYRangeStart.Value);
            dLast = Convert.ToDouble(nudYRangeLast.Value);
            YRangeStart = dStart;
            YRangeLast = dLast;

            LogX    = chkX.Checked;
            LogY    = chkY.Checked;

            // Surface alone gives 1, wire alone 2, and both 3.
            int nPlotMode = 0;
            if (chkSurface.Checked)
            {
                nPlotMode++;
            }
            if (chkWire.Checked)
            {
                nPlotMode += 2;
            }
            PlotMode        = nPlotMode;

            if (cmbColormap.SelectedIndex >= 0)
            { 
                Colormap    = cmbColormap.SelectedItem.ToString();
            }
            // With no selection and no incoming name, "hot" is returned.
            if (Colormap.Length == 0)
            {
                Colormap = "hot";
            }
            ColormapReverse = chkColormapReverse.Checked;

            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void rdbPlot_CheckedChanged(object sender, EventArgs e)
        {
        
        }

        private void chkAxis_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox                cbx         = (CheckBox)sender;
            NumericUpDown           nudStart    = null;
            NumericUpDown           nudLast     = null;
            Label                   lbl         = null;

            // This switch depends on the designer Name values chkX and chkY.
            switch (cbx.Name)
            {
                case "chkX":
                    nudStart    = nudXRangeStart;
                    nudLast     = nudXRangeLast;
                    lbl         = lblLogX;
                    break;
                case "chkY":
                    nudStart    = nudYRangeStart;
                    nudLast     = nudYRangeLast;
                    lbl         = lblLogY;
                    break;
            }

            double  dStart  = (double)nudStart.Value;
            double  dLast   = (double)nudLast.Value;
            lbl.Visible     = cbx.Checked;
        }

        /// <summary>
        /// Shows log10 of both bounds with up to 7 decimals, so 0.01 and 1000 give "-2   -   3". A
        /// bound of 0 or less reads "invalid value" and colours the whole label OrangeRed, while
        /// the other bound still shows its log.
        /// </summary>
        private void lblLog_SetText(Label lbl, double dStart, double dLast)
        {
            string  sMsg    = "";
            string sStart   = "";
            string sEnd     = "";

            Color   cInvalidColor   = Color.OrangeRed;
            Color   cValidColor     = Color.MediumBlue;
            Color   cColor          = cValidColor;

            if (dStart > 0)
            { 
                sStart      = string.Format("{0:0.#######}", Math.Log10(dStart));
            }
            else
            { 
                sStart      = "invalid value";
                cColor      = cInvalidColor;
            }

            if (dLast > 0)
            { 
                sEnd        = string.Format("{0:0.#######}", Math.Log10(dLast));
            }
            else
            { 
                sEnd        = "invalid value";
                cColor      = cInvalidColor;
            }

            sMsg += string.Format("{0}   -   {1}", sStart, sEnd);

            lbl.Text        = sMsg;
            lbl.ForeColor   = cColor;
        }

        private void nudRange_ValueChanged(object sender, EventArgs e)
        {
            Label       lblLog = null;
            Control     ctrl    = (Control)sender;
            double      dStart  = 0.0f;
            double      dLast   = 0.0f;

            // A change to either bound of an axis recomputes that axis's label from both current
            // values.
            if (ctrl.Name.Equals("nudXRangeStart") || (ctrl.Name.Equals("nudXRangeLast")))
            {
                lblLog          = lblLogX;
                dStart          = (double)nudXRangeStart.Value;
                dLast           = (double)nudXRangeLast.Value;
            }
            else if(ctrl.Name.Equals("nudYRangeStart") || (ctrl.Name.Equals("nudYRangeLast")))
            {
                lblLog          = lblLogY;
                dStart          = (double)nudYRangeStart.Value;
                dLast           = (double)nudYRangeLast.Value;
            }

            if (lblLog != null)
            { 
                lblLog_SetText(lblLog, dStart, dLast);
            }
        }
    }
}
