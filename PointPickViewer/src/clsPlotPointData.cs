/*
 * Keeps the picked value of each frame in a list and finds the maximum and minimum over an index
 * range, either of the intensity (optionally log10) or of the transmittance. Both searches share
 * GetMaxMin. It clamps the range, skips frames that are switched off or whose value fails
 * checkDoubleValueEnable, and returns NaN when nothing remains.
 */
using System;
using System.Collections.Generic;
using clsImgAggrPrj;

namespace PointPickViewer
{
    #region 列挙型
    /// <summary>
    /// 処理状態
    /// </summary>
    public enum emResultState
    {
        None,
        Processing,
        Success,
        Error,
    }

    /// <summary>
    /// 出力項目 (fmOutputDialog.OutputItem のビット)
    /// </summary>
    public enum emOutputItem
    {
        /// <summary>
        /// Powers of two, so several items combine in one bit mask; 3 means AllInfoText and
        /// PointPickText.
        /// </summary>
        AllInfoText = 1,
        PointPickText = 2,
        PointPickImage = 4,
    }

    /// <summary>
    /// 出力モード (fmOutputSetting.OutputMode のビット)
    /// </summary>
    public enum emOutputMode
    {
        /// <summary>
        /// Powers of two as well, with None meaning no bit set.
        /// </summary>
        None = 0,
        Image = 1,
        Data = 2,
    }
    #endregion

    #region 1 フレームのピック値 (clsPlotPointParam)
    /// <summary>
    /// 1 ファイル (フレーム) でピックした点
    /// </summary>
    public class clsPlotPointParam
    {
        public int Id { get; set; }
        public emOutputType OutputType { get; set; } = emOutputType.None;
        public string FileName { get; set; } = "";
        public bool PlotFlg { get; set; } = true;
        public int PlotMode { get; set; }
        /// <summary>ピック位置に最も近い行 (Col1, Col2)</summary>
        public clsData Data { get; set; }
        public double Transmittance { get; set; }
    }
    #endregion

    #region 全フレームのピック値 (clsPlotPointData)
    /// <summary>
    /// 全フレームのピック値 (PlotDatas の順)
    /// </summary>
    public class clsPlotPointData
    {
        private List<clsPlotPointParam> _lstData = new List<clsPlotPointParam>();

        /// <summary>
        /// Each read builds a new array. Reordering it does not change the list, but its elements
        /// are the same objects.
        /// </summary>
        public clsPlotPointParam[] arrData
        {
            get { return _lstData.ToArray(); }
        }

        public void ClearData()
        {
            _lstData.Clear();
        }

        public void AddData(clsPlotPointParam cParam)
        {
            _lstData.Add(cParam);
        }

        /// <summary>
        /// iStart-iEnd (含む) の I (bLog なら log10 I) の最大/最小。該当なしは NaN
        /// </summary>
        public void GetMaxMinValue(bool bLog, int iStart, int iEnd, out double retMax, out double retMin)
        {
            // A frame without Data yields NaN and is then skipped by GetMaxMin.
            GetMaxMin(iStart, iEnd, c => c.Data == null ? double.NaN : (bLog ? c.Data.LogCol2 : c.Data.Col2), out retMax, out retMin);
        }

        /// <summary>
        /// iStart-iEnd (含む) の透過率の最大/最小。該当なしは NaN
        /// </summary>
        public void GetMaxMinTransmittance(int iStart, int iEnd, out double retMax, out double retMin)
        {
            GetMaxMin(iStart, iEnd, c => c.Transmittance, out retMax, out retMin);
        }

        private void GetMaxMin(int iStart, int iEnd, Func<clsPlotPointParam, double> fnValue, out double retMax, out double retMin)
        {
            retMax = double.NaN;
            retMin = double.NaN;
            // The range is inclusive and clamped to the list. Example: with 5 frames, -2..10 scans
            // 0..4. If iStart is greater than iEnd, nothing is scanned and both results stay NaN.
            for (int i = Math.Max(iStart, 0); i <= iEnd && i < _lstData.Count; i++)
            {
                double dValue = fnValue(_lstData[i]);
                // Frames with PlotFlg false and values rejected by checkDoubleValueEnable add
                // nothing to the result.
                if (!_lstData[i].PlotFlg || !dValue.checkDoubleValueEnable())
                {
                    continue;
                }
                // While the result is still NaN, the first accepted value sets both maximum and
                // minimum.
                if (double.IsNaN(retMax) || dValue > retMax) { retMax = dValue; }
                if (double.IsNaN(retMin) || dValue < retMin) { retMin = dValue; }
            }
        }
    }
    #endregion
}
