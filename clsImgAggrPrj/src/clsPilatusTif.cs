/*
 * Reads and writes TIFF images held in clsImgData's pixel grid. Reading runs SetImageFile or
 * SetHeaderInfo, then SetImgData, then SetImgHeaderData. That step calls GetHeaderInfo and
 * GetIFDInfo to fill m_arrIFDInfo with directory entries, copies width, height, strip offset and
 * sample format out of them, and checks them against the file length; SetImgValueData then decodes
 * each pixel into m_arrData. Writing goes the other way: SetIFDInfo or a constructor builds a
 * fixed entry list, SetOutputModel can patch one entry, and SetImgByteData lays out header,
 * directory, out-of-line values and pixels in one byte array. SumImgData and AveImgData add
 * several images pixel by pixel and then divide by the image count. IFD_TAG is filled by SetIFDTag
 * in every constructor, and both parsing and entry building look tags up in it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace clsImgAggrPrj
{
    public class clsPilatusTif:clsImgData
    {
        //----------------------------------------------------------
        // public
        //----------------------------------------------------------
        public stIFDData[] IFDInfoDatas
        {
            // ToArray builds a new array, so resizing or replacing its slots leaves m_arrIFDInfo
            // untouched.
            get 
            {
                return m_arrIFDInfo.ToArray();
            }
            set
            {
                // Null clears the list in place rather than dropping it, so m_arrIFDInfo stays
                // usable; SumImgData uses this to discard old entries.
                if (value == null)
                {
                    m_arrIFDInfo.Clear();
                    return;
                }
                // Any other array is copied into a new list, so later changes to the caller's
                // array do not reach m_arrIFDInfo.
                m_arrIFDInfo = new List<stIFDData>(value);
            }
        }

        public string OutputArtist { get; set; } = "";
        /// <summary>
        /// Holds "Intel" or "Motorola" as set by GetHeaderInfo from the first two header bytes, and
        /// stays as it was if the header had neither mark.
        /// </summary>
        public string BiteOrder { get; private set; } = "";

        //----------------------------------------------------------
        // private
        //----------------------------------------------------------
        List<stIFDData> m_arrIFDInfo = new List<stIFDData>();
        
        /// <summary>
        /// Table of 35 tag IDs in ascending order, each paired with the emIFDIndex name at the same
        /// index; GetIFDInfo, SetIFDInfo and SetOutputModel read it, so SetIFDTag must have filled
        /// it first.
        /// </summary>
        stIFDTag[] IFD_TAG = new stIFDTag[35];
        /// <summary>
        /// 0 after an "II" header and 1 after "MM"; SetImgByteData picks the written byte-order
        /// mark and magic number from it and writes neither for any other value.
        /// </summary>
        public int ByteOrder { get; private set; }
            
        /// <summary>
        /// Decimal text of the two header bytes after the byte-order mark, read as Int16 in machine
        /// byte order.
        /// </summary>
        public string Version { get; private set; } = "";

        /// <summary>
        /// Starts with no entries; the tag table is filled so a later parse can name the entries it
        /// finds.
        /// </summary>
        public clsPilatusTif()
        {
            m_arrIFDInfo.Clear();
            
            SetIFDTag();
        }

        /// <summary>
        /// Copies geometry, range, type and pixel grid from another image and builds a fresh
        /// directory for it with an empty model and description, so the result can be written with
        /// SetImgByteData.
        /// </summary>
        public clsPilatusTif(clsImgData cBase)
        {
            setFiles(cBase.FileList);
            Width = cBase.Width;
            Height = cBase.Height;
            Size = cBase.Size;
            DataMax = cBase.DataMax;
            DataMin = cBase.DataMin;
            Offset = cBase.Offset;
            DataByte = cBase.DataByte;
            DataType = cBase.DataType;
            ShowType = cBase.ShowType;
            arrData=cBase.arrData;

            m_arrIFDInfo.Clear();
            SetIFDTag();
        
            // SetIFDInfo reads DataType for the sample-format entry, so it must run after DataType
            // is copied above; Offset is narrowed to int here.
            SetIFDInfo(Width, Height, (int)Offset, DataByte, "", DataType, "", 0);
        }

        /// <summary>
        /// Builds an image from explicit values; sImgDescription must not be null, because its
        /// Length is taken for the description entry.
        /// </summary>
        public clsPilatusTif(string[] arrFileList, int iWidth, int iHeight, ulong ulSize, double dMax, double dMin,
            long lOffset, int iDataByte, string sModel, 
            emDataType emType, emDataType emShow, 
            double[][] arr, string sImgDescription)
        {
            SetIFDTag();
            m_arrIFDInfo.Clear();
            InitData();

            setFiles(arrFileList);
            Width = iWidth;
            Height = iHeight;
            Size = ulSize;
            DataMax = dMax;
            DataMin = dMin;
            Offset = lOffset;
            DataByte = iDataByte;
            DataType = emType;
            ShowType = emShow;
            arrData = arr;

            // Called last so the entries pick up the Width, Height, Offset and DataType just
            // assigned.
            SetIFDInfo(Width,Height,(int)Offset,DataByte,sModel,DataType,sImgDescription,sImgDescription.Length);
        }

        /// <summary>
        /// Loads a whole file but parses only its header, leaving pixel data untouched; the file
        /// name is recorded only on success, and read or parse errors end in false with ErrMsg and
        /// ErrTrace set.
        /// </summary>
        public bool SetHeaderInfo(string sFile)
        {
            byte[] byArr;
            bool bRtn = false;

            try
            {
                byArr = readAllByte(sFile);
                if (SetImgData(byArr,true))
                {
                    m_arrFileName.Add(sFile);
                    bRtn = true;
                }
            }
            catch(Exception ex)
            {
                ErrMsg=ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return bRtn;
        }

        /// <summary>
        /// Loads a file and decodes header and pixels. With emType None the pixel type comes from
        /// the file's sample-format entry, otherwise emType overrides it for decoding; the file
        /// name is added to m_arrFileName only when decoding succeeds.
        /// </summary>
        public bool SetImageFile(string sFile, emDataType emType = emDataType.None)
        {
            byte[] byArr;
            bool bRtn = false;

            ErrMsg = "";
            ErrTrace = "";
            try
            {
                byArr = readAllByte(sFile);

                // Makes sure a grid exists before decoding; SetImgHeaderData calls InitData again
                // once the header has set the dimensions.
                if (m_arrData == null)
                    InitData();

                if (emType.Equals(emDataType.None))
                {
                    if (SetImgData(byArr,false))
                    {
                        m_arrFileName.Add(sFile);
                        bRtn = true;
                    }
                }
                else
                {
                    if (SetImgData(byArr, emType, false))
                    {
                        m_arrFileName.Add(sFile);
                        bRtn = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return bRtn;
        }

        /// <summary>
        /// Header parsing always runs; pixel decoding follows only if the header passed and
        /// bOnlyHeader is false, and it uses the DataType the header just set. Any exception ends
        /// in false.
        /// </summary>
        public bool SetImgData(byte[] byArr, bool bOnlyHeader)
        {
            bool bRtn = false;
            ErrMsg = "";
            ErrTrace = "";

            Stopwatch sw = new Stopwatch();

            try
            {
                bRtn = SetImgHeaderData(byArr);

                if (bRtn && !bOnlyHeader)
                {
                    sw.Start();
                    bRtn = SetImgValueData(byArr, DataType);
                    sw.Stop();
                }
                sw = null;
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return bRtn;
        }

        /// <summary>
        /// Same as the other overload except that pixels are decoded as emType; the header still
        /// sets DataType from the file.
        /// </summary>
        public bool SetImgData(byte[] byArr, emDataType emType, bool bOnlyHeader)
        {
            bool bRtn = false;

            ErrMsg = "";
            ErrTrace = "";
            try
            {
                bRtn = SetImgHeaderData(byArr);

                if (bRtn && !bOnlyHeader)
                {
                        bRtn = SetImgValueData(byArr, emType);
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return bRtn;
        }

        //----------------------------------------------------------
        // 읽어들여진 데이터를 파싱한다.
        //----------------------------------------------------------
        bool SetImgHeaderData(byte[] byArr)
        {
            bool bRtn = false;
            // Size becomes the whole file length, header included; SetImgValueData later divides
            // the bytes after Offset by the pixel count.
            Size = (ulong)byArr.Length;
            ErrMsg = "";
            ErrTrace = "";
            try 
            {
                // GetHeaderInfo appends to m_arrIFDInfo without clearing it, so on a reused object
                // earlier entries stay ahead of the new ones; later matches in the loop below
                // overwrite earlier ones, so the newest file's values win.
                if (!GetHeaderInfo(byArr))
                    return bRtn;

                for (int i = 0; i < m_arrIFDInfo.Count; i++)
                {
                    stIFDData cInfo = m_arrIFDInfo[i];

                    // Entries whose tag ID was not found in IFD_TAG have a null name and are
                    // skipped. A tag absent from the file leaves the matching property at its
                    // previous value.
                    if (cInfo.stTag.sTag != null)
                    {
                        switch (cInfo.stTag.sTag)
                        {
                            case "ImageWidth":
                                Width = cInfo.iData;
                                break;
                            case "ImageLength":
                                Height = cInfo.iData;
                                break;
                            case "StripOffsets":
                                Offset = cInfo.iData;
                                break;
                            case "SampleFormat":
                                // 1 maps to UnsignedInt, 2 to Int, 3 to Float, anything else to
                                // None.
                                DataType = GetDataType(cInfo.iData);
                                break;
                        }
                    }
                }

                // Rejects negative sizes, an offset past the end, and more pixels than bytes after
                // the offset, all in long arithmetic. Example: a 383,956-byte file with Offset
                // 4096 and 487 x 195 = 94,965 pixels passes, since 94,965 ≤ 379,860. A zero width
                // or height also passes here.
                if (Width < 0 || Height < 0 || Offset < 0 || Offset > (long)Size
                    || (long)Width * Height > (long)Size - Offset)
                    throw new InvalidDataException("Image dimensions exceed the file size.");

                // Runs only after the size check, so dimensions that do not fit the file never
                // reach InitData.
                InitData();

                bRtn = true;
            }
            catch(Exception ex)
            {
                ErrMsg=ex.Message;
                ErrTrace = ex.StackTrace;
                //data 관련 함수에서 exception을 발생시켜 메모리 초과가 발생 하였을 경우 대비
                bRtn = false;
            }

            return bRtn;
        }

        /// <summary>
        /// Decodes every pixel of the grid from the raw file bytes as emType, then sets ShowType
        /// and the value range. Exceptions are not caught here but by the calling SetImgData.
        /// </summary>
        bool SetImgValueData(byte [] byArr, emDataType emType)
        {
            // Bytes per pixel are the bytes after the offset divided by the pixel count, remainder
            // dropped: (383,956 − 4096) / 94,965 = 4. A zero Width or Height divides by zero, and
            // the caller then returns false.
            DataByte = (int)(((long)Size - Offset) / (long)(Width * Height));
            int i, x;
            Stopwatch sw1 = new Stopwatch();
            sw1.Start();
            double dMax = 0, dMin = 0;

            long lOffset = 0;

            for (i = 0; i < Height; i++)
            {
                for (x = 0; x < Width; x++)
                {
                    // Row-major position. With DataByte 4, Width 487 and Offset 4096, row 2 column
                    // 3 starts at 2*487*4 + 3*4 + 4096 = 8004.
                    lOffset = ((long)(i * (long)Width * (long)DataByte) + ((long)x * (long)DataByte) + Offset);

                    // Four bytes are copied whatever DataByte is, and GetPixelData reads them in
                    // the running machine's byte order.
                    byte r = byArr[lOffset + 0];
                    byte g = byArr[lOffset + 1];
                    byte b = byArr[lOffset + 2];
                    byte a = byArr[lOffset + 3];

                    byte[] pixelColor = new byte[4] {r, g, b, a };

                    // Cleared first so that a value rejected by
                    // clsCommonUtil.checkDoubleValueEnable leaves 0 rather than an older pixel.
                    m_arrData[i][x] = 0;

                    double dVal = GetPixelData(emType, pixelColor);

                    if (clsCommonUtil.checkDoubleValueEnable(dVal) == false)
                        continue;

                    m_arrData[i][x] = dVal;

                    // Only positive values update the range. dMin starts at 0 and only positive
                    // values reach its test, so DataMin ends as 0; DataMax is the largest positive
                    // pixel, or 0 when none is positive.
                    if (dVal > 0)
                    {
                        if (dMax < dVal)
                            dMax = dVal;

                        if (dMin > dVal)
                            dMin = dVal;
                    }
                }
            }
            // Records the type actually used for decoding, which differs from DataType when
            // SetImgData was given an explicit type.
            ShowType = emType;
            DataMin = dMin;
            DataMax = dMax;

            sw1.Stop();

            sw1 = null;

            return true;
        }

        /// <summary>
        /// Gives each of the 35 IFD_TAG slots a new entry with a tag ID and the emIFDIndex name at
        /// the same index. SetImgHeaderData matches entries by those names, so the enum's names
        /// must line up with the IDs.
        /// </summary>
        void SetIFDTag()
        {
            for (int i = 0; i < IFD_TAG.Length; ++i)
            {
                IFD_TAG[i] = new stIFDTag();
                switch (i)
                {
                    case 0:
                        IFD_TAG[i].iId = 0x00FE;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 1:
                        IFD_TAG[i].iId = 0x0100;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 2:
                        IFD_TAG[i].iId = 0x0101;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 3:
                        IFD_TAG[i].iId = 0x0102;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 4:
                        IFD_TAG[i].iId = 0x0103;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 5:
                        IFD_TAG[i].iId = 0x0106;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 6:
                        IFD_TAG[i].iId = 0x0107;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 7:
                        IFD_TAG[i].iId = 0x0108;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 8:
                        IFD_TAG[i].iId = 0x0109;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 9:
                        IFD_TAG[i].iId = 0x010A;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 10:
                        IFD_TAG[i].iId = 0x010E;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 11:
                        IFD_TAG[i].iId = 0x010F;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 12:
                        IFD_TAG[i].iId = 0x0110;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 13:
                        IFD_TAG[i].iId = 0x0111;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 14:
                        IFD_TAG[i].iId = 0x0112;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 15:
                        IFD_TAG[i].iId = 0x0115;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 16:
                        IFD_TAG[i].iId = 0x0116;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 17:
                        IFD_TAG[i].iId = 0x0117;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 18:
                        IFD_TAG[i].iId = 0x0118;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 19:
                        IFD_TAG[i].iId = 0x0119;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 20:
                        IFD_TAG[i].iId = 0x011A;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 21:
                        IFD_TAG[i].iId = 0x011B;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 22:
                        IFD_TAG[i].iId = 0x011C;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 23:
                        IFD_TAG[i].iId = 0x0122;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 24:
                        IFD_TAG[i].iId = 0x0123;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 25:
                        IFD_TAG[i].iId = 0x0128;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 26:
                        IFD_TAG[i].iId = 0x0131;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 27:
                        IFD_TAG[i].iId = 0x0132;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 28:
                        IFD_TAG[i].iId = 0x013B;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 29:
                        IFD_TAG[i].iId = 0x013C;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 30:
                        IFD_TAG[i].iId = 0x013D;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 31:
                        IFD_TAG[i].iId = 0x0140;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 32:
                        IFD_TAG[i].iId = 0x0152;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 33:
                        IFD_TAG[i].iId = 0x0153;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                    case 34:
                        IFD_TAG[i].iId = 0x8298;
                        IFD_TAG[i].sTag = ((emIFDIndex)i).ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Replaces m_arrIFDInfo with 14 entries in ascending tag-ID order, as a TIFF directory
        /// requires, for a single-strip image of iWidth x iHeight pixels. Type 2 entries carry text
        /// in sData and, in iData, the absolute file position where SetImgByteData writes it. The
        /// sample format comes from the DataType property, so DataType must be set before this
        /// call.
        /// </summary>
        public void SetIFDInfo(int iWidth, int iHeight, int iOffset, int iDataByte, string sModel, emDataType emType, string sImgDescription, int iImgDescriptionLen)
        {
            m_arrIFDInfo.Clear();

            stIFDData cInfo;

            //--1
            cInfo = new stIFDData();

            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[1].iId;
            cInfo.stTag.sTag = IFD_TAG[1].sTag;
            // Type 4 with count 1 keeps the value itself in iData; here it holds the width.
            cInfo.iDataType = 4;
            cInfo.iDataNum = 1;
            cInfo.iData = iWidth;
            m_arrIFDInfo.Add(cInfo);

            //--1
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[2].iId;
            cInfo.stTag.sTag = IFD_TAG[2].sTag;
            cInfo.iDataType = 4;
            cInfo.iDataNum = 1;
            cInfo.iData = iHeight;
            m_arrIFDInfo.Add(cInfo);

            //--2
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[3].iId;
            cInfo.stTag.sTag = IFD_TAG[3].sTag;
            cInfo.iDataType = 3;
            cInfo.iDataNum = 1;
            // The value 32 matches the four bytes per pixel that SetImgByteData writes.
            cInfo.iData = 32;
            m_arrIFDInfo.Add(cInfo);

            //--3
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[4].iId;
            cInfo.stTag.sTag = IFD_TAG[4].sTag;
            cInfo.iDataType = 3;
            cInfo.iDataNum = 1;
            cInfo.iData = 1;
            m_arrIFDInfo.Add(cInfo);

            //--4
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[5].iId;
            cInfo.stTag.sTag = IFD_TAG[5].sTag;
            cInfo.iDataType = 3;
            cInfo.iDataNum = 1;
            cInfo.iData = 1;
            m_arrIFDInfo.Add(cInfo);

            //--5 도메인명, 카메라 명, 실행 프로그램 명 
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[10].iId;
            cInfo.stTag.sTag = IFD_TAG[10].sTag;
            cInfo.iDataType = 2;
            cInfo.iDataNum = iImgDescriptionLen;    //iDataType 이 2일경우 문자열 길이
            cInfo.iData = 0x0240;   //iDataType 이 2일 경우 문자열의 시작 Offset 값
            cInfo.sData = sImgDescription;
            // The description is written at 0x240 (576), after the directory and both 8-byte
            // rational slots, so Offset must lie past 576 plus its length or the pixels written
            // later cover it.
            m_arrIFDInfo.Add(cInfo);

            //--6
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[12].iId;
            cInfo.stTag.sTag = IFD_TAG[12].sTag;
            cInfo.iDataType = 2;
            cInfo.sData = sModel;
            // sModel must not be null because its Length is taken; its text starts at 0x3E (62)
            // and has 68 bytes of room before the directory at 0x82.
            cInfo.iDataNum = cInfo.sData.Length;
            cInfo.iData = 0x003e;
            m_arrIFDInfo.Add(cInfo);

            //--7 영상의 데이터 가 저장된 시작 Offset 값
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[13].iId;
            cInfo.stTag.sTag = IFD_TAG[13].sTag;
            cInfo.iDataType = 4;
            cInfo.iDataNum = 1;
            // SetImgByteData starts writing pixels at the same Offset, so this entry and the data
            // agree.
            cInfo.iData = iOffset;
            m_arrIFDInfo.Add(cInfo);

            //--8
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[16].iId;
            cInfo.stTag.sTag = IFD_TAG[16].sTag;
            cInfo.iDataType = 4;
            cInfo.iDataNum = 1;
            // With one strip for the whole image, this entry carries the full height.
            cInfo.iData = iHeight;
            m_arrIFDInfo.Add(cInfo);

            //--9
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[17].iId;
            cInfo.stTag.sTag = IFD_TAG[17].sTag;
            cInfo.iDataType = 4;
            cInfo.iDataNum = 1;
            // Byte count of the single strip, for example 487 * 195 * 4 = 379,860; it is computed
            // in int, so it overflows past Int32.MaxValue.
            cInfo.iData = iWidth * iHeight * iDataByte;
            m_arrIFDInfo.Add(cInfo);

            //--11
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[20].iId;
            cInfo.stTag.sTag = IFD_TAG[20].sTag;
            cInfo.iDataType = 5;
            cInfo.iDataNum = 1;
            // A type 5 value needs 8 bytes, so iData points to a slot at 0x1E4 (484); with
            // numerator and denominator 0, SetImgByteData writes nothing there and the slot stays
            // zero.
            cInfo.iData = 0x01E4;
            cInfo.iNumerator = 0;
            cInfo.iDenominator = 0;
            m_arrIFDInfo.Add(cInfo);

            //--12
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[21].iId;
            cInfo.stTag.sTag = IFD_TAG[21].sTag;
            cInfo.iDataType = 5;
            cInfo.iDataNum = 1;
            // Second 8-byte rational slot, directly after the first at 0x1EC (492); it also stays
            // zero for the same reason.
            cInfo.iData = 0x01EC;
            cInfo.iNumerator = 0;
            cInfo.iDenominator = 0;
            m_arrIFDInfo.Add(cInfo);

            //--18 파일 생성시간 DateTime
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[27].iId;
            cInfo.stTag.sTag = IFD_TAG[27].sTag;
            cInfo.iDataType = 2;
            // The text has 19 characters; the count of 20 includes a terminating zero byte that is
            // already zero in the new array. It sits at 0x1E (30) and ends before the model text
            // at 62.
            cInfo.sData = DateTime.Now.ToString("yyyy:MM:dd HH:mm:ss");
            cInfo.iDataNum = 20;
            cInfo.iData = 0x001E;
            m_arrIFDInfo.Add(cInfo);

            //--25 영상데이터 타입
            cInfo = new stIFDData();
            cInfo.stTag = new stIFDTag();
            cInfo.stTag.iId = IFD_TAG[33].iId;
            cInfo.stTag.sTag = IFD_TAG[33].sTag;
            cInfo.iDataType = 3;
            cInfo.iDataNum = 1;
            int iSampleFormat = 1;
            // Int gives 2, Float 3, and UnsignedInt or any other type 1, the reverse of
            // GetDataType for these three.
            if (DataType.Equals(emDataType.Int))
                iSampleFormat = 2;
            else if(DataType.Equals(emDataType.UnsignedInt))
                iSampleFormat = 1;
            else if (DataType.Equals(emDataType.Float))
                iSampleFormat = 3;
            cInfo.iData = iSampleFormat;
            cInfo.sData = "";
            m_arrIFDInfo.Add(cInfo);
        }

        /// <summary>
        /// Serializes the image into a new array of Offset + Width*Height*DataByte bytes: header at
        /// 0, directory at 0x82, text and rationals at the positions stored in the entries, and
        /// pixels from Offset. Any exception, including a write past the end, returns null with
        /// ErrMsg set.
        /// </summary>
        public byte[] SetImgByteData()
        {
            byte[] byArr = new byte[(Convert.ToInt32(Offset) + Width * Height * DataByte)]; ;
            int iOffset = 0;
            int iPos = 0;
            byte[] byteTemp = null;

            try
            {
                //--IFDInfo 시작 시점 설정
                if (ByteOrder == 0)
                {
                    // 73 and 77 are ASCII 'I' and 'M', giving "II" or "MM"; the magic number 42
                    // follows in the matching byte order.
                    byArr[0] = 73;
                    byArr[1] = 73;
                }
                else if (ByteOrder == 1)
                {
                    byArr[0] = 77;
                    byArr[1] = 77;
                }

                if (ByteOrder == 0)
                {
                    byArr[2] = 42;
                    byArr[3] = 00;
                }
                else if (ByteOrder == 1)
                {
                    byArr[2] = 00;
                    byArr[3] = 42;
                }

                // The directory goes at 0x82 (130). This offset and every field below are written
                // with BitConverter, so they follow the running machine's byte order.
                iOffset = 0x00082;
                byteTemp = BitConverter.GetBytes(iOffset);
                iPos = 4;
                for (int j = 0; j < byteTemp.Length; j++)
                {
                    byArr[iPos++] = byteTemp[j];
                }

                //--IFD info count
                byteTemp = BitConverter.GetBytes((Int16)m_arrIFDInfo.Count);
                // Two-byte entry count; with the 14 entries from SetIFDInfo the directory spans
                // 130 to 130 + 2 + 14*12 = 300. The array starts zeroed, so the four bytes after
                // the last entry stay 0, which marks no further directory.
                byArr[iOffset++] = byteTemp[0];
                byArr[iOffset++] = byteTemp[1];

                // Each entry is 12 bytes (tag ID, type, count, then value or offset), so entry i
                // starts at 132 + 12*i.
                for (int i = 0; i < m_arrIFDInfo.Count; i++)
                {
                    byteTemp = BitConverter.GetBytes((Int16)m_arrIFDInfo[i].stTag.iId);
                    byArr[iOffset++] = byteTemp[0];
                    byArr[iOffset++] = byteTemp[1];

                    byteTemp = BitConverter.GetBytes((Int16)m_arrIFDInfo[i].iDataType);
                    byArr[iOffset++] = byteTemp[0];
                    byArr[iOffset++] = byteTemp[1];

                    byteTemp = BitConverter.GetBytes((Int32)m_arrIFDInfo[i].iDataNum);
                    byArr[iOffset++] = byteTemp[0];
                    byArr[iOffset++] = byteTemp[1];
                    byArr[iOffset++] = byteTemp[2];
                    byArr[iOffset++] = byteTemp[3];

                    byteTemp = BitConverter.GetBytes((Int32)m_arrIFDInfo[i].iData);
                    byArr[iOffset++] = byteTemp[0];
                    byArr[iOffset++] = byteTemp[1];
                    byArr[iOffset++] = byteTemp[2];
                    byArr[iOffset++] = byteTemp[3];

                    // A rational is written to the 8 bytes at iData only when both parts are
                    // non-zero; type 5 writes them unsigned and type 10 signed.
                    if (m_arrIFDInfo[i].iNumerator != 0 && m_arrIFDInfo[i].iDenominator != 0)
                    {
                        int iTemp = m_arrIFDInfo[i].iData;

                        if (m_arrIFDInfo[i].iDataType == 5)
                            byteTemp = BitConverter.GetBytes((UInt32)m_arrIFDInfo[i].iNumerator);
                        else if (m_arrIFDInfo[i].iDataType == 10)
                            byteTemp = BitConverter.GetBytes((Int32)m_arrIFDInfo[i].iNumerator);

                        byArr[iTemp++] = byteTemp[0];
                        byArr[iTemp++] = byteTemp[1];
                        byArr[iTemp++] = byteTemp[2];
                        byArr[iTemp++] = byteTemp[3];

                        if (m_arrIFDInfo[i].iDataType == 5)
                            byteTemp = BitConverter.GetBytes((UInt32)m_arrIFDInfo[i].iDenominator);
                        else if (m_arrIFDInfo[i].iDataType == 10)
                            byteTemp = BitConverter.GetBytes((Int32)m_arrIFDInfo[i].iDenominator);


                        byArr[iTemp++] = byteTemp[0];
                        byArr[iTemp++] = byteTemp[1];
                        byArr[iTemp++] = byteTemp[2];
                        byArr[iTemp++] = byteTemp[3];

                    }

                    // Text is written at its iData position as UTF-8, as many bytes as the encoded
                    // string has, regardless of iDataNum. Entries with null sData are skipped, and
                    // an empty string writes nothing.
                    if (m_arrIFDInfo[i].sData != null)
                    {
                        int iTemp = m_arrIFDInfo[i].iData;

                        byteTemp = Encoding.GetEncoding("UTF-8").GetBytes(m_arrIFDInfo[i].sData);
                        for (int j = 0; j < byteTemp.Length; j++)
                        {
                            byArr[iTemp++] = byteTemp[j];
                        }
                    }
                }

                // Pixels follow row by row from Offset, 4 bytes each, so the buffer size matches
                // exactly only when DataByte is 4.
                iPos = Convert.ToInt32(Offset);
                for (int i = 0; i < Height; i++)
                {
                    for (int j = 0; j < Width; j++)
                    {
                        switch (DataType)
                        {
                            case emDataType.Int:// Signed format
                                // Rounded half away from zero, so 2.5 becomes 3 and -2.5 becomes
                                // -3; a value outside the Int32 range throws, and the whole call
                                // returns null.
                                byteTemp = BitConverter.GetBytes(Convert.ToInt32(Math.Round(m_arrData[i][j], 0, MidpointRounding.AwayFromZero)));
                                break;
                            case emDataType.UnsignedInt:// UnSigned format
                                // After rounding, any negative value throws in Convert.ToUInt32,
                                // so a pixel below -0.5 makes the call return null.
                                byteTemp = BitConverter.GetBytes(Convert.ToUInt32(Math.Round(m_arrData[i][j], 0, MidpointRounding.AwayFromZero)));
                                break;
                            case emDataType.Float:// Float format
                                byteTemp = BitConverter.GetBytes((float)m_arrData[i][j]);
                                break;
                            default:
                                break;
                        }

                        for (int x = 0; x < byteTemp.Length; x++)
                        {
                            byArr[iPos++] = byteTemp[x];
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                var tempStr = string.Format("SetImgByteData Err: {0}", ex.Message);
                tempStr = string.Format(" --: {0}", ex.StackTrace);
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
                byArr = null;
            }
            return byArr;
        }

        /// <summary>
        /// Converts the start of byArr to a double according to emType, using BitConverter in
        /// machine byte order. The array must hold as many bytes as the type needs from index 0,
        /// and an unlisted type is read as Int32.
        /// </summary>
        double GetPixelData(emDataType emType, byte[] byArr)
        {
            double dValue = 0;

            switch (emType)
            {
                case emDataType.Double:
                    dValue = (double)BitConverter.ToDouble(byArr, 0);
                    break;
                case emDataType.Float:
                    dValue = BitConverter.ToSingle(byArr, 0);
                    break;
                case emDataType.Int:
                    dValue = BitConverter.ToInt32(byArr, 0);
                    break;
                case emDataType.Long:
                    dValue = BitConverter.ToInt64(byArr, 0);
                    break;
                case emDataType.Short:
                    dValue = BitConverter.ToInt16(byArr, 0);
                    break;
                case emDataType.UnsignedInt:
                    dValue = BitConverter.ToUInt32(byArr, 0);
                    break;
                case emDataType.UnsignedLong:
                    dValue = BitConverter.ToUInt64(byArr, 0);
                    break;
                case emDataType.UnsignedShort:
                    dValue = BitConverter.ToUInt16(byArr, 0);
                    break;
                default:
                    dValue = BitConverter.ToInt32(byArr, 0);
                    break;
            }
            return dValue;
        }

        emDataType GetDataType(int iSampleFormat)
        {
            // Only sample formats 1, 2 and 3 are recognized; any other value gives None, which
            // GetPixelData's default then decodes as Int32.
            emDataType emType = emDataType.None;

            switch (iSampleFormat)
            {
                case 1:
                    emType = emDataType.UnsignedInt;
                    break;
                case 2:
                    emType = emDataType.Int;
                    break;
                case 3:
                    emType = emDataType.Float;
                    break;
            }

            return emType;
        }

        public void SetDataType(emDataType emType)
        {
            DataType = emType;
        }

        bool SetHeaderInfo()
        {
            return false;
        }

        //----------------------------------------------------------
        // 헤더 정보를 확인한다.
        //----------------------------------------------------------
        bool GetHeaderInfo(byte[] byArr)
        {
            // Parses the 8-byte header and then the first directory, with GetIFDInfo reading and
            // appending each entry. Any read past the array end throws and returns false.
            bool bRtn = false;
            byte[] bArr = null;
            string sTemp = "";
            int iTemp = 0;
            long iPos = 0;
            int iCount = 0;
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                //Byte Order------------------------------------------------------
                //Byte 0~1, (2byte) Byte Order
                //              "II" : Intel (Little Endian)
                //              "MM" : Motorola (Big EndIan)
                //----------------------------------------------------------------
                bArr = new byte[2] { byArr[0], byArr[1] };
                sTemp = Encoding.ASCII.GetString(bArr);
                // Any other mark leaves ByteOrder and BiteOrder as they were.
                switch (sTemp)
                {
                    case "II": // Little Endian
                        ByteOrder = 0;
                        BiteOrder = "Intel";
                        break;
                    case "MM": // Big Endian
                        ByteOrder = 1;
                        BiteOrder = "Motorola";
                        break;
                }

                //Version---------------------------------------------------------
                //Byte 2~3, (2byte) Version No
                //                  "42" : TIFF Version 42
                //----------------------------------------------------------------
                bArr = new byte[2] { byArr[2], byArr[3] };
                // Read as Int16 in machine order, as is every multi-byte field here; ByteOrder is
                // recorded for writing but not applied to these reads.
                iTemp = BitConverter.ToInt16(bArr, 0);
                sTemp = iTemp.ToString();
                Version = sTemp;

                //IFD Info--------------------------------------------------------
                //Byte 4~7, (4byte) Image File Directory Offset
                //                      File Header로부터 Image File Directory 시작위치의 Offset
                //----------------------------------------------------------------
                bArr = new byte[4] { byArr[4], byArr[5], byArr[6], byArr[7] };
                // Absolute position of the directory, counted from the start of the file.
                iPos = BitConverter.ToInt32(bArr, 0);

                //IFD Count---------------------------------------------------------
                //Image File Directory Header, 2바이트 (2byte) Image File Directory Entry 의 수
                //----------------------------------------------------------------
                bArr = new byte[2] { byArr[iPos], byArr[iPos + 1] };
                // A count read as 0 or negative skips the loop, and the header counts as parsed
                // with no new entries.
                iCount = BitConverter.ToInt16(bArr, 0);

                long iNextPos = iPos + 2;
                long iDenPos = 0;

                // Entries are consecutive 12-byte blocks, and GetIFDInfo returns where the next
                // one starts. A failing entry stops parsing with false, but the entries already
                // added stay in m_arrIFDInfo; the next-directory offset after the last entry is
                // not read.
                for (int i = 0; i < iCount; i++)
                {
                    if (GetIFDInfo(byArr, iNextPos, ref iDenPos) == false)
                        return bRtn;
                    iNextPos = iDenPos;
                }
                bRtn = true;
            }
            catch(Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }
            return bRtn;
        }

        /// <summary>
        /// Decodes one 12-byte entry at startPos into a new stIFDData, appends it to m_arrIFDInfo
        /// and sets nextPos to startPos + 12. Text, rational and double values are fetched from the
        /// absolute position held in the value field.
        /// </summary>
        private bool GetIFDInfo(byte[] byArr, long startPos, ref long nextPos)
        {
            bool brtn = false;
            byte[] bArr = null;
            stIFDData stData = new stIFDData();
            bool flag = false;
            int tempCnt = 0;
            ErrMsg = "";
            ErrTrace = "";
            try
            {
                //IFD Info--------------------------------------------------------
                //Image File Directory Entry, 12바이트 * N개 구성
                //                  field           Bytes           Meaning
                //Byte 0~1, (2byte) Tag             2               Tag ID
                //Byte 2~3, (2byte) Type            2               Data type
                //Byte 4~7, (4byte) Count           4               Data count
                //Byte 8~11,(4byte) Offset          4               Data offset or left justified data
                //----------------------------------------------------------------

                //byte 0 ~ 1 Tag ID
                bArr = new byte[2] { byArr[startPos], byArr[startPos + 1] };
                int iTagId = BitConverter.ToInt16(bArr, 0);
                stData.stTag = new stIFDTag();
                stData.stTag.iId = iTagId;

                int i = 0;
                // An ID not in the table keeps a null sTag, but the entry is still stored with its
                // raw ID.
                for (i = 0; i < IFD_TAG.Length; i++)
                {
                    if (iTagId == IFD_TAG[i].iId)
                    {
                        stData.stTag.sTag = IFD_TAG[i].sTag;
                        flag = true;
                        break;
                    }
                    tempCnt++;
                }
                //byte 2 ~ 3 Data type
                bArr = new byte[2] { byArr[(startPos + 2)], byArr[(startPos + 3)] };
                stData.iDataType = BitConverter.ToInt16(bArr, 0);

                //byte 4 ~ 7 Data count
                bArr = new byte[4] { byArr[(startPos + 4)], byArr[(startPos + 5)], byArr[(startPos + 6)], byArr[(startPos + 7)] };
                stData.iDataNum = BitConverter.ToInt32(bArr, 0);

                //byte 8 ~ 11 Data type = BYTE : BYTE01 (1 Byte Fixed) 만 사용
                if (stData.iDataType == 1)
                {
                    bArr = new byte[1] { byArr[(startPos + 8)] };
                    stData.iData = bArr[0];
                }
                else if (stData.iDataType == 3)
                {
                    // Type 3 takes the first two bytes of the value field and type 11 a float into
                    // dData; every other type, including 4, takes all four bytes as Int32, which
                    // for types 2, 5, 10 and 12 is a position in the file.
                    bArr = new byte[2] { byArr[(startPos + 8)], byArr[(startPos + 9)] };
                    stData.iData = BitConverter.ToInt16(bArr, 0);
                }
                else if (stData.iDataType == 11)
                {
                    bArr = new byte[4] { byArr[(startPos + 8)], byArr[(startPos + 9)], byArr[(startPos + 10)], byArr[(startPos + 11)] };
                    stData.dData = BitConverter.ToSingle(bArr, 0);
                }
                else
                {
                    bArr = new byte[4] { byArr[(startPos + 8)], byArr[(startPos + 9)], byArr[(startPos + 10)], byArr[(startPos + 11)] };
                    stData.iData = BitConverter.ToInt32(bArr, 0);
                }

                if (stData.iDataType == 2)
                {     //Type = ASCII String
                    if (stData.iDataNum > 0)
                    {
                        // A negative position, or a count reaching past the file end, throws here
                        // and the method returns false. Example: in a 1,000-byte file, position
                        // 990 with count 20 fails because 20 > 10.
                        if (stData.iData < 0 || stData.iDataNum > byArr.Length - stData.iData)
                            throw new InvalidDataException("IFD string entry exceeds the file size.");
                        bArr = new byte[stData.iDataNum];
                        Array.Copy(byArr, stData.iData, bArr, 0, stData.iDataNum);
                        // All iDataNum bytes are decoded, so a terminating zero byte stays in
                        // sData as a '\0' character.
                        stData.sData = Encoding.GetEncoding("UTF-8").GetString(bArr);
                    }
                }
                else if (stData.iDataType == 5)
                {
                    UInt32 uiTemp1 = 0;
                    UInt32 uiTemp2 = 0;

                    // Numerator, then denominator, 4 bytes each, read unsigned and stored as
                    // Int32, so values above Int32.MaxValue become negative.
                    bArr = new byte[4] { byArr[(stData.iData)], byArr[(stData.iData + 1)], byArr[(stData.iData + 2)], byArr[(stData.iData + 3)] };
                    uiTemp1 = BitConverter.ToUInt32(bArr, 0);

                    bArr = new byte[4] { byArr[(stData.iData + 4)], byArr[(stData.iData + 5)], byArr[(stData.iData + 6)], byArr[(stData.iData + 7)] };
                    uiTemp2 = BitConverter.ToUInt32(bArr, 0);

                    stData.iNumerator = (Int32)uiTemp1;
                    stData.iDenominator = (Int32)uiTemp2;
                }
                else if (stData.iDataType == 10)
                {
                    Int32 iTemp1 = 0;
                    Int32 iTemp2 = 0;

                    bArr = new byte[4] { byArr[(stData.iData)], byArr[(stData.iData + 1)], byArr[(stData.iData + 2)], byArr[(stData.iData + 3)] };
                    iTemp1 = BitConverter.ToInt32(bArr, 0);

                    bArr = new byte[4] { byArr[(stData.iData + 4)], byArr[(stData.iData + 5)], byArr[(stData.iData + 6)], byArr[(stData.iData + 7)] };
                    iTemp2 = BitConverter.ToInt32(bArr, 0);

                    stData.iNumerator = iTemp1;
                    stData.iDenominator = iTemp2;

                }
                else if (flag && stData.iDataType == 12)
                {
                    bArr = new byte[8] {byArr[stData.iData], byArr[stData.iData + 1],
                        byArr[stData.iData + 2], byArr[stData.iData + 3],
                        byArr[stData.iData + 4], byArr[stData.iData + 5],
                        byArr[stData.iData + 6], byArr[stData.iData + 7]};
                    stData.dData = BitConverter.ToDouble(bArr, 0);
                }

                // Appended before nextPos is set; if an exception occurs earlier, nothing is added
                // and nextPos keeps its value.
                m_arrIFDInfo.Add(stData);

                //Next file offset position
                nextPos = startPos + 12;

                brtn = true;
            }
            catch(Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return brtn;
        }

        /// <summary>
        /// Adds the other image's value at column x, row y to this image's value at the same place;
        /// the other image must cover that position.
        /// </summary>
        void SetSumDotData(int x, int y, clsPilatusTif cImgData)
        {
            double srcVal = getImgData(x, y);
            double covVal = cImgData.getImgData(x, y);
            double calculatedVal = srcVal + covVal;
            setImgData(x, y, calculatedVal);
        }

        /// <summary>
        /// Adds another image into this one pixel by pixel. The first call on an object without
        /// data adopts the other image's size, file list, offset, pixel width, byte order and type
        /// and drops the directory entries; later calls record only the other image's first file
        /// name. The loop uses this image's Width and Height, and an exception returns false,
        /// possibly after some pixels were already added.
        /// </summary>
        public bool SumImgData(clsPilatusTif cImgData)
        {
            bool bRtn = false;

            ErrMsg = "";
            ErrTrace = "";

            Stopwatch sw = new Stopwatch();

            try
            {
                sw.Start();

                if (isNullDataArr())
                {
                    createDataArr(cImgData.Width, cImgData.Height);
                    Height = cImgData.Height;
                    Width = cImgData.Width;
                    Size = cImgData.Size;
                    // The list is copied, so names added here later do not change the source
                    // image's list.
                    m_arrFileName = new List<string>(cImgData.m_arrFileName.ToArray());
                    Offset = cImgData.Offset;
                    DataByte = cImgData.DataByte;
                    ByteOrder = cImgData.ByteOrder;
                    BiteOrder = cImgData.BiteOrder;
                    DataType = cImgData.DataType;
                    // Entries are dropped; a directory for writing must be rebuilt with SetIFDInfo
                    // before SetImgByteData.
                    IFDInfoDatas = null;

                    InitData();
                }
                else
                {
                    // Throws if the other image has no file names, which happens before any pixel
                    // is changed.
                    m_arrFileName.Add(cImgData.m_arrFileName[0]);
                }

                for (int i = 0; i < Height; i++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        SetSumDotData(x, i, cImgData);
                    }
                }

                // The range is recomputed from the summed grid.
                setDataMaxMin();

                sw.Stop();
                sw = null;

                bRtn = true;
            }
            catch(Exception ex)
            {
                ErrMsg = ex.Message;
                ErrTrace = ex.StackTrace;
            }

            return bRtn;
        }

        /// <summary>
        /// Divides every pixel by iFileNum, usually the number of images added by SumImgData; i
        /// runs over columns and x over rows, the same (x, y) order SetSumDotData uses. Example:
        /// three images whose summed pixel is 300 give 100.
        /// </summary>
        public void AveImgData(int iFileNum)
        {
            for (int i = 0; i < Width; i++)
            {
                for (int x = 0; x < Height; x++)
                {
                    double dCalVal = 0;
                    dCalVal = getImgData(i, x);
                    dCalVal = dCalVal / iFileNum;
                    setImgData(i, x, dCalVal);
                }
            }
            //중첩 이미지 데이터 Max, Min 값
            DataMax = DataMax / iFileNum;
            // The range is scaled rather than recomputed, so a summed DataMax of 900 over 3 files
            // becomes 300. The division is in double, so an iFileNum of 0 gives infinity or NaN
            // instead of an exception.
            DataMin = DataMin / iFileNum;
        }


        //----------------------------------------------------------
        // Biteorder Mode Check
        //----------------------------------------------------------
        string GetBiteOrder(int iByteOrder)
        {
            // Returns the same text GetHeaderInfo stores in BiteOrder for 0 and 1, and an empty
            // string for anything else.
            string sOrder = "";

            if (iByteOrder == 0)
                sOrder = "Intel";
            else if (iByteOrder == 1)
                sOrder = "Motorola";

            return sOrder;
        }

        ulong GetSize(int iDataByte, int iWidth, int iHeight, long lOffset)
        {
            ulong ulSize = 0;
            // File size is pixel bytes plus header offset, for example 4 * (487 * 195) + 4096 =
            // 383,956; the product is formed in int before widening, so it must stay below
            // Int32.MaxValue.
            ulSize = (ulong)(iDataByte * (iWidth * iHeight)) + (ulong)lOffset;
            return ulSize;
        }

        /// <summary>
        /// Sets the text of the IFD_TAG[12] entry to sModel, and creates the entry if it is
        /// missing; sModel must not be null because its Length is used.
        /// </summary>
        public void SetOutputModel(string sModel)
        {
            int iIndex = -1;
            List<int> arrTemp = new List<int>();
            // Finds every entry whose tag matches IFD_TAG[12], and only the first one is updated.
            arrTemp = m_arrIFDInfo.Select((item, index) => new { Index = index, Value = item }).Where(item => item.Value.stTag.iId == IFD_TAG[12].iId).Select(item => item.Index).ToList();

            stIFDData cInfo;
            if (arrTemp.Count == 0)
            {
                cInfo = new stIFDData();
                cInfo.stTag = new stIFDTag();
                cInfo.stTag.iId = IFD_TAG[12].iId;
                cInfo.stTag.sTag = IFD_TAG[12].sTag;
                cInfo.iDataType = 2;
                cInfo.iDataNum = sModel.Length;
                // The text is written at offset 0x3E, the same offset SetIFDInfo uses for
                // IFD_TAG[12].
                cInfo.iData = 0x003e;
                cInfo.sData = sModel;
                // Inserting before the first larger ID keeps the list in ascending tag order,
                // which SetImgByteData writes out as it stands; if there is no larger ID, the
                // entry goes last.
                int iInsert = m_arrIFDInfo.FindIndex(item => item.stTag.iId > IFD_TAG[12].iId);
                if (iInsert < 0)
                    m_arrIFDInfo.Add(cInfo);
                else
                    m_arrIFDInfo.Insert(iInsert, cInfo);
            }
            else
            {
                iIndex = arrTemp[0];
                cInfo = new stIFDData();
                cInfo = m_arrIFDInfo[iIndex];
                cInfo.iDataType = 2;
                cInfo.iDataNum = sModel.Length;
                cInfo.iData = 0x003e;
                cInfo.sData = sModel;
                // The changed entry is put back at the same index, so the entry order does not
                // change.
                m_arrIFDInfo.RemoveAt(iIndex);
                m_arrIFDInfo.Insert(iIndex, cInfo);
            }
        }
    }
}
