/*
 * Writes results of scattering-curve analyses as tab-separated text files with "#" comment lines
 * in Shift_JIS, and saves a rendered control as an image file. Each text method clears ErrMsg and
 * ErrTrace, opens a StreamWriter that overwrites its target, and writes a header followed by data
 * rows. On any exception it records the message and stack trace and returns false, and the writer
 * is closed in finally either way. The collect and individual methods build their target path from
 * a directory, a source file name and SAVE_FILE_EXTENSION[0], and create the directory first when
 * it is missing. Column headers come from GetOutputLabel and rows from GetOutputDataLineOneFile or
 * GetOutputDataLineCollectFile; both apply the same rules on plot mode, _bYLog and a factor of
 * exactly 1, so a change to one must be mirrored in the other.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// Holds the settings given at construction (application name and version for file headers,
    /// save extensions, axis log flags) and exposes the digit counts that turn into number formats
    /// for the result tables.
    /// </summary>
    public class clsAnalysisOutput
    {
        /// <summary>
        /// Passed as the second argument to clsCommonUtil.getStrNumericDouble for every log and ln
        /// cell in the data rows, whereas the Guinier result table passes an empty string there.
        /// </summary>
        private const string OUTPUT_LOGLN_NEGATIVE = "NAN";

        private const string OUTPUT_GUINIER_NOTLINE = "";
        private const string OUTPUT_GUINIER_RESULT_NON = "";

        private const int FORM_WIDTH = 1280;
        private const int FORM_HEIGHT = 720;

        private const int TOTALMEMORY_UPDATE = 3000;

        /// <summary>
        /// Only element 0 is read, and it is appended directly after the bare file name (and class
        /// suffix), so it must carry its own leading dot; a null or empty array makes the output
        /// methods throw inside their try and return false.
        /// </summary>
        public string[] SAVE_FILE_EXTENSION;

        /// <summary>
        /// Digit counts are turned into format strings by clsCommonUtil.getFormatToString; this one
        /// formats both the factor and the concentration, in headers and in the Guinier result
        /// table.
        /// </summary>
        private const int DIGIT_CONC_FACTOR = 7;
        /// <summary>
        /// Used for the four Q and Q^2 range columns of the Guinier result table.
        /// </summary>
        private const int DIGIT_RANGE = 8;
        /// <summary>
        /// Used for the QRg limit columns; the Rg and I0 digits below format Rg, I0 and I0/Conc in
        /// the same table.
        /// </summary>
        private const int DIGIT_SRGLIMIT = 2;
        private const int DIGIT_RG = 2;
        private const int DIGIT_I0 = 5;

        /// <summary>
        /// Configuration passed in at construction; the finalizer releases the reference.
        /// </summary>
        private clsConfigProcess _cConfPrc;
        private bool _bXLog;
        private bool _bYLog;
        private bool m_bDebug;

        /// <summary>
        /// Reset to empty at the start of each text output method; after a false return it holds
        /// either the exception message or the error text from clsCommonUtil.createDirectory.
        /// SaveControlImage does not set it, so exceptions there reach the caller.
        /// </summary>
        public string ErrMsg { get; private set; } = "";
        public string ErrTrace { get; private set; } = "";
        /// <summary>
        /// Indexed by the integer value of emAnaPltMode in GetFileClass, giving the suffix inserted
        /// before the extension of individual output files; the order must follow the enum values,
        /// just as OUTPUT_INDIV_LABEL does.
        /// </summary>
        private readonly string[] ARR_OUTPUT_FILE_CLASS = { "_log", "_gui", "_kra", "_nkra" };
        /// <summary>
        /// Comma-separated column names indexed by the emAnaPltMode value for entries 0 to 3, plus
        /// entry 4, the reduced Log set used when _bYLog is false. Each of the first four lists six
        /// original columns then six "_nm" columns, and entry 4 lists three and three;
        /// GetOutputLabel cuts at index 6 or 3 when the factor is 1, so these counts must match the
        /// rows written by the data line helpers.
        /// </summary>
        private readonly string[] OUTPUT_INDIV_LABEL = {
            "X, I, SigI, X1, LogI, LogI_Sig, X_nm, I_nm, SigI_nm, X1_nm, LogI_nm, LogI_Sig_nm",
            "X, I, SigI, X_sqd, LnI, LnI_Sig, X_nm, I_nm, SigI_nm, X_sqd_nm, LnI_nm, LnI_Sig_nm",
            "X, I, SigI, X1, I*Q2, I*Q^2_Sig, X_nm, I_nm, SigI_nm, X1_nm, I*Q^2_nm, I*Q^2_Sig_nm",
            "X, I, SigI, QRg, I/I0*(QRg)^2, I/I0*(QRg)^2_Sig, X_nm, I_nm, SigI_nm, QRg_nm, I/I0*(QRg)^2_nm, I/I0*(QRg)^2_Sig_nm",
            "X, I, SigI, X_nm, I_nm, SigI_nm",
        };

        /// <summary>
        /// Application name and version, written as the second header line of every text output.
        /// </summary>
        private string m_sApplication = "";
        private string m_sVersion = "";

        /// <summary>
        /// Expose the private digit constants so callers can format numbers the same way these
        /// files do.
        /// </summary>
        public int DigitConcFactor { get { return DIGIT_CONC_FACTOR; } }
        public int DigitRange { get { return DIGIT_RANGE; } }
        public int DigitSrgLimit { get { return DIGIT_SRGLIMIT; } }
        public int DigitRg { get { return DIGIT_RG; } }
        public int DigitI0 { get { return DIGIT_I0; } }

        #region コンストラクタ
        /// <summary>
        /// Stores every argument as given without validation; the extension array reference is
        /// kept, not copied, so later changes by the caller affect the file names produced.
        /// </summary>
        public clsAnalysisOutput(
            clsConfigProcess cConf, string sAppName, string sVersion, string[] arrSaveFileExtension,
            bool bXLog, bool bYLog, bool bDebug = false)
        {
            _cConfPrc = cConf;
            m_sApplication = sAppName;
            m_sVersion = sVersion;
            _bXLog = bXLog;
            _bYLog = bYLog;

            m_bDebug = bDebug;

            SAVE_FILE_EXTENSION = arrSaveFileExtension;
        }
        #endregion

        #region デストラクタ
        /// <summary>
        /// Only drops the configuration reference; the class holds no unmanaged resource of its
        /// own.
        /// </summary>
        ~clsAnalysisOutput()
        {
            _cConfPrc = null;
        }
        #endregion

        #region 残差解析データ出力
        /// <summary>
        /// 残差解析データ出力
        /// </summary>
        /// <param name="sOutputFile">出力対象パス</param>
        /// <param name="cData">残差解析データ</param>
        /// <param name="sFile">ファイル名</param>
        /// <returns></returns>
        public bool OutputGuinierResidualError(string sOutputFile, clsAnaGuiResult cData, string sFile)
        {
            bool bResult = false;
            this.ErrMsg = "";
            this.ErrTrace = "";
            StreamWriter sw = null;

            try
            {
                string sOut = "";
                // The path is used exactly as given: unlike the collect and individual outputs, no
                // directory is created, so a missing folder throws here and the method returns
                // false. An existing file is overwritten because append is false.
                sw = new StreamWriter(sOutputFile, false, System.Text.Encoding.GetEncoding("shift_jis"));

                sw.WriteLine("# Date: {0}", clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss"));
                sw.WriteLine("# {0} Version: {1}", m_sApplication, m_sVersion);
                sw.WriteLine("# Type: Guinier Residual Error");

                // The autorg mode is written by its enum name, followed by the version text from
                // the same result.
                string sEnableAutorg = cData.emAutorg.ToString();
                string sEnableAutorgVer = cData.AutorgVersion;

                sw.WriteLine("# Guinier analysis: {0} {1}", sEnableAutorg, sEnableAutorgVer);

                sw.WriteLine("# File: {0}", sFile);

                sw.WriteLine("# Q^2Start: {0:0.00000000}", cData.cRangeXsq.Min);
                sw.WriteLine("# Q^2Last: {0:0.000000000}", cData.cRangeXsq.Max);

                sw.WriteLine("# QStart: {0:0.000000000}", cData.cRangeX.Min);
                sw.WriteLine("# QLast: {0:0.000000000}", cData.cRangeX.Max);

                sw.WriteLine("# QRgLimitMin: {0:0.00}", cData.cSRgLimit.Min);
                sw.WriteLine("# QRgLimitMax: {0:0.00}", cData.cSRgLimit.Max);

                sw.WriteLine("# Conc: {0:0.0000000}", cData.Conc);

                sw.WriteLine("# Rg: {0:0.00} ({1:0.00E+0})", cData.Rg, cData.DRg);
                sw.WriteLine("# I0: {0:0.00000} ({1:0.00E+0})", cData.I0, cData.DI0);

                sw.WriteLine("# I0/Conc: {0:0.00000} ({1:0.00E+0})", cData.I0PerC, cData.DI0PerC);

                sw.WriteLine("# Quality: {0:0.00}", cData.Quality);
                sw.WriteLine("# Aggregated: {0}", cData.Aggregated);

                sw.WriteLine("##");

                sw.WriteLine("# 1st. Column: Q^2");
                sw.WriteLine("# 2nd. Column: Residual error");

                sw.WriteLine("##");

                // The count line comes right before the data so a reader knows how many
                // Q^2/residual rows follow.
                sOut = string.Format("# Number of DATA: {0}", cData.ResidualError.Count);
                sw.WriteLine(sOut);

                for (int iIdx = 0; iIdx < cData.ResidualError.Count; iIdx++)
                {
                    // Each row is Q^2 and its residual joined by a tab, using default number
                    // formatting rather than the DIGIT_* formats.
                    sOut = string.Format("{0}\t{1}", cData.ResidualError[iIdx].Xsq, cData.ResidualError[iIdx].ResidualError);

                    sw.WriteLine(sOut);
                }

                // Reached only when every write succeeded; any exception skips it, so the caller
                // sees false.
                bResult = true;
            }
            catch (Exception ex)
            {
                // The message and stack trace are kept for the caller; the partial file written so
                // far is left on disk.
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
            }
            finally
            {
                // Runs on success and failure alike, so the file handle is always released and
                // buffered lines are flushed.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

            return bResult;
        }
        #endregion

        #region <Guinier解析結果出力>
        /// <summary>
        /// Guinier解析結果 ファイル出力
        /// </summary>
        /// <param name="sPath">出力対象パス</param>
        /// <param name="cData">解析結果データ</param>
        /// <returns>true:正常, false:エラー</returns>
        public bool OutputCollectGuinierResult(string sPath, clsAnaOutput cData)
        {
            bool bResult = false;
            this.ErrMsg = "";
            this.ErrTrace = "";
            string sDirErr = "";
            StreamWriter sw = null;

            try
            {
                string sOut = "";
                string sOutFile = "";

                // Reading element 0 makes an empty arrList throw here, and the catch turns that
                // into a false return.
                emAnaPltMode emClass = cData.arrList[0].emClass;
                // The target is the prepared directory, then the collect file's name without its
                // extension, then SAVE_FILE_EXTENSION[0]; the class suffix used for individual
                // files is not added here.
                sOutFile = clsCommonUtil.chkPathEnd(sPath);
                sOutFile += clsCommonUtil.getFileNameWithoutExtension(cData.sCollectFile);
                sOutFile += SAVE_FILE_EXTENSION[0];

                // ディレクトリがない場合は作成する
                if( clsCommonUtil.chkDirExists(sPath) == false )
                {            
                    // ディレクトリがない場合
                    if ( clsCommonUtil.createDirectory( sPath, ref sDirErr ) == false )
                    {
                        this.ErrMsg = sDirErr;
                        return ( bResult );
                    }
                }

                sw = new StreamWriter(sOutFile, false, System.Text.Encoding.GetEncoding("shift_jis"));

                sw.WriteLine("# Date: {0}", clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss"));
                sw.WriteLine("# {0} Version: {1}", m_sApplication, m_sVersion);
                sw.WriteLine("# Type: Guinier Result");

                // The autorg mode and version come from the first result only, so one value stands
                // for the whole collection.
                string sEnableAutorg = cData.arrResult[0].emAutorg.ToString();
                string sEnableAutorgVer = cData.arrResult[0].AutorgVersion;

                sw.WriteLine("# Guinier analysis: " + sEnableAutorg + " " + sEnableAutorgVer);

                sw.WriteLine("# No.\tFile");
                // The loop runs over arrResult but reads names from arrList, so arrList needs at
                // least as many entries as arrResult.
                for (int ii = 0; ii < cData.arrResult.Count; ii++)
                {
                    sOut = "# " + clsCommonUtil.getDisitNumPadding((ii + 1).ToString(), "0", 3);
                    sOut += "\t" + cData.arrList[ii].sFileName;
                    sw.WriteLine(sOut);
                }
                sw.WriteLine("##");

                sOut = "# Number of DATA: " + cData.arrResult.Count.ToString();
                sw.WriteLine(sOut);

                sOut = "# No.\tQ^2Start\tQ^2Last\tQStart\tQLast\tQRgLimitMin\tQRgLimitMax\tConc\tRg\tdRg\tI0\tdI0\tI0/Conc\tdI0/Conc\tQuality\tAggregated";
                sw.WriteLine(sOut);

                for (int iIdx = 0; iIdx < cData.arrResult.Count; iIdx++)
                {
                    // "{0:000}" pads the row number to three digits, e.g. 7 becomes "007",
                    // matching the numbering of the file list above.
                    sOut = string.Format("{0:000}", iIdx + 1);
                    // Each value goes through getStrNumericDouble with an empty alternative text
                    // and a fixed-decimal format built from the matching DIGIT_* constant.
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].cRangeXsq.Min, "", clsCommonUtil.getFormatToString(DIGIT_RANGE));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].cRangeXsq.Max, "", clsCommonUtil.getFormatToString(DIGIT_RANGE));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].cRangeX.Min, "", clsCommonUtil.getFormatToString(DIGIT_RANGE));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].cRangeX.Max, "", clsCommonUtil.getFormatToString(DIGIT_RANGE));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].cSRgLimit.Min, "", clsCommonUtil.getFormatToString(DIGIT_SRGLIMIT));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].cSRgLimit.Max, "", clsCommonUtil.getFormatToString(DIGIT_SRGLIMIT));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].Conc, "", clsCommonUtil.getFormatToString(DIGIT_CONC_FACTOR));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].Rg, "", clsCommonUtil.getFormatToString(DIGIT_RG));
                    // Errors use scientific format "0.00E+0", so 0.0123 is written as "1.23E-2".
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].DRg, "", "0.00E+0");
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].I0, "", clsCommonUtil.getFormatToString(DIGIT_I0));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].DI0, "", "0.00E+0");
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].I0PerC, "", clsCommonUtil.getFormatToString(DIGIT_I0));
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].DI0PerC, "", "0.00E+0");
                    sOut += "\t" + clsCommonUtil.getStrNumericDouble(cData.arrResult[iIdx].Quality, "", "0.00");
                    // Aggregated is appended with its default string form.
                    sOut += "\t" + cData.arrResult[iIdx].Aggregated;
                    sw.WriteLine(sOut);
                }

                bResult = true;
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

            return (bResult);
        }
        #endregion

        #region 解析結果出力
        /// <summary>
        /// Writes all files of a collection side by side in one table: the header, a numbered file
        /// list with factor and concentration, column descriptions, one label line, and one row per
        /// point index of the first file. For Guinier it then appends each file's fitted line end
        /// points. Every file needs at least as many points as the first, and arrResult must line
        /// up with arrList by index for Guinier and N_Kratky.
        /// </summary>
        public bool OutputCollectAnalysisData(string sPath, emStdState emState, clsAnaOutput cData)
        {
            bool bResult = false;
            this.ErrMsg = "";
            this.ErrTrace = "";
            string sDirErr = "";
            StreamWriter sw = null;

            try
            {
                string sOut = "";
                string sOutFile = "";
                double[] dFactor;
                bool[] bLineEnable;

                emAnaPltMode emClass = cData.arrList[0].emClass;
                sOutFile = clsCommonUtil.chkPathEnd(sPath);
                sOutFile += clsCommonUtil.getFileNameWithoutExtension(cData.sCollectFile);
                sOutFile += SAVE_FILE_EXTENSION[0];

                // ディレクトリがない場合は作成する
                if( clsCommonUtil.chkDirExists(sPath) == false )
                {            
                    // ディレクトリがない場合
                    if ( clsCommonUtil.createDirectory( sPath, ref sDirErr ) == false )
                    {
                        this.ErrMsg = sDirErr;
                        return ( bResult );
                    }
                }

                sw = new StreamWriter(sOutFile, false, System.Text.Encoding.GetEncoding("shift_jis"));

                sw.WriteLine("# Date: {0}", clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss"));
                sw.WriteLine("# {0} Version: {1}", m_sApplication, m_sVersion);
                sw.WriteLine("# Type: Analysis Log");
                sw.WriteLine("# Plot Type: {0}", cData.arrList[0].emClass);
                sw.WriteLine("# X axis OutputType: {0}", cData.arrList[0].sOutputType);

                // Any state other than Scale, CNorm and Factor is written as "None".
                sOut = GetStateNameStandard(emState);
                sw.WriteLine("# Analysis status: {0}", sOut);

                sw.WriteLine("##");

                // Here the autorg line is written only for Guinier, while the individual output
                // also writes it for N_Kratky.
                if (cData.arrList[0].emClass.Equals(emAnaPltMode.Guinier))
                {
                    string sEnableAutorg = cData.arrResult[0].emAutorg.ToString();
                    string sEnableAutorgVer = cData.arrResult[0].AutorgVersion;
                    sw.WriteLine("# Guinier analysis: {0} {1}", sEnableAutorg, sEnableAutorgVer);
                }

                sw.WriteLine("# No.\tFile\tFactor\tConc");
                for (int ii = 0; ii < cData.arrList.Count; ii++)
                {
                    // "{0:00}" gives two-digit numbers, e.g. 3 becomes "03"; factor and
                    // concentration both use DIGIT_CONC_FACTOR decimals.
                    sOut = string.Format("# {0:00}\t{1}\t{2}\t{3}", ii + 1,
                        cData.arrList[ii].sFileName,
                        cData.arrList[ii].cShowData.dFactor.ToString( clsCommonUtil.getFormatToString( DIGIT_CONC_FACTOR ) ),
                        cData.arrList[ii].cShowData.dConc.ToString( clsCommonUtil.getFormatToString( DIGIT_CONC_FACTOR ) ) );
                    sw.WriteLine(sOut);
                }

                sw.WriteLine("##");

                // NaN is passed as the factor because no single factor fits every file; NaN never
                // equals 1.0, so the "_nm" note is always kept.
                sOut = GetOutputLabelDescription(cData.arrList[0].emClass, double.NaN);
                sw.WriteLine(sOut);
                
                sw.WriteLine("##");

                // Factors are gathered per file for GetOutputLabel; the line flag is read from the
                // results only for Guinier and N_Kratky and stays false otherwise.
                dFactor = new double[cData.arrList.Count];
                bLineEnable = new bool[cData.arrList.Count];
                for (int ii = 0; ii < cData.arrList.Count; ii++)
                {
                    bool bEnable = false;
                    if (cData.arrList[ii].emClass.Equals(emAnaPltMode.Guinier) || cData.arrList[ii].emClass.Equals(emAnaPltMode.N_Kratky))
                    {
                        bEnable = cData.arrResult[ii].LineEnable;
                    }
                    bLineEnable[ii] = bEnable;
                    dFactor[ii] = cData.arrList[ii].cShowData.dFactor;
                }

                sOut = GetOutputLabel(cData.arrList[0].emClass, dFactor, bLineEnable, cData.arrList.Count);

                sw.WriteLine(sOut);

                // The row count comes from the first file, so shorter files make the row builder
                // throw, which ends the whole output with false.
                for (int ii = 0; ii < cData.arrList[0].cShowData.arrData.Count; ii++)
                {
                    sOut = GetOutputDataLineCollectFile(ii, cData.arrList[0].emClass, cData.arrList.ToArray(), cData.arrResult.ToArray());

                    sw.WriteLine(sOut);
                }

                // For Guinier, a blank line, a LineX/LineY label line and two rows follow: the
                // first row holds every file's start point and the second every file's end point,
                // each as an X then Y pair in file order.
                if (cData.arrList[0].emClass.Equals(emAnaPltMode.Guinier) == true)
                {
                    sw.WriteLine("");

                    sOut = GetOutputLabelGuinierLine(cData.arrList.Count);
                    sw.WriteLine(sOut);

                    string sFrom = "";
                    string sTo = "";
                    for (int ii = 0; ii < cData.arrList.Count; ii++)
                    {
                        // Tabs go between files but not before the first, so each row stays
                        // aligned with the label line.
                        if (ii > 0) { sFrom += "\t"; sTo += "\t"; }

                        sFrom += string.Format("{0}\t{1}", cData.arrResult[ii].LineFromPos.X, cData.arrResult[ii].LineFromPos.Y);
                        sTo += string.Format("{0}\t{1}", cData.arrResult[ii].LineToPos.X, cData.arrResult[ii].LineToPos.Y);
                    }
                    sw.WriteLine(sFrom);
                    sw.WriteLine(sTo);
                }

                bResult = true;
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Writes one file's table: the header with factor and concentration, Guinier fit values
        /// when present, column descriptions, the label line, one row per shown data point, and for
        /// Guinier the fitted line end points. cResult is read only for Guinier and N_Kratky, so
        /// other modes may pass null.
        /// </summary>
        public bool OutputIndivAnalysisData(string sPath, emStdState emState, clsAnalysisInfo cData, clsAnaGuiResult cResult)
        {
            bool bResult = false;
            this.ErrMsg = "";
            this.ErrTrace = "";
            string sDirErr = "";
            StreamWriter sw = null;

            try
            {
                string sOut = "";
                string sOutFile = "";
                string sFileClass = "";
                // Single-element arrays let the label helper shared with the collect output run
                // with a file count of 1.
                double[] dFactor = new double[1] { 0 };
                bool[] bLineEnable = new bool[1] { false };
                // A negative mode value leaves the class suffix empty instead of indexing
                // ARR_OUTPUT_FILE_CLASS.
                if ((int)cData.emClass >= 0)
                {
                    sFileClass = GetFileClass(cData.emClass);
                }
                sOutFile = clsCommonUtil.chkPathEnd(sPath);
                sOutFile += clsCommonUtil.getFileNameWithoutExtension(cData.sFileName);
                // For example, source "a.dat" with suffix "_kra" gives "a_kra" followed by
                // SAVE_FILE_EXTENSION[0], so different plot modes of one file do not overwrite
                // each other.
                sOutFile += sFileClass + SAVE_FILE_EXTENSION[0];

                // ディレクトリがない場合は作成する
                if( clsCommonUtil.chkDirExists(sPath) == false )
                {
                    // ディレクトリがない場合
                    sDirErr = "";
                    // sDirErr is cleared before the call so ErrMsg carries only this attempt's
                    // error text.
                    if ( clsCommonUtil.createDirectory( sPath, ref sDirErr ) == false )
                    {
                        this.ErrMsg = sDirErr;
                        return ( bResult );
                    }
                }

                sw = new StreamWriter(sOutFile, false, System.Text.Encoding.GetEncoding("shift_jis"));

                sw.WriteLine("# Date: {0}", clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss"));
                sw.WriteLine("# {0} Version: {1}", m_sApplication, m_sVersion);
                sw.WriteLine("# Type: Analysis Log");
                sw.WriteLine("# Plot Type: {0}", cData.emClass);
                sw.WriteLine("# X axis OutputType: {0}", cData.sOutputType);

                sOut = GetStateNameStandard(emState);
                sw.WriteLine("# Analysis status: {0}", sOut);

                // Unlike the collect output, the autorg line is written for N_Kratky as well as
                // Guinier.
                if (cData.emClass.Equals(emAnaPltMode.Guinier) || cData.emClass.Equals(emAnaPltMode.N_Kratky))
                {
                    sw.WriteLine("# Guinier analysis: {0} {1}", cResult.emAutorg, cResult.AutorgVersion);
                }
                sw.WriteLine("# File: {0}", cData.sFileName);

                dFactor[0] = cData.cShowData.dFactor;
                sw.WriteLine("# Factor: {0}", cData.cShowData.dFactor.ToString(clsCommonUtil.getFormatToString(DIGIT_CONC_FACTOR)));
                sw.WriteLine("# Conc: {0}", cData.cShowData.dConc.ToString(clsCommonUtil.getFormatToString(DIGIT_CONC_FACTOR)));
                sw.WriteLine("##");

                if (cData.emClass.Equals(emAnaPltMode.Guinier) || cData.emClass.Equals(emAnaPltMode.N_Kratky))
                {

                    bool bEnable = false;

                    // Each result item is written only when all its values are numbers; a NaN in
                    // either value of a pair drops the whole line.
                    if (double.IsNaN(cResult.cRangeXsq.Min) == false && double.IsNaN(cResult.cRangeXsq.Max) == false)
                    {
                        sw.WriteLine("# Q^2Start: {0:0.00000000}", cResult.cRangeXsq.Min);
                        sw.WriteLine("# Q^2Last: {0:0.000000000}", cResult.cRangeXsq.Max);

                        bEnable = true;
                    }
                    if (double.IsNaN(cResult.cRangeX.Min) == false && double.IsNaN(cResult.cRangeX.Max) == false)
                    {
                        sw.WriteLine("# QStart: {0:0.000000000}", cResult.cRangeX.Min);
                        sw.WriteLine("# QLast: {0:0.000000000}", cResult.cRangeX.Max);

                        bEnable = true;
                    }
                    if (double.IsNaN(cResult.cSRgLimit.Min) == false && double.IsNaN(cResult.cSRgLimit.Max) == false)
                    {
                        sw.WriteLine("# QRgLimitMin: {0:0.00}", cResult.cSRgLimit.Min);
                        sw.WriteLine("# QRgLimitMax: {0:0.00}", cResult.cSRgLimit.Max);

                        bEnable = true;
                    }
                    if (double.IsNaN(cResult.Rg) == false && double.IsNaN( cResult.DRg) == false)
                    { 
                        sw.WriteLine("# Rg: {0:0.00} ({1:0.00E+0})", cResult.Rg, cResult.DRg);

                        bEnable = true;
                    }
                    if( double.IsNaN( cResult.I0) == false && double.IsNaN( cResult.DI0) == false)
                    {
                        sw.WriteLine("# I0: {0:0.00000} ({1:0.00E+0})", cResult.I0, cResult.DI0);

                        bEnable = true;
                    }
                    if( double.IsNaN( cResult.I0PerC) == false && double.IsNaN( cResult.DI0PerC) == false)
                    {
                        sw.WriteLine("# I0/Conc: {0:0.00000} ({1:0.00E+0})", cResult.I0PerC, cResult.DI0PerC);

                        bEnable = true;
                    }
                    if( double.IsNaN( cResult.Quality) == false)
                    {
                        sw.WriteLine("# Quality: {0:0.00}", cResult.Quality);

                        bEnable = true;
                    }
                    if( double.IsNaN( cResult.Aggregated) == false)
                    { 
                        sw.WriteLine("# Aggregated: {0}", cResult.Aggregated);

                        bEnable = true;
                    }

                    // The "##" separator is written only if at least one result line was written,
                    // so no empty section appears.
                    if (bEnable == true)
                    {
                        sw.WriteLine("##");
                    }
                }
                
                // The real factor is passed, so a factor of exactly 1 replaces the "_nm" note with
                // "##", matching the table that then has no normalized columns.
                sOut = GetOutputLabelDescription(cData.emClass, dFactor[0]);
                sw.WriteLine(sOut);

                bLineEnable[0] = false;
                if (cData.emClass.Equals(emAnaPltMode.Guinier) || cData.emClass.Equals(emAnaPltMode.N_Kratky))
                {
                    bLineEnable[0] = cResult.LineEnable;
                }
                sOut = GetOutputLabel(cData.emClass, dFactor, bLineEnable, 1);

                sw.WriteLine(sOut);

                // One row per point of cShowData; cOrgData is indexed with the same position, so
                // it needs at least as many points.
                for (int ii = 0; ii < cData.cShowData.arrData.Count; ii++)
                {
                    sOut = GetOutputDataLineOneFile(ii, cData.emClass, dFactor[0], cData.cOrgData, cData.cShowData, cResult);

                    sw.WriteLine(sOut);
                }

                // Only Guinier gets the line block: a blank line, a label line, then the start
                // point and end point of the fitted line, each as X and Y.
                if (cData.emClass.Equals(emAnaPltMode.Guinier) == true)
                {
                    sw.WriteLine("");

                    sw.WriteLine("# LineX\tLineY");

                    string sLine = "";
                    sLine = string.Format("{0}\t{1}", cResult.LineFromPos.X, cResult.LineFromPos.Y);
                    sw.WriteLine(sLine);

                    sLine = string.Format("{0}\t{1}", cResult.LineToPos.X, cResult.LineToPos.Y);
                    sw.WriteLine(sLine);
                }

                bResult = true;
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
                bResult = false;
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

            return bResult;
        }

        /// <summary>
        /// Builds the multi-line column description block, each line ending in CRLF. The last line
        /// is either the "_nm" note or "##". When the note is used the block itself ends in a line
        /// break, so the caller's WriteLine leaves an empty line after it.
        /// </summary>
        private string GetOutputLabelDescription( emAnaPltMode emCls, double dFactor )
        {
            string sResult = "";

            string sDesc = "";
            string sXLabel = "";
            string sOption = "";
            string sFactor = "";
            if (emCls.Equals(emAnaPltMode.Log) || emCls.Equals(emAnaPltMode.Kratky))
            { 
                if (emCls.Equals(emAnaPltMode.Kratky) || (emCls.Equals(emAnaPltMode.Log) && _bYLog))
                {
                    sXLabel = ", X1";
                    if (emCls.Equals(emAnaPltMode.Log))
                    {
                        sDesc += "# LogI: The Common logarithm of \"I\".\r\n";
                        sDesc += "# LogI_Sig: Standard deviation value of \"LogI\".\r\n";
                    }
                    else if (emCls.Equals(emAnaPltMode.Kratky))
                    {
                        sDesc += "# I*Q2: I * X^2.\r\n";
                        sDesc += "# I*Q2_Sig: Standard deviation value of \"I*Q2\".\r\n";
                    }
                }
            }
            else if (emCls.Equals(emAnaPltMode.Guinier))
            {
                sDesc += "# X_sqd: The value of the X axis squared value.\r\n";
                sDesc += "# LnI: The natural logarithm of \"I\".\r\n";
                sDesc += "# LnI_Sig: Standard deviation value of \"LnI\".\r\n";
                sDesc += "# Line: The result of Guinier analysis.\r\n";
            }
            else if(emCls.Equals(emAnaPltMode.N_Kratky))
            {
                sDesc += "# QRg: X * Rg.\r\n";
                sDesc += "# I/I0*QRg2: I / I0 * (X*Rg)^2.\r\n";
                sDesc += "# I/I0*QRg2_Sig: Standard deviation value of \"I/I0*QRg2\".\r\n";
            }

            sFactor = "# * \"_nm\" means the Normalized values.\r\n";
            // 1.0f widens exactly to 1.0, so only an exact factor of 1 switches to "##"; 0.9999999
            // keeps the note, and so does NaN.
            if (clsCommonUtil.checkDoubleValueEnable(dFactor) == true && dFactor == 1.0f)
            {
                sFactor = "##";
            }

            // With the X1 column the first line reads "# X, X1: X-axis values.", otherwise "# X:
            // X-axis values.".
            sResult += "# X" + sXLabel + ": X-axis values.\r\n";
            sResult += "# I: Scattering intensity.\r\n";
            sResult += "# SigI: Standard deviation value of \"I\".\r\n";
            sResult += sDesc;
            sResult += sFactor;

            return ( sResult );
        }
        /// <summary>
        /// Builds the single "# "-prefixed, tab-separated label row. For each file it splits the
        /// mode's label list and, when that file's factor is exactly 1, drops the normalized half,
        /// the same columns the row builders omit. A negative mode returns an empty string.
        /// </summary>
        private string GetOutputLabel(emAnaPltMode emCls, double[] dFactor, bool[] bLine, int iFileMax)
        { 
            string sResult = "";
            int iClass = (int)emCls;

            if (iClass >= 0)
            { 
                sResult = "# ";
                for (int fix = 0; fix < iFileMax; fix++)
                {
                    var sID = "";
                    if (iFileMax > 1)
                    {
                        sID = "_" + clsCommonUtil.getDisitNumPadding((fix + 1).ToString(), "0", 2);
                    }

                    string sLbl = OUTPUT_INDIV_LABEL[iClass];
                    if (emCls.Equals(emAnaPltMode.Log) && !this._bYLog)
                    {
                        sLbl = OUTPUT_INDIV_LABEL[4];
                    }

                    string[] sLabel = sLbl.Split(',');
                    for (int jjx = 0; jjx < sLabel.Length; jjx++)
                    {
                        bool bEnable = true;
                        // Reduced Log keeps only the first 3 labels (X, I, SigI) and the other
                        // modes keep the first 6, matching rows that skip cShow values when the
                        // factor is 1.
                        if (dFactor[fix] == 1.0f)
                        {
                            if (emCls.Equals(emAnaPltMode.Log) && this._bYLog == false)
                            {
                                if (jjx >= 3)
                                {
                                    bEnable = false;
                                }
                            }
                            else
                            {
                                if (jjx >= 6)
                                {
                                    bEnable = false;
                                }
                            }
                        }

                        if (bEnable == true)
                        {
                            // A tab goes before every kept label except the very first, including
                            // the first label of each later file.
                            if (fix > 0 || jjx > 0) sResult += "\t";
                            sResult += sLabel[jjx].Trim() + sID;
                        }
                    }
                }
            }

            return ( sResult ); 
        }
        /// <summary>
        /// Builds the label line for the Guinier line block: "# LineX\tLineY" for one file, or "#
        /// LineX_01\tLineY_01\tLineX_02\tLineY_02" for two. A count of 0 returns an empty string.
        /// </summary>
        private string GetOutputLabelGuinierLine(int iFileMax)
        { 
            string sResult = "";

            string[] sLabel = { "LineX", "LineY" };

            for (int fix = 0; fix < iFileMax; fix++)
            {
                var sID = "";
                if (iFileMax > 1)
                {
                    sID = string.Format("_{0:00}", (fix + 1));
                }

                    for (int jjx = 0; jjx < sLabel.Length; jjx++)
                    {
                        if (fix == 0 && jjx == 0)
                        {
                            sResult = "# ";
                        }
                        else 
                            sResult += "\t";

                        sResult += sLabel[jjx].Trim() + sID;
                    }

            }

            return (sResult);
        }
        /// <summary>
        /// Builds one data row for a single file. The original values from cOrg always come first,
        /// and the normalized values from cShow are appended only when the factor is not exactly 1,
        /// mirroring GetOutputLabel. Plain numbers use default formatting, while log and ln cells
        /// go through getStrNumericDouble. An unhandled mode returns an empty string.
        /// </summary>
        private string GetOutputDataLineOneFile(int iIdx, emAnaPltMode emCls, double dFactor, clsAnalysisData cOrg, clsAnalysisData cShow, 
            clsAnaGuiResult cResult = null)
        { 
            string sResult = "";

            switch (emCls)
            {
                case emAnaPltMode.Log:

                    if (this._bYLog == true)
                    {
                        // X is written twice, the second time as the X1 column, so this row has
                        // the same shape as the Kratky row.
                        sResult = String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            cOrg.arrData[iIdx].dFirst, cOrg.arrData[iIdx].dI, cOrg.arrData[iIdx].dSigma,
                            cOrg.arrData[iIdx].dFirst,
                            clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE),
                            clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE));

                        if (dFactor != 1.0f)
                        {
                            sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                                cShow.arrData[iIdx].dFirst, cShow.arrData[iIdx].dI, cShow.arrData[iIdx].dSigma,
                                cShow.arrData[iIdx].dFirst,
                                clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE),
                                clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE));
                        }
                    }
                    else
                    {
                        sResult = String.Format("{0}\t{1}\t{2}",
                            cOrg.arrData[iIdx].dFirst, cOrg.arrData[iIdx].dI, cOrg.arrData[iIdx].dSigma);

                        if (dFactor != 1.0f)
                        {
                            sResult += String.Format("\t{0}\t{1}\t{2}",
                                cShow.arrData[iIdx].dFirst, cShow.arrData[iIdx].dI, cShow.arrData[iIdx].dSigma);
                        }
                    }
                    break;

                case emAnaPltMode.Kratky:

                    sResult = String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                        cOrg.arrData[iIdx].dFirst, cOrg.arrData[iIdx].dI, cOrg.arrData[iIdx].dSigma,
                        cOrg.arrData[iIdx].dFirst,
                        cOrg.arrData[iIdx].dIQ2, cOrg.arrData[iIdx].dIQ2Sigma);
                    if (dFactor != 1.0f)
                    {
                        sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            cShow.arrData[iIdx].dFirst, cShow.arrData[iIdx].dI, cShow.arrData[iIdx].dSigma,
                            cShow.arrData[iIdx].dFirst,
                            cShow.arrData[iIdx].dIQ2, cShow.arrData[iIdx].dIQ2Sigma);
                    }

                    break;

                case emAnaPltMode.Guinier:

                    // Guinier puts the squared X in the fourth column and the natural-log
                    // intensity and its deviation after it.
                    sResult = String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                        cOrg.arrData[iIdx].dFirst, cOrg.arrData[iIdx].dI, cOrg.arrData[iIdx].dSigma,
                        cOrg.arrData[iIdx].dFirstSq,
                        clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE),
                        clsCommonUtil.getStrNumericDouble(cOrg.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE));
                    if (dFactor != 1.0f)
                    {
                        sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            cShow.arrData[iIdx].dFirst, cShow.arrData[iIdx].dI, cShow.arrData[iIdx].dSigma,
                            cShow.arrData[iIdx].dFirstSq,
                            clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE),
                            clsCommonUtil.getStrNumericDouble(cShow.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE));
                    }

                    break;

                case emAnaPltMode.N_Kratky:

                    // QRg is X times Rg, and the scaled Kratky value is I*Q^2 times Rg^2 over I0.
                    // For example, X 0.02 with Rg 30 gives QRg 0.6, and I*Q^2 0.004 with I0 10
                    // gives 0.004*900/10 = 0.36. An I0 of 0 produces infinity or NaN by double
                    // division.
                    sResult = String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                        cOrg.arrData[iIdx].dFirst, cOrg.arrData[iIdx].dI, cOrg.arrData[iIdx].dSigma,
                        cOrg.arrData[iIdx].dFirst * cResult.Rg,
                        cOrg.arrData[iIdx].dIQ2 * Math.Pow(cResult.Rg, 2) / cResult.I0,
                        cOrg.arrData[iIdx].dIQ2Sigma * Math.Pow(cResult.Rg, 2) / cResult.I0);
                    if (dFactor != 1.0f)
                    {
                        sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            cShow.arrData[iIdx].dFirst, cShow.arrData[iIdx].dI, cShow.arrData[iIdx].dSigma,
                            cShow.arrData[iIdx].dFirst * cResult.Rg,
                            cShow.arrData[iIdx].dIQ2 * Math.Pow(cResult.Rg, 2) / cResult.I0,
                            cShow.arrData[iIdx].dIQ2Sigma * Math.Pow(cResult.Rg, 2) / cResult.I0);
                    }
                    break;
            }
            return ( sResult );
        }
        /// <summary>
        /// Builds one row for all files of a collection: for each file, the same columns as the
        /// single-file row, with files separated by a tab. Each file's own factor decides whether
        /// its normalized columns appear. cResults is read only for N_Kratky and must then be
        /// index-aligned with cDatas.
        /// </summary>
        private string GetOutputDataLineCollectFile(int iIdx, emAnaPltMode emCls, 
            clsAnalysisInfo[] cDatas, clsAnaGuiResult[] cResults)
        { 
            string sResult = "";

            switch (emCls)
            {
                case emAnaPltMode.Log:

                    for (int jj = 0; jj < cDatas.Length; jj++)
                    {
                        if (jj > 0) sResult += "\t";

                        if (this._bYLog == true)
                        {
                            sResult += String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                                cDatas[jj].cOrgData.arrData[iIdx].dFirst, cDatas[jj].cOrgData.arrData[iIdx].dI, cDatas[jj].cOrgData.arrData[iIdx].dSigma,
                                cDatas[jj].cOrgData.arrData[iIdx].dFirst,
                                clsCommonUtil.getStrNumericDouble(cDatas[jj].cOrgData.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE),
                                clsCommonUtil.getStrNumericDouble(cDatas[jj].cOrgData.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE));

                            if (cDatas[jj].cShowData.dFactor != 1.0f)
                            {
                                sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                                    cDatas[jj].cShowData.arrData[iIdx].dFirst, cDatas[jj].cShowData.arrData[iIdx].dI, cDatas[jj].cShowData.arrData[iIdx].dSigma,
                                    cDatas[jj].cShowData.arrData[iIdx].dFirst,
                                    clsCommonUtil.getStrNumericDouble(cDatas[jj].cShowData.arrData[iIdx].dLogI, OUTPUT_LOGLN_NEGATIVE),
                                    clsCommonUtil.getStrNumericDouble(cDatas[jj].cShowData.arrData[iIdx].dLogSigma, OUTPUT_LOGLN_NEGATIVE));
                            }
                        }
                        else
                        {
                            sResult += String.Format("{0}\t{1}\t{2}",
                                cDatas[jj].cOrgData.arrData[iIdx].dFirst, cDatas[jj].cOrgData.arrData[iIdx].dI, cDatas[jj].cOrgData.arrData[iIdx].dSigma);
                            if (cDatas[jj].cShowData.dFactor != 1.0f)
                            {
                                sResult += String.Format("\t{0}\t{1}\t{2}",
                                    cDatas[jj].cShowData.arrData[iIdx].dFirst, cDatas[jj].cShowData.arrData[iIdx].dI, cDatas[jj].cShowData.arrData[iIdx].dSigma);
                            }
                        }
                    }
                    break;

                case emAnaPltMode.Kratky:

                    for (int jj = 0; jj < cDatas.Length; jj++)
                    {
                        if (jj > 0) sResult += "\t";

                        sResult += String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            cDatas[jj].cOrgData.arrData[iIdx].dFirst, cDatas[jj].cOrgData.arrData[iIdx].dI, cDatas[jj].cOrgData.arrData[iIdx].dSigma,
                            cDatas[jj].cOrgData.arrData[iIdx].dFirst,
                            cDatas[jj].cOrgData.arrData[iIdx].dIQ2, cDatas[jj].cOrgData.arrData[iIdx].dIQ2Sigma);
                        if (cDatas[jj].cShowData.dFactor != 1.0f)
                        {
                            sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                                cDatas[jj].cShowData.arrData[iIdx].dFirst, cDatas[jj].cShowData.arrData[iIdx].dI, cDatas[jj].cShowData.arrData[iIdx].dSigma,
                                cDatas[jj].cShowData.arrData[iIdx].dFirst,
                                cDatas[jj].cShowData.arrData[iIdx].dIQ2, cDatas[jj].cShowData.arrData[iIdx].dIQ2Sigma);
                        }
                    }

                    break;

                case emAnaPltMode.Guinier:

                    for (int jj = 0; jj < cDatas.Length; jj++)
                    {
                        if (jj > 0) sResult += "\t";

                        sResult += String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            cDatas[jj].cOrgData.arrData[iIdx].dFirst, cDatas[jj].cOrgData.arrData[iIdx].dI, cDatas[jj].cOrgData.arrData[iIdx].dSigma,
                            cDatas[jj].cOrgData.arrData[iIdx].dFirstSq,
                            clsCommonUtil.getStrNumericDouble(cDatas[jj].cOrgData.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE),
                            clsCommonUtil.getStrNumericDouble(cDatas[jj].cOrgData.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE));
                        if (cDatas[jj].cShowData.dFactor != 1.0f)
                        {
                            sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                                cDatas[jj].cShowData.arrData[iIdx].dFirst, cDatas[jj].cShowData.arrData[iIdx].dI, cDatas[jj].cShowData.arrData[iIdx].dSigma,
                                cDatas[jj].cShowData.arrData[iIdx].dFirstSq,
                                clsCommonUtil.getStrNumericDouble(cDatas[jj].cShowData.arrData[iIdx].dLnI, OUTPUT_LOGLN_NEGATIVE),
                                clsCommonUtil.getStrNumericDouble(cDatas[jj].cShowData.arrData[iIdx].dLnSigma, OUTPUT_LOGLN_NEGATIVE));
                        }
                    }
                    break;

                case emAnaPltMode.N_Kratky:

                    for (int jj = 0; jj < cDatas.Length; jj++)
                    {
                        if (jj > 0) sResult += "\t";

                        sResult += String.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            cDatas[jj].cOrgData.arrData[iIdx].dFirst, cDatas[jj].cOrgData.arrData[iIdx].dI, cDatas[jj].cOrgData.arrData[iIdx].dSigma,
                            cDatas[jj].cOrgData.arrData[iIdx].dFirst * cResults[jj].Rg,
                            cDatas[jj].cOrgData.arrData[iIdx].dIQ2 * Math.Pow(cResults[jj].Rg, 2) / cResults[jj].I0,
                            cDatas[jj].cOrgData.arrData[iIdx].dIQ2Sigma * Math.Pow(cResults[jj].Rg, 2) / cResults[jj].I0);
                        if (cDatas[jj].cShowData.dFactor != 1.0f)
                        {
                            sResult += String.Format("\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                                cDatas[jj].cShowData.arrData[iIdx].dFirst, cDatas[jj].cShowData.arrData[iIdx].dI, cDatas[jj].cShowData.arrData[iIdx].dSigma,
                                cDatas[jj].cShowData.arrData[iIdx].dFirst * cResults[jj].Rg,
                                cDatas[jj].cShowData.arrData[iIdx].dIQ2 * Math.Pow(cResults[jj].Rg, 2) / cResults[jj].I0,
                                cDatas[jj].cShowData.arrData[iIdx].dIQ2Sigma * Math.Pow(cResults[jj].Rg, 2) / cResults[jj].I0);
                        }
                    }
                    break;
            }
            return (sResult);
        }
        #endregion

        #region Control画像保存
        /// <summary>
        /// Control画像保存
        /// </summary>
        /// <param name="c">Controlオブジェクト</param>
        /// <param name="bmpInfo">詳細つきBITMAPデータ</param>
        /// <param name="iSpace">付加位置</param>
        /// <param name="file">出力先</param>
        public void SaveControlImage(Control c, Bitmap bmpInfo, int iSpace, string file)
        {
            // The control's current client-independent size sets both the capture rectangle and
            // the base canvas.
            int w = c.Size.Width;
            int h = c.Size.Height;
            int nw = 0;
            int nh = 0;

            ImageFormat imgFmt = ImageFormat.Jpeg;

            // The format follows the extension; anything that does not match one of the three
            // strings exactly stays JPEG while keeping the given file name.
            string sExt = clsCommonUtil.getFileExtension(file);
            switch (sExt)
            {
                case ".jpg": imgFmt = ImageFormat.Jpeg; break;
                case ".png": imgFmt = ImageFormat.Png; break;
                case ".bmp": imgFmt = ImageFormat.Bmp; break;
            }

            Bitmap bmp = new Bitmap(w, h);
            // DrawToBitmap renders the control into a bitmap of its own size, so the captured
            // image keeps the on-screen dimensions.
            c.DrawToBitmap(bmp, new Rectangle(0, 0, w, h));
            nw = bmp.Width;
            nh = bmp.Height;

            // With an info image, the canvas widens to the wider of the two and grows by the info
            // height plus 15 pixels. For example, control 800x600 and info 1000x120 give a
            // 1000x735 canvas.
            if (bmpInfo != null)
            {
                if (nw < bmpInfo.Width)
                {
                    nw = bmpInfo.Width;
                }
                nh += bmpInfo.Height + 15;
            }

            //生成画像Bitmapオブジェクト
            Bitmap newBmp = new Bitmap(nw, nh);
            // Vertical offset of the control image on the canvas; it stays 0 unless the info image
            // is placed above.
            int th = 0;

            //Bitmapオブジェクトに描かれたGraphicsオブジェクト
            using (Graphics gfx = Graphics.FromImage(newBmp))
            {
                //Graphicsの描画補間方法を設定
                gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

                //画像を白くする。デフォルトは透明
                gfx.FillRectangle(Brushes.White, 0, 0, nw, nh);

                if (bmpInfo != null)
                {
                    //情報画像を追加
                    if (iSpace == 0)
                    {
                        gfx.DrawImage(bmpInfo, 0, th, bmpInfo.Width, bmpInfo.Height);
                        th = bmpInfo.Height + 10;
                    }
                    else if (iSpace == 1)
                    {
                        gfx.DrawImage(bmpInfo, 0, bmp.Height + 15, bmpInfo.Width, bmpInfo.Height);
                        th = 0;
                    }
                }

                //Bitmapを描画
                gfx.DrawImage(bmp, 0, th, w, h);
            }

            // Saved in the chosen format; any exception from here on reaches the caller, since
            // this method has no try block.
            newBmp.Save(file, imgFmt);

            bmp.Dispose();
            newBmp.Dispose();

            bmp = null;
            newBmp = null;

            // The info bitmap is disposed here, so the caller hands over ownership and must not
            // use it after the call.
            if (bmpInfo != null)
            {
                bmpInfo.Dispose();
                bmpInfo = null;
            }
        }
        #endregion

        #region 内部関数
        /// <summary>
        /// ファイル解析処理番号を文字列に変換する
        /// </summary>
        /// <param name="emClass"></param>
        /// <returns></returns>
        public string GetFileClass( emAnaPltMode emClass )
        {
            string sResult = "";

            // A negative mode gives an empty suffix; a value past the end of ARR_OUTPUT_FILE_CLASS
            // throws IndexOutOfRangeException.
            int iClass = (int)emClass;
            if (iClass >= 0)
            {
                sResult = ARR_OUTPUT_FILE_CLASS[iClass];
            }

            return (sResult);
        }

        /// <summary>
        /// Turns the standardisation state into the text of the "Analysis status" header line, e.g.
        /// CNorm becomes "Concentration"; any value not listed gives "None".
        /// </summary>
        private string GetStateNameStandard(emStdState emState)
        {
            string sResult = "None";
            switch (emState)
            {
                case emStdState.Scale: sResult = "Scale"; break;
                case emStdState.CNorm: sResult = "Concentration"; break;
                case emStdState.Factor: sResult = "Factor"; break;
            }

            return (sResult);
        }
        #endregion
    }
}
