using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AzimuthalIntensityHistogram
{
	public partial class fmMain : Form
	{
		private void _StartProcess()
		{
			string[] arrImage = dgvImage_GetFile();
			// The mask path is captured before loading and written back at the end, so _sMaskFile
			// matches the mask used for this load.
			string sBeforeMask = _sMaskFile;
			_cIntensity = new clsDataIntensity();
			_cShow = null;
			if (_cPictImage != null)
			{
				_cPictImage.Dispose();
			}
			_cPictImage = null;
			SetStatuslbl("Load image...");
			if (!_cIntensity.LoadImageData(arrImage, sBeforeMask))
			{
				clsCommonUtil.showMsg($"{_cIntensity.ErrMsg}\r\n\r\n{_cIntensity.ErrTrace}");
				SetStatusInterrupt();
			}
			else
			{
				int iDataWidth = _cIntensity.DataWidth;
				int num = _cIntensity.DataHeight;
				_bThreshold = rdbThreshold.Checked;
				_dSignificant = (double)nudSignificant.Value;
				SetStatusDone();
				// Coordinates are rebuilt only when CheckCoordinateInfo returns false; otherwise
				// the previous _cCoordinate is reused with the new images.
				if (!CheckCoordinateInfo(_pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iDataWidth, num))
				{
					SetStatuslbl("Get coordinate...");
					funcGetCoordinate();
					_cCoordinate = new clsImageCoordinate(_pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iDataWidth, num);
					// Snapshot of the geometry these coordinates were built from.
					_stBefCoordInfo = new stCoordinateInfo(_pfCenter, _dDistance, _dWavelength, _dHorizontal, _dVertical, _dPixWidth, _dPixHeight, _dPixPitch, iDataWidth, num);
					SetStatusDone();
				}
				_arrHistogram.Clear();
				SetStatuslbl("Get data...");
				// One histogram is added per ring, even for an empty ring, so _arrHistogram index
				// i always matches coordinate index i.
				for (int i = 0; i < _cCoordinate.Length; i++)
				{
					clsHistogram cHistogram = new clsHistogram();
					Point[] point = _cCoordinate.GetCoordinate(i);
					if (point.Length != 0)
					{
						double[] data = _cIntensity.GetData(point);
						cHistogram.SetData(data);
					}
					_arrHistogram.Add(cHistogram);
				}
				if (_bThreshold)
				{
					_arrThresholdCoord = new List<Point>(GetThresholdCoord(_dDataThreshold));
				}
				else
				{
					_arrThresholdCoord = new List<Point>(GetTestStatisticCoord(_dSignificant));
				}
				SetStatusDone();
				SetStatuslbl("Draw image...");
				clsGuiUtil.BeginUpdate(pbxMain);
				Point point2 = new Point((int)_pfCenter.X, (int)_pfCenter.Y);
				Bitmap bitmap = _cIntensity.MakeBitmap(point2, _cIntensity.DataWidth, _cIntensity.DataHeight, _cIntensity.DataWidth, _cIntensity.DataHeight);
				if (_arrThresholdCoord.Count > 0)
				{
					// The marked image is copied so bitmap2 can be disposed right away.
					Bitmap bitmap2 = DrawThresholdPosition(bitmap, _arrThresholdCoord.ToArray());
					bitmap = new Bitmap(bitmap2);
					bitmap2.Dispose();
				}
				SetImage(bitmap);
				_cShow = new clsShowImg();
				_cShow.SetBitmap(bitmap);
				_cShow.SetImgInfo(_cIntensity.DataWidth, _cIntensity.DataHeight, PBX_MAIN_MIN_SCALE);
				LoadImage();
				// Handlers are detached so setting values here does not trigger redraws or
				// SetCircleData with half-updated ranges; they are reattached below.
				nudScale.ValueChanged -= nudScale_ValueChanged;
				tbScale.ValueChanged -= tbScale_ValueChanged;
				nudIndex.ValueChanged -= nudIndex_ValueChanged;
				tbIndex.ValueChanged -= tbIndex_ValueChanged;
				SetMainScaleMin();
				tbScale.Value = PBX_MAIN_MIN_SCALE;
				nudScale.Value = PBX_MAIN_MIN_SCALE;
				DrawScaleImage(PBX_MAIN_MIN_SCALE);
				btnHome_Click(null, null);
				GetRangeHistogram(ref _iIndexStart, ref _iIndexLast);
				// The index controls are 1-based and ring indexes are 0-based. For example, rings
				// 0 to 9 show as 1 to 10, and SetCircleData receives value - 1.
				tbIndex.Minimum = _iIndexStart + 1;
				tbIndex.Maximum = _iIndexLast + 1;
				tbIndex.Value = tbIndex.Minimum;
				tbIndex.TickFrequency = 1;
				tbIndex.TickStyle = TickStyle.None;
				pnlIndex.Visible = true;
				pnlIndex.Enabled = true;
				nudIndex.Maximum = tbIndex.Maximum;
				nudIndex.Minimum = tbIndex.Minimum;
				nudIndex.Value = tbIndex.Value;
				SetCircleData(_iIndexStart);
				SetDataInfo(bDef: false);
				nudScale.ValueChanged += nudScale_ValueChanged;
				tbScale.ValueChanged += tbScale_ValueChanged;
				nudIndex.ValueChanged += nudIndex_ValueChanged;
				tbIndex.ValueChanged += tbIndex_ValueChanged;
				clsGuiUtil.EndUpdate(pbxMain);
				dgvColorTable_SetAll();
				_sMaskFile = sBeforeMask;
				SetStatusDone();
			}
		}

		/// <summary>
		/// Four steps run in order: set server PID, check server exe, start client channel, send
		/// command. flag is true only if every step succeeds, and the first failure skips the rest.
		/// </summary>
		private bool SendMaskFile(double dSignificant, string sMask)
		{
			string text = "";
			string text2 = "";
			bool flag = false;
			// In debug mode the parent PID can be typed in; non-numeric text leaves _iParentPID
			// unchanged.
			if (_bDebug && txtParentPid.Text.Trim().Length > 0)
			{
				int result = 0;
				if (int.TryParse(txtParentPid.Text.Trim(), out result))
				{
					_iParentPID = result;
				}
			}
			NorleTor.clsRemoteTraceFunc clsRemoteTraceFunc = new NorleTor.clsRemoteTraceFunc();
			text2 = "Set ServerPid: ";
			// A PID of zero or less never connects, so flag stays false and the send fails.
			if (_iParentPID > 0)
			{
				flag = clsRemoteTraceFunc.SetServerPID(_iParentPID);
			}
			if (flag)
			{
				text2 += "OK.";
				text2 = "Check ServerExe: ";
				flag = clsRemoteTraceFunc.CheckServerExe();
				if (flag)
				{
					text2 += "OK.";
					text2 = "Start ClientChennel: ";
					flag = clsRemoteTraceFunc.StartClientChannel(_sProcessName, _sProcessMarshal);
					if (flag)
					{
						text2 += "OK.";
						text2 = "Start ClientChennel: ";
						flag = clsRemoteTraceFunc.SendDataCommand(dSignificant, new string[1] { _sMaskFile });
						if (flag)
						{
							text2 += "OK.";
						}
						else
						{
							text2 += "NG.";
						}
					}
					else
					{
						text2 += "NG.";
					}
				}
				else
				{
					text2 += "NG.";
				}
			}
			else
			{
				text2 += "NG.";
			}
			if (flag)
			{
				text = "It succeeded in reflecting the mask file.";
			}
			else
			{
				text = "Failed to reflect the mask file.";
				// The failing step is shown only in debug mode.
				if (_bDebug)
				{
					text = text + "\r\n" + text2;
				}
			}
			clsCommonUtil.showMsg(text);
			return flag;
		}

		/// <summary>
		/// Redraws the outlier marks with the current mode and limit, reusing the histograms; the
		/// selected ring is kept.
		/// </summary>
		private void _btnSet_Click(object sender, EventArgs e)
		{
			if (_cCoordinate != null)
			{
				Stopwatch stopwatch = new Stopwatch();
				stopwatch.Start();
				SetStatuslbl("Get data...");
				LockControl(bEnable: false);
				clsGuiUtil.BeginUpdate(pbxMain);
				_cShow = null;
				if (_cPictImage != null)
				{
					_cPictImage.Dispose();
				}
				_cPictImage = null;
				_bThreshold = rdbThreshold.Checked;
				_dSignificant = (double)nudSignificant.Value;
				if (_bThreshold)
				{
					_arrThresholdCoord = new List<Point>(GetThresholdCoord(_dDataThreshold));
				}
				else
				{
					_arrThresholdCoord = new List<Point>(GetTestStatisticCoord(_dSignificant));
				}
				Stopwatch stopwatch2 = new Stopwatch();
				Point point = new Point((int)_cCoordinate.Center.X, (int)_cCoordinate.Center.Y);
				Bitmap bitmap = _cIntensity.MakeBitmap(point, _cIntensity.DataWidth, _cIntensity.DataHeight, _cIntensity.DataWidth, _cIntensity.DataHeight);
				if (_arrThresholdCoord.Count > 0)
				{
					Bitmap bitmap2 = DrawThresholdPosition(bitmap, _arrThresholdCoord.ToArray());
					bitmap = new Bitmap(bitmap2);
					bitmap2.Dispose();
				}
				stopwatch2.Start();
				SetImage(bitmap);
				_cShow = new clsShowImg();
				_cShow.SetBitmap(bitmap);
				_cShow.SetImgInfo(_cIntensity.DataWidth, _cIntensity.DataHeight, PBX_MAIN_MIN_SCALE);
				stopwatch2.Stop();
				stopwatch2.Reset();
				stopwatch2.Start();
				LoadImage();
				stopwatch2.Stop();
				stopwatch2.Reset();
				nudScale.ValueChanged -= nudScale_ValueChanged;
				tbScale.ValueChanged -= tbScale_ValueChanged;
				nudIndex.ValueChanged -= nudIndex_ValueChanged;
				tbIndex.ValueChanged -= tbIndex_ValueChanged;
				SetMainScaleMin();
				tbScale.Value = PBX_MAIN_MIN_SCALE;
				nudScale.Value = PBX_MAIN_MIN_SCALE;
				DrawScaleImage(PBX_MAIN_MIN_SCALE);
				btnHome_Click(null, null);
				SetCircleData((int)nudIndex.Value - 1);
				nudScale.ValueChanged += nudScale_ValueChanged;
				tbScale.ValueChanged += tbScale_ValueChanged;
				nudIndex.ValueChanged += nudIndex_ValueChanged;
				tbIndex.ValueChanged += tbIndex_ValueChanged;
				clsGuiUtil.EndUpdate(pbxMain);
				_sMaskFile = txtMask.Text.Trim();
				LockControl(bEnable: true);
				SetStatusDone();
				stopwatch.Stop();
			}
		}

		/// <summary>
		/// On a failed threshold check nothing is changed and the message is shown.
		/// </summary>
		private void btnSet_Click(object sender, EventArgs e)
		{
			if (_cCoordinate == null)
			{
				return;
			}
			string sErrMsg = "";
			if (!CheckEntryThreshold(ref sErrMsg))
			{
				clsCommonUtil.showMsg(sErrMsg);
				return;
			}
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			SetStatuslbl("Get data...");
			LockControl(bEnable: false);
			clsGuiUtil.BeginUpdate(pbxMain);
			nudScale.ValueChanged -= nudScale_ValueChanged;
			tbScale.ValueChanged -= tbScale_ValueChanged;
			nudIndex.ValueChanged -= nudIndex_ValueChanged;
			tbIndex.ValueChanged -= tbIndex_ValueChanged;
			_bThreshold = rdbThreshold.Checked;
			_dSignificant = (double)nudSignificant.Value;
			SetProcess();
			tbScale.Value = PBX_MAIN_MIN_SCALE;
			nudScale.Value = PBX_MAIN_MIN_SCALE;
			btnHome_Click(null, null);
			SetCircleData((int)nudIndex.Value - 1);
			nudScale.ValueChanged += nudScale_ValueChanged;
			tbScale.ValueChanged += tbScale_ValueChanged;
			nudIndex.ValueChanged += nudIndex_ValueChanged;
			tbIndex.ValueChanged += tbIndex_ValueChanged;
			clsGuiUtil.EndUpdate(pbxMain);
			// The mask path is read from the text box only after the new marks are applied.
			_sMaskFile = txtMask.Text.Trim();
			LockControl(bEnable: true);
			SetStatusDone();
			stopwatch.Stop();
		}

		private void btnReflect_Click(object sender, EventArgs e)
		{
			if (_bChangeMask)
			{
				bool bEnable = false;
				if (_bChangeMask && _iParentPID > 0 && _sProcessName.Length > 0 && _sProcessMarshal.Length > 0)
				{
					string text = "NorleTor";
					if (_bFlounder)
					{
						text = "FLOUNDER";
					}
					if (clsCommonUtil.showMsg($"Do you want to reflect the mask file to {text}?", MessageBoxButtons.YesNo) == DialogResult.Yes)
					{
						// The button stays enabled only when sending failed, so a failed send can
						// be retried; a successful send or a declined prompt passes false.
						bEnable = !SendMaskFile(_dSignificant, _sMaskFile);
					}
				}
				// When the connection details are missing, _bOutputChange is not updated, so its
				// previous value decides the button state.
				btnReflect_SetEnable(bEnable);
			}
		}

		/// <summary>
		/// Resets the view to MainScale with the margin scrolled out. For example, margin 50 at
		/// scale 2 gives an offset of -100. The old Graphics is disposed before a new one is made
		/// from pbxMain.Image, which must be non-null here.
		/// </summary>
		private void btnHome_Click(object sender, EventArgs e)
		{
			if (_cPictImage != null)
			{
				_cPictImage.MainGraphics.Dispose();
				_cPictImage.MainGraphics = null;
				double marginWidth = _cPictImage.MarginWidth;
				double marginHeight = _cPictImage.MarginHeight;
				double mainScale = _cPictImage.MainScale;
				double num = marginWidth * mainScale;
				double num2 = marginHeight * mainScale;
				_cPictImage.MainMatrix = new Matrix((float)mainScale, 0f, 0f, (float)mainScale, (float)(0.0 - num), (float)(0.0 - num2));
				_cPictImage.SetGraphics(Graphics.FromImage(pbxMain.Image));
				DrawImage();
				pbxMain.Refresh();
			}
		}

		/// <summary>
		/// _bOutputChange changes only while a parent process and channel names are known;
		/// otherwise the button keeps its last state.
		/// </summary>
		private void btnReflect_SetEnable(bool bEnable)
		{
			if (_bChangeMask && _iParentPID > 0 && _sProcessName.Length > 0 && _sProcessMarshal.Length > 0)
			{
				_bOutputChange = bEnable;
			}
			btnReflect.Enabled = _bOutputChange;
		}

		private bool func(object sender, DoWorkEventArgs e)
		{
			bool result = true;
			BackgroundWorker backgroundWorker = (BackgroundWorker)sender;
			return result;
		}

		private void btnStart_Click(object sender, EventArgs e)
		{
			string sErrMsg = "";
			if (!CheckEntryCondition(ref sErrMsg))
			{
				clsCommonUtil.showMsg(sErrMsg);
			}
			else if (clsCommonUtil.showMsg("Start processing?", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_sMaskFile = txtMask.Text.Trim();
				SetParamControl();
				LockControl(bEnable: false);
				StartProcess();
				LockControl(bEnable: true);
				bool enabled = false;
				if (_cCoordinate != null)
				{
					enabled = true;
				}
				btnSet.Enabled = enabled;
			}
		}

		private void btnMaskClear_Click(object sender, EventArgs e)
		{
			txtMask_SetText("");
		}

		private void btnImageClear_Click(object sender, EventArgs e)
		{
			if (dgvImage.Rows.Count > 0 && clsCommonUtil.showMsg("Image file clear?", MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				_arrEntryFile.Clear();
				clsGuiUtil.dgv_Clear(dgvImage);
			}
		}

		/// <summary>
		/// The current extension goes first, lowercased and with dots removed, followed by the
		/// remaining defaults. For example, ".TIF" becomes "tif". The match is exact, so only a
		/// lowercase, dotless default entry is dropped as a duplicate.
		/// </summary>
		private string[] GetArrImageExtension()
		{
			List<string> list = new List<string>();
			if (_sExtension.Length == 0)
			{
				list.AddRange(IMAGE_EXTENSION);
			}
			else
			{
				string item = _sExtension.Replace(".", "").ToLower();
				list.Add(item);
				for (int i = 0; i < IMAGE_EXTENSION.Length; i++)
				{
					if (!item.Equals(IMAGE_EXTENSION[i]))
					{
						list.Add(IMAGE_EXTENSION[i]);
					}
				}
			}
			return list.ToArray();
		}

		private void btnFileBrowse_Click(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			TextBox textBox = null;
			string[] arrSelectedfPath = null;
			string sOpenPath = "";
			string targetPath = "";
			string[] array = null;
			bool bChkExist = false;
			switch (button.Name)
			{
			case "btnImageBrowse":
				array = GetArrImageExtension();
				textBox = null;
				bChkExist = true;
				break;
			case "btnMaskBrowse":
				array = new string[1] { "mask" };
				textBox = txtMask;
				break;
			case "btnCalBrowse":
				array = new string[1] { "cal" };
				textBox = txtCal;
				break;
			}
			if (GetFileToDialogBox(targetPath, array, bChkExist, ref arrSelectedfPath, ref sOpenPath))
			{
				string text = "";
				if (button.Name.Equals("btnImageBrowse"))
				{
					sOpenPath = "";
					// Only the first selected image is checked; sOpenPath is reused to carry the
					// error text.
					if (!CheckEntryDataLoad(arrSelectedfPath[0], ref sOpenPath))
					{
						clsCommonUtil.showMsg(sOpenPath);
						return;
					}
					_arrEntryFile = new List<string>(arrSelectedfPath);
					dgvImage_SetAll(arrSelectedfPath);
					clsGuiUtil.lblFileNum_SetText(lblImageFileNum, arrSelectedfPath.Length);
					string text2 = clsCommonUtil.getFileExtension(arrSelectedfPath[0]);
					text2 = text2.Replace(".", "");
					lblImgExtension_SetText(text2);
					return;
				}
				// Several selected files are joined one per line.
				for (int i = 0; i < arrSelectedfPath.Length; i++)
				{
					if (i > 0)
					{
						text += "\r\n";
					}
					text += arrSelectedfPath[i];
				}
				textBox.Text = text;
				textBox.Focus();
				textBox = null;
			}
		}

		private void txtFile_DragDrop(object sender, DragEventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			string[] array = (string[])e.Data.GetData(DataFormats.FileDrop, autoConvert: false);
			string sExtension = "";
			// Only a single dropped file is accepted; several files are ignored.
			if (array.Length == 1)
			{
				switch (textBox.Name)
				{
				case "txtMask":
					sExtension = "mask";
					break;
				case "txtCal":
					sExtension = "cal";
					break;
				}
			}
			if (sExtension.Length > 0)
			{
				clsGuiUtil.txtFile_DragDrop(textBox, array, sExtension);
			}
		}

		private void txtCal_TextChanged(object sender, EventArgs e)
		{
			string text = txtCal.Text.Trim();
			// _sBeforeText is updated only after a successful load, so the same calibration is not
			// reloaded, and a failed path is retried on the next edit.
			if (text.Length <= 0 || _sBeforeText.Equals(text))
			{
				return;
			}
			clsConfigProcess clsConfigProcess = new clsConfigProcess();
			if (clsConfigProcess.loadCalibration(text))
			{
				SetCalibrationFile(clsConfigProcess.CALIBRATION_INFO);
				_sBeforeText = text;
			}
		}

		/// <summary>
		/// Marshals to the UI thread when called from another thread.
		/// </summary>
		public void txtMask_SetText(string mask)
		{
			if (InvokeRequired)
			{
				Invoke(new SetMaskFile(txtMask_SetText), mask);
				return;
			}
			txtMask.Text = mask;
			txtMask.Refresh();
		}

		private void tbIndex_SetParam(stTrackBarParam stParam)
		{
			if (InvokeRequired)
			{
				Invoke(new SetTbIndexParam(tbIndex_SetParam), stParam);
				return;
			}
			tbIndex.Minimum = stParam.Min;
			tbIndex.Maximum = stParam.Max;
			tbIndex.Value = stParam.Value;
			tbIndex.TickFrequency = stParam.TickFrequency;
			tbIndex.TickStyle = stParam.TickStyle;
		}

		private void nudIndex_SetParam(int iMin, int iMax, int iValue)
		{
			if (InvokeRequired)
			{
				Invoke(new SetNudIndexParam(nudIndex_SetParam), iMin, iMax, iValue);
				return;
			}
			nudIndex.Minimum = iMin;
			nudIndex.Maximum = iMax;
			nudIndex.Value = iValue;
		}

		private void pnlIndex_SetVisible(bool bVisible)
		{
			if (InvokeRequired)
			{
				Invoke(new SetPnlIndexVisible(pnlIndex_SetVisible), bVisible);
				return;
			}
			pnlIndex.Visible = bVisible;
			pnlIndex.Enabled = bVisible;
		}

		private void lblActPos_SetText(int x = 0, int y = 0, bool bDef = false)
		{
			string text = "[X=---, Y=---]";
			if (!bDef)
			{
				text = $"[X={x}, Y={y}]";
			}
			lblActPos.Text = text;
		}

		private void lblDataLength_SetText(int iDataLength, int iStart, int iLast, bool bDef = false)
		{
			string text = DEF_STR;
			if (!bDef)
			{
				// Shown 1-based. For example, iStart 0 and iLast 9 give "[1-10]".
				text = $"{iDataLength} [{iStart + 1}-{iLast + 1}]";
			}
			lblDataLength.Text = text;
		}

		private void lblString_SetText(Label lbl, string s, bool bDef = false)
		{
			string text = DEF_STR;
			if (!bDef)
			{
				text = s;
			}
			lbl.Text = text;
		}

		private void lblInt_SetText(Label lbl, int i, bool bDef = false)
		{
			string text = DEF_STR;
			if (!bDef)
			{
				text = $"{i}";
			}
			lbl.Text = text;
		}

		private void lblDouble_SetText(Label lbl, double dValue, bool bDef = false)
		{
			string text = DEF_STR;
			if (!bDef)
			{
				text = $"{dValue:0.000}";
			}
			lbl.Text = text;
		}

		private void lblCenter_SetText(PointF pfCenter, bool bDef = false)
		{
			string text = DEF_STR;
			if (!bDef)
			{
				text = $"X={pfCenter.X:0.###}, Y={pfCenter.Y:0.###}";
			}
			lblCenter.Text = text;
		}

		private void lblSize_SeteText(int iWidth, int iHeight, bool bDef = false)
		{
			string text = DEF_STR;
			if (!bDef)
			{
				text = $"W={iWidth}, H={iHeight}";
			}
			lblSize.Text = text;
		}

		private void lblImgExtension_SetText(string sExt, bool bDef = false)
		{
			string text = "Ext: ";
			bool flag = false;
			if (bDef)
			{
				flag = true;
			}
			else if (sExt.Length == 0)
			{
				flag = true;
			}
			if (flag)
			{
				text += DEF_STR;
			}
			else
			{
				text += sExt;
			}
			lblImgExtension.Text = text;
		}

		private void lblDataIntensity_SetText(double dValue, bool bDef = false)
		{
			string text = DEF_STR;
			if (!bDef)
			{
				text = $"{dValue:#,##0.0####}";
			}
			lblDataIntensity.Text = text;
		}

		private void lblCirclePos_SetText(Label lbl, Point[] arrPos, bool bDef = false)
		{
			string text = "";
			if (!bDef)
			{
				text = "";
				for (int i = 0; i < arrPos.Length; i++)
				{
					if (i > 0)
					{
						text += ", ";
					}
					text += $"[{arrPos[i].X}, {arrPos[i].Y}]";
				}
			}
			lbl.Text = text;
		}

		/// <summary>
		/// Each wheel notch zooms in by 1.25, capped at 70, or out by 0.8, floored at
		/// PBX_MAIN_MIN_SCALE / 100. For example, scale 60 * 1.25 = 75 exceeds the cap, so the
		/// factor becomes 70 / 60 ≈ 1.167.
		/// </summary>
		private void pbx_MouseWheel(object sender, MouseEventArgs e)
		{
			if (_cPictImage == null)
			{
				return;
			}
			bool flag = false;
			if (((PictureBox)sender).Name.Equals("pbxSub"))
			{
				flag = true;
			}
			float num = 0f;
			if (e.Delta > 0)
			{
				float num2 = 70f;
				if (_cPictImage.MainScale <= num2)
				{
					num = 1.25f;
					if (_cPictImage.MainScale * num > num2)
					{
						num = num2 / (float)_cPictImage.MainScale;
					}
				}
			}
			else
			{
				float num3 = PBX_MAIN_MIN_SCALE / 100f;
				if (_cPictImage.MainScale >= num3)
				{
					num = 0.8f;
					if (_cPictImage.MainScale * num < num3)
					{
						num = num3 / (float)_cPictImage.MainScale;
					}
				}
			}
			// A factor of 0 means the scale was already past the limit in that direction, so
			// nothing is redrawn.
			if (!(num <= 0f))
			{
				int x = e.X;
				int y = e.Y;
				if (flag)
				{
					// A wheel over pbxSub has its position converted into pbxMain coordinates
					// before zooming.
					Point mainMsPosToThumb = _cPictImage.GetMainMsPosToThumb(new Point(e.X, e.Y), pbxMain.Width, pbxMain.Height);
					x = mainMsPosToThumb.X;
					y = mainMsPosToThumb.Y;
				}
				clsGuiUtil.BeginUpdate(this);
				pbxMain_SetScale(x, y, num);
				clsGuiUtil.EndUpdate(this);
				Refresh();
			}
		}

		/// <summary>
		/// Ends a drag when mouse capture is lost, so a missed MouseUp does not leave panning
		/// active.
		/// </summary>
		private void pbxMain_MouseCaptureChanged(object sender, EventArgs e)
		{
			if (_cPictImage != null && !Capture && _bMsCapMain)
			{
				_bMsCapMain = false;
				pbxMain.Cursor = Cursors.Default;
			}
		}

		private void pbxMain_MouseDown(object sender, MouseEventArgs e)
		{
			if (_cPictImage == null || _bMsCapMain)
			{
				return;
			}
			// Right click resets the view; left click starts a pan drag.
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
			{
				Point actualPositionToMain = _cPictImage.GetActualPositionToMain(e.X, e.Y, ceil: false);
				if (e.Button == MouseButtons.Right)
				{
					btnHome_Click(null, null);
				}
				else if (e.Button == MouseButtons.Left)
				{
					_bMsCapMain = true;
					ConvPoint(actualPositionToMain);
				}
				SetMainLastMousePosition(e.X, e.Y);
				SetActualPosition(actualPositionToMain.X, actualPositionToMain.Y);
				pbxMain.Refresh();
			}
		}

		private void pbxMain_MouseEnter(object sender, EventArgs e)
		{
			if (_cPictImage != null && !pbxMain.Focused)
			{
				pbxMain.Focus();
			}
		}

		private void pbxMain_MouseMove(object sender, MouseEventArgs e)
		{
			if (_cPictImage == null)
			{
				return;
			}
			Point point = _cPictImage.GetActualPositionToMain(e.X, e.Y, ceil: false);
			ConvPoint(point);
			if (_bMsCapMain)
			{
				clsGuiUtil.BeginUpdate(pbxMain);
				// Pans by the distance moved since the last recorded position; that position is
				// updated after every step.
				_cPictImage.MovePicture(e.X - _posMainLastMsPos.X, e.Y - _posMainLastMsPos.Y);
				clsGuiUtil.EndUpdate(pbxMain);
				pbxMain.Refresh();
				DrawImage();
				SetMainLastMousePosition(e.X, e.Y);
			}
			// Pixel coordinates are shown only while not dragging and only inside the image
			// bounds.
			if (!_bMsCapMain && 0 <= point.X && point.X < _cShow.Width && 0 <= point.Y && point.Y < _cShow.Height)
			{
				SetActualPosition(point.X, point.Y);
			}
		}

		private void pbxMain_MouseUp(object sender, MouseEventArgs e)
		{
			if (_cPictImage == null || e.Button != MouseButtons.Left)
			{
				return;
			}
			if (_bMsCapMain)
			{
				Point actualPositionToMain = _cPictImage.GetActualPositionToMain(e.X, e.Y, ceil: false);
				ConvPoint(actualPositionToMain);
			}
			_bMsCapMain = false;
			pbxMain.Cursor = Cursors.Default;
			pbxMain.Refresh();
		}

		private void pbxMain_SetScale(int x, int y, float fScale)
		{
			_cPictImage.GetActualPositionToMain(x, y, ceil: false);
			_cPictImage.SetScale(x, y, fScale);
			DrawImage();
			SetMainScale();
		}

		private void cmbPixPitch_SetItem()
		{
			clsGuiUtil.BeginUpdate(cmbPixPitch);
			cmbPixPitch.Items.Clear();
			for (int i = 0; i < _arrPixPitch.Length; i++)
			{
				cmbPixPitch.Items.Add(_arrPixPitch[i].sName);
			}
			clsGuiUtil.EndUpdate(cmbPixPitch);
		}

		private void cmbPixPitch_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cmbPixPitch.SelectedIndex >= 0)
			{
				lblPitch.Text = _arrPixPitch[cmbPixPitch.SelectedIndex].dValue.ToString(clsCommonUtil.getFormatToString(5));
			}
		}

		private void tbScale_ValueChanged(object sender, EventArgs e)
		{
			if (_cPictImage != null)
			{
				double num = tbScale.Value;
				// Both handlers are detached so syncing the paired control does not call back into
				// this one.
				nudScale.ValueChanged -= nudScale_ValueChanged;
				tbScale.ValueChanged -= tbScale_ValueChanged;
				nudScale.Value = (decimal)num;
				nudScale.ValueChanged += nudScale_ValueChanged;
				tbScale.ValueChanged += tbScale_ValueChanged;
				DrawScaleImage(num);
			}
		}

		private void tbIndex_ValueChanged(object sender, EventArgs e)
		{
			if (_arrHistogram.Count > 0)
			{
				int num = tbIndex.Value;
				nudIndex.ValueChanged -= nudIndex_ValueChanged;
				tbIndex.ValueChanged -= tbIndex_ValueChanged;
				nudIndex.Value = num;
				nudIndex.ValueChanged += nudIndex_ValueChanged;
				tbIndex.ValueChanged += tbIndex_ValueChanged;
				SetCircleData(num - 1);
			}
		}

		private void nudIndex_ValueChanged(object sender, EventArgs e)
		{
			int num = (int)nudIndex.Value;
			// The spin box range can differ from the track bar range, so out-of-range values are
			// not copied over.
			if (num >= tbIndex.Minimum && num <= tbIndex.Maximum)
			{
				nudIndex.ValueChanged -= nudIndex_ValueChanged;
				tbIndex.ValueChanged -= tbIndex_ValueChanged;
				tbIndex.Value = num;
				nudIndex.ValueChanged += nudIndex_ValueChanged;
				tbIndex.ValueChanged += tbIndex_ValueChanged;
				SetCircleData(num - 1);
			}
		}

		private void nudScale_ValueChanged(object sender, EventArgs e)
		{
			// The cast drops any fractional part of the spin box value.
			int num = (int)nudScale.Value;
			if (num >= tbScale.Minimum && num <= tbScale.Maximum)
			{
				nudScale.ValueChanged -= nudScale_ValueChanged;
				tbScale.ValueChanged -= tbScale_ValueChanged;
				tbScale.Value = num;
				nudScale.ValueChanged += nudScale_ValueChanged;
				tbScale.ValueChanged += tbScale_ValueChanged;
				DrawScaleImage(num);
			}
		}
	}
}
