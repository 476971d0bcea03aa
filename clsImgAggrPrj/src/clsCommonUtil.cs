/*
 * Static helpers for the image code: double validity checks, file and folder wrappers that turn
 * exceptions into a false return plus message, message boxes, string formatting, starting and
 * stopping external processes, numeric rounding for axis ticks, and natural-order sorting. The
 * numeric helpers pass intermediate values through correctErrorValue. It rounds to 15 significant
 * digits so binary noise does not change a place count, tick interval or rounding step. The class
 * must stay static because it declares extension methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    #region 共通関数 (clsCommonUtil)
    /// <summary>
    /// 共通関数 (拡張メソッドを含むため static)
    /// </summary>
    public static partial class clsCommonUtil
    {
        /// <summary>
        /// 数値が有効 (NaN, ∞ でない) か
        /// </summary>
        public static bool checkDoubleValueEnable(this double dValue)
        {
            // Called as an extension method by the numeric helpers below to skip NaN and positive
            // or negative infinity.
            return !(double.IsNaN(dValue) || double.IsInfinity(dValue));
        }

        /// <summary>
        /// max &lt; min なら入れ替え
        /// </summary>
        public static void checkMaxMin(ref double dMax, ref double dMin)
        {
            // Any comparison with NaN is false, so a pair containing NaN is left as it is.
            if (dMax < dMin)
            {
                double dTmp = dMax;
                dMax = dMin;
                dMin = dTmp;
            }
        }

        /// <summary>
        /// ファイル内容をバイト配列で取得
        /// </summary>
        public static bool GetFileContentsToByte(string sFile, ref byte[] arrBuff, ref string sMsg)
        {
            try
            {
                // ReadAllBytes loads the whole file into memory. Any I/O error becomes false with
                // the exception message in sMsg.
                arrBuff = File.ReadAllBytes(sFile);
                return true;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                return false;
            }
        }

        #region メッセージ表示
        public enum MsgType
        {
            Error,
            Question,
        }

        /// <summary>
        /// メッセージ表示 (kind は MessageBoxButtons の値)
        /// </summary>
        public static DialogResult showMsg(string sMsg, int iKind = 0)
        {
            // iKind is cast straight to MessageBoxButtons: 0 is OK, 3 is YesNoCancel and 4 is
            // YesNo. emMsgIcon.Err (0) therefore gives a plain OK box.
            MessageBoxButtons btn = (MessageBoxButtons)iKind;
            MessageBoxIcon icon = MessageBoxIcon.Warning;
            // Yes/No button sets get the question icon. Every other button set keeps the warning
            // icon.
            if (btn == MessageBoxButtons.YesNo || btn == MessageBoxButtons.YesNoCancel)
            {
                icon = MessageBoxIcon.Question;
            }
            return MessageBox.Show(sMsg, " ", btn, icon);
        }

        public static DialogResult showMsg(string sMsg, MessageBoxButtons btn)
        {
            return showMsg(sMsg, (int)btn);
        }

        public static DialogResult showMsg(string sMsg, MessageBoxIcon icon)
        {
            return MessageBox.Show(sMsg, " ", MessageBoxButtons.OK, icon);
        }

        public static DialogResult showMsg(string sMsg, MsgType emType)
        {
            if (emType == MsgType.Question)
            {
                // Question goes through the button overload, so it shows YesNo with the question
                // icon. Every other MsgType shows OK with the error icon.
                return showMsg(sMsg, MessageBoxButtons.YesNo);
            }
            return MessageBox.Show(sMsg, " ", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

        public static string getFileNameWithoutExtension(string sFile)
        {
            return Path.GetFileNameWithoutExtension(sFile);
        }

        #region ファイル・フォルダ
        public static bool chkFileExists(string sFile)
        {
            return File.Exists(sFile);
        }

        public static bool chkDirExists(string sDir)
        {
            return Directory.Exists(sDir);
        }

        /// <summary>
        /// 配置先フォルダが存在するか
        /// </summary>
        public static bool checkEntryPath(string sPath, ref string sErr)
        {
            sErr = "";
            if (Directory.Exists(sPath))
            {
                return true;
            }
            sErr = string.Format("\"{0}\" does not exist.", sPath);
            return false;
        }

        /// <summary>
        /// 拡張子 (ドット付き、大小文字区別なし) の一致
        /// </summary>
        public static bool checkFileExtension(string sFile, string sExt)
        {
            return Path.GetExtension(sFile).Equals(sExt, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 末尾に区切り文字を付ける
        /// </summary>
        public static string chkPathEnd(this string sPath)
        {
            // Appends the separator only when the path ends with neither the platform separator
            // nor a backslash. An empty string stays empty rather than becoming a root path.
            if (sPath.Length > 0 && !sPath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !sPath.EndsWith("\\"))
            {
                sPath += Path.DirectorySeparatorChar;
            }
            return sPath;
        }

        public static string getFileName(string sFile)
        {
            return Path.GetFileName(sFile);
        }

        /// <summary>
        /// 拡張子 (ドット付き)
        /// </summary>
        public static string getFileExtension(string sFile)
        {
            return Path.GetExtension(sFile);
        }

        /// <summary>
        /// フォルダ名 (空のパスは "")
        /// </summary>
        public static string getDirectoryName(string sFile)
        {
            // Empty input returns "" without calling Path.GetDirectoryName. A root such as "C:\"
            // still gets GetDirectoryName's own result.
            return sFile.Length == 0 ? "" : Path.GetDirectoryName(sFile);
        }

        public static bool createDirectory(string sDir, ref string sErr)
        {
            try
            {
                // CreateDirectory also creates missing parent folders and succeeds if the folder
                // already exists.
                Directory.CreateDirectory(sDir);
                return true;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return false;
            }
        }

        public static bool deleteDirectory(string sDir, bool bRecursive, ref string sErr)
        {
            try
            {
                // With bRecursive false, a non-empty folder makes Delete throw, which becomes
                // false with the message.
                Directory.Delete(sDir, bRecursive);
                return true;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// ファイル名に使えない文字がないか
        /// </summary>
        public static bool chkSaveFile(string sName, ref string sErr)
        {
            // Rejects an empty name or one containing any character from GetInvalidFileNameChars,
            // such as '\' or ':' on Windows. Only a bare file name passes, not a path.
            if (sName.Length == 0 || sName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                sErr = string.Format("Error: The file name is invalid.\r\n[{0}]", sName);
                return false;
            }
            return true;
        }
        #endregion

        #region 文字列
        /// <summary>
        /// 日付と時刻 (空白区切り)
        /// </summary>
        public static string getDate(string sDateFmt, string sTimeFmt)
        {
            DateTime dtNow = DateTime.Now;
            // DateTime.Now is read once, so the date and time parts come from the same instant.
            return dtNow.ToString(sDateFmt) + " " + dtNow.ToString(sTimeFmt);
        }

        /// <summary>
        /// "n file" / "n files"
        /// </summary>
        public static string getFileNumStr(int iNum)
        {
            // Counts below 2 use the singular: 0 gives "0 file" and 2 gives "2 files".
            return string.Format("{0} {1}", iNum, iNum < 2 ? "file" : "files");
        }

        /// <summary>
        /// 小数点以下 iDigits 桁の書式 (例: 3 → "0.000")
        /// </summary>
        public static string getFormatToString(int iDigits)
        {
            // Zero or negative digit counts give "0", an integer format.
            return iDigits > 0 ? "0." + new string('0', iDigits) : "0";
        }

        public static string getMemoryInfo()
        {
            // Reports managed heap bytes without forcing a collection, grouped with the current
            // culture's thousands separator.
            return GC.GetTotalMemory(false).ToString("#,0");
        }
        #endregion

        #region プロセス
        /// <summary>
        /// プロセス起動 (bWait: 終了を待ち標準出力・標準エラーを返す)
        /// </summary>
        public static bool startProcess(string sExe, string sArgs, bool bWait, ref int iPid, ref string sStdOut, ref string sStdErr)
        {
            try
            {
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(sExe, sArgs);
                // UseShellExecute must be false to redirect streams. Output is redirected only
                // when waiting, because only then is it read.
                info.UseShellExecute = false;
                info.RedirectStandardOutput = bWait;
                info.RedirectStandardError = bWait;
                System.Diagnostics.Process prc = System.Diagnostics.Process.Start(info);
                iPid = prc.Id;
                if (bWait)
                {
                    // Both streams are read to the end before WaitForExit. A true result means
                    // only that the process started; its exit code is not examined. iPid is filled
                    // even when not waiting.
                    sStdOut = prc.StandardOutput.ReadToEnd();
                    sStdErr = prc.StandardError.ReadToEnd();
                    prc.WaitForExit();
                }
                return true;
            }
            catch (Exception ex)
            {
                // A start failure puts the exception message in sStdErr, so callers read errors
                // from the same place as the child's error output.
                sStdErr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// PID のプロセスが動いているか
        /// </summary>
        public static bool checkProcessByPid(int iPid)
        {
            System.Diagnostics.Process prc = getProcess(iPid);
            // getProcess returns null for an unknown PID, so a missing process counts as not
            // running.
            return prc != null && !prc.HasExited;
        }

        /// <summary>
        /// PID のプロセスを終了させる
        /// </summary>
        public static void closeProcess(int iPid)
        {
            System.Diagnostics.Process prc = getProcess(iPid);
            try
            {
                // CloseMainWindow is tried first. Kill follows if there is no main window to close
                // (false) or the process has not exited within 3000 ms. Exceptions, such as the
                // process ending between checks, are ignored.
                if (prc != null && (!prc.CloseMainWindow() || !prc.WaitForExit(3000)))
                {
                    prc.Kill();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// PID のプロセス (無ければ null)
        /// </summary>
        public static System.Diagnostics.Process getProcess(int iPid)
        {
            try
            {
                // GetProcessById throws when no process has that id, and the catch maps that to
                // null.
                return System.Diagnostics.Process.GetProcessById(iPid);
            }
            catch (Exception)
            {
                return null;
            }
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// ウィンドウを前面に出す (user32 の無い環境では何もしない)
        /// </summary>
        public static void activeProcess(IntPtr hWnd)
        {
            try
            {
                // The catch covers a missing user32.dll, so the call does nothing there.
                // SetForegroundWindow's return value is ignored.
                SetForegroundWindow(hWnd);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 数値
        /// <summary>
        /// 浮動小数点の誤差を丸める (有効 15 桁)
        /// </summary>
        public static double correctErrorValue(double dValue)
        {
            if (!dValue.checkDoubleValueEnable())
            {
                return dValue;
            }
            // Round-trips through the "G15" text form. For example, 0.1 + 0.2 =
            // 0.30000000000000004 becomes 0.3. NaN and infinities skip this and come back
            // unchanged.
            return double.Parse(dValue.ToString("G15", System.Globalization.CultureInfo.InvariantCulture), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 値の最下位桁の位置 (0.05 → -2, 0.5 → -1, 10 → 0)
        /// </summary>
        public static int getDecimalPlaceToValue(double dValue)
        {
            int iPlace = 0;
            double dWork = Math.Abs(correctErrorValue(dValue));
            // Multiplies by 10 until no fraction remains, counting down once per step. For
            // example, 0.125 goes to 1.25 (-1), 12.5 (-2) and 125 (-3), then stops. Whole numbers
            // return 0 without looping, and the -15 limit ends values that never become whole.
            while (dWork.checkDoubleValueEnable() && dWork > 0 && iPlace > -15 && correctErrorValue(dWork - Math.Floor(dWork)) > 0)
            {
                dWork = correctErrorValue(dWork * 10);
                iPlace--;
            }
            return iPlace;
        }

        /// <summary>
        /// 目盛り間隔の最小候補: 幅の桁の 1/10 (幅 0 は値の桁、値も 0 なら 0.1)
        /// </summary>
        public static double getIntervalMaxMin(double dMax, double dMin)
        {
            double dDiff = Math.Abs(dMax - dMin);
            if (!dDiff.checkDoubleValueEnable() || dDiff == 0)
            {
                // A zero or non-finite range falls back to |dMax|, or to 1 when dMax is zero or
                // non-finite, so Log10 never receives 0.
                dDiff = Math.Abs(dMax).checkDoubleValueEnable() && dMax != 0 ? Math.Abs(dMax) : 1;
            }
            // Gives one decade below the range's order of magnitude. A range of 37 gives 10^(1-1)
            // = 1, and 0.25 gives 10^(-1-1) = 0.01.
            return correctErrorValue(Math.Pow(10, Math.Floor(Math.Log10(dDiff)) - 1));
        }

        /// <summary>
        /// 最小値から最初の目盛り (間隔の倍数) までのずれ
        /// </summary>
        public static double getOffsetValue(double dInterval, double dMin)
        {
            if (!dInterval.checkDoubleValueEnable() || !dMin.checkDoubleValueEnable() || dInterval == 0)
            {
                return 0;
            }
            // Returns dMin modulo dInterval. Floor rounds toward negative infinity, so a negative
            // minimum still gives a positive offset. For example, dMin -2.3 with interval 1 gives
            // floor -3 and offset 0.7.
            return correctErrorValue(dMin - Math.Floor(correctErrorValue(dMin / dInterval)) * dInterval);
        }

        /// <summary>
        /// 小数点以下 iDigits 桁で丸める (iMode 1: 切り上げ, 2: 切り捨て, 他: 四捨五入)
        /// </summary>
        public static double getRoundNumeric(double dValue, int iDigits, int iMode)
        {
            // Modes 1 and 2 scale by 10^iDigits. For example, 1.231 with 2 digits becomes 123.1,
            // ceiling 124, then 1.24. The default mode uses Math.Round, which throws for digits
            // outside 0..15.
            double dScale = Math.Pow(10, iDigits);
            switch (iMode)
            {
                // Correcting the product first stops 1.1 × 100 = 110.00000000000001 from rounding
                // up to 111.
                case 1: return correctErrorValue(Math.Ceiling(correctErrorValue(dValue * dScale)) / dScale);
                case 2: return correctErrorValue(Math.Floor(correctErrorValue(dValue * dScale)) / dScale);
                default: return Math.Round(dValue, iDigits, MidpointRounding.AwayFromZero);
            }
        }
        #endregion

        #region 並べ替え
        /// <summary>
        /// 自然順 (数字部分は数値として比較) に並べ替えた一覧
        /// </summary>
        public static bool sortList(string[] arrSrc, ref List<string> retList, ref string retErr)
        {
            try
            {
                retList = new List<string>(arrSrc);
                // List.Sort is not stable, so names that compare equal, such as "a01" and "a1",
                // can end in either order.
                retList.Sort(compareLogical);
                return true;
            }
            catch (Exception ex)
            {
                retErr = ex.Message;
                return false;
            }
        }

        private static int compareLogical(string sA, string sB)
        {
            int iA = 0, iB = 0;
            while (iA < sA.Length && iB < sB.Length)
            {
                // Digit runs are compared as numbers. Leading zeros are dropped, a longer run is
                // larger, and equal lengths compare digit by digit. So "img9" sorts before
                // "img10", and long runs never overflow an integer.
                if (char.IsDigit(sA[iA]) && char.IsDigit(sB[iB]))
                {
                    int iStA = iA, iStB = iB;
                    while (iA < sA.Length && char.IsDigit(sA[iA])) { iA++; }
                    while (iB < sB.Length && char.IsDigit(sB[iB])) { iB++; }
                    string sNumA = sA.Substring(iStA, iA - iStA).TrimStart('0');
                    string sNumB = sB.Substring(iStB, iB - iStB).TrimStart('0');
                    int iCmp = sNumA.Length != sNumB.Length ? sNumA.Length.CompareTo(sNumB.Length) : string.CompareOrdinal(sNumA, sNumB);
                    if (iCmp != 0) { return iCmp; }
                }
                else
                {
                    // Other characters compare case-insensitively, by the char code of their
                    // upper-case form.
                    int iCmp = char.ToUpperInvariant(sA[iA]).CompareTo(char.ToUpperInvariant(sB[iB]));
                    if (iCmp != 0) { return iCmp; }
                    iA++;
                    iB++;
                }
            }
            // When one string runs out, the one with characters left is greater: "ab" sorts before
            // "ab1".
            return (sA.Length - iA).CompareTo(sB.Length - iB);
        }
        #endregion
    }
    #endregion
}
