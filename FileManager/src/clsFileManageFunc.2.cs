/*
 * Runs one batch of renames or copies over a fixed list of files, naming each result in the output
 * folder with a sequential zero-padded number and an optional prefix. The form passes every
 * setting to the constructor and then calls Prc on a worker thread. Prc checks the sources and
 * both folders, starts the form's progress bar and dispatches by mode. The outcome is read
 * afterwards from ResultState and ErrMsg, and Dispose releases the references once the run is
 * over.
 */
using System;
using System.IO;

namespace FileManager
{
    public class clsFileManageFunc
    {
        private fmMain ParentForm;
        private string[] _TargrtFile;
        private string _inputPath;
        private string _outputPath;
        private emCopyMode _Mode;
        private string _prefix;
        private int _digit;
        private long _number;
        /// <summary>
        /// When true, the prefix's placeholder (the form's STR_EXISTING) is replaced by the number
        /// instead of the number being appended.
        /// </summary>
        private bool Debug = false;
        private int _ProgressMaximum;
        private emResultState _state;
        public emResultState ResultState { get { return _state; } }
        private string _err;
        public string ErrMsg { get { return _err; } }

        public clsFileManageFunc(fmMain fm, string[] arrTarget, string sInput, string sOutput, emCopyMode dMode, string sPrefix, int iDigit, long lNumber, bool bDebug)
        {
            ParentForm = fm;
            _TargrtFile = arrTarget;    
            _inputPath = sInput;
            _outputPath = sOutput;
            _Mode = dMode;
            _prefix = sPrefix;
            _digit = iDigit;
            _number = lNumber;
            Debug = bDebug;
            _ProgressMaximum = _TargrtFile.Length;
            _state = emResultState.None;
            _err = "";

        }
        /// <summary>
        /// 処理実行
        /// </summary>
        public void Prc()
        {
            // 出力フォルダ存在確認
            string sErr = "";
            if (!CheckPathExist(ref sErr))
            {
                _state = emResultState.Error;
                _err = sErr;
                return;
            }
            if (ParentForm != null)
            {
                ParentForm.SetStatus("Now processing...", _ProgressMaximum, true);
            }
            // Any mode other than Rename or Copy does no work and leaves ResultState at None with
            // an empty ErrMsg.
            switch (_Mode)
            {
                case emCopyMode.Rename:
                    PrcRename();
                    break;
                case emCopyMode.Copy:
                    PrcCopy();
                    break;
            }
        }
        private bool CheckPathExist(ref string retErr)
        {
            // Stops at the first source file that is missing. Both folder checks always run, and
            // if both fail, the output folder's message is the one kept. Returns true only when no
            // message was set.
            bool bSts = false;
            retErr = "";
            // 入力ファイル確認
            for (int ii = 0; ii < _TargrtFile.Length; ii++)
            {
                if (!File.Exists(_TargrtFile[ii]))
                {
                    retErr = string.Format("The file [ {0} ] does not exist.", _TargrtFile[ii]);
                    return bSts;
                }
            }
            // 入力パス確認
            if (!Directory.Exists(_inputPath))
            {
                retErr = string.Format("The folder [ {0} ] does not exist.", _inputPath);
            }
            // 出力パス確認
            if (!Directory.Exists(_outputPath))
            {
                retErr = string.Format("The folder [ {0} ] does not exist.", _outputPath);
            }
            bSts = retErr.Length == 0;
            return bSts;
        }
        /// <summary>
        /// 名称変更
        /// </summary>
        private void PrcRename()
        {
            // Numbers files from _number upward in list order. The first time a target name is
            // taken by another file, every file from this one to the end is moved into a
            // "temporary" subfolder of its own folder. From then on each file is moved from there
            // to its final name, which frees names still held by later sources. Example: renaming
            // "00002.jpg" then "00001.jpg" from 1: "00001.jpg" exists, so both go to temporary\
            // and then become 00001.jpg and 00002.jpg.
            string sOutPutFile;
            string sTempFile;
            long lTempNum = _number;
            bool bForceRename = false;
            // A copy, so _TargrtFile keeps the original paths while sTempFiles tracks where each
            // file sits after a temporary move.
            string[] sTempFiles = (string[])_TargrtFile.Clone();
            for (int ii = 0; ii < _TargrtFile.Length; ii++)
            {
                sTempFile = _TargrtFile[ii];

                if (!bForceRename)
                {
                    sOutPutFile = string.Format(@"{0}\{1}", _outputPath, MakeOutputFileName(Path.GetExtension(_TargrtFile[ii]), lTempNum));

                    FileInfo fInfo = new FileInfo(sOutPutFile);
                    // A file that already has its own target name (same full path, compared
                    // case-sensitively) does not count as a clash.
                    if (fInfo.Exists && !fInfo.FullName.Equals(sTempFile))
                    {
                        // 最初にファイルがかぶったら強制通過
                        // 一時ファイルパスに一度対象を移動してからリネームを行う
                        bForceRename = true;
                        for (int jj = ii; jj < sTempFiles.Length; jj++)
                        {
                            sTempFiles[jj] = TempDirFixFileName(sTempFiles[jj]);
                        }
                        sTempFile = sTempFiles[ii];
                    }
                }
                else
                {
                    // 対象は一時ファイルパスに移動済み
                    sTempFile = sTempFiles[ii];
                }

                // Recomputed here because in forced mode the computation above is skipped; the
                // name is the same either way.
                sOutPutFile = string.Format(@"{0}\{1}", _outputPath, MakeOutputFileName(Path.GetExtension(_TargrtFile[ii]), lTempNum));
                lTempNum++;

                File.Move(sTempFile, sOutPutFile);

                if (ParentForm != null)
                {
                    ParentForm.UpdateStatus("Now processing...", ii + 1, true);
                }
            }
            _state = emResultState.Success;
        }
        /// <summary>
        /// コピー
        /// </summary>
        private void PrcCopy()
        {
            // Uses the same numbering as PrcRename, but each source stays where it is. File.Copy
            // is called without overwrite, so an existing target name raises an IOException.
            long lTempNum = _number;
            string sOutPutFile;
            for (int ii = 0; ii < _TargrtFile.Length; ii++)
            {
                sOutPutFile = string.Format(@"{0}\{1}", _outputPath, MakeOutputFileName(Path.GetExtension(_TargrtFile[ii]), lTempNum));
                lTempNum++;
                File.Copy(_TargrtFile[ii], sOutPutFile);
                if (ParentForm != null)
                {
                    ParentForm.UpdateStatus("Now processing...", ii + 1, true);
                }
            }
            _state = emResultState.Success;
        }


