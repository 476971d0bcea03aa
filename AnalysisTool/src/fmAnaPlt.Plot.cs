/*
 * Plots the loaded data sets on chtMain in one of four modes (Log, Kratky, Guinier, N_Kratky).
 * Point coordinates come from each data set's show data. N_Kratky also uses the Guinier result
 * (Rg, I0) at the same list index. UpdatePlot pauses chart drawing, runs DrawPlot, then
 * SetScaleArea. DrawPlot rebuilds the series and records the full data range in
 * PLT_ALL_VAL_MIN/MAX. SetScaleArea applies the PLT_SHOW_VAL_MIN/MAX range to the axes, derives
 * grid steps and custom labels, and toggles the N_Kratky reference lines. Helper series are found
 * and removed again by name: Guinier fit lines by a "_GuiLine" suffix, reference lines by two
 * fixed names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// 描画（ Plot ）
    /// </summary>
    public partial class fmAnaPlt : Form
    {
        /// <summary>
        /// マウスカーソル位置の軸座標値を取得取得
        /// </summary>
        /// <param name="x">マウス座標：X</param>
        /// <param name="y">マウス座標：Y</param>
        /// <returns>変換後座標値</returns>
        private PointF GetMainPixelPositionToValue(int x, int y)
        {
            // Both axes convert the mouse pixel to a value in axis units; the float cast below
            // keeps only about seven significant digits.
            double valX = chtMain.ChartAreas[0].AxisX.PixelPositionToValue(x);
            double valY = chtMain.ChartAreas[0].AxisY.PixelPositionToValue(y);

            return new PointF((float)valX, (float)valY);
        }

       
        #region Plot描画
        /// <summary>
        /// プロット値最小最大値取得
        /// </summary>
        /// <param name="emCls">解析手法</param>
        /// <param name="retMinX">プロット値最小値（X）</param>
        /// <param name="retMaxX">プロット値最大値（X）</param>
        /// <param name="retMinY">プロット値最小値（Y）</param>
        /// <param name="retMaxY">プロット値最大値（Y）</param>
        private void GetDataMinMax(emAnaPltMode emCls, ref double retMinX, ref double retMaxX, ref double retMinY, ref double retMaxY)
        {
            // NaN means no value yet; with an empty analysis list all four outputs stay NaN.
            double tempMinX = double.NaN;
            double tempMaxX = double.NaN;
            double tempMinY = double.NaN;
            double tempMaxY = double.NaN;

            for (int index = 0; index < m_arrAnalysisList.Count; index++)
            {
                double tempXmin = double.NaN;
                double tempXmax = double.NaN;
                double tempYmin = double.NaN;
                double tempYmax = double.NaN;

                // Every mode starts from the plain X range; Guinier replaces it with the squared X
                // range and N_Kratky rescales it by Rg below.
                clsDblRange rngTemp = m_arrAnalysisList[index].cShowData.GetMaxMin(emMaxMinType.X);
                tempXmin = rngTemp.Min;
                tempXmax = rngTemp.Max;
                // Any mode not listed here leaves the Y range of this data set at NaN, so it adds
                // nothing to the Y bounds.
                switch (emCls)
                {
                    case emAnaPltMode.Log:
                        clsDblRange rngTemp1 = m_arrAnalysisList[index].cShowData.GetMaxMin(emMaxMinType.LogI);
                        tempYmin = rngTemp1.Min;
                        tempYmax = rngTemp1.Max;
                        break;
                    case emAnaPltMode.Kratky:
                        clsDblRange rngTemp3 = m_arrAnalysisList[index].cShowData.GetMaxMin(emMaxMinType.IQ2);
                        tempYmin = rngTemp3.Min;
                        tempYmax = rngTemp3.Max;
                        break;
                    case emAnaPltMode.Guinier:
                        clsDblRange tempRng = m_arrAnalysisList[index].cShowData.GetMaxMin(emMaxMinType.Xsq);
                        tempXmin = tempRng.Min;
                        tempXmax = tempRng.Max;
                        clsDblRange tempRngYval = m_arrAnalysisList[index].cShowData.GetMaxMin(emMaxMinType.LnI);
                        tempYmin = tempRngYval.Min;
                        tempYmax = tempRngYval.Max;
                        break;
                    case emAnaPltMode.N_Kratky:
                        // N_Kratky X is q*Rg, so the X range is scaled by the Rg at the same index
                        // of m_arrAnaGuiResult, which runs parallel to m_arrAnalysisList; min and
                        // max keep their order for a positive Rg.
                        tempXmin *= m_arrAnaGuiResult[index].Rg;
                        tempXmax *= m_arrAnaGuiResult[index].Rg;
                        clsDblRange rtemp2 = m_arrAnalysisList[index].cShowData.GetMaxMin(emMaxMinType.IQ2);
                        // Y is I*q^2 scaled by Rg^2/I0, the same transform GetSeriesData applies
                        // per point; e.g. an IQ2 range 0.01..0.05 with Rg 20 and I0 100 becomes
                        // 0.04..0.2.
                        tempYmin = rtemp2.Min * Math.Pow(m_arrAnaGuiResult[index].Rg, 2) / m_arrAnaGuiResult[index].I0;
                        tempYmax = rtemp2.Max * Math.Pow(m_arrAnaGuiResult[index].Rg, 2) / m_arrAnaGuiResult[index].I0;
                        break;
                }

                // 比較用に最初の値を入れておく
                if (index == 0)
                {
                    // The first data set seeds the running bounds; the checks below still run for
                    // index 0 and just compare the values with themselves.
                    tempMinX = tempXmin;
                    tempMaxX = tempXmax;
                    tempMinY = tempYmin;
                    tempMaxY = tempYmax;
                }

                // 最小値の判定
                if (clsCommonUtil.checkDoubleValueEnable(tempXmin))
                {
                    // A running bound that checkDoubleValueEnable rejects is replaced by the next
                    // accepted value, so one data set with a NaN range does not block the rest;
                    // e.g. NaN from set 0 and 0.02 from set 1 gives 0.02.
                    if (clsCommonUtil.checkDoubleValueEnable(tempMinX))
                    {
                        if (tempMinX > tempXmin)
                        {
                            tempMinX = tempXmin;
                        }
                    }
                    else
                    {
                        tempMinX = tempXmin;
                    }
                }

                // 最大値の判定
                if (clsCommonUtil.checkDoubleValueEnable(tempXmax))
                {
                    // Same rule for the X maximum: an accepted candidate wins over a rejected
                    // running value or a smaller one.
                    if (clsCommonUtil.checkDoubleValueEnable(tempMaxX))
                    {
                        if (tempMaxX < tempXmax)
                        {
                            tempMaxX = tempXmax;
                        }
                    }
                    else
                    {
                        tempMaxX = tempXmax;
                    }
                }

                // 最小値の判定
                if (clsCommonUtil.checkDoubleValueEnable(tempYmin))
                {
                    // Y minimum follows the same pattern as X, using the mode-specific Y range
                    // picked in the switch above.
                    if (clsCommonUtil.checkDoubleValueEnable(tempMinY))
                    {
                        if (tempMinY > tempYmin)
                        {
                            tempMinY = tempYmin;
                        }
                    }
                    else
                    {
                        tempMinY = tempYmin;
                    }
                }

                // 最大値の判定
                if (clsCommonUtil.checkDoubleValueEnable(tempYmax))
                {
                    if (clsCommonUtil.checkDoubleValueEnable(tempMaxY))
                    {
                        if (tempMaxY < tempYmax)
                        {
                            tempMaxY = tempYmax;
                        }
                    }
                    else
                    {
                        tempMaxY = tempYmax;
                    }
                }

            }
            // The ref outputs are always overwritten, with NaN where no data set gave an accepted
            // value.
            retMinX = tempMinX;
            retMaxX = tempMaxX;
            retMinY = tempMinY;
            retMaxY = tempMaxY;
        }

        /// <summary>
        /// プロット描画範囲設定
        /// </summary>
        private void SetScaleArea()
        {
            // The visible range comes from PLT_SHOW_VAL_MIN/MAX, not from the data bounds DrawPlot
            // computed.
            double dMinX = PLT_SHOW_VAL_MIN.X;
            double dMaxX = PLT_SHOW_VAL_MAX.X;
            double dMinY = PLT_SHOW_VAL_MIN.Y;
            double dMaxY = PLT_SHOW_VAL_MAX.Y;

            // スケールエリアの軸を合わせる
            if (_bLogX)
            {
                // Log10 needs both bounds above zero, e.g. 0.01..1 becomes -2..0; otherwise a
                // message is shown and both X bounds become NaN.
                if (dMinX > 0 && dMaxX > 0)
                {
                    dMinX = Math.Log10(dMinX);
                    dMaxX = Math.Log10(dMaxX);
                }
                else
                {
                    clsCommonUtil.showMsg("SetScaleArea: Data is invalid.", 0);
                    dMinX = double.NaN;
                    dMaxX = double.NaN;
                }
            }

            // The stored Y show range is treated as log10 values; with log Y off it is raised to
            // linear values, e.g. -1..2 becomes 0.1..100.
            if (_bLogY == false)
            {
                /* LogからNoLogへの変換 */
                dMinY = Math.Pow(10, (double)dMinY);
                dMaxY = Math.Pow(10, (double)dMaxY);
            }

            // 新しい値を設定
            chtMain.ChartAreas[0].AxisX.Minimum = dMinX;
            // These axis bounds are the ones DrawNkratkyStandardLine later reads to size its
            // reference lines.
            chtMain.ChartAreas[0].AxisX.Maximum = dMaxX;
            chtMain.ChartAreas[0].AxisY.Minimum = dMinY;
            chtMain.ChartAreas[0].AxisY.Maximum = dMaxY;

            // Crossingプロパティの値が低い方の軸に設定があれば描画されない
            chtMain.ChartAreas[0].AxisY.Crossing = chtMain.ChartAreas[0].AxisY.Minimum;

            // The grid interval must be set first, because SetChtXLavel reads
            // AxisX.MajorGrid.Interval as its label step.
            SetChartAxisXInterval(dMaxX, dMinX);
            SetChtXLavel(dMinX, dMaxX);

            // Y grid and labels are only rebuilt when both Y bounds pass checkDoubleValueEnable;
            // otherwise the previous Y grid and labels remain.
            if (clsCommonUtil.checkDoubleValueEnable(dMaxY) && clsCommonUtil.checkDoubleValueEnable(dMinY))
            {
                SetChartAxisYInterval(dMaxY, dMinY);
                SetChtYLavel(dMinY, dMaxY);
            }

            // Called last so the reference lines span the axis bounds just assigned above.
            DrawNkratkyStandardLine(ckbNKraStandard.Checked);
        }
        /// <summary>
        /// 横軸メモリ間隔設定
        /// </summary>
        /// <param name="dShowMax">描画エリア最大値（X）</param>
        /// <param name="dShowMin">描画エリア最小値（X）</param>
        private void SetChartAxisXInterval(double dShowMax, double dShowMin)
        {
            // NaN placeholders; GetPlotInterval always overwrites both.
            double dGetMajor = double.NaN;
            double dGetMinor = double.NaN;
            GetPlotInterval(dShowMax, dShowMin, true, ref dGetMajor, ref dGetMinor);   // X軸

            // The major interval also sets the spacing of the custom X labels.
            chtMain.ChartAreas[0].AxisX.MajorGrid.Interval = dGetMajor;  // 太線
            chtMain.ChartAreas[0].AxisX.MinorGrid.Interval = dGetMinor;  // 細線
        }

        /// <summary>
        /// 縦軸メモリ間隔設定
        /// </summary>
        /// <param name="dShowMax">描画エリア最大値（Y）</param>
        /// <param name="dShowMin">描画エリア最小値（Y）</param>
        private void SetChartAxisYInterval(double dShowMax, double dShowMin)
        {
            double dGetMajor = double.NaN;
            double dGetMinor = double.NaN;
            // The false flag gives the Y axis two minor steps per major step instead of five.
            GetPlotInterval(dShowMax, dShowMin, false, ref dGetMajor, ref dGetMinor);    // Y軸

            chtMain.ChartAreas[0].AxisY.MajorGrid.Interval = dGetMajor;  // 太線
            chtMain.ChartAreas[0].AxisY.MinorGrid.Interval = dGetMinor;  // 細線
        }

        /// <summary>
        /// チャートグラフメモリ間隔取得
        /// </summary>
        /// <param name="dShowMax">描画エリア最大値</param>
        /// <param name="dShowMin">描画エリア最小値</param>
        /// <param name="bAxisX">X軸情報か</param>
        /// <param name="retMajor">大きな間隔(ScaleView.MajorGridInterval)</param>
        /// <param name="retMinor">小さな間隔(ScaleView.MinorGridInterval)</param>
        private void GetPlotInterval(double dShowMax, double dShowMin, bool bAxisX, ref double retMajor, ref double retMinor)
        {
            retMajor = double.NaN;
            retMinor = double.NaN;

            // The starting step comes from clsCommonUtil.getIntervalMaxMin; the loop grows it by
            // factors of ten until the range holds at most 20 steps.
            double dInterval = clsCommonUtil.getIntervalMaxMin(dShowMax, dShowMin);
            bool bLoop = true;
            // 描画エリアと目盛り間隔が離れ過ぎた場合には間隔を垂直方向に拡げる
            while( bLoop )
            {
                double dSubValue = dShowMax - dShowMin;
                // Example: range 0..50 with a starting step of 1 gives 50 > 20, so the step
                // becomes 10 and 5 steps remain; a NaN ratio fails the test and ends the loop at
                // once.
                if((dSubValue / dInterval) > 20)
                {
                    dInterval *= 10;
                }
                else
                {
                    bLoop = false;
                }
            }
            retMajor = dInterval;
            // X gets five minor divisions per major step and Y two; e.g. major 10 gives minor 2 on
            // X and 5 on Y.
            if (bAxisX)
            {
                retMinor = dInterval / 5;
            }
            else
            {
                retMinor = dInterval / 2;
            }
            return;
        }

       
        /// <summary>
        /// Replaces the automatic X labels with one custom label at each multiple of the major grid
        /// interval between min and max.
        /// </summary>
        private void SetChtXLavel(double min, double max)
        {
            //既存ラベルを削除
            chtMain.ChartAreas[0].AxisX.CustomLabels.Clear();

            // Equal bounds leave the axis with no custom labels at all.
            if (min == max)
            {
                //x軸の値が変化しない場合
                return;
            }

            // Depends on SetChartAxisXInterval having already run for the current bounds.
            double interbal = chtMain.ChartAreas[0].AxisX.MajorGrid.Interval; //x軸メモリ間隔

            if(clsCommonUtil.checkDoubleValueEnable(interbal) == false)
            {
                return;
            }

            CustomLabel cstLabel = null;

            // [期間の開始と終了のポジションを計算する]
            int start_c = (int)(min / interbal);
            // Both indexes truncate toward zero; e.g. min -0.25, max 0.33 and step 0.1 give -2 and
            // 3, so labels go from -0.2 to 0.3, six in all.
            int end_c = (int)(max / interbal);

            // The decimal-place count of the step, made non-negative, picks the number format, so
            // labels show as many decimals as the step needs.
            string sFmt = clsCommonUtil.getFormatToString((int)Math.Abs((double)clsCommonUtil.getDecimalPlaceToValue(interbal)));
            string sWk = "";

            for (int ii = 0; ii <= (end_c - start_c); ii++)
            {
                // ラベル位置を求める
                double label_pos = interbal * (ii + start_c);
                sWk = "";
                cstLabel = new CustomLabel();

                // フォーマット設定
                sWk = label_pos.ToString(sFmt);

                cstLabel.Text = sWk;
                // The label spans half a step on each side, so its text is centred on the tick
                // value.
                cstLabel.FromPosition = label_pos - interbal / 2;
                cstLabel.ToPosition = label_pos + interbal / 2;
                // All labels go in the first label row with no bracket mark.
                cstLabel.RowIndex = 0;
                cstLabel.LabelMark = LabelMarkStyle.None;

                chtMain.ChartAreas[0].AxisX.CustomLabels.Add(cstLabel);
            }
        }

        /// <summary>
        /// Y counterpart of SetChtXLavel: clears the Y custom labels and adds one per major Y grid
        /// step between min and max.
        /// </summary>
        private void SetChtYLavel(double min, double max)
        {
            //既存ラベルを削除
            chtMain.ChartAreas[0].AxisY.CustomLabels.Clear();

            if (min == max)
            {
                //y軸の値が変化しない場合
                return;
            }

            // Depends on SetChartAxisYInterval having already run, which SetScaleArea only does
            // when both Y bounds are valid.
            double interbal = chtMain.ChartAreas[0].AxisY.MajorGrid.Interval; //y軸メモリ間隔

            if (clsCommonUtil.checkDoubleValueEnable(interbal) == false)
            {
                return;
            }

            CustomLabel cstLabel = null;

            // [期間の開始と終了のポジションを計算する]
            int start_c = (int)(min / interbal);
            // Truncation toward zero works as on the X axis, so the label range can start or end
            // inside the bounds.
            int end_c = (int)(max / interbal);

            // Label decimals follow the decimal places of the Y step.
            string sFmt = clsCommonUtil.getFormatToString((int)Math.Abs((double)clsCommonUtil.getDecimalPlaceToValue(interbal)));
            string sWk = "";

            for (int ii = 0; ii <= (end_c - start_c); ii++)
            {
                // ラベル位置を求める
                double label_pos = interbal * (ii + start_c);

                sWk = "";
                cstLabel = new CustomLabel();
                // フォーマット設定
                sWk = label_pos.ToString(sFmt);
                cstLabel.Text = sWk;
                // Each label is centred on its value and spans one step.
                cstLabel.FromPosition = label_pos - interbal / 2;
                cstLabel.ToPosition = label_pos + interbal / 2;
                cstLabel.RowIndex = 0;
                cstLabel.LabelMark = LabelMarkStyle.None;

                chtMain.ChartAreas[0].AxisY.CustomLabels.Add(cstLabel);
            }
        }

        /// <summary>
        /// プロットのみ更新
        /// </summary>
        public void UpdatePlot()
        {
            // The busy panel stays up while chart updates are suspended, so the series rebuild and
            // rescale do not repaint in between.
            pnlAction_Show(true);

            // 描画停止
            clsGuiUtil.BeginUpdate(chtMain);
            // DrawPlot sets axis bounds from the data; SetScaleArea then replaces them with the
            // show range, so this order decides which bounds remain.
            DrawPlot();
            SetScaleArea();
            clsGuiUtil.EndUpdate(chtMain);


            // 描画開始
            pnlAction_Show(false);

            // Repaints the form once, after drawing has resumed.
            this.Refresh();
        }

        /// <summary>
        /// プロット図描画
        /// </summary>
        public void DrawPlot()
        {
            // 既存シリーズ消去
            chtMain.Series.Clear();

            // With no data the chart keeps no series and the axis settings are left untouched.
            if (m_arrAnalysisList.Count == 0)
            {//データなし
                return;
            }
            // Any exception below is only reported; series added before the failure stay on the
            // chart.
            try
            {
                // Xのラベルと単位の設定
                string strXKey = "";
                string strYKey = "";
                // Xのラベル
                if (_bLogX == true)
                {
                    // X軸のラベルはLogX
                    strXKey = "Log" + _sChartLabelX;
                }
                else
                {
                    // Without log X the title is label plus unit, except N_Kratky, whose title
                    // leaves the unit off.
                    switch (m_cAnaFrmData.emClass)
                    {
                        case emAnaPltMode.Guinier: //デフォルト
                        case emAnaPltMode.Log:
                        case emAnaPltMode.Kratky:
                            // X軸のラベルとラベルの単位
                            strXKey = _sChartLabelX + m_sChartLabelXUnit;
                            break;
                        case emAnaPltMode.N_Kratky:
                            // X軸のラベルとラベルの単位
                            strXKey = _sChartLabelX;
                            break;
                    }
                }
                // Yのラベル
                strYKey = _sChartLabelY;
                if (_bLogY == true)
                {
                    // With log Y on, the "Log" prefix is only added in Log mode.
                    if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Log))
                    {
                        // LogYはLogIのみ有効
                        strYKey = "Log" + strYKey;
                    }
                }

                // 軸ラベル設定
                chtMain.ChartAreas[0].AxisX.Title = strXKey;    // 横
                chtMain.ChartAreas[0].AxisY.Title = strYKey;    // 縦

                // グラフ出力
                for (int ii = 0; ii < m_arrAnalysisList.Count; ii++)
                {
                    // Only enabled data sets get a series, but GetDataMinMax still reads every
                    // data set when computing the axis bounds.
                    if (m_arrAnalysisList[ii].bEnable)
                    {
                        Series sWk = GetSeriesData(ii, m_cAnaFrmData.emClass, m_emPltType, m_bPltMark);
                        chtMain.Series.Add(sWk);
                    }
                }

                // グラフにおける最小値取得
                double dMinXVal = 0;
                double dMaxXVal = 0;
                double dMinYVal = 0;
                double dMaxYVal = 0;
                // The bounds cover all data sets in the mode chosen for the form.
                GetDataMinMax(m_cAnaFrmData.emClass, ref dMinXVal, ref dMaxXVal, ref dMinYVal, ref dMaxYVal);


                // Minimums are rounded with mode 2 and maximums with mode 1 of getRoundNumeric,
                // both at the output digit range.
                double dMinX = clsCommonUtil.getRoundNumeric(dMinXVal, _cOutput.DigitRange, 2);
                double dMaxX = clsCommonUtil.getRoundNumeric(dMaxXVal, _cOutput.DigitRange, 1);
                double dMinY = clsCommonUtil.getRoundNumeric(dMinYVal, _cOutput.DigitRange, 2);
                double dMaxY = clsCommonUtil.getRoundNumeric(dMaxYVal, _cOutput.DigitRange, 1);

                // These bounds hold until SetScaleArea applies the show range; when DrawPlot is
                // called alone they stay in effect.
                chtMain.ChartAreas[0].AxisX.Minimum = dMinX;
                chtMain.ChartAreas[0].AxisX.Maximum = dMaxX;
                chtMain.ChartAreas[0].AxisY.Minimum = dMinY;
                chtMain.ChartAreas[0].AxisY.Maximum = dMaxY;

                // Crossingプロパティの値が低い方の軸に設定があれば描画されない
                chtMain.ChartAreas[0].AxisY.Crossing = chtMain.ChartAreas[0].AxisY.Minimum;

                // 初期化
                if (double.IsNaN(dMinX))
                {
                    // A NaN bound falls back to the previous stored full range, so
                    // PLT_ALL_VAL_MIN/MAX keep their last valid values.
                    dMinX = PLT_ALL_VAL_MIN.X;
                }
                if (double.IsNaN(dMaxX))
                {
                    dMaxX = PLT_ALL_VAL_MAX.X;
                }
                if (double.IsNaN(dMinY))
                {
                    dMinY = PLT_ALL_VAL_MIN.Y;
                }
                if (double.IsNaN(dMaxY))
                {
                    dMaxY = PLT_ALL_VAL_MAX.Y;
                }
                // The full data range is stored as floats for later use.
                PLT_ALL_VAL_MIN = new PointF((float)dMinX, (float)dMinY);
                PLT_ALL_VAL_MAX = new PointF((float)dMaxX, (float)dMaxY);
            }
            catch (Exception e)
            {
                // The exception text is shown to the user; nothing is rethrown.
                clsCommonUtil.showMsg(e.Message, 0);
            }
        }

        #region Plot描画関連

        /// <summary>
        /// グイニエグラフにおけるグイニエ近似線を描画する
        /// </summary>
        public void DrawGuinierLine()
        {
            // Adds one straight fit line per Guinier result whose LineEnable is set and whose file
            // matches a plotted series.
            if (m_arrAnalysisList.Count == 0)
            {//データなし
                return;
            }

            // Guinier以外はチェックしない
            if (!m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier))
            {
                return;
            }

            // 一旦、対象シリーズを消す
            ClearSeriesGuiLine();

            try
            {
                // Uses m_arrAnaGuiResult directly, so it must be set when the form is in Guinier
                // mode.
                for (int index = 0; index < m_arrAnaGuiResult.Count; index++)
                {
                    // チェック有効チェック
                    if (m_arrAnaGuiResult[index].LineEnable)
                    {
                        // 対象ファイルのシリーズ名を取得
                        string strSereisTmp = clsCommonUtil.getFilePathWithoutExtension(m_arrAnaGuiResult[index].FileName);

                        // 解析結果ファイル名を元に対象シリーズインデックスを割り出す
                        int iSereisIndex = 0;
                        // Finds the series whose name, minus extension, equals the result's file
                        // name; the index ends equal to Series.Count when none matches.
                        for (int iSeriesIdx = 0; iSeriesIdx < chtMain.Series.Count; iSeriesIdx++)
                        {
                            // 対象解析結果ファイル名シリーズのものなら終了
                            if (clsCommonUtil.getFilePathWithoutExtension(chtMain.Series[iSeriesIdx].Name).Equals(strSereisTmp))
                            {
                                break;
                            }
                            // The counter only advances on a mismatch, so after the break it holds
                            // the index of the match.
                            iSereisIndex++;
                        }
                        // 対象シリーズなら以下の処理を実行
                        if (iSereisIndex < chtMain.Series.Count)
                        {
                            // The "_GuiLine" suffix is what ClearSeriesGuiLine and GetChtPointData
                            // match on.
                            strSereisTmp += "_GuiLine";
                            Series sWk = new Series(strSereisTmp);

                            // X,Y座標を追加
                            sWk.Points.AddXY(m_arrAnaGuiResult[index].LineFromPos.X, m_arrAnaGuiResult[index].LineFromPos.Y);
                            // Two points are enough for a Line series: the fit's start and end
                            // positions.
                            sWk.Points.AddXY(m_arrAnaGuiResult[index].LineToPos.X, m_arrAnaGuiResult[index].LineToPos.Y);

                            // 表示の設定
                            Color c = Color.FromArgb(170, 0, 51);
                            // All fit lines share this fixed red and a width of 2, whatever the
                            // colour of their data series.
                            sWk.Color = c;

                            sWk.ChartType = SeriesChartType.Line;
                            sWk.BorderWidth = 2;

                            // 表示を追加
                            chtMain.Series.Add(sWk);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                clsCommonUtil.showMsg(e.Message, 0);
            }
        }

        /// <summary>
        /// グイニエの統計補助線用のシリーズデータを一旦消す
        /// </summary>
        private void ClearSeriesGuiLine()
        {
            // The loop walks backwards so that RemoveAt does not shift the indexes still to be
            // visited.
            for (int ii = chtMain.Series.Count - 1; ii >= 0 ; ii--)
            {
                // The pattern is anchored at the end, so only names ending in "_GuiLine" are
                // removed.
                if (Regex.IsMatch(chtMain.Series[ii].Name, "_GuiLine$"))
                {
                    chtMain.Series.RemoveAt(ii);
                }
            }
        }

        #endregion // Plot描画関連
        #endregion // Plot描画
        #region Kratky用補助線

        /// <summary>
        /// N_Kratkyプロットにおける規格化線表示（デフォルト1..1）
        /// </summary>
        /// <param name="bVisible">描画の有無</param>
        private void DrawNkratkyStandardLine(bool bVisible)
        {
            // Only acts in N_Kratky mode with data loaded; otherwise any existing reference series
            // are left as they are.
            if (m_arrAnalysisList.Count == 0)
            {//データなし
                return;
            }
            if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.N_Kratky) == false)
            {
                return;
            }
            // Indexes of the reference series already on the chart; -1 means not present.
            int isNatspace_x = -1;
            int isNatspace_y = -1;
            for (int ii = 0; ii < chtMain.Series.Count; ii++)
            {
                if (chtMain.Series[ii].Name.Equals("N_Kratky_X_Standard"))
                {
                    isNatspace_x = ii;
                }
                if (chtMain.Series[ii].Name.Equals("N_Kratky_Y_Standard"))
                {
                    isNatspace_y = ii;
                }
            }

            //x軸
            double nx = Math.Sqrt(3);
            // √3 ≈ 1.7320508 is rounded to 1.732.
            nx = Math.Round(nx, 3, MidpointRounding.AwayFromZero);

            //y軸
            double ny = 3/Math.E;
            // 3/e ≈ 1.1036 is rounded to 1.104.
            ny = Math.Round(ny, 3, MidpointRounding.AwayFromZero);

            string sWkString = "--- X=√3, Y=3/e";
            // The checkbox caption is rewritten on every call.
            ckbNKraStandard.Text = sWkString;
            
            if (bVisible == false)
            {
                //非表示の場合は削除して終了
                if (isNatspace_y >= 0)
                {
                    // When both series were added by this method, X has the lower index, so
                    // removing Y first leaves the X index valid.
                    chtMain.Series.Remove(chtMain.Series[isNatspace_y]);
                }
                if (isNatspace_x >= 0)
                {
                    //値保存用が存在したら削除
                    chtMain.Series.Remove(chtMain.Series[isNatspace_x]);
                }
            }
            else
            {
                // Existing series are kept as they are, so their end points do not follow later
                // axis changes unless they are removed and added again.
                if (isNatspace_x < 0)
                {
                    //値保存用を作成
                    Series sWk = new Series("N_Kratky_X_Standard");
                    // A vertical dashed line at x = 1.732 spanning the current Y axis range.
                    sWk.Points.AddXY(nx,chtMain.ChartAreas[0].AxisY.Minimum);
                    sWk.Points.AddXY(nx, chtMain.ChartAreas[0].AxisY.Maximum);
                    sWk.Color = Color.Black;
                    sWk.ChartType = SeriesChartType.Line;
                    sWk.BorderWidth = 1;
                    sWk.BorderDashStyle = ChartDashStyle.Dash;
                    chtMain.Series.Add(sWk);
                }

                if (isNatspace_y < 0)
                {
                    Series sWk2 = new Series("N_Kratky_Y_Standard");
                    // A horizontal dashed line at y = 1.104 spanning the current X axis range.
                    sWk2.Points.AddXY(chtMain.ChartAreas[0].AxisX.Minimum, ny);
                    sWk2.Points.AddXY(chtMain.ChartAreas[0].AxisX.Maximum, ny);
                    sWk2.Color = Color.Black;
                    sWk2.ChartType = SeriesChartType.Line;
                    sWk2.BorderWidth = 1;
                    sWk2.BorderDashStyle = ChartDashStyle.Dash;
                    chtMain.Series.Add(sWk2);
                }
            }
           
        }

        #endregion

        #region Zoom
        /// <summary>
        /// Scale の変更
        /// </summary>
        /// <param name="reset">リセットか</param>
        private void DrawScaleArea(bool reset = false)
        {
            // A reset clears the zoom flag and hands over to SetChartZoomReset instead of applying
            // the show range.
            if (reset)
            {
                //リセット
                PLOT_ZOOM = false;

                SetChartZoomReset();
            }
            else
            {
                // Applies PLT_SHOW_VAL_MIN/MAX to the axes, then marks the plot as zoomed.
                SetScaleArea();
                PLOT_ZOOM = true;
            }
        }
        #endregion

        #region InitialSetting
        /// <summary>
        /// チャート作成時に横軸・縦軸のタイトルをセットする
        /// </summary>
        private void GetChartLabel()
        {
            //横軸の記号を取得 Q[Å-1]
            string strChartLabelX = "";
            //縦軸の記号を取得
            string strChartLabelY = "";

            //リリース版では使うデータ種類は一つ
            strChartLabelX = m_arrAnalysisList[0].sOutputType;

            //出力テーブル横
            Regex row = new Regex(@"\[.+?\]", RegexOptions.IgnoreCase);
            // Finds the first bracketed part, matched non-greedily; e.g. "Q [Å-1]" gives the unit
            // " [Å-1]" and the label "Q".
            Match mt = row.Match(strChartLabelX);

            string strWk = "";
            // Without a match m_sChartLabelXUnit keeps its previous value and the label falls back
            // to "Q".
            if (mt.Success)
            {
                // 横軸の単位 ex. [Å-1]
                strWk = strChartLabelX.Replace(mt.Value, "").Trim();

                // 単位
                m_sChartLabelXUnit = " " + mt.Value;
            }

            // Anything that leaves the remaining text empty, including a missing bracket, uses
            // "Q".
            if (strWk.Length ==  0)
            {
                // 表記デフォルトは Q
                strChartLabelX = "Q";
            }
            else
            {
                strChartLabelX = strWk;
            }

            // Examples with "Q": Guinier gives "Q^2" and "LnI", Log gives "I", and Kratky gives "I
            // * Q^2".
            switch (m_cAnaFrmData.emClass)
            {
                case emAnaPltMode.Guinier: //デフォルト
                    strChartLabelX += "^2";
                    strChartLabelY = "LnI";
                    break;
                case emAnaPltMode.Log:
                    strChartLabelY = "I";
                    break;
                case emAnaPltMode.Kratky:
                    strChartLabelY = "I * " + strChartLabelX + "^2";
                    break;
                case emAnaPltMode.N_Kratky:
                    // N_Kratky appends "Rg" to the X label, so "Q" becomes "QRg" and Y becomes "I
                    // / I0 * (QRg)^2".
                    strChartLabelX += "Rg"; 
                    strChartLabelY = "I / I0 * (" + strChartLabelX + ")^2";
                    break;
            }
            _sChartLabelX = strChartLabelX;
            _sChartLabelY = strChartLabelY;
        }

      
        /// <summary>
        /// Guinier解析結果情報が有効なものかを判定する
        /// </summary>
        /// <param name="iIndex">Guinier解析結果情報のリスト添字情報</param>
        /// <returns>true:有効,false:無効</returns>
        private bool CheckObtainGuinierResult(int iIndex)
        {
            // False unless the list exists, the index is in range and Rg passes
            // checkDoubleValueEnable.
            bool bRet = false;

            // Guinier結果なし
            if ((m_arrAnaGuiResult == null) || (iIndex < 0) || (m_arrAnaGuiResult.Count <= iIndex))
            {
                return bRet;
            }

            // 計算Rgが有効なら結果あり
            if (clsCommonUtil.checkDoubleValueEnable(m_arrAnaGuiResult[iIndex].Rg))
            {
                // Only Rg is checked; I0 is not looked at here.
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Guinier解析で近似式が求められなかったファイル名リストを取得する
        /// </summary>
        /// <returns>近似式が求められなかったファイル名リスト</returns>
        private string[] GetFileNameNoGuinierResult()
        {
            List<string> listWk = new List<string>();
            // A null or empty result list gives an empty array.
            if ((m_arrAnaGuiResult != null) && (m_arrAnaGuiResult.Count > 0))
            {
                for (int ii = 0; ii < m_arrAnaGuiResult.Count; ii++)
                {
                    // 情報取得成功なら対象外
                    if (CheckObtainGuinierResult(ii))
                    {
                        // Results with a usable Rg are skipped; only failed ones are collected.
                        continue;
                    }

                    // 失敗したファイルネームを追加
                    listWk.Add(m_arrAnalysisList[ii].sFileName);
                }
            }

            return listWk.ToArray();
        }

        /// <summary>
        /// ファイル情報取得
        /// </summary>
        /// <param name="idx">ファイル情報位置</param>
        /// <param name="emCls">解析手法</param>
        /// <param name="emType">プロット画像種類</param>
        /// <param name="bMark">マーク付加するか</param>
        /// <returns></returns>
        private Series GetSeriesData(int idx, emAnaPltMode emCls, SeriesChartType emType, bool bMark)
        {
            // The series name is the data file name, which DrawGuinierLine matches against the
            // Guinier result file names.
            Series ssWk = new Series(m_arrAnalysisList[idx].sFileName);
            double dWkFst = 0;
            double dWkI = 0;

            // Each mode takes its own pair of columns from each point; points rejected by the
            // checks below are skipped rather than ending the loop.
            for (int ii = 0; ii < m_arrAnalysisList[idx].cShowData.arrData.Count; ii++)
            {
                double dPosX;
                double dPosY;
                switch (emCls)
                {
                    case emAnaPltMode.Log:
                        // The test is false for zero, negative and NaN intensities, so all of
                        // these are dropped in Log mode.
                        if (!(m_arrAnalysisList[idx].cShowData.arrData[ii].dI > 0))
                        {
                            // コメント行や通信エラー等は除外
                            continue;
                        }

                        if (_bLogX)
                        {
                            // With log X on, the precomputed log X column is used instead of the
                            // raw X value.
                            dWkFst = m_arrAnalysisList[idx].cShowData.arrData[ii].dLogFirst;
                        }
                        else
                        {
                            dWkFst = m_arrAnalysisList[idx].cShowData.arrData[ii].dFirst;
                        }

                        if (_bLogY)
                        {
                            dWkI = m_arrAnalysisList[idx].cShowData.arrData[ii].dLogI;
                        }
                        else
                        {
                            dWkI = m_arrAnalysisList[idx].cShowData.arrData[ii].dI;
                        }

                        dPosX = dWkFst;
                        dPosY = dWkI;
                        // Points outside the displayable range or not finite are left out of the
                        // series.
                        if(CheckChartDataPoint(dPosX,dPosY) == false)
                        {
                            continue;
                        }
                        else
                        {
                            ssWk.Points.AddXY(dPosX , dPosY);
                        }
                        break;
                    case emAnaPltMode.Kratky:
                        // Kratky applies no intensity filter; only CheckChartDataPoint rejects
                        // points.
                        dPosX = m_arrAnalysisList[idx].cShowData.arrData[ii].dFirst;
                        dPosY = m_arrAnalysisList[idx].cShowData.arrData[ii].dIQ2;
                        if (CheckChartDataPoint(dPosX, dPosY) == false)
                        {
                            continue;
                        }
                        else ssWk.Points.AddXY(dPosX, dPosY);
                        break;
                    case emAnaPltMode.Guinier:
                        // Guinier plots ln I, so non-positive intensities are dropped before the
                        // check.
                        if (!(m_arrAnalysisList[idx].cShowData.arrData[ii].dI > 0))
                        {
                            // コメント行や通信エラー等は除外
                            continue;
                        }
                        dPosX = m_arrAnalysisList[idx].cShowData.arrData[ii].dFirstSq;
                        dPosY = m_arrAnalysisList[idx].cShowData.arrData[ii].dLnI;
                        if (CheckChartDataPoint(dPosX, dPosY) == false)
                        {
                            continue;
                        }
                        else ssWk.Points.AddXY(dPosX, dPosY);
                        break;
                    case emAnaPltMode.N_Kratky:
                        //m_iX.0のとき、m_iX.1 = 1
                        //m_iX.0x = q * Rgx
                        dPosX = m_arrAnalysisList[idx].cShowData.arrData[ii].dFirst * m_arrAnaGuiResult[idx].Rg;
                        //m_iX.1x = I(q)/I(0) * (Rgx * q)^2
                        // = I * Rg^2 / I(0)
                        dPosY = m_arrAnalysisList[idx].cShowData.arrData[ii].dIQ2 * Math.Pow(m_arrAnaGuiResult[idx].Rg, 2);
                        // Example: q 0.05 with Rg 20 gives x = 1, and an IQ2 of 0.01 with I0 100
                        // gives y = 0.01 * 400 / 100 = 0.04.
                        dPosY = dPosY / m_arrAnaGuiResult[idx].I0;
                        if (CheckChartDataPoint(dPosX, dPosY) == false)
                        {
                            continue;
                        }
                        else ssWk.Points.AddXY(dPosX, dPosY);
                        break;
                }
            }
            // Colour comes from the data set's colour index through the shared colour table.
            ssWk.Color = GetPlotColor(m_arrAnalysisList[idx].iColor);
            // Above 500 points, Line becomes FastLine only without markers, and Point always
            // becomes FastPoint.
            if (m_arrAnalysisList[idx].cShowData.arrData.Count > 500)
            {
                if (emType.Equals(SeriesChartType.Line) && (bMark == false))
                {
                    emType = SeriesChartType.FastLine;
                }
                else if (emType.Equals(SeriesChartType.Point))
                {
                    emType = SeriesChartType.FastPoint;
                }
            }
            // The chart type is set after the point count check so the fast variant, if chosen, is
            // the one used.
            ssWk.ChartType = emType;
            ssWk.BorderWidth = 2;
            // Markers are circles when requested, otherwise turned off; the size is set in both
            // cases.
            if (bMark)
            {
                ssWk.MarkerStyle = MarkerStyle.Circle;
            }
            else
            {
                ssWk.MarkerStyle = MarkerStyle.None;
            }
            ssWk.MarkerSize = 6;
            return ssWk;
        }

        /// <summary>
        /// チャートに表示するポイントデータがチャートに表示可能な範囲にあるかチェックする
        /// </summary>
        /// <param name="dX">座標X</param>
        /// <param name="dY">座標Y</param>
        /// <returns>表示可不可</returns>
        private bool CheckChartDataPoint(double dX,double dY)
        {
            // Both values must pass checkDoubleValueEnable and lie within
            // MIN_CHART_VALUE..MAX_CHART_VALUE on both axes.
            bool bRet = false;
            if (clsCommonUtil.checkDoubleValueEnable(dX) && clsCommonUtil.checkDoubleValueEnable(dY))
            {
                // 表示可能範囲値以内の場合に表示可能とする
                if ((dX >= MIN_CHART_VALUE) && (dX <= MAX_CHART_VALUE) && (dY >= MIN_CHART_VALUE) && (dY <= MAX_CHART_VALUE)) 
                {
                    // Only this branch accepts the point; every other case returns false.
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// プロット画像色取得
        /// </summary>
        /// <param name="idx">色情報管理タイプインデックス</param>
        /// <returns>プロット画像色</returns>
        public Color GetPlotColor(int idx)
        {
            // An index of -1 gives Color.Empty.
            Color cWk = Color.Empty;
            if (idx != -1)
            {
                // The index wraps around the table length; e.g. with 10 entries, index 13 uses
                // entry 3.
                clsColorInfo cci = _cColorTable.getColorInfo(idx % _cColorTable.m_arrColorIndex.Length);
                cWk = Color.FromArgb(cci.Alpha, cci.R, cci.G, cci.B);
            }

            return cWk;
        }
        #endregion
        /// <summary>
        /// チャートのデータポイント情報を取得
        /// </summary>
        /// <param name="iPosX"></param>
        /// <param name="iPosY"></param>
        private void GetChtPointData(int iPosX, int iPosY)
        {
            // HitTestを使用してポイントされた位置にデータポイントがあるか調べる
            HitTestResult result = null;
            // DEF_STR is what the labels show when no data point is under the cursor.
            string strFilename = DEF_STR;
            string strX = DEF_STR;
            string strY = DEF_STR;
            try
            {
                // The true argument makes the hit test skip transparent chart elements.
                result = chtMain.HitTest(iPosX, iPosY, true);

                // 位置が DataPoint であるか？
                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    // Guinier fit lines return early, so the labels keep their previous text.
                    if (Regex.IsMatch(result.Series.Name, "_GuiLine$"))
                    {
                        return;
                    }
                    int iPntIndex = result.PointIndex; // ポイントのインデックス
                    // The hit point's X and its first Y value are read from the series at the
                    // reported index.
                    DataPoint dp = result.Series.Points[iPntIndex];

                    // 各種値の取得
                    strFilename = result.Series.Name;
                    strX = dp.XValue.ToString();
                    strY = dp.YValues[0].ToString();
                }
            }
            catch (Exception exp)
            {
                clsCommonUtil.showMsg(exp.Message, 0);
            }
            finally
            {
                // The result reference is dropped whether or not an exception occurred.
                result = null;
            }

            // 設定
            lblPltFile.Text = strFilename;
            // Reached after an exception or a hit on a non-point element too, in which case the
            // labels show DEF_STR.
            lblPltX.Text = strX;
            lblPltY.Text = strY;
        }
    }
}
