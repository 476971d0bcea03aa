/*
 * Holds one .dat profile as an array of (Col1, Col2) rows, along with its output type and plot
 * settings. Plotting code scans these rows for intensity extremes and sums inside an X range, and
 * pulls out single columns from them. clsData works out the log10 columns on demand, giving NaN
 * for values at or below zero. The scans skip Y values that fail the checkDoubleValueEnable
 * extension, and the copy constructor builds new row objects, so a copy can be edited without
 * touching the source.
 */
using System;
using System.Collections.Generic;

namespace clsImgAggrPrj
{
    #region 列挙型
    /// <summary>
    /// 出力種別 (.dat の 1 列目の単位)。0-7 は GetStrOutputType のラベル順
    /// </summary>
    public enum emOutputType
    {
        /// <summary>種別なし</summary>
        None = -1,
        /// <summary>
        /// NONE and Nothing share -1 with None, and Others shares -2 with e, so they compare equal;
        /// converting such a value to text can give any of its names.
        /// </summary>
        NONE = None,
        Nothing = None,
        e = -2,
        /// <summary>
        /// Values 0 to 7 are consecutive and non-negative, while the "no type" and "others" values
        /// are negative and fall outside that range.
        /// </summary>
        Q_A = 0,
        Q_nm = 1,
        S_A = 2,
        S_nm = 3,
        d_A = 4,
        d_nm = 5,
        TwoTheta = 6,
        r_mm = 7,
        /// <summary>単位の書かれていないファイル</summary>
        Others = e,
    }

    /// <summary>
    /// GetPlotData で取り出す列
    /// </summary>
    public enum emDataMode
    {
        Col1,
        Col2,
        LogCol2,
    }
    #endregion

    #region 1 行のデータ (clsData)
    /// <summary>
    /// .dat の 1 行 (Col1 = q 等, Col2 = I)
    /// </summary>
    public class clsData
    {
        public double Col1 { get; set; }
        public double Col2 { get; set; }
        /// <summary>log10(Col1)。0 以下は NaN</summary>
        public double LogCol1 { get { return Col1 > 0 ? Math.Log10(Col1) : double.NaN; } }
        /// <summary>log10(Col2)。0 以下は NaN</summary>
        public double LogCol2 { get { return Col2 > 0 ? Math.Log10(Col2) : double.NaN; } }

        public clsData()
        {
        }

        public clsData(double dCol1, double dCol2)
        {
            Col1 = dCol1;
            Col2 = dCol2;
        }

        /// <summary>
        /// Any mode other than Col1 and LogCol2 returns Col2, so emDataMode.Col2 and undefined
        /// values both give the raw intensity.
        /// </summary>
        public double GetValue(emDataMode emMode)
        {
            switch (emMode)
            {
                case emDataMode.Col1: return Col1;
                case emDataMode.LogCol2: return LogCol2;
                default: return Col2;
            }
        }
    }
    #endregion

    #region 1 ファイルのプロットデータ (clsPlotData)
    /// <summary>
    /// .dat 1 ファイル分のプロファイル
    /// </summary>
    public class clsPlotData
    {
        public int Id { get; set; }
        public emOutputType OutputType { get; set; } = emOutputType.None;
        public string FileName { get; set; } = "";
        public bool PlotFlg { get; set; } = true;
        public int PlotMode { get; set; }
        /// <summary>透過率 (0 以下は無し)</summary>
        public double Transmittance { get; set; }
        /// <summary>
        /// Starts as an empty array rather than null, so the scans and the copy constructor work on
        /// a new object.
        /// </summary>
        public clsData[] arrData { get; set; } = new clsData[0];

        public clsPlotData()
        {
        }

        public clsPlotData(clsPlotData cSrc)
        {
            Id = cSrc.Id;
            OutputType = cSrc.OutputType;
            FileName = cSrc.FileName;
            PlotFlg = cSrc.PlotFlg;
            PlotMode = cSrc.PlotMode;
            Transmittance = cSrc.Transmittance;
            arrData = new clsData[cSrc.arrData.Length];
            for (int i = 0; i < arrData.Length; i++)
            {
                arrData[i] = new clsData(cSrc.arrData[i].Col1, cSrc.arrData[i].Col2);
            }
        }

        /// <summary>
        /// X 範囲内の I (bLog なら log10 I) の最大/最小。無効値は除く。該当なしは NaN
        /// </summary>
        public void GetMaxMinValue(bool bLog, bool bLogX, clsDblRange cRangeX, out double retMax, out double retMin)
        {
            retMax = double.NaN;
            retMin = double.NaN;
            foreach (clsData cData in arrData)
            {
                // With bLogX the row's X is log10(Col1), so cRangeX must then be given in log10
                // units; for example, a range of 1 to 3 keeps Col1 from 10 to 1000. A null range
                // keeps every row.
                double dX = bLogX ? cData.LogCol1 : cData.Col1;
                if (cRangeX != null && (dX < cRangeX.Min || dX > cRangeX.Max))
                {
                    continue;
                }
                double dY = bLog ? cData.LogCol2 : cData.Col2;
                if (!dY.checkDoubleValueEnable())
                {
                    continue;
                }
                // The NaN start lets the first valid value set both results; valid Y values of 3,
                // 1 and 5 give a max of 5 and a min of 1, and if no value passes, both stay NaN.
                if (double.IsNaN(retMax) || dY > retMax) { retMax = dY; }
                if (double.IsNaN(retMin) || dY < retMin) { retMin = dY; }
            }
        }

        /// <summary>
        /// X 範囲内の I (bLog なら log10 I) の合計と個数
        /// </summary>
        public double GetTotalY(bool bLog, clsDblRange cRangeX, ref int retCount)
        {
            double dTotal = 0;
            retCount = 0;
            foreach (clsData cData in arrData)
            {
                // Unlike GetMaxMinValue, the range is always compared with raw Col1, even when
                // bLog is set.
                if (cRangeX != null && (cData.Col1 < cRangeX.Min || cData.Col1 > cRangeX.Max))
                {
                    continue;
                }
                double dY = bLog ? cData.LogCol2 : cData.Col2;
                if (dY.checkDoubleValueEnable())
                {
                    dTotal += dY;
                    retCount++;
                }
            }
            // With no valid point, this returns 0 and retCount is 0.
            return dTotal;
        }

        /// <summary>
        /// iStart-iEnd 行の指定列を lstRet に追加し、追加数を返す。
        /// 全点を渡す (間引き率と線グラフ指定はチャート描画用で、ここでは使わない)
        /// </summary>
        public int GetPlotData(emDataMode emMode, int iStart, int iEnd, int iThinOutRate, bool bLine, ref List<float> lstRet)
        {
            int iCount = 0;
            // A negative iStart is clamped to 0, and the loop stops at the last row: with 10 rows,
            // iStart -3 and iEnd 20 add rows 0 to 9 and return 10. If iStart is greater than iEnd,
            // nothing is added.
            for (int i = Math.Max(iStart, 0); i <= iEnd && i < arrData.Length; i++)
            {
                // Values are narrowed to float and appended to the caller's list without clearing
                // it; NaN log values are passed through unchanged.
                lstRet.Add((float)arrData[i].GetValue(emMode));
                iCount++;
            }
            return iCount;
        }
    }
    #endregion
}
