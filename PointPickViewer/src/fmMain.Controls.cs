/*
 * Holds the main window's helpers and event handlers: value labels, a newest-first log, checking
 * and applying the point and display-range settings, the output dialog, remote trace commands, and
 * timers. Settings applied by btnSetCondition_Click are stored in shared fields such as m_dPoint,
 * m_bLimitRange and m_stEntryMainRange, then SetShowRange, SetPointData and SetData refresh the
 * views from them. Plot3d asks for ranges and options through fmPlotSetting, Set3dData loads the
 * selected files into _cPython row by row, and BeginPrc_ShowPlot then draws them. Remote commands
 * are moved onto the UI thread and raise m_bTrace, which makes tmDraw_Tick skip its periodic
 * monitoring and plot preparation.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;
using RemoteTrance;
using RemoteTranceObject;
using clsImgAggrPrj;

namespace PointPickViewer
{
	public partial class fmMain : Form
	{
		#region メソッド
		/// <summary>
		/// Shows the output type name followed by a colon. DEF_STR is shown instead when bDef is
		/// true or the type is None.
		/// </summary>
		private void lblH_Q_SetText(clsImgAggrPrj.emOutputType emType, bool bDef = false)
		{
			string sValue = DEF_STR;
			if (!bDef)
			{
				if (!emType.Equals(clsImgAggrPrj.emOutputType.None))
				{
					sValue = GetOutputTypeString(emType) + ":";
				}
			}
			lblH_Q.Text = sValue;
		}

		private void lblQI_SetText(double dValue, bool bQ, bool bDef = false)
		{
			string sValue = DEF_STR;
			Label lbl = null;
			Label lbl_H = null;
			if (bQ)
			{
				lbl = lblQ;
				lbl_H = lblH_Q;
			}
			else
			{
				lbl = lblI;
				lbl_H = lblH_I;
			}
			if (!bDef)
			{
				sValue = dValue.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(17));
			}
			lbl.Text = sValue;
			// Value label starts NUM_CHT_MAIN_STEP pixels to the right of the header's right edge.
			lbl.Left = lbl_H.Left + lbl_H.Width + fmMain.NUM_CHT_MAIN_STEP;
			lbl = null;
			lbl_H = null;
		}

		private void lblTransmittance_SetVisible(bool bVisible)
		{
			lblH_Transmittance.Visible = bVisible;
			lblTransmittance.Visible = bVisible;
		}

		/// <summary>
		/// Uses the same layout rule as lblQI_SetText, with precision format 5 for transmittance.
		/// </summary>
		private void lblTransmittance_SetText(double dTransmittance, bool bDef = false)
		{
			string sValue = DEF_STR;
			if (!bDef)
			{
				sValue = dTransmittance.ToString(clsImgAggrPrj.clsCommonUtil.getFormatToString(5));
			}
			lblTransmittance.Text = sValue;
			lblTransmittance.Left = lblH_Transmittance.Left + lblH_Transmittance.Width + fmMain.NUM_CHT_MAIN_STEP;
		}

		public void lblDisplayPlot_SetVisible(bool bVisible)
		{
			lblDisplayPlot.Visible = bVisible;
		}

		private void lblPlotMax_SetText(int iNum)
		{
			lblPlotMax.Text = iNum.ToString();
		}

		/// <summary>
		/// The range is stored zero-based and shown one-based with four digits. For example, Min=4
		/// and Max=9 shows "0005-0010". A negative Min is shown as "0001", and a negative Max
		/// leaves the end open, as in "0005-". Without a range limit the text is "All".
		/// </summary>
		private void lblDisplayRange_SetText()
		{
			string sText = "All";
			if (m_bLimitRange)
			{
				int iMinNum = m_stEntryMainRange.Min;
				int iMaxNum = m_stEntryMainRange.Max;
				if (iMinNum < 0)
				{
					iMinNum = 0;
				}

				string sNumS = string.Format("{0:0000}", iMinNum + 1);
				string sNumE = "";
				if (iMaxNum >= 0)
				{
					sNumE = string.Format("{0:0000}", iMaxNum + 1);
				}

				sText = sNumS + "-";
				if (sNumE.Length > 0)
				{
					sText += sNumE;
				}
			}
			lblDisplayRange.Text = sText;
		}

		/// <summary>
		/// Puts the newest entry at the top by prepending it to the existing text. CRLF is appended
		/// only when the message contains none anywhere, so a message with an inner CRLF gets no
		/// trailing one.
		/// </summary>
		private void txtLog_SetLog(string sLog)
		{
			string sDate = clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff");
			if (sLog.IndexOf("\r\n") < 0)
			{
				sLog += "\r\n";
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(string.Format("{0} {1}", sDate, sLog));
			sb.Append(txtLog.Text);
			txtLog.Text = sb.ToString();
		}

		private void txtDebug_SetLog(string sLog)
		{
			string sDate = "";

			sDate = clsImgAggrPrj.clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss.fff");
			if (sLog.IndexOf("\r\n") < 0)
			{
				sLog += "\r\n";
			}
			// Same prepend and CRLF rule as txtLog_SetLog, applied to the debug box.
			txtDebug.Text = sDate + " " + sLog + txtDebug.Text;
		}

		/// <summary>
		/// Collects every failed check into retErr instead of stopping at the first one. A last
		/// value of 0 means an open end, so start 5 with last 3 fails, while start 5 with last 0
		/// passes.
		/// </summary>
		private bool CheckSetConditionEntry(ref string retErr)
		{
			bool bRes = true;
			retErr = "";
			if (Decimal.ToDouble(ntbPoint.Value) == 0)
			{
				retErr += "- Please enter a value greater than 0.\r\n";
				bRes = false;
			}
			if (rdbDisplayRange.Checked)
			{
				int iStart = (int)nudDisplayStart.Value;
				int iLast = (int)nudDisplayLast.Value;
				if (iLast > 0 && iLast < iStart)
				{
					retErr += "- The display range entered is invalid.\r\n";
					bRes = false;
				}
			}
			return bRes;
		}

		/// <summary>
		/// Validates the entries first and only then locks the UI. Point and range are stored in
		/// both the working and the entry fields.
		/// </summary>
		private void btnSetCondition_Click(object sender, EventArgs e)
		{
			string sErr = "";
			if (!CheckSetConditionEntry(ref sErr))
			{
				clsImgAggrPrj.clsCommonUtil.showMsg(sErr);
				return;
			}

			double dPoint = Decimal.ToDouble(ntbPoint.Value);
			pnlAction_SetVisible(true, "Drawing ...");
			LockControl(true);

			m_dPoint = dPoint;
			m_dEntryPoint = dPoint;
			m_bLimitRange = rdbDisplayRange.Checked;
			m_stEntryMainRange = new stIntRange();
			if (m_bLimitRange)
			{
				// Converts the one-based inputs to zero-based values. Start 1 with last 0 gives
				// Min 0 and Max -1, and lblDisplayRange_SetText shows that Max as an open end.
				m_stEntryMainRange = new stIntRange((int)nudDisplayStart.Value - 1, (int)nudDisplayLast.Value - 1);
			}

			SetShowRange();

			clsImgAggrPrj.clsGuiUtil.lbl_SetTextDouble(lblPoint, m_dPoint, clsImgAggrPrj.clsCommonUtil.getFormatToString(7));
			lblDisplayRange_SetText();

			// RowEnter is detached while SetPointData and SetData refill the data, so row changes
			// made during the refill do not run dgvFileList_RowEnter. It is reattached afterwards.
			dgvFileList.RowEnter -= dgvFileList_RowEnter;
			SetPointData();
			SetData();
			dgvFileList.RowEnter += dgvFileList_RowEnter;

			LockControl(false);
			pnlAction_SetVisible(false);

			string sLog = "";
			sLog = "SetPoint --> ";
			sLog += "Pt=" + m_dPoint.ToString() + ", ";
			sLog += "File=" + _cThread.PlotDatas.Length.ToString() + "\r\n";
			txtLog_SetLog(sLog);
		}

		/// <summary>
		/// Does nothing without loaded plot files. The dialog is told whether point-pick data
		/// exists.
		/// </summary>
		private void btnOutput_Click(object sender, EventArgs e)
		{
			if (_cThread.PlotDatas.Length == 0)
			{
				clsImgAggrPrj.clsCommonUtil.showMsg("No data.");
				return;
			}
			bool bPointPickData = false;
			if (m_cPointData.arrData.Length != 0)
			{
				bPointPickData = true;
			}

			fmOutputDialog frmOD = new fmOutputDialog(bPointPickData);
			DialogResult dResult = frmOD.ShowDialog();
			int iOutput = 0;
			if (dResult.Equals(DialogResult.OK))
			{
				iOutput = frmOD.OutputItem;
			}
			// OutputItem is read before the dialog is disposed. On any result other than OK,
			// nothing is written.
			frmOD.Dispose();
			frmOD = null;

			if (!dResult.Equals(DialogResult.OK))
			{
				return;
			}

			string sErr = "";
			string sDef = "";
			// OutputItem is a bit mask: 1 = all data, 2 = point pick data, 4 = point pick image.
			// For example, 5 writes all data and the image. Every failure is added to sDef, and a
			// summary is always shown.
			if ((iOutput & 1) > 0)
			{
				if (!OutputAllData(ref sErr))
				{
					sDef += string.Format("All data: {0}\r\n", sErr);
				}
			}
			if ((iOutput & 2) > 0)
			{
				if (!OutputPointPickData(ref sErr))
				{
					sDef += string.Format("Point pick data: {0}\r\n", sErr);
				}
			}
			if ((iOutput & 4) > 0)
			{
				if (!OutputPointPickImage(ref sErr))
				{
					sDef += string.Format("Point pick image: {0}\r\n", sErr);
				}
			}

			clsImgAggrPrj.clsCommonUtil.showMsg(string.Format("All complate.\r\n\r\n{0}", sDef));
			SetStatusDone();
		}

		private void btnLog_Click(object sender, EventArgs e)
		{
			clsImgAggrPrj.clsGuiUtil.BeginUpdate(this);

			m_bLogShow = !m_bLogShow;
			form_ShowLog();

			clsImgAggrPrj.clsGuiUtil.EndUpdate(this);
		}

		private void btnLogClear_Click(object sender, EventArgs e)
		{
			txtLog.Text = "";
		}

		/// <summary>
		/// Fills _cPython with one row of Y values per file in m_stShowMainRange, plus the X labels
		/// and the file Ids.
		/// </summary>
		private void Set3dData()
		{
			if (_cThread.PlotDatas.Length > 0)
			{
				emDataMode emMode1 = emDataMode.Col1;
				emDataMode emMode2 = emDataMode.Col2;
				clsDblRange cRangeY = new clsDblRange(m_cMainYRange.Min, m_cMainYRange.Max);
				// For a log Y axis, nonzero bounds become their Log10 and a zero bound stays 0.
				// For example, Max=1000 becomes 3.
				if (m_bLogY)
				{
					emMode2 = emDataMode.LogCol2;
					if (cRangeY.Max != 0)
					{
						cRangeY.Max = Math.Log10(cRangeY.Max);
					}
					else
					{
						cRangeY.Max = 0;
					}
					if (cRangeY.Min != 0)
					{
						cRangeY.Min = Math.Log10(cRangeY.Min);
					}
					else
					{
						cRangeY.Min = 0;
					}
				}

				int iAllCount = 0;
				double dXRangeMax = Double.MaxValue;
				double dXRangeMin = Double.MinValue;
				// X bounds that checkDoubleValueEnable rejects become Double.MinValue or MaxValue.
				// Negative indices from GetIndexApproxQ then fall back to the first or last point.
				if (clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Min))
				{
					dXRangeMin = m_cMainXRange.Min;
				}
				if (clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(m_cMainXRange.Max))
				{
					dXRangeMax = m_cMainXRange.Max;
				}
				int iStart = m_stShowMainRange.Min;
				int iEnd = m_stShowMainRange.Max;
				// Clamps the end index to the last loaded file.
				if (iEnd >= _cThread.PlotDatas.Length)
				{
					iEnd = _cThread.PlotDatas.Length - 1;
				}

				List<int> lstId = new List<int>();
				_cPython.ResetData();
				int iStartIndex = 0;
				int iEndIndex = 0;
				List<float> LstAxis_x = new List<float>();
				List<float> LstAxis_x_logfilter = new List<float>();
				bool bLineChart = true;
				// A single-file range passes bLineChart=false to GetPlotData.
				if (iStart == iEnd)
				{
					bLineChart = false;
				}
				for (int ii = iStart; ii <= iEnd; ii++)
				{
					iStartIndex = GetIndexApproxQ(dXRangeMin, _cThread.PlotDatas[ii].arrData);
					iEndIndex = GetIndexApproxQ(dXRangeMax, _cThread.PlotDatas[ii].arrData);
					if (iStartIndex < 0)
					{
						iStartIndex = 0;
					}
					if (iEndIndex < 0)
					{
						iEndIndex = _cThread.PlotDatas[ii].arrData.Length - 1;
					}

					LstAxis_x.Clear();
					LstAxis_x_logfilter.Clear();
					// Both calls use the same index window and the same argument 5. The emMode2
					// values (Col2 or LogCol2) go to Python as this file's row. The Col1 values
					// fill LstAxis_x, which is rebuilt for every file.
					iAllCount = _cThread.PlotDatas[ii].GetPlotData(emMode2, iStartIndex, iEndIndex, 5, bLineChart, ref LstAxis_x_logfilter);
					_cThread.PlotDatas[ii].GetPlotData(emMode1, iStartIndex, iEndIndex, 5, bLineChart, ref LstAxis_x);
					
					float[] data_y = LstAxis_x_logfilter.ToArray();
					_cPython.SetData(data_y, cRangeY);
					lstId.Add(_cThread.PlotDatas[ii].Id);
				}
				// The X labels come from the first and last X values of the final file in the
				// loop, spaced over iAllCount, the count returned by that file's Y call.
				float[] fXVal = GetLabelFloatValueEquality((float)LstAxis_x[0], (float)LstAxis_x[LstAxis_x.Count - 1], iAllCount);
				// Log10 is applied after the labels are spaced linearly, so they are evenly spaced
				// in linear units and then shown as logs.
				if (m_bLogX)
				{
					float[] fTmp = new float[fXVal.Length];
					Array.Copy(fXVal, fTmp, fXVal.Length);
					for (int ii = 0; ii < fXVal.Length; ii++)
					{
						double dValue = fTmp[ii];
						dValue = Math.Log10(dValue);
						fXVal[ii] = (float)dValue;
					}
				}

				// Each Y entry is a file Id, in the same order as the rows added in the loop.
				_cPython.SetDataX(fXVal);
				_cPython.SetDataY(lstId);
			}

			return;
		}

		/// <summary>
		/// Returns true only when the dialog is accepted and drawing has started. It refuses while
		/// the Python plot window is still open.
		/// </summary>
		private bool Plot3d()
		{
			bool bRes = false;
			if (_cPython.DisplayWindow)
			{
				clsImgAggrPrj.clsCommonUtil.showMsg(string.Format("Close the plot window once."));
				return bRes;
			}

			if (_cThread.PlotDatas.Length > 0)
			{
				bool bDraw = false;
				// A drawing is allowed when the range starts at 0, or when its start is below the
				// number of loaded files.
				if (m_stShowMainRange.Min == 0d)
				{
					bDraw = true;
				}
				else if (m_stShowMainRange.Min > 0d && _cThread.PlotDatas.Length > m_stShowMainRange.Min)
				{
					bDraw = true;
				}
				if (bDraw)
				{
					int iPyStartIndex = m_stShowMainRange.Min;
					int iPyEndIndex = m_stShowMainRange.Max;
					if (iPyStartIndex != 0 || iPyEndIndex != 0)
					{
						if (iPyStartIndex > 0)
						{
							iPyStartIndex = iPyStartIndex + 1;
						}
						if (iPyEndIndex > 0)
						{
							iPyEndIndex = iPyEndIndex + 1;
						}
					}

					double dXStart = m_cMainXRange.Min;
					double dXEnd = m_cMainXRange.Max;

					// Runs before the dialog's starting Y values are read from m_cMainYRange.
					SetRangeYMaxMin(m_cYRangeReset.Max, m_cYRangeReset.Min);
					double dYStart = m_cMainYRange.Min;
					double dYEnd = m_cMainYRange.Max;

					double dXResetMin = 0;
					double dXResetMax = 0;
					double dXLogMin = 0;
					double dXLogMax = 0;
					// GetAllRangeX returns the full X extent, which the dialog gets as its reset
					// range. If neither current X bound is usable, the full extent is also used as
					// the starting values.
					GetAllRangeX(ref dXResetMin, ref dXResetMax, ref dXLogMin, ref dXLogMax);
					clsDblRange cXRange = new clsDblRange(dXResetMin, dXResetMax);
					if (!clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(dXStart) && !clsImgAggrPrj.clsCommonUtil.checkDoubleValueEnable(dXEnd))
					{
						GetAllRangeX(ref dXStart, ref dXEnd, ref dXLogMin, ref dXLogMax);
					}

					fmPlotSetting frmPlot = new fmPlotSetting(cXRange, m_cYRangeReset, dXStart, dXEnd, dYStart, dYEnd, m_bLogX, m_bLogY, m_sColormap, m_bColormapReverse);
					int iPlotMode = 0;
					string sImagePath = "";
					DialogResult dResult = frmPlot.ShowDialog();
					if (dResult.Equals(DialogResult.OK))
					{
						// On OK, the accepted ranges, log flags and colormap choice are stored for
						// later plots.
						m_cMainXRange = new clsDblRange(frmPlot.XRangeStart, frmPlot.XRangeLast);
						m_cMainYRange = new clsDblRange(frmPlot.YRangeStart, frmPlot.YRangeLast);
						m_bLogX = frmPlot.LogX;
						m_bLogY = frmPlot.LogY;
						iPlotMode = frmPlot.PlotMode;
						sImagePath = frmPlot.ImagePath;
						m_sColormap = frmPlot.Colormap;
						m_bColormapReverse = frmPlot.ColormapReverse;
						string _ = frmPlot.TextPath;
					}
					else if (dResult.Equals(DialogResult.Cancel))
					{
						SetStatuslbl("The process was canceled.");
					}

					frmPlot.Dispose();
					frmPlot = null;

					if (!dResult.Equals(DialogResult.OK))
					{
						return bRes;
					}

					SetStatuslbl("Show plot...");
					// Set3dData must run after the new ranges and log flags are stored, because it
					// reads them.
					Set3dData();
					string sOutputType = GetStrOutputType(m_emOutputType);
					string sXLabel = "Frame number";
					string sYLabel = "I";

					// The "[log]" suffix for log X goes on the output-type text passed first. The
					// Y label gets its own suffix.
					if (m_bLogX)
					{
						sOutputType += "[log]";
					}
					if (m_bLogY)
					{
						sYLabel += "[log]";
					}
					string sColormap = m_sColormap;
					// A reversed colormap is requested by adding "_r" to its name.
					if (m_bColormapReverse)
					{
						sColormap = m_sColormap + "_r";
					}
					_cPython.BeginPrc_ShowPlot(sOutputType, sXLabel, sYLabel, m_bLogY, iPlotMode, sImagePath, sColormap);
					bRes = true;
				}
				else
				{
					clsImgAggrPrj.clsCommonUtil.showMsg("No data.");
				}
			}
			else
			{
				clsImgAggrPrj.clsCommonUtil.showMsg("No data.");
			}
			return bRes;
		}

		/// <summary>
		/// Maps the enum's integer value to a unit label, for example 1 gives "Q [nm-1]". None and
		/// e return an empty string.
		/// </summary>
		private string GetStrOutputType(clsImgAggrPrj.emOutputType emOutput)
		{
			string sRetType = "";
			string[] sType = new string[] { "Q [A-1]", "Q [nm-1]", "S [A-1]", "S [nm-1]", "d [A]", "d [nm]", "2Theta [degree]", "r [mm]" };
			if (!emOutput.Equals(clsImgAggrPrj.emOutputType.None) && !emOutput.Equals(clsImgAggrPrj.emOutputType.e))
			{
				sRetType = sType[(int)emOutput];
			}
			return sRetType;
		}

		private void btnAllPlot_Click(object sender, EventArgs e)
		{
			Boolean _ = Plot3d();
		}

		/// <summary>
		/// Empties the file list and grid, the point-pick data and its graph, and the file count.
		/// It resets the Y ranges to NaN and the show range to its default, then SetMainInfo
		/// refreshes the displayed info.
		/// </summary>
		private void btnListClear_Click(object sender, EventArgs e)
		{
			if (_cThread != null)
			{
				_cThread.ClearPlotFileList();
				dgvFileList_SetAll();
			}
			if (m_cPointData != null)
			{
				m_cPointData.ClearData();
				DrawPointPick();
			}
			clsImgAggrPrj.clsGuiUtil.lblFileNum_SetText(lblFileNum, dgvFileList, 0, true);
			m_cMainYRange = new clsDblRange(double.NaN, double.NaN);
			m_cYRangeReset = new clsDblRange(double.NaN, double.NaN);
			m_stShowMainRange = new stIntRange();
			SetMainInfo();
		}

		/// <summary>
		/// "Trace Start" starts the server, using "Process" and "marshal" when no names are
		/// configured. Other items are parsed back into commands and sent through the same handler
		/// as remote events. Only NewDataPoint carries a point and a file list.
		/// </summary>
		private void btnDebugSend_Click(object sender, EventArgs e)
		{
			if (cmbDebugCommand.SelectedIndex >= 0)
			{
				if (cmbDebugCommand.SelectedItem.ToString().Equals("Trace Start"))
				{
					string sProcessName = "Process";
					if (m_sProcessName.Length > 0)
					{
						sProcessName = m_sProcessName;
					}
					string sMarshal = "marshal";
					if (m_sProcessMarshal.Length > 0)
					{
						sMarshal = m_sProcessMarshal;
					}
					StartServer(sProcessName, sMarshal);
					return;
				}

				emRemoteTraceCommand emCmd = CLS_SERVER.GetCommandToString(cmbDebugCommand.SelectedItem.ToString());
				if (!emCmd.Equals(emRemoteTraceCommand.None))
				{
					double dPoint = 0;
					string[] sFileList = new string[0];
					if (emCmd.Equals(emRemoteTraceCommand.NewDataPoint))
					{
						dPoint = (double)ntbDebugPoint.Value;
						sFileList = GetDebugSendFile();
					}
					clsFileInfo.clsFileInfoEventArg arg = new clsFileInfo.clsFileInfoEventArg((int)emCmd, sFileList, dPoint);
					clsFileInfo_OnTrance(arg);
				}
			}
		}

		private void btnSlope_Click(object sender, EventArgs e)
		{
			Console.WriteLine("-->btnSlope_Click");
			return;
		}

		private void btnAtentionClose_Click(object sender, EventArgs e)
		{
			Console.WriteLine("-->btnAtentionClose_Click");
			pnlAtention_SetVisible(false);

			_bNoShowAtention = ckbNoShow.Checked;
		}

		/// <summary>
		/// Invoke blocks the caller until the command has finished on the UI thread.
		/// </summary>
		private void clsFileInfo_OnTrance(clsFileInfo.clsFileInfoEventArg e)
		{
			// Remote commands arrive on the channel's thread; they run on the UI thread.
			if (InvokeRequired)
			{
				Invoke(new clsFileInfo.CallEventHandler(clsFileInfo_OnTrance), e);
				return;
			}
			// m_bTrace stays true while the command runs, so tmDraw_Tick returns early and does
			// not overlap with it.
			m_bTrace = true;

			string sLog = "";
			string sCmd = GetCommandString(e.Command);
			sLog = "OnTrace --> ";
			sLog += "Cmd=" + sCmd + ", ";
			sLog += "Pt=" + e.Point.ToString() + ", ";
			sLog += "File=" + e.FileList.Length.ToString() + "\r\n";
			txtLog_SetLog(sLog);

			ReceiveCommand(e.Command, e.Point, e.FileList);
			m_bTrace = false;

			return;
		}

		/// <summary>
		/// Item text must match the command enum names, because btnDebugSend_Click parses the
		/// selected text back with GetCommandToString. "Trace Start" is handled on its own.
		/// </summary>
		private void cmbDebugCommand_SetItem()
		{
			clsImgAggrPrj.clsGuiUtil.BeginUpdate(cmbDebugCommand);
			cmbDebugCommand.Items.Clear();
			cmbDebugCommand.Items.Add("Trace Start");
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.FileReceived.ToString());
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.ResetData.ToString());
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.NewDataPoint.ToString());
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.ResetDataPoint.ToString());
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.ReceiveDataPoint.ToString());
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.PointChanged.ToString());
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.DelPointList.ToString());
			cmbDebugCommand.Items.Add(emRemoteTraceCommand.MonitorFile.ToString());
			clsImgAggrPrj.clsGuiUtil.EndUpdate(cmbDebugCommand);
		}

		private void rdbDisplay_ChecedChanged(object sender, EventArgs e)
		{
			pnlDisplayRange.Enabled = rdbDisplayRange.Checked;
		}

		/// <summary>
		/// Builds the switch value as a bit mask: point pick = 1, transmittance = 2. Both together
		/// give 3.
		/// </summary>
		private void ckbGraphSwitch_CheckedChanged(object sender, EventArgs e)
		{
			int iSw = 0;
			if (ckbSwitchPointPick.Checked)
			{
				iSw += 1;
			}
			if (ckbSwitchTransmittance.Checked)
			{
				iSw += 2;
			}
			m_emGraphSwitch = (emGraphSwitch)iSw;

			DrawPointPick();
		}

		/// <summary>
		/// Handlers are detached so that setting the checks does not redraw the graph. The checks
		/// follow bits 1 and 2 of m_emGraphSwitch.
		/// </summary>
		private void ckbGraphSwitch_Set(emGraphSwitch emSwitch)
		{
			ckbSwitchPointPick.CheckedChanged -= ckbGraphSwitch_CheckedChanged;
			ckbSwitchTransmittance.CheckedChanged -= ckbGraphSwitch_CheckedChanged;

			clsImgAggrPrj.clsGuiUtil.BeginUpdate(pnlGraphSwitch);
			ckbSwitchPointPick.Checked = false;
			ckbSwitchTransmittance.Checked = false;
			if (((int)m_emGraphSwitch & 1) > 0)
			{
				ckbSwitchPointPick.Checked = true;
			}
			if (((int)m_emGraphSwitch & 2) > 0)
			{
				ckbSwitchTransmittance.Checked = true;
			}
			clsImgAggrPrj.clsGuiUtil.EndUpdate(pnlGraphSwitch);

			ckbSwitchPointPick.CheckedChanged += ckbGraphSwitch_CheckedChanged;
			ckbSwitchTransmittance.CheckedChanged += ckbGraphSwitch_CheckedChanged;
		}

		/// <summary>
		/// The form is 1000 pixels wide, widened by the log box width plus 15 when the log is
		/// shown. The action panel is centred over the chart, and the attention panel is placed 30
		/// pixels from the right and 150 pixels from the bottom.
		/// </summary>
		private void form_ShowLog()
		{
			clsImgAggrPrj.clsGuiUtil.BeginUpdate(this);

			int iWidth = 1000;
			if (m_bLogShow)
			{
				iWidth = iWidth + txtLog.Width + 15;
			}
			this.Width = iWidth;

			pnlAction.Left = (this.Width - pnlAction.Width) / 2;
			pnlAction.Top = pnlChart.Top + (pnlChart.Height - pnlAction.Height) / 2;

			btnLogClear.Enabled = m_bLogShow;

			pnlAtention.Left = this.Width - pnlAtention.Width - 30;
			pnlAtention.Top = this.Height - pnlAtention.Height - 150;

			clsImgAggrPrj.clsGuiUtil.EndUpdate(this);
		}

		private void mnOutputToolStripMenuItem_Click(object sender, EventArgs e)
		{
			btnOutput_Click(null, null);
		}

		/// <summary>
		/// Ignored while monitoring. Opens a multi-select dialog for .dat files, and an error is
		/// shown only if the selection fails with a message.
		/// </summary>
		private void mnOpenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_bMonitor)
			{
				return;
			}

			string[] sPath = null;
			string sErr = "";
			if (clsImgAggrPrj.clsGuiUtil.selectFileMulti("dat file(*.dat)|*.dat", "", ref sPath, ref sErr))
			{
				if (sPath.Length > 0)
				{
					SetFileList(sPath);
				}
			}
			else
			{
				if (sErr.Length > 0)
				{
					clsImgAggrPrj.clsCommonUtil.showMsg(sErr);
				}
			}
		}

		private void mnCloseToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void mnAboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			List<string> lstAuther = new List<string>();
			string sAuther = "Created by A. Sample and B. Sample and C. Sample and D. Sample";
			lstAuther.Add(sAuther);

			sAuther = "Copyright (C) Example Research Group, 2017 - ";
			lstAuther.Add(sAuther);

			List<string> lstOtherInfo = new List<string>();
			string sCaption = "---------------------------------------------";
			lstOtherInfo.Add(sCaption);
			sCaption = "PointPickViewer uses the following system";
			lstOtherInfo.Add(sCaption);

			sCaption = "";
			lstOtherInfo.Add(sCaption);
			sCaption = "- Python 3.9 (https://www.python.org/)";
			lstOtherInfo.Add(sCaption);
			sCaption = "   Copyright (C) 2001-2020 Python Software Foundation; All Rights Reserved";
			lstOtherInfo.Add(sCaption);
			sCaption = "- Python.NET (https://github.com/pythonnet/pythonnet)";
			lstOtherInfo.Add(sCaption);
			sCaption = "   Copyright (C) 2006-2021 the contributors of the Python.NET project";
			lstOtherInfo.Add(sCaption);

			fmAbout frm = new fmAbout(Color.MediumBlue, APP_NAME, APP_VERSION, lstAuther.ToArray(), lstOtherInfo.ToArray());
			frm.Text = "About";
			frm.ShowDialog(this);
			frm.Dispose();
		}

		/// <summary>
		/// Finds the first m_arrMenuItem entry whose MenuName equals the clicked item's Name. If
		/// its recorded Pid is running, that process's main window is brought forward. Otherwise,
		/// or if the process cannot be obtained, Exe is started with Args and the new Pid is
		/// recorded.
		/// </summary>
		private void MenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
			string sName = menuItem.Name;
			int[] iIndex = m_arrMenuItem
						.Select((item, index) => new { Index = index, Value = item })
						.Where(item => (item.Value.MenuName == sName))
						.Select(index => index.Index)
						.ToArray();
			if (iIndex == null || iIndex.Length == 0)
			{
				return;
			}
			if (iIndex[0] < 0 || iIndex[0] >= m_arrMenuItem.Length)
			{
				return;
			}
			int iIdx = iIndex[0];

			bool bOpen = false;
			if (clsImgAggrPrj.clsCommonUtil.checkProcessByPid(m_arrMenuItem[iIdx].Pid))
			{
				Process prc = clsImgAggrPrj.clsCommonUtil.getProcess(m_arrMenuItem[iIdx].Pid);
				if (prc == null)
				{
					bOpen = true;
				}
				else
				{
					clsImgAggrPrj.clsCommonUtil.activeProcess(prc.MainWindowHandle);
				}
			}
			else
			{
				bOpen = true;
			}
			if (bOpen)
			{
				Point pPosi = Location;
				string sArg = m_arrMenuItem[iIdx].Args;
				string sExe = m_arrMenuItem[iIdx].Exe;
				string sErr = "";
				string sOutput = "";
				int iPid = 0;
				if (clsImgAggrPrj.clsCommonUtil.startProcess(sExe, sArg, false, ref iPid, ref sOutput, ref sErr))
				{
					m_arrMenuItem[iIdx].Pid = iPid;
				}
				else
				{
					clsImgAggrPrj.clsCommonUtil.showMsg(sErr);
				}
			}
		}

		public void SetProgress(int iMax, int iMin)
		{
			tsProgress_Set(iMax, iMin);
		}

		public void VisibleProgress(bool bVisible)
		{
			tsProgress_Visible(bVisible);
		}

		public void UpdateProgress(int iValue)
		{
			tsProgress_Update(iValue);
		}

		private void tsProgress_Set(int iMax, int iMin)
		{
			tsProgress.Minimum = iMin;
			tsProgress.Maximum = iMax;
		}

		private void tsProgress_Visible(bool bVisible)
		{
			tsProgress.Visible = bVisible;
		}

		/// <summary>
		/// Refresh makes the status bar repaint at once, even while the UI thread is busy.
		/// </summary>
		private void tsProgress_Update(int iValue)
		{
			tsProgress.Value = iValue;
			sttStatus.Refresh();
		}

		public void tsStatus_SetText(string sStatus)
		{
			tsStatus.Text = sStatus;
			sttStatus.Refresh();
		}

		public void tsDebug_SetText(string sDebug)
		{
			tsDebug.Text = sDebug;
			sttStatus.Refresh();
		}

		private void tmDraw_TimeStart()
		{
			if (tmDraw.Enabled)
			{
				tmDraw.Enabled = true;
			}
			tmDraw.Start();
		}

		/// <summary>
		/// The timer counts ticks and does its work on every m_iDrawInterval-th tick. With an
		/// interval of 3, ticks 1 and 2 only update the count display, and tick 3 resets the count,
		/// reads the monitored directory, and starts plot preparation if trace files are pending.
		/// While tracing or already busy, it returns before stopping the timer, so ticks keep
		/// coming.
		/// </summary>
		private void tmDraw_Tick(object sender, EventArgs e)
		{
			bool bNext = true;
			if (m_bTrace)
			{
				return;
			}
			if (m_bAction)
			{
				return;
			}
			m_bAction = true;
			// Stopped while the work runs and restarted at the end, unless m_bMonitorStop was set
			// on an interval tick.
			tmDraw.Stop();
			m_iDrawCount += 1;
			lblDrawCount_Set(m_iDrawCount);
			if (m_iDrawCount.Equals(m_iDrawInterval))
			{
				m_iDrawCount = 0;

				if (m_bOnMonitor && CLS_MONITOR != null)
				{
					string[] arrPath = GetMonitorDirectry();
					string sLog = " -MonitorFile: " + arrPath.Length.ToString();
					txtLog_SetLog(sLog);
					_cThread.ReceiveData(arrPath);
				}
				if (_cThread.OnTraceFiles.Length > 0)
				{
					_cThread.BeginPrc_PreparePlot();
				}
				lblDrawCount_Set(0, true);
				if (m_bMonitorStop)
				{
					bNext = false;
				}
			}
			m_bAction = false;
			if (bNext)
			{
				tmDraw_TimeStart();
			}

			// Menus are re-enabled on every tick that runs while monitoring is off.
			if (!m_bMonitor)
			{
				SetMenuEnable(true);
			}
		}

		/// <summary>
		/// Refreshes the memory display on each tick.
		/// </summary>
		private void tmMemory_Tick(object sender, EventArgs e)
		{
			SetTotalMem("");
		}

		private void tmMonitor_Tick(object sender, EventArgs e)
		{
			return;
		}
		#endregion

		#region 破棄
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container before the base form's own disposal.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
