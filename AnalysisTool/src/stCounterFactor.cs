namespace NorleTor
{

    /// <summary>
    /// カウンターファイルのカウンター情報を管理する構造体
    /// </summary>
    public struct stCounterFactor
    {
        public string sId;
        public string sName;
        public double dFactor;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="sEntId"></param>
        /// <param name="sEntName"></param>
        /// <param name="dEntFactor"></param>
        public stCounterFactor(string sEntId, string sEntName, double dEntFactor)
        {
            this.sId = sEntId;
            this.sName = sEntName;
            this.dFactor = dEntFactor;
        }
    }
}
