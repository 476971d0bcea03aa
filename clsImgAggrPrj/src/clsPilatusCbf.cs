/*
 * Reads, decodes, sums and re-encodes detector images stored as CBF files with byte-offset
 * compressed pixel data. SetImageFile reads the file once and feeds every decoded text line to
 * HeaderData. SetImgData then checks the header dimensions, cuts the binary block out between two
 * byte markers and decodes it into m_arrData, the per-row pixel array from clsImgData. SumImgData
 * adds another image pixel by pixel. SetImageDataBinary runs the reverse path: it compresses
 * m_arrData, records the compressed size in HeaderData, then joins header text, marker, data,
 * padding and trailer. Most methods clear ErrMsg and ErrTrace on entry and report failure through
 * a false return plus those fields rather than by throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;


namespace clsImgAggrPrj
{
    /// <summary>
    /// Pixel values are held as doubles in m_arrData, row index first, so a pixel is
    /// m_arrData[y][x] with Height rows of Width values.
    /// </summary>
    public class clsPilatusCbf : clsImgData
    {
        /// <summary>
        /// Header fields parsed from the file or set by the constructor; SumImgData replaces it
        /// with a clone of the first added image's header, and SetImageDataBinary updates its
        /// binary size before writing.
        /// </summary>
        public clsPilatusCbfHeader HeaderData { get; private set; } = new clsPilatusCbfHeader();

        public clsPilatusCbf()
        {
        }

        /// <summary>
        /// Builds an image from pixel rows arrData[row][column], copying each row into a new array
        /// so later changes to the caller's rows do not reach this object. Empty optional strings
        /// leave the matching header fields at their defaults.
        /// </summary>
        public clsPilatusCbf(long lWidth, long lHeight, int iByteOrder, double[][] arrData,
            string sDetector = "",  string sDate = "", string sOtherInfo = "")
        {
            // The padding value set here is the number of zero bytes SetImageDataBinary later
            // appends after the compressed data.
            this.HeaderData.SetParam(lWidth, lHeight, iByteOrder, 4095L);
            if(sDetector.Length > 0)
            {
                HeaderData.SetDetector(sDetector);
            }
            if (sDate.Length > 0)
            {
                HeaderData.SetDateTime(sDate);
            }
            if (sOtherInfo.Length > 0)
            {
                HeaderData.SetOtherInfo(sOtherInfo);
            }
            // Width and Height come from the arguments, not from the shape of arrData, so callers
            // must pass sizes that match the rows they supply.
            this.Width = (int)HeaderData.Width;
            this.Height = (int)HeaderData.Height;
            this.DataByte = 4;
            this.Offset = 4096L;
            this.m_arrData = new double[arrData.Length][];
            for (int i = 0; i < arrData.Length; i++)
            {
                m_arrData[i] = new double[arrData[i].Length];
                Array.Copy(arrData[i], m_arrData[i], arrData[i].Length);
            }
        }

        /// <summary>
        /// Decodes the bytes as UTF-8, splits on line feeds and hands each trimmed line to
        /// HeaderData.GetHeaderItem; trimming drops the carriage return of CRLF lines. SetImageFile
        /// passes the whole file here, so binary bytes are decoded too, and only lines that begin
        /// with a known prefix change HeaderData.
        /// </summary>
        private bool SetHeaderData(byte[] byData)
        {
            bool retBool = false;
            string sTextData = Encoding.GetEncoding("UTF-8").GetString(byData);
            string[] arrData = sTextData.Split('\n');
            if (arrData != null)
            {
                for(int i = 0; i < arrData.Length; i++)
                {
                    HeaderData.GetHeaderItem(arrData[i].Trim());
                }
                retBool = true;
            }
            return retBool;
        }

        public bool SetHeaderData(string sFile, ref string retErr)
        {
            retErr = "";
            return false;
        }

        /// <summary>
        /// Maps the header's element-type text to emDataType by substring tests in the order
        /// written; the first Contains that succeeds decides, and None is returned when none
        /// matches.
        /// </summary>
        private emDataType GetBinaryElementType(string sText)
        {
            emDataType retType = emDataType.None;
            if (sText.Contains("signed 16-bit integer") == true)
            {
                retType = emDataType.Short;
            }
            else if (sText.Contains("signed 32-bit integer") == true)
            {
                retType = emDataType.Int;
            }
            else if (sText.Contains("unsigned 32-bit integer") == true)
            {
                retType = emDataType.UnsignedInt;
            }
            else if (sText.Contains("unsigned 16-bit integer") == true)
            {
                retType = emDataType.UnsignedShort;
            }
            return retType;
        }

        /// <summary>
        /// Decodes the compressed pixel block of a whole file image byArr into a freshly zeroed
        /// Width x Height array, using dimensions and element type already loaded into HeaderData,
        /// so header parsing must run first. emType is passed to the decoder and stored as ShowType
        /// on success. Returns false with ErrMsg listing missing header items, a size mismatch, or
        /// the exception text.
        /// </summary>
        public bool SetImgData(byte[] byArr, emDataType emType)
        {
            bool retBool = false;
            // Size records the full file length, not just the pixel block.
            this.Size = (ulong)byArr.LongLength;
            this.ErrMsg = "";
            this.ErrTrace = "";
            try
            {
                // Width and Height default to 0 and BinaryElementType to an empty string, so these
                // checks catch headers that lacked the matching lines.
                if(HeaderData.Width <= 0L || HeaderData.Height <= 0L
                    || HeaderData.BinaryElementType.Length == 0)
                {
                    this.ErrMsg = "It was not possible to get the set value from image data.\r\n\r\n";
                    if (HeaderData.Width <= 0L)
                    {
                        this.ErrMsg += "- ImageWidth\r\n";
                    }
                    if (HeaderData.Height <= 0L)
                    {
                        this.ErrMsg += "- ImageLength\r\n";
                    }
                    if (HeaderData.BinaryElementType.Length == 0)
                    {
                        this.ErrMsg += "- BinaryElementType\r\n";
                    }
                    return retBool;
                }
                // 各画素は圧縮データ中で少なくとも1バイトを占める
                if (HeaderData.Width > int.MaxValue || HeaderData.Height > int.MaxValue
                    || HeaderData.Width > byArr.LongLength / HeaderData.Height)
                {
                    // Dividing the byte count by Height instead of multiplying Width by Height
                    // keeps the check free of overflow; for example 10 bytes with Height 3 allow a
                    // Width of at most 3, so a header Width of 4 is rejected.
                    this.ErrMsg = "The image size in the header does not match the image data.\r\n";
                    return retBool;
                }
                this.Width = (int)HeaderData.Width;
                this.Height = (int)HeaderData.Height;
                this.DataType = GetBinaryElementType(HeaderData.BinaryElementType);
                this.DataByte = 4;
                // Rows are allocated before decoding because ConvBinToData adds into retData[i][j]
                // rather than replacing elements, so each row must start at zero.
                this.m_arrData = new double[this.Height][];
                int i = 0;
                for (i = 0; i < this.Height; i++)
                {
                    this.m_arrData[i] = new double[this.Width];
                }
                byte[] byTextData = null;
                // GetImageBinary returns only the bytes after the start marker, so the decoder
                // begins at the first compressed pixel.
                if(GetImageBinary(byArr,ref byTextData) == false)
                {
                    return retBool;
                }
                if (this.ConvBinToData(byTextData, this.Width, this.Height, emType, ref this.m_arrData))
                {
                    ShowType = emType;
                    // 画像の最小値・最大値
                    i = 0;
                    // DataMax is the largest of the per-row maxima; DataMin is the smallest
                    // strictly positive pixel, with rows that hold no positive value contributing
                    // 0, which the final filter then skips.
                    double[] arrMax = new double[Height];
                    try
                    {
                        arrMax = new double[this.Height];
                        for (i = 0; i < Height; i++)
                        {
                            arrMax[i] = m_arrData[i].Cast<double>().Max();
                        }
                        this.DataMax = arrMax.Cast<double>().Max();
                        arrMax = new double[Height];
                        for (i = 0; i < Height; i++)
                        {
                            double dVal = 0d;
                            if (m_arrData[i].Cast<double>().Where(n => n > 0).Count() > 0)
                            {
                                dVal = m_arrData[i].Cast<double>().Where(n => n > 0).Min();
                            }
                            arrMax[i] = dVal;
                        }
                        // If no pixel in the image is positive, Min runs over an empty sequence
                        // and throws InvalidOperationException; the empty catch then leaves
                        // DataMin at its previous value while the method still returns true.
                        this.DataMin = arrMax.Cast<double>().Where(n => n > 0).Min();
                    }
                    catch (Exception)
                    {

                    }
                    retBool = true;
                }
            }
            catch (Exception ex)
            {
                this.ErrMsg = ex.Message;
                this.ErrTrace = ex.StackTrace;
            }
            return retBool;
        }

        /// <summary>
        /// Serialises the current pixels as a complete CBF byte image. The compressed data is
        /// produced first because its length goes into the header's X-Binary-Size line. Layout is
        /// header text, the four-byte start marker, compressed pixels, BinarySizePadding zero
        /// bytes, CRLF, the section end text and a closing semicolon block. Returns an empty array
        /// when compression fails or any step throws.
        /// </summary>
        public byte[] SetImageDataBinary()
        {
            List<byte> retData = new List<byte>();
            try
            {
                byte[] arrByte = null;
                if (this.ConvDataToBin(this.m_arrData, this.Width, this.Height, ref arrByte))
                {
                    long lTextSize = arrByte.LongLength;
                    // Must come before SetHeaderItem, which reads BinarySize when building the
                    // text.
                    HeaderData.SetBinarySize(lTextSize);
                    string sHeaderData = HeaderData.SetHeaderItem();
                    Encoding enc = Encoding.UTF8;
                    byte[] byDataText = enc.GetBytes(sHeaderData);
                    retData.AddRange(byDataText);
                    // These are the same four marker bytes that GetImageText and GetImageBinary
                    // search for when reading, so a file written here can be read back by this
                    // class.
                    retData.AddRange(new byte[] { 0x0c, 0x1a, 0x04, 0xd5 });
                    retData.AddRange(arrByte);
                    // The padding length comes from the header: the constructor sets 4095, while
                    // an image loaded from a file keeps the value parsed from it.
                    byte[] arrPadding = new byte[HeaderData.BinarySizePadding];
                    retData.AddRange(arrPadding);
                    retData.AddRange(new byte[] { 0x0d, 0x0a });
                    byDataText = enc.GetBytes("--CIF-BINARY-FORMAT-SECTION----");
                    retData.AddRange(byDataText);
                    retData.AddRange(new byte[] { 0x0d, 0x0a, 0x3b, 0x0d, 0x0a, 0x0d, 0x0a });
                }
            }
            catch(Exception)
            {
                retData.Clear();
            }
            return retData.ToArray();
        }

        /// <summary>
        /// BitConverter uses the machine's byte order; on a little-endian machine the bytes 0xE8,
        /// 0x03 give 1000.
        /// </summary>
        private long Conv2Byte(byte byVal1, byte byVal2)
        {
            return BitConverter.ToInt16(new byte[] { byVal1, byVal2 }, 0);
        }

        /// <summary>
        /// Reads the first four bytes as a signed 32-bit value in machine byte order.
        /// </summary>
        private long Conv4Byte(byte[] byArr, emDataType emType)
        {
            return BitConverter.ToInt32(byArr, 0);
        }

        /// <summary>
        /// Casting the unsigned 64-bit reading to long keeps the bit pattern, so the result equals
        /// the signed 64-bit reading of the same bytes.
        /// </summary>
        private long Conv8Byte(byte[] byArr, emDataType emType)
        {
            return (long)BitConverter.ToUInt64(byArr, 0);
        }

        /// <summary>
        /// Returns in retTextArr every byte from the file start through the end of the first
        /// occurrence of the four-byte marker, which is the header text SetHeaderInfo parses.
        /// iArrCnt counts matched marker bytes and a mismatch resets it to 0. With the marker at
        /// indices 10 to 13, the match completes at 13, the loop stops at 14 and 14 bytes are
        /// copied.
        /// </summary>
        private bool GetImageText(byte[] byDataArr, ref byte[] retTextArr)
        {
            bool retBool = false;
            byte[] arrBinaryText = new byte[] { 0x0c, 0x1a, 0x04, 0xd5 };
            int iArrCnt = 0;
            bool bMatch = false;
            int iEndArr = -1;
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                for(int i = 0; i < byDataArr.LongLength; i++)
                {
                    if (bMatch == true)
                    {
                        iEndArr = i;
                        break;
                    }
                    if (byDataArr[i] == arrBinaryText[iArrCnt])
                    {
                        iArrCnt++;
                        if (iArrCnt == arrBinaryText.LongLength)
                        {
                            // iArrCnt is reused to hold the index after the marker; the next pass
                            // breaks before reading it, so it is never taken as a match count
                            // again.
                            iArrCnt = i + 1;
                            bMatch = true;
                        }
                    }
                    else
                    {
                        if (iArrCnt > 0)
                        {
                            iArrCnt = 0;
                        }
                    }
                }
                // iEndArr stays -1 when the marker was not found, and the method then returns
                // false without assigning retTextArr.
                if (iEndArr > 0)
                {
                    retTextArr = new byte[iEndArr];
                    int newCnt = 0;
                    for (int i = 0; i < iEndArr; i++)
                    {
                        retTextArr[newCnt] = byDataArr[i];
                        newCnt++;
                    }
                    retBool = true;
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// Cuts out the compressed pixel block: it starts right after the four-byte start marker
        /// and runs through index iEndArr, taken from the end-marker sequence arrEndBinary that
        /// follows the start. With the start marker at 100 and the end marker at 200, the copy
        /// covers indices 104 through 200, 97 bytes. Bytes past the last pixel, such as padding,
        /// are harmless because ConvBinToData stops after Width x Height pixels.
        /// </summary>
        private bool GetImageBinary(byte[] byDataArr, ref byte[] retByArr)
        {
            bool retBool = false;
            byte[] arrBinaryText = new byte[] { 0x0c, 0x1a, 0x04, 0xd5 };
            byte[] arrEndBinary = new byte[] { 0x2D, 0x2D, 0x43, 0x49, 0x46, 0x2D, 0x42, 0x49, 0x4E, 0x41, 0x52, 0x59, 0x2D, 0x46, 0x4F, 0x52,
                                                0x4D, 0x41, 0x54, 0x2D, 0x53, 0x45, 0x43, 0x54, 0x49, 0x4F, 0x4E, 0x2D, 0x2D, 0x2D, 0x2D };
            int iStartArr = ArrayEx.IndexOf(byDataArr, arrBinaryText) + arrBinaryText.Length;
            int iEndArr = ArrayEx.IndexOf(byDataArr, arrEndBinary);
            retBool = true;
            while (retBool == true)
            {
                // A result of -1 means no end marker: everything up to the last byte is taken and
                // the loop ends.
                if (iEndArr == -1)
                {
                    iEndArr = byDataArr.Length - 1;
                    retBool = false;
                }
                else if (iEndArr < iStartArr)
                {
                    // An end marker lying before the data start is skipped by searching the bytes
                    // after it; the index found in that tail is converted back to a position in
                    // byDataArr, one byte before the next occurrence, and the loop checks it
                    // again.
                    byte[] arrTmp = new byte[byDataArr.Length - (iEndArr + arrEndBinary.Length)];
                    Array.Copy(byDataArr, iEndArr + arrEndBinary.Length, arrTmp, 0, byDataArr.Length - (iEndArr + arrEndBinary.Length));
                    iEndArr = iEndArr + arrEndBinary.Length + ArrayEx.IndexOf(arrTmp, arrEndBinary) - 1;
                }
                else
                {
                    retBool = false;
                }
            }
            retByArr = new byte[iEndArr - iStartArr + 1];
            Array.Copy(byDataArr, iStartArr, retByArr, 0, iEndArr - iStartArr + 1);
            return true;
        }

        /// <summary>
        /// Reads only the header of a file: it takes the bytes up to the start marker via
        /// GetImageText, parses them into HeaderData and copies the dimensions to Width and Height
        /// without decoding pixels. A file without the marker returns false with HeaderData
        /// unchanged.
        /// </summary>
        public bool SetHeaderInfo(string sFile)
        {
            bool retBool = true;
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                byte[] byDataArr = readAllByte(sFile);
                byte[] byTextData = null;
                if(GetImageText(byDataArr,ref byTextData) == false)
                {
                    return false;
                }
                if (SetHeaderData(byTextData) == false)
                {
                    retBool = false;
                }

                // Width and Height become 0 here when the header had no dimension lines, since
                // those are the header defaults.
                this.Width = (int)HeaderData.Width;
                this.Height = (int)HeaderData.Height;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// Loads a whole CBF file: header parsing and pixel decoding both work on the same full
        /// byte array, and on success the path is appended to m_arrFileName. At the end ErrMsg is
        /// overwritten with the accumulated text, so it is empty after success and holds
        /// SetImgData's message or the exception text after failure.
        /// </summary>
        public bool SetImageFile(string sFile, emDataType emType = emDataType.None)
        {
            bool retBool = true;
            string strErr = "";
            ErrMsg = "";
            ErrTrace = "";
            Stopwatch sw = new Stopwatch();
            sw.Start();
            byte[] byDataArr;
            try
            {
                string strMsg = "";
                byDataArr = readAllByte(sFile);
                if (SetHeaderData(byDataArr) == false)
                {
                    strErr = strMsg + "\r\n";
                    retBool = false;
                }
                // SetImgData runs even when header parsing returned false; its own header checks
                // then report what is missing.
                if (this.SetImgData(byDataArr, emType))
                {
                    this.m_arrFileName.Add(sFile);
                }
                else
                {
                    retBool = false;
                    strErr = strErr + strMsg + ErrMsg + "\r\n";
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                strErr = ex.Message;
                retBool = false;
            }
            sw.Stop();
            stThreadInfo t = clsThreadInfoUtil.GetThreadInfo();
            string.Format("------ [{0}] SetImageFile(CBF): {1}ms", t.ThreadId, sw.ElapsedMilliseconds);

            ErrMsg = strErr;
            return retBool;
        }

        /// <summary>
        /// Adds the other image's pixel at (x, y) to this image's pixel in place, through the
        /// accessors inherited from clsImgData.
        /// </summary>
        private void SetSumDotData(int x, int y, clsPilatusCbf cImgData)
        {
            double orgData = getImgData(x, y);
            double addData = cImgData.getImgData(x, y);
            double sumData = orgData + addData;
            this.setImgData(x, y, sumData);
        }

        /// <summary>
        /// Accumulates another image into this one. The first call on an empty image copies size,
        /// file list, format fields and a cloned header from cImgData and then adds its pixels onto
        /// the new array; later calls only add pixels and append cImgData's first file name. Both
        /// images must share dimensions, because the loop runs over this image's Width and Height
        /// and reads cImgData at the same coordinates.
        /// </summary>
        public bool SumImgData(clsPilatusCbf cImgData)
        {
            bool retBool = false;
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                if (isNullDataArr())
                {
                    this.createDataArr(cImgData.Width, cImgData.Height);
                    this.Height = cImgData.Height;
                    this.Width = cImgData.Width;
                    this.Size = cImgData.Size;
                    // The file list is copied into a new List, so later Add calls on this image do
                    // not change cImgData's list.
                    this.m_arrFileName = new List<string>(cImgData.m_arrFileName.ToArray());
                    this.DataByte = cImgData.DataByte;
                    this.Offset = cImgData.Offset;
                    this.DataType = cImgData.DataType;
                    // Cloning keeps this image's header independent, so later SetBinarySize calls
                    // on it do not alter cImgData's header.
                    this.HeaderData = cImgData.HeaderData.Clone();
                }
                else
                {
                    this.m_arrFileName.Add(cImgData.m_arrFileName[0]);
                }
                for (int i = 0; i < this.Width; i++)
                {
                    for (int j = 0; j < this.Height; j++)
                    {
                        this.SetSumDotData(i, j, cImgData);
                    }
                }
                // Extremes are combined by adding the other image's DataMax and DataMin instead of
                // rescanning the summed pixels.
                this.DataMax += cImgData.DataMax;
                this.DataMin += cImgData.DataMin;
                retBool = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            return retBool;
        }

        /// <summary>
        /// Decodes byte-offset compressed data: each pixel is stored as the difference from the
        /// previous pixel, and lSum is the running value carried across row ends. A signed byte
        /// from -127 to 127 is a difference by itself; 0x80 announces a 16-bit difference, the
        /// 16-bit value -32768 announces a 32-bit one, and the 32-bit minimum announces a 64-bit
        /// one. On a little-endian machine the bytes 05 FE 80 E8 03 decode to 5, 3, 1003.
        /// </summary>
        private bool ConvBinToData(byte[] byArr, long lWidth, long lHeight, emDataType emType, ref double[][] retData)
        {
            bool retBool = false;
            long i, j;
            int iTempCnt = 0;
            long lVal = 0L;
            long lSum = 0L;
            double dblVal = 0d;
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                for (i = 0; i < lHeight; i++)
                {
                    for (j = 0; j < lWidth; j++)
                    {
                        dblVal = 0d;
                        if (iTempCnt > byArr.Length)
                        {
                            break;
                        }
                        lVal = (sbyte)byArr[iTempCnt];
                        if (lVal > sbyte.MinValue)
                        {
                            lSum = lSum + lVal;
                            dblVal += (double)lSum;
                            iTempCnt++;
                        }
                        else if(lVal == sbyte.MinValue)
                        {
                            iTempCnt++;
                            byte[] arrVal = new byte[] { byArr[iTempCnt], byArr[iTempCnt + 1] };
                            lVal = Conv2Byte(byArr[iTempCnt], byArr[iTempCnt + 1]);
                            if (lVal > Int16.MinValue)
                            {
                                lSum = lSum + lVal;
                                dblVal += (double)lSum;
                                iTempCnt += 2;
                            }
                            else if(lVal == Int16.MinValue)
                            {
                                iTempCnt += 2;
                                arrVal = new byte[] { byArr[iTempCnt], byArr[iTempCnt+1], byArr[iTempCnt+2], byArr[iTempCnt+3] };
                                lVal = Conv4Byte(arrVal, emType);
                                if(Math.Abs(lVal) < Int32.MaxValue)
                                {
                                    lSum = lSum + lVal;
                                    dblVal += (double)lSum;
                                    iTempCnt += 4;
                                }
                                else if(lVal > Int32.MinValue)
                                {
                                    lSum = lSum + lVal;
                                    dblVal += (double)lSum;
                                    iTempCnt += 4;
                                }
                                else if(lVal == Int32.MinValue)
                                {
                                    iTempCnt += 4;
                                    arrVal = new byte[] { byArr[iTempCnt], byArr[iTempCnt + 1], byArr[iTempCnt + 2], byArr[iTempCnt + 3],
                                                            byArr[iTempCnt + 4], byArr[iTempCnt + 5], byArr[iTempCnt + 6], byArr[iTempCnt + 7]};
                                    lVal = Conv8Byte(arrVal, emType);
                                    lSum = lSum + lVal;
                                    dblVal += (double)lSum;
                                    iTempCnt += 8;
                                }
                            }

                        }
                        retData[i][j] += dblVal;
                    }
                }
                retBool = true;
            }
            catch (Exception ex)
            {
                // Any exception, such as reading past the end of byArr when the data is shorter
                // than the header implies, replaces retData with zeroed rows, so the caller never
                // receives a partly decoded image.
                retData = new double[lHeight][];
                for (i = 0; i < lHeight; i++)
                {
                    retData[i] = new double[lWidth];
                }
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                retBool = false;
            }
            return retBool;
        }

        /// <summary>
        /// Encodes pixels with the inverse of ConvBinToData: each value is rounded to a whole
        /// number, halves away from zero, and stored as its difference from the previous pixel,
        /// carried across rows. Differences from -127 to 127 take one byte; otherwise 0x80 is
        /// written and two bytes follow if the difference lies from -32767 to 32767, else the bytes
        /// 00 80 and four bytes follow. On a little-endian machine, 5 then 1005 give 05, 80, E8 03.
        /// </summary>
        private bool ConvDataToBin(double[][] arrData, long lWidth, long lHeight, ref byte[] retArr)
        {
            bool retBool = false;
            ErrMsg = "";
            ErrTrace = "";
            List<byte> byArr = new List<byte>();
            long lBeforeVal = 0L, lDiffVal = 0L;
            int iCnt = 0;
            retArr = null;
            int j = 0, i = 0;
            try
            {
                for (j = 0; j < lHeight; j++)
                {
                    for (i = 0; i < lWidth; i++)
                    {
                        // iCnt is 0 only for the first pixel, so the previous value starts at 0
                        // once and is not reset per row, matching the decoder's running sum.
                        if (iCnt == 0)
                        {
                            lBeforeVal = 0L;
                        }
                        long lData = (long)Math.Round(arrData[j][i], 0, MidpointRounding.AwayFromZero);
                        lDiffVal = lData - lBeforeVal;
                        lBeforeVal = lData;
                        iCnt++;
                        byte[] arrVal = null;
                        if (lDiffVal > sbyte.MinValue && lDiffVal <= sbyte.MaxValue)
                        {
                            arrVal = new byte[1];
                            arrVal[0] = (byte)lDiffVal;
                        }
                        else
                        {
                            // 0x80 is -128 as a signed byte, which the decoder reads as the
                            // escape; leaving -128 out of the one-byte range keeps that value free
                            // for this purpose.
                            byArr.AddRange(new byte[] { 0x80 });
                            byte[] arrValue = BitConverter.GetBytes(lDiffVal);
                            if (lDiffVal > Int16.MinValue && lDiffVal <= Int16.MaxValue)
                            {
                                arrVal = new byte[2];
                                for (int k = 0; k < arrVal.GetLength(0); k++)
                                {
                                    arrVal[k] = arrValue[k];
                                }
                            }
                            else
                            {
                                // Read as a 16-bit value in little-endian order, 00 80 is -32768,
                                // the decoder's escape to a four-byte difference.
                                byArr.AddRange(new byte[] { 0x00, 0x80});
                                byte[] arrValue2 = BitConverter.GetBytes(lDiffVal);
                                // A difference outside the 32-bit range leaves arrVal null, so
                                // AddRange throws and the catch returns false with ErrMsg set.
                                if (lDiffVal > Int32.MinValue && lDiffVal <= Int32.MaxValue)
                                {
                                    arrVal = new byte[4];
                                    for (int k = 0; k < arrVal.GetLength(0); k++)
                                    {
                                        arrVal[k] = arrValue2[k];
                                    }
                                }
                            }
                        }
                        byArr.AddRange(arrVal);
                    }
                }
                retArr = byArr.ToArray();
                retBool = true;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                retArr = null;
                retBool = false;
            }
            return retBool;
        }

    }
}
