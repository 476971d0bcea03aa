using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Security.Principal;
using System.Linq;
using System.Windows.Forms;
using clsImgAggrPrj;
using System.Runtime.Versioning;

namespace NorleTor
{
    public partial class fmAnaPlt : Form
    {
        /// <summary>
        /// Uses decimal.MinValue as a double, about -7.9e28, instead of double.MinValue.
        /// MAX_CHART_VALUE is the positive counterpart.
        /// </summary>
        private static readonly double MIN_CHART_VALUE = Convert.ToDouble(decimal.MinValue);

        private static readonly double MAX_CHART_VALUE = Convert.ToDouble(decimal.MaxValue);
    }

    /// <summary>
    /// Holds a fitted straight line: slope, intercept and the two end positions. After Clear it is
    /// disabled and every value is zero.
    /// </summary>
    public class clsGuinierLine : ICloneable
    {
        public Boolean bEnable = false;
        public Double dSlope = 0;
        public Double dIntercept = 0;
        public PointF cFromPos = new PointF();
        public PointF cToPot = new PointF();
        public clsGuinierLine Clone()
        {
            clsGuinierLine clone = new clsGuinierLine()
            {
                bEnable = this.bEnable,
                dSlope = this.dSlope,
                dIntercept = this.dIntercept,
                cFromPos = new PointF(this.cFromPos.X, this.cFromPos.Y),
                cToPot = new PointF(this.cToPot.X, this.cToPot.Y)
            };
            return clone;
        }

        /// <summary>
        /// The untyped interface call forwards to the typed Clone, so both calls give the same
        /// copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public void Clear()
        {
            this.bEnable = false;
            this.dSlope = 0;
            this.dIntercept = 0;
            this.cFromPos = new PointF();
            this.cToPot = new PointF();
        }
    }

    /// <summary>
    /// Pairs an X squared position with the residual at that position. Both values default to 0.
    /// </summary>
    public struct stAnaGuiResidualError
    {
        public double Xsq;
        public double ResidualError;

        public stAnaGuiResidualError(double dXsq = 0, double dResidualError = 0)
        {
            this.Xsq = dXsq;
            this.ResidualError = dResidualError;
        }

    }

    public class clsAnalysisInfo : ICloneable
    {
        public Boolean bEnable = false;
        public String sId = "";           // ID or Label
        public Boolean bStd = false;           // 보정전 흑은 보정후
        public int iColor = 0;          // 그래프 표시 색상
        public String sFileName = "";           // File Name

        public String sOutputType = "";     // "1D", "2D", "Guinier", "GuinierInt" 구분용
        public String sDate = "";           // File Time

        

        public clsAnalysisData cOrgData = new clsAnalysisData();       // 원본 Data
        public clsAnalysisData cShowData = new clsAnalysisData();      // 보여질 처리된 Data


        /// <summary>
        /// Copies the two data holders through their own Clone, so the copy's lists can be changed
        /// without touching this object's lists.
        /// </summary>
        public clsAnalysisInfo Clone()
        {
            clsAnalysisInfo clone = new clsAnalysisInfo()
            {
                bEnable = this.bEnable,
                sId = this.sId,
                bStd = this.bStd,
                iColor = this.iColor,
                sFileName = this.sFileName,
                sOutputType = this.sOutputType,
                sDate = this.sDate,
                emClass = this.emClass,

                cOrgData = this.cOrgData.Clone(),
                cShowData = this.cShowData.Clone(),
            };
            return clone;
        }

        public emAnaPltMode emClass = emAnaPltMode.None;

        object ICloneable.Clone() 
        {
            return this.Clone();
        }

        public void Clear()
        {
            this.bEnable = false;
            this.sId = "";
            this.bStd = false;
            this.iColor = 0;
            this.sFileName = "";

            this.sOutputType = "";
            this.sDate = "";
            this.emClass = emAnaPltMode.None;

            // The existing data objects are emptied in place, so anything else holding cOrgData or
            // cShowData sees them emptied too. Clone, by contrast, hands out copies.
            this.cOrgData.Clear();
            this.cShowData.Clear();
        }
    }

