/*
 * Keeps one processing unit's settings together with a three-level order: file names, data-list
 * names within each file, and index numbers within each data list. The constructor takes the
 * settings and the order. AddOrder then merges further orders in: it calls IsExists for each
 * file/data-list/index triple and calls AddItem only for triples not yet present, so each triple
 * is stored once. AddItem grows arrays by copying them into lists and back. Clone builds a new
 * instance through the constructor with per-file copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Eigerの処理単位情報クラス
    /// </summary>
    public class clsEigerHdfOrder : ICloneable
    {
        /// <summary>
        /// 情報一覧
        /// </summary>
        public stMainOrder Order { get; private set; }

        /// <summary>
        /// 処理ID
        /// </summary>
        public int Id { get; private set; }
        /// <summary>
        /// 平均ID
        /// </summary>
        public int AverageId { get; private set; }
        /// <summary>
        /// 処理単位
        /// </summary>
        public int ProcessUnit { get; private set; }
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName { get; private set; } = "";
        /// <summary>
        /// 連続出力するか
        /// </summary>
        public bool IsSerialOutput { get; private set; }
        /// <summary>
        /// Maskファイルを使用するか
        /// </summary>
        public bool IsMask { get; private set; }
        /// <summary>
        /// Normalize
        /// </summary>
        public bool IsNormalize { get; private set; }
        /// <summary>
        /// Dark
        /// </summary>
        public bool IsDark { get; private set; }

        /// <summary>
        /// An empty file name leaves FileName as the initializer's empty string. An order whose
        /// Files is null leaves Order unset, while AddOrder, IsExists and AddItem all index
        /// Order.Files and so need an order that has Files.
        /// </summary>
        public clsEigerHdfOrder(int iId, int iAveId, int iProcess, bool bMask, bool bNormalize, bool bDark, string sFileName, bool bIsSerialOutput, stMainOrder stOrder)
        {
            Id = iId;
            AverageId = iAveId;
            ProcessUnit = iProcess;
            IsMask = bMask;
            IsNormalize = bNormalize;
            IsDark = bDark;
            if (sFileName.Length > 0)
            {
                FileName = sFileName;
            }
            IsSerialOutput = bIsSerialOutput;
            if (stOrder.Files != null)
            {
                Order = new stMainOrder(stOrder.Id, stOrder.Files);
            }
        }
        /// <summary>
        /// A null Order.Files gives a null arrFiles, so the copy gets no order, following the
        /// constructor's rule.
        /// </summary>
        public clsEigerHdfOrder Clone()
        {
            // Each file gets its own Datalists array, so AddItem on the copy leaves the original's
            // Indexes as they are.
            stEigerFileInfo[] arrFiles = Order.Files?.Select(f => new stEigerFileInfo(f.Id, f.File, f.Datalists)).ToArray();
            return new clsEigerHdfOrder(Id, AverageId, ProcessUnit, IsMask, IsNormalize, IsDark, FileName, IsSerialOutput, new stMainOrder(Order.Id, arrFiles));
        }

        /// <summary>
        /// Lets callers that hold only an ICloneable get the same copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }



        /// <summary>
        /// Walks every triple of st in file, data-list, index order. A triple added earlier in the
        /// same call is found by IsExists and skipped, so duplicates inside st are stored once.
        /// st.Files and all its nested arrays must be non-null.
        /// </summary>
        public void AddOrder(stMainOrder st)
        {
            string sFile = "";
            string sDatalist = "";
            int iIndex = 0;
            for(int i = 0; i < st.Files.Length; i++)
            {
                sFile = st.Files[i].File;

                for (int j = 0; j < st.Files[i].Datalists.Length; j++)
                {
                    sDatalist = st.Files[i].Datalists[j].Datalist;

                    for (int k = 0; k < st.Files[i].Datalists[j].Indexes.Length; k++)
                    {
                        iIndex = st.Files[i].Datalists[j].Indexes[k];
                        if (!IsExists(sFile, sDatalist, iIndex))
                        {
                            AddItem(sFile, sDatalist, iIndex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Linear search that returns true only when a file entry with the same name holds a data
        /// list with the same name whose Indexes contain iIndex. Names are compared
        /// case-sensitively and ordinally by string.Equals, and bLoopend carries the innermost
        /// break out through both outer loops.
        /// </summary>
        public bool IsExists(string sFile, string sDatalist, int iIndex)
        {
            bool bRet = false;
            bool bLoopend = false;
            for(int i = 0; i < Order.Files.Length; i++)
            {
                if(sFile.Equals(Order.Files[i].File))
                {
                    for(int j = 0; j < Order.Files[i].Datalists.Length; j++)
                    {
                        if(sDatalist.Equals(Order.Files[i].Datalists[j].Datalist))
                        {
                            for (int k = 0; k < Order.Files[i].Datalists[j].Indexes.Length; k++)
                            {
                                if(iIndex == Order.Files[i].Datalists[j].Indexes[k])
                                {
                                    bRet = true;
                                    bLoopend = true;
                                    break;
                                }
                            }
                        }
                        if (bLoopend) { break; }
                    }
                }
                if (bLoopend) { break; }
            }
            return bRet;
        }
        /// <summary>
        /// Only the first file entry with a matching name, and the first matching data list within
        /// it, receives the index. Callers are expected to check IsExists first, since this method
        /// appends without testing for an existing index.
        /// </summary>
        private void AddItem(string sFile, string sDatalist, int iIndex)
        {
            int iPos = -1;
            //eventfilesにファイルがあるかどうか
            for (int iFileCnt = 0; iFileCnt < Order.Files.Length; iFileCnt++)
            {
                if (sFile.Equals(Order.Files[iFileCnt].File))
                {
                    int iMatch = -1;
                    for (int iDataCnt = 0; iDataCnt < Order.Files[iFileCnt].Datalists.Length; iDataCnt++)
                    {
                        if (sDatalist.Equals(Order.Files[iFileCnt].Datalists[iDataCnt].Datalist))
                        {
                            List<int> lstTemp = new List<int>(Order.Files[iFileCnt].Datalists[iDataCnt].Indexes);
                            lstTemp.Add(iIndex);
                            Order.Files[iFileCnt].Datalists[iDataCnt].Indexes = lstTemp.ToArray();
                            // The array is rebuilt from a list and then sorted ascending, so
                            // Indexes {2, 5} plus 3 becomes {2, 3, 5}.
                            Array.Sort(Order.Files[iFileCnt].Datalists[iDataCnt].Indexes);
                            iMatch = iDataCnt;
                            break;
                        }
                    }
                    if (iMatch < 0)
                    {
                        // A new data list gets the order's Id and, as its second value, the
                        // current count of data lists, so a file holding two lists gets a third
                        // with 2.
                        stDatalistInfo stTemp = new stDatalistInfo(Order.Id, Order.Files[iFileCnt].Datalists.Length, sDatalist, new int[] { iIndex });
                        List<stDatalistInfo> lstTemp = new List<stDatalistInfo>(Order.Files[iFileCnt].Datalists);
                        lstTemp.Add(stTemp);
                        Order.Files[iFileCnt].Datalists = lstTemp.ToArray();
                    }
                    iPos = iFileCnt;
                    break;
                }
            }
            // No file entry matched, so a new entry is appended with one data list (second value
            // 0) holding only iIndex. Order is then replaced by a new stMainOrder built on the
            // longer array.
            if (iPos < 0)
            {
                stDatalistInfo stTemp = new stDatalistInfo(Order.Id, 0, sDatalist, new int[] { iIndex });
                stEigerFileInfo stInfo = new stEigerFileInfo(Order.Id, sFile, new stDatalistInfo[] { stTemp });
                List<stEigerFileInfo> lstTemp = new List<stEigerFileInfo>(Order.Files);
                lstTemp.Add(stInfo);
                Order = new stMainOrder(Order.Id, lstTemp.ToArray());
            }
        }
    }
}
