/*
 * Copies a batch of files from an input folder into an output folder under sequential names, and
 * in Rename mode deletes the sources afterwards. The caller builds one instance with the file list
 * and naming settings, then calls Prc. Prc reports progress through the owning fmMain and leaves
 * the outcome in ResultState, ErrMsg, ErrTrace and ErrFiles. Source paths and target names come
 * from the same index into the target list, so the i-th source gets number StartNo + i. The steps
 * run in a fixed order: gather sources, ensure the output folder, copy everything, then remove.
 */
using System;
using System.Collections.Generic;

namespace FileManager
{
    public enum emCopyMode
    {
        /// <summary>
        /// None is 9 while Copy is 0, so an unset emCopyMode field or default(emCopyMode) means
        /// Copy, not None.
        /// </summary>
        None  = 9,
        Copy  = 0,
        Rename= 1,
    }
    public enum emResultState
    {
        None,
        Success,
        Error
    }
    class clsFileManageFunc
    {
        #region "PublicMember"
        public string ErrMsg { get; private set; } = "";
        /// <summary>
        /// Returns a copy of the internal list, so callers cannot change it. It holds "path:
        /// message" entries from the last copy or remove step only, because each step clears the
        /// list first.
        /// </summary>
        public string[] ErrFiles
        {
            get
            {
                return _ErrFiles.ToArray();
            }
        }
        public string ErrTrace { get; private set; } = "";
        public emResultState ResultState { get; private set; }
        public bool OnPrc { get; private set; }
        #endregion

        #region "PrivateMember"
        private fmMain _Main = null;

        private string[] _TargetFiles = null;
        private string _InputPath = "";
        private string _OutputPath = "";
        private string _FilePrefix = "";
        private int _Digit = 0;
        private long _StartNo = 0;
        private emCopyMode _Mode = emCopyMode.Copy;
        private List<string> _ErrFiles = new List<string>();
        private bool _Debug = false;
        #endregion

        #region "Constructor"
        public clsFileManageFunc(fmMain frm, string[] arrTargetFiles, string sInputPath, string sOutputPath, emCopyMode emMode, string sPrefix, int iDigit, long lStartNo, bool bDebug)
        {
            _Main = frm;

            _InputPath = sInputPath;
            _OutputPath = sOutputPath;
            _FilePrefix = sPrefix;
            _Digit = iDigit;
            _StartNo = lStartNo;
            _Mode = emMode;
            _Debug = bDebug;

            // The array is copied so later changes by the caller do not shift the numbering; a
            // null array leaves _TargetFiles null.
            if (arrTargetFiles != null)
            {
                _TargetFiles = new string[arrTargetFiles.Length];
                Array.Copy(arrTargetFiles, _TargetFiles, arrTargetFiles.Length);
            }
        }

        #region Dispose
        ~clsFileManageFunc()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the form reference is dropped; both the finalizer and the public Dispose end here.
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            _Main = null;
        }
        #endregion

        #endregion

        #region PublicMethod
        /// <summary>処理実行</summary>
        public void Prc()
        {
            ResultState = emResultState.None;

            ErrMsg = "";
            ErrTrace = "";
            string sText = "Target file acquisition...";
            _Main.SetStatus(sText,0, false);
            string[] arrSource = GetSourceFiles();
            // With no target files Prc returns before any error or done status, leaving
            // ResultState at None rather than Success or Error.
            if (0 == arrSource.Length)
            {
                // ここに来たとき、実行ボタンは押せないはず・・・
                return;
            }

            sText = "Copy the target file...";
            _Main.SetStatus(sText, 0, false);

            // 保存先パスチェック
            if (!CheckOutputPath())
            {
                ResultState = emResultState.Error;

                _Main.SetStatusInterrupt();

                return;
            }

            // CopyFiles tries every file before reporting, but any single failure stops Prc here.
            // In Rename mode no source is therefore deleted unless every copy succeeded.
            if (!CopyFiles(arrSource))
            {
                ResultState = emResultState.Error;

                _Main.SetStatusInterrupt();

                return;
            }

            _Main.SetStatusDone();

            // Deletion runs only in Rename mode and only after the copy step has succeeded, which
            // makes Rename a copy followed by removal.
            if (_Mode.Equals(emCopyMode.Rename))
            {
                sText = "Remove the source file...";
                _Main.SetStatus(sText, 0, false);

                if (!RemoveFiles(arrSource))
                {
                    ResultState = emResultState.Error;

                    _Main.SetStatusInterrupt();

                    return;
                }
            }

            _Main.SetStatusDone();

            ResultState = emResultState.Success;
        }

