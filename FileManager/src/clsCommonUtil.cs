/*
 * Static helpers for the file manager. They build count labels with a singular or plural word and
 * split paths while keeping empty input away from System.IO.Path. They also pick message box
 * buttons and icons from a numeric kind, and list a folder's files by extension in
 * LogicalStringComparer order.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FileManager
{
    public static partial class clsCommonUtil
    {
        /// <summary>数え数字文字列取得</summary>
        public static string GetCountNumStr(int iNum, string sSingle, string sMulti)
        {
            string sRet = iNum.ToString();

            // Only counts below 2 take the singular word, so 0 gives "0 file", 1 gives "1 file"
            // and 2 gives "2 files".
            if (iNum < 2)
            {
                sRet += string.Format(" {0}", sSingle);
            }
            else
            {
                sRet += string.Format(" {0}", sMulti);
            }

            return sRet;
        }

        /// <summary>ファイル数文字列取得</summary>
        public static string GetFileNumStr(int fileNum)
        {
            return GetCountNumStr(fileNum, "file", "files");
        }

        /// <summary>拡張子抜きのファイル名取得</summary>
        public static string GetFileNameWithoutExtension(string file)
        {
            return System.IO.Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>拡張子抜きのファイルパス取得</summary>
        public static string GetFilePathWithoutExtension(string filePath)
        {
            // The directory comes from the full path and the name is reduced in two steps.
            // CheckPathEnd then supplies the separator between them; an empty directory part adds
            // none, so a bare name comes back without a leading separator.
            string sDir = GetDirectoryName(filePath);

            string sFileName = GetFileName(filePath);
            sFileName = GetFileNameWithoutExtension(sFileName);

            return CheckPathEnd(sDir) + sFileName;
        }

        /// <summary>ディレクトリーパス取得</summary>
        public static string GetDirectoryName(string path)
        {
            string sRet = "";

            // Empty input returns "" without calling Path.GetDirectoryName; a null path throws on
            // the Length check.
            if (0 < path.Length)
            {
                sRet = System.IO.Path.GetDirectoryName(path);
            }

            return sRet;
        }

        /// <summary>パスの末尾にスラッシュチェック（無い場合は付ける）</summary>
        public static string CheckPathEnd(string path)
        {
            // An empty path is returned unchanged rather than turned into a lone separator.
            if (0 < path.Length)
            {
                // Compares the last character with the platform separator, so on Windows "C:\work"
                // becomes "C:\work\" while "C:\work\" is left as it is.
                string sEnd = path.Substring(path.Length - 1, 1);
                if (!sEnd.Equals(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    path += System.IO.Path.DirectorySeparatorChar;
                }
            }

            return path;
        }

        /// <summary>メッセージ表示</summary>
        public static DialogResult ShowMsg(string msg, int kind = 0)
        {
            // Kinds 0 to 2 keep the warning icon and differ only in buttons, and kinds 3 and 4
            // switch to a question icon. Any other kind falls back to a single OK button with the
            // warning icon.
            MessageBoxButtons btn = MessageBoxButtons.OK;
            MessageBoxIcon icon = MessageBoxIcon.Warning;

            string sCaption = "";

            if (kind == 0)
            {
                btn = MessageBoxButtons.OK;
            }
            else if (kind == 1)
            {
                btn = MessageBoxButtons.OKCancel;
            }
            else if (kind == 2)
            {
                btn = MessageBoxButtons.RetryCancel;
            }
            else if (kind == 3)
            {
                btn = MessageBoxButtons.YesNo;
                icon = MessageBoxIcon.Question;
            }
            else if (kind == 4)
            {
                btn = MessageBoxButtons.YesNoCancel;
                icon = MessageBoxIcon.Question;
            }

            // The caption is always a single space, so every box shows a blank title; the return
            // value is the button the user pressed.
            sCaption = " ";

            return MessageBox.Show(msg, sCaption, btn, icon);
        }

        /// <summary>ファイルリスト取得</summary>
        public static bool GetFileList(string path, string[] arr_Extensions, bool bFullPath, ref List<string> retList, ref string retErr)
        {
            // The list is cleared and retErr reset before the search, so on failure the caller
            // gets an empty list, the exception message and false.
            if (retList == null)
            {
                retList = new List<string>();
            }
            retList.Clear();

            retErr = "";

            bool bRet = false;

            List<string> fileList = new List<string>();

            try
            {
                // Each extension forms the pattern "*" + extension + "?", so ".jpg" gives
                // "*.jpg?". Only the top folder is searched, and matches for all extensions are
                // gathered before one sort. A null extensions array throws inside the try and is
                // reported through retErr.
                for (int i = 0; i < arr_Extensions.Length; i++)
                {
                    string searchPattern = "*" + arr_Extensions[i] + "?";

                    // ワイルドカードが使用可能
                    var enumrable = System.IO.Directory.EnumerateFiles(path, searchPattern, System.IO.SearchOption.TopDirectoryOnly);

                    foreach (var f in enumrable)
                    {
                        string sFile = f;
                        if (!bFullPath)
                        {
                            sFile = System.IO.Path.GetFileName(sFile);
                        }

                        fileList.Add(sFile);
                    }
                }

                string[] arrFiles = fileList.ToArray();
                // The sort runs after any name trimming, so with bFullPath false the logical order
                // is on bare names, e.g. "p2.png" before "p10.png". The sorted list then replaces
                // the object passed by reference.
                System.Array.Sort(arrFiles, new LogicalStringComparer());
                retList = new List<string>(arrFiles);

                bRet = true;
            }
            catch (Exception e)
            {
                retErr = e.Message;
            }

            return bRet;
        }

        /// <summary>0の文字指定桁数作成</summary>
        private static string GetZeroStr(int iDigit)
        {
            string sRet = "";

            // Returns iDigit zeros, e.g. 3 gives "000"; zero or negative counts give an empty
            // string.
            if (0 < iDigit)
            {
                for (int i = 0; i < iDigit; i++)
                {
                    sRet += "0";
                }
            }

            return sRet;
        }
    }
}
