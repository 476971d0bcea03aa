namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// 定義：表の列インデックス
    /// </summary>
    public static class clsDefine
    {
        public static class DGV
        {
            /// <summary>
            /// 画像ファイル一覧 (dgvImage) の列
            /// </summary>
            public enum Body
            {
                FileName = 0,
            }

            /// <summary>
            /// カラーテーブル (dgvColorTable) の列
            /// </summary>
            public enum ColorTable
            {
                Color = 0,
                Index,
                Value,
            }
        }
    }
}
