using System;

namespace NorleTor
{
    /// <summary>
    /// 解析データ 1 点: X (q または s)、I、sigma と、プロットごとの派生値
    /// </summary>
    public struct stAnalysisData
    {
        public double dFirst;       // X
        public double dFirstSq;     // X^2 (Guinier)
        public double dLogFirst;    // log10 X
        public double dI;
        public double dSigma;
        public double dLogI;        // log10 I
        public double dLogSigma;
        public double dLnI;         // ln I (Guinier)
        public double dLnSigma;
        public double dIQ2;         // I * X^2 (Kratky)
        public double dIQ2Sigma;
    }
}
