using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        #region ### エリア情報取得 ###
        private void SetChartPointPickLabel()
        {
            double dMax = 0.0;
            double dMin = 0.0;
            double dMaxTemp = 0.0;
            double dMinTemp = 0.0;
            double dInterval = double.NaN;
            double dOffset = 0.0;
            double dDecimalPlases = 0.0;
            bool bLoop = true;
            int iTmp1 = 0, iTmp2 = 0;

            int[] iArrayNo = new int[] { 1, 2, 5 };
            int idx = 0;
            int i = 0;
            double dIntervalTemp = 0.0;
            double dLength = (chtPointPick.ChartAreas[0].AxisX.Maximum) - (chtPointPick.ChartAreas[0].AxisX.Minimum);
            bLoop = true;
            while (bLoop)
            {
                // Candidates go 1, 2, 5, 10, 20, 50 and upward, so the X interval is never below
                // 1. The first one that gives at most NUM_CHT_MAIN_STEP steps is taken. For a
                // length of 37 the steps run 37, 18.5, 7.4, 3.7 and so on. A NaN length fails the
                // comparison and gives interval 1 at once.
                dIntervalTemp = iArrayNo[idx] * Math.Pow(10, i);
                dIntervalTemp = clsCommonUtil.correctErrorValue(dIntervalTemp);
                if ((dLength / dIntervalTemp) > NUM_CHT_MAIN_STEP)
                {
                    idx++;
                    if (idx >= iArrayNo.Length)
                    {
                        idx = 0;
                        i++;
                    }
                }
                else
                {
                    dInterval = dIntervalTemp;
                    bLoop = false;
                }
            }
            chtPointPick.ChartAreas[0].AxisX.Interval = dInterval;

            if (dInterval == 2.0)
            {
                // For interval 2 the offset moves the first tick back to an even value. A minimum
                // of 7 gives 7 % 2 = 1 and offset -1, so ticks fall on 6, 8, 10 and so on. A
                // negative minimum gives a negative remainder, which matches neither branch, so
                // the offset keeps its earlier value.
                double dTmp = Math.Round(chtPointPick.ChartAreas[0].AxisX.Minimum % 2, 0, MidpointRounding.AwayFromZero);
                if (dTmp > 0.0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = -dTmp;
                }
                else if (dTmp == 0.0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = 0.0;
                }
            }
            else if (dInterval >= 5.0)
            {
                // Every interval of 5 or more is aligned to a multiple of 5 only. A minimum of 13
                // gives 13 % 5 = 3 and offset -3, so counting starts at 10. Interval 1 never
                // reaches either branch, so its offset is left untouched.
                double dTmp = Math.Round(chtPointPick.ChartAreas[0].AxisX.Minimum % 5, 0, MidpointRounding.AwayFromZero);
                if (dTmp > 0.0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = -dTmp;
                }
                else if (dTmp == 0.0)
                {
                    chtPointPick.ChartAreas[0].AxisX.IntervalOffset = 0.0;
                }
            }

            double dRange;
            double dIntervalQI = double.NaN;

            m_cPointData.GetMaxMinValue(false, m_stShowMainRange.Min, m_stShowMainRange.Max, out dMaxTemp, out dMinTemp);
            dRange = dMaxTemp - dMinTemp;
            // Intensity rounds its limits ten times finer than transmittance, because only here is
            // the factor multiplied by 10. With a factor of 100, a minimum of 0.1234 floors to
            // 0.12 and a maximum of 0.5678 ceils to 0.57.
            dDecimalPlases = GetDecimalPlases(dRange)*10;
            dMin = Math.Floor(dMinTemp * dDecimalPlases) / dDecimalPlases;
            dMax = Math.Ceiling(dMaxTemp * dDecimalPlases) / dDecimalPlases;
            dIntervalQI = clsCommonUtil.getIntervalMaxMin(dMax, dMin);

            dIntervalTemp = dIntervalQI;
            idx = 0;
            i = 0;
            bLoop = true;
            while (bLoop)
            {
                // The value from getIntervalMaxMin is the smallest candidate, and it is only ever
                // scaled up by 1, 2, 5 times a power of ten. When max equals min the step count is
                // 0 and the base is kept.
                dIntervalTemp = dIntervalQI * iArrayNo[idx] * Math.Pow(10, i);
                dIntervalTemp = clsCommonUtil.correctErrorValue(dIntervalTemp);
                if ((clsCommonUtil.correctErrorValue((dMax - dMin) / dIntervalTemp)) > NUM_CHT_MAIN_STEP / 2) //Y軸は目盛りの数を少なくする。(X軸の半分)
                {
                    idx++;
                    if (idx >= iArrayNo.Length)
                    {
                        idx = 0;
                        i++;
                    }
                }
                else
                {
                    dIntervalQI = dIntervalTemp;
                    bLoop = false;
                }
            }
            chtPointPick.ChartAreas[0].AxisY.Interval = dIntervalQI;

            // This sets the headroom above the data: two intervals, or one when fewer than 3
            // intervals span the data. With min 0, max 4 and interval 1 the span is 4 steps, so
            // the axis maximum becomes 6.
            iTmp1 = 2;
            if (((dMax - dMin) / dIntervalQI) < 3)
                iTmp1 = 1;

            // A NaN or inverted pair matches neither branch. The limits then stay at the NaN set
            // in DrawPointPick, which leaves the chart to scale itself.
            if (dMaxTemp == dMinTemp)
            {
                // With every value zero the rounded limits would coincide, so a fixed 0 to 1 axis
                // is used.
                if (dMaxTemp == 0)
                {
                    chtPointPick.ChartAreas[0].AxisY.Minimum = 0.0;
                    chtPointPick.ChartAreas[0].AxisY.Maximum = 1;
                    chtPointPick.ChartAreas[0].AxisY.Interval = 1;
                }
                else
                {
                    if (dMax == dMin)
                    {
                        dIntervalQI = 1 / dDecimalPlases;
                        dMax = clsCommonUtil.correctErrorValue(dMin + dIntervalQI);
                        chtPointPick.ChartAreas[0].AxisY.Interval = dIntervalQI;
                    }
                    chtPointPick.ChartAreas[0].AxisY.Minimum = dMin;
                    chtPointPick.ChartAreas[0].AxisY.Maximum = dMax;
                }
            }
            else if (dMaxTemp > dMinTemp)
            {
                chtPointPick.ChartAreas[0].AxisY.Minimum = dMin;
                chtPointPick.ChartAreas[0].AxisY.Maximum = dMax + dIntervalQI * iTmp1;
            }
            // The X axis is drawn at the bottom edge even when the minimum is not zero.
            chtPointPick.ChartAreas[0].AxisY.Crossing = chtPointPick.ChartAreas[0].AxisY.Minimum;

            dOffset = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY.Interval, chtPointPick.ChartAreas[0].AxisY.Minimum);
            chtPointPick.ChartAreas[0].AxisY.IntervalOffset = -dOffset;

            // AxisY比率が大きい場合、グラフ設定。
            chtPointPick.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            // A minor grid at one fifth of the interval is turned on when fewer than two whole
            // intervals fit. With interval 1 and a span of 1.5, (int)1.5 = 1, so minor lines fall
            // every 0.2.
            if (((int)((chtPointPick.ChartAreas[0].AxisY.Maximum - chtPointPick.ChartAreas[0].AxisY.Minimum) / dIntervalQI)) < 2)
            {
                chtPointPick.ChartAreas[0].AxisY.MinorGrid.Enabled = true;
                chtPointPick.ChartAreas[0].AxisY.MinorGrid.Interval = chtPointPick.ChartAreas[0].AxisY.Interval / 5;

                dOffset = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY.MinorGrid.Interval, chtPointPick.ChartAreas[0].AxisY.Minimum);
                chtPointPick.ChartAreas[0].AxisY.MinorGrid.IntervalOffset = -dOffset;
            }

            // This must come after the limits and interval are set, because the labels are built
            // from them.
            SetPointPickLabelY(false);

            // Transmittance
            if (m_bTransmittanceEnable)
            {
                m_cPointData.GetMaxMinTransmittance(m_stShowMainRange.Min, m_stShowMainRange.Max, out dMaxTemp, out dMinTemp);
                dRange = dMaxTemp - dMinTemp;
                dDecimalPlases = GetDecimalPlases(dRange);
                dMin = Math.Floor(dMinTemp * dDecimalPlases) / dDecimalPlases;
                dMax = Math.Ceiling(dMaxTemp * dDecimalPlases) / dDecimalPlases;
                dIntervalQI = clsCommonUtil.getIntervalMaxMin(dMax, dMin);

                dIntervalTemp = dIntervalQI;
                idx = 0;
                i = 0;
                bLoop = true;
                while (bLoop)
                {
                    dIntervalTemp = dIntervalQI * iArrayNo[idx] * Math.Pow(10, i);
                    dIntervalTemp = clsCommonUtil.correctErrorValue(dIntervalTemp);
                    if ((dMax - dMin) / dIntervalTemp > NUM_CHT_MAIN_STEP / 2) //Y軸は目盛りの数を少なくする。(X軸の半分)
                    {
                        idx++;
                        if (idx >= iArrayNo.Length)
                        {
                            idx = 0;
                            i++;
                        }
                    }
                    else
                    {
                        dIntervalQI = dIntervalTemp;
                        bLoop = false;
                    }
                }

                iTmp2 = 2;
                if (((dMax - dMin) / dIntervalQI) < 3)
                    iTmp2 = 1;

                chtPointPick.ChartAreas[0].AxisY2.Interval = dIntervalQI;
                chtPointPick.ChartAreas[0].AxisY2.Minimum = dMin;
                // Unlike AxisY, there is no separate branch for flat data here. The headroom is
                // always added above dMax.
                chtPointPick.ChartAreas[0].AxisY2.Maximum = dMax + dIntervalQI * iTmp2;
                chtPointPick.ChartAreas[0].AxisY2.Crossing = chtPointPick.ChartAreas[0].AxisY2.Minimum;

                dOffset = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY2.Interval, chtPointPick.ChartAreas[0].AxisY2.Minimum);
                chtPointPick.ChartAreas[0].AxisY2.IntervalOffset = -dOffset;

                // AxisY比率が大きい場合、グラフ設定。
                chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Enabled = false;
                if (((int)((chtPointPick.ChartAreas[0].AxisY2.Maximum - chtPointPick.ChartAreas[0].AxisY2.Minimum) / dIntervalQI)) < 2)
                {
                    chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Enabled = true;
                    chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Interval = chtPointPick.ChartAreas[0].AxisY2.Interval / 5;

                    dOffset = clsCommonUtil.getOffsetValue(chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Interval, chtPointPick.ChartAreas[0].AxisY2.Minimum);
                    chtPointPick.ChartAreas[0].AxisY2.MinorGrid.IntervalOffset = -dOffset;
                }

                SetPointPickLabelY(true);
            }
        }
        #endregion

        #region ### Form共通 ###
        public void LockControl(bool bLock)
        {
            pnlGraphSwitch.Enabled = !bLock;
            btnSetCondition.Enabled = !bLock;
            ntbPoint.Enabled = !bLock;
            nudPlotMax.Enabled = !bLock;
            rdbDisplayAll.Enabled = !bLock;
            rdbDisplayRange.Enabled = !bLock;

            bool bRangeEnable = false;
            // The range panel is usable only while unlocked and with the range option checked.
            if (rdbDisplayRange.Checked & !bLock)
            {
                bRangeEnable = true;
            }
            pnlDisplayRange.Enabled = bRangeEnable;

            // In monitor mode these two buttons are never changed here, so unlocking does not
            // enable them.
            if (!m_bMonitor)
            {
                btnOutput.Enabled = !bLock;
                btnListClear.Enabled = !bLock;
            }
            dgvFileList.Enabled = !bLock;
            chtPointPick.Enabled = !bLock;

            // Refresh repaints at once, so the locked state shows before the drawing work that
            // follows.
            this.Refresh();
        }
        #endregion

        #region ### PointPick 関連 ###
        /// <summary>
        /// Y軸ラベル作成。
        /// </summary>
        /// <param name="bY2">Y2軸フラグ。</param>
        private void SetPointPickLabelY(bool bY2)
        {
            double dMin = 0.0;
            double dMax = 0.0;
            double dInterval = 0.0;
            string strTextQI = "";
            if (bY2)
            {
                chtPointPick.ChartAreas[0].AxisY2.CustomLabels.Clear();
                dMin = chtPointPick.ChartAreas[0].AxisY2.Minimum;
                dMax = chtPointPick.ChartAreas[0].AxisY2.Maximum;
                dInterval = chtPointPick.ChartAreas[0].AxisY2.Interval;
                strTextQI = "Transmittance";
            }
            else
            {
                chtPointPick.ChartAreas[0].AxisY.CustomLabels.Clear();
                dMin = chtPointPick.ChartAreas[0].AxisY.Minimum;
                dMax = chtPointPick.ChartAreas[0].AxisY.Maximum;
                dInterval = chtPointPick.ChartAreas[0].AxisY.Interval;
                strTextQI = "I";
            }
            int iMin = 0;
            if (clsCommonUtil.checkDoubleValueEnable(dMin) && clsCommonUtil.checkDoubleValueEnable(dInterval))
            {
                // The int cast truncates toward zero. If a check fails, that bound stays 0. With
                // min 0, max 6 and interval 2, labels 0, 2, 4 and 6 are made.
                iMin = (int)(dMin / dInterval);
            }
            int iMax = 0;
            if (clsCommonUtil.checkDoubleValueEnable(dMax) && clsCommonUtil.checkDoubleValueEnable(dInterval))
            {
                iMax = (int)(dMax / dInterval);
            }
            // The number of decimals in the labels follows the interval, not the data values.
            string myDataFormat = clsCommonUtil.getFormatToString((int)Math.Abs(clsCommonUtil.getDecimalPlaceToValue(dInterval)));
            for (int i = 0; i <= (iMax - iMin); i++)
            {
                double dValue = (i + iMin) * dInterval;
                dValue = clsCommonUtil.correctErrorValue(dValue);
                string strText = dValue.ToString(myDataFormat);
                CustomLabel clTmp = new CustomLabel();
                clTmp.Text = strText;
                // Each label covers half an interval on either side of its value, so it sits
                // centred on the tick.
                clTmp.FromPosition = dValue - dInterval / 2;
                clTmp.ToPosition = dValue + dInterval / 2;
                clTmp.RowIndex = 0;
                clTmp.LabelMark = LabelMarkStyle.None;
                if (bY2)
                {
                    chtPointPick.ChartAreas[0].AxisY2.CustomLabels.Add(clTmp);
                    // The title is set only inside the loop. When iMax < iMin, no labels and no
                    // title are written.
                    chtPointPick.ChartAreas[0].AxisY2.Title = strTextQI;
                }
                else
                {
                    chtPointPick.ChartAreas[0].AxisY.CustomLabels.Add(clTmp);
                    chtPointPick.ChartAreas[0].AxisY.Title = strTextQI;
                }
            }
        }
        #endregion

        /// <summary>
        /// GetRamdomInt。
        /// </summary>
        /// <param name="iRange">幅。</param>
        /// <returns></returns>
        private int GetRamdomInt(int iRange = 0)
        {
            int iMax = 0;
            if (iRange == 0)
            {
                iMax = NUM_CHT_MAIN_STEP;
            }
            else
            {
                iMax = iRange;
            }

            // A new Random is made on each call. The sum of iMax draws, each in [0, iMax), is
            // reduced mod iMax, so the result lies in [0, iMax). An iRange of 0 uses
            // NUM_CHT_MAIN_STEP.
            Random cRamdom = new Random();
            int iBase = 0;
            for (int i = 0; i < iMax; i++)
            {
                int iTmp = (int)(Math.Abs(cRamdom.Next() % iMax));
                iBase += iTmp;
            }
            return (int)(Math.Abs(iBase % iMax));
        }

        private void GetThinningOutParam(int iLineCount, int iShowPlot, out int retX, out int retZ)
        {
            retX = 1;
            retZ = 1;
        }

        #region ### グラフ描画 ###
        private void DrawPointPick()
        {
            Stopwatch cSw = new Stopwatch();
            cSw.Start();
            clsGuiUtil.BeginUpdate(this.chtPointPick);

            // 統合
            chtPointPick.Series.Clear();
            chtPointPick.Legends.Clear();
            // NaN puts the Y axis back to automatic, so limits from the last draw do not carry
            // over.
            chtPointPick.ChartAreas[0].AxisY.Maximum = double.NaN;
            chtPointPick.ChartAreas[0].AxisY.Minimum = double.NaN;
            chtPointPick.ChartAreas[0].AxisY.Interval = double.NaN;

            // Both ends set to -1 means no range was chosen. Max below Min, or no point data, also
            // skips drawing, and the chart is left cleared.
            bool bDraw = true;
            if (_cThread.PlotDatas == null)
                bDraw = false;
            else if (m_stShowMainRange.Min == -1 && m_stShowMainRange.Max == -1)
                bDraw = false;
            else if (m_stShowMainRange.Max - m_stShowMainRange.Min < 0)
                bDraw = false;
            else if (m_cPointData.arrData == null || m_cPointData.arrData.Length == 0)
                bDraw = false;
            else if (m_cPointData.arrData[0].Data == null)
                bDraw = false;

            if (bDraw)
            {
                try
                {
                    if ((m_emGraphSwitch & emGraphSwitch.PointPick) > 0)
                    {
                        var series = GetSeriesPointPickData(m_cPointData);
                        series.IsVisibleInLegend = true;
                        chtPointPick.Series.Add(series);
                    }

                    if ((m_emGraphSwitch & emGraphSwitch.Transmittance) > 0)
                    {
                        var series = GetSeriesTransmittance(m_cPointData);
                        series.IsVisibleInLegend = true;
                        chtPointPick.Series.Add(series);
                    }

                    // The X limits must be set before SetChartPointPickLabel, which sizes the X
                    // interval from their difference.
                    chtPointPick.ChartAreas[0].AxisX.Maximum = _cThread.PlotDatas[m_stShowMainRange.Max].Id;
                    chtPointPick.ChartAreas[0].AxisX.Minimum = _cThread.PlotDatas[m_stShowMainRange.Min].Id;
                    chtPointPick.ChartAreas[0].AxisX.Title = "Frame number";
                    SetChartPointPickLabel();
                    GetPlotExAreaSize();
                    for (int i = 0; i < chtPointPick.Series.Count; i++)
                    {
                        // One docked legend is made per series and named after it.
                        Legend newLegend = new Legend(chtPointPick.Series[i].Name);
                        newLegend.Position.Auto = true;
                        newLegend.DockedToChartArea = chtPointPick.ChartAreas[0].Name;
                        newLegend.TableStyle = LegendTableStyle.Wide;
                        chtPointPick.Legends.Add(newLegend);
                    }
                }
                catch (Exception e)
                {
                    // The exception is caught here, so EndUpdate below still runs.
                    clsImgAggrPrj.clsCommonUtil.showMsg(e.Message, 0);
                }
            }

            clsGuiUtil.EndUpdate(this.chtPointPick);
            cSw.Stop();
            string strLog = string.Format("DrawPointPick: {0:0.### s}", cSw.ElapsedMilliseconds / 1000.0);
            cSw = null;
        }

        private bool GetDataMaxMinValue(int iStartIndex, int iLastIndex, clsDblRange cRangeX, ref clsDblRange retRangeY)
        {
            bool bRet = false;
            retRangeY = new clsDblRange(double.NaN, double.NaN);
            if (_cThread.PlotDatas.Length == 0)
            {
                return bRet;
            }
            // The sentinels survive only when no file gives a usable value. The function then
            // returns false, and retRangeY stays NaN from the reset above.
            double dMaxYTemp = double.MinValue;
            double dMinYTemp = double.MaxValue;
            // iLastIndex is exclusive and is clamped to the number of files.
            if (iLastIndex > _cThread.PlotDatas.Length)
            {
                iLastIndex = _cThread.PlotDatas.Length;
            }
            for (int i = iStartIndex; i < iLastIndex; i++)
            {
                double dTmp1, dTmp2;
                double dTmp1Abs, dTmp2Abs;
                _cThread.PlotDatas[i].GetMaxMinValue(m_bLogY, false, cRangeX, out dTmp1, out dTmp2);
                _cThread.PlotDatas[i].GetMaxMinValue(false, false, cRangeX, out dTmp1Abs, out dTmp2Abs);
                if (clsCommonUtil.checkDoubleValueEnable(dTmp1))
                {
                    if (dMaxYTemp < dTmp1)
                    {
                        dMaxYTemp = dTmp1;
                    }
                }
                if (clsCommonUtil.checkDoubleValueEnable(dTmp2))
                {
                    if (dMinYTemp > dTmp2)
                    {
                        dMinYTemp = dTmp2;
                    }
                }
            }

            if (clsCommonUtil.checkDoubleValueEnable(dMaxYTemp)
                && clsCommonUtil.checkDoubleValueEnable(dMinYTemp)
                && dMaxYTemp != double.MinValue && dMinYTemp != double.MaxValue)
            {
                //! グラフ色判断用の最大/最小
                if (!m_bLogY)
                {
                    // On a linear axis the lower bound is forced to zero for both the colour range
                    // and the returned range.
                    dMinYTemp = 0.0;
                    m_cMainColorRange = new clsDblRange(dMinYTemp, dMaxYTemp);
                }
                else
                {
                    // Log values are exponents, so the colour range is turned back into linear
                    // values, while the returned range stays in log units.
                    m_cMainColorRange = new clsDblRange(Math.Pow(10, dMinYTemp), Math.Pow(10, dMaxYTemp));
                }

                retRangeY = new clsDblRange(dMinYTemp, dMaxYTemp);
                bRet = true;
            }

            return bRet;
        }
        #endregion

        #region ### 選択点情報表示関連 ###
        private void SelectPoint(int idx, bool bSelectOn, out string retErr)
        {
            retErr = "";

            // With no data the old highlight is not cleared.
            if (m_cPointData.arrData.Length == 0)
            {
                return;
            }

            int index = -1;

            // 表示選択点の削除。
            index = chtPointPick.Series.IndexOf("ActivePointPick");
            if (index >= 0)
                chtPointPick.Series.RemoveAt(index);
            index = chtPointPick.Legends.IndexOf("ActivePointPick");
            if (index >= 0)
                chtPointPick.Legends.RemoveAt(index);
            // 表示選択点の削除。
            index = chtPointPick.Series.IndexOf("ActiveTransmittance");
            if (index >= 0)
                chtPointPick.Series.RemoveAt(index);
            index = chtPointPick.Legends.IndexOf("ActiveTransmittance");
            if (index >= 0)
                chtPointPick.Legends.RemoveAt(index);

            int iX = -1;
            double dCol1 = 0.0;
            double dCol2 = 0.0;
            double dTransmittance = 0.0;
            try
            {
                if (bSelectOn && idx >= 0)
                {
                    GetPlotPointData(idx, out iX, out dCol1, out dCol2, out dTransmittance);
                    // Intensity
                    if ((m_emGraphSwitch & emGraphSwitch.PointPick) > 0)
                    {
                        Series seriesPointPickActive = new Series();

                        seriesPointPickActive.YAxisType = AxisType.Primary;
                        seriesPointPickActive.Name = "ActivePointPick";
                        seriesPointPickActive.Legend = "";
                        seriesPointPickActive.IsVisibleInLegend = false;
                        seriesPointPickActive.Color = Color.Lime;
                        // This is a one-point series; the circle marker is what makes the pick
                        // visible.
                        seriesPointPickActive.Points.AddXY(iX, dCol2);

                        seriesPointPickActive.ChartType = SeriesChartType.Line;
                        seriesPointPickActive.MarkerStyle = MarkerStyle.Circle;
                        seriesPointPickActive.MarkerSize = 8;

                        chtPointPick.Series.Add(seriesPointPickActive);
                    }

                    // Transmittance
                    if ((m_emGraphSwitch & emGraphSwitch.Transmittance) > 0 && dTransmittance > 0)
                    {
                        Series seriesTransmittanceActive = new Series();

                        seriesTransmittanceActive.YAxisType = AxisType.Secondary;
                        seriesTransmittanceActive.Name = "ActiveTransmittance";
                        seriesTransmittanceActive.Legend = "";
                        seriesTransmittanceActive.IsVisibleInLegend = false;
                        seriesTransmittanceActive.Color = Color.Magenta;
                        seriesTransmittanceActive.Points.AddXY(iX, dTransmittance);

                        seriesTransmittanceActive.ChartType = SeriesChartType.Line;
                        seriesTransmittanceActive.MarkerStyle = MarkerStyle.Circle;
                        seriesTransmittanceActive.MarkerSize = 8;

                        chtPointPick.Series.Add(seriesTransmittanceActive);
                    }


                }
            }
            catch (Exception e)
            {
                // Errors are passed back through retErr rather than shown here.
                retErr = e.Message;
            }
        }

        private void GetPlotPointData(int idx, out int retId, out double retCol1, out double retCol2, out double retTransmittance)
        {
            retId = -1;
            retCol1 = 0.0;
            retCol2 = 0.0;
            retTransmittance = 0.0;
            
            int plotIdx = 0;
            // idx is a position among entries with PlotFlg set, not an index into arrData. With
            // flags false, true, true, idx 1 maps to arrData[2]. When nothing matches, the outputs
            // are Id -1 and zeros.
            for (int i = 0; i < m_cPointData.arrData.Length; i++)
            {
                if (m_cPointData.arrData[i].PlotFlg)
                {
                    if (idx == plotIdx)
                    {
                        retId = m_cPointData.arrData[i].Id;
                        retCol1 = m_cPointData.arrData[i].Data.Col1;
                        retCol2 = m_cPointData.arrData[i].Data.Col2;
                        retTransmittance = m_cPointData.arrData[i].Transmittance;
                        break;
                    }
                    plotIdx++;
                }
            }
        }
        #endregion

        #region ### ファイル --> データ変換 ###
        private void SetFileList(string[] arrFileList)
        {
            List<string> lstSortedItems = new List<string>();
            string strErr = "";
            // If sorting fails, the files already loaded are kept.
            if (!clsCommonUtil.sortList(arrFileList, ref lstSortedItems, ref strErr))
            {
                clsCommonUtil.showMsg(strErr, (int)clsImgAggrPrj.emMsgIcon.Err);
                return;
            }

            // Old files are cleared before the new list is passed in, so the list is replaced, not
            // appended to.
            _cThread.ClearFiles();
            _cThread.ReceiveData(lstSortedItems.ToArray());
            _cThread.BeginPrc_PreparePlot();
        }

        public void PostProcessEntryFile()
        {
            pnlAction_SetVisible(true, "Drawing ...");
            LockControl(true);
            // The handler is detached while the grid is refilled, so rebuilding rows does not run
            // selection handling. It is attached again once the data is set.
            dgvFileList.RowEnter -= dgvFileList_RowEnter;

            m_bSelectPlotOn = false;
            m_iSelectBefIndex = -1;

            // The output type is taken from the first file only while it is still Nothing. After
            // that it keeps its value across later loads.
            if (m_emOutputType.Equals(emOutputType.Nothing) && _cThread.PlotDatas.Length > 0)
            {
                m_emOutputType = _cThread.PlotDatas[0].OutputType;
            }

            // SetData draws from the show range and the point data, so it runs after these two.
            SetShowRange();
            SetPointData();
            SetData();

            dgvFileList.RowEnter += dgvFileList_RowEnter;
            LockControl(false);
            pnlAction_SetVisible(false, "");
            // A failed result with an empty message leaves the status text as it was.
            if (_cThread.Result.Equals(emResultState.Success))
            {
                SetStatuslbl("");
                tsDebug_SetText("");
            }
            else if (_cThread.ErrMsg.Length > 0)
            {
                tsStatus_SetText(_cThread.ErrMsg);
            }

            VisibleProgress(false);

            string strMsg = "";
            strMsg = string.Format("FileEntry --> PT={0}, File={1}\r\n", m_dPoint, _cThread.PlotDatas.Length);
            txtLog_SetLog(strMsg);

        }

        /// <summary>
        /// PlotData --> WinForm向けのデータ変換処理。
        /// </summary>
        /// <returns></returns>
        private bool SetData()
        {
            bool bRet = false;

            // 基本データチェック。
            if (_cThread.PlotDatas.Length == 0)
            {
                return bRet;
            }
            // Nothing on screen is touched when there are no files or the first file has no data.
            if (_cThread.PlotDatas[0].arrData.Length == 0)
            {
                return bRet;
            }

            string strMsg = "Plot draw ...";
            SetStatuslbl(strMsg);

            dgvFileList_SetAll();

            DrawPointPick();
            // -1 resets the detail labels to their defaults.
            SetDetailInfo(-1);
            SetMainInfo();

            SetStatuslbl("");
            SetPickInfo(m_emOutputType, m_dPoint);

            bRet = true;

            return bRet;
        }

        private void SelectIndexControl(int iIndex)
        {
            // A negative index leaves the current details and highlight as they are.
            if (iIndex >= 0)
            {
                SetDetailInfo(iIndex);

                string strErr = "";
                SelectPoint(iIndex, m_bSelectPlotOn, out strErr);
            }
        }

        /// <summary>
        /// 観点情報表示。
        /// </summary>
        /// <param name="iIndex"></param>
        private void SetDetailInfo(int iIndex)
        {
            bool bInit = true;
            double dValue_Col1 = 0.0;
            double dValue_Col2 = 0.0;
            double dTransmittance = 0.0;
            string strFile = DEF_STR;
            string strId = DEF_STR;

            clsGuiUtil.BeginUpdate(grpDetail);

            if (iIndex >= 0)
            {
                // 各項目取得。
                dValue_Col1 = m_cPointData.arrData[iIndex].Data.Col1;
                dValue_Col2 = m_cPointData.arrData[iIndex].Data.Col2;
                dTransmittance = m_cPointData.arrData[iIndex].Transmittance;
                strFile = m_cPointData.arrData[iIndex].FileName;
                // Id 7 is shown as "0007:".
                strId = string.Format("{0:0000}:", m_cPointData.arrData[iIndex].Id);
                bInit = false;
            }

            lblQI_SetText(dValue_Col1, true, bInit);
            lblQI_SetText(dValue_Col2, false, bInit);
            lblTransmittance_SetText(dTransmittance, bInit);
            lblFile.Text = strFile;
            lblFileId.Text = strId;

            clsGuiUtil.EndUpdate(grpDetail);
        }

        /// <summary>
        /// Pickデータ表示。
        /// </summary>
        /// <param name="emOutput">出力種別。</param>
        /// <param name="dPointPick">Pick位置。</param>
        /// <param name="bDef">既定値フラグ。</param>
        private void SetPickInfo(clsImgAggrPrj.emOutputType emOutput, double dPointPick, bool bDef = false)
        {
            string strOutput = DEF_STR;
            // emOutput only decides whether a name is shown. The name itself, and lblH_Q, come
            // from m_emOutputType.
            if (!emOutput.Equals(clsImgAggrPrj.emOutputType.Nothing))
            {
                strOutput = GetOutputTypeString(m_emOutputType);
            }
            lblOutputType.Text = strOutput;

            lblH_Q_SetText(m_emOutputType, false);
        }
        #endregion
    }
}
