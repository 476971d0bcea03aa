/*
 * Static helpers shared by the forms and the worker: the managed heap size as text, folder checks,
 * a folder's file list in number-aware order, a filename character test, zero padding and
 * captionless message boxes. The check methods report problems through a bool result and a ref
 * string, and clear the string first. LogicalStringComparer supplies the ordering used by
 * GetFileList and by the form's own sorts. No member keeps state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FileManager
{
    #region 共通クラス (clsCommonUtil)

    public partial class clsCommonUtil
    {
        /// <summary>
        /// Counts bytes without forcing a collection; "#,0" groups thousands, so 1234567 shows as
        /// "1,234,567".
        /// </summary>
        public static string GetMemoryInfo()
        {
            return GC.GetTotalMemory(false).ToString("#,0");
        }
        /// <summary>
        /// Gives the five-year band of a positive year, where each band ends on a multiple of 5:
        /// 2016 to 2020 give 404, and 2021 gives 405.
        /// </summary>
        public static int GetYearBandNumber(int year)
        {
            if (year % 5 == 0)
            {
                return year / 5;
            }
            else
            {
                return year / 5 + 1;
            }
        }

        #region ファイル処理

        /// <summary>
        /// 配置パスの確認,パスの最後は基本存在しないので不要
        /// </summary>
        public static bool CheckEntryPath(string destPath, ref string sErr)
        {
            // Only tests that the folder exists now and creates nothing; sErr is emptied first, so
            // a true result always comes with an empty message.
            bool bRes = false;
            sErr = "";
        
            if (Directory.Exists(destPath))
            {
                bRes = true;
            }
            else
            {
                sErr = string.Format("\"{0}\" does not exist.", destPath);
            }
            return bRes;
        }

        /// <summary>
        /// sExt is the GetFiles search pattern, such as "*", and only files directly in sDir are
        /// listed. A missing folder leaves retFiles untouched. A pattern with no matches sets it to
        /// a zero-length array. Both cases return false with a message.
        /// </summary>
        public static bool GetFileList(string sDir, string sExt, ref string[] retFiles, ref string sErr)
        {
            bool bSts = false;
            sErr = "";

            if (Directory.Exists(sDir))
            {
                retFiles = Directory.GetFiles(sDir, string.Format("{0}", sExt));

                if (retFiles.Length > 0)
                {
                    bSts = true;
                    // For example, "p2.jpg" sorts before "p10.jpg", which an ordinal sort would
                    // not do.
                    Array.Sort(retFiles, new LogicalStringComparer()); // 数字を含む文字をソートする題材、Explorerでの表示順になる
                }
                else
                {
                    bSts = false;
                    sErr = string.Format("\"{0}\" is empty.", sDir);
                }
            }
            else
            {
                sErr = string.Format("\"{0}\" does not exist.", sDir);
            }
            return bSts;
        }

        /// <summary>
        /// pathの存在確認（なければ作る）
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public static bool CheckDirExists(string sPath)
        {
            // Returns true when the folder exists or was just created. An exception from
            // CreateDirectory, as on an empty path, is swallowed and gives false, so validating a
            // path through this method also creates the folder.
            bool bSts = false;
            if (!Directory.Exists(sPath))
            {
                try
                {
                    Directory.CreateDirectory(sPath);
                    bSts = true;
                }
                catch
                {

                }
            }
            else if (Directory.Exists(sPath))
            {
                bSts = true;
            }
            return bSts;
        }

        /// <summary>
        /// 文字とピリオドとハイフンで構成されているか
        /// </summary>
        /// <param name="sMail"></param>
        /// <param name="sErr">falseの場合変換した文字</param>
        /// <returns></returns>
        public static bool CheckFileSpel(string sMail, ref string sErr)
        {
            // Returns false when any character is outside ASCII letters, digits, '_', '.' and '-'.
            // sErr then shows each such character as '?': "my file#1" gives "my?file?1". An empty
            // string passes.
            bool bRes = false;
            sErr = "";
            //文字とピリオド、ハイフン、アンダーバー
            if (Regex.IsMatch(sMail, @"[^0-9a-zA-Z_.-]"))
            {
                sErr = Regex.Replace(sMail, @"[^0-9a-zA-Z_.-]", "?");
            }
            else
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// ファイル名のみ
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public static string GetFileName(string sPath)
        {
            return Path.GetFileName(sPath);
        }
        /// <summary>
        /// ファイル拡張子
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        public static string GetFileExtension(string sPath)
        {
            return Path.GetExtension(sPath);
        }

        #endregion

        #region 処理

        /// <summary>
        /// データ文字列
        /// </summary>
        /// <param name="digit"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string ConvStrNumDigits(int digit, long num)
        {
            string sRes = "";
            // Pads to digit places but never cuts a longer number: (5, 42) gives "00042", and (2,
            // 123) gives "123".
            string sTemp = num.ToString("D").Length > digit ? num.ToString() : num.ToString("D" + digit);
            sRes = string.Format("{0}", sTemp);
            return sRes;
        }
        #endregion
        #region メッセージ表示

        /// <summary>
        /// メッセージ表示
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="btn"></param>
        /// <returns></returns>
        public static System.Windows.Forms.DialogResult ShowMsg(string msg, MessageBoxButtons btn)
        {
            return MessageBox.Show(msg, "", btn);
        }
        public static System.Windows.Forms.DialogResult ShowMsg(string msg, MessageBoxButtons btn, MessageBoxIcon icon)
        {
            return MessageBox.Show(msg, "", btn, icon);
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// ファイル名のソートを行う(記事検索から拝借、感覚的にほしいものだった)
    /// </summary>
    public class LogicalStringComparer : IComparer<string>, System.Collections.IComparer
    {
        /// <summary>
        /// Digit runs on both sides compare as whole numbers, and other characters compare by
        /// ordinal code, so case matters. Where a digit meets a non-digit, the non-digit side sorts
        /// first. "a2.txt" vs "a10.txt": 'a' matches, then 2 &lt; 10 gives -1.
        /// </summary>
        public int Compare(string x, string y)
        {
            int max = Math.Min(x.Length, y.Length);
            int xLen = x.Length;
            int yLen = y.Length;
            int xIdx = 0;
            int yIdx = 0;
            // Stops once either index reaches the shorter string's length; the rest is decided by
            // total length at the end.
            while (xIdx < max && yIdx < max)
            {
                if (char.IsDigit(x[xIdx]))
                {
                    if (!char.IsDigit(y[yIdx]))
                    {
                        return 1;
                    }
                    long num1, num2;
                    num1 = x[xIdx++] - '0';
                    num2 = y[yIdx++] - '0';
                    while (xIdx < xLen && char.IsDigit(x[xIdx]))
                    {
                        // A digit run is read as a whole number, so "10" is greater than "9"; a
                        // very long run can overflow long.
                        num1 = (num1 * 10) + (x[xIdx++] - '0');
                    }
                    while (yIdx < yLen && char.IsDigit(y[yIdx]))
                    {
                        num2 = (num2 * 10) + (y[yIdx++] - '0');
                    }
                    // Equal numbers continue the scan, so "a01" and "a1" are only separated by the
                    // closing length difference, 3 - 2 = 1.
                    if (num1 != num2) return (num1 > num2) ? 1 : -1;
                    continue;
                }
                else if (char.IsDigit(y[yIdx]))
                {
                    return -1;
                }
                else if (x[xIdx] != y[yIdx])
                {
                    return x[xIdx] - y[yIdx];
                }
                else
                {
                    xIdx++;
                    yIdx++;
                }
            }
            return xLen - yLen;
        }

        int IComparer.Compare(object x, object y)
        {
            return Compare(x as string, y as string);
        }
    }

}
