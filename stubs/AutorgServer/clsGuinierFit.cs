using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AutorgServer
{
    #region 解析条件
    /// <summary>
    /// autorg の入力トークン (ファイルとオプション) を読み取った結果
    /// </summary>
    public class clsAutorgOption
    {
        public int MinInterval = 3;
        public double SmaxRg = 1.3;
        public double SminRg = double.NaN;
        public bool Ssv = false;
        public bool Atsas = false;
        public bool Robust = false;
        public string Output = "";
        public List<string> Files = new List<string>();

        /// <summary>
        /// --mininterval=N --smaxrg=X --sminrg=X -f/--format csv|ssv (--format=X) -o/--output OUT (--output=X) -A -r, 他はファイル
        /// </summary>
        public static clsAutorgOption Parse(IList<string> arrToken, ref string sErr)
        {
            clsAutorgOption cOpt = new clsAutorgOption();
            for (int i = 0; i < arrToken.Count; i++)
            {
                string sTok = arrToken[i];
                string sVal = null;
                int iEq = sTok.IndexOf('=');
                string sKey = (sTok.StartsWith("--") && iEq > 0) ? sTok.Substring(0, iEq) : sTok;
                if (sKey != sTok)
                {
                    sVal = sTok.Substring(iEq + 1);
                }
                else if ((sKey == "-f" || sKey == "--format" || sKey == "-o" || sKey == "--output") && i + 1 < arrToken.Count)
                {
                    sVal = arrToken[++i];
                }

                switch (sKey)
                {
                    case "--mininterval":
                        if (!int.TryParse(sVal, NumberStyles.Integer, CultureInfo.InvariantCulture, out cOpt.MinInterval) || cOpt.MinInterval < 2)
                        {
                            sErr = "Bad --mininterval: " + sVal;
                            return null;
                        }
                        break;
                    case "--smaxrg":
                        if (!double.TryParse(sVal, NumberStyles.Float, CultureInfo.InvariantCulture, out cOpt.SmaxRg))
                        {
                            sErr = "Bad --smaxrg: " + sVal;
                            return null;
                        }
                        break;
                    case "--sminrg":
                        if (!double.TryParse(sVal, NumberStyles.Float, CultureInfo.InvariantCulture, out cOpt.SminRg))
                        {
                            sErr = "Bad --sminrg: " + sVal;
                            return null;
                        }
                        break;
                    case "-f":
                    case "--format":
                        if (sVal != "csv" && sVal != "ssv")
                        {
                            sErr = "Bad format (csv or ssv): " + sVal;
                            return null;
                        }
                        cOpt.Ssv = (sVal == "ssv");
                        break;
                    case "-o":
                    case "--output":
                        cOpt.Output = sVal ?? "";
                        break;
                    case "-A":
                    case "--ATSAS":
                        cOpt.Atsas = true;
                        break;
                    case "-r":
                    case "--robust":
                        cOpt.Robust = true;
                        break;
                    default:
                        cOpt.Files.Add(sTok);
                        break;
                }
            }
            return cOpt;
        }
    }
    #endregion

    #region Guinier 解析結果
    public class clsGuinierResult
    {
        public string File;
        public double Rg, RgStdev, I0, I0Stdev;
        public int FirstPoint, LastPoint;    // 1 始まり (ファイル中のデータ行の番号)
        public double Quality;
        public int Aggregated;
        public double MinQ, MaxQ;
    }
    #endregion

    #region Guinier 解析 (autorg)
    /// <summary>
    /// ln I = ln I0 − (Rg²/3)·q² の重み付き最小二乗 (重み (I/σ)²、σ がなければ 1) を
    /// mininterval 点以上の連続区間すべてで行い、q_max·Rg ≤ smaxrg (と q_min·Rg ≥ sminrg) を満たす区間のうち
    /// Quality が最大の区間を採る。
    /// Quality = Fidelity × Coverage (0..1):
    ///   Fidelity: σ があるとき exp(−max(0, χ²/(n−2) − 1)) (ノイズで説明できる残差なら 1、系統的なずれで下がる)、
    ///             σ がないとき決定係数 R²;
    ///   Coverage: 区間の点数 ÷ その Rg で q·Rg の条件を満たす点の数 (Guinier 領域をどれだけ使ったか)。
    /// Aggregated: 区間より低 q 側の点が平均して直線より 2 標準誤差以上上にある (低 q の立ち上がり = 凝集) とき 1、ほかは 0。
    /// RgStdev, I0Stdev: 傾き・切片の共分散 (σ があるときは 1/σ² の重み、ないときは残差分散で尺度) から。
    /// robust: 条件を満たす区間がないとき、q·Rg の条件を外して最良の区間を出す。
    /// </summary>
    public static class clsGuinierFit
    {
        private static readonly char[] DELIMITER = new char[] { '\t', ' ', ',' };

        /// <summary>
        /// .dat を読む (q, I, σ の列; # 行と数値でない行は読み飛ばす; 区切りはタブ・空白・カンマ; σ の列がない行があれば σ なし)
        /// </summary>
        public static bool ReadDat(string sFile, out double[] arrQ, out double[] arrI, out double[] arrS, ref string sErr)
        {
            List<double> lstQ = new List<double>(), lstI = new List<double>(), lstS = new List<double>();
            arrQ = arrI = arrS = null;
            string[] arrLine;
            try
            {
                arrLine = System.IO.File.ReadAllLines(sFile);
            }
            catch (Exception ex)
            {
                sErr = "Can't read " + sFile + ": " + ex.Message;
                return false;
            }
            bool bSigma = true;
            foreach (string sLine in arrLine)
            {
                string sTrim = sLine.Trim();
                if (sTrim.Length == 0 || sTrim.StartsWith("#"))
                {
                    continue;
                }
                string[] arrCol = sTrim.Split(DELIMITER, StringSplitOptions.RemoveEmptyEntries);
                double dQ, dI, dS = double.NaN;
                if (arrCol.Length < 2
                    || !double.TryParse(arrCol[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dQ)
                    || !double.TryParse(arrCol[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dI))
                {
                    continue;
                }
                if (arrCol.Length < 3 || !double.TryParse(arrCol[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dS))
                {
                    bSigma = false;
                }
                lstQ.Add(dQ);
                lstI.Add(dI);
                lstS.Add(dS);
            }
            if (lstQ.Count == 0)
            {
                sErr = "No data in " + sFile;
                return false;
            }
            arrQ = lstQ.ToArray();
            arrI = lstI.ToArray();
            arrS = bSigma ? lstS.ToArray() : null;
            return true;
        }

        /// <summary>
        /// ファイルを読み Guinier 解析する
        /// </summary>
        public static clsGuinierResult Autorg(string sFile, clsAutorgOption cOpt, ref string sErr)
        {
            double[] arrQ, arrI, arrS;
            if (!ReadDat(sFile, out arrQ, out arrI, out arrS, ref sErr))
            {
                return null;
            }
            clsGuinierResult cRes = Fit(arrQ, arrI, arrS, cOpt.MinInterval, cOpt.SmaxRg, cOpt.SminRg, false);
            if (cRes == null && cOpt.Robust)
            {
                cRes = Fit(arrQ, arrI, arrS, cOpt.MinInterval, cOpt.SmaxRg, cOpt.SminRg, true);
            }
            if (cRes == null)
            {
                sErr = "No Guinier interval found in " + sFile;
                return null;
            }
            cRes.File = sFile;
            return cRes;
        }

        public static clsGuinierResult Fit(double[] arrQ, double[] arrI, double[] arrS, int iMinInterval, double dSmaxRg, double dSminRg, bool bIgnoreLimit)
        {
            // 使える点 (q > 0, I > 0, σ があれば σ > 0) だけを元の行番号とともに取り出す
            List<int> lstIdx = new List<int>();
            for (int i = 0; i < arrQ.Length; i++)
            {
                if (arrQ[i] > 0 && arrI[i] > 0 && (arrS == null || arrS[i] > 0))
                {
                    lstIdx.Add(i);
                }
            }
            int n = lstIdx.Count;
            double[] arrX = new double[n], arrY = new double[n], arrW = new double[n];
            for (int k = 0; k < n; k++)
            {
                int i = lstIdx[k];
                arrX[k] = arrQ[i] * arrQ[i];
                arrY[k] = Math.Log(arrI[i]);
                arrW[k] = (arrS == null) ? 1.0 : (arrI[i] / arrS[i]) * (arrI[i] / arrS[i]);
            }

            // 累積和: 区間 [a, b] の和は P[b+1] − P[a]
            double[] pS = new double[n + 1], pX = new double[n + 1], pY = new double[n + 1], pXX = new double[n + 1], pXY = new double[n + 1], pYY = new double[n + 1];
            for (int k = 0; k < n; k++)
            {
                pS[k + 1] = pS[k] + arrW[k];
                pX[k + 1] = pX[k] + arrW[k] * arrX[k];
                pY[k + 1] = pY[k] + arrW[k] * arrY[k];
                pXX[k + 1] = pXX[k] + arrW[k] * arrX[k] * arrX[k];
                pXY[k + 1] = pXY[k] + arrW[k] * arrX[k] * arrY[k];
                pYY[k + 1] = pYY[k] + arrW[k] * arrY[k] * arrY[k];
            }

            double[] arrSortX = (double[])arrX.Clone();
            Array.Sort(arrSortX);

            clsGuinierResult cBest = null;
            int iBestLen = 0;
            int iMin = Math.Max(iMinInterval, 3);
            for (int a = 0; a + iMin <= n; a++)
            {
                for (int b = a + iMin - 1; b < n; b++)
                {
                    int iLen = b - a + 1;
                    double dS = pS[b + 1] - pS[a], dSx = pX[b + 1] - pX[a], dSy = pY[b + 1] - pY[a];
                    double dSxx = pXX[b + 1] - pXX[a], dSxy = pXY[b + 1] - pXY[a], dSyy = pYY[b + 1] - pYY[a];
                    double dDelta = dS * dSxx - dSx * dSx;
                    if (!(dDelta > 0))
                    {
                        continue;
                    }
                    double dSlope = (dS * dSxy - dSx * dSy) / dDelta;
                    double dInter = (dSxx * dSy - dSx * dSxy) / dDelta;
                    if (!(dSlope < 0))
                    {
                        continue;
                    }
                    double dRg = Math.Sqrt(-3.0 * dSlope);
                    double dQmin = Math.Sqrt(arrX[a]), dQmax = Math.Sqrt(arrX[b]);
                    if (!bIgnoreLimit && (dQmax * dRg > dSmaxRg || (!double.IsNaN(dSminRg) && dQmin * dRg < dSminRg)))
                    {
                        continue;
                    }

                    // χ² = Σw(y − inter − slope·x)²
                    double dChi = dSyy + dInter * dInter * dS + dSlope * dSlope * dSxx
                        - 2 * dInter * dSy - 2 * dSlope * dSxy + 2 * dInter * dSlope * dSx;
                    dChi = Math.Max(0, dChi);
                    int iDof = Math.Max(iLen - 2, 1);
                    double dFidelity;
                    double dScale = 1.0;
                    if (arrS != null)
                    {
                        dFidelity = Math.Exp(-Math.Max(0, dChi / iDof - 1));
                    }
                    else
                    {
                        double dTot = dSyy - dSy * dSy / dS;
                        dFidelity = (dTot > 0) ? Math.Max(0, 1 - dChi / dTot) : 1;
                        dScale = dChi / iDof;
                    }
                    int iAdmissible = CountBelow(arrSortX, Square(dSmaxRg / dRg), true)
                        - (double.IsNaN(dSminRg) ? 0 : CountBelow(arrSortX, Square(dSminRg / dRg), false));
                    double dCoverage = Math.Min(1.0, (double)iLen / Math.Max(iAdmissible, 1));
                    double dQuality = dFidelity * dCoverage;

                    if (cBest == null || dQuality > cBest.Quality || (dQuality == cBest.Quality && iLen > iBestLen))
                    {
                        double dVarSlope = dScale * dS / dDelta, dVarInter = dScale * dSxx / dDelta;
                        cBest = new clsGuinierResult();
                        cBest.Rg = dRg;
                        cBest.RgStdev = 1.5 / dRg * Math.Sqrt(dVarSlope);
                        cBest.I0 = Math.Exp(dInter);
                        cBest.I0Stdev = cBest.I0 * Math.Sqrt(dVarInter);
                        cBest.FirstPoint = lstIdx[a] + 1;
                        cBest.LastPoint = lstIdx[b] + 1;
                        cBest.Quality = dQuality;
                        cBest.MinQ = dQmin;
                        cBest.MaxQ = dQmax;
                        cBest.Aggregated = IsAggregated(arrX, arrY, arrW, a, dSlope, dInter, arrS != null ? 1.0 : dScale) ? 1 : 0;
                        iBestLen = iLen;
                    }
                }
            }
            return cBest;
        }

        private static double Square(double d)
        {
            return d * d;
        }

        /// <summary>
        /// 昇順の配列で v 以下 (bEqual) / v 未満の要素数
        /// </summary>
        private static int CountBelow(double[] arrSorted, double v, bool bEqual)
        {
            int iLo = 0, iHi = arrSorted.Length;
            while (iLo < iHi)
            {
                int iMid = (iLo + iHi) / 2;
                if (arrSorted[iMid] < v || (bEqual && arrSorted[iMid] == v))
                {
                    iLo = iMid + 1;
                }
                else
                {
                    iHi = iMid;
                }
            }
            return iLo;
        }

        /// <summary>
        /// 区間より低 q 側の点の平均残差が 2 標準誤差を超えて正か
        /// </summary>
        private static bool IsAggregated(double[] arrX, double[] arrY, double[] arrW, int iFirst, double dSlope, double dInter, double dScale)
        {
            if (iFirst == 0)
            {
                return false;
            }
            double dSumWR = 0, dSumW = 0;
            for (int k = 0; k < iFirst; k++)
            {
                dSumWR += arrW[k] * (arrY[k] - dInter - dSlope * arrX[k]);
                dSumW += arrW[k];
            }
            double dMean = dSumWR / dSumW;
            double dStdErr = Math.Sqrt(dScale / dSumW);
            return dMean > 2 * dStdErr;
        }

        #region 結果表
        /// <summary>
        /// 結果表: 見出し File,Rg,RgStdev,I0,I0Stdev,FirstPoint,LastPoint,Quality,Aggregated,MinQ,MaxQ と 1 ファイル 1 行
        /// (ssv は空白区切り、ATSAS は MinQ,MaxQ を除く ATSAS autorg の列だけ)
        /// </summary>
        public static string GetTable(IEnumerable<clsGuinierResult> lstRes, bool bSsv, bool bAtsas)
        {
            string sSep = bSsv ? " " : ",";
            List<string> lstHead = new List<string> { "File", "Rg", "RgStdev", "I0", "I0Stdev", "FirstPoint", "LastPoint", "Quality", "Aggregated", "MinQ", "MaxQ" };
            if (bAtsas)
            {
                lstHead.RemoveRange(9, 2);
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(string.Join(sSep, lstHead)).Append('\n');
            foreach (clsGuinierResult r in lstRes)
            {
                List<string> lstCol = new List<string> { r.File, Num(r.Rg), Num(r.RgStdev), Num(r.I0), Num(r.I0Stdev),
                    r.FirstPoint.ToString(CultureInfo.InvariantCulture), r.LastPoint.ToString(CultureInfo.InvariantCulture),
                    Num(r.Quality), r.Aggregated.ToString(CultureInfo.InvariantCulture), Num(r.MinQ), Num(r.MaxQ) };
                if (bAtsas)
                {
                    lstCol.RemoveRange(9, 2);
                }
                sb.Append(string.Join(sSep, lstCol)).Append('\n');
            }
            return sb.ToString();
        }

        private static string Num(double d)
        {
            return d.ToString("G7", CultureInfo.InvariantCulture);
        }
        #endregion
    }
    #endregion
}
