using System;
using System.Collections.Generic;
using System.IO;

namespace NorleTor
{
    #region .dat 読込 (clsDatUtil: NorleTor の解析データ用)
    /// <summary>
    /// 解析用 .dat の読込。'#' ヘッダー行 (X の種類 "Q [A-1]" 等を含む行、"Output type: Q [A-1]" も可) の後に
    /// X, I, sigma の数値行。行の分割は clsImgAggrPrj.clsDatUtil.ReadDatFile (タブ/空白/カンマ)。
    /// </summary>
    public static class clsDatUtil
    {
        /// <summary>
        /// One instance is created once and reused, only to call CheckOutputType on header items.
        /// </summary>
        private static readonly clsAnalysisPlot ANA_PLT = new clsAnalysisPlot();

        /// <summary>
        /// retAna.cOrgData / cShowData に点を入れ、sOutputType と sDate を設定する。
        /// sDelimiter は呼び出し側の区切り文字の候補 (ReadDatFile がどの区切りでも分割する)
        /// </summary>
        public static bool LoadDatLnAnalysisToNorleTor(string sFile, string sDelimiter, emAnaPltMode emClass, ref clsAnalysisInfo retAna, ref clsAnaGuiResult retGui, ref string retErr)
        {
            List<string> lstHeader = null;
            List<double[]> lstRow = null;

            if (!clsImgAggrPrj.clsDatUtil.ReadDatFile(sFile, ref lstHeader, ref lstRow, ref retErr))
            {
                return false;
            }

            // X の種類: ヘッダーの項目 (タブ/カンマ区切り、"Output type:" の後) が既知の種類と一致するもの
            retAna.sOutputType = "";
            foreach (string sHeader in lstHeader)
            {
                string sWork = sHeader.Replace("Output type:", "");
                foreach (string sItem in sWork.Split(new char[] { '\t', ',' }))
                {
                    // Only the first item that CheckOutputType accepts is kept, because the length
                    // test fails once it is set. For example "# Output type: Q [A-1]" loses its
                    // prefix, and the trimmed "Q [A-1]" is then tested.
                    if (retAna.sOutputType.Length == 0 && ANA_PLT.CheckOutputType(sItem.Trim()))
                    {
                        retAna.sOutputType = sItem.Trim();
                    }
                }
            }
            // The date comes from the file's last write time, not from the file's content.
            retAna.sDate = File.GetLastWriteTime(sFile).ToString("yyyy/MM/dd HH:mm:ss");

            // Clearing first means a reused retAna gets this file's points only, not the points of
            // an earlier load added to them.
            retAna.cOrgData.arrData.Clear();
            foreach (double[] arrValue in lstRow)
            {
                // Rows with fewer than two numbers are skipped. A row with exactly two numbers
                // gets sigma 0, so its log sigma values become NaN.
                if (arrValue.Length < 2)
                {
                    continue;
                }
                stAnalysisData stData = new stAnalysisData();
                stData.dFirst = arrValue[0];
                stData.dI = arrValue[1];
                stData.dSigma = arrValue.Length > 2 ? arrValue[2] : 0;
                stData.dFirstSq = stData.dFirst * stData.dFirst;
                // Logs of zero or negative values are stored as NaN instead of raising an error.
                // For example I = 0 gives NaN for both dLogI and dLnI.
                stData.dLogFirst = stData.dFirst > 0 ? Math.Log10(stData.dFirst) : double.NaN;
                stData.dLogI = stData.dI > 0 ? Math.Log10(stData.dI) : double.NaN;
                stData.dLogSigma = stData.dSigma > 0 ? Math.Log10(stData.dSigma) : double.NaN;
                stData.dLnI = stData.dI > 0 ? Math.Log(stData.dI) : double.NaN;
                stData.dLnSigma = stData.dSigma > 0 ? Math.Log(stData.dSigma) : double.NaN;
                // For example X = 0.1 and I = 50 give X² = 0.01 and I·X² = 0.5.
                stData.dIQ2 = stData.dI * stData.dFirstSq;
                stData.dIQ2Sigma = stData.dSigma * stData.dFirstSq;
                retAna.cOrgData.arrData.Add(stData);
            }

            // 表示用データは元データの写し (係数・濃度 1)
            retAna.cShowData = retAna.cOrgData.Clone();
            retAna.cShowData.dFactor = 1;
            retAna.cShowData.dConc = 1;

            return true;
        }
    }
    #endregion
}
