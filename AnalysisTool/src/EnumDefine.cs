using System;
using System.Windows.Forms;

namespace NorleTor
{
    #region 列挙型
    /// <summary>
    /// 解析プロットの種類 (値は出力ファイル名の添字 _log/_gui/_kra/_nkra の番号。None は負)
    /// </summary>
    public enum emAnaPltMode
    {
        None = -1,
        Log = 0,
        Guinier = 1,
        Kratky = 2,
        N_Kratky = 3,
    }

    /// <summary>
    /// X 軸の種類 (clsAnalysisPlot.ANAPLT_OUTPUTTYPE の順)
    /// </summary>
    public enum emAnaPlt
    {
        L_Q = 0,
        L_L,
        S_Q,
        S_L,
        L_INV,
    }

    /// <summary>
    /// 標準化の状態
    /// </summary>
    public enum emStdState
    {
        None = 0,
        Scale,
        CNorm,
        Factor,
    }

    /// <summary>
    /// データの種類
    /// </summary>
    public enum emDatType
    {
        Analysis = 0,
        Subtract,
    }

    /// <summary>
    /// 最大最小を求める値
    /// </summary>
    public enum emMaxMinType
    {
        None = 0,
        X,
        Xsq,
        LogX,
        I,
        Sigma,
        LogI,
        LogSigma,
        IQ2,
        IQ2Sigma,
        LnI,
        LnSigma,
    }

    /// <summary>
    /// 設定画面 (fmAnaPltSettings) のモード
    /// </summary>
    public enum emSettingMode
    {
        Range = 0,
        OutData,
        OutResult,
        Capture,
        Scale,
    }

    /// <summary>
    /// Guinier 結果の表示値
    /// </summary>
    public enum emValueMode
    {
        RangeQ2 = 0,
        RangePt,
        RangeQ,
        Limit,
        Rg,
        I0,
        I0PerC,
        Quality,
        Aggregated,
    }

    /// <summary>
    /// Guinier 結果欄のコントロール列 (m_arrI_ResultCtrlLeft の添字)
    /// </summary>
    public enum emResultCtrlList
    {
        File = 0,
        RngQ2,
        RngQ,
        Limit,
        Rg,
        I0,
        I0PerC,
        Quality,
        Aggregate,
        Autorg,
    }

    /// <summary>
    /// Guinier 結果なし一覧の列
    /// </summary>
    public enum emNoRst
    {
        Item = 0,
    }

    /// <summary>
    /// メッセージのボタン (clsCommonUtil.showMsg の kind = MessageBoxButtons の値)
    /// </summary>
    public enum eImgMsgBoxButtons
    {
        OK = MessageBoxButtons.OK,
        YesNo = MessageBoxButtons.YesNo,
    }

    /// <summary>
    /// ファイルの区分 (0..6 を名前で照合、None はその外)
    /// </summary>
    public enum emFileCategory
    {
        None = -1,
        Dark = 0,
        Air,
        Cell,
        Background,
        Sample,
    }
    #endregion
}
