/*
 * Sorts strings by passing each pair to the shlwapi StrCmpLogicalW function, which compares runs
 * of digits by numeric value, so "a2" comes before "a10". The object overload compares the
 * ToString text of both values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace FileManager
{
    /// <summary>文字数:数値順で比較する</summary>
    /// <see href="http://www.codeproject.com/Articles/11016/Numeric-String-Sorting-in-C"/>
    public class LogicalStringComparer : IComparer, IComparer<string>
    {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern int StrCmpLogicalW(string x, string y);

        public int Compare(string x, string y) { return StrCmpLogicalW(x, y); }

        public int Compare(object x, object y) { return this.Compare(x.ToString(), y.ToString()); }
    }
}
