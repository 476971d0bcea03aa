/*
 * Fits the Guinier line ln I = ln I0 − (Rg²/3)·X² over a chosen point range of one file's data. It
 * uses least squares, weighted when every point has a sigma. It stores Rg, I0, I0/c, their
 * deviations, the ranges, the line's ends and the residuals in ResultData, which is a clone of the
 * result passed in. Fit clears the old values first, so a failed fit leaves NaN fields and Def
 * true. A successful fit marks the result as manual by clearing its autorg fields. GetRangeStr and
 * GetValStr turn a result into display text, and a non-finite value shows as "---".
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// Guinier 解析 (1 ファイル): ln I = ln I0 - (Rg^2/3) X^2 を指定点範囲で最小二乗近似し、結果を ResultData に持つ。
    /// 結果欄の表示文字列 (GetRangeStr / GetValStr) も作る。
    /// </summary>
    public class clsGuinierAnalysis
    {
        #region 定数
        private const string DEF_STR = "---";
        /// <summary>
        /// These digit counts are passed to clsCommonUtil.getFormatToString for ranges, the sRg
        /// limit, Rg and I0.
        /// </summary>
        private const int DIGIT_RANGE = 8;
        private const int DIGIT_SRGLIMIT = 2;
        private const int DIGIT_RG = 2;
        private const int DIGIT_I0 = 5;
        /// <summary>
        /// For example a deviation of 0.0123 is shown as "1.23E-2".
        /// </summary>
        private const string FORMAT_ERR = "0.00E+0";
        // 近似に必要な最少点数
        public const int MIN_POINT = 3;
        #endregion

        #region メンバ
        private string _sId;
        private string _sFile;
        private clsAnalysisData _cData;

        /// <summary>
        /// 解析結果 (元の結果の写し; 近似するとここが更新される)
        /// </summary>
        public clsAnaGuiResult ResultData { get; private set; }

        public clsAnalysisData Data { get { return _cData; } }

        public string ErrMsg { get; private set; } = "";
        #endregion

        #region コンストラクタ
        public clsGuinierAnalysis(string sId, string sFile, clsAnalysisData cData, clsAnaGuiResult cResult)
        {
            _sId = sId;
            _sFile = sFile;
            _cData = cData;
            // Cloning means fitting never changes the caller's result object. The caller reads the
            // new values through ResultData.
            ResultData = (cResult != null) ? cResult.Clone() : new clsAnaGuiResult();
        }
        #endregion

        #region 近似
        /// <summary>
        /// 点 iStart..iLast (0 始まり、両端含む) を近似する。ln I が無効な点は除く。
        /// 点が MIN_POINT 未満、または傾きが負でない (Rg が求まらない) 時は false で、結果の値は NaN になる
        /// </summary>
        public bool Fit(int iStart, int iLast)
        {
            clsAnaGuiResult cRes = ResultData;
            ErrMsg = "";

            ClearFit(cRes);
            // Swapping lets a reversed selection work: Fit(10, 4) fits points 4 to 10.
            if (iStart > iLast)
            {
                int iWork = iStart;
                iStart = iLast;
                iLast = iWork;
            }
            // If the data is empty, iLast becomes −1, no point is collected, and the fit fails on
            // the point count.
            iStart = Math.Max(iStart, 0);
            iLast = Math.Min(iLast, _cData.arrData.Count - 1);
            // The clamped point range is stored even when the fit fails below.
            cRes.cRangePt = new clsDblRange(iStart, iLast);

            // 重み 1/sigma(ln I)^2 = (I/sigma)^2; sigma がない点があれば重みなし
            List<double[]> arrPt = new List<double[]>();
            bool bWeight = true;
            for (int i = iStart; i <= iLast; i++)
            {
                stAnalysisData st = _cData.arrData[i];
                // Points with I ≤ 0 or an X² that is not usable are skipped, and they do not count
                // toward MIN_POINT.
                if (st.dI > 0 && clsCommonUtil.checkDoubleValueEnable(st.dFirstSq))
                {
                    // The third value, sigma/I, is the sigma of ln I, because d(ln I) = dI/I.
                    arrPt.Add(new double[] { st.dFirstSq, Math.Log(st.dI), st.dSigma / st.dI });
                    // A single accepted point with sigma ≤ 0 switches weighting off for every
                    // point.
                    bWeight &= st.dSigma > 0;
                }
            }

            if (arrPt.Count < MIN_POINT)
            {
                ErrMsg = string.Format("At least {0} points with I > 0 are needed for the Guinier fit.", MIN_POINT);
                return false;
            }

            double dS = 0, dSx = 0, dSy = 0, dSxx = 0, dSxy = 0;
            foreach (double[] arr in arrPt)
            {
                double dW = bWeight ? 1 / (arr[2] * arr[2]) : 1;
                dS += dW;
                dSx += dW * arr[0];
                dSy += dW * arr[1];
                dSxx += dW * arr[0] * arr[0];
                dSxy += dW * arr[0] * arr[1];
            }
            // Delta is zero when all X² values are equal, and the two quotients are then not
            // finite.
            double dDelta = dS * dSxx - dSx * dSx;
            double dSlope = (dS * dSxy - dSx * dSy) / dDelta;
            double dIntercept = (dSxx * dSy - dSx * dSxy) / dDelta;

            // A slope of zero or above gives no real Rg, because Rg = √(−3·slope).
            if (!clsCommonUtil.checkDoubleValueEnable(dSlope) || dSlope >= 0)
            {
                ErrMsg = "The Guinier plot does not fall in this range (slope >= 0): Rg can't be obtained.";
                return false;
            }

            // 標準偏差 (重みなしの時は残差の分散から推定)
            double dChi2 = 0;
            foreach (double[] arr in arrPt)
            {
                double dRes = arr[1] - (dSlope * arr[0] + dIntercept);
                dChi2 += dRes * dRes;
            }
            // With weights, the sigmas are taken as the true errors, so the scale is 1. Without
            // weights, the scale is the residual variance χ²/(n−2). Because MIN_POINT is 3, n−2 is
            // at least 1.
            double dScale = bWeight ? 1 : dChi2 / Math.Max(arrPt.Count - 2, 1);
            // Variance of the slope = scale·S/Δ, and variance of the intercept = scale·Sxx/Δ, from
            // the inverse of the normal matrix.
            double dSigSlope = Math.Sqrt(dScale * dS / dDelta);
            double dSigIntercept = Math.Sqrt(dScale * dSxx / dDelta);

            // For example a slope of −12 gives Rg = √36 = 6.
            double dRg = Math.Sqrt(-3 * dSlope);
            double dI0 = Math.Exp(dIntercept);
            double dConc = clsCommonUtil.checkDoubleValueEnable(cRes.Conc) ? cRes.Conc : _cData.dConc;

            cRes.Rg = dRg;
            // Because dRg/dslope = −1.5/Rg, σ_slope = 0.6 with Rg = 6 gives DRg = 0.15.
            cRes.DRg = 1.5 * dSigSlope / dRg;
            cRes.I0 = dI0;
            // Because d(e^b)/db = e^b, the relative error of I0 equals the intercept's sigma.
            cRes.DI0 = dI0 * dSigIntercept;
            cRes.I0PerC = cRes.I0 / dConc;
            cRes.DI0PerC = cRes.DI0 / dConc;

            cRes.cRangeX = new clsDblRange(_cData.arrData[iStart].dFirst, _cData.arrData[iLast].dFirst);
            cRes.cRangeXsq = new clsDblRange(_cData.arrData[iStart].dFirstSq, _cData.arrData[iLast].dFirstSq);
            // For example Q from 0.01 to 0.2 with Rg = 6 gives an sRg limit of 0.06 to 1.2.
            cRes.cSRgLimit = new clsDblRange(cRes.cRangeX.Min * dRg, cRes.cRangeX.Max * dRg);

            cRes.LineSlope = dSlope;
            cRes.LineIntercept = dIntercept;
            // The line's ends are in (X², ln I) coordinates, as floats for drawing.
            cRes.LineFromPos = new PointF((float)cRes.cRangeXsq.Min, (float)(dSlope * cRes.cRangeXsq.Min + dIntercept));
            cRes.LineToPos = new PointF((float)cRes.cRangeXsq.Max, (float)(dSlope * cRes.cRangeXsq.Max + dIntercept));
            cRes.LineEnable = true;
            cRes.Def = false;

            // 手動の近似 (autorg の結果ではない)
            cRes.emAutorg = emAutorgAppIndex.None;
            cRes.AutorgVersion = "";
            cRes.Quality = double.NaN;
            cRes.Aggregated = double.NaN;

            // This runs last because SetResidualError reads the LineSlope and LineIntercept just
            // stored.
            SetResidualError();
            return true;
        }

        /// <summary>
        /// 近似範囲の各点の残差 ln I - 直線 を ResidualError に入れる
        /// </summary>
        public void SetResidualError()
        {
            clsAnaGuiResult cRes = ResultData;
            cRes.ResidualError = new List<stAnaGuiResidualError>();
            // Without a usable point range the residual list stays empty.
            if (!clsCommonUtil.checkDoubleValueEnable(cRes.cRangePt.Min) || !clsCommonUtil.checkDoubleValueEnable(cRes.cRangePt.Max))
            {
                return;
            }
            // The stored range is cast to int and clamped to the data, so a range from an earlier
            // result cannot index past the end.
            for (int i = Math.Max((int)cRes.cRangePt.Min, 0); i <= Math.Min((int)cRes.cRangePt.Max, _cData.arrData.Count - 1); i++)
            {
                stAnalysisData st = _cData.arrData[i];
                // Unlike Fit, this step checks only I > 0 and does not check X².
                if (st.dI > 0)
                {
                    cRes.ResidualError.Add(new stAnaGuiResidualError(st.dFirstSq, Math.Log(st.dI) - (cRes.LineSlope * st.dFirstSq + cRes.LineIntercept)));
                }
            }
        }

        private void ClearFit(clsAnaGuiResult cRes)
        {
            // Id and FileName are set here from the constructor's values, so every fit result
            // carries them.
            cRes.Id = _sId;
            cRes.FileName = _sFile;
            cRes.Rg = double.NaN;
            cRes.DRg = double.NaN;
            cRes.I0 = double.NaN;
            cRes.DI0 = double.NaN;
            cRes.I0PerC = double.NaN;
            cRes.DI0PerC = double.NaN;
            cRes.Quality = double.NaN;
            cRes.Aggregated = double.NaN;
            cRes.cRangeX = new clsDblRange();
            cRes.cRangeXsq = new clsDblRange();
            cRes.cSRgLimit = new clsDblRange();
            cRes.LineSlope = double.NaN;
            cRes.LineIntercept = double.NaN;
            cRes.LineEnable = false;
            cRes.Def = true;
            cRes.ResidualError = new List<stAnaGuiResidualError>();
        }
        #endregion

        #region 表示文字列
        /// <summary>
        /// 範囲の表示 (RangeQ2, RangePt, RangeQ, Limit) "min - max"
        /// </summary>
        public string GetRangeStr(clsAnaGuiResult cRes, emValueMode emMode)
        {
            switch (emMode)
            {
                case emValueMode.RangeQ2: return GetRangeStr(cRes.cRangeXsq, clsCommonUtil.getFormatToString(DIGIT_RANGE));
                // Point indices are shown 1-based: a stored range of 0 to 9 reads "1 - 10".
                case emValueMode.RangePt: return GetRangeStr(new clsDblRange(cRes.cRangePt.Min + 1, cRes.cRangePt.Max + 1), "0");
                case emValueMode.RangeQ: return GetRangeStr(cRes.cRangeX, clsCommonUtil.getFormatToString(DIGIT_RANGE));
                case emValueMode.Limit: return GetRangeStr(cRes.cSRgLimit, clsCommonUtil.getFormatToString(DIGIT_SRGLIMIT));
            }
            return DEF_STR;
        }

        /// <summary>
        /// 値の表示 (Rg, I0, I0PerC は "値 ± 標準偏差"; Quality, Aggregated は値のみ)
        /// </summary>
        public string GetValStr(clsAnaGuiResult cRes, emValueMode emMode)
        {
            switch (emMode)
            {
                case emValueMode.Rg: return GetValStr(cRes.Rg, cRes.DRg, clsCommonUtil.getFormatToString(DIGIT_RG));
                case emValueMode.I0: return GetValStr(cRes.I0, cRes.DI0, clsCommonUtil.getFormatToString(DIGIT_I0));
                case emValueMode.I0PerC: return GetValStr(cRes.I0PerC, cRes.DI0PerC, clsCommonUtil.getFormatToString(DIGIT_I0));
                // Quality and Aggregated have no deviation, so NaN is passed and no ± part is
                // added.
                case emValueMode.Quality: return GetValStr(cRes.Quality, double.NaN, "0.00");
                case emValueMode.Aggregated: return GetValStr(cRes.Aggregated, double.NaN, "0");
            }
            return DEF_STR;
        }

        private string GetRangeStr(clsDblRange cRange, string sFormat)
        {
            if (!clsCommonUtil.checkDoubleValueEnable(cRange.Min) || !clsCommonUtil.checkDoubleValueEnable(cRange.Max))
            {
                return DEF_STR;
            }
            return cRange.Min.ToString(sFormat) + " - " + cRange.Max.ToString(sFormat);
        }

        private string GetValStr(double dVal, double dErr, string sFormat)
        {
            if (!clsCommonUtil.checkDoubleValueEnable(dVal))
            {
                return DEF_STR;
            }
            string sRet = dVal.ToString(sFormat);
            // The "±" and deviation part is added only when the deviation is usable. Otherwise the
            // value is shown alone.
            if (clsCommonUtil.checkDoubleValueEnable(dErr))
            {
                sRet += " \u00b1 " + dErr.ToString(FORMAT_ERR);
            }
            return sRet;
        }
        #endregion
    }
}
