/*
 * Private helpers for the main form. They keep the on-screen image, the statistics labels and the
 * histogram chart in step with the intensity data in _cIntensity, the per-index coordinate sets in
 * _cCoordinate and the per-index statistics in _arrHistogram. The code relies on one pairing
 * throughout: entry i of _arrHistogram goes with _cCoordinate.GetCoordinate(i), and after
 * GetEffectiveCoord removes masked pixels, the j-th remaining point goes with the j-th data,
 * Fluctuation, TestStatistic and DataPercentile entry of that histogram. Drawing always runs
 * LoadImage, which rebuilds the picture box bitmap, and then DrawImage. Threshold work runs in a
 * BackgroundWorker under fmProgress through SetProcess, and the worker functions append to shared
 * result lists that the caller owns.
 */
using NorleTor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Text.RegularExpressions;
using clsImgAggrPrj;

namespace AzimuthalIntensityHistogram
{
    public partial class fmMain : Form
    {
		#region private 関数
		/// <summary>
		/// Returns true only when all ten arguments exactly match the snapshot in _stBefCoordInfo.
		/// Each comparison uses Equals, so doubles must be bit-for-bit equal, and Double.Equals
		/// treats NaN as equal to NaN. A false result tells the caller that the cached coordinate
		/// data no longer fits the current settings.
		/// </summary>
		private bool CheckCoordinateInfo(PointF pfCenter, double dDistance, double dWavelength, double dHorizontal, double dVertical, double dPixWidth, double dPixHeight, double dPixPitch, int iImageWidth, int iImageHeight)
        {
			bool bRet = true;
			if (!pfCenter.Equals(_stBefCoordInfo.Center))
			{
				bRet = false;
			}
			if (!dDistance.Equals(_stBefCoordInfo.Distance))
            {
				bRet = false;
            }
			if (!dWavelength.Equals(_stBefCoordInfo.Wavelength))
            {
				bRet = false;
            }
			if (!dHorizontal.Equals(_stBefCoordInfo.Horizontal))
            {
				bRet = false;
            }
			if (!dVertical.Equals(_stBefCoordInfo.Vertical))
            {
				bRet = false;
            }
			if (!dPixWidth.Equals(_stBefCoordInfo.PixWidth))
            {
				bRet = false;
            }
			if (!dPixHeight.Equals(_stBefCoordInfo.PixHeight))
            {
				bRet = false;
            }
			if (!dPixPitch.Equals(_stBefCoordInfo.PixPitch))
            {
				bRet = false;
            }
			if (!iImageWidth.Equals(_stBefCoordInfo.ImageWidth))
            {
				bRet = false;
            }
			if (!iImageHeight.Equals(_stBefCoordInfo.ImageHeight))
            {
				bRet = false;
            }
			return bRet;
        }
		/// <summary>
		/// Fails when no coordinate has been collected in _arrThresholdCoord. retErr is cleared
		/// first, so on return it describes only this check.
		/// </summary>
		private bool CheckOutputMask(ref string retErr)
        {
			bool bRet = true;
			retErr = "";
			if(_arrThresholdCoord.Count == 0)
            {
				retErr += "- New masked pixel could not be added because no abnormal pixel values are found according to the current threshold." + "\r\n";
				bRet = false;
            }
			return bRet;
        }

		/// <summary>
		/// Does nothing and returns true unless _bWorkingImage is set and the working folder
		/// exists. A failure reported by the delete helper and a thrown exception both become one
		/// "- " prefixed line in retErr.
		/// </summary>
		private bool DeleteWorkingImage(ref string retErr)
        {
			bool bRet = true;
			retErr = "";
			if (_bWorkingImage && clsCommonUtil.chkDirExists(_sWorkingPath))
            {
				try
                {
					string sErr = "";
					bRet = clsCommonUtil.deleteDirectory(_sWorkingPath, true, ref sErr);
					if(!bRet)
                    {
						retErr += "- " + sErr + "\r\n";
                    }
                }
				catch(Exception e)
                {
					retErr += "- " + e.Message + "\r\n";
					bRet = false;
                }
            }
			return bRet;
        }

		/// <summary>
		/// A folder that already exists counts as success. Only a missing folder is created, and
		/// the helper's error text is passed back through retErr.
		/// </summary>
		private bool CreateWorkingFolder(ref string retErr)
        {
			retErr = "";
			bool bRet = true;
			if(!clsCommonUtil.chkDirExists(_sWorkingPath))
            {
				bRet = clsCommonUtil.createDirectory(_sWorkingPath, ref retErr);
            }
			return bRet;
        }
		/// <summary>
		/// Builds a name from the current date and time down to milliseconds, with any spaces
		/// removed and "_sum" appended. It retries until no .tif of that name exists in the working
		/// folder. The folder path is joined to the name with no separator added, so _sWorkingPath
		/// has to end with one. On a clash the loop spins until the clock moves on.
		/// </summary>
		private string SetWorkingFileHeader()
        {
			string sRet = "";
			bool bLoop = true;
			while (bLoop)
            {
				sRet = clsCommonUtil.getDate("yyyyMMdd", "HHmmssfff").Replace(" ", "") + "_sum";
				if (!clsCommonUtil.chkFileExists(_sWorkingPath + sRet + ".tif"))
                {
					bLoop = false;
                }
            }
			return sRet;
        }

