using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Linq;
using System.IO;
using clsImgAggrPrj;

namespace clsImgAggrPrj
{
    /// <summary>
    /// Normalization settings stored under the config's "normalize" element. All members are value
    /// types or strings, so Clone makes a full copy.
    /// </summary>
    public class clsNormalize : ICloneable
    {
        ///<summary>
        ///Flag of normalization
        ///</summary>
        [XmlElement("norm_flg")]
        public int NormFlg { get; set; }

        ///<summary>
        ///Flag of using of the factor
        ///</summary>
        [XmlElement("use_factor")]
        public int UseFactor { get; set; }

        ///<summary>
        ///Flag of subtractions of the area data
        ///</summary>
        [XmlElement("sub_dark")]
        public int SubDark { get; set; }

        ///<summary>
        ///Flag of usage of "Io - Id"
        ///</summary>
        [XmlElement("use_dark_count")]
        public int UseDarkCount { get; set; }

        ///<summary>
        ///The factor of the dark file
        ///</summary>
        [XmlElement("dark_factor")]
        public double DarkFactor { get; set; }

        ///<summary>
        ///The thickness of the sample
        ///</summary>
        [XmlElement("sample_thickness")]
        public double SampleThickness { get; set; }

        ///<summary>
        ///The multiplier for normalization
        ///</summary>
        [XmlElement("multiplier")]
        public double Multiplier { get; set; }

        ///<summary>
        ///The counter file No of the sample
        ///</summary>
        [XmlElement("sample_counter_no")]
        public string SampleCounterNo { get; set; }

        public clsNormalize()
        {
            NormFlg = 0;
            UseFactor = 0;
            SubDark = 0;
            UseDarkCount = 0;
            DarkFactor = 0.0;
            // Defaults: thickness 0.1 and multiplier 1.0, so a multiplier left untouched leaves
            // normalised values unscaled; every flag starts at 0.
            SampleThickness = 0.1;
            Multiplier = 1.0;
            SampleCounterNo = "";
        }

        public clsNormalize Clone()
        {
            clsNormalize clsDupl = new clsNormalize();

            clsDupl.NormFlg = this.NormFlg;
            clsDupl.UseFactor = this.UseFactor;
            clsDupl.SubDark = this.SubDark;
            clsDupl.UseDarkCount = this.UseDarkCount;
            clsDupl.DarkFactor = this.DarkFactor;
            clsDupl.SampleThickness = this.SampleThickness;
            clsDupl.Multiplier = this.Multiplier;
            clsDupl.SampleCounterNo = this.SampleCounterNo;

            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

    }

    /// <summary>
    /// Autorun settings. Mode is an int even though its summary describes it as true/false; 0 is
    /// the default.
    /// </summary>
    public class clsAutorun : ICloneable
    {
        ///<summary>
        ///True - run, false - standby
        ///</summary>
        [XmlElement("mode")]
        public int Mode { get; set; }

        ///<summary>
        ///1D profile range
        ///</summary>
        [XmlElement("point")]
        public double Point { get; set; }

        ///<summary>
        ///Image output folder
        ///</summary>
        [XmlElement("output_folder")]
        public string OutputFolder { get; set; }

        ///<summary>
        ///The counter file No of the samples
        ///</summary>
        [XmlElement("sample_counter_no")]
        public string SampleCounterNo { get; set; }

        ///<summary>
        ///Prefix of the image files which should be processed
        ///</summary>
        [XmlElement("refine_prefix")]
        public string RefinePrefix { get; set; }


        public clsAutorun()
        {
            Mode = 0;
            Point = 0.0;
            SampleCounterNo = "";
            RefinePrefix = "";
            OutputFolder = "";
        }

