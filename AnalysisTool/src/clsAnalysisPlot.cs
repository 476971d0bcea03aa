/*
 * Keeps the in-memory list of graph window records (clsAnaFrmInfo) and the operations around it:
 * adding, finding by window handle and name, replacing by handle, removing by index, and editing
 * each window's file list. It also converts plot modes and standardization states to and from
 * their display names, and derives the next free list name for a plot mode. Methods that can fail
 * catch exceptions, return false, and leave the message and stack trace in ErrMsg and ErrTrace,
 * which they clear first.
 */
using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.Remoting.Contexts;

namespace NorleTor
{
    public class clsAnalysisPlot
    {
        /// <summary>
        /// Allowed output type labels. GetOutputType returns a position in this array, so the order
        /// is part of the result; for example, "S [A-1]" gives 2.
        /// </summary>
        private string[] ANAPLT_OUTPUTTYPE = { "Q [A-1]", "Q [nm-1]", "S [A-1]", "S [nm-1]" };
        /// <summary>
        /// The only data types for which CheckDatType returns true.
        /// </summary>
        private emDatType[] ANAPLT_DATTYPE = { emDatType.Analysis, emDatType.Subtract };
        /// <summary>
        /// GetFrmInfoData hands out the stored record itself, while GetAnaFrmInfo returns a copy.
        /// </summary>
        private List<clsAnaFrmInfo> m_arrAnaInfo = new List<clsAnaFrmInfo>();