		/// <summary>
		/// Each extension becomes one filter pair. For example, {"tif","png"} gives "tif
		/// file(*.tif)|*.tif|png file(*.png)|*.png".
		/// </summary>
		private bool GetFileToDialogBox(string sPath, string[] arrExt, bool bMulti, ref string[] retFiles, ref string retErr)
        {
			bool bRet = false;
			string sFilter = "";
			for(int i = 0; i < arrExt.Length; i++)
            {
				if(i > 0)
                {
					sFilter += "|";
                }
				sFilter += arrExt[i] + " file(*." + arrExt[i] + ")|*." + arrExt[i];
            }
			// Cleared before the dialog so a path from the caller is never handed back by mistake.
			retFiles = null;
			if (bMulti)
			{
				bRet = clsGuiUtil.selectFileMulti(sFilter, sPath, ref retFiles, ref retErr);
				if (bRet)
                {
					// Multi-selection results are put in order with the default string comparison,
					// so later steps treat the files in name order and not in click order.
					Array.Sort(retFiles);
                }
			}
			else
			{
				// Single selection still returns an array, a one-element one whose slot is filled
				// through the ref argument, so callers handle both modes the same way.
				retFiles = new string[1];
				bRet = clsGuiUtil.selectFileOne(sFilter, sPath, ref retFiles[0], ref retErr);
			}
			return bRet;
		}

		/// <summary>
		/// Redraws the main bitmap under the saved view transform, so zoom and pan are kept. The
		/// transform must be set before DrawImage, or the bitmap would be drawn unscaled at the
		/// origin.
		/// </summary>
		private void DrawImage()
        {
			Bitmap bmp = _cPictImage.MainBitmap();
			if (bmp == null)
            {
				return;
            }
			try
			{
				if (_cPictImage.MainMatrix != null)
				{
					_cPictImage.MainGraphics.Transform = _cPictImage.MainMatrix;
				}

				_cPictImage.MainGraphics.Clear(pbxMain.BackColor);
				_cPictImage.MainGraphics.DrawImage(bmp, 0, 0);
				// Refresh touches the control directly, so it runs only on the UI thread.
				// SetMainSize still runs in both cases.
				if (!InvokeRequired)
                {
					pbxMain.Refresh();
				}
				SetMainSize();

			}
			catch (Exception e)
			{
				clsCommonUtil.showMsg("DrawImage: " + e.Message + "\r\n"
									+ " --Trace: " + e.StackTrace);
			}
		}

		/// <summary>
		/// dScale is the target zoom in percent. It is turned into a factor relative to the current
		/// zoom and applied about the picture box centre. For example, 100 now and 150 requested
		/// gives a factor of 1.5. Any exception is swallowed, which leaves the view unchanged.
		/// </summary>
		private void DrawScaleImage(double dScale)
		{
			try
			{
                double iBefScale = _cPictImage.MainScale100;
                float fScale = (float)dScale / (float)iBefScale;
                int picW = pbxMain.Width / 2;
                int picH = pbxMain.Height / 2;

                pbxMain_SetScale(picW, picH, fScale);
			}
			catch (Exception)
            {
			}
		}

		private void SetMainSize()
		{
			_cPictImage.SetMainShowSize(pbxMain.Width, pbxMain.Height);
		}

		/// <summary>
		/// Moves a point from picture-box space into image space by adding the image margins.
		/// </summary>
		private Point ConvPoint(Point pos)
		{
			int x = pos.X + _cPictImage.MarginWidth;
			int y = pos.Y + _cPictImage.MarginHeight;

			return new Point(x, y);
		}

		private void SetMainLastMousePosition(int x, int y)
		{
			Point posNew = new Point(x, y);
			if (_posMainLastMsPos != posNew)
			{
				//座標更新
				_posMainLastMsPos = posNew;
			}
		}

