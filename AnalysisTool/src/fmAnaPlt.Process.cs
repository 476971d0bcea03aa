/*
 * Computes per-file scaling factors that bring each entry of m_arrAnalysisList onto a chosen
 * reference entry. There are three ways to do it: match each entry's intensity at the reference's
 * peak position, match peak values, or average point-by-point intensity ratios over a range. Each
 * factor goes both to cShowData.dFactor and to column 5 of dgPltFileList at the same row index.
 * ShowSettingForm opens fmAnaPltSettings, and on OK ProcessSetting sends the chosen emSettingMode
 * to the redraw, scale, data output, Guinier result output or capture handler, which read their
 * options from m_cSettingInfo. Long outputs and Autorg runs go through a modal fmProgress, and its
 * dialog result decides success. Log builders produce line lists headed by a title and
 * GetLogFormInfo, and ShowGuiAnaForm stores a Guinier dialog result for the selected file at the
 * same list index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using Microsoft.Win32;
using NorleTor.Properties;
using clsImgAggrPrj;

namespace NorleTor
{
    public partial class fmAnaPlt : Form
    {

        #region プロパティ

        #endregion

        #region "関数"

        #region 分析

        /// <summary>範囲内のピーク値を取得する</summary>
        /// <param name="cAna">[Input] 分析データ(clsAnalysisInfo)</param>
        /// <param name="emCls">[Input] プロット種類(emAnaPltMode)</param>
        /// <param name="cRange">[Input] 算出範囲(clsDblRange)</param>
        private double GetPeakValueToRange(clsAnalysisInfo cAna, emAnaPltMode emCls, clsDblRange cRange)
        {
            // NaN is the result whenever the mode is not one of the three handled below or the
            // lookup fails, so callers test it with clsCommonUtil.checkDoubleValueEnable before
            // dividing by it.
            double dRet = double.NaN;
            emMaxMinType emTyp = emMaxMinType.None;
            clsDblRange cRangeRet = new clsDblRange(double.NaN, double.NaN);
            clsDblRange cRangeVal = new clsDblRange(double.NaN, double.NaN);

            switch (emCls)
            {
                case emAnaPltMode.Log:
                    emTyp = emMaxMinType.I;
                    break;

                case emAnaPltMode.Kratky:
                    emTyp = emMaxMinType.IQ2;
                    break;

                case emAnaPltMode.Guinier:
                    emTyp = emMaxMinType.I;
                    break;
            }

            if (!emTyp.Equals(emMaxMinType.None))
            {
                // Guinier plots use squared X, so its range is searched with GetMaxMinToRangeXSq;
                // Log and Kratky search plain X with GetMaxMinToRangeX.
                switch (emCls)
                {
                    case emAnaPltMode.Log:
                    case emAnaPltMode.Kratky:
                        //Max取得
                        if (cAna.cOrgData.GetMaxMinToRangeX(cRange, emTyp, ref cRangeVal, ref cRangeRet))
                        {
                            // The fourth ref argument carries the value range, so its Max is the
                            // peak value; GetPeakLocToRange passes its ranges in the same
                            // positions and takes Y from that one.
                            dRet = cRangeRet.Max;
                        }
                        break;

                    case emAnaPltMode.Guinier:
                        //Max取得
                        if (cAna.cOrgData.GetMaxMinToRangeXSq(cRange, emTyp, ref cRangeVal, ref cRangeRet))
                        {
                            dRet = cRangeRet.Max;
                        }
                        break;
                }
            }

            return dRet;
        }

        /// <summary>最大値・最小値を取得する</summary>
        /// <param name="cAna">[Input] 分析データ(clsAnalysisInfo)</param>
        /// <param name="cRange">[Input] 算出範囲(clsDblRange)</param>
        private void GetPeakLocToRange(clsAnalysisInfo cAna, emAnaPltMode emCls, clsDblRange cRange, ref PointF retPeak)
        {
            // Uses the same mode-to-type mapping and search method as GetPeakValueToRange but
            // returns the peak's position as well as its value. retPeak is reset to (0,0) first,
            // so an unhandled mode or failed lookup hands the caller that point rather than the
            // previous one.
            retPeak = new PointF();
            emMaxMinType emTyp = emMaxMinType.None;
            clsDblRange cRangeRet = new clsDblRange(double.NaN, double.NaN);
            clsDblRange cRangeVal = new clsDblRange(double.NaN, double.NaN);

            switch (emCls)
            {
                case emAnaPltMode.Log:
                    emTyp = emMaxMinType.I;
                    break;

                case emAnaPltMode.Kratky:
                    emTyp = emMaxMinType.IQ2;
                    break;

                case emAnaPltMode.Guinier:
                    emTyp = emMaxMinType.I;
                    break;
            }

            if (!emTyp.Equals(emMaxMinType.None))
            {
                switch (emCls)
                {
                    case emAnaPltMode.Log:
                    case emAnaPltMode.Kratky:
                        //Max取得
                        if (cAna.cOrgData.GetMaxMinToRangeX(cRange, emTyp, ref cRangeRet, ref cRangeVal))
                        {
                            // The third ref argument's Max becomes X and the fourth's Max becomes
                            // Y; both are narrowed to float for the PointF.
                            retPeak.X = (float)cRangeRet.Max;
                            retPeak.Y = (float)cRangeVal.Max;
                        }
                        break;

                    case emAnaPltMode.Guinier:
                        //Max取得
                        if (cAna.cOrgData.GetMaxMinToRangeXSq(cRange, emTyp, ref cRangeRet, ref cRangeVal))
                        {
                            retPeak.X = (float)cRangeRet.Max;
                            retPeak.Y = (float)cRangeVal.Max;
                        }
                        break;
                }
            }
        }

        /// <summary>X軸が一致するstAnalysisData要素を返す。存在無いときはX軸が一番近いステータス、但し計算はできない。</summary>
        private stAnalysisData GetStDataToValX(stAnalysisData arrStd, stAnalysisData[] arrData, emAnaPltMode emCls)
        {
            // Nearest-neighbour match by X: a linear scan over arrData keeps the element with the
            // smallest absolute X difference, comparing dFirst for Log and Kratky and dFirstSq for
            // Guinier. Example: reference X 0.050 against 0.040, 0.052 and 0.060 gives differences
            // 0.010, 0.002 and 0.010, so 0.052 is chosen. An empty arrData returns a default
            // stAnalysisData.
            stAnalysisData stRet = new stAnalysisData();
            double dVal = 0.0;
            switch (emCls)
            {
                case emAnaPltMode.Log:
                case emAnaPltMode.Kratky:
                    dVal = arrStd.dFirst;
                    break;

                case emAnaPltMode.Guinier:
                    dVal = arrStd.dFirstSq;
                    break;
            }

            double dSide = 0;
            // Starts at double.MaxValue so the first finite difference replaces it.
            double dBaseSide = double.MaxValue;
            for (int ix = 0; ix < arrData.Length; ix++)
            {
                double dValR = 0.0;
                switch (emCls)
                {
                    case emAnaPltMode.Log:
                    case emAnaPltMode.Kratky:
                        dValR = arrData[ix].dFirst;
                        break;

                    case emAnaPltMode.Guinier:
                        dValR = arrData[ix].dFirstSq;
                        break;
                }
                dSide = Math.Abs(dValR - dVal);
                // Strict less-than keeps the first of equally near points. In modes other than the
                // three handled, both X values stay 0, so the first element is returned.
                if (dSide < dBaseSide)
                {
                    stRet = arrData[ix];
                    dBaseSide = dSide;
                }
            }

            return stRet;
        }

        /// <summary>stAnalysisDataより倍率を取得する。NaNの時は算出できない</summary>
        /// <param name="retVal">[Output]Out 倍率出力</param>
        /// <returns>true:取得成功/false:取得失敗(分母が0と未定義)</returns>
        private bool GetMagnificationValue(stAnalysisData stStd, stAnalysisData stData, emAnaPltMode emCls, ref double retVal)
        {
            // Ratio of reference to target intensity, using dI for Log and Guinier and dIQ2 for
            // Kratky. Example: reference I 12 and target I 4 give 3, so multiplying the target by
            // 3 meets the reference. A zero or negative value on either side returns false with 0;
            // this also covers modes outside the switch, because both values stay 0.
            bool bRet = false;
            retVal = 0.0;
            double dStd = 0.0;
            double dVal = 0.0;
            switch (emCls)
            {
                case emAnaPltMode.Log:
                case emAnaPltMode.Guinier:
                    dStd = stStd.dI;
                    dVal = stData.dI;
                    break;

                case emAnaPltMode.Kratky:
                    dStd = stStd.dIQ2;
                    dVal = stData.dIQ2;
                    break;
            }


            if (dStd <= 0 || dVal <= 0)
            {
                bRet = false;
                retVal = 0;
            }
            else
            {
                bRet = true;
                retVal = dStd / dVal;
            }

            return bRet;
        }

        /// <summary>stAnalysisDataの配列より、倍率を返す</summary>
        /// <param name="arrStd">[Input]Input 基準stAnalysisData[]</param>
        /// <param name="arrData">[Input]Input stAnalysisData[]</param>
        private double GetFactorToRange(stAnalysisData[] arrStd, stAnalysisData[] arrData, emAnaPltMode emCls)
        {
            // Mean of the per-point ratios: every reference point is paired with its nearest
            // target point, and only pairs for which GetMagnificationValue succeeds are summed and
            // counted. Example: ratios 3.0 and 2.8 plus one failed pair give 5.8 / 2 = 2.9.
            double dRet = 0.0;
            double dValMag = 0.0;
            int iCnt = 0;
            for (int ix = 0; ix < arrStd.Length; ix++)
            {
                stAnalysisData stNear = GetStDataToValX(arrStd[ix], arrData, emCls);
                double dMag = 0.0;
                if(GetMagnificationValue(arrStd[ix], stNear, emCls, ref dMag))
                {
                    dValMag += dMag;
                    iCnt++;
                    // Tab-separated trace of the index, the reference X, X² and I, the matched X,
                    // X² and I, and the ratio for this pair.
                    string stLog = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", ix,arrStd[ix].dFirst, arrStd[ix].dFirstSq, arrStd[ix].dI, stNear.dFirst, stNear.dFirstSq, stNear.dI, dMag);
                }
            }
            // When no pair succeeded the sum stays 0, so the result is 0 and the division by a
            // zero count is not reached.
            if(dValMag > 0)
            {
                dRet = dValMag / iCnt;
            }
            return dRet;
        }

        /// <summary>スケーリング用の倍率を設定する</summary>
        /// <param name="iStdIdx">[Input]基準のArray要素</param>
        /// <param name="cRange">[Input]範囲</param>
        private bool SetFactorToRange(int iStdIdx, clsDblRange cRange, ref string retErr)
        {
            // Range-fit scaling: the reference entry's points inside cRange are compared with each
            // entry's own points in that range, the reference itself included. An entry with no
            // points in range keeps its previous factor.
            retErr = "";
            bool bRet = false;
            clsAnalysisInfo CAnaStd = m_arrAnalysisList[iStdIdx];

            List<stAnalysisData> arrStAnaData = new List<stAnalysisData>();
            //範囲内のリストに変換する
            try
            {
                // GetArrDataToRange fills the list with the reference's points in cRange. A false
                // return and an empty list both end the method with false and no factor change.
                if (CAnaStd.cOrgData.GetArrDataToRange(cRange, ref arrStAnaData) && arrStAnaData.Count > 0)
                {
                    //リスト分だけ走る
                    for (int ix = 0; ix < m_arrAnalysisList.Count; ix++)
                    {
                        List<stAnalysisData> arrStAnaDataTarget = new List<stAnalysisData>();
                        //範囲内のリストに変換する
                        if (m_arrAnalysisList[ix].cOrgData.GetArrDataToRange(cRange, ref arrStAnaDataTarget) && arrStAnaDataTarget.Count > 0)
                        {
                            // The target's own emClass, not the form's, selects which X and
                            // intensity fields are compared.
                            double dFactor = GetFactorToRange(arrStAnaData.ToArray(), arrStAnaDataTarget.ToArray(), m_arrAnalysisList[ix].emClass);
                            //倍率を替える
                            m_arrAnalysisList[ix].cShowData.dFactor = dFactor;
                            // Grid row ix is written for list index ix, so dgPltFileList rows must
                            // stay in the same order as m_arrAnalysisList; column 5 shows the
                            // factor with _cOutput.DigitConcFactor digits.
                            dgPltFileList[5, ix].Value = dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                        }
                    }
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                // An exception inside the loop, such as a missing grid row, becomes retErr and a
                // false result, while factors already set before it stay in place.
                retErr = "- " + e.Message;
                bRet = false;
            }

            return bRet;
        }

        /// <summary>[ピークで合わせる]スケーリング用の倍率を設定する</summary>
        /// <param name="iStdIdx">[Input]基準のArray要素</param>
        /// <param name="cRange">[Input]タイトル表示のX´ピーク範囲</param>
        private bool SetFactorToPeakLoc(int iStdIdx, clsDblRange cRange, ref string retErr)
        {
            // Peak-position scaling: the reference's highest point in cRange fixes a position X
            // and value Y, then every entry is scaled so its value at that X equals Y. Example:
            // reference peak Y 8 and a target value of 2 at the same X give factor 4. If the peak
            // Y fails the check, nothing changes and false is returned.
            retErr = "";
            bool bRet = false;
            clsAnalysisInfo CAnaStd = m_arrAnalysisList[iStdIdx];

            //ピーク地点Clsを取得する
            PointF cPeak = new PointF();

            try
            {
                //範囲からタイトルの最大値・最小値の位置を取得
                GetPeakLocToRange(CAnaStd, m_cAnaFrmData.emClass, cRange, ref cPeak);
                if (clsCommonUtil.checkDoubleValueEnable(cPeak.Y))
                {
                    //ピーク地点の±範囲を取得する rangeをピークで再定義する
                    cRange = new clsDblRange(cPeak.X, cPeak.X);


                    for (int ix = 0; ix < m_arrAnalysisList.Count; ix++)
                    {
                        double dPeak = 0;
                        // Both branches do the same work; modes other than Log, Kratky and Guinier
                        // set no factor but still report success.
                        switch (m_cAnaFrmData.emClass)
                        {
                            case emAnaPltMode.Log:
                            case emAnaPltMode.Kratky:
                                dPeak = GetPeakValueToRange(m_arrAnalysisList[ix], m_cAnaFrmData.emClass, cRange);
                                if(clsCommonUtil.checkDoubleValueEnable(dPeak))
                                {
                                    double dFactor = cPeak.Y / dPeak;
                                    m_arrAnalysisList[ix].cShowData.dFactor = dFactor;
                                    dgPltFileList[5, ix].Value = dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                                }
                                break;
                            case emAnaPltMode.Guinier:
                                dPeak = GetPeakValueToRange(m_arrAnalysisList[ix], m_cAnaFrmData.emClass, cRange);
                                if (clsCommonUtil.checkDoubleValueEnable(dPeak))
                                {
                                    double dFactor = cPeak.Y / dPeak;
                                    m_arrAnalysisList[ix].cShowData.dFactor = dFactor;
                                    dgPltFileList[5, ix].Value = dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                                }
                                break;
                        }
                    }
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                retErr = "- " + e.Message;
                bRet = false;
            }

            return bRet;
        }

        /// <summary>[ピーク値で合わせる]スケーリング用の倍率を設定する</summary>
        /// <param name="iStdIdx">[Input]基準のArray要素</param>
        /// <param name="cRange">[Input]タイトル表示のY'ピーク範囲</param>
        private bool SetFactorToPeakVal(int iStdIdx, clsDblRange cRange, ref string retErr)
        {
            // Peak-value scaling: the maximum in cRange is found for the reference and for each
            // entry separately, wherever it lies, and factor = reference peak / entry peak.
            // Example: 10 against 5 gives 2. Entries whose peak is not a usable number keep their
            // old factor.
            retErr = "";
            bool bRet = false;
            clsAnalysisInfo CAnaStd = m_arrAnalysisList[iStdIdx];

            //ピーク地点Clsを取得する
            double dPeak = double.NaN;

            try
            {
                //範囲からタイトルの最大値・最小値の位置を取得
                dPeak = GetPeakValueToRange(CAnaStd, m_cAnaFrmData.emClass, cRange);
                if (clsCommonUtil.checkDoubleValueEnable(dPeak))
                {
                    for (int ix = 0; ix < m_arrAnalysisList.Count; ix++)
                    {
                        // The same range and form class apply to every entry, including the
                        // reference, whose factor comes out as its peak divided by itself, 1.
                        double dPeakTargetVal = GetPeakValueToRange(m_arrAnalysisList[ix], m_cAnaFrmData.emClass, cRange);
                        if (clsCommonUtil.checkDoubleValueEnable(dPeakTargetVal))
                        {
                            double dFactor = dPeak / dPeakTargetVal;
                            m_arrAnalysisList[ix].cShowData.dFactor = dFactor;
                            dgPltFileList[5, ix].Value = dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                        }
                    }
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                retErr = "- " + e.Message;
                bRet = false;
            }

            return bRet;
        }

        /// <summary>スケーリング用の倍率をリセットする</summary>
        private void ResetFactorValue()
        {
            // Every entry returns to factor 1.0 in both the list and the grid, then UpdateFactor
            // redraws the chart.
            for (int ix = 0; ix < m_arrAnalysisList.Count; ix++)
            {
                m_arrAnalysisList[ix].cShowData.dFactor = 1.0;
                // The grid is read back into the list during the redraw, so it gets the factor too.
                dgPltFileList[5, ix].Value = (1.0).ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
            }
            UpdateFactor();
        }

        #endregion

        #region プロット

        /// <summary>プロット枠のあるグラフを更新する（設定を変えた場合に使用する）</summary>
        private void UpdateFactor()
        {
            // SetArrAnalysisListToMem runs first, then UpdatePlot runs between
            // clsGuiUtil.BeginUpdate and EndUpdate on chtMain, the same bracket the other redraw
            // paths here use.
            SetArrAnalysisListToMem();
            clsGuiUtil.BeginUpdate(chtMain);
            UpdatePlot();
            clsGuiUtil.EndUpdate(chtMain);
        }


        /// <summary>
        /// 設定項目を表示する
        /// <param name="emSet">[Input]表示したい設定の種類</param>
        /// </summary>
        private bool ShowSettingForm(emSettingMode emSet)
        {
            // Returns false without opening the dialog when CheckDataCount fails.
            if (!CheckDataCount())
                return false;

            //設定値を入力する
            clsSettingInfo cSet = SetDefSettingInfo();
            // Defaults built from the current plot are replaced by m_cSettingInfo.Clone() once
            // stored settings exist, so the dialog starts from those.
            if (m_cSettingInfo != null)
            {
                cSet = m_cSettingInfo.Clone();
            }


            //グラフの最大値・最小値X' *XはLogだったらLogX表示
            string sLblX = "";
            // With a logarithmic X axis the label is prefixed with Log and the unit is left off;
            // otherwise the label is followed by m_sChartLabelXUnit.
            if (_bLogX)
            {
                sLblX = "Log" + _sChartLabelX;
            }
            else
            {
                sLblX = _sChartLabelX + m_sChartLabelXUnit;
            }

            // The dialog receives this form, the mode, the settings, m_arrDataRange, the axis
            // label, both log flags and the debug flag.
            fmAnaPltSettings dlg = new fmAnaPltSettings(this, emSet, cSet, m_arrDataRange, sLblX, _bLogX, _bLogY, m_bDebug);

            //サブフォームを表示する
            DialogResult result = dlg.ShowDialog(this);

            //サブフォームを閉じる
            dlg.Dispose();

            // The dialog is disposed before the chosen action runs; the handlers then read
            // m_cSettingInfo, not the local cSet. The return value is true only for OK.
            if (result == DialogResult.OK)
            {
                ProcessSetting(emSet);
            }

            GC.Collect();
            return result == DialogResult.OK;
        }


        #endregion

        #region save
        /// <summary>指定された設定モードのステータス文字を返す</summary>
        /// <param name="emSet">[Input]design変更内容</param>
        private string GetStatusMsg(emSettingMode emSet)
        {
            // Maps each setting mode to its status-bar text; other modes give an empty string.
            string sRet = "";
            switch (emSet)
            {
                case emSettingMode.Range:
                    sRet = "Drawing...";
                    break;

                case emSettingMode.OutData:
                    sRet = "Outputting...";
                    break;

                case emSettingMode.OutResult:
                    sRet = "Outputting result...";
                    break;

                case emSettingMode.Capture:
                    sRet = "Capturing...";
                    break;

                case emSettingMode.Scale:
                    sRet = "Scaling...";
                    break;
            }
            return sRet;
        }


        /// <summary>設定用フォームから帰ってきた設定モードを精査、処理する</summary>
        /// <param name="emSet">[Input]design変更内容</param>
        private void ProcessSetting(emSettingMode emSet)
        {
            //必要な出力情報
            bool bSuccess = false;
            // A successful Range shows no message and other successes show a completion notice.
            // Any failure shows the failure line, followed by sErr when a handler filled it. A
            // mode outside the switch leaves bSuccess false and so reports failure.
            bool bResMsg = true;
            string sMsg = "";
            string sErr = "";

            try
            {
                switch (emSet)
                {
                    case emSettingMode.Range:
                        bSuccess = procEntryRange(ref sErr);
                        // Range only redraws the chart, so its success is not announced.
                        bResMsg = false;
                        break;

                    case emSettingMode.OutData:
                        bSuccess = procEntryOutput(ref sErr);
                        break;

                    case emSettingMode.OutResult:
                        bSuccess = procEntryOutResult(ref sErr);
                        break;

                    case emSettingMode.Capture:
                        bSuccess = procEntryCapture(ref sErr);
                        break;

                    case emSettingMode.Scale:
                        bSuccess = procEntryScale(ref sErr);
                        break;
                }
            }
            catch (Exception e)
            {
                sMsg = e.Message;
                bSuccess = false;
            }

            if (bSuccess)
            {
                if (bResMsg)
                {
                    sMsg = "The operation is completed." + "\r\n";
                }
            }
            else
            {
                sMsg = "The operation was failed." + "\r\n";
                if (sErr.Length > 0)
                {
                    sMsg += sErr;
                }
            }

            if (sMsg.Length > 0)
            {
                clsCommonUtil.showMsg(sMsg);
            }
        }

        /// <summary>出力範囲決定</summary>
        private bool procEntryRange(ref string retErr)
        {

            // Applies the graph settings: plot type and point marking are copied into m_emPltType
            // and m_bPltMark, which SetCaptureImageLog reads later, then the plot and Guinier line
            // are redrawn and the visible area is set. It always returns true.
            retErr = "";

            //ステータスバー表示
            SetStatuslbl("Graph settings...");

            m_emPltType = m_cSettingInfo.emRngPltType;
            m_bPltMark = m_cSettingInfo.bRngPltMark;
            //処理開始
            pnlAction_Show(true);
            // Refresh lets the action panel paint before the redraw work starts.
            this.Refresh();

            //再描画準備
            clsGuiUtil.BeginUpdate(chtMain);

            DrawPlot();
            DrawGuinierLine();

            // The start corner becomes the rounded minimum and the last corner the rounded
            // maximum, both set before SetScaleArea runs.
            Set_PLT_SHOW_VAL(false, m_cSettingInfo.cRngStart.X, m_cSettingInfo.cRngStart.Y);
            Set_PLT_SHOW_VAL(true, m_cSettingInfo.cRngLast.X, m_cSettingInfo.cRngLast.Y);

            SetScaleArea();

            //再描画有効化
            clsGuiUtil.EndUpdate(chtMain);

            //処理終了
            pnlAction_Show(false);

            SetStatusDone();
            this.Refresh();

            return true;
        }

        /// <summary>範囲を丸めて代入する</summary>
        private void Set_PLT_SHOW_VAL(bool bMax, double dX, double dY)
        {
            // Rounds both coordinates to _cOutput.DigitRange digits, passing mode 1 for the
            // maximum corner and 2 for the minimum, and stores the result as a float PointF in
            // PLT_SHOW_VAL_MAX or PLT_SHOW_VAL_MIN.
            double dX1 = 0.0;
            double dY1 = 0.0;
            if (bMax)
            {
                dX1 = clsCommonUtil.getRoundNumeric(dX, _cOutput.DigitRange, 1);
                dY1 = clsCommonUtil.getRoundNumeric(dY, _cOutput.DigitRange, 1);
                PLT_SHOW_VAL_MAX = new PointF((float)dX1, (float)dY1);
            }
            else
            {
                dX1 = clsCommonUtil.getRoundNumeric(dX, _cOutput.DigitRange, 2);
                dY1 = clsCommonUtil.getRoundNumeric(dY, _cOutput.DigitRange, 2);
                PLT_SHOW_VAL_MIN = new PointF((float)dX1, (float)dY1);
            }
        }


        /// <summary>Scaling</summary>
        private bool procEntryScale(ref string retErr)
        {
            // The status text follows iSclFitMode: 0 is peak fitting and 1 range fitting; any
            // other value leaves just "Scale ".
            retErr = "";

            string sScMod = "Scale ";
            if (m_cSettingInfo.iSclFitMode == 0)
            {
                sScMod += "peak fitting...";
            }
            else if (m_cSettingInfo.iSclFitMode == 1)
            {
                sScMod += "range fitting...";
            }
            //ステータスバー表示

            SetStatuslbl(sScMod);

            //処理開始
            pnlAction_Show(true, 2);
            this.Refresh();

            List<string> arrLog = new List<string>();
            arrLog.Clear();
            // Log lines are built from m_cSettingInfo before SetFactorToScale runs.
            SetScaleLog(ref arrLog);


            // SetFactorToScale computes the factors, and its result and retErr are passed back to
            // ProcessSetting unchanged.
            bool bRes = SetFactorToScale(ref retErr);

            //処理終了
            pnlAction_Show(false);

            SetStatusDone();
            this.Refresh();

            return bRes;
        }

        /// <summary>出力処理</summary>
        private bool procEntryOutput(ref string retErr)
        {

            // SetOutputData is called before the prompt, which shows m_cOutput.sPath. Any answer
            // other than Yes, including No, ends with an interruption message and false.
            retErr = "";

            SetOutputData();

            //出力する確認ダイアログ
            if (clsCommonUtil.showMsg("Output the data under the following folder?\r\n\r\n" + "[" + m_cOutput.sPath + "]" + "\r\n", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                retErr = "Processing was interrupted." + "\r\n";
                return false;
            }

            // SetArrAnalysisListToDG runs before the background output; the Guinier result path
            // below does not call it.
            SetArrAnalysisListToDG();

            //処理開始
            pnlAction_Show(true, 2);

            //ステータスバー表示
            SetStatuslbl("Output analysis data...");
            this.Refresh();

            //ログ出力内容
            List<string> arrLog = new List<string>();
            arrLog.Clear();
            SetOutputAnalysisLog(emSettingMode.OutData, ref arrLog);

            // Success is decided by the progress dialog result inside OutputAnalysisPrc.
            bool bRes = OutputAnalysisPrc();

            //処理終了
            pnlAction_Show(false);


            SetStatusDone();
            this.Refresh();

            return bRes;
        }

        /// <summary>出力処理 Guinier Result</summary>
        private bool procEntryOutResult(ref string retErr)
        {
            // Follows the same sequence as procEntryOutput, but writes Guinier results through
            // OutputGuinierResultPrc and does not call SetArrAnalysisListToDG.
            retErr = "";

            SetOutputData();

            //出力する確認ダイアログ
            if (clsCommonUtil.showMsg("Output the data under the following folder?\r\n\r\n" + "[" + m_cOutput.sPath + "]" + "\r\n", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                retErr = "Processing was interrupted." + "\r\n";
                return false;
            }

            //処理開始
            pnlAction_Show(true, 2);

            //ステータスバー表示
            SetStatuslbl("Output Guinier result data...");
            this.Refresh();

            //ログ出力内容
            List<string> arrLog = new List<string>();
            arrLog.Clear();
            SetOutputAnalysisLog(emSettingMode.OutResult, ref arrLog);

            bool bRes = OutputGuinierResultPrc();

            //処理終了
            pnlAction_Show(false);


            //処理終了ステータス表示
            SetStatusDone();

            this.Refresh();

            return bRes;
        }

        /// <summary>画像キャプチャ処理</summary>
        private bool procEntryCapture(ref string retErr)
        {
            retErr = "";

            //処理開始
            pnlAction_Show(true, 2);
            //ステータスバー表示
            SetStatuslbl("Output capture image...");
            this.Refresh();

            //ログ出力内容
            List<string> arrLog = new List<string>();
            arrLog.Clear();
            SetCaptureImageLog(ref arrLog);

            


            // Captures the chart to sCapFile with the info flag, info position (0 top, 1 bottom)
            // and image size from m_cSettingInfo; CapturePlot's result and retErr are returned as
            // they are.
            bool bRes = CapturePlot(m_cSettingInfo.sCapFile, m_cSettingInfo.bCapInfo, m_cSettingInfo.iCapInfoSpace, m_cSettingInfo.iCapImgWidth, m_cSettingInfo.iCapImgHeight, ref retErr);

            //処理終了
            pnlAction_Show(false);

           

            //処理終了ステータス表示
            SetStatusDone();
            

            this.Refresh();

            return bRes;
        }

        /// <summary>
        /// Builds default settings from the current chart state. The visible corners
        /// PLT_SHOW_VAL_MIN and MAX give the display range and the default scaling X span. The
        /// chart's current size gives the capture size and its H/W ratio, e.g. 600 / 800 = 0.75.
        /// PLT_ALL_VAL_MIN and MAX give the reset range.
        /// </summary>
        private clsSettingInfo SetDefSettingInfo()
        {
            clsSettingInfo cSetting = new clsSettingInfo();

            //表示範囲
            double dMinX = PLT_SHOW_VAL_MIN.X;
            double dMaxX = PLT_SHOW_VAL_MAX.X;
            cSetting.cRngStart = new PointF((float)dMinX, PLT_SHOW_VAL_MIN.Y);              //[出力設定範囲-グラフ表示範囲:開始位置:x' :描画有り確定範囲]
            cSetting.cRngLast = new PointF((float)dMaxX, PLT_SHOW_VAL_MAX.Y);             //[出力設定範囲-グラフ表示範囲:終了位置:x' :描画有り確定範囲]

            //出力設定-グラフ種類
            cSetting.emRngPltType = SeriesChartType.Line;

            //出力設定-スケーリング
            cSetting.cSclRange = new clsDblRange(dMinX, dMaxX);

            //出力設定-画像データの出力先パス
            cSetting.sOutPath = "";

            //出力設定-個別に出力
            cSetting.bOutIndiv = true;

            //出力設定-一個のファイルにして出力
            cSetting.bOutCollect = false;

            //出力設定-ファイル名
            cSetting.sOutCollect = "";

            //画像キャプチャ-情報
            cSetting.bCapInfo = true;

            //画像キャプチャ-情報位置（0:上, 1:下）
            cSetting.iCapInfoSpace = 0;

            //画像キャプチャ-表示範囲
            cSetting.bCapScale = true;

            //画像キャプチャ-画像幅
            cSetting.iCapImgWidth = chtMain.Width;

            //画像キャプチャ-画像高さ
            cSetting.iCapImgHeight = chtMain.Height;

            //画像キャプチャ-表示比率H/W
            cSetting.dCapImgRaito = (double)cSetting.iCapImgHeight / (double)cSetting.iCapImgWidth;

            //画像キャプチャ-画像名
            cSetting.sCapFile = "";

            //グラフ初期表示範囲
            cSetting.cDefResetRangeStart = new PointF((float)PLT_ALL_VAL_MIN.X, PLT_ALL_VAL_MIN.Y);
            cSetting.cDefResetRangeLast = new PointF((float)PLT_ALL_VAL_MAX.X, PLT_ALL_VAL_MAX.Y);


            return cSetting;
        }

        #endregion

        #region プロセス

        /// <summary>バックグラウンドのOutput出力プロセス</summary>
        private bool OutputGuinierResultPrc()
        {
            // Runs bwOutputGuinierResult_DoWork under a modal fmProgress: Cancel means
            // interrupted, Abort takes the dialog's ErrMsg, and any other result counts as
            // success. The error is shown here, so when called through ProcessSetting a failure is
            // followed by its general failure message as well.
            bool bRet = true;
            string sErr = "";
            fmProgress frmWaiting = new fmProgress("", bwOutputGuinierResult_DoWork);
            frmWaiting.Text = "Output Guinier result";
            DialogResult retval = frmWaiting.ShowDialog(this);

            if (retval == DialogResult.Cancel)
            {
                sErr = "Processing was interrupted.";
                bRet = false;
            }
            else if (retval == DialogResult.Abort)
            {
                sErr = frmWaiting.ErrMsg;
                bRet = false;
            }
            frmWaiting.Dispose();


            if (!bRet)
            {
                clsCommonUtil.showMsg(sErr);
            }


            GC.Collect();

            return bRet;
        }

        /// <summary>バックグラウンドのOutput出力プロセス-全てAutorg算出</summary>
        private bool AutorgAllPrc()
        {
            // Same progress pattern for bwAutorgAll_DoWork: on failure the message is shown here
            // and false is returned.
            bool bRet = true;
            string sErr = "";
            fmProgress frmWaiting = new fmProgress("", bwAutorgAll_DoWork);
            frmWaiting.Text = "Autorg all list files.";
            DialogResult retval = frmWaiting.ShowDialog(this);

            if (retval == DialogResult.Cancel)
            {
                sErr = "Processing was interrupted.";
                bRet = false;
            }
            else if (retval == DialogResult.Abort)
            {
                sErr = frmWaiting.ErrMsg;
                bRet = false;
            }
            frmWaiting.Dispose();


            if (!bRet)
            {
                clsCommonUtil.showMsg(sErr);
            }


            GC.Collect();

            return bRet;
        }

        /// <summary>バックグラウンドのOutput出力プロセス Autorg_kek算出</summary>
        private bool AutorgKekAllPrc()
        {
            // Same progress pattern for bwAutorgKekAll_DoWork, with its own dialog title.
            bool bRet = true;
            string sErr = "";
            fmProgress frmWaiting = new fmProgress("", bwAutorgKekAll_DoWork);
            frmWaiting.Text = "Autorg_kek all list files.";
            DialogResult retval = frmWaiting.ShowDialog(this);

            if (retval == DialogResult.Cancel)
            {
                sErr = "Processing was interrupted.";
                bRet = false;
            }
            else if (retval == DialogResult.Abort)
            {
                sErr = frmWaiting.ErrMsg;
                bRet = false;
            }
            frmWaiting.Dispose();


            if (!bRet)
            {
                clsCommonUtil.showMsg(sErr);
            }


            GC.Collect();

            return bRet;
        }

        /// <summary>バックグラウンドのOutput出力プロセス</summary>
        private bool OutputAnalysisPrc()
        {
            // Same progress pattern for bwOutputAnalysis_DoWork, called from procEntryOutput.
            bool bRet = true;
            string sErr = "";
            fmProgress frmWaiting = new fmProgress("", bwOutputAnalysis_DoWork);
            frmWaiting.Text = "Output Analysis";
            DialogResult retval = frmWaiting.ShowDialog(this);

            if (retval == DialogResult.Cancel)
            {
                sErr = "Processing was interrupted.";
                bRet = false;
            }
            else if (retval == DialogResult.Abort)
            {
                sErr = frmWaiting.ErrMsg;
                bRet = false;
            }
            frmWaiting.Dispose();


            if (!bRet)
            {
                clsCommonUtil.showMsg(sErr);
            }


            GC.Collect();

            return bRet;
        }

        /// <summary>
        /// Meant to be called inside a DoWork handler between steps. It returns true to continue.
        /// When cancellation is pending it sets e.Cancel and returns false, so the handler can
        /// return and the worker completes as cancelled.
        /// </summary>
        private bool CheckRunProcCancel(BackgroundWorker bw, DoWorkEventArgs e)
        {
            bool bRet = false;
            if (bw.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                bRet = true;
            }
            return bRet;
        }

        #endregion

        #region log


        /// <summary>LOG出力文を作成する</summary>
        private void SetOutputAnalysisLog(emSettingMode emMode, ref List<string> retArrLog)
        {
            // Clears retArrLog, then adds a title, the form info, the output path, the single-file
            // name when m_cOutput.bCollect is set, and the file count. Modes other than OutData
            // and OutResult leave the title as "Output .".
            retArrLog.Clear();


            string sLog = "";
            string sOutLog = "";
            string sSubTitle = "";
            switch (emMode)
            {
                case emSettingMode.OutData:
                    sOutLog = "analysis data";
                    break;
                case emSettingMode.OutResult:
                    sOutLog = "Guinier result";
                    break;
            }

            sSubTitle = "Output " + sOutLog + ".";
            retArrLog.Add(sSubTitle);
            retArrLog.Add(GetLogFormInfo());
            retArrLog.Add(" - Output: " + m_cOutput.sPath);

            if (m_cOutput.bCollect)
            {
                sLog = " - One File: " + m_cOutput.sCollectFile;
                retArrLog.Add(sLog);
            }

            // The count covers every list entry, while the per-file lines below include only
            // enabled ones.
            retArrLog.Add(" - File: " + clsCommonUtil.getFileNumStr(m_arrAnalysisList.Count));

            for (int ix = 0; ix < m_arrAnalysisList.Count; ix++)
            {
                if (m_arrAnalysisList[ix].bEnable)
                {
                    sLog = " -- " + m_arrAnalysisList[ix].sFileName;
                    // Factor and concentration use the same DigitConcFactor format as the grid.
                    sLog = sLog + " Factor=" + m_arrAnalysisList[ix].cShowData.dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                    sLog = sLog + " Conc=" + m_arrAnalysisList[ix].cShowData.dConc.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                    retArrLog.Add(sLog);
                }
            }
        }

        /// <summary>LOG出力文を作成する</summary>
        private void SetCaptureImageLog(ref List<string> retArrLog)
        {
            // Lists the capture file, information position and plot size from m_cSettingInfo, and
            // the plot type from the form fields set by procEntryRange.
            retArrLog.Clear();


            string sRes = "";

            retArrLog.Add("Output capture image.");
            retArrLog.Add(GetLogFormInfo());
            retArrLog.Add(" - File: " + m_cSettingInfo.sCapFile);

            // Information is None when bCapInfo is off or iCapInfoSpace is neither 0 nor 1.
            sRes = "None";
            if (m_cSettingInfo.bCapInfo)
            {
                if (m_cSettingInfo.iCapInfoSpace == 0)
                    sRes = "Top";
                else if (m_cSettingInfo.iCapInfoSpace == 1)
                    sRes = "Bottom";
            }

            retArrLog.Add(" - Information: " + sRes);

            sRes = " - Plot size X=" + m_cSettingInfo.iCapImgWidth.ToString()
                    + " Y=" + m_cSettingInfo.iCapImgHeight.ToString();
            retArrLog.Add(sRes);

            sRes = "";
            // Line gets +Point when markers are on; chart types other than Line and Point log an
            // empty type.
            if (m_emPltType.Equals(SeriesChartType.Line))
            {
                sRes = "Line";
                if (m_bPltMark)
                    sRes += "+Point";
            }
            else if (m_emPltType.Equals(SeriesChartType.Point))
            {
                sRes = "Point";
            }

            retArrLog.Add(" - Plot type: " + sRes);
        }


        /// <summary>LOG出力文を作成する</summary>
        private void SetScaleLog(ref List<string> retArrLog)
        {
            // The title comes from iSclFitMode, with empty mode text for values other than 0 and
            // 1, followed by the form info and the scaling range.
            retArrLog.Clear();

            string sMode = "";
            if (m_cSettingInfo.iSclFitMode == 0)
                sMode = "Peak fit";
            else if (m_cSettingInfo.iSclFitMode == 1)
                sMode = "Range fit";

            retArrLog.Add("Scale: " + sMode);
            retArrLog.Add(GetLogFormInfo());

            // The range bounds use the default double ToString, not the DigitRange rounding used
            // for the display bounds.
            string sRange = " - Range: "
                    + m_cSettingInfo.cSclRange.Min.ToString()
                    + " - " + m_cSettingInfo.cSclRange.Max.ToString()
                    ;
            retArrLog.Add(sRange);
        }

        /// <summary>LOG出力文を作成する-全てAutorg</summary>
        /// <param name="bKek">[Input]Autorg _kekのチェック</param>
        /// <param name="retArrLog">[Output]LOG出力</param>
        private void SetAllAutorgLog(bool bKek, ref List<string> retArrLog)
        {
            // The title gains _kek when bKek is set; unlike SetOutputAnalysisLog, every file is
            // listed here whether enabled or not.
            string sSubTitle = "";
            sSubTitle = "Analysis all Autorg";
            if (bKek)
            {
                sSubTitle += "_kek";
            }

            retArrLog.Clear();
            retArrLog.Add(sSubTitle);
            retArrLog.Add(GetLogFormInfo());
            retArrLog.Add(" - File: " + clsCommonUtil.getFileNumStr(m_arrAnalysisList.Count));

            for (int ix = 0; ix < m_arrAnalysisList.Count; ix++)
            {
                retArrLog.Add(" -- " + m_arrAnalysisList[ix].sFileName);
            }
        }

        /// <summary>LOG出力文を作成する</summary>
        /// <param name="sFile">[Input]算出したファイル名</param>
        /// <param name="bSuccess">[Input]成否判定</param>
        /// <param name="bKek">[Input]Autorg _kekのチェック</param>
        /// <param name="retArrLog">[Output]LOG出力</param>
        private void SetAutorgLog(string sFile, bool bSuccess, bool bKek, string sVersion, ref List<string> retArrLog)
        {
            // One result entry: a title with optional _kek and sVersion, the form info, then the
            // file name followed by OK. or NG.
            string sSubTitle = "";
            sSubTitle = "Analysis Autorg";
            if (bKek)
            {
                sSubTitle += "_kek";
            }
            sSubTitle = sSubTitle + " - " + sVersion;
            retArrLog.Clear();


            string sRes = "OK.";
            if (!bSuccess)
                sRes = "NG.";

            retArrLog.Add(sSubTitle);
            retArrLog.Add(GetLogFormInfo());
            retArrLog.Add(" - File: " + sFile + " ..." + sRes);
        }

        /// <summary>LOG出力文を作成する</summary>
        private void SetAddFileLog(List<string> arrAdd, ref List<string> retArrLog)
        {
            // Lists the number of added files and then each name from arrAdd.
            retArrLog.Clear();
            retArrLog.Add("Analysis FileList Add");
            retArrLog.Add(GetLogFormInfo());

            retArrLog.Add(" - File: " + clsCommonUtil.getFileNumStr(arrAdd.Count));
            for (int ix = 0; ix < arrAdd.Count; ix++)
            {
                retArrLog.Add(" -- " + arrAdd[ix]);
            }
        }

        /// <summary>LOG出力文を作成する</summary>
        private void SetDelFileLog(string sDelFile, ref List<string> retArrLog)
        {
            // Records the deleted file name after the form info.
            retArrLog.Clear();
            retArrLog.Add("Analysis FileList Delete");
            retArrLog.Add(GetLogFormInfo());

            retArrLog.Add(" - File: " + sDelFile);
        }

        /// <summary>LOG出力文を作成する-フォーム情報</summary>
        private string GetLogFormInfo()
        {
            // The shared second line of every log list: the form name, the class name from
            // _cAnaPlt.GetClassName with false, and the form's window handle.
            string sLog = " - Form: " + m_cAnaFrmData.sName + "/"
                + " Class: " + _cAnaPlt.GetClassName(m_cAnaFrmData.emClass, false) + "/"
                + " Hwnd: " + m_cAnaFrmData.hwndFrm.ToString();

            return sLog;
        }


        #endregion

        #region guinier

        /// <summary>
        /// Opens the Guinier analysis dialog for the entry at m_iFileListSelectIndex, which must be
        /// a valid index in both m_arrAnalysisList and m_arrAnaGuiResult. The Q range passed in
        /// spans the whole data (PLT_ALL_VAL), not the visible area, and cRes and bAuto seed the
        /// analysis.
        /// </summary>
        private void ShowGuiAnaForm(clsAnaGuiResult cRes, bool bAuto = false)
        {
            clsAnalysisInfo cAnaInfo = this.m_arrAnalysisList[m_iFileListSelectIndex];


            clsDblRange cQR = new clsDblRange(PLT_ALL_VAL_MIN.X, PLT_ALL_VAL_MAX.X);
            clsGuinierAnalysis cGuinierAna = new clsGuinierAnalysis(cAnaInfo.sId, cAnaInfo.sFileName, cAnaInfo.cOrgData, cRes);
            fmGuiAnalysis dlg = new fmGuiAnalysis(bAuto, cGuinierAna, _cConfPrc, this.m_cAnaFrmData, cQR, cAnaInfo.sDate, FORM_MAIN.AppName, FORM_MAIN.Version, FORM_MAIN.SAVE_FILE_EXTENSION, cRes.emAutorg, m_bDebug);

            DialogResult result = dlg.ShowDialog(this);

            dlg.Dispose();

            // Only an OK result is kept. The old result is removed and the new one inserted at the
            // same index, so results stay aligned with the file list. The result view is then
            // refreshed through sbvGuiResult_Scroll with null arguments, and the plot, Guinier
            // line and scale area are redrawn.
            if (result == DialogResult.OK)
            {
                this.m_arrAnaGuiResult.RemoveAt(m_iFileListSelectIndex);
                this.m_arrAnaGuiResult.Insert(m_iFileListSelectIndex, cGuinierAna.ResultData);
                this.sbvGuiResult_Scroll(null, null);
                clsGuiUtil.BeginUpdate(chtMain);
                DrawPlot();             //プロットを再描画
                DrawGuinierLine();      //補正線を再描画
                SetScaleArea();
                clsGuiUtil.EndUpdate(chtMain);

                chtMain.Refresh();
            }

            GC.Collect();
        }


        #endregion



        #endregion
    }
}