        /// <summary>
        /// 出力ファイル名の作成
        /// </summary>
        /// <param name="sExt"></param>
        /// <returns></returns>
        private string MakeOutputFileName(string sExt, long lNum)
        {
            // Builds number, prefix and extension: digit 5, prefix "img_", number 7 and ".jpg"
            // give "img_00007.jpg", and an empty prefix gives "00007.jpg". In debug mode, prefix
            // "a<exist>b" gives "a00007b.jpg", while a debug prefix without the placeholder yields
            // the prefix alone.
            string sName = clsCommonUtil.ConvStrNumDigits(_digit, lNum);
            if (_prefix.Length > 0)
            {
                string sP = _prefix;
                if (Debug)
                {
                    sP = sP.Replace(ParentForm.STR_EXISTING, sName);
                }
                else
                {
                    sP += sName;
                }
                sName = sP;
            }
            return string.Format(@"{0}{1}", sName, sExt);
        }
        /// <summary>
        /// リネーム時のかぶり防止
        /// </summary>
        /// <returns></returns>
        private string TempDirFixFileName(string file)
        {
            // Splits at the last directory separator, so "C:\in\a.jpg" becomes
            // "C:\in\temporary\a.jpg"; the subfolder is created if missing before the move.
            char cDiv = System.IO.Path.DirectorySeparatorChar;
            string sPath = string.Format("{0}{1}temporary{2}{3}", file.Substring(0, file.LastIndexOf(cDiv)), cDiv, cDiv, file.Substring(file.LastIndexOf(cDiv) + 1));
            clsCommonUtil.CheckDirExists(Path.GetDirectoryName(sPath));
            // 一時パスに移動
            File.Move(file, sPath);
            return sPath;
        }

        public void Dispose()
        {
            // Drops the references held for the run and forces a collection; the object is not
            // used again after this.
            ParentForm = null;
            _TargrtFile = null;     // 対象ファイル
            _inputPath = null;      // 入力パス
            _outputPath = null;     // 出力パス
            _prefix = null;         // プレフィックス
            GC.Collect();
        }

    }
}
