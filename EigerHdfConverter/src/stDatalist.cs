namespace NorleTor
{
    /// <summary>
    /// HDF master file の datalist 情報 (Worker.GetDataNum の戻り値: frame count, image_nr_high, image_nr_low)
    /// </summary>
    public struct stDatalist
    {
        public string Name;
        public int Value;
        public int High;
        public int Low;
    }
}