		/// <summary>
		/// x and y are data coordinates. Data is stored row-first, so it is read as Data[y][x].
		/// Outside the data a value of 0 is shown with the error flag set. Nothing happens until
		/// intensity data is loaded.
		/// </summary>
		private void SetActualPosition(int x, int y)
		{
			if(_cIntensity.Data == null)
            {
				return;
            }
			// The panel updates are wrapped in BeginUpdate and EndUpdate so both labels repaint
			// once, in the explicit Refresh that follows.
			clsGuiUtil.BeginUpdate(pnlDataInfo);
			lblActPos_SetText(x, y);

			double dData = 0;
			bool bErr = true;
			if ((0 <= x && x < _cIntensity.DataWidth) && (0 <= y && y < _cIntensity.DataHeight))
			{
				dData = _cIntensity.Data[y][x];
				bErr = false;
			}
			lblDataIntensity_SetText(dData, bErr);
			clsGuiUtil.EndUpdate(pnlDataInfo);
			pnlDataInfo.Refresh();
		}
		/// <summary>
		/// Writes the current zoom into the numeric box and the trackbar only when it differs from
		/// the last value written. Both controls throw if the value is outside their Minimum and
		/// Maximum, which SetMainScaleMin sets.
		/// </summary>
		private void SetMainScale()
		{
			_iMainScale = _cPictImage.MainScale100;
			if(_iMainBeforeScale != _iMainScale)
			{
				_iMainBeforeScale = _iMainScale;
                nudScale.Value = _iMainScale;
                tbScale.Value = _iMainScale;
			}
		}
		/// <summary>
		/// Copies calibration values into the input controls. The cast to decimal and the
		/// NumericUpDown range checks mean a value outside a control's range throws.
		/// </summary>
		private void SetCalibrationFile(clsCalibration cCal)
		{
			nudCenterX.Value = (decimal)cCal.Center.X;
			nudCenterY.Value = (decimal)cCal.Center.Y;
			nudDistance.Value = (decimal)cCal.Distance;
			nudWavelength.Value = (decimal)cCal.WaveLength;
			nudHorizontal.Value = (decimal)cCal.SlopeH;
			nudVertical.Value = (decimal)cCal.SlopeV;
			nudPixWidth.Value = (decimal)cCal.PixWidth;
			nudPixHeight.Value = (decimal)cCal.PixHeight;
		}
		/// <summary>
		/// With bDef set, every label shows the DEF_STR or zero placeholders. Otherwise the values
		/// come from the loaded data, and several input files are shown as the first name plus a
		/// count, for example "a.tif ...3 files.".
		/// </summary>
		private void SetDataInfo(bool bDef = false)
		{
			string sFile = DEF_STR;
			string sMask = DEF_STR;
			int iDataWidth = 0;
			int iDataHeight = 0;
			PointF pfCenter = new PointF();
			int iMaxLength = 0;

			if(!bDef)
			{
				sFile = _cIntensity.Files[0];
				if(_cIntensity.Files.Length > 1)
                {
					sFile += string.Format(" ...{0} files.", _cIntensity.Files.Length);
				}
				sMask = _cIntensity.MaskFile;
				iDataWidth = _cCoordinate.Width;
				iDataHeight = _cCoordinate.Height;
				pfCenter = new PointF(_cCoordinate.Center.X, _cCoordinate.Center.Y);
				iMaxLength = _cCoordinate.Length;
			}

			lblString_SetText(lblFile, sFile, bDef);
			lblString_SetText(lblMask, sMask, bDef);
			lblSize_SeteText(iDataWidth, iDataHeight, bDef);
			lblCenter_SetText(pfCenter, bDef);
			// The index range shown is the first and last non-empty histogram, as found by
			// GetRangeHistogram.
			lblDataLength_SetText(iMaxLength, _iIndexStart, _iIndexLast, bDef);
		}

		private string GetHeaderText_ThresholdSignificant()
		{
			string sRet = DEF_STR;
            if (_bThreshold)
            {
				sRet = "Threshold:";
            }
			else
            {
				sRet = "Threshold:";

			}
			return sRet;
        }

		/// <summary>
		/// 円内の情報を表示する
		/// </summary>
		private void SetCircleInfo(clsHistogram cHist = null, int iCoordNum = 0, Point[] arrRemoveMaskCoord = null, bool bDef = false)
		{
			//Initialize
			double dMax = 0;
			// All values start at zero or empty so that a null, empty or default request clears
			// the labels instead of keeping old figures.
			double dMin = 0;
			List<Point> arrMax = new List<Point>();
			List<Point> arrMin = new List<Point>();
			int iEffectiveNum = 0;
			double dAverage = 0;
			double dStdDev = 0;
			double dThSig = 0;
			int iTargetNum = 0;

			// arrRemoveMaskCoord must be the mask-filtered coordinates, in the same order as the
			// histogram data. The indices from GetDataIndex are positions in that data and are
			// used to look up points. A maximum or minimum that occurs at several positions lists
			// every matching point.
			if (!bDef && cHist != null && cHist.DataCount > 0)
			{
				dMax = cHist.MaxData;
				dMin = cHist.MinData;
				int[] arrMaxIndex = cHist.GetDataIndex(dMax);
				int[] arrMinIndex = cHist.GetDataIndex(dMin);
                for (int i = 0; i < arrMaxIndex.Length; i++)
                {
					arrMax.Add(arrRemoveMaskCoord[arrMaxIndex[i]]);
				}
				for (int i = 0; i < arrMinIndex.Length; i++)
				{
					arrMin.Add(arrRemoveMaskCoord[arrMinIndex[i]]);
				}
				iEffectiveNum = cHist.DataCount;
				dAverage = cHist.Average;
				dStdDev = cHist.StdDev;
				lblThresholdSignificant_header.Text = GetHeaderText_ThresholdSignificant();
				// In threshold mode the target count is the number of entries whose fluctuation
				// exceeds _dDataThreshold. Otherwise it is the number whose test statistic exceeds
				// _dSignificant.
				if (_bThreshold)
				{
					dThSig = _dDataThreshold;
					iTargetNum = cHist.GetCountFluctuation(_dDataThreshold);
				}
				else
				{
					dThSig = _dSignificant;
					iTargetNum = cHist.GetCountTestStatistic(_dSignificant);
				}
			}

			lblDouble_SetText(lblCircleMax, dMax, bDef);
			lblDouble_SetText(lblCircleMin, dMin, bDef);
			lblCirclePos_SetText(lblMaxPos, arrMax.ToArray(), bDef);
			lblCirclePos_SetText(lblMinPos, arrMin.ToArray(), bDef);
			lblInt_SetText(lblCoordNum, iCoordNum, bDef);
			lblInt_SetText(lblEffectiveNum, iEffectiveNum, bDef);
			lblDouble_SetText(lblAverage, dAverage, bDef);
			lblDouble_SetText(lblStdDev, dStdDev, bDef);
			lblDouble_SetText(lblThresholdSignificant, dThSig, bDef);
			lblInt_SetText(lblTargetNum, iTargetNum, bDef);
		}