        /// <summary>
        /// エラーメッセージ。
        /// </summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// スタックトレースメッセージ。
        /// </summary>
        public string ErrTrace { get; private set; } = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsAnalysisPlot()
        {
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~clsAnalysisPlot()
        {
        }

        public bool AddArrAnaListInfo(clsAnaFrmInfo cAna)
        {
            bool bRet = false;

            ErrMsg = "";
            ErrTrace = "";
            try
            {
                // The id is the count before adding, which is the new index. Later deletions do
                // not renumber: from ids 0 and 1, removing index 0 and then adding gives the new
                // record id 1 as well.
                cAna.iId = m_arrAnaInfo.Count;
                m_arrAnaInfo.Add(cAna);
                bRet = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                bRet = false;
            }

            return bRet;
        }

        public clsAnaFrmInfo GetAnaFrmInfo(int iIndex)
        {
            // This call is not wrapped in try, so an index outside the list throws to the caller.
            // The returned copy can be changed without affecting the list.
            return (clsAnaFrmInfo)m_arrAnaInfo[iIndex].Clone();
        }

        public int GetIdxAnaListInfo(IntPtr hWnd, string sName)
        {
            int iRet = -1;

            for (int ii = 0; ii < m_arrAnaInfo.Count; ii++)
            {
                // Both the window handle and the display name must match. The first match wins,
                // and -1 means none.
                if (hWnd.Equals(m_arrAnaInfo[ii].hwndFrm) && sName.Equals(m_arrAnaInfo[ii].sName))
                {
                    iRet = ii;
                    break;
                }
            }

            return iRet;
        }

        public void ClearAllArrAnaListInfo()
        {
            m_arrAnaInfo.Clear();
        }

        public bool DelArrAnaListInfo(int iIdx)
        {
            bool bRet = false;

            ErrMsg = "";
            ErrTrace = "";
            try
            {
                // On an empty list nothing is removed and true is still returned. On a non-empty
                // list, an out-of-range index throws and is reported as false.
                if (m_arrAnaInfo.Count > 0)
                {
                    m_arrAnaInfo.RemoveAt(iIdx);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                bRet = false;
            }

            return bRet;
        }

        public bool UpdateArrAnaListInfo(clsAnaFrmInfo cAna)
        {
            bool bRet = false;

            ErrMsg = "";
            ErrTrace = "";
            try
            {
                for (int ii = 0; ii < m_arrAnaInfo.Count; ii++)
                {
                    // Matching is by window handle only. The first record with that handle is
                    // replaced at the same position, so indexes stay stable, and the passed object
                    // itself is stored. Returns false when no record has the handle.
                    if (cAna.hwndFrm.Equals(m_arrAnaInfo[ii].hwndFrm))
                    {
                        m_arrAnaInfo.RemoveAt(ii);
                        m_arrAnaInfo.Insert(ii, cAna);
                        bRet = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                bRet = false;
            }

            return bRet;
        }

        public void AddFileToFrmInfo(string sFile, ref clsAnaFrmInfo retInfo)
        {
            // The file is added only if it is not already present, so a list filled through here
            // holds no duplicates.
            if (retInfo.arrFile.IndexOf(sFile) < 0)
            {
                retInfo.arrFile.Add(sFile);
            }
        }

        public void DelFileToFrmInfo(string sFile, ref clsAnaFrmInfo retInfo)
        {
            int iIndex = -1;

            // Only the first occurrence is removed; a file that is not in the list is ignored.
            iIndex = retInfo.arrFile.IndexOf(sFile);
            if (iIndex >= 0)
            {
                retInfo.arrFile.RemoveAt(iIndex);
            }
        }

        public bool CheckOutputType(string sType)
        {
            bool bRet = false;

            // Array.IndexOf uses string equality, so the label must match exactly, including case.
            if (Array.IndexOf(ANAPLT_OUTPUTTYPE, sType) >= 0)
            {
                bRet = true;
            }

            return bRet;
        }

        public int GetOutputType(string sType)
        {
            int iRet = -1;
            int iIdx = -1;

            iIdx = Array.IndexOf(ANAPLT_OUTPUTTYPE, sType);

            if (iIdx >= 0)
            {
                iRet = iIdx;
            }

            return iRet;
        }

        public bool CheckDatType(emDatType emType)
        {
            bool bRet = false;

            if (Array.IndexOf(ANAPLT_DATTYPE, emType) >= 0)
            {
                bRet = true;
            }

            return bRet;
        }

        public bool GetFrmInfoData(int iIdx, ref clsAnaFrmInfo retInfo)
        {
            bool bRet = false;

            ErrMsg = "";
            ErrTrace = "";
            try
            {
                // A negative index passes this check, then throws and is reported as false. The
                // stored record itself is returned, so changes the caller makes to it alter the
                // list.
                if (m_arrAnaInfo.Count > iIdx)
                {
                    retInfo = m_arrAnaInfo[iIdx];
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return bRet;
        }

        public int GetCountData()
        {
            return m_arrAnaInfo.Count;
        }

        public string GetClassName(emAnaPltMode emCls, bool bOmission = false)
        {
            string sRet = "";

            // Log has no short form. An unknown mode gives an empty string.
            switch (emCls)
            {
                case emAnaPltMode.Log:
                    sRet = "Log";
                    break;
                case emAnaPltMode.Kratky:
                    sRet = "Kratky";
                    if (bOmission)
                    {
                        sRet = "Kra";
                    }
                    break;
                case emAnaPltMode.Guinier:
                    sRet = "Guinier";
                    if (bOmission)
                    {
                        sRet = "Gui";
                    }
                    break;
                case emAnaPltMode.N_Kratky:
                    sRet = "N_Kratky";
                    if (bOmission)
                    {
                        sRet = "N_Kra";
                    }
                    break;
                default:
                    break;
            }

            return sRet;
        }

        public emAnaPltMode GetClassToName(string sName)
        {
            emAnaPltMode eRet = emAnaPltMode.None;

            // Only the full names are recognised, so the short forms from GetClassName(..., true)
            // map to None.
            switch (sName)
            {
                case "Log":
                    eRet = emAnaPltMode.Log;
                    break;
                case "Kratky":
                    eRet = emAnaPltMode.Kratky;
                    break;
                case "Guinier":
                    eRet = emAnaPltMode.Guinier;
                    break;
                case "N_Kratky":
                    eRet = emAnaPltMode.N_Kratky;
                    break;
                default:
                    eRet = emAnaPltMode.None;
                    break;
            }

            return eRet;
        }

        public string GetStateNameStandard(emStdState emState)
        {
            string sRet = "";

            switch (emState)
            {
                // CNorm is shown as Concentration. GetStateStandardToName accepts both spellings,
                // so the round trip gives back CNorm.
                case emStdState.Scale:
                    sRet = "Scale";
                    break;
                case emStdState.CNorm:
                    sRet = "Concentration";
                    break;
                case emStdState.Factor:
                    sRet = "Factor";
                    break;
                default:
                    break;
            }

            return sRet;
        }


        public emStdState GetStateStandardToName(string sName)
        {
            emStdState eRet = emStdState.None;

            switch (sName)
            {
                case "Scale":
                    eRet = emStdState.Scale;
                    break;
                case "CNorm":
                case "Concentration":
                    eRet = emStdState.CNorm;
                    break;
                case "Factor":
                    eRet = emStdState.Factor;
                    break;
                default:
                    break;
            }

            return eRet;
        }

        public string GetListName(emAnaPltMode emCls)
        {
            string sRet = "";
            int iMax = 0;
            int iNo = 1;
            bool bFind = true;
            // The short form is used, so Kratky list names start from "Kra". None yields an empty
            // name, and the method then returns an empty string.
            string sClsName = GetClassName(emCls, true);
            string sNAClName = "";

            if (sClsName.Length > 0)
            {
                while (bFind)
                {
                    // The candidate name is the short form plus the counter, padded by
                    // getDisitNumPadding with "0" to 2 places, starting at 1.
                    sNAClName = sClsName + clsCommonUtil.getDisitNumPadding(iNo.ToString(), "0", 2);
                    iMax = 0;
                    // iMax ends up equal to the list count only when no record already carries the
                    // candidate name.
                    for (int ii = 0; ii < this.m_arrAnaInfo.Count; ii++)
                    {
                        if (sNAClName.Equals(this.m_arrAnaInfo[ii].sName))
                        {
                            break;
                        }
                        iMax++;
                    }

                    // The lowest unused counter wins: with the names for 1 and 3 in use, the name
                    // for 2 is returned. Since the list is finite, the loop always ends.
                    if (iMax >= this.m_arrAnaInfo.Count)
                    {
                        sRet = sNAClName;
                        bFind = false;
                    }
                    else
                    {
                        iNo++;
                    }
                }
            }

            return sRet;
        }
    }
}
