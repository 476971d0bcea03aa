/*
 * Loads and saves the analysis system settings (clsAnaSystemConfig) as an XML file in a directory
 * the caller gives, and keeps the current settings in ANA_SYSTEM_INFO. Load and save return false
 * on failure, with the reason in ErrMsg and, for exceptions, the stack trace in ErrTrace. Both are
 * cleared at the start of each call.
 */
using clsImgAggrPrj;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace NorleTor
{
    public class clsAnalysisToolConfigProcess : ICloneable
    {
        /// <summary>
        /// 解析システムファイル名。
        /// </summary>
        private const string SYSTEM_FILE_NAME = "ana_system.xml";

        /// <summary>
        /// Fixed candidate install paths for autorg.exe.
        /// </summary>
        public string[] ATSAS_DEF_PATH = {
            @"C:\Program Files\ATSAS-3.0.5\bin\autorg.exe",
            @"C:\Program Files\ATSAS-3.0.4\bin\autorg.exe",
            @"C:\Program Files (x86)\ATSAS 3.0.3\bin\autorg.exe",
            @"C:\Program Files (x86)\ATSAS 3.0.1\bin\autorg.exe",
            @"C:\Program Files (x86)\ATSAS 3.0.0\bin\autorg.exe",
            @"C:\ATSAS\bin\autorg.exe",
        };

        /// <summary>
        /// Starts with the constructor defaults and is replaced as a whole by a successful
        /// LoadAnaSystem.
        /// </summary>
        public clsAnaSystemConfig ANA_SYSTEM_INFO;

        private const string DEF_STR = "---";

        /// <summary>
        /// エラー発生時のメッセージ。
        /// </summary>
        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// エラー発生時のスタックトレース。
        /// </summary>
        public string ErrTrace { get; private set; } = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsAnalysisToolConfigProcess()
        {
            ANA_SYSTEM_INFO = new clsAnaSystemConfig();
        }

        /// <summary>
        /// デストラクタ。
        /// </summary>
        ~clsAnalysisToolConfigProcess()
        {
            ANA_SYSTEM_INFO = null;

            System.GC.Collect();
        }

        /// <summary>
        /// ディープコピー
        /// </summary>
        public clsAnalysisToolConfigProcess Clone()
        {
            clsAnalysisToolConfigProcess cCls = null;

            cCls = new clsAnalysisToolConfigProcess();
            // The settings are copied field by field, and the current error texts are carried over
            // too.
            cCls.ANA_SYSTEM_INFO = (clsAnaSystemConfig)ANA_SYSTEM_INFO.Clone();
            cCls.ErrMsg = ErrMsg;
            cCls.ErrTrace = ErrTrace;

            return cCls;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// ファイル名。
        /// </summary>
        public string AnaSystemFileName
        {
            get
            {
                return SYSTEM_FILE_NAME;
            }
        }

        /// <summary>
        /// ファイルの存在チェックを行う。
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool CheckFileExists(string file)
        {
            ErrMsg = "";
            ErrTrace = "";
            // A missing file sets only ErrMsg; ErrTrace stays empty.
            if (!clsCommonUtil.chkFileExists(file))
            {
                ErrMsg = "Error: File does not exist.\r\n[" + file + "]";
                return false;
            }

            return true;
        }

        /// <summary>
        /// 解析システム情報の読込
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool LoadAnaSystem(string path)
        {
            bool bRet = false;
            FileStream fs = null;
            // The path is concatenated directly, so it must end with a directory separator:
            // "C:\data\" gives "C:\data\ana_system.xml", while "C:\data" gives
            // "C:\dataana_system.xml".
            string sFile = path + SYSTEM_FILE_NAME;

            ErrMsg = "";
            ErrTrace = "";

            // A missing file returns false before any stream is opened, leaving the current
            // settings untouched.
            if (!CheckFileExists(sFile))
            {
                return bRet;
            }

            try
            {
                // ReadWrite sharing lets the file be read while another process has it open for
                // writing.
                fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                XmlSerializer srlz = new XmlSerializer(typeof(clsAnaSystemConfig));
                // The field is assigned only after deserialization succeeds, so a malformed file
                // leaves the previous settings in place.
                this.ANA_SYSTEM_INFO = (clsAnaSystemConfig)srlz.Deserialize(fs);
                bRet = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                // The stream is closed on both success and failure.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
            }

            return bRet;
        }

        /// <summary>
        /// 解析システム情報のXMLへ保存。
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool SaveAnaSystem(string path)
        {
            bool bRet = false;
            XmlSerializer srlz = null;
            StreamWriter sw = null;

            ErrMsg = "";
            ErrTrace = "";
            try
            {
                srlz = new XmlSerializer(typeof(clsAnaSystemConfig));
                // Any existing file is overwritten (append is false), and the text is written as
                // UTF-8 without a byte order mark. The same trailing-separator rule as
                // LoadAnaSystem applies to path.
                sw = new StreamWriter(path + SYSTEM_FILE_NAME, false, new UTF8Encoding(false));
                srlz.Serialize(sw, ANA_SYSTEM_INFO);
                bRet = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            finally
            {
                // Closing the writer flushes the XML to the file; it runs whether or not
                // serialization threw.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
                if (srlz != null)
                {
                    srlz = null;
                }
            }

            return bRet;
        }
    }
}
