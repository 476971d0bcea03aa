/*
 * Shared enums and small structs for the image code: pixel data types, TIFF IFD tag positions,
 * counter file search keys, a message kind, IFD tag and entry records, and a helper that captures
 * the current managed thread id.
 */
using System;

namespace clsImgAggrPrj
{
    #region 列挙型
    /// <summary>
    /// 画像データ型
    /// </summary>
    public enum emDataType
    {
        None = 0,
        Short,
        Int,
        UnsignedInt,
        UnsignedShort,
        Double,
        Float,
        Long,
        UnsignedLong,
    }

    /// <summary>
    /// TIFF IFD タグ (clsPilatusTif.IFD_TAG の順)
    /// </summary>
    public enum emIFDIndex
    {
        /// <summary>
        /// Members count up from 0, so each value is a position in a tag list, not the TIFF numeric
        /// tag number. For example, ImageWidth is 1 here. Inserting a member shifts every later
        /// position.
        /// </summary>
        NewSubfileType = 0,
        ImageWidth,
        ImageLength,
        BitsPerSample,
        Compression,
        PhotometricInterpretation,
        Threshholding,
        CellWidth,
        CellLength,
        FillOrder,
        ImageDescription,
        Make,
        Model,
        StripOffsets,
        Orientation,
        SamplesPerPixel,
        RowsPerStrip,
        StripByteCounts,
        MinSampleValue,
        MaxSampleValue,
        XResolution,
        YResolution,
        PlanarConfiguration,
        GrayResponseUnit,
        GrayResponseCurve,
        ResolutionUnit,
        Software,
        DateTime,
        Artist,
        HostComputer,
        Predictor,
        ColorMap,
        ExtraSamples,
        SampleFormat,
        Copyright,
    }

    /// <summary>
    /// カウンタファイル検索キー
    /// </summary>
    public enum emCounterFileSearch
    {
        Id = 0,
        Name,
        No,
        FileName,
        /// <summary>
        /// emFileNo and emFilePath are aliases with the values of No (2) and FileName (3). ToString
        /// on 2 or 3 may therefore return either name, so compare values, not names.
        /// </summary>
        emFileNo = No,
        emFilePath = FileName,
    }

    /// <summary>
    /// メッセージ種別 (showMsg の kind として int で渡す)
    /// </summary>
    public enum emMsgIcon
    {
        /// <summary>
        /// Only Err exists. Its value 0 is the OK-button kind when passed to showMsg as an int.
        /// </summary>
        Err = 0,
    }
    #endregion

    #region 構造体
    /// <summary>
    /// TIFF IFD タグ
    /// </summary>
    public struct stIFDTag
    {
        public int iId;
        public string sTag;
    }

    /// <summary>
    /// TIFF IFD エントリ
    /// </summary>
    public struct stIFDData
    {
        public stIFDTag stTag;
        public int iDataType;
        public int iDataNum;
        public int iData;
        public string sData;
        public int iNumerator;
        public int iDenominator;
        public double dData;
    }

    /// <summary>
    /// スレッド情報
    /// </summary>
    public struct stThreadInfo
    {
        public int ThreadId;
    }
    #endregion

    #region スレッド情報 (clsThreadInfoUtil)
    public static class clsThreadInfoUtil
    {
        public static stThreadInfo GetThreadInfo()
        {
            stThreadInfo t = new stThreadInfo();
            // ManagedThreadId is the CLR's id for the thread, not the operating system thread id.
            // It is unique only among live threads of this process.
            t.ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            return t;
        }
    }
    #endregion
}
