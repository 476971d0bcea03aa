/*
 * Parses one counter file into rows of counter values and answers lookups on them by image file
 * name and counter id. LoadFile must run first, with FileName set: it splits each line on the
 * facility's separator, keeps lines whose configured columns all parse as numbers, and stores each
 * one as a clsCounterItemInfo. GetCounterInfoPlus finds a value by exact name, then by name
 * without extension. GetValueConsiderationSubtract and GetAverageValue build on it, and
 * GetAverageValue records unmatched images in a no-file list that persists until ClearNoFileList.
 */
using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorleTor
{
    /// <summary>
    /// 一つのカウンターファイル情報クラス
    /// </summary>
    public class clsCounterFileInfo : System.ICloneable
    {
        /// <summary>
        /// カウンター情報管理クラスのリスト
        /// </summary>
        private List<clsCounterItemInfo> m_arrItem = null;
        /// <summary>
        /// No and FileName are the keys clsCounterFiles searches on.
        /// </summary>
        public string No { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// カウンター情報管理クラスのリストを返す
        /// </summary>
        public clsCounterItemInfo[] Items
        {
            get
            {
                // Returns a new array, so changing the array does not alter the stored rows,
                // though the row objects are shared.
                return m_arrItem.ToArray();
            }
            set
            {
                // null empties the list; any other value is copied into a new list.
                if (value == null)
                {
                    m_arrItem.Clear();
                }
                else
                {
                    m_arrItem = new List<clsCounterItemInfo>(value);
                }
            }
        }

        /// <summary>
        /// 設定ファイル内容の処理クラス。
        /// </summary>
        private clsImgAggrPrj.clsConfigProcess m_cConfPrc = null;

        /// <summary>
        /// 最後に値を取得しようとしたが、受け持ってなかったファイルリスト配列。
        /// </summary>
        private List<string> m_arrNoFileList;
        public string[] NoFileList
        {
            get
            {
                // Returns a snapshot, so later additions do not show up in an array already
                // obtained.
                return m_arrNoFileList.ToArray();
            }
        }

        /// <summary>
        /// カウンターファイルを採集したときの装置情報ID。
        /// </summary>
        private string m_sFacilityId = "";

        public string ErrMsg { get; private set; } = "";
        public string ErrStackTrace { get; private set; } = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsCounterFileInfo()
        {
            m_arrItem = new List<clsCounterItemInfo>();
            m_cConfPrc = new clsImgAggrPrj.clsConfigProcess();
            m_arrNoFileList = new List<string>();
            No = "";
            FileName = "";
        }

        /// <summary>
        /// デストラクタ。
        /// </summary>
        ~clsCounterFileInfo()
        {
            if (m_arrItem != null)
            {
                m_arrItem.Clear();
            }
            m_arrItem = null;

            m_arrNoFileList.Clear();
            m_arrNoFileList = null;

            m_cConfPrc = null;
        }

        /// <summary>
        /// ディープコピー
        /// </summary>
        /// <returns></returns>
        public clsCounterFileInfo Clone()
        {
            clsCounterFileInfo cCls = null;

            cCls = new clsCounterFileInfo();
            cCls.No = this.No;
            cCls.FileName = this.FileName;
            cCls.m_sFacilityId = this.m_sFacilityId;
            // The row list is new but the rows are shared with the original. The no-file list and
            // the error texts are not copied, so the clone starts with them empty.
            cCls.m_arrItem = new List<clsCounterItemInfo>(this.m_arrItem);

            return cCls;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// 設定情報 装置情報を元にカウンターファイルを読込む。
        /// </summary>
        /// <param name="cFacility"></param>
        /// <returns></returns>
        public bool LoadFile(clsImgAggrPrj.clsFacility cFacility)
        {
            bool bRet = true;
            string load_txt = "";
            char split = '\0';
            int iCntMax;

            // Zero-based index of the rightmost configured counter column, used below to reject
            // short lines.
            iCntMax = GetCounterMaxCol(cFacility);
            // Resolves the separator character from the facility's Split setting. On failure the
            // method returns before the rows are cleared, so the previously loaded rows stay.
            if (!m_cConfPrc.getCountFileSplit(cFacility.Split, ref load_txt, ref split))
            {
                return false;
            }

            // Ensures the list exists before it is cleared.
            if (m_arrItem == null)
            {
                m_arrItem = new List<clsCounterItemInfo>();
            }
            // From here on the previous rows are discarded, even if the read then fails.
            m_arrItem.Clear();

            if (FileName.Length == 0)
            {
                ErrMsg = "no counter file.";
                bRet = false;
            }
            else
            {
                try
                {
                    bool bChkSet = true;
                    string[] spBuf = null;
                    double dVal = 0.0;
                    string[] readText = null;
                    string sMsg = "";

                    if (clsImgAggrPrj.clsCommonUtil.getFileContents(FileName, ref readText, ref sMsg))
                    {
                        foreach (string buf in readText)
                        {
                            spBuf = buf.Split(split);
                            dVal = 0.0;
                            // Example: counter columns 3 and 5 give iCntMax 4, so a line needs at
                            // least 5 fields. ImgCol does not enter this check; if it lies past
                            // the last field, the indexing throws and the catch empties the row
                            // list.
                            if (spBuf.Length > iCntMax)
                            {
                                clsCounterItemInfo cInfo = new clsCounterItemInfo();
                                stCounterFactor[] arrFactor = new stCounterFactor[cFacility.CounterFile.Count];
                                // Row numbers count accepted rows only, starting at 1 and padded
                                // to 4 places by getDisitNumPadding, so skipped lines leave no
                                // gaps.
                                cInfo.No = clsImgAggrPrj.clsCommonUtil.getDisitNumPadding((m_arrItem.Count + 1).ToString(), "0", 4);
                                cInfo.ImgName = spBuf[cFacility.ImgCol - 1];
                                bChkSet = true;
                                // Factors follow the order of the facility's CounterFile list, not
                                // the column order in the line.
                                for (int ii = 0; ii < cFacility.CounterFile.Count; ii++)
                                {
                                    // Configured column numbers are 1-based. A value that does not
                                    // parse marks the whole line as skipped, which drops text
                                    // lines such as headers. Parsed values are stored as absolute
                                    // values, so -3.5 becomes 3.5.
                                    if (double.TryParse(spBuf[cFacility.CounterFile[ii].Col - 1], out dVal))
                                    {
                                        arrFactor[ii] = new stCounterFactor(
                                            cFacility.CounterFile[ii].Id,
                                            cFacility.CounterFile[ii].Name,
                                            System.Math.Abs(dVal)
                                        );
                                    }
                                    else
                                    {
                                        bChkSet = false;
                                    }
                                }
                                if (bChkSet)
                                {
                                    cInfo.Factors = arrFactor;
                                    m_arrItem.Add(cInfo);
                                }
                            }
                        }
                    }
                    else
                    {
                        // ErrMsg is not cleared on entry, so after a successful load it may still
                        // hold an earlier message.
                        this.ErrMsg = sMsg;
                        bRet = false;
                    }
                    // Recorded whenever no exception occurred, including when the file could not
                    // be read.
                    m_sFacilityId = cFacility.Id;
                }
                catch (Exception ex)
                {
                    // Any exception leaves the file with no rows.
                    m_arrItem = new List<clsCounterItemInfo>();
                    ErrMsg = ex.Message;
                    ErrStackTrace = ex.StackTrace;
                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>
        /// 装置情報から、カウンターファイルの分割数を取得する。
        /// </summary>
        /// <param name="cFalicity"></param>
        /// <returns></returns>
        private int GetCounterMaxCol(clsImgAggrPrj.clsFacility cFalicity)
        {
            int iRet = 0;

            // A null facility gives 0. With no counter columns the result is -1, so every line
            // passes the length check and rows carry no factors.
            if (cFalicity != null)
            {
                for (int ii = 0; ii < cFalicity.CounterFile.Count; ii++)
                {
                    if (iRet < cFalicity.CounterFile[ii].Col)
                    {
                        iRet = cFalicity.CounterFile[ii].Col;
                    }
                }
                iRet = iRet - 1;
            }

            return iRet;
        }

        /// <summary>
        /// カウンターの値を拡張子有りファイルにて、無ければ拡張子無しファイルにて検索する。
        /// 0.0 は NaN として扱う。
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="sColNo"></param>
        /// <param name="retValue"></param>
        /// <returns></returns>
        public bool GetCounterInfoPlus(string sFileName, string sColNo, ref double retValue)
        {
            bool bRet = false;
            string sRemovePath = "";

            // NaN is the result whenever no usable value is found.
            retValue = double.NaN;
            sRemovePath = clsImgAggrPrj.clsCommonUtil.getFileNameWithoutExtension(sFileName);

            // The exact name with extension is tried first. The name without extension is tried
            // only when that pass finds no row or no matching counter id. If the first pass finds
            // a value that checkDoubleValueEnable rejects, the search ends there with false.
            if (this.GetCounterInfo(sFileName, sColNo, true, ref retValue))
            {
                if (!clsCommonUtil.checkDoubleValueEnable(retValue))
                {
                    ErrMsg = "value is NaN.";
                }
                else
                {
                    bRet = true;
                }
            }
            else if (this.GetCounterInfo(sFileName, sColNo, false, ref retValue))
            {
                if (!clsCommonUtil.checkDoubleValueEnable(retValue))
                {
                    ErrMsg = "value is NaN.";
                }
                else
                {
                    bRet = true;
                }
            }
            else
            {
                // Neither pass found both the image and the counter id.
                ErrMsg = "the file not found.";
            }

            return bRet;
        }

        /// <summary>
        /// カウンターの値から任意カウントの値を取得する。
        /// 拡張子無指定のファイルを取得する。
        /// </summary>
        private bool GetCounterInfo(string sFileName, string columnNo, bool bExtension, ref double retValue)
        {
            bool bRet = false;
            string sImage = "", sFile = "";

            retValue = double.NaN;
            for (int iRow = 0; iRow < this.m_arrItem.Count; iRow++)
            {
                // By default both names are compared without extension, so "a.tif" and "a.img"
                // both match "a". With bExtension set, the full names must match exactly.
                sImage = clsImgAggrPrj.clsCommonUtil.getFileNameWithoutExtension(this.m_arrItem[iRow].ImgName);
                sFile = clsImgAggrPrj.clsCommonUtil.getFileNameWithoutExtension(sFileName);

                if (bExtension)
                {
                    sImage = this.m_arrItem[iRow].ImgName;
                    sFile = sFileName;
                }

                // Only the first row whose name matches is examined. If it lacks the counter id,
                // the search stops with false.
                if (sImage.Equals(sFile))
                {
                    for (int iFac = 0; iFac < m_arrItem[iRow].Factors.Length; iFac++)
                    {
                        // columnNo is compared with the counter id (sId), not with a column
                        // number.
                        if (columnNo.Equals(m_arrItem[iRow].Factors[iFac].sId))
                        {
                            retValue = this.m_arrItem[iRow].Factors[iFac].dFactor;
                            bRet = true;
                            break;
                        }
                    }
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// 最後に値を取得しようとしたが、受け持ってなかったファイルリスト配列を消去する。
        /// </summary>
        public void ClearNoFileList()
        {
            m_arrNoFileList.Clear();
        }

        /// <summary>
        /// 減算結果で補正したカウント値を取得する。
        /// </summary>
        /// <param name="sFile"></param>
        /// <param name="sColNo"></param>
        /// <param name="dSubtract"></param>
        /// <param name="retValue"></param>
        /// <returns></returns>
        public bool GetValueConsiderationSubtract(string sFile, string sColNo, double dSubtract, ref double retValue)
        {
            bool bRet = false;
            double dVal = double.NaN;

            retValue = 0.0;
            // The lookup is done on the name returned by getFileName, not on the path as passed.
            sFile = clsCommonUtil.getFileName(sFile);
            if (this.GetCounterInfoPlus(sFile, sColNo, ref dVal))
            {
                // Example: a counter value of 120.0 with dSubtract 20.0 gives 100.0. On failure
                // retValue is 0.0, not NaN, and the file is not added to the no-file list.
                retValue = dVal - dSubtract;
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// 指定の画像群にて平均値を求める。
        /// </summary>
        /// <param name="sImgFileList"></param>
        /// <param name="sColNo"></param>
        /// <param name="retAve"></param>
        /// <returns></returns>
        public bool GetAverageValue(string[] sImgFileList, string sColNo, ref double retAve)
        {
            bool bRet = false;
            double dSum = 0.0;
            int iCnt = 0;

            retAve = double.NaN;
            try
            {
                // Images without a usable value are left out of both the sum and the count. They
                // are listed in the no-file list under the name as passed in, before getFileName.
                for (int ii = 0; ii < sImgFileList.Length; ii++)
                {
                    double dVal = double.NaN;
                    string sFile = clsCommonUtil.getFileName(sImgFileList[ii]);
                    if (this.GetCounterInfoPlus(sFile, sColNo, ref dVal))
                    {
                        dSum = dSum + dVal;
                        iCnt++;
                    }
                    else
                    {
                        this.AddNoFileList(sImgFileList[ii]);
                    }
                }

                if (iCnt > 0)
                {
                    // Example: values 10.0 and 20.0 found and a third image missing give 15.0. An
                    // empty or fully unmatched list returns false with NaN.
                    retAve = dSum / iCnt;
                }

                if (iCnt > 0)
                {
                    bRet = true;
                }
                else
                {
                    bRet = false;
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrStackTrace = ex.StackTrace;
                bRet = false;
                retAve = double.NaN;
            }

            return bRet;
        }

        /// <summary>
        /// 最後に値を取得しようとしたが、受け持ってなかったファイルリスト配列。
        /// </summary>
        /// <param name="sFile"></param>
        private void AddNoFileList(string sFile)
        {
            if (this.m_arrNoFileList == null)
            {
                this.m_arrNoFileList = new List<string>();
            }
            // Names already listed are skipped, so each missing image appears once however many
            // averages are taken.
            if (Array.IndexOf(this.m_arrNoFileList.ToArray(), sFile) < 0)
            {
                this.m_arrNoFileList.Add(sFile);
            }
        }
    }
}
