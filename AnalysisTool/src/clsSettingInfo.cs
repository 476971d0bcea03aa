/*
 * Holds the values of the settings dialog: plot ranges and reset ranges, the series type and
 * markers, the scaling range and mode, the output targets, and the capture options. Clone copies
 * every field with MemberwiseClone. The PointF fields are structs, so they are copied by value.
 * cSclRange is rebuilt so the copy's scaling range can change independently.
 */
using System;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// 設定画面 (fmAnaPltSettings) の設定値: 表示範囲、出力、スケーリング、画像キャプチャ
    /// </summary>
    public class clsSettingInfo
    {
        //表示範囲 (開始・終了位置) と初期表示範囲
        public PointF cRngStart;
        public PointF cRngLast;
        public PointF cDefResetRangeStart;
        public PointF cDefResetRangeLast;

        //グラフ種類 (Line / Point) とマーカー
        public SeriesChartType emRngPltType = SeriesChartType.Line;
        public bool bRngPltMark = false;

        //スケーリング (0:ピーク, 1:範囲)
        public clsDblRange cSclRange = new clsDblRange();
        public int iSclFitMode = 0;

        //データ出力 (出力先、個別、一個のファイル、ファイル名 (拡張子なし))
        public string sOutPath = "";
        public bool bOutIndiv = true;
        public bool bOutCollect = false;
        public string sOutCollect = "";

        //画像キャプチャ (情報、情報位置 0:上 1:下、表示範囲、画像サイズ、H/W 比、画像名)
        public bool bCapInfo = true;
        public int iCapInfoSpace = 0;
        public bool bCapScale = true;
        public int iCapImgWidth = 0;
        public int iCapImgHeight = 0;
        /// <summary>
        /// This is the image's height-to-width ratio.
        /// </summary>
        public double dCapImgRaito = 0;
        public string sCapFile = "";

        /// <summary>
        /// ディープコピー
        /// </summary>
        public clsSettingInfo Clone()
        {
            clsSettingInfo cCls = (clsSettingInfo)this.MemberwiseClone();
            cCls.cSclRange = new clsDblRange(this.cSclRange.Min, this.cSclRange.Max);
            return cCls;
        }
    }
}
