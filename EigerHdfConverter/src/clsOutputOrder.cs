/*
 * Describes one output file: its id, whether masking, averaging and normalization apply, and the
 * orders whose data are gathered into it. All values are set once by the constructor, and the
 * order array is kept by reference.
 */
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// 出力順番データ (1 出力ファイル分: マスク・平均・規格化の指定と取り込むデータ)
    /// </summary>
    public class clsOutputOrder
    {
        public int Id { get; private set; }
        public bool IsMask { get; private set; }
        public bool IsAverage { get; private set; }
        public bool IsNormalize { get; private set; }
        public stMainOrder[] Orders { get; private set; }

        public clsOutputOrder(int iId, bool bIsMask, bool bIsAverage, bool bIsNormalize, stMainOrder[] arrOrders)
        {
            Id = iId;
            IsMask = bIsMask;
            IsAverage = bIsAverage;
            IsNormalize = bIsNormalize;
            Orders = arrOrders;
        }
    }
}
