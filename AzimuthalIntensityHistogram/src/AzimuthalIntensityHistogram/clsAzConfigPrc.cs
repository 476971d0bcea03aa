using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using clsImgAggrPrj;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// クラス：輝度方位分布設定処理
    /// </summary>
    public class clsAzConfigPrc
    {
        /// <summary>
        /// 定数：輝度方位分布設定XMLファイル名
        /// </summary>
        private const String AZ_CONF_FILE = "az_config.xml";

        /// <summary>
        /// プロパティ：輝度方位分布設定情報
        /// </summary>
        public clsAzConfig AzConf { get; private set; } = new clsAzConfig();

        /// <summary>
        /// プロパティ：エラーメッセージ
        /// </summary>
        public String ErrMsg { get; private set; } = "";
        /// <summary>
        /// プロパティ：エラートレース
        /// </summary>
        public String ErrTrace { get; private set; } = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsAzConfigPrc()
        {
        }

		/// <summary>
		/// 輝度方向分布設定XMLファイルチェック
		/// </summary>
		/// <param name="sPath">フルパスのXMLファイル</param>
		/// <returns>ファイルの有無</returns>
		public bool CheckConfig(String sPath)
        {
            // sPath is joined directly to the file name, so it must end with a separator. For
            // example, "data\" becomes "data\az_config.xml".
            String sFullPath = sPath + AZ_CONF_FILE;

            ErrMsg = "";
            ErrTrace = "";

            bool bRet = clsCommonUtil.chkFileExists(sFullPath);
            if (!bRet)
            {
                ErrMsg = String.Format("Error: File does not exist.[{0}]", sFullPath);
            }

            return bRet;
        }
        /// <summary>
        /// 輝度方向分布設定XMLファイル読込
        /// </summary>
        /// <param name="sPath">フルパスのXMLファイル</param>
        /// <returns>読込の成否</returns>
        public bool loadConfig(String sPath)
        {
            bool bRet = false;
            FileStream fs = null;

            // If the file is missing, the method returns false with ErrMsg set by CheckConfig.
            // AzConf then keeps its earlier value, the defaults until a load succeeds.
            bRet = CheckConfig(sPath);
            if (!bRet)
            {
                return bRet;
            }

            String sPathFile = sPath + AZ_CONF_FILE;
            try
            {
                // FileShare.ReadWrite lets the file be read while another handle has it open for
                // writing.
                fs = new FileStream(sPathFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are prohibited and there is no resolver, so the file cannot pull in
                // external entities or documents.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                XmlSerializer serializer = new XmlSerializer(typeof(clsAzConfig));
                using (XmlReader reader = XmlReader.Create(fs, settings))
                {
                    this.AzConf = (clsAzConfig)serializer.Deserialize(reader);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
                bRet = false;
            }
            finally
            {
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
        /// 輝度方向分布設定XMLファイル出力
        /// </summary>
        /// <param name="sPath">フルパスのXMLファイル</param>
        /// <returns>出力の成否</returns>
        public bool SaveConfig(String sPath)
        {
            bool bRet = false;

            XmlSerializer serializer = null;
            StreamWriter sw = null;

            try
            {
                serializer = new XmlSerializer(typeof(clsAzConfig));
                // Any existing file is overwritten, in UTF-8 without a byte order mark.
                sw = new StreamWriter(sPath + AZ_CONF_FILE, false, new System.Text.UTF8Encoding(false));
                //シリアル化して書き込む
                serializer.Serialize(sw, this.AzConf);
                bRet = true;
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
                bRet = false;
            }
            finally
            {
                if (sw != null)
                {
                    // Close flushes the writer. Until then the serialized text may not be on disk.
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
                if (serializer != null)
                {
                    serializer = null;
                }
            }

            return bRet;
        }
    }
}
