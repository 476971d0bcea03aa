using System;
using System.IO;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    #region 校正情報 (clsCalibration)
    /// <summary>
    /// 校正ファイル (.cal)：設定 XML (clsConfig) と同じ形 (center, distance, wave_length,
    /// tilts_horizontal, tilts_vertical, pix_width, pix_height ...)
    /// </summary>
    [XmlRoot("config")]
    public class clsCalibration : clsConfig
    {
    }
    #endregion

    #region 校正ファイル読込 (clsConfigProcess)
    public partial class clsConfigProcess
    {
        public clsCalibration CALIBRATION_INFO = new clsCalibration();

        /// <summary>
        /// 校正ファイル (.cal) の読込
        /// </summary>
        public bool loadCalibration(string sFile)
        {
            ErrMsg = "";
            ErrTrace = "";
            if (!File.Exists(sFile))
            {
                ErrMsg = "Error: File does not exist.\r\n[" + sFile + "]";
                return false;
            }
            try
            {
                using (FileStream fs = new FileStream(sFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    CALIBRATION_INFO = (clsCalibration)new XmlSerializer(typeof(clsCalibration)).Deserialize(fs);
                }
                return true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                return false;
            }
        }
    }
    #endregion
}
