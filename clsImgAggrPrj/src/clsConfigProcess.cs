/*
 * Defines the XML-mapped system settings and loads them, and calibration files too, through one
 * generic XmlSerializer helper. The helper clears ErrMsg, checks the file exists and replaces the
 * target object only on success. getOutputType gives display names that clsDatUtil also matches as
 * unit labels in .dat headers.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    #region システム情報 (clsSystemConfig)
    /// <summary>
    /// システム情報 (system.xml)
    /// </summary>
    [XmlRoot("system")]
    public class clsSystemConfig
    {
        [XmlElement("debug")]
        public string Debug { get; set; } = "";

        [XmlElement("sys_log_path")]
        public string SysLogPath { get; set; } = "";

        /// <summary>
        /// 画素ピッチの選択肢 (007: "n" で 1/1～1/n、"-k" で 1/k を除く)
        /// </summary>
        [XmlElement("pix_pitch")]
        public string PixPitch { get; set; } = "5, -3";

        /// <summary>
        /// Serialized as a point_pick_viewer_menu element holding menu items. When the element is
        /// absent, the list stays empty.
        /// </summary>
        [XmlArray("point_pick_viewer_menu")]
        [XmlArrayItem("menu")]
        public System.Collections.Generic.List<clsPointPickViewerMenu> PointPickViewerMenu { get; set; } = new System.Collections.Generic.List<clsPointPickViewerMenu>();
    }
    #endregion

    #region システム設定処理 (clsConfigProcess)
    /// <summary>
    /// Loads the suite's system settings, system.xml, from the program's folder.
    /// </summary>
    public partial class clsConfigProcess
    {
        private const string SYSTEM_FILE_NAME = "system.xml";

        public clsSystemConfig SYSTEM_INFO = new clsSystemConfig();

        public string ErrMsg { get; private set; } = "";

        /// <summary>
        /// 出力種別の表示名 (種別なしは "---")
        /// </summary>
        public string getOutputType(emOutputType emType)
        {
            // The name at index n belongs to the type whose integer value is n, so the enum order
            // must match this array. Values past the array or below Q_A fall through to "Others"
            // or "---".
            string[] arrName = new string[] { "Q [A-1]", "Q [nm-1]", "S [A-1]", "S [nm-1]", "d [A]", "d [nm]", "2Theta [degree]", "r [mm]" };
            if (emType >= emOutputType.Q_A && (int)emType < arrName.Length)
            {
                return arrName[(int)emType];
            }
            return emType == emOutputType.Others ? "Others" : "---";
        }

        /// <summary>
        /// システム情報の読込 (フォルダなら system.xml を読む)
        /// </summary>
        public bool loadSystem(string sPath)
        {
            // A folder path gets system.xml appended. Any other path is used as the file itself.
            string sFile = Directory.Exists(sPath) ? Path.Combine(sPath, SYSTEM_FILE_NAME) : sPath;
            return loadXml(sFile, ref SYSTEM_INFO);
        }

        /// <summary>
        /// XML ファイルの読込 (system.xml, .cal 共通)
        /// </summary>
        private bool loadXml<T>(string sFile, ref T cInfo)
        {
            ErrMsg = "";
            if (!File.Exists(sFile))
            {
                ErrMsg = "Error: File does not exist.\r\n[" + sFile + "]";
                return false;
            }
            try
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                using (FileStream fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // cInfo is replaced only after deserialization succeeds, so on an error the
                    // previous settings object remains.
                    cInfo = (T)new XmlSerializer(typeof(T)).Deserialize(fs);
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                return false;
            }
        }
    }
    #endregion
}
