namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// 構造体：輝度値・DATA数
    /// </summary>
    public struct stDataItem
    {
        public double Data;
        public int Num;

        /// <summary>
        /// stDataItem(x) leaves Num at 0.
        /// </summary>
        public stDataItem(double dData = 0.0, int iNum = 0)
        {
            this.Data = dData;
            this.Num = iNum;
        }
    }
}
