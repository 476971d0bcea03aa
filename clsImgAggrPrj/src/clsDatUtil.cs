/*
 * Reads text .dat profiles into clsPlotData. ReadDatFile splits a file into '#' header lines and
 * all-numeric rows. LoadDat then finds the output type from a header (or fixes it as Others) and
 * the optional transmittance, and takes the first two columns of each row as points. The three
 * public loaders differ only in the prefix they pass to LoadDat: "Output type:", an empty prefix
 * that matches the first non-transmittance header, or null for Others.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace clsImgAggrPrj
{
    #region .dat 読込 (clsDatUtil)
    /// <summary>
    /// 1 次元プロファイル .dat の読込。
    /// 書式: '#' で始まるヘッダー行 ("# Output type: Q [nm-1]" または列見出し "# Q [nm-1]\t0001...", "# Transmittance: 0.9" など) と、
    /// タブ/空白/カンマ区切りの数値行 (1 列目 = q 等, 2 列目 = I, 3 列目以降は使わない)。
    /// </summary>
    public static partial class clsDatUtil
    {
        private const string HEADER_OUTPUT_TYPE = "Output type:";
        private const string HEADER_TRANSMITTANCE = "Transmittance:";
        private static readonly char[] DAT_DELIMITER = new char[] { '\t', ' ', ',' };

        /// <summary>
        /// .dat を読み、'#' 行 (先頭の '#' と空白を除く) と数値行に分ける。
        /// 数値にならない行は読み飛ばす。数値行が 1 行もなければ false
        /// </summary>
        public static bool ReadDatFile(string sFile, ref List<string> retHeader, ref List<double[]> retRows, ref string retErr)
        {
            retHeader = new List<string>();
            retRows = new List<double[]>();
            retErr = "";
            try
            {
                foreach (string sLine in File.ReadAllLines(sFile))
                {
                    string sWork = sLine.Trim();
                    // The check runs after Trim, so indented '#' lines count too. TrimStart
                    // removes every leading '#': "## Q [nm-1]" becomes "Q [nm-1]".
                    if (sWork.StartsWith("#"))
                    {
                        retHeader.Add(sWork.TrimStart('#').Trim());
                        continue;
                    }
                    // RemoveEmptyEntries treats runs of mixed delimiters as one. A blank line
                    // gives no items, so bNumeric starts false and the line is skipped.
                    string[] arrItem = sWork.Split(DAT_DELIMITER, StringSplitOptions.RemoveEmptyEntries);
                    double[] arrValue = new double[arrItem.Length];
                    bool bNumeric = arrItem.Length > 0;
                    for (int i = 0; i < arrItem.Length && bNumeric; i++)
                    {
                        // One non-numeric field drops the whole row. Invariant culture with Float
                        // style accepts "1.5e-3", while "1,5" has already been split into two
                        // fields.
                        bNumeric = double.TryParse(arrItem[i], NumberStyles.Float, CultureInfo.InvariantCulture, out arrValue[i]);
                    }
                    if (bNumeric)
                    {
                        retRows.Add(arrValue);
                    }
                }
            }
            catch (Exception ex)
            {
                retErr = ex.Message;
                return false;
            }
            // Checked after the read, so an I/O error and a file with no numeric rows give
            // different messages.
            if (retRows.Count == 0)
            {
                retErr = "- No data. [" + sFile + "]\r\n";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 積分プロファイル・ポイントピック出力: ヘッダー "# Output type: &lt;単位&gt;" で種別が分かるもの
        /// </summary>
        public static bool LoadDatToNorleTor(string sFile, ref clsPlotData retData, ref string retErr)
        {
            return LoadDat(sFile, HEADER_OUTPUT_TYPE, ref retData, ref retErr);
        }

        /// <summary>
        /// 差分データ・全データ出力: 列見出し行 "# &lt;単位&gt;\t..." の 1 項目目で種別が分かるもの
        /// </summary>
        public static bool LoadSubtractDataToAxis(string sFile, ref clsPlotData retData, ref string retErr)
        {
            return LoadDat(sFile, "", ref retData, ref retErr);
        }

        /// <summary>
        /// その他: 単位の書かれていない 2 列以上の数値データ (種別 Others)
        /// </summary>
        public static bool LoadSubtractDataToOthers(string sFile, ref clsPlotData retData, ref string retErr)
        {
            return LoadDat(sFile, null, ref retData, ref retErr);
        }

        /// <summary>
        /// 単位名 ("Q [nm-1]" 等, clsConfigProcess.getOutputType の表記) から種別へ。該当なしは None
        /// </summary>
        private static emOutputType getOutputTypeFromName(string sName)
        {
            // A new clsConfigProcess is created only to reach getOutputType's names. The loop
            // assumes Q_A through r_mm are consecutive. Case is ignored, so "q [nm-1]" still
            // matches "Q [nm-1]".
            clsConfigProcess cConf = new clsConfigProcess();
            for (emOutputType emType = emOutputType.Q_A; emType <= emOutputType.r_mm; emType++)
            {
                if (cConf.getOutputType(emType).Equals(sName, StringComparison.OrdinalIgnoreCase))
                {
                    return emType;
                }
            }
            return emOutputType.None;
        }

        /// <summary>
        /// .dat を読み retData に入れる。種別は sTypeTag で始まる最初のヘッダー行の、sTypeTag の後の
        /// 1 項目目 (タブ/カンマ区切り) の単位。sTypeTag が null なら Others
        /// </summary>
        private static bool LoadDat(string sFile, string sTypeTag, ref clsPlotData retData, ref string retErr)
        {
            List<string> lstHeader = null;
            List<double[]> lstRow = null;
            if (!ReadDatFile(sFile, ref lstHeader, ref lstRow, ref retErr))
            {
                return false;
            }
            // A null tag fixes the type as Others and skips the search. None means "not found
            // yet", so only the first matching header sets the type.
            emOutputType emType = sTypeTag == null ? emOutputType.Others : emOutputType.None;
            double dTransmittance = 0;
            foreach (string sHeader in lstHeader)
            {
                // The transmittance test comes first, so with the empty tag a "Transmittance:"
                // line is never taken as the column header. A failed parse sets dTransmittance to
                // 0.
                if (sHeader.StartsWith(HEADER_TRANSMITTANCE))
                {
                    double.TryParse(sHeader.Substring(HEADER_TRANSMITTANCE.Length).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out dTransmittance);
                }
                else if (emType == emOutputType.None && sHeader.StartsWith(sTypeTag))
                {
                    // "Output type: Q [nm-1]" minus the tag, split and trimmed, gives "Q [nm-1]".
                    // With the empty tag, "Q [nm-1]\t0001" gives the same. Spaces are not split
                    // because the unit names contain them.
                    emType = getOutputTypeFromName(sHeader.Substring(sTypeTag.Length).Split('\t', ',')[0].Trim());
                }
            }
            if (emType == emOutputType.None)
            {
                retErr = "- Output type not found. [" + sFile + "]\r\n";
                return false;
            }
            List<clsData> lstData = new List<clsData>();
            foreach (double[] arrValue in lstRow)
            {
                // Rows with a single column are skipped, and columns after the second are ignored.
                if (arrValue.Length >= 2)
                {
                    lstData.Add(new clsData(arrValue[0], arrValue[1]));
                }
            }
            if (lstData.Count == 0)
            {
                retErr = "- Two columns are needed. [" + sFile + "]\r\n";
                return false;
            }
            // retData must be non-null. Its fields are set only after every check passes, so a
            // failed load leaves it untouched.
            retData.OutputType = emType;
            retData.FileName = sFile;
            retData.PlotFlg = true;
            retData.Transmittance = dTransmittance;
            retData.arrData = lstData.ToArray();
            return true;
        }
    }
    #endregion
}