		/// <summary>
		/// 指定したしきい値の座標を取得する
		/// </summary>
		/// <param name="dThreshold"></param>
		/// <returns></returns>
		private Point[] GetThresholdCoord(double dThreshold)
        {
			// Collects, across all indices, the unmasked points whose fluctuation is strictly
			// above dThreshold, each point only once. The three count lists are rebuilt with one
			// entry per histogram index. The "real" count counts every hit, while the target count
			// counts only points not already found at an earlier index. For example, a pixel over
			// the threshold at indices 3 and 4 adds 1 and 1 to the real counts but 1 and 0 to the
			// target counts.
			List<Point> arrRet = new List<Point>();
			Stopwatch sw = new Stopwatch();
			sw.Start();
			long lCount = 0;
			_EffectiveCountArr = new List<int>();
			_ThresholdCountArr = new List<int>();
			_ThresholdRealCountArr = new List<int>();
			for (int i=0; i<_arrHistogram.Count; i++)
            {
				Point[] arrOriCoord = GetEffectiveCoord(_cCoordinate.GetCoordinate(i));
				lCount += _arrHistogram[i].DataCount;
				_EffectiveCountArr.Add(_arrHistogram[i].DataCount);
				int iTargetNum = 0;
				int iRealTargetNum = 0;
				for (int j = 0; j < _arrHistogram[i].DataCount; j++)
				{
					if(dThreshold < _arrHistogram[i].Fluctuation[j])
                    {
						iRealTargetNum++;
						// Duplicates are found by a linear search over a fresh array copy, so the
						// cost grows with the square of the number of hits.
						if(Array.IndexOf(arrRet.ToArray(), arrOriCoord[j]) < 0)
                        {
							arrRet.Add(arrOriCoord[j]);
							iTargetNum++;
						}
                    }
				}
				_ThresholdCountArr.Add(iTargetNum);
				_ThresholdRealCountArr.Add(iRealTargetNum);
			}
			// _EffectiveCount is the sum of DataCount over all indices, that is, the total of
			// unmasked points compared.
			_EffectiveCount = lCount;
			sw.Stop();
			sw = null;
			return arrRet.ToArray();
        }
		/// <summary>
		/// Same walk and de-duplication as GetThresholdCoord, but it tests TestStatistic against
		/// dSignificant and keeps no counts.
		/// </summary>
		private Point[] GetTestStatisticCoord(double dSignificant)
		{
			List<Point> arrRet = new List<Point>();
			Stopwatch sw = new Stopwatch();
			sw.Start();
			for (int i = 0; i < _arrHistogram.Count; i++)
			{
				Point[] arrOriCoord = GetEffectiveCoord(_cCoordinate.GetCoordinate(i));
				for (int j = 0; j < _arrHistogram[i].DataCount; j++)
				{
					if (dSignificant < _arrHistogram[i].TestStatistic[j] &&
						Array.IndexOf(arrRet.ToArray(), arrOriCoord[j]) < 0)
					{
						arrRet.Add(arrOriCoord[j]);
					}
				}
			}
			sw.Stop();
			sw = null;
			return arrRet.ToArray();
		}

		/// <summary>
		/// Background-worker form of the threshold scan. Unlike GetThresholdCoord it does not reset
		/// _EffectiveCountArr, _IndexArr, the count lists or the percentile lists, so the caller
		/// must clear them first. Empty indices are skipped, which means entry k of those lists
		/// belongs to histogram index _IndexArr[k], not to index k. A HashSet-style dictionary
		/// keeps the de-duplication at constant cost per hit.
		/// </summary>
		private Point[] funcGetThresholdCoord(object sender, System.ComponentModel.DoWorkEventArgs e, double dThreshold)
        {
			System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)sender;
			List<Point> arrRetPoint = new List<Point>();
			Dictionary<Point, int> dicPoint = new Dictionary<Point, int>();
			Stopwatch sw = new Stopwatch();
			sw.Start();

			string sCaption = "Get threshold coordinate...";
			// The progress message is a tab-separated string, for example "<max>120\t<cap>Get
			// threshold coordinate...\t<vis>". The maximum is the number of histograms, and
			// GetCaptionBackWorker pulls out the caption.
			string sMsg = string.Format("<max>{0}" + "\t" + "<cap>{1}" + "\t" + "<vis>", _arrHistogram.Count, sCaption);
			worker.ReportProgress(0, sMsg);

			//プログレス処理
			Thread.Sleep(10);