        #endregion

        #region PrivateMethod
        
        private string GetSaveFileName(int iIndex)
        {
            string sFile = _TargetFiles[iIndex];

            // 拡張子を取得
            string sExtension = clsCommonUtil.GetFileExtension(sFile);

            // Example: with StartNo 100, the file at index 2 is numbered 102 before
            // ConvStrNumDigits applies the digit setting.
            long lNum = _StartNo + iIndex;

            string sNum = clsCommonUtil.ConvStrNumDigits(_Digit, lNum);

            string sDebug = "";
            string sPrefix = _FilePrefix;
            // In debug mode, a prefix containing _Main.STR_EXISTING has that marker removed and
            // the original name added after the number. For example, prefix "img_" plus the marker
            // and source "photo.jpg" give "img_", the number, "__photo", then the extension.
            if (true == _Debug)
            {
                // 確認用に付与する文字列が設定されていたら、保存時にファイル名を付け足す
                if (sPrefix.Contains(_Main.STR_EXISTING))
                {
                    string sFileNameWithoutExtension = clsCommonUtil.GetFileNameWithoutExtension(sFile);
                    sPrefix = sPrefix.Replace(_Main.STR_EXISTING, "");
                    sDebug = String.Format("__{0}", sFileNameWithoutExtension);
                }
            }

            string sFileName = string.Format("{0}{1}{2}{3}", sPrefix, sNum, sDebug, sExtension);

            return System.IO.Path.Combine(_OutputPath, sFileName);
        }

        /// <summary>コピー元ファイルのパスを取得</summary>
        private string[] GetSourceFiles()
        {
            string[] arrFile = new string[_TargetFiles.Length];

            for (int i=0;i<_TargetFiles.Length;i++)
            {
                arrFile[i] = System.IO.Path.Combine(_InputPath, _TargetFiles[i]);
            }

            return arrFile;
        }

        /// <summary>保存パスチェック（無い場合は作成する）</summary>
        /// <returns></returns>
        private bool CheckOutputPath()
        {
            bool bRet = true;

            ErrMsg = "";
            ErrTrace = "";

            // Directory.CreateDirectory also creates any missing parent folders. On failure the
            // message and stack trace are kept, and false makes Prc stop before copying.
            if (!clsCommonUtil.CheckDirExists(_OutputPath))
            {
                // ディレクトリが無ければ作る
                try
                {
                    System.IO.Directory.CreateDirectory(_OutputPath);
                }
                catch (Exception e)
                {
                    bRet = false;

                    ErrMsg = e.Message;
                    ErrTrace = e.StackTrace;
                }
            }

            return bRet;
        }

        /// <summary>ファイルをコピー</summary>
        private bool CopyFiles(string[] arrFiles)
        {
            bool bRet = true;

            _ErrFiles.Clear();
            ErrMsg = "";
            ErrTrace = "";

            for (int i = 0; i < arrFiles.Length; i++)
            {
                try
                {
                    string sSaveTargetFileName = GetSaveFileName(i);

                    // File.Copy without an overwrite flag throws when the target already exists,
                    // so a name clash counts as a failed file rather than replacing it.
                    System.IO.File.Copy(arrFiles[i], sSaveTargetFileName);
                }
                catch (Exception e)
                {
                    // Only the first failure sets ErrMsg; each failing file still adds its own
                    // "path: message" line to ErrFiles.
                    if (0 == ErrMsg.Length)
                    {
                        ErrMsg = "Failed to copy files.";
                    }

                    _ErrFiles.Add(string.Format("{0}: {1}", arrFiles[i], e.Message));

                    bRet = false;
                }
            }

            return bRet;
        }

        /// <summary>ファイルを削除</summary>
        private bool RemoveFiles(string[] arrFiles)
        {
            bool bRet = true;

            _ErrFiles.Clear();
            ErrMsg = "";
            ErrTrace = "";

            for (int i = 0; i < arrFiles.Length; i++)
            {
                try
                {
                    System.IO.File.Delete(arrFiles[i]);
                }
                catch (Exception e)
                {
                    // Removal follows the same pattern: every file is attempted, the first failure
                    // sets a generic ErrMsg and each failure is listed.
                    if (0 == ErrMsg.Length)
                    {
                        ErrMsg = "Failed to remove files.";
                    }

                    _ErrFiles.Add(string.Format("{0}: {1}", arrFiles[i], e.Message));

                    bRet = false;
                }
            }

            return bRet;
        }
        #endregion
    }
}
