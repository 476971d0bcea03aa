/*
 * Carries one image taken from an Eiger HDF file, with the detector and acquisition values that
 * clsHdfImageFunc writes out. The constructor takes the full detector parameter set but keeps, as
 * read-only properties, only the values that the image, text and header writers read. Width and
 * Height come from the detector pixel counts, not from the length of Data. The two must agree,
 * because the writers index Data[y][x] up to those counts.
 */
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// 出力する 1 画像 (Eiger HDF から取り込んだ値 Data[y][x] と検出器パラメータ)
    /// </summary>
    public class clsHdfImage
    {
        /// <summary>
        /// Written as the "# Data:" line of the Pilatus header.
        /// </summary>
        public string TagName { get; private set; } = "";
        public double IncidentWavelength { get; private set; } = 0;
        public double BeamCenterX { get; private set; } = 0;
        public double BeamCenterY { get; private set; } = 0;
        public double CountTime { get; private set; } = 0;
        public string Description { get; private set; } = "";
        public string DataCollectionDate { get; private set; } = "";
        public double FramePeriod { get; private set; } = 0;
        public int Width { get; private set; } = 0;
        public int Height { get; private set; } = 0;
        public double DetectorDistance { get; private set; } = 0;
        public string DetectorNumber { get; private set; } = "";
        public double XPixelSize { get; private set; } = 0;
        public double YPixelSize { get; private set; } = 0;
        /// <summary>
        /// Indexed [row][column]. The caller's array reference is stored as is, so later changes to
        /// it show here.
        /// </summary>
        public double[][] Data { get; private set; } = null;
        public string Software { get; private set; } = "";

        public clsHdfImage(string sTagName, double dIncidentWavelength, double dBeamCenterX, double dBeamCenterY,
            int iBitDepthImage, int iBitDepthReadout, double dCountTime, string sDescription, int iAutoSummation,
            string sCompression, long lCountrateCorrectionCountCutoff, string sDataCollectionDate, string sEigerFwVersion,
            double dFrameCountTime, double dFramePeriod, int iNImages, int iNTrigger, long lNumberOfExcludedPixels,
            double dPhotonEnergy, string sSoftwareVersion, string sTriggerMode, int iXPixelsInDetector, int iYPixelsInDetector,
            double dDetectorDistance, string sDetectorNumber, double dDetectorReadoutTime, double dFrameTime,
            int iPixelMaskApplied, string sSensorMaterial, double dSensorThickness, double dThresholdEnergy,
            double dXPixelSize, double dYPixelSize, stMainOrder stOrder, double[][] arrData, string sSoftware)
        {
            TagName = sTagName;
            IncidentWavelength = dIncidentWavelength;
            BeamCenterX = dBeamCenterX;
            BeamCenterY = dBeamCenterY;
            CountTime = dCountTime;
            Description = sDescription;
            DataCollectionDate = sDataCollectionDate;
            FramePeriod = dFramePeriod;
            // Width is the X pixel count and Height the Y count; the writers loop over exactly
            // these ranges.
            Width = iXPixelsInDetector;
            Height = iYPixelsInDetector;
            DetectorDistance = dDetectorDistance;
            DetectorNumber = sDetectorNumber;
            XPixelSize = dXPixelSize;
            YPixelSize = dYPixelSize;
            Data = arrData;
            Software = sSoftware;
        }
    }
}