			int i;
			int j;
			Point[] arrEnableCoord = null;
			long lCount = 0;
			try
			{
				for (i = 0; i < _arrHistogram.Count; i++)
				{
					if(_arrHistogram[i].DataCount > 0)
                    {
						//キャンセル
						if (!clsGuiUtil.checkRunProcCancel(worker, e))
						{
							return null;
						}

						arrEnableCoord = GetEffectiveCoord(_cCoordinate.GetCoordinate(i));
						lCount += arrEnableCoord.Length;
						_EffectiveCountArr.Add(arrEnableCoord.Length);
						_IndexArr.Add(i);
						int iNewPointCount = 0;
						int iRealTargetNum = 0;
						int p60 = 0;
						int p70 = 0;
						int p80 = 0;
						for (j = 0; j < arrEnableCoord.Length; j++)
						{
							// The loop runs over arrEnableCoord.Length while reading the histogram
							// arrays by the same j. This relies on the histogram holding exactly
							// one entry per unmasked point.
							if (dThreshold < _arrHistogram[i].Fluctuation[j])
							{
								System.Diagnostics.Stopwatch sw2 = new System.Diagnostics.Stopwatch();
								sw2.Start();
								iRealTargetNum++;
								if (dicPoint.Count == 0)
								{
									dicPoint.Add(arrEnableCoord[j], 0);
									arrRetPoint.Add(arrEnableCoord[j]);
									iNewPointCount++;
								}
								else if (dicPoint.ContainsKey(arrEnableCoord[j]) == false)
								{
									dicPoint.Add(arrEnableCoord[j], 0);
									arrRetPoint.Add(arrEnableCoord[j]);
									iNewPointCount++;
								}
								sw2.Stop();
							}
							// Percentile counts cover every unmasked point at this index, whether
							// or not it passed the threshold.
							if (_arrHistogram[i].DataPercentile[j] > 0.6)
							{
								p60++;
							}
							if (_arrHistogram[i].DataPercentile[j] > 0.7)
							{
								p70++;
							}
							if (_arrHistogram[i].DataPercentile[j] > 0.8)
							{
								p80++;
							}
						}
                        _ThresholdCountArr.Add(iNewPointCount);
						_ThresholdRealCountArr.Add(iRealTargetNum);
						_Percentile_60.Add(p60);
						_Percentile_70.Add(p70);
						_Percentile_80.Add(p80);
						worker.ReportProgress(i + 1, sMsg);
						Thread.Sleep(10);
					}
				}
				// Set only when the loop finishes. After a caught exception the points gathered so
				// far are still returned, but _EffectiveCount keeps its earlier value.
				_EffectiveCount = lCount;
			}
			catch (Exception exp)
			{
				clsCommonUtil.showMsg("Err: " + exp.Message + "\r\nTrace: " + exp.StackTrace);
			}

			//最後に100%進捗状況を更新する
			sMsg = string.Format("<max>{0}" + "\t" + "<cap>{1}done." + "\t" + "<vis>", _arrHistogram.Count, sCaption);
			// A final report at the maximum count so the progress bar ends at 100% with "done."
			// added to the caption.
			worker.ReportProgress(_arrHistogram.Count, sMsg);
			Thread.Sleep(10);

			sw.Stop();
			sw = null;
			worker = null;

			return arrRetPoint.ToArray();
		}

		/// <summary>
		/// Same procedure and side effects as funcGetThresholdCoord, but a point counts as a hit
		/// when its TestStatistic exceeds dSignificant. The caption text is the same.
		/// </summary>
		private Point[] funcGetTestStatisticCoord(object sender, System.ComponentModel.DoWorkEventArgs e, double dSignificant)
		{
			System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)sender;
			List<Point> arrRetPoint = new List<Point>();
			Dictionary<Point, int> dicPoint = new Dictionary<Point, int>();
			Stopwatch sw = new Stopwatch();
			sw.Start();

			string sCaption = "Get threshold coordinate...";
			string sMsg = string.Format("<max>{0}" + "\t" + "<cap>{1}" + "\t" + "<vis>", _arrHistogram.Count, sCaption);
			worker.ReportProgress(0, sMsg);

			//プログレス処理
			Thread.Sleep(10);


			int i;
			int j;
			Point[] arrEnableCoord = null;
			long lCount = 0;
			try
			{
				for (i = 0; i < _arrHistogram.Count; i++)
				{
					if (_arrHistogram[i].DataCount > 0)
					{
						//キャンセル
						if (!clsGuiUtil.checkRunProcCancel(worker, e))
						{
							return null;
						}

						arrEnableCoord = GetEffectiveCoord(_cCoordinate.GetCoordinate(i));
						lCount += arrEnableCoord.Length;
						_EffectiveCountArr.Add(arrEnableCoord.Length);
						_IndexArr.Add(i);
						int iNewPointCount = 0;
						int iRealTargetNum = 0;
						int p60 = 0;
						int p70 = 0;
						int p80 = 0;
						for (j = 0; j < arrEnableCoord.Length; j++)
						{
							if (dSignificant < _arrHistogram[i].TestStatistic[j])
							{
								System.Diagnostics.Stopwatch sw2 = new System.Diagnostics.Stopwatch();
								sw2.Start();
								iRealTargetNum++;
								if (dicPoint.Count == 0)
								{
									dicPoint.Add(arrEnableCoord[j], 0);
									arrRetPoint.Add(arrEnableCoord[j]);
									iNewPointCount++;
								}
								else if (dicPoint.ContainsKey(arrEnableCoord[j]) == false)
								{
									dicPoint.Add(arrEnableCoord[j], 0);
									arrRetPoint.Add(arrEnableCoord[j]);
									iNewPointCount++;
								}
								sw2.Stop();
							}
							if (_arrHistogram[i].DataPercentile[j] > 0.6)
							{
								p60++;
							}
							if (_arrHistogram[i].DataPercentile[j] > 0.7)
							{
								p70++;
							}
							if (_arrHistogram[i].DataPercentile[j] > 0.8)
							{
								p80++;
							}
						}
						_ThresholdCountArr.Add(iNewPointCount);
						_ThresholdRealCountArr.Add(iRealTargetNum);
						_Percentile_60.Add(p60);
						_Percentile_70.Add(p70);
						_Percentile_80.Add(p80);
						worker.ReportProgress(i + 1, sMsg);
						Thread.Sleep(10);
					}
				}
				_EffectiveCount = lCount;
			}
			catch (Exception exp)
			{
				clsCommonUtil.showMsg("Err: " + exp.Message + "\r\nTrace: " + exp.StackTrace);
			}

