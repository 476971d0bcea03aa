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
            return loadXml(sFile, ref CALIBRATION_INFO);
        }
    }
    #endregion
}
