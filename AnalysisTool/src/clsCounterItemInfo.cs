/*
 * Holds one accepted line of a counter file: its row number, its image name, and the counter
 * values read from it as stCounterFactor entries in the facility's counter order. Factors is
 * exposed only through array copies. Because stCounterFactor is a struct, both the getter and
 * Clone give values independent of this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorleTor
{
    /// <summary>
    /// カウンターファイルの一行分のカウンター情報を管理するクラス。
    /// </summary>
    public class clsCounterItemInfo : System.ICloneable
    {
        public string No { get; set; }
        public string ImgName { get; set; }

        /// <summary>
        /// 配列の取得、設定時の要素数は常に固定であることが求められる。
        /// </summary>
        public stCounterFactor[] Factors
        {
            get
            {
                // Each get builds a new array, so edits to it are not stored until the array is
                // assigned back.
                return m_arrFactor.ToArray();
            }
            set
            {
                // null empties the current list; otherwise the array is copied into a new list.
                if (value == null)
                {
                    m_arrFactor.Clear();
                }
                else
                {
                    m_arrFactor = new List<stCounterFactor>(value);
                }
            }
        }

        /// <summary>
        /// Number of counter values, equal to Factors.Length.
        /// </summary>
        public int Count
        {
            get
            {
                return m_arrFactor.Count;
            }
        }

        /// <summary>
        /// デストラクタ。
        /// </summary>
        ~clsCounterItemInfo()
        {
            m_arrFactor.Clear();
            m_arrFactor = null;
        }

        /// <summary>
        /// ディープコピー
        /// </summary>
        /// <returns></returns>
        public clsCounterItemInfo Clone()
        {
            clsCounterItemInfo cCls = null;

            cCls = new clsCounterItemInfo();

            cCls.No = this.No;
            cCls.ImgName = this.ImgName;
            cCls.m_arrFactor = new List<stCounterFactor>(m_arrFactor);

            return cCls;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// カウンター情報
        /// </summary>
        private List<stCounterFactor> m_arrFactor = new List<stCounterFactor>();
    }



}