    public class clsAnalysisData : ICloneable
    {
        public List<stAnalysisData> arrData = new List<stAnalysisData>();

        public double dConc = 0;       // Conc.

        public double dMulti = 0;      // Multi Offset
        public double dFactor = 0;     // Multi Factor

        public clsAnalysisData Clone()
        {
            clsAnalysisData clone = new clsAnalysisData();

            clone.dFactor = this.dFactor;
            clone.dMulti = this.dMulti;
            clone.dConc = this.dConc;
            // An empty source leaves the clone with its own new empty list. In both branches the
            // clone never shares its list with this object, so adding or removing points in one
            // leaves the other unchanged.
            if(this.arrData.Count > 0 )
            {
                clone.arrData = new List<stAnalysisData>(this.arrData);
            }

            return clone;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public void Clear()
        {
            dConc = 0;
            dMulti = 0;
            dFactor = 0;

            // The list object is kept and only emptied, so a reference taken earlier from arrData
            // stays attached to this object.
            this.arrData.Clear();
        }

        /// <summary>
        /// Returns the stored X (or X squared) value nearest to dApprox, or NaN when arrData is
        /// empty. Ties keep the earlier point because the test is strict: with X values 1, 2, 3 and
        /// dApprox 2.5, the result is 2. Only X and Xsq select a column; for any other emType
        /// dTempVal stays 0 for every point.
        /// </summary>
        public double GetAxisXValToApprox(emMaxMinType emType, double dApprox)
        {
            double retVal = Double.NaN;

            double dTempStart = 0;
            double dTempEnd = 0;
            double dTempVal = 0;

            dTempEnd = Double.MaxValue;
            dTempVal = 0;

            double dCompVal = dApprox;

            for (int i = 0; i < this.arrData.Count; i++)
            {
                switch (emType)
                {
                    case emMaxMinType.X: dTempVal = this.arrData[i].dFirst; break;
                    case emMaxMinType.Xsq: dTempVal = this.arrData[i].dFirstSq; break;
                }

                // Math.Abs of a NaN difference is NaN, and NaN < x is always false, so a point
                // whose value is NaN is never picked. A NaN dApprox makes every difference NaN,
                // and the method returns NaN.
                dTempStart = Math.Abs(dTempVal - dCompVal);

                if(dTempStart < dTempEnd)
                {
                    retVal = dTempVal;
                    dTempEnd = dTempStart;
                }
            }

            return retVal;
        }

        // emMaxMinType 에 해당하는 최대값과 최소값을 찾아서 리턴 
        public clsDblRange GetMaxMin(emMaxMinType emType)
        {
            double MaxVal = Double.NaN;
            double MinVal = Double.NaN;

            // An empty list, or an emType without a case, returns a range made of two NaNs.
            if (this.arrData.Count > 0)
            {
                switch (emType)
                {
                    case emMaxMinType.X:
                        MaxVal = this.arrData.Max(a => a.dFirst);
                        MinVal = this.arrData.Min(a => a.dFirst);

                        // Only finite values take part here. If the list has points but every one
                        // of them is NaN or infinite, the filtered sequence is empty and Max
                        // throws InvalidOperationException.
                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dFirst) && !Double.IsInfinity(a.dFirst)).Max(a => a.dFirst);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dFirst) && !Double.IsInfinity(a.dFirst)).Min(a => a.dFirst);
                        break;
                    case emMaxMinType.Xsq:
                        MaxVal = this.arrData.Max(a => a.dFirstSq);
                        MinVal = this.arrData.Min(a => a.dFirstSq);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dFirstSq) && !Double.IsInfinity(a.dFirstSq)).Max(a => a.dFirstSq);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dFirstSq) && !Double.IsInfinity(a.dFirstSq)).Min(a => a.dFirstSq);
                        break;
                    case emMaxMinType.LogX:
                        MaxVal = this.arrData.Max(a => a.dLogFirst);
                        MinVal = this.arrData.Min(a => a.dLogFirst);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dLogFirst) && !Double.IsInfinity(a.dLogFirst)).Max(a => a.dLogFirst);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dLogFirst) && !Double.IsInfinity(a.dLogFirst)).Min(a => a.dLogFirst);
                        break;
                    case emMaxMinType.I:
                        MaxVal = this.arrData.Max(a => a.dI);
                        MinVal = this.arrData.Min(a => a.dI);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dI) && !Double.IsInfinity(a.dI)).Max(a => a.dI);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dI) && !Double.IsInfinity(a.dI)).Min(a => a.dI);
                        break;
                    case emMaxMinType.Sigma:
                        MaxVal = this.arrData.Max(a => a.dSigma);
                        MinVal = this.arrData.Min(a => a.dSigma);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dSigma) && !Double.IsInfinity(a.dSigma)).Max(a => a.dSigma);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dSigma) && !Double.IsInfinity(a.dSigma)).Min(a => a.dSigma);
                        break;
                    case emMaxMinType.LogI:
                        MaxVal = this.arrData.Max(a => a.dLogI);
                        MinVal = this.arrData.Min(a => a.dLogI);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dLogI) && !Double.IsInfinity(a.dLogI)).Max(a => a.dLogI);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dLogI) && !Double.IsInfinity(a.dLogI)).Min(a => a.dLogI);
                        break;
                    case emMaxMinType.LogSigma:
                        MaxVal = this.arrData.Max(a => a.dLogSigma);
                        MinVal = this.arrData.Min(a => a.dLogSigma);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dLogSigma) && !Double.IsInfinity(a.dLogSigma)).Max(a => a.dLogSigma);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dLogSigma) && !Double.IsInfinity(a.dLogSigma)).Min(a => a.dLogSigma);
                        break;
                    case emMaxMinType.IQ2:
                        MaxVal = this.arrData.Max(a => a.dIQ2);
                        MinVal = this.arrData.Min(a => a.dIQ2);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dIQ2) && !Double.IsInfinity(a.dIQ2)).Max(a => a.dIQ2);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dIQ2) && !Double.IsInfinity(a.dIQ2)).Min(a => a.dIQ2);
                        break;
                    case emMaxMinType.IQ2Sigma:
                        MaxVal = this.arrData.Max(a => a.dIQ2Sigma);
                        MinVal = this.arrData.Min(a => a.dIQ2Sigma);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dIQ2Sigma) && !Double.IsInfinity(a.dIQ2Sigma)).Max(a => a.dIQ2Sigma);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dIQ2Sigma) && !Double.IsInfinity(a.dIQ2Sigma)).Min(a => a.dIQ2Sigma);
                        break;
                    case emMaxMinType.LnI:
                        MaxVal = this.arrData.Max(a => a.dLnI);
                        MinVal = this.arrData.Min(a => a.dLnI);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dLnI) && !Double.IsInfinity(a.dLnI)).Max(a => a.dLnI);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dLnI) && !Double.IsInfinity(a.dLnI)).Min(a => a.dLnI);
                        break;
                    case emMaxMinType.LnSigma:
                        MaxVal = this.arrData.Max(a => a.dLnSigma);
                        MinVal = this.arrData.Min(a => a.dLnSigma);

                        MaxVal = this.arrData.Where(a => !Double.IsNaN(a.dLnSigma) && !Double.IsInfinity(a.dLnSigma)).Max(a => a.dLnSigma);
                        MinVal = this.arrData.Where(a => !Double.IsNaN(a.dLnSigma) && !Double.IsInfinity(a.dLnSigma)).Min(a => a.dLnSigma);
                        break;

                }
            }
            return new clsDblRange(MinVal, MaxVal);
        }

        /// <summary>
        /// Fills retArrData with the points whose X lies inside cRangeX, bounds included, in their
        /// stored order. The caller's list is cleared first, so its old contents are lost even when
        /// nothing matches. A NaN X or a NaN bound never passes the test. Returns true only when at
        /// least one point was copied.
        /// </summary>
        public bool GetArrDataToRange(clsDblRange cRangeX, ref List<stAnalysisData> retArrData)
        {
            retArrData.Clear();

            bool retVal = false;

            for (int i = 0; i < this.arrData.Count; i++)
            {
                if (this.arrData[i].dFirst >= cRangeX.Min && this.arrData[i].dFirst <= cRangeX.Max)
                {
                    stAnalysisData stTemp = this.arrData[i];

                    retArrData.Add(stTemp);
                }
                else
                {
                    String sTemp = "[" + i.ToString() + "] dFirst=" + this.arrData[i].dFirst.ToString();
                    sTemp += " RangeX Min=" + cRangeX.Min.ToString() + " Max=" + cRangeX.Max.ToString();
                }

            }
            if (retArrData.Count > 0) retVal = true;


            return retVal;
        }

        /// <summary>
        /// Scans only points whose X lies inside cRangeX, bounds included. Both out ranges are
        /// reset to NaN first, so when no point falls in the window the method returns false and
        /// the caller sees NaN ranges.
        /// </summary>
        public bool GetMaxMinToRangeX(clsDblRange cRangeX, emMaxMinType emType, ref clsDblRange retMaxMinX, ref clsDblRange retMaxMin)
        {
            bool retVal = false;

            retMaxMin = new clsDblRange(Double.NaN, Double.NaN);
            retMaxMinX = new clsDblRange(Double.NaN, Double.NaN);

            double dTempMaxVal = Double.NaN;
            double dTempMinVal = Double.NaN;

            double dTempMaxX = Double.NaN;
            double dTempMinX = Double.NaN;

            for (int i = 0; i < this.arrData.Count; i++)
            {

                // Range X안에 해당하는 값만 계산
                if (this.arrData[i].dFirst >= cRangeX.Min && this.arrData[i].dFirst <= cRangeX.Max)
                {
                    double dVal = 0;
                    double dValOrg = 0;
                    switch (emType)
                    {
                        case emMaxMinType.X: dVal = this.arrData[i].dFirst; break;
                        case emMaxMinType.Xsq: dVal = this.arrData[i].dFirstSq; break;
                        case emMaxMinType.LogX: dVal = this.arrData[i].dLogFirst; break;
                        case emMaxMinType.I: dVal = this.arrData[i].dI; break;
                        case emMaxMinType.Sigma: dVal = this.arrData[i].dSigma; break;
                        case emMaxMinType.LogI: dVal = this.arrData[i].dLogI; break;
                        case emMaxMinType.LogSigma: dVal = this.arrData[i].dLogSigma; break;
                        case emMaxMinType.IQ2: dVal = this.arrData[i].dIQ2; break;
                        case emMaxMinType.IQ2Sigma: dVal = this.arrData[i].dIQ2Sigma; break;
                        case emMaxMinType.LnI: dVal = this.arrData[i].dLnI; break;
                        case emMaxMinType.LnSigma: dVal = this.arrData[i].dLnSigma; break;
                    }
                    // MaxX, MinX
                    dValOrg = this.arrData[i].dFirst;

                    // The running extremes start as NaN, and every comparison with NaN is false.
                    // Without this seeding step the comparisons below would never update them. The
                    // first point in the window fills both extremes.
                    if (!clsCommonUtil.checkDoubleValueEnable(dTempMinVal))
                    {
                        dTempMinVal = dVal;
                        dTempMinX = dValOrg;
                    }
                    if (!clsCommonUtil.checkDoubleValueEnable(dTempMaxVal))
                    {
                        dTempMaxVal = dVal;
                        dTempMaxX = dValOrg;
                    }
                    if (dTempMinVal > dVal)
                    {
                        dTempMinVal = dVal;
                        dTempMinX = dValOrg;
                    }
                    if (dTempMaxVal < dVal)
                    {
                        dTempMaxVal = dVal;
                        dTempMaxX = dValOrg;
                    }
                }
            }
            if (clsCommonUtil.checkDoubleValueEnable(dTempMinVal) && clsCommonUtil.checkDoubleValueEnable(dTempMaxVal))
            {
                if (dTempMaxVal < dTempMinVal)
                {
                    double dTempMin = dTempMinVal;
                    dTempMinVal = dTempMaxVal;
                    dTempMaxVal = dTempMin;
                }
                if (dTempMaxX < dTempMinX)
                {
                    double dTempMinXVal = dTempMinX;
                    dTempMinX = dTempMaxX;
                    dTempMaxX = dTempMinXVal;
                }

                retMaxMin = new clsDblRange(dTempMinVal, dTempMaxVal);
                retMaxMinX = new clsDblRange(dTempMinX, dTempMaxX);

                retVal = true;
            }



            return retVal;
        }


        /// <summary>
        /// Works like GetMaxMinToRangeX, but the window is tested on X squared and retMaxMinX holds
        /// X squared positions.
        /// </summary>
        public bool GetMaxMinToRangeXSq(clsDblRange cRangeXSq, emMaxMinType emType, ref clsDblRange retMaxMinX, ref clsDblRange retMaxMin)
        {
            bool retVal = false;

            retMaxMin = new clsDblRange(Double.NaN, Double.NaN);
            retMaxMinX = new clsDblRange(Double.NaN, Double.NaN);

            double dTempMaxVal = Double.NaN;
            double dTempMinVal = Double.NaN;

            double dTempMaxX = Double.NaN;
            double dTempMinX = Double.NaN;

            for (int i = 0; i < this.arrData.Count; i++)
            {

                // Range X안에 해당하는 값만 계산
                if (this.arrData[i].dFirstSq >= cRangeXSq.Min && this.arrData[i].dFirstSq <= cRangeXSq.Max)
                {
                    double dVal = 0;
                    double dValOrg = 0;
                    switch (emType)
                    {
                        case emMaxMinType.X: dVal = this.arrData[i].dFirst; break;
                        case emMaxMinType.Xsq: dVal = this.arrData[i].dFirstSq; break;
                        case emMaxMinType.LogX: dVal = this.arrData[i].dLogFirst; break;
                        case emMaxMinType.I: dVal = this.arrData[i].dI; break;
                        case emMaxMinType.Sigma: dVal = this.arrData[i].dSigma; break;
                        case emMaxMinType.LogI: dVal = this.arrData[i].dLogI; break;
                        case emMaxMinType.LogSigma: dVal = this.arrData[i].dLogSigma; break;
                        case emMaxMinType.IQ2: dVal = this.arrData[i].dIQ2; break;
                        case emMaxMinType.IQ2Sigma: dVal = this.arrData[i].dIQ2Sigma; break;
                        case emMaxMinType.LnI: dVal = this.arrData[i].dLnI; break;
                        case emMaxMinType.LnSigma: dVal = this.arrData[i].dLnSigma; break;
                    }
                    // MaxX, MinX
                    dValOrg = this.arrData[i].dFirstSq;

                    if (!clsCommonUtil.checkDoubleValueEnable(dTempMinVal))
                    {
                        dTempMinVal = dVal;
                        dTempMinX = dValOrg;
                    }
                    if (!clsCommonUtil.checkDoubleValueEnable(dTempMaxVal))
                    {
                        dTempMaxVal = dVal;
                        dTempMaxX = dValOrg;
                    }
                    if (dTempMinVal > dVal)
                    {
                        dTempMinVal = dVal;
                        dTempMinX = dValOrg;
                    }
                    if (dTempMaxVal < dVal)
                    {
                        dTempMaxVal = dVal;
                        dTempMaxX = dValOrg;
                    }
                }
            }
            if (clsCommonUtil.checkDoubleValueEnable(dTempMinVal) && clsCommonUtil.checkDoubleValueEnable(dTempMaxVal))
            {
                if (dTempMaxVal < dTempMinVal)
                {
                    double dTempMin = dTempMinVal;
                    dTempMinVal = dTempMaxVal;
                    dTempMaxVal = dTempMin;
                }
                if (dTempMaxX < dTempMinX)
                {
                    double dTempMinXVal = dTempMinX;
                    dTempMinX = dTempMaxX;
                    dTempMaxX = dTempMinXVal;
                }

                retMaxMin = new clsDblRange(dTempMinVal, dTempMaxVal);
                retMaxMinX = new clsDblRange(dTempMinX, dTempMaxX);

                retVal = true;
            }

            return retVal;

        }

        /// <summary>
        /// Snaps dVal to the nearest stored X and returns that point's index.
        /// </summary>
        public int GetIndexToAxisXVal(double dVal)
        {
            int retVal = -1;

            dVal = GetAxisXValToApprox(emMaxMinType.X, dVal);

            for (int i = 0; i < this.arrData.Count; i++)
            {
                // Exact equality works here because dVal was just taken from this same list. The
                // first index holding that value wins, and -1 comes back when the list is empty or
                // the input is NaN.
                if(this.arrData[i].dFirst == dVal)
                {
                    retVal = i;
                    break;
                }
            }

            return retVal;
        }

        public int GetIndexToAxisXVal(String sVal)
        {
            int retVal = -1;

            double dVal = Double.NaN;

            // TryParse follows the current culture, so the decimal separator depends on the
            // machine's settings. Text that does not parse gives -1.
            if(Double.TryParse(sVal, out dVal))
            {
                dVal = GetAxisXValToApprox(emMaxMinType.X, dVal);
                for (int i = 0; i < this.arrData.Count; i++)
                {
                   if(this.arrData[i].dFirst == dVal)
                    {
                        retVal = i;
                        break;
                    }
                }
            }

            return retVal;
        }

        public double GetAxisXValueToIndex(int idx)
        {
            double retVal = Double.NaN;
            

            // Any index outside the list, including -1 from the lookups, gives NaN.
            if(idx >= 0 && idx < this.arrData.Count)
            {
                retVal = this.arrData[idx].dFirst;
            }

            return retVal;
        }

        public int GetIndexToAxisXSqVal(double dVal)
        {
            int retVal = -1;

            dVal = GetAxisXValToApprox(emMaxMinType.Xsq, dVal);

            for (int i = 0; i < this.arrData.Count; i++)
            {
                if (this.arrData[i].dFirstSq == dVal)
                {
                    retVal = i;
                    break;
                }
            }

            return retVal;
        }

        public int GetIndexToAxisXSqVal(String sVal)
        {
            int retVal = -1;

            double dVal = Double.NaN;

            if (Double.TryParse(sVal, out dVal))
            {
                dVal = GetAxisXValToApprox(emMaxMinType.Xsq, dVal);
                for (int i = 0; i < this.arrData.Count; i++)
                {
                    if (this.arrData[i].dFirstSq == dVal)
                    {
                        retVal = i;
                        break;
                    }
                }
            }

            return retVal;
        }

        public void GetIndexRangeToAxisXSqRange(clsDblRange cRngXSq, ref clsDblRange cRetRng)
        {
            GetIndexRangeToAxisXSqRange(cRngXSq.Min, cRngXSq.Max, ref cRetRng);
        }
        /// <summary>
        /// Each bound is snapped to its nearest stored point on its own. The result holds indices,
        /// or -1 for an empty list. The indices are not reordered, so a list that is not sorted by
        /// X squared can give a start above the end.
        /// </summary>
        public void GetIndexRangeToAxisXSqRange(double dRngXSqMin, double dRngXSqMax, ref clsDblRange cRetRng)
        {

            cRetRng = new clsDblRange(Double.NaN, Double.NaN);

            int iStart = GetIndexToAxisXSqVal(dRngXSqMin);
            int iEnd = GetIndexToAxisXSqVal(dRngXSqMax);
            cRetRng = new clsDblRange(iStart, iEnd);
            return;
        }

        public double GetAxisXSqValueToIndex(int idx)
        {
            double retVal = Double.NaN;


            // Any index outside the list, including -1 from the lookups, gives NaN.
            if (idx >= 0 && idx < this.arrData.Count)
            {
                retVal = this.arrData[idx].dFirstSq;
            }

            return retVal;
        }

        public void GetIndexRangeToAxisXRange(clsDblRange cRngX, ref clsDblRange cRetRng)
        {
            GetIndexRangeToAxisXRange(cRngX.Min, cRngX.Max, ref cRetRng);
        }

        /// <summary>
        /// Works like the X squared version, but on X values.
        /// </summary>
        public void GetIndexRangeToAxisXRange(double dRngXMin, double dRngXMax, ref clsDblRange cRetRng)
        {
            cRetRng = new clsDblRange(Double.NaN, Double.NaN);

            int iStart = GetIndexToAxisXVal(dRngXMin);
            int iEnd = GetIndexToAxisXVal(dRngXMax);

            cRetRng = new clsDblRange(iStart, iEnd);
        }

    }
}
