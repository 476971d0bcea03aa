/*
 * Holds one file's Guinier fit outcome: the point range, the X and X² ranges, the sRg limit, Rg
 * and I0 with their deviations, the fitted line's ends, the autorg source and the per-point
 * residuals. Every value starts as NaN or empty, so a result that was never fitted shows as blank.
 * Clone gives each copy its own ranges and residual list, so editing one result never reaches
 * another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// Guinier 解析結果 (1 ファイル分)。Rg が NaN のあいだは結果なし。
    /// </summary>
    public class clsAnaGuiResult
    {
        public string Id = "";
        public string FileName = "";
        public string XType = "";

        /// <summary>
        /// clsGuinierAnalysis.ClearFit sets this back to true, and it becomes false only when Fit
        /// succeeds.
        /// </summary>
        public bool Def = true;
        public bool LineEnable = false;

        // 範囲 (ref で渡されるためフィールド)
        public clsDblRange cSRgLimit = new clsDblRange();
        public clsDblRange cRangePt = new clsDblRange();
        public clsDblRange cRangeX = new clsDblRange();
        public clsDblRange cRangeXsq = new clsDblRange();

        public double Rg = double.NaN;
        public double DRg = double.NaN;
        public double I0 = double.NaN;
        public double DI0 = double.NaN;
        public double I0PerC = double.NaN;
        public double DI0PerC = double.NaN;
        public double Conc = double.NaN;
        public double Quality = double.NaN;
        public double Aggregated = double.NaN;

        // 近似直線 (ln I = LineSlope * X^2 + LineIntercept)
        public double LineSlope = double.NaN;
        public double LineIntercept = double.NaN;
        public PointF LineFromPos = new PointF(float.NaN, float.NaN);
        public PointF LineToPos = new PointF(float.NaN, float.NaN);

        public emAutorgAppIndex emAutorg = emAutorgAppIndex.None;
        public string AutorgVersion = "";

        public List<stAnaGuiResidualError> ResidualError = new List<stAnaGuiResidualError>();

        /// <summary>
        /// ディープコピー
        /// </summary>
        public clsAnaGuiResult Clone()
        {
            // MemberwiseClone copies the value fields and strings, but it would leave the four
            // ranges and the list shared by reference, so the lines below rebuild them.
            clsAnaGuiResult cCls = (clsAnaGuiResult)this.MemberwiseClone();

            cCls.cSRgLimit = new clsDblRange(this.cSRgLimit.Min, this.cSRgLimit.Max);
            cCls.cRangePt = new clsDblRange(this.cRangePt.Min, this.cRangePt.Max);
            cCls.cRangeX = new clsDblRange(this.cRangeX.Min, this.cRangeX.Max);
            cCls.cRangeXsq = new clsDblRange(this.cRangeXsq.Min, this.cRangeXsq.Max);
            // This is a new list holding the same elements, so adding or removing residuals on the
            // copy leaves the original's list unchanged.
            cCls.ResidualError = new List<stAnaGuiResidualError>(this.ResidualError);

            return cCls;
        }
    }
}
