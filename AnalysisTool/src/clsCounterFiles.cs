/*
 * Holds the loaded counter files as an ordered list of clsCounterFileInfo and finds them by
 * FileName or by No. AddCounterFileInfo keeps one entry per FileName by replacing an entry with
 * the same name in place. ReplaceCounterFileInfo only replaces, and fails when the name is absent.
 * Both searches go through indexOf, which returns the first match in list order or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorleTor
{
    /// <summary>
    /// カウンターファイル情報群クラス
    /// </summary>
    public class clsCounterFiles : ICloneable
    {
        /// <summary>
        /// カウンターファイル情報を管理
        /// </summary>
        private List<clsCounterFileInfo> m_arrCounter = null;

        /// <summary>
        /// 要素数を返す
        /// </summary>
        public int Count
        {
            get
            {
                return m_arrCounter.Count;
            }
        }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        public string ErrMsg
        {
            get
            {
                return m_sErrMsg;
            }
        }
        private string m_sErrMsg = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsCounterFiles()
        {
            m_arrCounter = new List<clsCounterFileInfo>();
        }

        /// <summary>
        /// デストラクタ。
        /// </summary>
        ~clsCounterFiles()
        {
            m_arrCounter.Clear();
            m_arrCounter = null;

            System.GC.Collect();
        }

        /// <summary>
        /// ディープコピー
        /// </summary>
        /// <returns></returns>
        public clsCounterFiles Clone()
        {
            clsCounterFiles cCls = null;

            cCls = new clsCounterFiles();
            // The list is new, but the clsCounterFileInfo objects are shared, so changing a file's
            // contents through the clone also changes them here.
            cCls.m_arrCounter = new List<clsCounterFileInfo>(this.m_arrCounter.ToArray());

            return cCls;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// カウンターファイル情報の保存
        /// </summary>
        /// <param name="cCounter">カウンターファイル情報クラス</param>
        public void AddCounterFileInfo(clsCounterFileInfo cCounter)
        {
            int idx = 0;

            // Matching is on FileName, exact and case-sensitive. A replaced entry keeps its
            // position, so indexes from earlier lookups stay valid.
            idx = indexOfToFileName(cCounter.FileName);
            if (idx < 0)
            {
                this.m_arrCounter.Add(cCounter);
            }
            else
            {
                this.m_arrCounter.RemoveAt(idx);
                this.m_arrCounter.Insert(idx, cCounter);
            }
        }

        /// <summary>
        /// カウンターファイルリストの情報を置き換える。
        /// 同じ情報が無い場合は失敗となる。
        /// </summary>
        /// <param name="cCounter"></param>
        /// <returns></returns>
        public bool ReplaceCounterFileInfo(clsCounterFileInfo cCounter)
        {
            bool bRet = false;
            int idx = 0;

            idx = indexOfToFileName(cCounter.FileName);
            // indexOf returns only -1 or a valid index, so this amounts to a found check.
            if (idx >= 0 && idx < this.m_arrCounter.Count)
            {
                this.m_arrCounter.RemoveAt(idx);
                this.m_arrCounter.Insert(idx, cCounter);
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// 引数のファイル名に該当するカウンターファイルの情報を取得
        /// </summary>
        /// <param name="sSearch">検索文字列</param>
        /// <param name="emMode">検索モード</param>
        /// <returns>カウンターファイル情報クラス</returns>
        public clsCounterFileInfo GetCounterFileInfo(string sSearch, clsImgAggrPrj.emCounterFileSearch emMode)
        {
            clsCounterFileInfo cRet = null;
            int idx = 0;

            idx = indexOf(sSearch, emMode);
            if (idx >= 0)
            {
                // The stored object is returned, not a copy; the result is null when nothing
                // matches.
                cRet = (clsCounterFileInfo)m_arrCounter[idx];
            }

            return cRet;
        }

        /// <summary>
        /// 引数のファイル名を配列0から検索し、最初に出現するインデックスを返す
        /// </summary>
        /// <param name="sFileName">ファイル名</param>
        /// <returns>インデックス番号</returns>
        public int indexOfToFileName(string sFileName)
        {
            return indexOf(sFileName, clsImgAggrPrj.emCounterFileSearch.FileName);
        }

        /// <summary>
        /// 引数の No を配列0から検索し、最初に出現するインデックスを返す
        /// </summary>
        /// <param name="sNo">検索文字列</param>
        /// <returns>インデックス番号</returns>
        public int indexOfToNo(string sNo)
        {
            return indexOf(sNo, clsImgAggrPrj.emCounterFileSearch.No);
        }

        /// <summary>
        /// 引数の検索文字列条件、及び検索モードから配列0から検索し、
        /// 最初に出現するインデックスを返す
        /// </summary>
        /// <param name="sSearch">検索文字列</param>
        /// <param name="emMode">検索モード</param>
        /// <returns>インデックス番号</returns>
        private int indexOf(string sSearch, clsImgAggrPrj.emCounterFileSearch emMode)
        {
            int iRet = -1;
            string sContent = "";

            // A null search string matches nothing and gives -1.
            if (sSearch != null)
            {
                for (int ii = 0; ii < m_arrCounter.Count; ii++)
                {
                    // For a mode other than No or FileName, sContent keeps its last value, which
                    // is "" on the first entry.
                    switch (emMode)
                    {
                        case clsImgAggrPrj.emCounterFileSearch.No:
                            sContent = m_arrCounter[ii].No;
                            break;
                        case clsImgAggrPrj.emCounterFileSearch.FileName:
                            sContent = m_arrCounter[ii].FileName;
                            break;
                        default:
                            break;
                    }

                    // string.Equals compares ordinally and case-sensitively.
                    if (sSearch.Equals(sContent))
                    {
                        iRet = ii;
                        break;
                    }
                }
            }

            return iRet;
        }
    }
}
