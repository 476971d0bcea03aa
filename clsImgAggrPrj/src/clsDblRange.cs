/*
 * Holds a pair of double bounds, which default to NaN when omitted.
 */
namespace clsImgAggrPrj
{
    public class clsDblRange
    {
        public double Min;
        public double Max;

        public clsDblRange(double min=double.NaN, double max=double.NaN)
        {
            // Bounds are put in order only when both pass this check; otherwise both are stored
            // exactly as given.
            if(clsCommonUtil.checkDoubleValueEnable(min) && clsCommonUtil.checkDoubleValueEnable(max))
            {
                clsCommonUtil.checkMaxMin(ref max, ref min);
            }
            Min = min;
            Max = max;
        }
    } // end of class clsDblRange
} // end of namespace clsImgAggrPrj
