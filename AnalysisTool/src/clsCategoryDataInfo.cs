/*
 * Holds the data of one measurement category: its image files, the files that could not be read,
 * the channel values per file and the category average, plus the counter file path and number.
 * clsCounterCh wraps a copied array of stChCount, each holding a channel name, its raw value and
 * its value with Dark subtracted. The copy constructor copies lists and the per-file map, but the
 * clsCounterCh objects inside are shared with the source.
 */
using System;
using System.Collections.Generic;

namespace NorleTor
{
    /// <summary>
    /// カウンタのチャンネル値 1 つ (名前、値、Dark を引いた値)
    /// </summary>
    public struct stChCount
    {
        public string sName;
        public double dCh;
        public double dChSubBG;

        public stChCount(string sChName, double dValue, double dValueSubBG)
        {
            this.sName = sChName;
            this.dCh = dValue;
            this.dChSubBG = dValueSubBG;
        }
    }

    /// <summary>
    /// カウンタのチャンネル値の組
    /// </summary>
    public class clsCounterCh
    {
        private stChCount[] _arrCh;

        public clsCounterCh(stChCount[] arrCh)
        {
            // The array is copied, so later writes to the caller's array do not change the values;
            // null gives an empty set.
            _arrCh = (arrCh == null) ? new stChCount[0] : (stChCount[])arrCh.Clone();
        }

        public int ChCount { get { return _arrCh.Length; } }

        public stChCount GetCh(int iIndex)
        {
            // An index outside the array throws IndexOutOfRangeException, so column indexes must
            // be below ChCount.
            return _arrCh[iIndex];
        }

        /// <summary>
        /// 名前のチャンネル (無ければ値 NaN)
        /// </summary>
        public stChCount GetCh(string sName)
        {
            foreach (stChCount ch in _arrCh)
            {
                if (ch.sName.Equals(sName))
                {
                    return ch;
                }
            }
            // A NaN value carries through any later subtraction or ratio.
            return new stChCount(sName, double.NaN, double.NaN);
        }
    }

    /// <summary>
    /// 区分ごとの出力結果
    /// </summary>
    public struct stCategoryOutputResult
    {
        public emFileCategory emCat;
        public string[] arrFiles;
        public string sCounterFile;
        public double dI0Average;
        public double dI1Average;
        public double dAverage;
    }

    /// <summary>
    /// 区分 (Dark/Air/Cell/Background) のファイル、カウンタファイル、チャンネル値
    /// </summary>
    public class clsCategoryDataInfo
    {
        private List<string> _lstFile = new List<string>();
        private List<string> _lstNoFile = new List<string>();
        private Dictionary<string, clsCounterCh> _dicChInfo = new Dictionary<string, clsCounterCh>();

        public emFileCategory Category { get; set; }
        public string CounterFile { get; set; } = "";
        public string CounterNo { get; set; } = "";
        public clsCounterCh ChAve { get; private set; }

        public clsCategoryDataInfo(emFileCategory emCat)
        {
            this.Category = emCat;
        }

        public clsCategoryDataInfo(clsCategoryDataInfo cSrc)
        {
            this.Category = cSrc.Category;
            this.CounterFile = cSrc.CounterFile;
            this.CounterNo = cSrc.CounterNo;
            this.ChAve = cSrc.ChAve;
            this._lstFile.AddRange(cSrc._lstFile);
            this._lstNoFile.AddRange(cSrc._lstNoFile);
            // A new dictionary is built, so adding or replacing entries in one does not affect the
            // other, though the values are shared.
            this._dicChInfo = new Dictionary<string, clsCounterCh>(cSrc._dicChInfo);
        }

        /// <summary>
        /// Each read builds a new array, so writing into it does not change the stored list.
        /// </summary>
        public string[] Files { get { return _lstFile.ToArray(); } }
        public int FileCount { get { return _lstFile.Count; } }
        public string[] NoFiles { get { return _lstNoFile.ToArray(); } }

        public void SetFile(string[] arrFile)
        {
            _lstFile.Clear();
            _lstFile.AddRange(arrFile);
        }

        public void ClearFile()
        {
            _lstFile.Clear();
        }

        public void SetNoFile(string sFile)
        {
            _lstNoFile.Add(sFile);
        }

        public void ClearNoFile()
        {
            _lstNoFile.Clear();
        }

        public void SetNoFileList(string[] arrFile)
        {
            _lstNoFile.Clear();
            if (arrFile != null)
            {
                _lstNoFile.AddRange(arrFile);
            }
        }

        public void InitChInfo()
        {
            _dicChInfo.Clear();
            this.ChAve = null;
        }

        /// <summary>
        /// ファイルのチャンネル値 (無ければ null)
        /// </summary>
        public clsCounterCh GetChInfo(string sFile)
        {
            clsCounterCh cCh = null;
            // Returns null for an unknown file; a null key makes Dictionary throw
            // ArgumentNullException.
            _dicChInfo.TryGetValue(sFile, out cCh);
            return cCh;
        }

        public void SetChInfo(string sFile, stChCount[] arrCh)
        {
            // An existing entry for the same file path is replaced.
            _dicChInfo[sFile] = new clsCounterCh(arrCh);
        }

        public void SetChAveInfo(stChCount[] arrCh)
        {
            this.ChAve = (arrCh == null) ? null : new clsCounterCh(arrCh);
        }

        public void SetAverageChInfo(stChCount[] arrCh)
        {
            SetChAveInfo(arrCh);
        }

        /// <summary>
        /// 区分名 (bLower: 小文字, bOmit: "Background" → "BG")
        /// </summary>
        public string GetCategoryStr(bool bLower, bool bOmit)
        {
            // Example: Background with bOmit and bLower gives "bg"; Air with bLower gives "air".
            string sRet = (bOmit && this.Category == emFileCategory.Background) ? "BG" : this.Category.ToString();
            return bLower ? sRet.ToLower() : sRet;
        }
    }
}
