/*
 * Builds a list of ARGB plot colors in one of two ways: hues stepped evenly around the wheel from
 * a start color, or a two-segment linear blend from start to middle to end. createColorTable
 * rebuilds the list, an identity index array and a clamped selection index in one pass.
 * getColorInfo then reads entries by position, so it is only meaningful after createColorTable has
 * filled the list, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace clsImgAggrPrj
{
    #region 色テーブル
    /// <summary>
    /// 色テーブルの作り方
    /// </summary>
    public enum emColorTableMode
    {
        /// <summary>基準色から色相を一周させた iNum 色</summary>
        ALL,
        /// <summary>開始色 → 中間色 → 終了色 を RGB で均等に補間した iNum 色</summary>
        BALANCE_RGB_SHIFT,
    }

    /// <summary>
    /// ARGB 1 色
    /// </summary>
    public class clsColorInfo
    {
        public int Alpha { get; set; }
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public clsColorInfo(int iAlpha, int iR, int iG, int iB)
        {
            Alpha = iAlpha;
            R = iR;
            G = iG;
            B = iB;
        }
    }

    /// <summary>
    /// 色テーブル (プロット色)
    /// </summary>
    public class clsColorFunc
    {
        private List<clsColorInfo> _lstColor = new List<clsColorInfo>();

        /// <summary>テーブルの添字 0..ColorCount-1</summary>
        public int[] m_arrColorIndex = new int[0];
        /// <summary>選択中の色の添字</summary>
        public int m_iSelectIndex = 0;

        public int ColorCount
        {
            get { return _lstColor.Count; }
        }

        /// <summary>
        /// iNum 色のテーブルを作る。cSt 開始色, cMid 中間色, cLt 終了色 (null は cSt)。
        /// iSelect は選択色の添字, cExclude と 2 つの bool は使わない
        /// </summary>
        public void createColorTable(int iNum, int iSelect, clsColorInfo cSt, clsColorInfo cMid, clsColorInfo cLt, clsColorInfo cExclude, emColorTableMode emMode, bool bReserve1, bool bReserve2)
        {
            _lstColor.Clear();
            // A missing middle falls back to the start color, and a missing end falls back to the
            // middle (possibly already replaced). With only cSt given, the blend is one flat
            // color.
            if (cMid == null) { cMid = cSt; }
            if (cLt == null) { cLt = cMid; }
            for (int i = 0; i < iNum; i++)
            {
                // dRate runs from 0 to 1 across the table. For example, iNum 5 gives 0, 0.25, 0.5,
                // 0.75 and 1. With a single entry it is 0, which avoids dividing by zero.
                double dRate = iNum > 1 ? (double)i / (iNum - 1) : 0;
                if (emMode == emColorTableMode.BALANCE_RGB_SHIFT)
                {
                    clsColorInfo cFrom = dRate <= 0.5 ? cSt : cMid;
                    clsColorInfo cTo = dRate <= 0.5 ? cMid : cLt;
                    // Each half is rescaled to 0..1. Rate 0.25 blends start to middle at 0.5, and
                    // rate 0.75 blends middle to end at 0.5. Rate 0.5 lands exactly on the middle
                    // color.
                    double dPart = dRate <= 0.5 ? dRate * 2 : (dRate - 0.5) * 2;
                    _lstColor.Add(new clsColorInfo(
                        (int)Math.Round(cFrom.Alpha + (cTo.Alpha - cFrom.Alpha) * dPart),
                        (int)Math.Round(cFrom.R + (cTo.R - cFrom.R) * dPart),
                        (int)Math.Round(cFrom.G + (cTo.G - cFrom.G) * dPart),
                        (int)Math.Round(cFrom.B + (cTo.B - cFrom.B) * dPart)));
                }
                else
                {
                    System.Drawing.Color cBase = System.Drawing.Color.FromArgb(cSt.Alpha, cSt.R, cSt.G, cSt.B);
                    // Hue steps by 360/iNum degrees from the start color's hue, wrapped by % 360,
                    // at saturation 1 and value 0.9. For example, iNum 4 from hue 0 gives 0, 90,
                    // 180 and 270. cSt must be non-null, with components in 0..255 or FromArgb
                    // throws.
                    _lstColor.Add(fromHsv(cSt.Alpha, (cBase.GetHue() + 360.0 * i / Math.Max(iNum, 1)) % 360.0, 1.0, 0.9));
                }
            }
            m_arrColorIndex = new int[_lstColor.Count];
            for (int i = 0; i < m_arrColorIndex.Length; i++)
            {
                m_arrColorIndex[i] = i;
            }
            // Clamps the selection into range. With iNum 0 the list is empty and Min gives -1, so
            // the result is 0 even though no entry exists.
            m_iSelectIndex = Math.Max(0, Math.Min(iSelect, _lstColor.Count - 1));
        }

        public clsColorInfo getColorInfo(int iIndex)
        {
            // No bounds check: an index outside 0..ColorCount-1 throws
            // ArgumentOutOfRangeException.
            return _lstColor[iIndex];
        }

        private static clsColorInfo fromHsv(int iAlpha, double dHue, double dSat, double dVal)
        {
            // The hue is split into six 60-degree sectors, and dF is the position inside the
            // sector. iP, iQ and iT are the low, falling and rising channel levels. For example,
            // hue 90 with S 1 and V 0.9 gives sector 1, dF 0.5, V 230, Q 115 and P 0, so RGB (115,
            // 230, 0).
            int iSector = (int)Math.Floor(dHue / 60) % 6;
            double dF = dHue / 60 - Math.Floor(dHue / 60);
            int iV = (int)Math.Round(255 * dVal);
            int iP = (int)Math.Round(255 * dVal * (1 - dSat));
            int iQ = (int)Math.Round(255 * dVal * (1 - dF * dSat));
            int iT = (int)Math.Round(255 * dVal * (1 - (1 - dF) * dSat));
            switch (iSector)
            {
                case 0: return new clsColorInfo(iAlpha, iV, iT, iP);
                case 1: return new clsColorInfo(iAlpha, iQ, iV, iP);
                case 2: return new clsColorInfo(iAlpha, iP, iV, iT);
                case 3: return new clsColorInfo(iAlpha, iP, iQ, iV);
                case 4: return new clsColorInfo(iAlpha, iT, iP, iV);
                default: return new clsColorInfo(iAlpha, iV, iP, iQ);
            }
        }
    }
    #endregion
}