        public clsAutorun Clone()
        {
            clsAutorun clsDupl = new clsAutorun();

            clsDupl.Mode = this.Mode;
            clsDupl.Point = this.Point;
            clsDupl.SampleCounterNo = this.SampleCounterNo;
            clsDupl.RefinePrefix = this.RefinePrefix;
            clsDupl.OutputFolder = this.OutputFolder;

            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// Maps a counter-file number ("no" attribute) to a file name; looked up by
    /// clsConfig.getCounterFilePath and getCounterFileNo.
    /// </summary>
    public class clsCounterFileItem : ICloneable
    {
        ///<summary>
        ///No of the counter file
        ///</summary>
        [XmlAttribute("no")]
        public string No { get; set; }

        ///<summary>
        ///The file name of the counter file
        ///</summary>
        [XmlElement("file")]
        public string File { get; set; }

        public clsCounterFileItem()
        {
            No = "";
            File = "";
        }

        public clsCounterFileItem Clone()
        {
            clsCounterFileItem clsDupl = new clsCounterFileItem();

            clsDupl.No = this.No;
            clsDupl.File = this.File;

            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    public class clsCategoryItem : ICloneable
    {
        ///<summary>
        ///The type of the category
        ///</summary>
        [XmlElement("type")]
        public string Type { get; set; }

        ///<summary>
        ///The counter file No
        ///</summary>
        [XmlElement("counter_no")]
        public string CounterNo { get; set; }

        ///<summary>
        ///File name list of the category
        ///</summary>
        [XmlElement("file")]
        public List<string> File { get; set; }

        public clsCategoryItem()
        {
            Type = "";
            CounterNo = "";
            File = new List<string>();
        }

        public clsCategoryItem Clone()
        {
            clsCategoryItem clsDupl = new clsCategoryItem();

            clsDupl.Type = this.Type;
            clsDupl.CounterNo = this.CounterNo;
            // The copy gets its own string list, so adding or removing files does not affect the
            // source; strings are immutable, so this is a full copy.
            clsDupl.File = new List<String>(this.File);
            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// Root of the saved config XML. Every list and child object is created in the constructor, so
    /// a fresh config never holds nulls, although deserialisation may replace them.
    /// </summary>
    [XmlRoot("config")]
    public class clsConfig : ICloneable
    {
        ///<summary>
        ///Facility Id
        ///</summary>
        [XmlElement("facility_id")]
        public string FacilityId { get; set; }

        ///<summary>
        ///File No in file name
        ///</summary>
        [XmlElement("col0")]
        public string Col0 { get; set; }

        ///<summary>
        ///Automatic file No number
        ///</summary>
        [XmlElement("col1")]
        public string Col1 { get; set; }

        ///<summary>
        ///Counter file for files list
        ///</summary>
        [XmlArray("counterfiles"),XmlArrayItem("counterfile")]
        public List<clsCounterFileItem> CounterFiles { get; set; }

        ///<summary>
        ///Categories of the autoprocessing (0.0.3.0)
        ///</summary>
        [XmlArray("categories"),XmlArrayItem("category")]
        public List<clsCategoryItem> Categories { get; set; }

        ///<summary>
        ///Type of the normalize conversion factor
        ///</summary>
        [XmlElement("conversion_factor_type")]
        public int ConversionFactorType { get; set; }

        ///<summary>
        ///Normalize conversion factor
        ///</summary>
        [XmlElement("conversion_factor")]
        public double ConversionFactor { get; set; }

        ///<summary>
        ///Air parameters of the subtract1 (0.0.3.0)
        ///</summary>
        [XmlElement("Air")]
        public clsSubtractFile Air { get; set; }

        ///<summary>
        ///Cell param
        ///</summary>
        [XmlElement("cell")]
        public clsSubtractFile Cell { get; set; }

        ///<summary>
        ///Background param
        ///</summary>
        [XmlElement("background")]
        public clsSubtractFile Background { get; set; }

        ///<summary>
        ///Mask file
        ///</summary>
        [XmlElement("mask_file")]
        public string MaskFile { get; set; }

        ///<summary>
        ///Mask flag
        ///</summary>
        [XmlElement("mask_flg")]
        public int MaskFlg { get; set; }

        ///<summary>
        ///Wave length
        ///</summary>
        [XmlElement("wave_length")]
        public double WaveLength { get; set; }

        ///<summary>
        ///Distance
        ///</summary>
        [XmlElement("distance")]
        public double Distance { get; set; }

        ///<summary>
        ///Calibrant
        ///</summary>
        [XmlElement("calibrant")]
        public string Calibrant { get; set; }

        ///<summary>
        ///Center
        ///</summary>
        [XmlElement("center")]
        public PointF Center { get; set; }

        ///<summary>
        ///Horizontal slope
        ///</summary>
        [XmlElement("tilts_horizontal")]
        public double SlopeH { get; set; }

        ///<summary>
        ///Vertical slope
        ///</summary>
        [XmlElement("tilts_vertical")]
        public double SlopeV { get; set; }

        ///<summary>
        ///File type
        ///</summary>
        [XmlElement("file_type")]
        public string FileType { get; set; }

        ///<summary>
        ///Image extension
        ///</summary>
        [XmlElement("img_extension")]
        public string ImgExtension { get; set; }

        ///<summary>
        ///Pixel width
        ///</summary>
        [XmlElement("pix_width")]
        public double PixWidth { get; set; }

        ///<summary>
        ///Pixel height
        ///</summary>
        [XmlElement("pix_height")]
        public double PixHeight { get; set; }

        ///<summary>
        ///Detector type
        ///</summary>
        [XmlElement("detector_type")]
        public string DetectorType { get; set; }

        ///<summary>
        ///Image width
        ///</summary>
        [XmlElement("img_width")]
        public long ImgWidth { get; set; }

        ///<summary>
        ///Image height
        ///</summary>
        [XmlElement("img_height")]
        public long ImgHeight { get; set; }

        ///<summary>
        ///Image file folder
        ///</summary>
        [XmlElement("input_folder")]
        public string InputFolder { get; set; }

        ///<summary>
        ///Flag of process of all folder
        ///0 - process a specific file in ranges, 1 - process all files in the folder, 2 - process Eiger regeons
        ///</summary>
        [XmlElement("process_all")]
        public int ProcessAll { get; set; }

        ///<summary>
        ///Name output with process of all folder
        ///ave1 ： data names are ave1_0 ,  ave1_1, ，，，
        ///NN　：　averaged data is NN_ave0000.png, NN_ave0001.png, NN_ds0000.png, NN_ds0001.png, ，，，
        ///</summary>
        [XmlElement("process_all_name")]
        public string ProcessAllName { get; set; }

        ///<summary>
        ///Image number range specification : process_all=0
        ///</summary>
        [XmlElement("range")]
        public List<clsRangeSpecification> Range { get; set; }

        ///<summary>
        ///Eiger measurement information : process_all=1
        ///</summary>
        [XmlElement("eiger_range")]
        public List<clsEigerEntryList> EigerRange { get; set; }

        ///<summary>
        ///Filter text
        ///</summary>
        [XmlElement("filter")]
        public string Filter { get; set; }

        ///<summary>
        ///Pixel pitch
        ///</summary>
        [XmlElement("pixel_pitch")]
        public double PixelPitch { get; set; }

        ///<summary>
        ///Output folder name of slicensor
        ///</summary>
        [XmlElement("output_folder")]
        public string OutputFolder { get; set; }

        ///<summary>
        ///Parameter of the normalize process(0.0.3.0)
        ///</summary>
        [XmlElement("normalize")]
        public clsNormalize Normalize { get; set; }

        ///<summary>
        ///Normalize column No
        ///</summary>
        [XmlElement("norm_col")]
        public string NormCol { get; set; }

        ///<summary>
        ///The import folder in data averaging (0.0.3.0)
        ///</summary>
        [XmlElement("dataverage_input_folder")]
        public string DatAverageInputFolder { get; set; }

        ///<summary>
        ///The export folder in data averaging(0.0.3.0)
        ///</summary>
        [XmlElement("dataverage_output_folder")]
        public string DatAverageOutputFolder { get; set; }

        ///<summary>
        ///The export folder in subtraction1(0.0.3.0)
        ///</summary>
        [XmlElement("sub1_output_folder")]
        public string Sub1OutputFolder { get; set; }

        ///<summary>
        ///The file which will be subtracted in subtraction1(0.0.3.0)
        ///</summary>
        [XmlElement("sub1_background")]
        public clsSubtractFile Sub1Background { get; set; }

        ///<summary>
        ///The files which will be processed by subtraction1(0.0.3.0)
        ///</summary>
        [XmlElement("sub1_samples")]
        public List<clsSubtractFile> Sub1Samples { get; set; }

        ///<summary>
        ///The export folder in subtraction2(0.0.3.0)
        ///</summary>
        [XmlElement("sub2_output_folder")]
        public string Sub2OutputFolder { get; set; }

        ///<summary>
        ///Use PSV flag(1 - user, 0 - not use)(0.0.3.0)
        ///</summary>
        [XmlElement("use_psv")]
        public int UsePsv { get; set; }

        ///<summary>
        ///Psv value on .config (0.0.3.0)
        ///</summary>
        [XmlElement("psv")]
        public double Psv { get; set; }

        ///<summary>
        ///Phi value on .config (0.0.3.0)
        ///</summary>
        [XmlElement("phi")]
        public double Phi { get; set; }

        ///<summary>
        ///The export folder in subtraction3(0.0.3.0)
        ///</summary>
        [XmlElement("sub3_output_folder")]
        public string Sub3OutputFolder { get; set; }

        ///<summary>
        ///The files which will be processed by subtraction3(0.0.3.0)
        ///</summary>
        [XmlElement("sub3_samples")]
        public List<clsSubtractFile> Sub3Samples { get; set; }

        ///<summary>
        ///The counter file into which output a log information of processing of subtraction3(0.0.3.0)
        ///</summary>
        [XmlElement("sub3_sample_counter_no")]
        public string Sub3SampleCounterNo { get; set; }

        ///<summary>
        ///The parameters of the autorun function (0.0.3.0)
        ///</summary>
        [XmlElement("autorun")]
        public clsAutorun Autorun { get; set; }

        ///<summary>
        ///The outpu type #0-PNG, #1-PNG+error(error is jpg), #2-binary, #3-binary+error, #4-excell
        ///</summary>
        [XmlElement("output_type")]
        public int OutputType { get; set; }

        ///<summary>
        ///Water file name on abs_w(0.0.5.1)
        ///</summary>
        [XmlElement("absw_waterfile")]
        public string AbsWWaterFile { get; set; }

        ///<summary>
        ///Gc file on abs_gc( 0.0.5.5 )
        ///</summary>
        [XmlElement("absgc_gcfile")]
        public string AbsGcGcFile { get; set; }

        public clsConfig()
        {
            MaskFile = "";
            MaskFlg = 0;
            WaveLength = 0.0;
            Distance = 0.0;
            Calibrant = "";
            Center = new PointF();
            SlopeH = 0.0;
            SlopeV = 0.0;
            FileType = "";
            ImgExtension = "";
            PixHeight = 0.0;
            PixWidth = 0.0;
            DetectorType = "";
            ImgHeight = 0;
            ImgWidth = 0;
            InputFolder = "";
            ProcessAll = 0;
            ProcessAllName = "";
            Range = new List<clsRangeSpecification>();
            EigerRange = new List<clsEigerEntryList>();
            Filter = "";
            OutputFolder = "";
            // PixelPitch defaults to 1.0, and ConversionFactor below also defaults to 1.0, so both
            // leave values unscaled unless set.
            PixelPitch = 1.0;
            Normalize = new clsNormalize();
            FacilityId = "";
            Col0 = "";
            Col1 = "";
            NormCol = "";
            // PSV is on by default (1) with Psv = 0.734 and Phi = 0; these values are used when
            // the XML omits the elements.
            UsePsv = 1;
            Psv = 0.734;
            Phi = 0.000;

            ConversionFactorType = 0;
            ConversionFactor = 1.0;

            CounterFiles = new List<clsCounterFileItem>();
            Categories = new List<clsCategoryItem>();

            Air = new clsSubtractFile();
            Cell = new clsSubtractFile();
            Background = new clsSubtractFile();

            DatAverageInputFolder = "";
            DatAverageOutputFolder = "";

            Sub1OutputFolder = "";
            Sub1Background = new clsSubtractFile();
            Sub1Samples = new List<clsSubtractFile>();

            Sub2OutputFolder = "";

            Sub3OutputFolder = "";
            Sub3Samples = new List<clsSubtractFile>();
            Sub3SampleCounterNo = "";

            AbsWWaterFile = "";
            AbsGcGcFile = "";

            OutputType = 0;

            Autorun = new clsAutorun();

        }

        /// <summary>
        /// Copy constructor. It copies the top-level fields, builds new lists that share their
        /// elements, and clones only the four clsSubtractFile properties.
        /// </summary>
        public clsConfig(clsConfig clsSource)
        {
            MaskFile = clsSource.MaskFile;
            MaskFlg = clsSource.MaskFlg;
            WaveLength = clsSource.WaveLength;
            Distance = clsSource.Distance;
            Calibrant = clsSource.Calibrant;
            Center = new PointF(clsSource.Center.X,clsSource.Center.Y);
            SlopeH = clsSource.SlopeH;
            SlopeV = clsSource.SlopeV;
           FileType = clsSource.FileType;
            ImgExtension = clsSource.ImgExtension;
            PixHeight = clsSource.PixHeight;
            PixWidth = clsSource.PixWidth;
            DetectorType = clsSource.DetectorType;
            ImgHeight = clsSource.ImgHeight;
            ImgWidth = clsSource.ImgWidth;
            InputFolder = clsSource.InputFolder;
            ProcessAll = clsSource.ProcessAll;
            ProcessAllName = clsSource.ProcessAllName;
            // The new lists hold the same element objects as the source; adding or removing items
            // is independent, but editing an element is seen by both configs.
            Range = new List<clsRangeSpecification>(clsSource.Range);
            EigerRange = new List<clsEigerEntryList>(clsSource.EigerRange);

            Filter = clsSource.Filter;
            OutputFolder = clsSource.OutputFolder;
            // Normalize is shared by reference with the source, not cloned, so changing the copy's
            // normalization settings also changes the source's.
            Normalize= clsSource.Normalize;

            FacilityId = clsSource.FacilityId;
            Col0 = clsSource.Col0;
            Col1 = clsSource.Col1;
            NormCol = clsSource.NormCol;
            PixelPitch = clsSource.PixelPitch;
            UsePsv = clsSource.UsePsv;
            Psv = clsSource.Psv;
            Phi = clsSource.Phi;

            ConversionFactorType = clsSource.ConversionFactorType;
            ConversionFactor = clsSource.ConversionFactor;

            // Only the list is new; each clsCounterFileItem and clsCategoryItem is shared with the
            // source config.
            CounterFiles = new List<clsCounterFileItem>(clsSource.CounterFiles);
            Categories = new List<clsCategoryItem>(clsSource.Categories);

            // These calls throw NullReferenceException if the source's subtract file is null, for
            // example after XML loading sets it to null.
            Air = clsSource.Air.Clone();
            Cell = clsSource.Cell.Clone();
            Background = clsSource.Background.Clone();

            DatAverageInputFolder = clsSource.DatAverageInputFolder;
            DatAverageOutputFolder = clsSource.DatAverageOutputFolder;

            Sub1OutputFolder =  clsSource.Sub1OutputFolder;
            Sub1Background = clsSource.Sub1Background.Clone();
            // The sample lists are new, but their clsSubtractFile elements are shared with the
            // source, unlike Air, Cell, Background and Sub1Background, which are cloned.
            Sub1Samples = new List<clsSubtractFile>(clsSource.Sub1Samples);

            Sub2OutputFolder = clsSource.Sub2OutputFolder;

            Sub3OutputFolder = clsSource.Sub3OutputFolder;
            Sub3Samples = new List<clsSubtractFile>(clsSource.Sub3Samples);
            Sub3SampleCounterNo = clsSource.Sub3SampleCounterNo;

            AbsWWaterFile = clsSource.AbsWWaterFile;
            AbsGcGcFile = clsSource.AbsGcGcFile;

            OutputType = clsSource.OutputType;

            // Autorun is shared by reference with the source, so both configs see the same autorun
            // settings object.
            Autorun = clsSource.Autorun;

        }

        /// <summary>
        /// Returns a copy with the same sharing rules as the copy constructor. Nested list
        /// elements, Normalize and Autorun stay shared with this instance.
        /// </summary>
        public clsConfig Clone()
        {
            clsConfig clsDupl = new clsConfig();
            clsDupl.MaskFile = this.MaskFile;
            clsDupl.MaskFlg = this.MaskFlg;
            clsDupl.WaveLength = this.WaveLength;
            clsDupl.Distance = this.Distance;
            clsDupl.Calibrant = this.Calibrant;
            clsDupl.Center =new PointF(this.Center.X,this.Center.Y);
            clsDupl.SlopeH = this.SlopeH;
            clsDupl.SlopeV = this.SlopeV;
            clsDupl.FileType = this.FileType;
            clsDupl.ImgExtension = this.ImgExtension;
            clsDupl.PixHeight = this.PixHeight;
            clsDupl.PixWidth = this.PixWidth;
            clsDupl.DetectorType = this.DetectorType;
            clsDupl.ImgHeight = this.ImgHeight;
            clsDupl.ImgWidth = this.ImgWidth;
            clsDupl.InputFolder = this.InputFolder;
            clsDupl.ProcessAll = this.ProcessAll;
            clsDupl.ProcessAllName = this.ProcessAllName;
            // When the source list is null, the copy keeps the empty list made by the default
            // constructor rather than null.
            if (this.Range != null)
            {
                // The list is new, but its clsRangeSpecification elements are shared with this
                // config.
                clsDupl.Range = new List<clsRangeSpecification>(this.Range);
            }
            if (this.EigerRange != null)
            {
                clsDupl.EigerRange = new List<clsEigerEntryList>(this.EigerRange);
            }
            clsDupl.Filter = this.Filter;
            clsDupl.OutputFolder = this.OutputFolder;
            clsDupl.OutputType = this.OutputType;

            clsDupl.FacilityId = this.FacilityId;
            clsDupl.Col0 = this.Col0;
            clsDupl.Col1 = this.Col1;
            clsDupl.NormCol = this.NormCol;
            clsDupl.UsePsv= this.UsePsv;
            // Clone copies PixelPitch, as the copy constructor does.
            clsDupl.PixelPitch = this.PixelPitch;
            clsDupl.Psv = this.Psv;
            clsDupl.Phi = this.Phi;

            clsDupl.ConversionFactorType = this.ConversionFactorType;
            clsDupl.ConversionFactor = this.ConversionFactor;

            if (this.CounterFiles != null)
            {
                clsDupl.CounterFiles = new List<clsCounterFileItem>(this.CounterFiles);
            }
            if (this.Categories != null)
            {
                clsDupl.Categories = new List<clsCategoryItem>(this.Categories);
            }
            // These calls throw if the property is null, even though the list properties above are
            // null-checked.
            clsDupl.Air = this.Air.Clone();
            clsDupl.Cell = this.Cell.Clone();
            clsDupl.Background = this.Background.Clone();

            // Normalize is assigned by reference, so the clone and the original share one
            // clsNormalize instance.
            clsDupl.Normalize = this.Normalize;

            clsDupl.DatAverageInputFolder = this.DatAverageInputFolder;
            clsDupl.DatAverageOutputFolder = this.DatAverageOutputFolder;

            clsDupl.Sub1OutputFolder = this.Sub1OutputFolder;
            clsDupl.Sub1Background = this.Sub1Background.Clone();
            // There is no null check here, unlike Range or CounterFiles; a null Sub1Samples or
            // Sub3Samples makes the List constructor throw ArgumentNullException.
            clsDupl.Sub1Samples = new List<clsSubtractFile>(this.Sub1Samples);

            clsDupl.Sub2OutputFolder = this.Sub2OutputFolder;

            clsDupl.Sub3OutputFolder = this.Sub3OutputFolder;
            clsDupl.Sub3Samples = new List<clsSubtractFile>(this.Sub3Samples);
            clsDupl.Sub3SampleCounterNo = this.Sub3SampleCounterNo;

            clsDupl.AbsWWaterFile = this.AbsWWaterFile;
            clsDupl.AbsGcGcFile = this.AbsGcGcFile;

            // Autorun is assigned by reference, so the clone and the original share one clsAutorun
            // instance.
            clsDupl.Autorun = this.Autorun;

            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Returns the File of the first entry whose No matches sNo exactly (ordinal,
        /// case-sensitive), or "" when nothing matches. A null sNo never matches, but an entry
        /// whose No is null throws.
        /// </summary>
        public string getCounterFilePath(string sNo)
        {
            string sRet = "";

            // The Count check only skips the loop; an empty list also gives "".
            if (CounterFiles.Count > 0)
            {
                for (int iCnt1 = 0; iCnt1 < CounterFiles.Count; iCnt1++)
                {
                    if (CounterFiles[iCnt1].No.Equals(sNo))
                    {
                        sRet = CounterFiles[iCnt1].File;
                        break;
                    }
                }
            }
            return sRet;
        }

        /// <summary>
        /// Reverse of getCounterFilePath. It returns the No of the first entry whose File equals
        /// sFile exactly, or "". With duplicate file names, the earliest entry wins.
        /// </summary>
        public string getCounterFileNo(string sFile)
        {
            string sRet = "";

            if (CounterFiles.Count > 0)
            {
                for (int iCnt1 = 0; iCnt1 < CounterFiles.Count; iCnt1++)
                {
                    if (CounterFiles[iCnt1].File.Equals(sFile))
                    {
                        sRet = CounterFiles[iCnt1].No;
                        break;
                    }
                }
            }
            return sRet;
        }
    }

    ///<summary>
    ///Specification range
    ///</summary>
    public class clsRangeSpecification : ICloneable
    {
        ///<summary>
        ///Range Id
        ///</summary>
        [XmlAttribute("id")]
        public string Id { get; set; }

        ///<summary>
        ///Flag of process
        ///</summary>
        [XmlElement("process")]
        public int Process { get; set; }

        ///<summary>
        ///Name of the range
        ///</summary>
        [XmlElement("name")]
        public string Name { get; set; }

        ///<summary>
        ///Range specification
        ///</summary>
        [XmlElement("range_item")]
        public List<clsFileItem> RangeItem { get; set; }

        public clsRangeSpecification()
        {
            Id = "";
            Process = 0;
            Name = "";
            RangeItem = new List<clsFileItem>();
        }

        public clsRangeSpecification Clone()
        {
            clsRangeSpecification clsDupl = new clsRangeSpecification();

            clsDupl.Id = this.Id;
            clsDupl.Process = this.Process;
            clsDupl.Name = this.Name;
            if (this.RangeItem != null)
            {
                // The list is new, but the clsFileItem elements are shared. A null source list
                // gives an empty RangeItem.
                clsDupl.RangeItem = new List<clsFileItem>(this.RangeItem);
            }

            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

    }


    ///<summary>
    ///Subtraction file item
    ///</summary>
    public class clsSubtractFile : ICloneable
    {
        ///<summary>
        ///file name
        ///</summary>
        [XmlElement("file")]
        public string File { get; set; }

        ///<summary>
        ///Concentration
        ///</summary>
        [XmlElement("conc")]
        public double Conc { get; set; }

        ///<summary>
        ///Multiplier
        ///</summary>
        [XmlElement("multi")]
        public double Multi { get; set; }

        public clsSubtractFile()
        {
            File = "";
            Conc = 0.0;
            Multi = 0.0;
        }

        /// <summary>
        /// With all arguments left out, this matches the parameterless constructor: empty file, 0.0
        /// concentration and 0.0 multiplier.
        /// </summary>
        public clsSubtractFile(string sFile="", double dConc = 0.0, double dMulti = 0.0)
        {
            File = sFile;
            Conc = dConc;
            Multi = dMulti;
        }


        public clsSubtractFile Clone()
        {
            // Creates a full copy; all members are strings or doubles, so nothing is shared with
            // the source.
            clsSubtractFile clsDupl = new clsSubtractFile();

            clsDupl.File = this.File;
            clsDupl.Conc = this.Conc;
            clsDupl.Multi= this.Multi;

            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }


    ///<summary>
    ///Eiger entry list (0.0.2.4)
    ///</summary>
    public class clsEigerEntryList : ICloneable
    {
        ///<summary>
        ///Id(unique)
        ///</summary>
        [XmlAttribute("id")]
        public int Id { get; set; }

        ///<summary>
        ///Flag of process
        ///</summary>
        [XmlElement("process")]
        public int Process { get; set; }

        ///<summary>
        ///Name of output of average
        ///</summary>
        [XmlElement("ave_name")]
        public string AveName { get; set; }

        ///<summary>
        ///Image file list of the eiger measurement
        ///</summary>
        [XmlElement("items")]
        public List<string> Items { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>

        public clsEigerEntryList()
        {
            // -1 marks an entry whose id has not been assigned yet; Items starts null rather than
            // empty, so callers use GetItemNum instead of Items.Count.
            Id = -1;
            Process = 0;
            AveName = "";
            Items = null;
        }

        public clsEigerEntryList Clone()
        {
            clsEigerEntryList clsDupl = new clsEigerEntryList();

            clsDupl.Id = this.Id;
            clsDupl.Process = this.Process;
            clsDupl.AveName = this.AveName;

            // This is reset to null explicitly, so a source with null Items gives a clone with
            // null Items rather than an empty list.
            clsDupl.Items = null;
            if (this.Items!=null)
            {
                clsDupl.Items = new List<string>(this.Items);
            }
            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Item count that is safe on null: 0 when Items is null. For example, Items = ["a","b"]
        /// gives 2.
        /// </summary>
        public int GetItemNum()
        {
            int iRet = 0;

            if (Items != null)
            {
                iRet = Items.Count;
            }
            return iRet;
        }

    }


    public class clsEigerEntryFile : ICloneable
    {
        ///<summary>
        ///master image file(0.0.2.4)
        ///</summary>
        [XmlElement("file")]
        public string File { get; set; }

        ///<summary>
        ///Eiger img file list separated by "," (file name include datalist_x. , Reference(0.0.2.7)
        ///</summary>
        [XmlElement("datalists")]
        public List<clsEigerEntryDatalist> Datalists { get; set; }


        /// <summary>
        /// Constructor
        /// </summary>

        public clsEigerEntryFile()
        {
            File = "";
            // Datalists starts null. Callers must check for null before enumerating, and Clone
            // keeps null as null.
            Datalists = null;
        }

        public clsEigerEntryFile Clone()
        {
            clsEigerEntryFile clsDupl = new clsEigerEntryFile();

            clsDupl.File = this.File;

            clsDupl.Datalists = null;
            if (this.Datalists != null)
            {
                // The list is new, but the clsEigerEntryDatalist elements are shared. Their Clone
                // is not used here.
                clsDupl.Datalists = new List<clsEigerEntryDatalist>(this.Datalists);
            }
            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

    }

    public class clsEigerEntryDatalist : ICloneable
    {
        ///<summary>
        ///Datalist No 
        ///</summary>
        [XmlElement("datalist_index")]
        public int DatalistIndex { get; set; }

        ///<summary>
        ///Eiger img file list separated by ","
        ///</summary>
        [XmlElement("datalist")]
        public string Datalist { get; set; }

        ///<summary>
        ///File index
        ///</summary>
        [XmlElement("indexex")]
        public List<int> Indexes { get; set; }



        /// <summary>
        /// Constructor
        /// </summary>

        public clsEigerEntryDatalist()
        {
            DatalistIndex = -1;
            Datalist = "";
            // Indexes starts null and stays null through Clone when the source has none.
            Indexes = null;
        }

        public clsEigerEntryDatalist Clone()
        {
            clsEigerEntryDatalist clsDupl = new clsEigerEntryDatalist();

            clsDupl.DatalistIndex = this.DatalistIndex;
            clsDupl.Datalist = this.Datalist;
            clsDupl.Indexes = null;
            if (this.Indexes != null)
            {
                clsDupl.Indexes = new List<int>(this.Indexes);
            }
            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

    }

    public class clsFileItem : ICloneable
    {
        ///<summary>
        ///No physical properties
        ///</summary>
        [XmlAttribute("no")]
        public string No { get; set; }

        ///<summary>
        ///File name
        ///</summary>
        [XmlElement("file_name")]
        public string FileName { get; set; }

        public clsFileItem()
        {
            No = "";
            FileName = "";
        }

        public clsFileItem Clone()
        {
            clsFileItem clsDupl = new clsFileItem();

            clsDupl.No = this.No;
            clsDupl.FileName = this.FileName;

            return clsDupl;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }

    }

    ///<summary>
    ///Detectors data
    ///</summary>
    [XmlRoot("detectors")]
    public class clsDetectors : ICloneable
    {
        ///<summary>
        ///File name extension dependent
        ///</summary>
        [XmlElement("file_type")]
        public List<clsFileType> FileType { get; set; }

        public clsDetectors()
        {
            FileType = new List<clsFileType>();
        }

        public clsDetectors Clone()
        {
            clsDetectors clsDupl = new clsDetectors();

            // A null FileType, which XML loading can leave, becomes an empty list in the copy, so
            // the clone never has a null list.
            if (this.FileType != null)
            {
                // The list is new, but each clsFileType is shared with this object.
                clsDupl.FileType = new List<clsFileType>(this.FileType);
            }
            else
            {
                clsDupl.FileType = new List<clsFileType>();
            }

            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

    }

    public class clsFileType:ICloneable
    {
        ///<summary>
        ///File type Id
        ///</summary>
        [XmlAttribute("id")]
        public string Id { get; set; }


        ///<summary>
        ///File type
        ///</summary>
        [XmlElement("name")]
        public string Name { get; set; }


        ///<summary>
        ///Pixel width
        ///</summary>
        [XmlElement("pix_width")]
        public double PixWidth { get; set; }


        ///<summary>
        ///Pixel height
        ///</summary>
        [XmlElement("pix_height")]
        public double PixHeight { get; set; }


        ///<summary>
        ///Image file extension
        ///</summary>
        [XmlElement("img_extension")]
        public string ImgExtension { get; set; }


        ///<summary>
        ///Detector type
        ///</summary>
        [XmlElement("detector_type")]
        public List<clsDetectorType> DetectorType { get; set; }


        public clsFileType()
        {
            Id = "";
            Name = "";
            PixWidth = 0.0;
            PixHeight = 0.0;
            ImgExtension = "";
            DetectorType = new List<clsDetectorType>();

        }

        public clsFileType Clone()
        {
            clsFileType clsDupl = new clsFileType();

            clsDupl.Id = this.Id;
            clsDupl.Name = this.Name;
            clsDupl.PixHeight = this.PixHeight;
            clsDupl.PixWidth = this.PixWidth;
            clsDupl.ImgExtension = this.ImgExtension;

            // With a null DetectorType the clone keeps the empty list from its constructor.
            if (this.DetectorType != null)
            {
                clsDupl.DetectorType = new List<clsDetectorType>(this.DetectorType);
            }
            return clsDupl;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    public class clsDetectorType:ICloneable
    {
        ///<summary>
        ///Detector type id
        ///</summary>
        [XmlAttribute("id")]
        public string Id { get; set; }


        ///<summary>
        ///Detector type
        ///</summary>
        [XmlElement("name")]
        public string Name { get; set; }

        ///<summary>
        ///Width
        ///</summary>
        [XmlElement("width")]
        public long Width { get; set; }

        ///<summary>
        ///Height
        ///</summary>
        [XmlElement("height")]
        public long Height { get; set; }


        public clsDetectorType()
        {
            Id = "";
            Name = "";
            Width = 0;
            Height = 0;
        }

        public clsDetectorType Clone()
        {
            clsDetectorType clsDupl = new clsDetectorType();

            clsDupl.Id = this.Id;
            clsDupl.Name = this.Name;
            clsDupl.Width = this.Width;
            clsDupl.Height = this.Height;

            return clsDupl;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    ///<summary>
    ///Facility list
    ///</summary>
    [XmlRoot("facilities")]
    public class clsFacilities : ICloneable
    {
        /// <summary>
        /// Each facility is written as a repeated "facility" element directly under the root, with
        /// no wrapper element.
        /// </summary>
        [XmlElement("facility")]
        public List<clsFacility> Facility { get; set; }

        public clsFacilities()
        {
            Facility = new List<clsFacility>();
        }

        public clsFacilities Clone()
        {
            clsFacilities clsDupl = new clsFacilities();

            // A null Facility list is turned into an empty one, so callers of the clone can
            // enumerate it without a null check.
            if (this.Facility != null)
            {
                clsDupl.Facility = new List<clsFacility>(this.Facility);
            }
            else
            {
                clsDupl.Facility = new List<clsFacility>();
            }
            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    ///<summary>
    ///Facility
    ///</summary>
    public class clsFacility : ICloneable
    {
        ///<summary>
        ///Facility Id
        ///</summary>
        [XmlAttribute("id")]
        public string Id { get; set; }

        ///<summary>
        ///Facility name
        ///</summary>
        [XmlElement("name")]
        public string Name { get; set; }

        ///<summary>
        ///Image data extension
        ///</summary>
        [XmlElement("extension")]
        public string Extension { get; set; }

        ///<summary>
        ///File column for Counter file search
        ///</summary>
        [XmlElement("img_col")]
        public int ImgCol { get; set; }

        ///<summary>
        ///Flag of delemiter for file column
        ///</summary>
        [XmlElement("split")]
        public int Split { get; set; }

        ///<summary>
        ///Counter file
        ///</summary>
        [XmlElement("counter_file")]
        public List<clsCounterFile> CounterFile { get; set; }

        public clsFacility()
        {
            Id = "";
            Name = "";
            Extension = "";
            Split = 0;
            ImgCol = 0;

            CounterFile = new List<clsCounterFile>();
        }

        public clsFacility Clone()
        {
            clsFacility clsDupl = new clsFacility();

            clsDupl.Id = this.Id;
            clsDupl.Name = this.Name;
            clsDupl.Extension = this.Extension;
            clsDupl.Split = this.Split;
            clsDupl.ImgCol = this.ImgCol;

            // The list is new, but the clsCounterFile elements are shared. A null source list
            // leaves the clone with an empty list.
            if (this.CounterFile != null)
            {
                clsDupl.CounterFile = new List<clsCounterFile>(this.CounterFile);
            }
            return clsDupl;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        ///<summary>
        ///Index search from Counter Id
        ///</summary>
        public int indexOfCounterFileToId(string sId)
        {
            return indexOfCounterFile(sId,emCounterFileSearch.Id);
        }

        ///<summary>
        ///Index search from Counter Name
        ///</summary>
        public int indexOfCounterFileToName(string sName)
        {
            return indexOfCounterFile(sName, emCounterFileSearch.Name);
        }
              
        /// <summary>
        /// Linear search that returns the index of the first counter file whose Id or Name equals
        /// sSearch, or -1. A null sSearch throws, and so does a null CounterFile list.
        /// </summary>
        private int indexOfCounterFile(string sSearch, emCounterFileSearch emMode)
        {
            int iResult = -1;
            string sTarget = "";

            // With duplicate ids or names, the lowest index is returned because the loop stops at
            // the first match.
            for(int iCnt1=0; iCnt1<CounterFile.Count; iCnt1++)
            {
                switch (emMode)
                {
                    case emCounterFileSearch.Id:
                        sTarget = CounterFile[iCnt1].Id;
                        break;

                    case emCounterFileSearch.Name:
                        sTarget = CounterFile[iCnt1].Name;
                        break;
                }
                // sSearch is the receiver, so a null Id or Name in an entry just fails to match
                // instead of throwing.
                if (sSearch.Equals(sTarget))
                {
                    iResult = iCnt1;
                    break;
                }
            }
            return iResult;
        }

    }

    ///<summary>
    ///Counter file
    ///</summary>
    public class clsCounterFile : ICloneable
    {
        ///<summary>
        ///Counter File Id : use to refer from the facility
        ///</summary>
        [XmlAttribute("id")]
        public string Id { get; set; }


        ///<summary>
        ///Counter file name
        ///</summary>
        [XmlElement("name")]
        public string Name { get; set; }


        ///<summary>
        ///Column number for image file search
        ///</summary>
        [XmlElement("col")]
        public int Col { get; set; }


        public clsCounterFile()
        {
            Id = "";
            Name = "";
            // -1 is the default meaning no column is set; real column numbers are compared against
            // it.
            Col = -1;

        }
        public clsCounterFile Clone()
        {
            clsCounterFile clsDupl = new clsCounterFile();

            clsDupl.Id = this.Id;
            clsDupl.Name = this.Name;
            clsDupl.Col = this.Col;

            return clsDupl;
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
