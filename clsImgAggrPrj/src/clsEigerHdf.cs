/*
 * Holds an EIGER HDF image: clsEigerHdfParameter carries detector and acquisition metadata as
 * plain properties, and clsEigerHdf adds that metadata, the master file path and a pixel array on
 * top of clsImgData. A caller fills the metadata through SetParameter. It loads pixels with
 * SetData after Width and Height are set, and labels the result with SetDataInfos, which turns a
 * list of datalists and their indexes into one output name. The three structs describe a selection
 * as a tree: stMainOrder holds files, each file holds datalists, and each datalist holds indexes.
 * The struct constructors copy their input arrays one level deep.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace clsImgAggrPrj
{
    /// <summary>
    ///  EigerHdfパラメータ 構造体
    /// </summary>
    public class clsEigerHdfParameter : ICloneable
    {
        #region プロパティ

        /// <summary>
        /// byte_order
        /// </summary>
        public int ByteOrder { get; set; }
        /// <summary>
        /// description
        /// </summary>
        public string Description { get; set; } = "";
        /// <summary>
        /// datalist
        /// </summary>
        public string[] Datalists { get; set; }
        /// <summary>
        /// incident_wavelength
        /// </summary>
        public double IncidentWavelength { get; set; }
        /// <summary>
        /// beam_center_x
        /// </summary>
        public double BeamCenterX { get; set; }
        /// <summary>
        /// beam_center_y
        /// </summary>
        public double BeamCenterY { get; set; }
        /// <summary>
        /// bit_depth_image
        /// </summary>
        public int BitDepthImage { get; set; }
        /// <summary>
        /// bit_depth_readout
        /// </summary>
        public int BitDepthReabout { get; set; }
        /// <summary>
        /// count_time
        /// </summary>
        public double CountTime { get; set; }

        /// <summary>
        /// auto_summation
        /// </summary>
        public int AutoSummation { get; set; }
        /// <summary>
        /// compression
        /// </summary>
        public string Compression { get; set; } = "";
        /// <summary>
        /// countrate_correction_count_cutoff
        /// </summary>
        public long CountrateCorrectionCountCutoff { get; set; }
        /// <summary>
        /// data_collection_date
        /// </summary>
        public string DateCollectionDate { get; set; } = "";
        /// <summary>
        /// eiger_fw_version
        /// </summary>
        public string EigerFwVersion { get; set; } = "";

        /// <summary>
        /// frame_count_time
        /// </summary>
        public double FrameCountTime { get; set; }
        /// <summary>
        /// frame_period
        /// </summary>
        public double FramePeriod { get; set; }
        /// <summary>
        /// nimages
        /// </summary>
        public int NImages { get; set; }
        /// <summary>
        /// ntrigger
        /// </summary>
        public int NTrigger { get; set; }
        /// <summary>
        /// number_of_excluded_pixels
        /// </summary>
        public long NumberOfExcludedPixels { get; set; }
        /// <summary>
        /// photon_energy
        /// </summary>
        public double PhotonEnergy { get; set; }
        /// <summary>
        /// software_version
        /// </summary>
        public string SoftwareVersion { get; set; } = "";
        /// <summary>
        /// trigger_mode
        /// </summary>
        public string TriggerMode { get; set; } = "";

        /// <summary>
        /// x_pixels_in_detector
        /// </summary>
        public long X_PixelsInDetector { get; set; }
        /// <summary>
        /// y_pixels_in_detector
        /// </summary>
        public long Y_PixelsInDetector { get; set; }
        /// <summary>
        /// detector_distance
        /// </summary>
        public double DetectorDistance { get; set; }
        /// <summary>
        /// detector_number
        /// </summary>
        public string DetectorNumber { get; set; } = "";
        /// <summary>
        /// detector_readout_time
        /// </summary>
        public double DetectorReadoutTime { get; set; }
        /// <summary>
        /// frame_time
        /// </summary>
        public double FrameTime { get; set; }
        /// <summary>
        /// pixel_mask_applied
        /// </summary>
        public bool PixelMaskApplied { get; set; }
        /// <summary>
        /// sensor_material
        /// </summary>
        public string SensorMaterial { get; set; } = "";
        /// <summary>
        /// sensor_thickness
        /// </summary>
        public double SensorThickness { get; set; }
        /// <summary>
        /// threshold_energy
        /// </summary>
        public double ThresholdEnergy { get; set; }
        /// <summary>
        /// x_pixel_size
        /// </summary>
        public double X_PixelSize { get; set; }
        /// <summary>
        /// y_pixel_size
        /// </summary>
        public double Y_PixelSize { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsEigerHdfParameter()
        {

        }

        /// <summary>
        /// この構造体の複製を返す
        /// </summary>
        /// <returns>このクラス構造体のフィールドをすべて複製して返す</returns>
        public clsEigerHdfParameter Clone()
        {
            // Builds a new instance and copies each property in turn. Strings and value types are
            // assigned directly, while Datalists gets its own array, so changing an element of the
            // copy's Datalists leaves the source untouched.
            clsEigerHdfParameter cRet = new clsEigerHdfParameter();

            cRet.ByteOrder = this.ByteOrder;
            // When the source has no Datalists, the copy keeps the default null instead of getting
            // an empty array.
            if (Datalists != null)
            {
                cRet.Datalists = new string[this.Datalists.Length];
                Array.Copy(this.Datalists, cRet.Datalists, this.Datalists.Length);
            }
            cRet.IncidentWavelength = this.IncidentWavelength;
            cRet.BeamCenterX = this.BeamCenterX;
            cRet.BeamCenterY = this.BeamCenterY;
            cRet.BitDepthImage = this.BitDepthImage;
            cRet.BitDepthReabout = this.BitDepthReabout;
            cRet.CountTime = this.CountTime;
            cRet.Description = this.Description;

            cRet.AutoSummation = AutoSummation;
            cRet.Compression = Compression;
            cRet.CountrateCorrectionCountCutoff = CountrateCorrectionCountCutoff;
            cRet.DateCollectionDate = DateCollectionDate;
            cRet.EigerFwVersion = EigerFwVersion;
            cRet.FrameCountTime = FrameCountTime;
            cRet.FramePeriod = FramePeriod;
            cRet.NImages = NImages;
            cRet.NTrigger = NTrigger;
            cRet.NumberOfExcludedPixels = NumberOfExcludedPixels;
            cRet.PhotonEnergy = PhotonEnergy;
            cRet.SoftwareVersion = SoftwareVersion;
            cRet.TriggerMode = TriggerMode;

            cRet.X_PixelsInDetector = X_PixelsInDetector;
            cRet.Y_PixelsInDetector = Y_PixelsInDetector;
            cRet.DetectorDistance = DetectorDistance;
            cRet.DetectorNumber = DetectorNumber;
            cRet.DetectorReadoutTime = DetectorReadoutTime;
            cRet.FrameTime = FrameTime;
            cRet.PixelMaskApplied = PixelMaskApplied;
            cRet.SensorMaterial = SensorMaterial;
            cRet.SensorThickness = SensorThickness;
            cRet.ThresholdEnergy = ThresholdEnergy;
            cRet.X_PixelSize = X_PixelSize;
            cRet.Y_PixelSize = Y_PixelSize;

            return cRet;
        }

        /// <summary>
        /// The ICloneable form returns the same copy as the typed Clone, typed as object, so both
        /// paths behave alike.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

    }
    /// <summary>
    /// EIGER HDF画像 クラス
    /// </summary>
    public class clsEigerHdf : clsImgData
    {
        /// <summary>
        /// このEigerHDFのParameter
        /// </summary>
        public clsEigerHdfParameter Param { get; private set; } = new clsEigerHdfParameter();
        /// <summary>
        /// HDFファイルのメインファイル(フルパスあり)
        /// </summary>
        public string HdfMaster { get; private set; } = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sHdfMaster">HDFファイルパス１</param>
        public clsEigerHdf(string sHdfMaster)
        {
            // sHdfMaster must not be null because Length is read; an empty string leaves HdfMaster
            // at its empty default.
            if (sHdfMaster.Length > 0)
            {
                this.HdfMaster = sHdfMaster;
            }
        }

        /// <summary>
        /// リソース領域解放
        /// </summary>
        public override void Dispose()
        {
            // Runs the release logic and then suppresses the finalizer, which would otherwise call
            // Dispose(false) again later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// リソース領域解放
        /// </summary>
        /// <param name="bDisposing">破棄フラグ</param>
        protected override void Dispose(bool bDisposing)
        {
            // Only Param is cleared here, whatever bDisposing says. SetParameter checks for a null
            // Param and builds a new one, so the object can still be refilled afterwards.
            Param = null;
        }
        /// <summary>
        /// ファイナライザ
        /// </summary>
        ~clsEigerHdf()
        {
            // Dispose(bool) ignores its flag, so the finalizer path clears Param just as an
            // explicit Dispose does.
            Dispose(false);
        }

        /// <summary>
        /// EigerHDF情報へクローン
        /// </summary>
        /// <param name="cSource">クローンする情報</param>
        public void Clone(clsEigerHdf cSource)
        {
            // Overwrites this instance with a copy of cSource. Param is copied through
            // clsEigerHdfParameter.Clone, each pixel row goes into a new array sized to the source
            // row, and the file names go into a new list, so later edits to either object do not
            // reach the other. cSource must have its Param, pixel array and file list allocated,
            // otherwise this throws before all fields are copied.
            HdfMaster = cSource.HdfMaster;
            Param = cSource.Param.Clone();
            m_arrData = new double[cSource.m_arrData.Length][];
            for(int i = 0; i < cSource.m_arrData.Length; i++)
            {
                m_arrData[i] = new double[cSource.m_arrData[i].Length];
                Array.Copy(cSource.m_arrData[i], m_arrData[i], cSource.m_arrData[i].Length);
            }
            m_arrFileName = new List<string>(cSource.m_arrFileName);
            Width = cSource.Width;
            Height = cSource.Height;
            Size = cSource.Size;
            DataMax = cSource.DataMax;
            DataMin = cSource.DataMin;
            Offset = cSource.Offset;
            DataByte = cSource.DataByte;
            DataType = cSource.DataType;
            ShowType = cSource.ShowType;
        }


        /// <summary>
        /// Writes each argument into the matching Param property, replacing the previous values,
        /// and recreates Param first if Dispose cleared it. Datalists is copied into a new array,
        /// so later changes to the caller's array do not reach Param. A null arrDatalists leaves
        /// whatever Datalists Param already held.
        /// </summary>
        public void SetParameter(
            int iByteOrder,
            string[] arrDatalists,
            double dIncidentWavelength,
            double dBeamCenterX,
            double dBeamCenterY,
            int iBitDepthImage,
            int iBitDepthReabout,
            double dCountTime,
            string sDecription,
        int iAutoSummation,
        string sCompression,
        long lCountrateCorrectionCountCutoff,
        string sDataCollectionDate,
        string sEigerFwVersion,
        double dFrameCountTime,
        double dFramePeriod,
        int iNImages,
        int iNTrigger,
        long lNumberOfExcludedPixels,
        double dPhotonEnergy,
        string sSoftwareVersion,
        string sTriggerMode,
        long lX_PixelsInDetector,
        long lY_PixelsInDetector,
        double dDetectorDistance,
        string sDetectorNumber,
        double dDetectorReadoutTime,
        double dFrameTime,
        bool bPixelMaskApplied,
        string sSensorMaterial,
        double dSensorThickness,
        double dThresholdEnergy,
        double dX_PixelSize,
        double dY_PixelSize
        )
        {
            if (this.Param == null)
            {
                this.Param = new clsEigerHdfParameter();
            }
            this.Param.ByteOrder = iByteOrder;
            if (arrDatalists != null)
            {
                this.Param.Datalists = new string[arrDatalists.Length];
                Array.Copy(arrDatalists, this.Param.Datalists, arrDatalists.Length);
            }
            this.Param.IncidentWavelength = dIncidentWavelength;
            this.Param.BeamCenterX = dBeamCenterX;
            this.Param.BeamCenterY = dBeamCenterY;
            this.Param.BitDepthImage = iBitDepthImage;
            this.Param.BitDepthReabout = iBitDepthReabout;
            this.Param.CountTime = dCountTime;
            this.Param.Description = sDecription;

            Param.AutoSummation = iAutoSummation;
            Param.Compression = sCompression;
            Param.CountrateCorrectionCountCutoff = lCountrateCorrectionCountCutoff;
            Param.DateCollectionDate = sDataCollectionDate;
            Param.EigerFwVersion = sEigerFwVersion;
            Param.FrameCountTime = dFrameCountTime;
            Param.FramePeriod = dFramePeriod;
            Param.NImages = iNImages;
            Param.NTrigger = iNTrigger;
            Param.NumberOfExcludedPixels = lNumberOfExcludedPixels;
            Param.PhotonEnergy = dPhotonEnergy;
            Param.SoftwareVersion = sSoftwareVersion;
            Param.TriggerMode = sTriggerMode;

            Param.X_PixelsInDetector = lX_PixelsInDetector;
            Param.Y_PixelsInDetector = lY_PixelsInDetector;
            Param.DetectorDistance = dDetectorDistance;
            Param.DetectorNumber = sDetectorNumber;
            Param.DetectorReadoutTime = dDetectorReadoutTime;
            Param.FrameTime = dFrameTime;
            Param.PixelMaskApplied = bPixelMaskApplied;
            Param.SensorMaterial = sSensorMaterial;
            Param.SensorThickness = dSensorThickness;
            Param.ThresholdEnergy = dThresholdEnergy;
            Param.X_PixelSize = dX_PixelSize;
            Param.Y_PixelSize = dY_PixelSize;


        }

        /// <summary>
        /// Builds the output label from the master file's base name, a space, and then the entries
        /// for each non-empty datalist in square brackets. Each entry is written as name(ranges),
        /// with nothing between entries. For example, datalists A with indexes {3,1,2} and B with
        /// {5} give "&lt;base&gt; [A(1-3)B(5)]". If every datalist is empty, the result ends in "
        /// []".
        /// </summary>
        private string GetOutputFileName(stDatalistInfo[] arrInfos)
        {
            string sRet = "";

            //Datalist毎のループ(同じファイル中に複数あるかもしれないので)
            for (int i = 0; i < arrInfos.Length; i++)
            {
                //内容があったら
                if (arrInfos[i].Indexes.Length > 0)
                {
                    //Datalist名
                    string sDatalist = arrInfos[i].Datalist;
                    //インデックス
                    string strIndex = GetIndexStr(arrInfos[i].Indexes);
                    //情報を追加(インデックス情報)
                    string strTmp = string.Format("{0}({1})", sDatalist, strIndex);
                    // Entries are joined in array order. Datalists with no indexes were skipped
                    // above, which also keeps GetIndexStr from receiving an empty array.
                    sRet += strTmp;
                }
            }

            //元ファイル名
            string sBase = clsCommonUtil.getFileNameWithoutExtension(this.HdfMaster);
            //最終ファイル名
            return string.Format("{0} [{1}]", sBase, sRet);
        }
        /// <summary>
        /// Turns a set of indexes into compact text: runs of consecutive values become first-last,
        /// and separate runs are joined with underscores. It sorts arrIndexes in place, so the
        /// caller's array, such as a stDatalistInfo's Indexes, comes back sorted. Trace for
        /// {5,1,2,3,7,8}: sorted to {1,2,3,5,7,8}, then "1", "1-", still "1-", "1-3_5", "1-3_5_7",
        /// "1-3_5_7-", and the final check closes the open range to give "1-3_5_7-8".
        /// </summary>
        private string GetIndexStr(int[] arrIndexes)
        {
            string sRet = "";
            Array.Sort(arrIndexes);
            int iLast = -1;
            for(int i = 0; i < arrIndexes.Length; i++)
            {
                if(i == 0)
                {
                    sRet = arrIndexes[0].ToString();
                }
                else
                {
                    // A value one above the previous one extends the current run. The dash is
                    // added only once per run, and the run's end value is written when the run
                    // closes.
                    if((iLast + 1) == arrIndexes[i])
                    {
                        if (!sRet.Substring(sRet.Length - 1).Equals("-"))
                        {
                            sRet += "-";
                        }
                    }
                    else
                    {
                        // A gap closes any open run by writing the previous index after the dash,
                        // then starts a new item after an underscore. Duplicates also land here,
                        // since a repeated value is not previous + 1, so {2,2} gives "2_2".
                        if (sRet.Substring(sRet.Length - 1).Equals("-"))
                        {
                            sRet += arrIndexes[(i - 1)].ToString();
                        }
                        sRet = sRet + "_" + arrIndexes[i].ToString();
                    }
                }
                iLast = arrIndexes[i];
            }
            // Closes a run still open at the end with the largest index. An empty array would
            // throw on this Substring, so callers must pass at least one index.
            if (sRet.Substring(sRet.Length - 1).Equals("-"))
            {
                sRet += arrIndexes[(arrIndexes.Length - 1)].ToString();
            }
            return sRet;
        }
        /// <summary>
        /// Replaces the file list with one generated label, so FileName and FileList then report
        /// that label instead of real file paths. The list is recreated if the base Dispose has set
        /// it to null.
        /// </summary>
        public void SetDataInfos(stDatalistInfo[] arrInfo)
        {
            string sBase = "";

            if(this.m_arrFileName == null)
            {
                this.m_arrFileName = new List<string>();
            }
            this.m_arrFileName.Clear();

            sBase = GetOutputFileName(arrInfo);
            m_arrFileName.Add(sBase);
        }

        /// <summary>
        /// Copies pixels row by row into new arrays sized by the current Height and Width, so those
        /// must be set first. arrData must have at least Height rows of at least Width values, or
        /// an IndexOutOfRangeException is thrown. Max and min are tracked over every copied value,
        /// zeros and negatives included. A null arrData leaves the existing data and statistics
        /// unchanged.
        /// </summary>
        public void SetData(double[][] arrData)
        {
            if(arrData != null)
            {
                // The start values are the opposite extremes, so the first pixel replaces both.
                // With Width or Height of zero, DataMax stays double.MinValue and DataMin stays
                // double.MaxValue.
                double dMax = double.MinValue;
                double dMin = double.MaxValue;
                double dVal = 0;
                m_arrData = new double[Height][];
                for (int i = 0; i < Height; i++)
                {
                    m_arrData[i] = new double[Width];
                    for(int j = 0; j < Width; j++)
                    {
                        dVal = arrData[i][j];
                        m_arrData[i][j] = dVal;
                        if (dVal > dMax)
                        {
                            dMax = dVal;
                        }
                        if (dVal < dMin)
                        {
                            dMin = dVal;
                        }
                    }
                }
                DataType = emDataType.Double;
                DataByte = 4;
                DataMax = dMax;
                DataMin = dMin;
            }
        }

    }
    /// <summary>
    /// Top of the selection tree: an id plus the files it covers. The constructor copies the Files
    /// array, but each stEigerFileInfo holds its Datalists as a reference, so the copy and arr
    /// still point to the same Datalists arrays. A null arr leaves Files null.
    /// </summary>
    public struct stMainOrder
    {
        public int Id;
        public stEigerFileInfo[] Files;
        public stMainOrder(int iId, stEigerFileInfo[] arr)
        {
            Id = iId;
            Files = null;
            if (arr != null)
            {
                Files = new stEigerFileInfo[arr.Length];
                Array.Copy(arr, Files, arr.Length);
            }
        }
    }
    /// <summary>
    /// One file in a selection with its datalists. A null arr leaves Datalists null; otherwise the
    /// array is copied one level deep.
    /// </summary>
    public struct stEigerFileInfo
    {
        public int Id;
        public string File;
        public stDatalistInfo[] Datalists;

        public stEigerFileInfo(int iId, string sFile, stDatalistInfo[] arr)
        {
            Id = iId;
            File = sFile;
            Datalists = null;
            if (arr != null)
            {
                Datalists = new stDatalistInfo[arr.Length];
                //Datalistの情報を追加する
                Array.Copy(arr, Datalists, arr.Length);
            }
        }
    }
    /// <summary>
    /// One datalist in a file. Indexes gets its own copy of arrIndexes, which must not be null.
    /// clsEigerHdfOrder.AddItem fills DatalistIndex with the file's current datalist count, which
    /// is the new entry's position.
    /// </summary>
    public struct stDatalistInfo
    {
        public int Id;
        public int DatalistIndex;
        public string Datalist;
        public int[] Indexes;

        public stDatalistInfo(int iId, int iDatalistIndex, string sDataList, int[] arrIndexes)
        {
            Id = iId;
            DatalistIndex = iDatalistIndex;
            Datalist = sDataList;
            Indexes = new int[arrIndexes.Length];
            //インデックスの配列確保
            Array.Copy(arrIndexes, Indexes, arrIndexes.Length);
        }
    }
}
