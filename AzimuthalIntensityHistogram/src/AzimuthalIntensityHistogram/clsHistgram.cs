using System;
using System.Linq;
using System.Collections.Generic;

using clsImgAggrPrj;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// 構造体：分布DATA情報
    /// </summary>
    public struct stValueCount
    {
        /// <summary>
        /// Holds one distinct data value, how often it occurs, and the rank-based percentile
        /// assigned in SetPercentile.
        /// </summary>
        public double Value;
        public int Count;
        public double Percentile;
        public stValueCount(double dValue, int iCount, double dPercentile = 0.0)
        {
            this.Value = dValue;
            this.Count = iCount;
            this.Percentile = dPercentile;
        }
    }

    /// <summary>
    /// クラス：ヒストグラム管理
    /// </summary>
    public class clsHistogram
    {
        /// <summary>
        /// データ配列
        /// </summary>
        private double[] _arrData = null;

        /// <summary>
        /// プロパティ：差分配列
        /// </summary>
        public double[] Sub { get; private set; } = null;
        /// <summary>
        /// プロパティ：積分配列
        /// </summary>
        public double[] SubMulti { get; private set; } = null;
        /// <summary>
        /// プロパティ：ゆらぎ係数配列
        /// </summary>
        public double[] Fluctuation { get; private set; } = null;
        /// <summary>
        /// プロパティ：検定統計量配列
        /// </summary>
        public double[] TestStatistic { get; private set; } = null;
        /// <summary>
        /// プロパティ：ヒストグラム分布配列
        /// </summary>
        public stValueCount[] Histogram { get; private set; } = null;
        /// <summary>
        /// プロパティ：輝度値パーセンタイル配列
        /// 分位点
        /// </summary>
        public double[] DataPercentile { get; private set; } = null;
        /// <summary>
        /// プロパティ：データ平均値
        /// </summary>
        public double Average { get; private set; } = 0.0;
        /// <summary>
        /// プロパティ：標準偏差
        /// </summary>
        public double StdDev { get; private set; } = 0;
        /// <summary>
        /// プロパティ：標準偏差
        /// </summary>
        public double StandardDeviation { get; private set; } = 0;
        /// <summary>
        /// プロパティ：階級配列の最大値
        /// </summary>
        public double MaxClass { get; private set; } = 0.0;
        /// <summary>
        /// プロパティ：階級配列の最小値
        /// </summary>
        public double MinClass { get; private set; } = 0.0;
        /// <summary>
        /// プロパティ：データの最大値
        /// </summary>
        public double MaxData { get; private set; } = 0.0;
        /// <summary>
        /// プロパティ：データの最小値
        /// </summary>
        public double MinData { get; private set; } = 0.0;

        /// <summary>
        /// プロパティ：DATA件数
        /// </summary>
        public int DataCount
        {
            get
            {
                int iCnt = 0;
                if (this._arrData != null)
                {
                    iCnt = _arrData.Length;
                }

                return iCnt;
            }
        }
        /// <summary>
        /// プロパティ：分類件数
        /// </summary>
        public int ClassCount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsHistogram()
        {
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsHistogram()
        {
            this._arrData = null;
            this.Sub = null;
            this.SubMulti = null;
            this.Fluctuation = null;
            this.TestStatistic = null;
        }
        public void ClearData()
        {
        }
        
        /// <summary>
        /// 階級配列を離散化
        /// </summary>
        /// <param name="dMax">最大値</param>
        /// <param name="dMin">最小値</param>
        /// <param name="iSeparate">分割数</param>
        /// <returns>階級配列</returns>
        private double[] GetClass(Double dMax, Double dMin, int iSeparate)
        {
            // Example: dMax 10, dMin 0, iSeparate 5 give a width of 2 and {0,2,4,6,8}. dMax itself
            // is never an entry. An iSeparate of 0 gives an empty array.
            double[] arrClass = new double[iSeparate];
            double dWidth = (dMax - dMin) / iSeparate;
            for(int i = 0; i < iSeparate; i++)
            {
                arrClass[i] = dMin + dWidth * i;
            }

            return arrClass;
        }
        /// <summary>
        /// データ配列をセットする
        /// </summary>
        /// <param name="arrData">データ配列</param>
        public void SetData(double[] arrData)
        {
            // Empty input leaves every earlier result unchanged. A null input throws.
            if (arrData.Length == 0)
            {
                return;
            }
            // A copy is taken, so later changes to the caller's array do not affect the results.
            this._arrData = new double[arrData.Length];
            Array.Copy(arrData, this._arrData, arrData.Length);

            // The order matters. Average must come before the deviation, and both must come before
            // SetDataState, which divides by them.
            this.Average = SetAverage();
            this.SetStandardDeviation();
            this.SetDataState();
            double dClassUnit = 0.0;
            double dMaxClass = 0.0;
            double dMinClass = 0.0;
            this.MaxData = arrData.Max();
            this.MinData = arrData.Min();
            GetMaxMin(this.MaxData, this.MinData, ref dMaxClass, ref dMinClass, ref dClassUnit);
            this.MaxClass = dMaxClass;
            this.MinClass = dMinClass;

            SetPercentile();
        }

        /// <summary>
        /// ヒストグラムを元にパーセンターを算出
        /// </summary>
        private void SetPercentile()
        {
            if (_arrData.Length == 0)
            {
                return;
            }
            // ヒストグラム数値配列
            List<stValueCount> lstHistogram = new List<stValueCount>();
            // データ配列から度数分布を作る
            int iIndex = -1;
            // Values are grouped by exact double equality, so values that differ only slightly
            // become separate entries. The cost grows with data count times distinct count.
            for (int i = 0; i < _arrData.Length; i++)
            {
                stValueCount stData = new stValueCount(this._arrData[i], 1);
                if (lstHistogram.Count == 0)
                {
                    lstHistogram.Add(stData);
                }
                else
                {
                    iIndex = -1;
                    for (int j = 0; j < lstHistogram.Count; j++)
                    {
                        if (lstHistogram[j].Value == stData.Value)
                        {
                            stData.Count += lstHistogram[j].Count;
                            iIndex = j;
                            break;
                        }
                    }
                    if (iIndex < 0)
                    {
                        lstHistogram.Add(stData);
                    }
                    else
                    {
                        // stValueCount is a struct, so the updated copy has to be written back.
                        // Replacing it at the same index keeps first-seen order.
                        lstHistogram.RemoveAt(iIndex);
                        lstHistogram.Insert(iIndex, stData);
                    }
                }
            }
            // 出現回数の多い順でソート
            IOrderedEnumerable<stValueCount> orderedHistogram = lstHistogram.OrderByDescending<stValueCount, int>(d => d.Count);
            // OrderByDescending is stable, so values with equal counts keep their first-occurrence
            // order.
            Histogram = orderedHistogram.ToArray();
            // パーセンタイル値をヒストグラムへ設定
            double dPercentileUnit = 1.0 / this.Histogram.Length;
            for (int i = 0; i < this.Histogram.Length; i++)
            {
                this.Histogram[i].Percentile = dPercentileUnit * (this.Histogram.Length - i);
            }
            // データ配列へパーセンタイルを設定
            DataPercentile = new double[this._arrData.Length];
            double dPercentile = 0.0;
            // NaN never equals itself. Each NaN becomes its own Count-1 entry and gets 0.0 here.
            for (int i = 0; i < this.DataPercentile.Length; i++)
            {
                iIndex = -1;
                dPercentile = 0.0;
                for (int j = 0; j < this.Histogram.Length; j++)
                {
                    if (this._arrData[i] == this.Histogram[j].Value)
                    {
                        dPercentile = this.Histogram[j].Percentile;
                        iIndex = j;
                        break;
                    }
                }
                this.DataPercentile[i] = dPercentile;
            }
        }

        /// <summary>
        /// 輝度値を取得
        /// </summary>
        /// <param name="iIndex">データ配列インデックス</param>
        /// <returns>輝度値</returns>
        public double GetData(int iIndex)
        {
            return this._arrData[iIndex];
        }
        /// <summary>
        /// 輝度値が一致する配列インデックスを返す
        /// </summary>
        /// <param name="dData">輝度値</param>
        /// <returns>配列インデックス配列</returns>
        public int[] GetDataIndex(double dData)
        {
            List<int> lstData = new List<int>();
            if (this._arrData != null)
            {
                for (int i = 0; i < _arrData.Length; i++)
                {
                    // This uses exact equality, so a NaN argument matches nothing.
                    if (dData == this._arrData[i])
                    {
                        lstData.Add(i);
                    }
                }
            }
            return lstData.ToArray();
        }
        /// <summary>
        /// ゆらぎ係数の超えた件数を取得
        /// </summary>
        /// <param name="dThreshold">閾値</param>
        /// <returns>超えた件数</returns>
        public int GetCountFluctuation(double dThreshold)
        {
            int iCnt = 0;
            if (this.Fluctuation != null)
            {
                for (int i = 0; i < this.Fluctuation.Length; i++)
                {
                    // Only values strictly above the threshold are counted.
                    if (dThreshold < this.Fluctuation[i])
                    {
                        iCnt++;
                    }
                }
            }
            return iCnt;
        }
        /// <summary>
        /// 検定統計量の超えた件数を取得
        /// </summary>
        /// <param name="dSignificant">有意水準</param>
        /// <returns>超えた件数</returns>
        public int GetCountTestStatistic(double dSignificant)
        {
            int iCnt = 0;
            if (this.TestStatistic != null)
            {
                for (int i = 0; i < this.TestStatistic.Length; i++)
                {
                    // Only values strictly above the level are counted. A NaN statistic never
                    // counts.
                    if (dSignificant < this.TestStatistic[i])
                    {
                        iCnt++;
                    }
                }
            }
            return iCnt;
        }
        /// <summary>
        /// 極値配列のインデックスを返す
        /// </summary>
        /// <returns>極値配列のインデックス配列</returns>
        public int[] GetSubMultiPeakIndex()
        {
            List<int> lstPeaks = new List<int>();
            // SubMulti is null until SetData has run with data, and this loop needs it.
            for (int i = 0; i < this.SubMulti.Length; i++)
            {
                // For i of 2 or more, a negative product means the slope changes sign at i-1. For
                // example, data 1,3,2 gives Sub[1]=2 and Sub[2]=-1, so index 2 is returned for the
                // turn at index 1. Flat steps give 0 and are never counted.
                if (this.SubMulti[i] < 0)
                {
                    lstPeaks.Add(i);
                }
            }
            return lstPeaks.ToArray();
        }
        /// <summary>
        /// 輝度値配列の平均を求める
        /// </summary>
        /// <returns>輝度値配列の平均値</returns>
        private double SetAverage()
        {
            double dAverage = 0.0;
            int iCnt = 0;
            double dSum = 0.0;
            for (int i = 0; i < this._arrData.Length; i++)
            {
                dSum += this._arrData[i];
                iCnt++;
            }
            if (iCnt > 0)
            {
                dAverage = dSum / iCnt;
            }
            return dAverage;
        }

        /// <summary>
        /// 標準偏差を求める
        /// </summary>
        /// <returns>標準偏差</returns>
        private double SetStdDev()
        {
            double dStdDev = 0.0;
            int iCnt = 0;
            double dSum = 0.0;
            for (int i = 0; i < this._arrData.Length; i++)
            {
                double dValue = Math.Pow(this._arrData[i] - this.Average, 2.0);
                dSum += dValue;
                iCnt++;
            }
            if (iCnt > 0)
            {

                // Population variance divided by n, then the root divided by sqrt(n). For example,
                // data 2,4,4,4,5,5,7,9 give a mean of 5, variance 4, root 2, and 2/sqrt(8)≈0.707.
                dStdDev = dSum / iCnt;
                dStdDev = Math.Sqrt(dStdDev);
                dStdDev = dStdDev / Math.Sqrt(iCnt);
            }

            return dStdDev;
        }

        /// <summary>
        /// 標準偏差を求める
        /// </summary>
        private void SetStandardDeviation()
        {
            double dStdDev = 0.0;
            int iCnt = 0;
            double dSum = 0.0;
            for (int i = 0; i < this._arrData.Length; i++)
            {
                double dValue = Math.Pow(this._arrData[i] - this.Average, 2.0);
                dSum += dValue;
                iCnt++;
            }
            if (iCnt > 0)
            {

                dStdDev = dSum / iCnt;
                dStdDev = Math.Sqrt(dStdDev);
                // StandardDeviation is the population deviation, and StdDev is that value divided
                // by sqrt(n). For data 2,4,4,4,5,5,7,9 these are 2 and about 0.707.
                this.StandardDeviation = dStdDev;
                dStdDev = dStdDev / Math.Sqrt(iCnt);
                this.StdDev = dStdDev;

            }
        }

        /// <summary>
        /// 輝度値配列差分配列・積分配列を求める
        /// </summary>
        private void SetDataState()
        {
            if (this._arrData == null) { return; }
            if (this._arrData.Length == 0) { return; }
            this.SetSub();
            this.SetSubMulti();
            this.SetFluctuation();
            this.SetTestStatistic();
        }
        
        /// <summary>
        /// 輝度値配列差分配列を求める
        /// </summary>
        private void SetSub()
        {
            if (this._arrData == null) { return; }
            if (this._arrData.Length == 0) { return; }
            this.Sub = new double[this._arrData.Length];
            // Sub[0] pairs the last element with the first, so the data are treated as circular. A
            // single element gives Sub[0]=0.
            this.Sub[0] = this._arrData[this._arrData.Length - 1] - this._arrData[0];
            for (int i = 1; i < this._arrData.Length; i++)
            {
                this.Sub[i] = this._arrData[i] - this._arrData[i - 1];
            }
        }
        /// <summary>
        /// 輝度値配列積分配列を求める
        /// </summary>
        private void SetSubMulti()
        {
            if (this.Sub == null) { return; }
            if (this.Sub.Length == 0) { return; }
            this.SubMulti = new double[this.Sub.Length];
            // Index 0 multiplies the last difference by the first one.
            this.SubMulti[0] = this.Sub[this.Sub.Length - 1] * this.Sub[0];
            for (int i = 1; i < this.Sub.Length; i++)
            {
                this.SubMulti[i] = this.Sub[i] * this.Sub[i - 1];
            }
        }
        /// <summary>
        /// ゆらぎ係数を求める
        /// </summary>
        private void SetFluctuation()
        {
            if (this._arrData == null) { return; }
            if (this._arrData.Length == 0) { return; }
            this.Fluctuation = new double[this._arrData.Length];
            for (int i = 0; i < this._arrData.Length; i++)
            {
                // This is the deviation relative to the mean. For example, an average of 100 and a
                // value of 130 give 0.3. An average of 0 gives infinity or NaN.
                this.Fluctuation[i] = Math.Abs(this._arrData[i] - this.Average) / this.Average;
            }
        }
        /// <summary>
        /// 検定統計量を求める
        /// </summary>
        private void SetTestStatistic()
        {
            if (this._arrData == null) { return; }
            if (this._arrData.Length == 0) { return; }
            this.TestStatistic = new double[this._arrData.Length];
            for (int i = 0; i < this._arrData.Length; i++)
            {
                // This is the absolute z-score. When all values are equal, StandardDeviation is 0
                // and every entry is NaN, so GetCountTestStatistic returns 0.
                this.TestStatistic[i] = Math.Abs((this._arrData[i] - this.Average) / this.StandardDeviation);
            }
        }
        
        /// <summary>
        /// 範囲単位を返す
        /// </summary>
        /// <param name="dMax">範囲値の最大値</param>
        /// <param name="dMin">範囲値の最小値</param>
        /// <returns>範囲単位</returns>
        public double GetClassUnit(double dMax, double dMin)
        {
            // Returns the largest power of ten that splits the width into at least 50 steps. For
            // width 37 the unit goes 10, 1, then 0.1, where 37/0.1=370 reaches 50. Equal arguments
            // return 0.
            double dWidth = dMax - dMin;
            bool bMinus = false;
            double dClassUnit = 0.0;
            if (dWidth < 0)
            {
                bMinus = true;
                dWidth = -dWidth;
            }
            double dPower = 0;
            if (dWidth > 0)
            {
                double dTmp = Math.Log10(dWidth);
                if (bMinus)
                {
                    dPower = Math.Ceiling(dTmp);
                }
                else
                {
                    dPower = Math.Floor(dTmp);
                }

                dClassUnit = Math.Pow(10, dPower);
            }
            if (dWidth > 0)
            {
                int iDiv = (int)(dWidth / dClassUnit);
                while (iDiv < 50)
                {
                    dClassUnit = Math.Pow(10, --dPower);
                    iDiv = (int)(dWidth / dClassUnit);
                }
            }
            return dClassUnit;
        }
        /// <summary>
        /// 範囲値の最大値・最小値を求める
        /// </summary>
        /// <param name="dMax">範囲値の最大値</param>
        /// <param name="dMin">範囲値の最小値</param>
        /// <param name="dRetMax">階級配列の最大値</param>
        /// <param name="dRetMin">階級配列の最小値</param>
        /// <param name="dRetClassUnit">階級配列の単位</param>
        private void GetMaxMin(double dMax, double dMin, ref double dRetMax, ref double dRetMin, ref double dRetClassUnit)
        {
            // Widens the range outward to whole multiples of the leading power of ten. For
            // example, max 237 and min 12 give width 225, unit 100, max 300 and min 0. Equal
            // inputs come back unchanged with unit 0.
            dRetMax = dMax;
            dRetMin = dMin;
            dRetClassUnit = 0.0;
            bool bMinus = false;
            double dWidth = dMax - dMin;
            if (dWidth < 0)
            {
                dWidth = -dWidth;
                bMinus = true;
            }
            if (dWidth > 0)
            {
                double dTmp = Math.Log10(dWidth);
                double dPower = 0;
                if (bMinus)
                {
                    dPower = Math.Ceiling(dTmp);
                }
                else
                {
                    dPower = Math.Floor(dTmp);
                }
                dRetClassUnit = Math.Pow(10, dPower);

                double dMultip = Math.Pow(10, -dPower);

                double dWork = dMax * dMultip;
                dRetMax = Math.Ceiling(dWork);
                dRetMax = dRetMax * dRetClassUnit;

                dWork = dMin * dMultip;
                dRetMin = Math.Floor(dWork);
                dRetMin = dRetMin * dRetClassUnit;
            }
        }

        /// <summary>
        /// 領域の近似値を返す
        /// </summary>
        /// <param name="dValue">値</param>
        /// <param name="bFloor">切り捨て・切り上げ</param>
        /// <returns>近似値</returns>
        public double GetApproxValue(Double dValue, bool bFloor = false)
        {
            Double retVal = 0.0;
            bool bMinus = false;

            // A positive value is rounded to one significant digit. For example, 237 gives 300, or
            // 200 with bFloor set. Zero returns 0.
            if (dValue != 0)
            {
                if (dValue < 0)
                {
                    bMinus = true;
                    bFloor = !bFloor;
                    dValue = -dValue;
                }

                double dTmp = Math.Log10(dValue);
                double dPower = Math.Floor(dTmp);

                double dMultip = Math.Pow(10, -dPower);

                double dWork = dValue * dMultip;
                if (bFloor)
                {
                    retVal = Math.Floor(dWork);
                }
                else
                {
                    retVal = Math.Ceiling(dWork);
                }
                retVal *= Math.Pow(10, dPower);

                if (bMinus)
                {
                    retVal = -retVal;
                }
            }

            return retVal;
        }
    }
}
