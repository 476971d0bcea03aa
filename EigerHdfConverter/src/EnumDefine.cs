/*
 * Declares the shared enumerations: flag sets for output choices, single-choice text and image
 * formats, result and operation states, process search keys, named column indices and the order of
 * the Eiger HDF parameters.
 */
using System;
namespace NorleTor
{
	/// <summary>
	/// Values are powers of two so they combine with bitwise OR; for example Individual | Average
	/// is 5, and None (0) means nothing selected.
	/// </summary>
	[Flags]
	public enum emOutputUnit
	{
		None = 0,
		Individual = 1,
		Total = 2,
		Average = 4
	}

	[Flags]
	public enum OutputUnit
	{
		None = 0,
		Tif = 1,
		Cbf = 2,
		Csv = 4,
	}

	public enum emOutputTextType
	{
		/// <summary>
		/// None is -1, so it stays apart from the zero-based format values and is never confused
		/// with TabTxt.
		/// </summary>
		None = -1,
		TabTxt = 0,
		Csv = 1
	}

	public enum emOutputImageType
	{
		None = -1,
		Tif = 0,
		Cbf = 1
	}

	public enum emResultState
	{
		None = -1,
		Success = 0,
		Interruption = 1,
		Error = 2
	}

	public enum emSearchProcessParam
	{
		Id,
		Command,
		Pid
	}

	public enum emProcessClass
	{
		None,
		Target,
		MainData
	}

	public enum emOperationStatus
	{
		None = -1,
		InOperation = 0,
		Stop = 1,
		Error = 2
	}

	public enum emDatalistCol
	{
		chk = 0,
		datalist,
		entry
	}

	public enum emIndexCol
	{
		chk = 0,
		index
	}

	public enum emEigerHdfParameterIndex
	{
		Datalists = 0,
		DataNums,
		IncidentWavelength,
		BeamCenterX,
		BeamCenterY,
		BitDepthImage,
		BitDepthReadout,
		CountTime,
		Description,
		AutoSummation,
		Compression,
		CountrateCorrectionCountCutoff,
		DataCollectionDate,
		EigerFwVersion,
		FrameCountTime,
		FramePeriod,
		NImages,
		NTrigger,
		NumberOfExcludedPixels,
		PhotonEnergy,
		SoftwareVersion,
		TriggerMode,
		XPixelsInDetector,
		YPixelsInDetector,
		DetectorDistance,
		DetectorNumber,
		DetectorReadoutTime,
		FrameTime,
		PixelMaskApplied,
		SensorMaterial,
		SensorThickness,
		ThresholdEnergy,
		XPixelSize,
		YPixelSize,
		/// <summary>
		/// Count follows the last parameter, so its value equals the number of parameters before
		/// it, 34.
		/// </summary>
		Count
	}
}