			//最後に100%進捗状況を更新する
			sMsg = string.Format("<max>{0}" + "\t" + "<cap>{1}done." + "\t" + "<vis>", _arrHistogram.Count, sCaption);
			worker.ReportProgress(_arrHistogram.Count, sMsg);
			Thread.Sleep(10);

			sw.Stop();
			sw = null;
			worker = null;

			return arrRetPoint.ToArray();
		}

		/// <summary>
		/// Finds the first and the last index whose histogram has data. Both stay -1 when every
		/// histogram is empty. For example, counts {0,5,0,7,0} give 1 and 3.
		/// </summary>
		private void GetRangeHistogram(ref int retStart,
										ref int retLast)
        {
			retStart = -1;
			retLast = -1;
			for(int i=0;i<_arrHistogram.Count;i++)
            {
				if(_arrHistogram[i].DataCount > 0)
                {
					retStart = i;
					break;
                }
            }
			for (int i = _arrHistogram.Count-1; i >= 0; i--)
			{
				if (_arrHistogram[i].DataCount > 0)
				{
					retLast = i;
					break;
				}
			}
		}

		/// <summary>
		/// Keeps only the points whose mask byte is zero. The mask is read as [Y][X], and the input
		/// order is kept, which is what lets the j-th result line up with histogram entry j.
		/// </summary>
		private Point[] GetEffectiveCoord(Point[] arrCoord)
        {
			List<Point> arrRet = new List<Point>();
			for(int i=0;i<arrCoord.Length;i++)
            {
				if(_cIntensity.Mask[arrCoord[i].Y][arrCoord[i].X] == 0x00)
                {
					arrRet.Add(arrCoord[i]);
                }
            }
			return arrRet.ToArray();
        }

		/// <summary>
		/// Backgroundworkerから送られてくる進捗状況メッセージからキャプションを抜き出す
		/// </summary>
		/// <param name="sRecvMsg"></param>
		/// <returns></returns>
		private string GetCaptionBackWorker(string sRecvMsg)
		{
			// If several fields start with "<cap>", the last one wins. An empty string is returned
			// when none does.
			string sRet = "";
			string[] arrMsg = sRecvMsg.Split('\t');
			for (int i = 0; i < arrMsg.Length; i++)
			{
				if (Regex.IsMatch(arrMsg[i], "^<cap>"))
				{
					sRet = arrMsg[i].Replace("<cap>", "");
				}
			}
			return sRet;
		}
		private void SetCircleData(int iIndex)
        {
			try
            {
				if(_cCoordinate != null)
                {
					Point[] arrOriginal = _cCoordinate.GetCoordinate(iIndex);
					if (arrOriginal != null && arrOriginal.Length != 0)
                    {
						// Layer 0 is redrawn clean, then the index's points are painted in
						// translucent aqua (alpha 50) and placed as layer 1. Layer 1 is enabled
						// and reloaded so only the current index is highlighted.
						Bitmap bmp = _cPictImage.DrawArrangement(0, true);

						bmp = _cPictImage.DrawPoint(Color.FromArgb(50, Color.Aqua), arrOriginal, true, false, bmp);
						_cPictImage.DrawPostProcess(1, true, bmp);
						_cPictImage.EnableLayer = 1;
						LoadImage();

						// The statistics receive the raw point count and the mask-filtered points.
						// The filtered list is what lines up with the histogram data.
						SetCircleInfo(_arrHistogram[iIndex], arrOriginal.Length, GetEffectiveCoord(arrOriginal));

					}
				}
				// The chart is redrawn even when the index has no coordinates. Any exception in
				// this method is swallowed.
				DrawChart(iIndex);

			}
			catch(Exception)
            {
            }
		}

		/// <summary>
		/// Paints the points of every listed index in opaque gold on one copy of layer 0 and saves
		/// it as PNG. The bitmap is disposed on success and on failure, and errors are shown in a
		/// message box.
		/// </summary>
		private void SaveCircleData(int[] arrIndex, string sOutputPath, string sFileName)
        {
			Bitmap bmp = null;
			try
			{
				if (_cCoordinate != null)
				{
					bmp = _cPictImage.DrawArrangement(0, true);
					for (int i = 0; i < arrIndex.Length; i++)
                    {
						Point[] arrOriginal = _cCoordinate.GetCoordinate(arrIndex[i]);
                        if (arrOriginal != null && arrOriginal.Length != 0)
                        {
                            bmp = _cPictImage.DrawPoint(Color.FromArgb(255, Color.Gold), arrOriginal, true, false, bmp);
                        }
					}
					sOutputPath = clsCommonUtil.chkPathEnd(sOutputPath);
					bmp.Save(sOutputPath + sFileName, ImageFormat.Png);
					bmp.Dispose();
					bmp = null;
				}
			}
			catch (Exception e)
			{
				if (bmp != null)
				{
					bmp.Dispose();
				}
				clsCommonUtil.showMsg("SaveCircleData: " + e.Message);
			}
		}

		private Series GetSeriesHistogram(string sName, clsHistogram cHist)
        {
			Series ret = new Series(sName);

			for (int j = 0; j < cHist.DataCount; j++)
			{
				// Plots the data in stored order, with position j on the x-axis. PointWidth 1.0
				// makes adjacent columns touch.
				ret.Points.AddXY(j, cHist.GetData(j));
			}
			ret.ChartType = SeriesChartType.Column;
			ret.SetCustomProperty("PointWidth", "1.0");
			return ret;
		}

		private Series GetSeriesIntensity(string sName, clsHistogram cHist)
		{
			Series ret = new Series(sName);
			int v = 0;
			// Plots the data in reverse order, so the last entry sits at x=0. With DataCount 3,
			// x=0,1,2 take data[2], data[1] and data[0]. Colours are set by v, the plotted
			// position.
			for(int i=cHist.DataCount-1; i>=0; i--)
			{
				double dX = v;
				double dData = cHist.GetData(i);
				ret.Points.AddXY(dX, dData);
				Color c = Color.CornflowerBlue;
				if (_bThreshold)
                {
					// A limit of zero or less turns highlighting off. Otherwise entries strictly
					// above the active limit, fluctuation in threshold mode or test statistic
					// otherwise, are drawn red.
					if(_dDataThreshold > 0)
                    {
						if(cHist.Fluctuation[i] > _dDataThreshold)
                        {
							c = Color.Red;
                        }
                    }
                }
				else
                {
					if(_dSignificant > 0)
                    {
						if (cHist.TestStatistic[i] > _dSignificant)
						{
							c = Color.Red;
						}
					}
				}

				ret.Points[v].Color = c;
				v++;
			}
			ret.ChartType = SeriesChartType.Column;
			ret.SetCustomProperty("PointWidth", "1.0");
			return ret;
		}


		private void DrawChart(int iIndex)
		{
			clsGuiUtil.BeginUpdate(chtHistogram);
			try
			{
				chtHistogram.Series.Clear();
				chtHistogram.Legends.Clear();

				if (_arrHistogram[iIndex].DataCount > 0)
				{
					// The series name is the first input file name plus the index padded to four
					// digits, for example "sample_0007".
					string sSeriesName = string.Format("{0}_{1:0000}", 
										clsCommonUtil.getFileNameWithoutExtension(_cIntensity.Files[0]),
										iIndex);
					Series ser1 = GetSeriesIntensity(sSeriesName, _arrHistogram[iIndex]);

					chtHistogram.Series.Add(ser1);

					double xMax = _arrHistogram[iIndex].DataCount - 1;
					// With a single entry the range would be 0 to 0, so the maximum is raised to 1
					// to keep a valid axis.
					if(xMax == 0)
                    {
						xMax = 1;
                    }
					chtHistogram.ChartAreas[0].AxisX.Maximum = xMax;
					chtHistogram.ChartAreas[0].AxisX.Minimum = 0;
					chtHistogram.ChartAreas[0].AxisY.Maximum = _arrHistogram[iIndex].MaxData;

					// The lower y limit is one below the minimum, floored at zero. For example, a
					// minimum of 0.5 gives -0.5, which becomes 0.
					double dMin = _arrHistogram[iIndex].MinData - 1;
					if(dMin < 0)
                    {
						dMin = 0;
                    }
					chtHistogram.ChartAreas[0].AxisY.Minimum = dMin;

					chtHistogram_SetMajorInterval(_arrHistogram[iIndex].DataCount);
				}
			}
			catch (Exception e)
			{
				clsCommonUtil.showMsg(e.Message + " \r\n StackTrace: ");
			}
			// Placed after the try and catch so the chart update is always ended, even after an
			// error or for an empty histogram.
			clsGuiUtil.EndUpdate(chtHistogram);
		}
		private void SetImage(Bitmap bmp)
        {
			// Before the old image object is disposed, its view transform is kept in _mtxPrev so
			// the new image opens at the same zoom and pan.
			if (bmp != null && _cPictImage != null)
			{
				if (_cPictImage.MainMatrix != null)
				{
					_mtxPrev = _cPictImage.MainMatrix;
				}
				_cPictImage.Dispose();
			}


			_cPictImage = new clsImageFunc(bmp, bmp.Width, bmp.Height, 0, 0, _cIntensity.Mask);
			// _mtxPrev persists between calls, so once any transform has been seen every later
			// image reuses it. Only before that does the view start offset by the margin times the
			// scale.
			if (_mtxPrev != null)
			{
				_cPictImage.MainMatrix = _mtxPrev;
			}
			else
			{
				//余白半分表示とする
				double defMx = _cPictImage.MarginWidth * _cPictImage.MainScaleWidth;
				double defMy = _cPictImage.MarginHeight * _cPictImage.MainScaleHeight;
				_cPictImage.MovePicture((int)-defMx, (int)-defMy);
			}
		}

		/// <summary>
		/// 受け取ったBitmapを描画する
		/// </summary>
		public void LoadImage()
		{

			// The current graphics transform is copied into MainMatrix before the graphics object
			// is disposed. DrawImage later reapplies that matrix to the fresh graphics, so the
			// order matters.
			if (_cPictImage.MainGraphics != null)
			{
				try
				{
					//前のイメージの情報を保存しておく
					_cPictImage.MainMatrix = _cPictImage.MainGraphics.Transform;
				}
				catch (Exception e)
				{
					clsCommonUtil.showMsg("loadImage: " + e.Message);
				}
				finally
				{
					_cPictImage.MainGraphics.Dispose();
					_cPictImage.MainGraphics = null;
				}
			}

			// A new bitmap matching the picture box size replaces the old one, which is disposed.
			// This keeps the drawing surface in step after the control is resized.
			Bitmap bmpMain = new Bitmap(pbxMain.Width, pbxMain.Height);
			if (pbxMain.Image != null)
			{
				pbxMain.Image.Dispose();
				pbxMain.Image = null;
			}
			pbxMain.Image = bmpMain;

			_cPictImage.SetGraphics(Graphics.FromImage(pbxMain.Image));
			DrawImage();

		}



		/// <summary>
		/// 小さいほうのサイズに合わせて、最小の写真の縦横サイズを設定する
		/// </summary>
		private void SetMainScaleMin()
        {
			// Sets the smallest zoom so the longer side of the image, margins included, just fits
			// the matching side of the picture box. For example, 1000+2*100=1200 wide against a
			// box 600 wide gives 50%. When height is the longer side, the box height is used.
			if (_cShow == null)
            {
				return;
            }
			int picBoxLong = _cShow.WidthBase + _cShow.MarginWidth * 2;
			int picBoxShort = _cShow.HeightBase + _cShow.MarginHeight * 2;
			int imgLong = picBoxLong;
			double winLong = pbxMain.Width;

			if (picBoxLong < picBoxShort)
			{
				imgLong = picBoxShort;
				winLong = pbxMain.Height;
			}

			//倍率の最小を指定（比率は小さい方に合わせる）
			if (imgLong > 0)
			{
				double dPercent = (winLong / imgLong) * 100;
				dPercent = Math.Round(dPercent);
				PBX_MAIN_MIN_SCALE = (int)dPercent;

				tbScale.Minimum = (int)dPercent;
				nudScale.Minimum = (decimal)dPercent;
			}
		}


		/// <summary>
		/// 指定した色の画像を作成する
		/// </summary>
		/// <param name="clr"></param>
		/// <returns></returns>
		private Bitmap GetSampleBmp(Color clr)
        {
			// Makes a 15x10 swatch, a 13x8 block of the colour inside a one-pixel white border.
			Bitmap bmpRet = new Bitmap(15, 10);
			using (Graphics g = Graphics.FromImage(bmpRet))
			{
				using (SolidBrush brush = new SolidBrush(clr))
				{
					g.FillRectangle(new SolidBrush(Color.White), 0, 0, 15, 10);
					g.FillRectangle(brush, 1, 1, 13, 8);
				}
			}
			return bmpRet;
		}
		/// <summary>
		/// The status helpers share _sStatusMsg. SetStatuslbl stores the base text, for example
		/// "Set threshold", and SetStatusDone later shows "Set threshold Done.".
		/// </summary>
		private void SetStatusInterrupt()
		{
			string sMsg = _sStatusMsg + " interrupted.";
			tsStatus_SetText(sMsg);
		}

		private void SetStatusDone()
		{
			string sMsg = _sStatusMsg + " Done.";
			tsStatus_SetText(sMsg);
		}

		private void SetStatuslbl(string sMsg)
		{
			_sStatusMsg = sMsg;
			tsStatus_SetText(_sStatusMsg);
		}

		/// <summary>
		/// true enables the input panels and buttons and false disables them. SetProcess uses this
		/// to block edits while the worker runs.
		/// </summary>
		private void LockControl(bool bEnable)
        {
			pnlDataInfo.Enabled = bEnable;
			pnlScale.Enabled = bEnable;
			pnlIndex.Enabled = bEnable;
			grpCondition.Enabled = bEnable;
			pnlDataThreshold.Enabled = bEnable;
			btnStart.Enabled = bEnable;
			btnOutput.Enabled = bEnable;
        }

		/// <summary>
		/// Runs bwSet_DoWork inside a modal progress dialog with the inputs locked. It returns true
		/// only when the dialog ends with OK. On Cancel or Abort the active limit, threshold or
		/// significance according to _bThreshold, is put back to its saved previous value. Other
		/// dialog results leave the values and the status text alone.
		/// </summary>
		private bool SetProcess()
		{
			bool bRet = false;
			LockControl(false);

			fmProgress fmProg;

			fmProg = new fmProgress("Set threshold", bwSet_DoWork);

			DialogResult ret1 = fmProg.ShowDialog(this);
			switch (ret1)
			{
				case DialogResult.Cancel:
					if (fmProg.ErrMsg.Length > 0)
					{
						string sMsg = fmProg.ErrMsg + "\r\n" + fmProg.ErrTrace;
					}
					if (_bThreshold)
					{
						_dDataThreshold = _dBefThreshold;
					}
					else
					{
						_dSignificant = _dBefSignificant;
					}
					SetStatusInterrupt();
					break;
				case DialogResult.Abort:
					if (fmProg.ErrMsg.Length > 0)
					{
						string sMsg = fmProg.ErrMsg + "\r\n" + fmProg.ErrTrace;
					}
					if (_bThreshold)
					{
						_dDataThreshold = _dBefThreshold;
					}
					else
					{
						_dSignificant = _dBefSignificant;
					}
					SetStatusInterrupt();
					break;
				case DialogResult.OK:
					bRet = true;
					SetStatusDone();
					break;
			}
			// Written after every outcome so the box shows either the new or the restored
			// significance. The controls are unlocked only after that.
			nudSignificant.Value = (decimal)_dSignificant;
			LockControl(true);
			return bRet;
		}

		#endregion
	}
}
