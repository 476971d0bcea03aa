using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// Guinier 解析画面: ln I - X^2 の点と、選んだ点範囲の近似直線、Rg, I0, I0/C, QRg 範囲を表示する。
    /// 点範囲を変えると近似し直す (手動)。bAuto の時は autorg の結果をそのまま表示する。OK で結果は cGuinierAna.ResultData
    /// </summary>
    public partial class fmGuiAnalysis : Form
    {
        #region メンバ
        private clsGuinierAnalysis _cGuiAna;
        private clsConfigProcess _cConfPrc;
        private string _sAppName;
        private string _sVersion;
        private string[] _arrSaveExt;
        private bool m_bDebug;
        /// <summary>
        /// True only while the constructor runs. Setting the spinner values fires
        /// nudRange_ValueChanged, and this flag stops that handler from fitting before the
        /// constructor has chosen between the autorg result and its own fit.
        /// </summary>
        private bool _bInit = true;
        #endregion

        #region コンストラクタ
        public fmGuiAnalysis(bool bAuto, clsGuinierAnalysis cGuiAna, clsConfigProcess cConf, clsAnaFrmInfo cFrmInfo, clsDblRange cQR,
            string sDate, string sAppName, string sVersion, string[] arrSaveExt, emAutorgAppIndex emAutorg, bool bDebug)
        {
            InitializeComponent();

            _cGuiAna = cGuiAna;
            _cConfPrc = cConf;
            _sAppName = sAppName;
            _sVersion = sVersion;
            _arrSaveExt = arrSaveExt;
            m_bDebug = bDebug;

            clsAnaGuiResult cRes = _cGuiAna.ResultData;
            int iCount = _cGuiAna.Data.arrData.Count;

            this.Text = "Guinier analysis - " + cFrmInfo.sName;
            lblFile.Text = cRes.FileName + "  (" + sDate + ")";

            // An empty XType falls back to "X", so the axis then reads "X^2".
            string sXType = (cRes.XType.Length > 0) ? cRes.XType : "X";
            ChartArea cArea = chtGui.ChartAreas[0];
            cArea.AxisX.Title = sXType + "^2";
            cArea.AxisY.Title = "Ln(I)";

            // 点番号は 1 始まりで表示
            nudStart.Minimum = 1;
            // Keeps Maximum no lower than Minimum when there are no points.
            nudStart.Maximum = Math.Max(iCount, 1);
            nudLast.Minimum = 1;
            nudLast.Maximum = Math.Max(iCount, 1);

            int iStart = 0;
            // The default range runs from the first point to index MIN_POINT * 3, cut to the last
            // point; e.g. with 5 points and a larger product the range is 0..4, shown as 1..5.
            int iLast = Math.Min(iCount - 1, clsGuinierAnalysis.MIN_POINT * 3);
            // A stored point range replaces the default only when both ends are valid numbers
            // inside 0..count-1.
            if (clsCommonUtil.checkDoubleValueEnable(cRes.cRangePt.Min) && clsCommonUtil.checkDoubleValueEnable(cRes.cRangePt.Max)
                && cRes.cRangePt.Min >= 0 && cRes.cRangePt.Max < iCount)
            {
                iStart = (int)cRes.cRangePt.Min;
                iLast = (int)cRes.cRangePt.Max;
            }
            nudStart.Value = iStart + 1;
            nudLast.Value = iLast + 1;

            // Needs both the auto flag and a valid Rg; an auto run that produced no Rg falls
            // through to a normal fit of the chosen range.
            if (bAuto && clsCommonUtil.checkDoubleValueEnable(cRes.Rg))
            {
                // autorg の結果: 値はそのまま、残差は autorg の直線から
                _cGuiAna.SetResidualError();
                lblAutorg.Text = "[" + emAutorg.ToString() + " " + cRes.AutorgVersion + "]";
            }
            else
            {
                FitRange();
            }
            // From here on, spinner changes refit, and FitRange then also clears the autorg label,
            // since the result is no longer autorg's.
            _bInit = false;

            UpdateView();
        }
        #endregion

        #region イベント
        private void nudRange_ValueChanged(object sender, EventArgs e)
        {
            if (_bInit)
            {
                return;
            }
            FitRange();
            UpdateView();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // 結果がある時だけメイン画面に近似直線を描く
            _cGuiAna.ResultData.LineEnable = clsCommonUtil.checkDoubleValueEnable(_cGuiAna.ResultData.Rg);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnResidual_Click(object sender, EventArgs e)
        {
            clsAnaGuiResult cRes = _cGuiAna.ResultData;
            // An empty residual list means no fit exists, so nothing is asked or written.
            if (cRes.ResidualError.Count == 0)
            {
                clsCommonUtil.showMsg("There is no Guinier fit.", 0);
                return;
            }

            string sExt = _arrSaveExt[0];
            // Offers the data file's folder and a name built from the data file name without
            // extension, "_res" and the first save extension, filtered to that extension.
            string sFile = clsGuiUtil.getSaveFile("dat file(*" + sExt + ")|*" + sExt, sExt.TrimStart('.'), "Output residual error",
                clsCommonUtil.getDirectoryName(cRes.FileName), clsCommonUtil.getFileNameWithoutExtension(cRes.FileName) + "_res" + sExt);
            if (string.IsNullOrEmpty(sFile))
            {
                return;
            }

            clsAnalysisOutput cOut = new clsAnalysisOutput(_cConfPrc, _sAppName, _sVersion, _arrSaveExt, false, false, m_bDebug);
            if (!cOut.OutputGuinierResidualError(sFile, cRes, cRes.FileName))
            {
                clsCommonUtil.showMsg(cOut.ErrMsg, 0);
            }
        }
        #endregion

        #region 処理
        private void FitRange()
        {
            lblMsg.Text = "";
            // Spinner values are 1-based but Fit takes 0-based indices, so display 3..12 becomes
            // points 2..11. The message is cleared first so an earlier error does not linger, and
            // a failed fit leaves its own message in lblMsg.
            if (!_cGuiAna.Fit((int)nudStart.Value - 1, (int)nudLast.Value - 1))
            {
                lblMsg.Text = _cGuiAna.ErrMsg;
            }
            if (!_bInit)
            {
                lblAutorg.Text = "";
            }
        }

        /// <summary>
        /// 結果欄とグラフ (全点、近似範囲の点、近似直線) を更新する
        /// </summary>
        private void UpdateView()
        {
            clsAnaGuiResult cRes = _cGuiAna.ResultData;

            lblRangeQ2.Text = _cGuiAna.GetRangeStr(cRes, emValueMode.RangeQ2) + " (" + _cGuiAna.GetRangeStr(cRes, emValueMode.RangePt) + " pt)";
            lblRangeQ.Text = _cGuiAna.GetRangeStr(cRes, emValueMode.RangeQ);
            lblLimit.Text = _cGuiAna.GetRangeStr(cRes, emValueMode.Limit);
            lblRg.Text = _cGuiAna.GetValStr(cRes, emValueMode.Rg);
            lblI0.Text = _cGuiAna.GetValStr(cRes, emValueMode.I0);
            lblI0PerC.Text = _cGuiAna.GetValStr(cRes, emValueMode.I0PerC);

            // 表示範囲: 近似範囲の終点の X^2 の 3 倍まで
            int iStart = (int)nudStart.Value - 1;
            int iLast = (int)nudLast.Value - 1;
            // Uses the larger of start and last, so a reversed range still sets the view; e.g. an
            // end point with X^2 = 0.0025 gives an axis up to 0.0075.
            double dViewMax = 3 * _cGuiAna.Data.arrData[Math.Max(iStart, iLast)].dFirstSq;
            // A zero or negative end X^2 would give an empty axis, so the largest X^2 of all data
            // is used instead.
            if (dViewMax <= 0)
            {
                dViewMax = _cGuiAna.Data.GetMaxMin(emMaxMinType.Xsq).Max;
            }

            Series cData = new Series("Data");
            Series cRange = new Series("Range");
            Series cLine = new Series("Fit");
            cData.ChartType = SeriesChartType.Point;
            cData.MarkerStyle = MarkerStyle.Circle;
            cData.Color = Color.Gray;
            cRange.ChartType = SeriesChartType.Point;
            cRange.MarkerStyle = MarkerStyle.Circle;
            cRange.Color = Color.RoyalBlue;
            cLine.ChartType = SeriesChartType.Line;
            cLine.BorderWidth = 2;
            cLine.Color = Color.FromArgb(170, 0, 51);

            double dMinY = double.NaN;
            double dMaxY = double.NaN;
            for (int i = 0; i < _cGuiAna.Data.arrData.Count; i++)
            {
                stAnalysisData st = _cGuiAna.Data.arrData[i];
                if (st.dFirstSq > dViewMax || !clsCommonUtil.checkDoubleValueEnable(st.dLnI))
                {
                    continue;
                }
                // Range membership uses the min and max of the two indices, so it works whichever
                // spinner is larger.
                if (i >= Math.Min(iStart, iLast) && i <= Math.Max(iStart, iLast))
                {
                    cRange.Points.AddXY(st.dFirstSq, st.dLnI);
                }
                else
                {
                    cData.Points.AddXY(st.dFirstSq, st.dLnI);
                }
                // The first valid point seeds min and max, because a NaN start would otherwise
                // stay NaN through Math.Min and Math.Max.
                dMinY = clsCommonUtil.checkDoubleValueEnable(dMinY) ? Math.Min(dMinY, st.dLnI) : st.dLnI;
                dMaxY = clsCommonUtil.checkDoubleValueEnable(dMaxY) ? Math.Max(dMaxY, st.dLnI) : st.dLnI;
            }
            // The line spans only the fitted X^2 range and is computed from the stored slope and
            // intercept.
            if (clsCommonUtil.checkDoubleValueEnable(cRes.LineSlope) && clsCommonUtil.checkDoubleValueEnable(cRes.LineIntercept))
            {
                cLine.Points.AddXY(cRes.cRangeXsq.Min, cRes.LineSlope * cRes.cRangeXsq.Min + cRes.LineIntercept);
                cLine.Points.AddXY(cRes.cRangeXsq.Max, cRes.LineSlope * cRes.cRangeXsq.Max + cRes.LineIntercept);
            }

            chtGui.Series.Clear();
            chtGui.Series.Add(cData);
            chtGui.Series.Add(cRange);
            chtGui.Series.Add(cLine);

            ChartArea cArea = chtGui.ChartAreas[0];
            cArea.AxisX.Minimum = 0;
            cArea.AxisX.Maximum = dViewMax;
            if (clsCommonUtil.checkDoubleValueEnable(dMinY))
            {
                double dMargin = Math.Max((dMaxY - dMinY) * 0.05, 0.01);
                cArea.AxisY.Minimum = dMinY - dMargin;
                cArea.AxisY.Maximum = dMaxY + dMargin;
            }
            chtGui.Invalidate();
        }
        #endregion
    }
}
