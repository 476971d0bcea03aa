using System;
using System.Text;
using System.Text.RegularExpressions;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Holds the text header fields of one CBF image. GetHeaderItem fills them one line at a time,
    /// and SetHeaderItem turns them back into header text.
    /// </summary>
    public class clsPilatusCbfHeader : ICloneable
    {
        public string Version { get; private set; } = "";
        public string Detector { get; private set; } = "";
        public string Date { get; private set; } = "";
        public string PxSize { get; private set; } = "";
        public string Device { get; private set; } = "";
        public string ExposureTime { get; private set; } = "";
        public string ExposurePeriod { get; private set; } = "";
        public string Tau { get; private set; } = "";
        public long CountCutOff { get; private set; } = 0L;
        public string ThreshouldSetting { get; private set; } = "";
        public string GainSetting { get; private set; } = "";
        public int N_excudedPixels { get; private set; } = 0;
        public string ExcludedPixels { get; private set; } = "";
        public string FlatField { get; private set; } = "";
        public string TrimFile { get; private set; } = "";
        public string ImagePath { get; private set; } = "";
        public string RatecorrLutDirectory { get; private set; } = "";
        public int RetreggerMode { get; private set; } = 0;
        public string ContentType { get; private set; } = "";
        public string ContentTransferEncoding { get; private set; } = "";
        public long BinarySize { get; private set; } = 0L;
        public int BinaryId { get; private set; } = 0;
        public string BinaryElementType { get; private set; } = "";
        public int ByteOrder { get; private set; } = 0;
        public string ContentMD5 { get; private set; } = "";
        public long BinaryNumElements { get; private set; } = 0L;
        public long Width { get; private set; } = 0L;
        public long Height { get; private set; } = 0L;
        public long BinarySizePadding { get; private set; } = 0L;
        public string OtherInfo { get; private set; } = "";

        /// <summary>
        /// Copies every property into a new header. All members are strings or value types, so the
        /// copy shares no state that can change.
        /// </summary>
        public clsPilatusCbfHeader Clone()
        {
            clsPilatusCbfHeader cHeader = new clsPilatusCbfHeader
            {
                Version = this.Version,
                Detector = this.Detector,
                Date = this.Date,
                PxSize = this.PxSize,
                Device = this.Device,
                ExposureTime = this.ExposureTime,
                ExposurePeriod = this.ExposurePeriod,
                Tau = this.Tau,
                CountCutOff = this.CountCutOff,
                ThreshouldSetting = this.ThreshouldSetting,
                GainSetting = this.GainSetting,
                N_excudedPixels = this.N_excudedPixels,
                ExcludedPixels = this.ExcludedPixels,
                FlatField = this.FlatField,
                TrimFile = this.TrimFile,
                ImagePath = this.ImagePath,
                RatecorrLutDirectory = this.RatecorrLutDirectory,
                RetreggerMode = this.RetreggerMode,
                ContentType = this.ContentType,
                ContentTransferEncoding = this.ContentTransferEncoding,
                BinarySize = this.BinarySize,
                BinaryId = this.BinaryId,
                BinaryElementType = this.BinaryElementType,
                ByteOrder = this.ByteOrder,
                ContentMD5 = this.ContentMD5,
                BinaryNumElements = this.BinaryNumElements,
                Width = this.Width,
                Height = this.Height,
                BinarySizePadding = this.BinarySizePadding,
                OtherInfo = this.OtherInfo
            };
            return cHeader;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Expects one trimmed header line. The first matching prefix wins, so the order of the
        /// branches matters. An empty line returns at once, and lines that match no branch are
        /// dropped, except "# " lines, which go to OtherInfo.
        /// </summary>
        public void GetHeaderItem(string sLine)
        { 
            if (sLine.Length == 0) return;
            string sVal = "";
            if (Regex.IsMatch(sLine, @"^#") == true)
            {
                // "###CBF: " also starts with '#', so it must be tested before the generic "# "
                // branches.
                if (Regex.IsMatch(sLine, @"^###CBF: ") == true)
                {
                    sVal = sLine.Replace("###CBF: ", "");
                    Version = sVal;
                }
                else if(Regex.IsMatch(sLine, @"^# Detector: ") == true)
                {
                    sVal = sLine.Replace("# Detector: ", "");
                    Detector = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Pixel_size ") == true)
                {
                    sVal = sLine.Replace("# Pixel_size ", "");
                    PxSize = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Silicon sensor, ") == true)
                {
                    // Only "# " is removed here, so Device keeps the whole "Silicon sensor, ..."
                    // text.
                    sVal = sLine.Replace("# ", "");
                    Device = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Exposure_time ") == true)
                {
                    sVal = sLine.Replace("# Exposure_time ", "");
                    ExposureTime = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Exposure_period ") == true)
                {
                    sVal = sLine.Replace("# Exposure_period ", "");
                    ExposurePeriod = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Tau = ") == true)
                {
                    sVal = sLine.Replace("# Tau = ", "");
                    Tau = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Count_cutoff ") == true)
                {
                    // When TryParse fails, the field becomes 0. SetHeaderItem then leaves the line
                    // out, because it only writes this field when it is above 0. Example: "#
                    // Count_cutoff 1048500 counts" gives 1048500.
                    sVal = sLine.Replace("# Count_cutoff ", "");
                    sVal = sVal.Replace(" counts", "");
                    long l;
                    long.TryParse(sVal, out l);
                    CountCutOff = l;
                }
                else if (Regex.IsMatch(sLine, @"^# Threshold_setting: ") == true)
                {
                    sVal = sLine.Replace("# Threshold_setting: ", "");
                    ThreshouldSetting = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Gain_setting: ") == true)
                {
                    sVal = sLine.Replace("# Gain_setting: ", "");
                    GainSetting = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# N_excluded_pixels = ") == true)
                {
                    sVal = sLine.Replace("# N_excluded_pixels = ", "");
                    int l;
                    int.TryParse(sVal, out l);
                    N_excudedPixels = l;
                }
                else if (Regex.IsMatch(sLine, @"^# Excluded_pixels: ") == true)
                {
                    sVal = sLine.Replace("# Excluded_pixels: ", "");
                    ExcludedPixels = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Flat_field: ") == true)
                {
                    sVal = sLine.Replace("# Flat_field: ", "");
                    FlatField = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Trim_file: ") == true)
                {
                    sVal = sLine.Replace("# Trim_file: ", "");
                    TrimFile = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Image_path: ") == true)
                {
                    sVal = sLine.Replace("# Image_path: ", "");
                    ImagePath = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Ratecorr_lut_directory: ") == true)
                {
                    sVal = sLine.Replace("# Ratecorr_lut_directory: ", "");
                    RatecorrLutDirectory = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# Retrigger_mode: ") == true)
                {
                    sVal = sLine.Replace("# Retrigger_mode: ", "");
                    int l;
                    int.TryParse(sVal, out l);
                    RetreggerMode = l;
                }
                else if (Regex.IsMatch(sLine, @"^# \d{2,}") == true)
                {
                    sVal = sLine.Replace("# ", "");
                    Date = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^# ") == true)
                {
                    // Each unrecognised comment line is appended with CRLF, so OtherInfo grows
                    // with every line parsed.
                    OtherInfo += string.Format("{0}\r\n", sLine);
                }
            }
            else
            {
                if (Regex.IsMatch(sLine, @"^Content-Type: ") == true)
                {
                    sVal = sLine.Replace("Content-Type: ", "");
                    ContentType = sVal;
                }
                else if (Regex.IsMatch(sLine, @"conversions=") == true)
                {
                    sVal = sLine.Trim();
                    ContentType += sVal;
                }
                else if (Regex.IsMatch(sLine, @"^X-Binary-Size: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-Size: ", "");
                    long l;
                    long.TryParse(sVal, out l);
                    BinarySize = l;
                }
                else if (Regex.IsMatch(sLine, @"^Content-Transfer-Encoding: ") == true)
                {
                    sVal = sLine.Replace("Content-Transfer-Encoding: ", "");
                    ContentTransferEncoding = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^X-Binary-ID: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-ID: ", "");
                    int l;
                    int.TryParse(sVal, out l);
                    BinaryId = l;
                }
                else if (Regex.IsMatch(sLine, @"^X-Binary-Element-Type: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-Element-Type: ", "");
                    BinaryElementType = sVal;
                }
                else if (Regex.IsMatch(sLine, @"^X-Binary-Element-Byte-Order: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-Element-Byte-Order: ", "");
                    int iOrder = 0;
                    // The whole line is tested. Any value that does not contain LITTLE_ENDIAN maps
                    // to 1.
                    if(Regex.IsMatch(sLine, "LITTLE_ENDIAN", RegexOptions.IgnoreCase) == true)
                    {
                        iOrder = 0;
                    }
                    else
                    {
                        iOrder = 1;
                    }
                    ByteOrder = iOrder;
                }
                else if (Regex.IsMatch(sLine, @"^Content-MD5: ") == true)
                {
                    sVal = sLine.Replace("Content-MD5: ", "");
                    ContentMD5 = sVal;
                }
                else if(Regex.IsMatch(sLine, @"^X-Binary-Number-of-Elements: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-Number-of-Elements: ", "");
                    long l;
                    long.TryParse(sVal, out l);
                    BinaryNumElements = l;
                }
                else if (Regex.IsMatch(sLine, @"^X-Binary-Size-Fastest-Dimension: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-Size-Fastest-Dimension: ", "");
                    long l;
                    long.TryParse(sVal, out l);
                    Width = l;
                }
                else if (Regex.IsMatch(sLine, @"^X-Binary-Size-Second-Dimension: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-Size-Second-Dimension: ", "");
                    long l;
                    long.TryParse(sVal, out l);
                    Height = l;
                }
                else if (Regex.IsMatch(sLine, @"^X-Binary-Size-Padding: ") == true)
                {
                    sVal = sLine.Replace("X-Binary-Size-Padding: ", "");
                    long l;
                    long.TryParse(sVal, out l);
                    BinarySizePadding = l;
                }
            }
        }

        /// <summary>
        /// Rebuilds the header text, ending with a blank line. The caller writes the binary start
        /// marker directly after it. Text fields that are empty and numbers that are 0 are left
        /// out, except the size and dimension lines, which are always written.
        /// </summary>
        public string SetHeaderItem()
        {
            string retStr = "";
            retStr = "###CBF: ";
            if (Version.Length > 0)
            {
                retStr += string.Format("{0}\r\n", Version);
            }
            retStr += ";\r\n";
            if (Detector.Length > 0)
            {
                retStr += string.Format("# Detector: {0}\r\n", Detector);
            }
            if (Date.Length > 0)
            {
                retStr += string.Format("# {0}\r\n", Date);
            }
            if(PxSize.Length > 0)
            {
                retStr += string.Format("# Pixel_size {0}\r\n", PxSize);
            }
            if (Device.Length > 0)
            {
                retStr += string.Format("# {0}\r\n", Device);
            }
            if (ExposureTime.Length > 0)
            {
                retStr += string.Format("# Exposure_time {0}\r\n", ExposureTime);
            }
            if (ExposurePeriod.Length > 0)
            {
                retStr += string.Format("# Exposure_period {0}\r\n", ExposurePeriod);
            }
            if (Tau.Length > 0)
            {
                retStr += string.Format("# Tau = {0}\r\n", Tau);
            }
            if (CountCutOff > 0L)
            {
                retStr += string.Format("# Count_cutoff {0} counts\r\n", CountCutOff);
            }
            if (ThreshouldSetting.Length > 0)
            {
                retStr += string.Format("# Threshold_setting: {0}\r\n", ThreshouldSetting);
            }
            if (GainSetting.Length > 0)
            {
                retStr += string.Format("# Gain_setting: {0}\r\n", GainSetting);
            }
            if (N_excudedPixels > 0)
            {
                retStr += string.Format("# N_excluded_pixels = {0}\r\n", N_excudedPixels);
            }
            if (ExcludedPixels.Length > 0)
            {
                retStr += string.Format("# Excluded_pixels: {0}\r\n", ExcludedPixels);
            }
            if (FlatField.Length > 0)
            {
                retStr += string.Format("# Flat_field: {0}\r\n", FlatField);
            }
            if (TrimFile.Length > 0)
            {
                retStr += string.Format("# Trim_file: {0}\r\n", TrimFile);
            }
            if (ImagePath.Length > 0)
            {
                retStr += string.Format("# Image_path: {0}\r\n", ImagePath);
            }
            if (RatecorrLutDirectory.Length > 0)
            {
                retStr += string.Format("# Ratecorr_lut_directory: {0}\r\n", RatecorrLutDirectory);
            }
            if (RetreggerMode > 0)
            {
                retStr += string.Format("# Retrigger_mode: {0}\r\n", RetreggerMode);
            }
            retStr += "\r\n";
            if (OtherInfo.Length > 0)
            {
                retStr += string.Format("{0}\r\n", OtherInfo);
            }
            retStr += ";\r\n";
            retStr += "\r\n";
            // The binary section lines are fixed: the byte-offset conversion and the signed 32-bit
            // element type. Both match what ConvDataToBin produces, whatever was parsed.
            retStr += "--CIF-BINARY-FORMAT-SECTION--\r\n";
            retStr += "Content-Type: application/octet-stream;\r\n";
            retStr += "     conversions=\"x-CBF_BYTE_OFFSET\"\r\n";
            retStr += "Content-Transfer-Encoding: BINARY\r\n";
            retStr += string.Format("X-Binary-Size: {0}\r\n", BinarySize);
            retStr += string.Format("X-Binary-ID: {0}\r\n", BinaryId);
            retStr += "X-Binary-Element-Type: \"signed 32-bit integer\"\r\n";
            retStr += "X-Binary-Element-Byte-Order: ";
            // Any ByteOrder other than 0 or 1 leaves the value after the key empty.
            if (ByteOrder == 0)
            {
                retStr += "LITTLE_ENDIAN";
            }
            else if(ByteOrder == 1)
            {
                retStr += "BIG_ENDIAN";
            }
            retStr += "\r\n";
            if (ContentMD5.Length > 0)
            {
                retStr += string.Format("Content-MD5: {0}\r\n", ContentMD5);
            }
            if(BinaryNumElements > 0L)
            {
                retStr += string.Format("X-Binary-Number-of-Elements: {0}\r\n", BinaryNumElements);
            }
            retStr += string.Format("X-Binary-Size-Fastest-Dimension: {0}\r\n", Width);
            retStr += string.Format("X-Binary-Size-Second-Dimension: {0}\r\n", Height);
            retStr += string.Format("X-Binary-Size-Padding: {0}\r\n", BinarySizePadding);
            retStr += "\r\n";
            return retStr;
        }

        /// <summary>
        /// Sets the geometry used by SetHeaderItem. The padding value is the number of zero bytes
        /// written after the compressed data.
        /// </summary>
        public void SetParam(long lWidth, long lHeight,int iByteOrder, long lPadding)
        {
            Width = lWidth;
            Height = lHeight;
            ByteOrder = iByteOrder;
            BinarySizePadding = lPadding;
        }

        /// <summary>
        /// The element count is the pixel count, Width times Height, as set by SetParam.
        /// </summary>
        public void SetBinarySize(long lBinarySize)
        {
            BinarySize = lBinarySize;
            BinaryNumElements = Width * Height;
        }

        public void SetDetector(string sDetector)
        {
            Detector = sDetector;
        }

        public void SetDateTime(string sDate)
        {
            Date = sDate;
        }

        public void SetOtherInfo(string sOtherInfo)
        {
            OtherInfo = sOtherInfo;
        }
    }
}
