using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        #region チャート上のシリーズに関する処理 ///////////////////////////////////////////
        /// <summary>
        /// 入力した画像解析プロジェクトクラスの内容を基に座標指定用チャートのプロットを取得する
        /// </summary>
        /// <param name="cPlotData">画像解析プロジェクトクラス</param>
        /// <returns>チャートのプロット情報</returns>
        Series GetSeriesPointPickData(clsPlotPointData cPlotData)
        {
            if (cPlotData == null)
            {
                return null;
            }

            Series plotSeries = new Series();
            plotSeries.Name = "PointPick";
            plotSeries.LegendText = plotSeries.Name;
            plotSeries.IsVisibleInLegend = true;
            plotSeries.YAxisType = AxisType.Primary;

            for (int ii = 0; ii < cPlotData.arrData.Length; ii++)
            {
                if (cPlotData.arrData[ii].PlotFlg == false)
                {
                    continue;
                }

                plotSeries.Points.AddXY(cPlotData.arrData[ii].Id, cPlotData.arrData[ii].Data.Col2);
                // The Id is padded to four digits: 7 becomes "0007", and 12345 stays "12345".
                plotSeries.Points[plotSeries.Points.Count - 1].AxisLabel = string.Format("{0:0000}", cPlotData.arrData[ii].Id);
            }

            plotSeries.Color = Color.DarkCyan;

            SeriesChartType chtType = SeriesChartType.Line;
            // The choice uses the full array length, including points with PlotFlg false. Up to 75
            // points draw as Line; more than 75, or MainPlotMax and above, draw as FastLine.
            // FastLine does not draw the markers set below.
            if (cPlotData.arrData.Length < MainPlotMax)
            {
                if (cPlotData.arrData.Length > 75)
                {
                    chtType = SeriesChartType.FastLine;
                }
            }
            else
            {
                chtType = SeriesChartType.FastLine;
            }
            
            plotSeries.ChartType = chtType;
            plotSeries.BorderWidth = 2;

            plotSeries.MarkerSize = 6;
            plotSeries.MarkerStyle = MarkerStyle.Circle;
            return plotSeries;
        }

        /// <summary>
        /// 入力した画像解析プロジェクトクラスの内容を基に透過率表示用チャートのプロットを取得する
        /// </summary>
        /// <param name="cPlotData">画像解析プロジェクトクラス</param>
        /// <returns>チャートのプロット情報</returns>
        Series GetSeriesTransmittance(clsPlotPointData cPlotData)
        {
            if (cPlotData == null)
            {
                return null;
            }

            Series plotSeries = new Series();
            plotSeries.Name = "Transmittance";
            plotSeries.LegendText = plotSeries.Name;
            plotSeries.IsVisibleInLegend = true;
            // The secondary axis gives transmittance its own scale, separate from PointPick on the
            // primary axis.
            plotSeries.YAxisType = AxisType.Secondary;

            for (int ii = 0; ii < cPlotData.arrData.Length; ii++)
            {
                if (cPlotData.arrData[ii].PlotFlg == false)
                {
                    continue;
                }

                plotSeries.Points.AddXY(cPlotData.arrData[ii].Id, cPlotData.arrData[ii].Transmittance);
                plotSeries.Points[plotSeries.Points.Count - 1].AxisLabel = string.Format("{0:0000}", cPlotData.arrData[ii].Id);
            }

            plotSeries.Color = Color.DarkOrchid;

            SeriesChartType chtType = SeriesChartType.Line;
            if (cPlotData.arrData.Length < MainPlotMax)
            {
                if (cPlotData.arrData.Length > 75)
                {
                    chtType = SeriesChartType.FastLine;
                }
            }
            else
            {
                chtType = SeriesChartType.FastLine;
            }
            
            plotSeries.ChartType = chtType;
            plotSeries.BorderWidth = 2;

            plotSeries.MarkerSize = 6;
            plotSeries.MarkerStyle = MarkerStyle.Circle;
            return plotSeries;
        }

        #region オート間引き処理
        /// <summary>
        /// 入力したデータ配列から微分値を取得する
        /// </summary>
        /// <param name="arrData">入力データ</param>
        /// <returns>値が入力した配列と同じサイズの配列</returns>
        double[] GetDifferentialData(clsData[] arrData)
        {
            double[] arrRetData = new double[arrData.Length];
            // The loop stops one short, so the last entry always stays 0. Both values positive
            // gives the LogCol2 difference. A change of sign gives 1. Zero, or two negative
            // values, gives 0. An empty array returns an empty array.
            for (int ii = 0; ii < arrData.Length - 1; ii++)
            {
                double dVal = 0;

                if (arrData[ii+1].Col2 > 0 && arrData[ii].Col2 > 0)
                {
                    dVal = arrData[ii + 1].LogCol2 - arrData[ii].LogCol2;
                }
                else if (arrData[ii+1].Col2 < 0 && arrData[ii].Col2 > 0
                    || arrData[ii+1].Col2 > 0 && arrData[ii].Col2 < 0
                    )
                {
                    dVal = 1;
                }

                arrRetData[ii] = dVal;
            }
            return arrRetData;
        }

        /// <summary>
        /// 入力した配列の要素の間引きを行わないかどうかのフラグを取得する
        /// </summary>
        /// <param name="arrData">入力データ</param>
        /// <returns>間引かない場合にのみtrue</returns>
        bool[] GetNonThinningOutFlg(double[] arrData)
        {
            bool[] retArray = new bool[arrData.Length];

            for (int ii = 0; ii < arrData.Length; ii++)
            {
                bool bSetPlotPoint = false;

                double d = arrData[ii];
                if (d != 0)
                {
                    // A change is kept only when its size exceeds 10^-0.1 ≈ 0.794. A difference of
                    // 0.5 (log -0.301) is dropped. The value 1 that marks a sign change gives log
                    // 0 and is always kept.
                    double dLog = Math.Log10(Math.Abs(d));
                    if (dLog > -0.1)
                    {
                        bSetPlotPoint = true;
                    }
                }

                retArray[ii] = bSetPlotPoint;
            }

            return retArray;
        }

        /// <summary>
        /// マージンを付ける
        /// </summary>
        /// <param name="arrData">プロットを表示するかどうか</param>
        /// <param name="arrReference">判定するデータ</param>
        /// <param name="iMargin">マージンの個数</param>
        /// <returns>入力した配列と同じ長さの配列</returns>
        bool[] GetMarginIndex(bool[] arrData, double[] arrReference, int iMargin)
        {
            bool[] arrRet = new bool[arrData.Length];

            for (int ii = 0; ii < arrData.Length; ii++)
            {
                if (arrData[ii] == false)
                {
                    continue;
                }

                arrRet[ii] = true;

                // The window runs from ii - iMargin up to but not including ii + iMargin. With
                // margin 20 and ii = 50 it covers 30..69. Neighbours are only flagged where
                // arrReference is non-zero.
                int iSt = ii - iMargin;
                int iLt = ii + iMargin;
                if (iSt < 0)
                {
                    iSt = 0;
                }
                if (iLt >= arrData.Length)
                {
                    // iLt is an exclusive bound, so clamping to Length still reaches the last
                    // element.
                    iLt = arrData.Length;
                }
                for (int jj = iSt; jj < ii; jj++)
                {
                    if (arrReference[jj] != 0)
                    {
                        arrRet[jj] = true;
                    }
                }
                for (int jj = ii; jj < iLt; jj++)
                {
                    if (arrReference[jj] != 0)
                    {
                        arrRet[jj] = true;
                    }
                }
                // The scan resumes after the window, so flags inside it are never treated as
                // centres of their own window.
                ii = iLt - 1;
            }

            return arrRet;
        }

        /// <summary>
        /// 引数で指定したデータ群でtrueのものの個数を取得する
        /// </summary>
        /// <param name="arrData">データ群</param>
        /// <returns>データ群の総数</returns>
        int GetEnableNum(bool[] arrData)
        {
            int iNum = 0;
            for (int ii = 0; ii < arrData.Length; ii++)
            {
                if (arrData[ii])
                {
                    iNum++;
                }
            }
            return iNum;
        }

        /// <summary>
        /// 指定された範囲内のデータ数を取得する
        /// </summary>
        /// <param name="cRange">X座標の取得範囲</param>
        /// <param name="arrData">チャットに表示するデータ</param>
        int GetRangeDataNum(clsDblRange cRange, clsData[] arrData)
        {
            int iRet = 0;

            for (int ii = 0; ii < arrData.Length; ii++)
            {
                // Bounds are inclusive. A NaN Col1 fails both comparisons and is counted.
                if (arrData[ii].Col1 < cRange.Min || arrData[ii].Col1 > cRange.Max)
                {
                    continue;
                }

                iRet++;
            }

            return iRet;
        }

        /// <summary>
        /// 指定された条件で最大・最小値のインデックスを取得する
        /// </summary>
        /// <param name="bMax">最大値を取得するかどうか</param>
        /// <param name="cRange">取得範囲</param>
        /// <param name="arrData">データ</param>
        /// <returns>失敗の場合は負の値</returns>
        int GetIndexRangeMaxMin(bool bMax, clsDblRange cRange, clsData[] arrData)
        {
            int iRet = -1;


            double dTargetVal = 0;
            if (bMax)
            {
                dTargetVal = double.MinValue;
            }
            else
            {
                dTargetVal = double.MaxValue;
            }
            int iTargetIdx = -1;

            for (int ii = 0; ii < arrData.Length; ii++)
            {
                if (arrData[ii].Col1 < cRange.Min || arrData[ii].Col1 > cRange.Max)
                {
                    continue;
                }

                if (bMax)
                {
                    // The comparison is strict, so the first of equal values is kept. -1 means no
                    // point lies in the inclusive range.
                    if (arrData[ii].Col2 > dTargetVal)
                    {
                        dTargetVal = arrData[ii].Col2;
                        iTargetIdx = ii;
                    }
                }
                else
                {
                    if (arrData[ii].Col2 < dTargetVal)
                    {
                        dTargetVal = arrData[ii].Col2;
                        iTargetIdx = ii;
                    }
                }
            }

            if (iTargetIdx >= 0)
            {
                iRet = iTargetIdx;
            }

            return iRet;
        }

        /// <summary>
        /// 入力した配列の要素の間引きを行わないかどうかのフラグを取得する(バージョン2)
        /// </summary>
        /// <param name="arrData">入力データ</param>
        /// <returns>間引かない場合にのみtrue</returns>
        bool[] GetNonThinningOutFlg(clsData[] arrData)
        {
            double[] arrDiff = GetDifferentialData(arrData);
            bool[] retArray = GetNonThinningOutFlg(arrDiff);

            for (int ii = 0; ii < retArray.Length; ii++)
            {
                // 一番はじめは間引かない
                if (ii == 0)
                {
                    retArray[ii] = true;
                }

                // 一番最後は間引かない
                if (ii == retArray.Length - 1)
                {
                    retArray[ii] = true;
                }

                if (m_bLogY)
                {
                    // This is an exact equality, so only points identical to the stored bound are
                    // kept. On a log axis, LogCol2 is compared instead of Col2.
                    if (arrData[ii].LogCol2 == m_cMainYRange.Max)
                    {
                        retArray[ii] = true;
                    }
                    if (arrData[ii].LogCol2 == m_cMainYRange.Min)
                    {
                        retArray[ii] = true;
                    }
                }
                else
                {
                    // 最大値は間引かない
                    if (arrData[ii].Col2 == m_cMainYRange.Max)
                    {
                        retArray[ii] = true;
                    }

                    // 最小値は間引かない
                    if (arrData[ii].Col2 == m_cMainYRange.Min)
                    {
                        retArray[ii] = true;
                    }
                }
            }

            return retArray;
        }

        /// <summary>
        /// 間引く処理
        /// </summary>
        /// <param name="idx">取得データのインデックス</param>
        /// <param name="bLogX">Xのログ表示</param>
        /// <param name="bLogY">Yのログ表示</param>
        /// <param name="iRemainder">間引いた時に残す余りの数</param>
        /// <param name="iThinningOut">間引く数</param>
        /// <param name="retAtention">戻り値 処理を簡略化したかどうか</param>
        /// <param name="retPointNum">メインプロットのポイント数</param>
        Series GetSeriesMainDataThinOut(int idx, bool bLogX, bool bLogY, int iRemainder, int iThinningOut, ref bool retAtention, ref int retPointNum)
        {
            retAtention = false;

            Series series = new Series(_cThread.PlotDatas[idx].FileName);
            series.Name += "_ThinOut";
            series.Points.AddXY(0, double.NaN);
            double dX = 0;
            double dY = 0;

            double dXLast = double.MaxValue;
            double dXFirst = double.MinValue;
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
            {
                dXFirst = m_cMainXRange.Min;
            }
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
            {
                dXLast = m_cMainXRange.Max;
            }

            // The border uses the full array length, but errors are counted only inside the
            // visible index range. Math.Round rounds halves to even, so 2.5 becomes 2.
            int iAtentionBorder = (int)Math.Round(_cThread.PlotDatas[idx].arrData.Length * ATENTION_ERROR_RATE, 0);
            int iErrNum = 0;
            int iViewNum = 0;

            int iMRICount = 0;
            bool[] arrPlot = null;
            // メインのデータがグラフ描画点数上限以下
            if (GetRangeDataNum(new clsDblRange(dXFirst, dXLast), _cThread.PlotDatas[idx].arrData) < 100)
            {
                // With fewer than 100 points inside the X range, every point is flagged for
                // drawing.
                arrPlot = new bool[_cThread.PlotDatas[idx].arrData.Length];
                for (int ii = 0; ii < arrPlot.Length; ii++)
                {
                    arrPlot[ii] = true;
                }
            }
            else
            {
                // 片隅データを抽出する
                arrPlot = GetNonThinningOutFlg(_cThread.PlotDatas[idx].arrData);
                // Sampling defaults to one in 100. A kept ratio above 0.5 disables sampling. Below
                // 0.1, a margin of 1 is added, and if the ratio is still low the rate stays at
                // 100.
                iMRICount = 100;
                // 抽出したデータがメインのデータに占める割合
                double dRatio = ((double)GetEnableNum(arrPlot) / (double)_cThread.PlotDatas[idx].arrData.Length); 
                // 抽出したデータが1割未満なら断層の取得を行う
                if (dRatio < 0.1)
                {
                    // 微分値を取得する
                    double[] arrDiff = GetDifferentialData(_cThread.PlotDatas[idx].arrData);
                    // マージンをつける
                    arrPlot = GetMarginIndex(arrPlot, arrDiff, 1);
                    // 再度比率を取得する
                    dRatio = ((double)GetEnableNum(arrPlot) / (double)_cThread.PlotDatas[idx].arrData.Length);
                    if (dRatio < 0.1)
                    {
                        // 100個に1回の処理を行う
                        iMRICount = 100;
                    }
                    
                }
                else if (dRatio > 0.5)
                {
                    // 片隅データが半分以上あるということはとても細かく動いているイメージ

                    // ので，全件処理する
                    iMRICount = 0;
                }
            }

            // インデックスを指定
            int iIdxSt = GetIndexApproxQ(dXFirst, _cThread.PlotDatas[idx].arrData);
            // With no usable X range, dXFirst and dXLast stay at double.MinValue/MaxValue. The
            // distance from an ordinary Col1 then comes out as double.MaxValue, which never beats
            // the starting best in GetIndexApproxQ, so it returns -1. The fallbacks below then
            // open the walk to the whole array. An empty array also gives -1; iIdxLt becomes -1
            // and the loop adds nothing.
            int iIdxLt = GetIndexApproxQ(dXLast, _cThread.PlotDatas[idx].arrData);
            if (iIdxSt < 0)
            {
                iIdxSt = 0;
            }
            if (iIdxLt < 0)
            {
                iIdxLt = _cThread.PlotDatas[idx].arrData.Length - 1;
            }

            // Points are added from the highest index down to the lowest. If Col1 does not rise
            // with the index, the index nearest the upper bound can sit below iIdxSt, and then
            // nothing is added.
            for (int ii = iIdxLt; ii >= iIdxSt; ii--)
            {
                bool bPlotJudg = false;
                Color pointColor;

                if (arrPlot[ii])
                {
                    bPlotJudg = true;
                }
                else if (iMRICount > 0)
                {
                    // A point passes when its index has the same remainder as the drawn number.
                    // For example, with iMRICount 25 and a draw of 53, indices 3, 28, 53… match. A
                    // new number is drawn for every point.
                    int rnd = GetRamdomInt(0);
                    if (ii % iMRICount == rnd % iMRICount)
                    {
                        bPlotJudg = true;
                    }
                }
                


                // main point
                dX = 0;
                dY = 0;
                pointColor = Color.Empty;

                bPlotJudg = true;

                if (GetMainPoint(_cThread.PlotDatas[idx].arrData[ii], bLogX, bLogY, ref dX, ref dY, ref pointColor))
                {
                    if (bPlotJudg)
                    {
                        series.Points.AddXY(dX, dY);
                        series.Points[series.Points.Count - 1].Color = pointColor;
                        series.Points[series.Points.Count - 1].MarkerColor = pointColor;
                        series.Points[series.Points.Count - 1].MarkerBorderColor = pointColor;
                        series.Points[series.Points.Count - 1].MarkerBorderWidth = 1;
                        iViewNum++;
                    }
                }
                else
                {
                    iErrNum++;
                }
            }

            // When the whole array is shorter than the rounded border, the border can be 0. Then
            // even zero errors set retAtention.
            if (iErrNum >= iAtentionBorder)
            {
                retAtention = true;
            }

            series.ChartType = SeriesChartType.Line;

            int iBorderWidth = 0;
            iBorderWidth = 1;
            series.BorderWidth = iBorderWidth;

            retPointNum = iViewNum;

            return series;
        }

        /// <summary>
        /// デバッグ出力するときだけ呼び出す関数(本線取得・片隅おとし処理を切りたいときに呼ぶ)
        /// </summary>
        Series GetSeriesThinOutDebug(int idx, bool bLogX, bool bLogY, ref bool retAtention, ref int retPointNum)
        {
            retAtention = false;

            Series series = new Series(_cThread.PlotDatas[idx].FileName);
            series.Name += "_Debug";
            series.Points.AddXY(0, double.NaN);
            double dX = 0;
            double dY = 0;

            double dXLast = double.MaxValue;
            double dXFirst = double.MinValue;
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
            {
                dXFirst = m_cMainXRange.Min;
            }
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
            {
                dXLast = m_cMainXRange.Max;
            }

            int iNoThinEnd = GetIndexApproxQ(dXFirst, _cThread.PlotDatas[idx].arrData);
            int iNoThinStart = GetIndexApproxQ(dXLast, _cThread.PlotDatas[idx].arrData);

            if (iNoThinEnd < 0)
            {
                iNoThinEnd = 0;
            }
            if (iNoThinStart < 0)
            {
                iNoThinStart = _cThread.PlotDatas[idx].arrData.Length - 1;
            }

            double dMaxY = Double.MinValue;
            double dMinY = Double.MaxValue;

            Color pointColor = Color.Empty;


            List<double> lstValueNoThin = new List<double>();
            int iErrNum = 0;

            for (int ii = iNoThinStart; ii >= iNoThinEnd; ii--)
            {
                // main point
                dX = 0;
                dY = 0;
                pointColor = Color.Empty;

                if (GetMainPoint(_cThread.PlotDatas[idx].arrData[ii], bLogX, bLogY, ref dX, ref dY, ref pointColor))
                {
                    // ここでポイントの追加を行わない

                    if (dX > dMaxY)
                    {
                        dMaxY = dX;
                    }

                    if (dX < dMinY)
                    {
                        dMinY = dX;
                    }

                    lstValueNoThin.Add(dY);
                }
                else
                {
                    iErrNum++;
                }
            }

            // 間引きする
            if (lstValueNoThin.Count == 0)
            {
                retPointNum = 0;
                return series;
            }
            double[] arrAnyNum = GetValueThinOut(lstValueNoThin.ToArray(), 5);
            // There are always at least 2 averaged values, so GetLabelValueEquality never divides
            // by zero. dMinY/dMaxY hold the X extent of the valid points, which is spread evenly
            // as the X positions.
            double[] arrShowX = GetLabelValueEquality(dMinY, dMaxY, arrAnyNum.Length);
            // Sort and reverse make the X positions descend, matching the high-to-low order in
            // which the values were collected.
            Array.Sort(arrShowX);
            Array.Reverse(arrShowX);

            for (int ii = 0; ii < arrShowX.Length; ii++)
            {
                series.Points.AddXY(arrShowX[ii], arrAnyNum[ii]);

                pointColor = GetPointColor(arrAnyNum[ii]);

                series.Points[series.Points.Count - 1].Color = pointColor;
                series.Points[series.Points.Count - 1].MarkerColor = pointColor;
                series.Points[series.Points.Count - 1].MarkerBorderColor = pointColor;
                series.Points[series.Points.Count - 1].MarkerBorderWidth = 1;
            }

            series.ChartType = SeriesChartType.Line;
            int iBorderWidth = 0;
            iBorderWidth = 1;
            series.BorderWidth = iBorderWidth;

            retPointNum = arrAnyNum.Length;

            return series;
        }

        /// <summary>
        /// 入力した配列から間引きを行う
        /// </summary>
        /// <param name="arrBefore">間引く前の配列</param>
        /// <param name="iNum">間引く数</param>
        /// <returns>間引き後の配列</returns>
        double[] GetValueThinOut(double[] arrBefore, int iNum)
        {
            List<double> lstRet = new List<double>();

            // 一番初め
            double dFirst = arrBefore[0];

            // 一番最後
            double dLast = arrBefore[arrBefore.Length - 1];

            // At least one element is required, because arrBefore[0] is read first. Interior
            // elements are averaged in groups of iNum, and the last group can be shorter. With 10
            // values and iNum 5, the result is [0], avg(1..5), avg(6..8), [9]. A single value
            // gives two entries.
            lstRet.Add(dFirst);

            for (int ii = 1; ii < arrBefore.Length - 1; ii += iNum)
            {
                int iTmp = iNum;
                if (ii + iNum > arrBefore.Length - 1)
                {
                    iTmp = (arrBefore.Length - 1) - ii;
                }

                double[] arrCpy = new double[iTmp];

                Array.Copy(arrBefore, ii, arrCpy, 0, iTmp);

                // 配列の平均値を取得する
                double dAns = GetAverageValue(arrCpy);

                lstRet.Add(dAns);
            }

            lstRet.Add(dLast);


            return lstRet.ToArray();
        }

        //Float型
        float[] GetValueFloatThinOut(float[] arrBefore, int iNum)
        {
            List<float> lstRet = new List<float>();

            // 一番初め
            double dFirst = arrBefore[0];

            // 一番最後
            double dLast = arrBefore[arrBefore.Length - 1];

            lstRet.Add((float)dFirst);

            for (int ii = 1; ii < arrBefore.Length - 1; ii += iNum)
            {
                int iTmp = iNum;
                if (ii + iNum > arrBefore.Length - 1)
                {
                    iTmp = (arrBefore.Length - 1) - ii;
                }

                // Copyに渡すのは配列のDouble型じゃないといけないみたい
                double[] arrCpy = new double[iTmp];

                // Array.Copy widens each float to double as it copies.
                Array.Copy(arrBefore, ii, arrCpy, 0, iTmp);

                // 配列の平均値を取得する
                double dAns = GetAverageValue(arrCpy);

                lstRet.Add((float)dAns);
            }

            lstRet.Add((float)dLast);


            return lstRet.ToArray();
        }
        #endregion

        /// <summary>
        /// 間引き後の配列内の数値が均等になるように等分したラベルの値を取得する
        /// </summary>
        /// <param name="dMin">メインプロットの最小値</param>
        /// <param name="dMax">メインプロットの最大値</param>
        /// <param name="iSeparate">分割数</param>
        double[] GetLabelValueEquality(double dMin, double dMax, int iSeparate)
        {
            // iSeparate must be ≥ 1; 0 throws on the index below. With 1 element, the span is a
            // division by zero but is never used. The last slot is set to dMax directly, so
            // rounding in dSpan never moves the end. For 0..1 with 4 parts the result is 0,
            // 0.333…, 0.666…, 1.
            double[] arrRet = new double[iSeparate];

            double dSpan = (dMax - dMin) / (iSeparate - 1);

            arrRet[iSeparate - 1] = dMax;
            for (int ii = 0; ii < iSeparate - 1; ii++)
            {
                arrRet[ii] = dMin + (dSpan * ii);
            }

            return arrRet;
        }

        // Float版
        float[] GetLabelFloatValueEquality(float fStart, float fLast, int iSeparate)
        {
            float[] arrRet = new float[iSeparate];

            float fSpan = (fLast - fStart) / (iSeparate - 1);

            arrRet[iSeparate - 1] = fLast;
            for (int ii = 0; ii < iSeparate - 1; ii++)
            {
                arrRet[ii] = fStart + (fSpan * ii);
            }

            return arrRet;
        }

        /// <summary>
        /// 配列の平均値を求める
        /// </summary>
        double GetAverageValue(double[] arr)
        {
            double dAns = 0;
            for (int ii = 0; ii < arr.Length; ii++)
            {
                dAns += arr[ii];
            }
            // An empty array gives 0/0, which is NaN. GetValueThinOut never passes an empty group.
            return dAns / arr.Length;
        }

        /// <summary>
        /// 各要素の平均値からの偏差の絶対値を取得する
        /// </summary>
        public double[] GetVarianceValue(double[] arr, double dAve)
        {
            double[] ret = new double[arr.Length];

            for (int ii = 0; ii < arr.Length; ii++)
            {
                // The square root of the square is the absolute deviation: 3 against an average of
                // 5 gives 2.
                double diff = Math.Pow((arr[ii] - dAve), 2);
                ret[ii] = Math.Sqrt(diff);
            }

            return ret;
        }


        Series GetSeriesMainData(int idx, bool bLogX, bool bLogY, int iRemainder, int iThinningOut, ref bool retAtention, ref int retPointNum)
        {
            retAtention = false;

            Series series = new Series(_cThread.PlotDatas[idx].FileName);
            series.Points.AddXY(0, double.NaN);
            double dX = 0;
            double dY = 0;

            double dXLast = double.MaxValue;
            double dXFirst = double.MinValue;
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
            {
                dXFirst = m_cMainXRange.Min;
            }
            if (clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
            {
                dXLast = m_cMainXRange.Max;
            }

            int iAtentionBorder = (int)Math.Round(_cThread.PlotDatas[idx].arrData.Length * ATENTION_ERROR_RATE, 0);
            int iErrNum = 0;
            int iViewNum = 0;

            int iMRICount = 0;
            bool[] arrPlot = null;
            // メインのデータがグラフ描画点数上限以下
            if (GetRangeDataNum(new clsDblRange(dXFirst, dXLast), _cThread.PlotDatas[idx].arrData) < 100)
            {
                arrPlot = new bool[_cThread.PlotDatas[idx].arrData.Length];
                for (int ii = 0; ii < arrPlot.Length; ii++)
                {
                    arrPlot[ii] = true;
                }
            }
            else
            {
                // 片隅データを抽出する
                arrPlot = GetNonThinningOutFlg(_cThread.PlotDatas[idx].arrData);
                // Same as above, but with a margin of 20 and sampling of one in 25 when the ratio
                // stays below 0.1.
                iMRICount = 100;
                // 抽出したデータがメインのデータに占める割合
                double dRatio = ((double)GetEnableNum(arrPlot) / (double)_cThread.PlotDatas[idx].arrData.Length); 
                // 抽出したデータが1割未満なら断層の取得を行う
                if (dRatio < 0.1)
                {
                    // 微分値を取得する
                    double[] arrDiff = GetDifferentialData(_cThread.PlotDatas[idx].arrData);
                    // マージンをつける
                    arrPlot = GetMarginIndex(arrPlot, arrDiff, 20);
                    // 再度比率を取得する
                    dRatio = ((double)GetEnableNum(arrPlot) / (double)_cThread.PlotDatas[idx].arrData.Length);
                    if (dRatio < 0.1)
                    {
                        // 全件処理だと重いので25個に1回の処理を行う
                        iMRICount = 25;
                    }
                    
                }
                else if (dRatio > 0.5)
                {
                    // 片隅データが半分以上あるということはとても細かく動いているイメージ

                    // ので，全件処理する
                    iMRICount = 0;
                }
            }

            // インデックスを指定
            int iIdxSt = GetIndexApproxQ(dXFirst, _cThread.PlotDatas[idx].arrData);
            int iIdxLt = GetIndexApproxQ(dXLast, _cThread.PlotDatas[idx].arrData);
            if (iIdxSt < 0)
            {
                iIdxSt = 0;
            }
            if (iIdxLt < 0)
            {
                iIdxLt = _cThread.PlotDatas[idx].arrData.Length - 1;
            }
            List<double> lstY = new List<double>();
            for (int ii = iIdxLt; ii >= iIdxSt; ii--)
            {
                bool bPlotJudg = false;
                Color pointColor;

                if (arrPlot[ii])
                {
                    bPlotJudg = true;
                }
                else if (iMRICount > 0)
                {
                    int rnd = GetRamdomInt(0);
                    if (ii % iMRICount == rnd % iMRICount)
                    {
                        bPlotJudg = true;
                    }
                }
                


                // main point
                dX = 0;
                dY = 0;
                pointColor = Color.Empty;

                bPlotJudg = true;

                if (GetMainPoint(_cThread.PlotDatas[idx].arrData[ii], bLogX, bLogY, ref dX, ref dY, ref pointColor))
                {
                    if (bPlotJudg)
                    {
                        series.Points.AddXY(dX, dY);
                        series.Points[series.Points.Count - 1].Color = pointColor;
                        series.Points[series.Points.Count - 1].MarkerColor = pointColor;
                        series.Points[series.Points.Count - 1].MarkerBorderColor = pointColor;
                        series.Points[series.Points.Count - 1].MarkerBorderWidth = 1;
                        iViewNum++;
                        lstY.Add(dY);
                    }
                    
                }
                else
                {
                    iErrNum++;
                }
            }

            if (iErrNum >= iAtentionBorder)
            {
                retAtention = true;
            }

            series.ChartType = SeriesChartType.Line;
            int iBorderWidth = 0;
            iBorderWidth = 1;
            series.BorderWidth = iBorderWidth;

            retPointNum = iViewNum;

            return series;
        }

        /// <summary>
        /// 入力データから入力値に最も近いインデックスを取得する
        /// </summary>
        /// <param name="dQ">検索したい値</param>
        /// <param name="arrData">データ群</param>
        int GetIndexApproxQ(double dQ, clsData[] arrData)
        {
            double dRet1;
            double dRet2 = double.MaxValue;
            int iRetIndex = -1;
            int iSetIndex = -1;

            for (int ii = 0; ii < arrData.Length; ii++)
            {
                dRet1 = dQ - arrData[ii].Col1;
                // The comparison is strict, so on ties the first index wins. NaN distances are
                // skipped.
                if (Math.Abs(dRet1) < dRet2)
                {
                    dRet2 = Math.Abs(dRet1);
                    iSetIndex = ii;
                }
            }

            if (iSetIndex >= 0)
            {
                iRetIndex = iSetIndex;
            }

            return iRetIndex;
        }

        /// <summary>
        /// 指定したデータを座標値and色で取得する
        /// </summary>
        bool GetMainPoint(clsData cData, bool bLogX, bool bLogY, ref double retX, ref double retY, ref Color retColor)
        {
            bool bRet = false;

            retX = 0;
            retY = 0;

            // LogCol2 must be valid even on a linear Y axis, so such points are counted as errors.
            // The colour always comes from the linear Col2. retColor is left untouched on failure.
            if (clsCommonUtil.checkDoubleValueEnable(cData.LogCol2))
            {
                bool bLogSuccess = false;
                if (bLogX)
                {
                    if (clsCommonUtil.checkDoubleValueEnable(cData.LogCol1))
                    {
                        bLogSuccess = true;
                    }
                }
                else
                {
                    if (clsCommonUtil.checkDoubleValueEnable(cData.Col1))
                    {
                        bLogSuccess = true;
                    }
                }

                if (bLogSuccess)
                {
                    if (bLogX)
                    {
                        retX = cData.LogCol1;
                    }
                    else
                    {
                        retX = cData.Col1;
                    }

                    if (bLogY)
                    {
                        retY = cData.LogCol2;
                    }
                    else
                    {
                        retY = cData.Col2;
                    }

                    retColor = GetPointColor(cData.Col2);

                    bRet = true;
                }
            }

            return bRet;
        }
        #endregion


        #region メインプロットに関する処理 ///////////////////////////////////////////
        /// <summary>
        /// 指定された範囲のY値の平均値を取得する
        /// </summary>
        /// <param name="bLog">対数値を用いるかどうか</param>
        /// <param name="cRangeX">X座標の範囲</param>
        /// <param name="iStart">対象データの開始インデックス</param>
        /// <param name="iLast">対象データの終了インデックス</param>
        /// <param name="retTotalCount">対象となった点の総数</param>
        double GetDataAverageY(bool bLog, clsDblRange cRangeX, int iStart, int iLast, ref int retTotalCount)
        {
            int iPointNum = 0;
            int iAverageValNum = 0;
            retTotalCount = 0;
            double dValXBetween = 0;
            double dValXSum = 0;
            double dValXRet = 0;

            for (int yCnt = iStart; yCnt < iLast; yCnt++)
            {
                // Files reporting a count of 0 are skipped. iLast is exclusive. With no counted
                // points, the result is 0.
                dValXBetween = _cThread.PlotDatas[yCnt].GetTotalY(bLog, cRangeX, ref iAverageValNum);
                if (iAverageValNum > 0)
                {
                    dValXSum += dValXBetween;
                    iPointNum += iAverageValNum;
                }
            }
            if (iPointNum > 0)
            {
                dValXRet = dValXSum / iPointNum;
                retTotalCount = iPointNum;
            }

            return dValXRet;
        }

        /// <summary>
        /// メインプロット全体の正の値を基に標準偏差値を取得する
        /// </summary>
        double GetDataStdDivY()
        {
            double dRet = -1;

            int iAverageValNum = 0;

            // データがない場合は無視する
            if (_cThread.PlotDatas.Length == 0)
            {
                // -1 means "no std available". It flows into GetPointColor unchanged.
                return dRet;
            }
            if (_cThread.PlotDatas[0].arrData.Length == 0)
            {
                return dRet;
            }

            // 平均値を取得する
            clsDblRange cRangeX = new clsDblRange(_cThread.PlotDatas[0].arrData[0].Col1, _cThread.PlotDatas[0].arrData[_cThread.PlotDatas[0].arrData.Length - 1].Col1);
            // The X span is taken from the first file's first and last Col1 and applied to all
            // files.
            double dAverageVal = GetDataAverageY(false, cRangeX, 0, _cThread.PlotDatas.Length, ref iAverageValNum);

            // データ総数が取得できなかったら対象としない
            if (iAverageValNum <= 0)
            {
                return dRet;
            }

            // 標準偏差値を取得する
            double dSumVar = 0;
            for (int iCnt = 0; iCnt < _cThread.PlotDatas.Length; iCnt++)
            {
                for (int iCnt2 = 0; iCnt2 < _cThread.PlotDatas[iCnt].arrData.Length; iCnt2++)
                {
                    double dVal = 0;
                    if (_cThread.PlotDatas[iCnt].arrData[iCnt2].Col2 > 0)
                    {
                        dVal = _cThread.PlotDatas[iCnt].arrData[iCnt2].Col2;

                        dSumVar += Math.Pow((dAverageVal - dVal), 2);
                    }
                }
            }

            // This divides by N, not N-1. Values 2 and 4 with mean 3 give sqrt((1+1)/2) = 1. The
            // sum covers Col2 > 0 over every point of every file. The count comes from
            // GetDataAverageY over the first file's X span.
            dRet = Math.Sqrt(dSumVar / iAverageValNum);

            return dRet;
        }


        /// <summary>
        /// メインプロットの標準偏差を取得して設定する処理
        /// </summary>
        void SetMainPlotStdDiv()
        {
            // 全体の標準偏差値を取得する
            double dDataStdDiv = GetDataStdDivY();

            m_dMainPlotColorStdDiv = dDataStdDiv;
        }

        /// <summary>
        /// 入力した整数からDLLで用意した色を取得する
        /// </summary>
        Color GetPlotColor(int idx)
        {
            Color ret = Color.Empty;

            if (idx == -1)
            {
                return ret;
            }



            // The index wraps around the table length. -1 returns Color.Empty above.
            clsColorInfo ci = CLS_COLORTABLE.getColorInfo(idx % CLS_COLORTABLE.m_arrColorIndex.Length);
            ret = Color.FromArgb(ci.Alpha, ci.R, ci.G, ci.B);
            return ret;
        }
        
        /// <summary>
        /// 入力した値から色を取得する
        /// </summary>
        Color GetPointColor(double dData)
        {
            Color ret = Color.Empty;
            double dDiff = m_cMainColorRange.Max - m_cMainColorRange.Min;
            double dColorStdDiv = m_dMainPlotColorStdDiv;
            // Colour bands start at Min + std and split the rest into ColorCount equal parts.
            // Higher bands get lower colour indices. For example, Min 0, Max 100, std 10 and 10
            // colours give a width of 9. The value 55 falls in band 5, [55,64), and gets index 4.
            // Values ≤ 10 get index 9, and values ≥ 100 get index 0. If the std is -1 (no data),
            // the bands start below Min.
            double dDevided = (dDiff - dColorStdDiv) / CLS_COLORTABLE.ColorCount;
            int colorIndex = -1;

            // とても小さな値が入ってきた場合は，一番下の値色にする
            if (dData < m_cMainColorRange.Min + dColorStdDiv)
            {
                colorIndex = CLS_COLORTABLE.ColorCount - 1;
            }
            else
            {
                // 入力したデータがどこの範囲のものか
                for (int ii = 0; ii < CLS_COLORTABLE.ColorCount; ii++)
                {
                    double dMinTmp = m_cMainColorRange.Min + (dColorStdDiv) + dDevided * ii;
                    double dMaxTmp = 0;
                    dMaxTmp = m_cMainColorRange.Min + (dColorStdDiv) + dDevided * (ii + 1);
                    if (ii == CLS_COLORTABLE.ColorCount - 1)
                    {
                        dMaxTmp = m_cMainColorRange.Max;
                    }
                    
                    if (dMinTmp <= dData && dData < dMaxTmp)
                    {
                        colorIndex = CLS_COLORTABLE.ColorCount - (ii + 1);
                        break;
                    }
                }

                // 一番下の値色にする
                if (dData <= m_cMainColorRange.Min + (dColorStdDiv))
                {
                    colorIndex = CLS_COLORTABLE.ColorCount - 1;
                }
                // 一番上の値色にする
                else if (dData >= m_cMainColorRange.Max)
                {
                    colorIndex = 0;
                }
            }

            // NaN matches no comparison, so it reaches this point with -1. The message box is
            // shown and Color.Empty is returned.
            if (colorIndex < 0 || CLS_COLORTABLE.ColorCount <= colorIndex)
            {
                clsCommonUtil.showMsg("Err!", 0);
                return ret;
            }

            clsColorInfo ci = CLS_COLORTABLE.getColorInfo(colorIndex);
            ret = Color.FromArgb(ci.Alpha, ci.R, ci.G, ci.B);

            return ret;
        }
        #endregion

        #region デバッグ用グリッドビューからデータを取得する処理 ///////////////////////////////////////////
        /// <summary>
        /// デバッグ用データグリッドビューに表示されている送信データのファイル名を取得する
        /// </summary>
        string[] GetDebugSendFile()
        {
            List<string> lstRet = new List<string>();

            for (int iCnt = 0; iCnt < dgvDebugSendData.Rows.Count; iCnt++)
            {
                // Rows with an empty column-1 cell, such as the new-row placeholder, are skipped.
                if (dgvDebugSendData.Rows[iCnt].Cells[1].Value != null)
                {
                    lstRet.Add(dgvDebugSendData.Rows[iCnt].Cells[1].Value.ToString());
                }
            }

            return lstRet.ToArray();
        }
        #endregion

        #region 描画サンプル用Bmpの取得に関する処理 ///////////////////////////////////////////
        /// <summary>
        /// 入力したインデックスに指定されている色で標本Bmpを取得する
        /// </summary>
        /// <param name="color">色のインデックス</param>
        Bitmap GetSampleBmp(int color)
        {
            Color cPalette = Color.Empty;


            
            cPalette = GetPlotColor(color);

            Bitmap bmp = new Bitmap(15, NUM_CHT_MAIN_STEP);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                using (SolidBrush sb = new SolidBrush(cPalette))
                {
                    // Color.Empty has alpha 0, so for index -1 the 13×8 swatch leaves the white
                    // background showing.
                    g.FillRectangle(new SolidBrush(Color.White), 0, 0, bmp.Width, bmp.Height);
                    g.FillRectangle(sb, 1, 1, 13, 8);
                }
            }
            return bmp;
        }
        #endregion

        #region プロットに用いるXのラベルの取得に関する処理 ///////////////////////////////////////////

        /// <summary>
        /// 入力した値の小数点以下の桁数を基に10のべき乗を取得する
        /// </summary>
        /// <param name="value">対象の値</param>
        double GetDecimalPlases(double value)
        {
            // 空の値が入っている場合もあるので注意

            string strVal = value.ToString();
            // For example, 0.005 has its first non-zero digit at position 4. Subtracting the point
            // position 1 gives 3, so the result is 1000. "1E-05" takes the exponent branch and
            // gives 10^5. For 0 there is no non-zero digit, so the result is 1.
            int iDecimalPlaces = 0;

            if (System.Text.RegularExpressions.Regex.IsMatch(strVal, @"E-\d{1,}"))
            {
                int iSrpIndex = strVal.IndexOf("E-");
                int.TryParse(strVal.Substring(iSrpIndex, strVal.Length - iSrpIndex).Replace("E-", ""), out iDecimalPlaces);
            }
            else
            {
                int iCammaIndex = strVal.IndexOf(".");
                int iSetVal = 0;
                for (int iCnt = 0; iCnt < strVal.Length; iCnt++)
                {
                    if (iCnt == iCammaIndex)
                    {
                        continue;
                    }
                    int.TryParse(strVal.Substring(iCnt, 1), out iSetVal);
                    // 判定する
                    if (iSetVal > 0)
                    {
                        iDecimalPlaces = iCnt;
                        break;
                    }
                }

                if (iDecimalPlaces > iCammaIndex)
                {
                    iDecimalPlaces -= iCammaIndex;
                }
            }

            return clsCommonUtil.correctErrorValue(Math.Pow(10, iDecimalPlaces));



        }
        #endregion


        #region その他ユーティリティ ///////////////////////////////////////////
        

        /// <summary>
        /// 座標指定用チャートのプロットサイズを取得する
        /// </summary>
        void GetPlotExAreaSize()
        {
            // 座標指定用チャート用のピクセル座標を取得する
            ChartArea chtArea = chtPointPick.ChartAreas[0];
            Axis axiX = chtArea.AxisX;
            Axis axiY = chtArea.AxisY;
            double dVal03 = axiX.Minimum;
            double dVal04 = axiY.Minimum;
            double dVal01 = axiX.Maximum;
            double dVal02 = axiY.Maximum;

            if (!clsCommonUtil.checkDoubleValueEnable(dVal03)
                || !clsCommonUtil.checkDoubleValueEnable(dVal01)
                || !clsCommonUtil.checkDoubleValueEnable(dVal04)
                || !clsCommonUtil.checkDoubleValueEnable(dVal02)
                )
            {
                return;
            }

            // ValueToPixelPosition gives meaningful pixels only after the chart has been laid out.
            // The early return above leaves POINTPICK_PLT_AREA_PX_ST/LT at their previous values
            // whenever any axis bound fails checkDoubleValueEnable.
            dVal03 = axiX.ValueToPixelPosition(dVal03);
            dVal01 = axiX.ValueToPixelPosition(dVal01);
            dVal04 = axiY.ValueToPixelPosition(dVal04);
            dVal02 = axiY.ValueToPixelPosition(dVal02);

            clsCommonUtil.checkMaxMin(ref dVal01, ref dVal03);
            clsCommonUtil.checkMaxMin(ref dVal02, ref dVal04);

            POINTPICK_PLT_AREA_PX_ST.X = (float)dVal03;
            POINTPICK_PLT_AREA_PX_LT.X = (float)dVal01;

            POINTPICK_PLT_AREA_PX_ST.Y = (float)dVal04;
            POINTPICK_PLT_AREA_PX_LT.Y = (float)dVal02;

        }
        #endregion

        #region プロット方式に関する処理 ///////////////////////////////////////////
        /// <summary>
        /// 出力方式の文字列を取得する
        /// </summary>
        /// <param name="emType">指定したい出力方式</param>
        private string GetOutputTypeString(emOutputType emType)
        {
            return new clsConfigProcess().getOutputType(emType);
        }
        #endregion

        #region ファイルのインデックスに関する処理 ///////////////////////////////////////////
        /// <summary>
        /// 配列のインデックスにしたがってIDを再度設定する
        /// </summary>
        private void SetDataId()
        {
            for (int ii = 0; ii < _cThread.PlotDatas.Length; ii++)
            {
                // Ids are 1-based array positions, so they must be reassigned after any reorder or
                // removal.
                _cThread.PlotDatas[ii].Id = ii + 1;
            }
        }
        #endregion
        #region ファイルに関する処理 ///////////////////////////////////////////

        /// <summary>
        /// 入力されたファイルが.datかどうか
        /// </summary>
        /// <param name="file">ファイル名</param>
        /// <param name="retErr">エラー時の戻り値</param>
        private bool CheckEntryFile(string file, ref string retErr)
        {
            bool bRet = true;
            retErr = "";

            // Equals is case-sensitive, so only the exact text ".dat" passes.
            if (!clsCommonUtil.getFileExtension(file).Equals(".dat"))
            {
                bRet = false;
                retErr = "- This file is invalid.\r\n";
            }

            return bRet;
        }
        #endregion
        #region データチェックに関する処理 ///////////////////////////////////////////

        /// <summary>
        /// 入力したデータの中に透過率が含まれているかどうか
        /// </summary>
        bool CheckTransmittanceEnable()
        {
            bool bRet = false;

            for (int ii = 0; ii < m_cPointData.arrData.Length; ii++)
            {
                // Zero or negative transmittance everywhere, or no data at all, returns false.
                if (m_cPointData.arrData[ii].Transmittance > 0)
                {
                    bRet = true;
                    break;
                }
            }
            return bRet;
        }
        #endregion

        #region ファイル読み込みに関する処理 ///////////////////////////////////////////
        /// <summary>
        /// Datを読み込む
        /// </summary>
        /// <param name="file">ファイル名</param>
        /// <param name="emOutput">出力値</param>
        /// <param name="bDebug">デバッグかどうか</param>
        /// <param name="retData">戻り値のデータ</param>
        /// <param name="retErr">エラーメッセージ（戻り値）</param>
        /// <returns>成功する場合にはtrue</returns>
        public bool LoadPlotFile(string file, emOutputType emOutput, bool bDebug, ref clsPlotData retData, ref string retErr)
        {
            bool bRet = false;
            retErr = "";
            retData = null;

            #region ファイルを読み込む
            // ファイルから変換処理
            string _errMsg = "";
            clsPlotData cPlot = new clsPlotData();
            // Each loader starts from a fresh clsPlotData so that a failed attempt leaves nothing
            // behind. Only the last loader's error message is returned.
            if (!clsDatUtil.LoadDatToNorleTor(file, ref cPlot, ref _errMsg))
            {
                cPlot = new clsPlotData();
                _errMsg = "";
                if (!clsDatUtil.LoadSubtractDataToAxis(file, ref cPlot, ref _errMsg))
                {
                    cPlot = new clsPlotData();
                    _errMsg = "";
                    if (!clsDatUtil.LoadSubtractDataToOthers(file, ref cPlot, ref _errMsg))
                    {
                        retErr = _errMsg;
                        return bRet;
                    }
                }
            }

            // 入力した出力値とファイルに記載されている出力方式が一致しているかどうか
            if (emOutput.Equals(emOutputType.Others))
            {
                // エラーは吐き出さず，とりあえずは読み込む
                bRet = true;
                // Others accepts any output type. A mismatch otherwise returns false with an empty
                // retErr.
                retData = new clsPlotData(cPlot);
            }
            else if (emOutput.Equals(cPlot.OutputType))
            {
                bRet = true;
                retData = new clsPlotData(cPlot);
            }
            #endregion

            return bRet;
        }

        /// <summary>
        /// 入力した値の近くにあるプロットの値を取得する
        /// </summary>
        clsData GetMainDataApproxmation(double dValue, clsPlotData cPlot)
        {
            clsData cRet = null;

            double dMINK = double.MaxValue;
            double dDiff = 0;
            clsData cNear = new clsData();

            for (int ii = 0; ii < cPlot.arrData.Length; ii++)
            {
                dDiff = Math.Abs(cPlot.arrData[ii].Col1 - dValue);
                if (dMINK > dDiff)
                {
                    // 差分の最小値値更新
                    cNear.Col1 = cPlot.arrData[ii].Col1;
                    // Only Col1 and Col2 are filled in the returned object. An empty array returns
                    // null.
                    cNear.Col2 = cPlot.arrData[ii].Col2;
                    dMINK = dDiff;
                }
            }

            // 最小値が更新された場合はデータを更新する
            if (!dMINK.Equals(double.MaxValue))
            {
                cRet = cNear;
            }

            return cRet;
        }
        #endregion

    }
}
