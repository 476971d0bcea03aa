using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;

namespace clsImgAggrPrj
{
  public static  class ArrayEx
    {
        /// <summary>
        /// 求出某数组的值在某数组中的位置
        /// </summary>
        /// <param name="source">被搜索数组</param>
        /// <param name="pattern">要搜索的值</param>
        public static int IndexOf<T>(this T[] source, T[] pattern)
        { 
            // An empty pattern returns 0. A pattern longer than the source returns -1. Pattern
            // elements must not be null, since they become dictionary keys.
            return QuickSearch(MakeTable(pattern), source, pattern);
        }

        /// <summary>
        /// 计算出搜索数组在被搜索数组量的匹配
        /// </summary>
        /// <param name="pattern">要搜索的数组</param>
        static Dictionary<T, int> MakeTable<T>(T[] pattern)
        {
            var table = new Dictionary<T, int>(pattern.Length);
            for (int ii = 0; ii < pattern.Length; ii++)
            {
                 // A later duplicate overwrites an earlier one, so the rightmost occurrence sets
                 // the shift. For the pattern "abca": a=1, b=3, c=2.
                 table[pattern[ii]] = pattern.Length - ii;
            }
            return table;
        }

        static int QuickSearch<T>(Dictionary<T, int> table, T[] source, T[] pattern)
        {
            var comparer = EqualityComparer<T>.Default;
            
            int sl = source.Length;               //被搜索数组的长度
            int pl = pattern.Length;              //要搜索的数组的长度
            // The shift is driven by the element just past the current window, so the window can
            // jump up to pl+1 positions.
            for (int jj = 0; jj <= sl - pl; jj += Shift(table, pl, source[jj + pl]))
            {
                int ii;
                for (ii = 0; ii < pl; ii++)       //每次从搜索枚举的开始逐个匹配
                {
                    if (!comparer.Equals(source[jj + ii], pattern[ii]))
                    {
                        break;
                    }
                }
                // The inner loop ran to the end, so every element matched.
                if (ii == pl)
                {
                    return jj;
                }
                // Have we already reached the end of the input
                // without finding a match? If we don't check for it
                // at this point, then we'll accidentally read past the
                // end of the buffer with 'buf[i + pttrn.Length]':
                if (jj == sl - pl)
                {
                    break;
                }
            }
            return -1;
        }

        static int Shift<T>(Dictionary<T, int> table, int patternLength, T next)
        {
            if (table.TryGetValue(next, out int offset))
            {
                return offset;
            }
            // The element does not occur in the pattern, so no alignment can include it and the
            // window moves wholly past it.
            return patternLength + 1;
        }
    }
}
