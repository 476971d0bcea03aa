using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using System.IO;

using System.Runtime.InteropServices;

using clsImgAggrPrj;

using NorleTor;
using PointPickViewer;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// Main class of AzimuthalIntensityHistogram
    /// </summary>
    public partial class fmMain : Form
    {
        #region Processing DatagridView Event

        /// <summary>
        /// Set the MajorInterval of the graph axis
        /// </summary>
        /// <param name="iDataCount">NUMBER OF DATA</param>
        private void chtHistogram_SetMajorInterval(int iDataCount)
        {
            bool bNegative = false;
            double dInterval = 0;
            double dLength = 0;
            double dLog = 0;
            double dDigit = 0;

            // X-Axis
            dLength = this.chtHistogram.ChartAreas[0].AxisX.Maximum -
                this.chtHistogram.ChartAreas[0].AxisX.Minimum;
            if (dLength < 0)
            {
                bNegative = true;
                dLength = -dLength;
            }
            // A zero span leaves the previous interval in place, since Log10(0) is negative
            // infinity.
            if (0 < dLength)
            {
                dLog = Math.Log10(dLength);
                dDigit = 0;
                if (bNegative)
                {
                    // A reversed axis (Maximum below Minimum) rounds the decade up rather than
                    // down. Example: span 250 gives 10^3 = 1000.
                    dDigit = Math.Ceiling(dLog);
                }
                else
                {
                    dDigit = Math.Floor(dLog);
                }
                dInterval = Math.Pow(10, dDigit);
                // With more than 10 points and fewer than 3 intervals across the span, step down
                // one decade. Example: span 250 gives interval 100 (250/100 = 2.5), so it drops to
                // 10.
                if (10 < iDataCount && dLength / dInterval < 3)
                {
                    dDigit--;
                    dInterval = Math.Pow(10, dDigit);
                }

                this.chtHistogram.ChartAreas[0].AxisX.MajorGrid.Interval = dInterval;
                this.chtHistogram.ChartAreas[0].AxisX.Interval = dInterval;
            }

            // Y-Axis
            dLength = this.chtHistogram.ChartAreas[0].AxisY.Maximum -
                this.chtHistogram.ChartAreas[0].AxisY.Minimum;
            if (dLength < 0)
            {
                bNegative = true;
                dLength = -dLength;
            }
            if (0 < dLength)
            {
                dLog = Math.Log10(dLength);
                dDigit = 0;
                if (bNegative)
                {
                    dDigit = Math.Ceiling(dLog);
                }
                else
                {
                    dDigit = Math.Floor(dLog);
                }
                dInterval = Math.Pow(10, dDigit);

                // Number of intervals, rounding up the remainder
                int iCount = (int)(dLength / dInterval);
                double dRemain = dLength % dInterval;
                // Math.Round defaults to banker's rounding, so a half-interval remainder (0.5)
                // rounds to 0 and is not counted, while 0.6 rounds to 1.
                dRemain = Math.Round(dRemain / dInterval, 0);
                if (1 <= dRemain)
                {
                    iCount++;
                }
                // With more than one point and fewer than 2 intervals, step down one decade.
                // Example: span 150 gives interval 100, 1 interval with remainder 0.5 rounding to
                // 0, so the interval becomes 10.
                if (1 < iDataCount && iCount < 2)
                {
                    dDigit--;
                    dInterval = Math.Pow(10, dDigit);
                }

                this.chtHistogram.ChartAreas[0].AxisY.MajorGrid.Interval = dInterval;
                this.chtHistogram.ChartAreas[0].AxisY.Interval = dInterval;

                // Align the grid with the minimum
                dRemain = this.chtHistogram.ChartAreas[0].AxisY.Minimum % dInterval;
                this.chtHistogram.ChartAreas[0].AxisY.IntervalOffset = -dRemain;
            }
        }

        /// <summary>
        /// Capture drag and drop event
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void dgvImage_DragDrop(object sender, DragEventArgs e)
        {
            string[] arrFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // The extension is read from the first file in drop order, before sorting, so it can
            // come from a different file than the one checked below.
            string sExt = clsCommonUtil.getFileExtension(arrFiles[0]);
            sExt = sExt.Replace(".", "");

            Array.Sort(arrFiles);

            // Load a head of file to get a data property
            string sErrMsg = "";
            // Only the first file after sorting is checked. The other dropped files are added
            // without a check, and a failure rejects the whole drop.
            if (!this.CheckEntryDataLoad(arrFiles[0], ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, MessageBoxIcon.None);
                return;
            }

            // Add file names loaded by drag-and-drop
            this._arrEntryFile.AddRange(arrFiles);

            // Sort file names
            string[] arrFile = this._arrEntryFile.ToArray();
            // Re-sort the merged list so names stay in string order across several drops, not just
            // within one.
            Array.Sort(arrFile);
            this._arrEntryFile = new List<string>(arrFile);

            // Display file list in the form
            this.dgvImage_SetAll(this._arrEntryFile.ToArray());
            clsGuiUtil.lblFileNum_SetText(this.lblImageFileNum, this.dgvImage.Left + this.dgvImage.Width,
                this._arrEntryFile.Count, false);
            this.lblImgExtension_SetText(sExt, false);
        }

        /// <summary>
        /// Set file list to the file-list table
        /// </summary>
        /// <param name="arrFile">File name</param>
        private void dgvImage_SetAll(string[] arrFile)
        {
            clsGuiUtil.BeginUpdate(this.dgvImage);
            // Clearing first keeps Rows[i] equal to the row just added in the loop below. A null
            // array leaves an empty table.
            clsGuiUtil.dgv_Clear(this.dgvImage);

            if (arrFile != null)
            {
                for (int i = 0; i < arrFile.Length; i++)
                {
                    this.dgvImage.Rows.Add();
                    this.dgvImage.Rows[i].Cells[(int)clsDefine.DGV.Body.FileName].Value = arrFile[i];
                }
            }
            clsGuiUtil.dgv_ClearSelection(this.dgvImage);

            clsGuiUtil.EndUpdate(this.dgvImage);
        }

        /// <summary>
        /// Acquire file list from the file-list table
        /// </summary>
        /// <returns></returns>
        private string[] dgvImage_GetFile()
        {
            List<string> arrFile = new List<string>();

            for (int ii = 0; ii < this.dgvImage.Rows.Count; ii++)
            {
                // A cell with a null Value would throw here. Cells are filled by dgvImage_SetAll.
                string sFile = this.dgvImage.Rows[ii].Cells[(int)clsDefine.DGV.Body.FileName].Value.ToString();
                arrFile.Add(sFile);
            }
            return arrFile.ToArray();
        }

        /// <summary>
        /// Set the color levels to the color table
        /// </summary>
        private void dgvColorTable_SetAll()
        {
            // With no intensity data the table is left untouched, not cleared. With zero levels it
            // is cleared and left empty.
            if (this._cIntensity != null)
            {
                clsGuiUtil.BeginUpdate(this.dgvColorTable);
                clsGuiUtil.dgv_Clear(this.dgvColorTable);

                if (this._cIntensity.ValueLevel.Length > 0)
                {
                    for (int ii = 0; ii < _cIntensity.ValueLevel.Length; ii++)
                    {
                        this.dgvColorTable.Rows.Add();

                        Color clSample = _cIntensity.GetColor(_cIntensity.ValueLevel[ii]);

                        this.dgvColorTable.Rows[ii].Cells[(int)clsDefine.DGV.ColorTable.Color].Value =
                            GetSampleBmp(clSample);

                        this.dgvColorTable.Rows[ii].Cells[(int)clsDefine.DGV.ColorTable.Index].Value = ii.ToString();
                        // Shows at least one and at most five decimals with thousands separators.
                        // Example: 12345.6 gives "12,345.6", 3 gives "3.0", 0.123456 gives
                        // "0.12346".
                        this.dgvColorTable.Rows[ii].Cells[(int)clsDefine.DGV.ColorTable.Value].Value =
                            string.Format("{0:#,##0.0####}", _cIntensity.ValueLevel[ii]);
                    }
                    clsGuiUtil.dgv_ClearSelection(this.dgvColorTable);
                }

                clsGuiUtil.EndUpdate(this.dgvColorTable);
            }
        }

        #endregion

        #region Processing Event

        /// <summary>
        /// Add text to txtLog
        /// </summary>
        /// <param name="sText">attached text</param>
        private void txtLog_AddText(string sText)
        {
            // Each entry gets a "- " prefix and ends with CRLF. Appending to Text rebuilds the
            // whole string on every call.
            this.txtLog.Text += string.Format("- {0}\r\n", sText);
        }

        #endregion

        #region ToolStrip
        /// <summary>
        /// Event output mask file click
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void tsmiOutput_Click(object sender, EventArgs e)
        {
            string sMsg = "Save mask data?";
            string sSaveFile = "";
            string sErrMsg = "";

            if (!this.CheckOutputMask(ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, MessageBoxIcon.None);
                return;
            }

            // Go to the next process
            if (!clsCommonUtil.showMsg(sMsg, MessageBoxButtons.YesNoCancel).Equals(DialogResult.Yes))
            {
                return;
            }

            // Save mask data in a mask file
            SetStatuslbl("Mask data saving...");
            string sFilter = "mask file(*.mask)|*.mask";
            string sExt = "mask";
            // The save dialog starts at the current mask file's folder and name.
            string sDefaultFilepath = clsCommonUtil.getDirectoryName(_sMaskFile);
            sSaveFile = clsGuiUtil.getSaveFile(sFilter, sExt, "Save mask file", sDefaultFilepath, _sMaskFile);

            bool bBtnReflect = false;
            // An empty name means the dialog was cancelled.
            if (sSaveFile.Length > 0)
            {
                // Save dara to file.
                bBtnReflect = this.SaveFile(sSaveFile);
            }
            else
            {
                // DialogResult.Cancel
                SetStatusInterrupt();
            }

            // Set Button Enabled
            btnReflect_SetEnable(bBtnReflect);

        }

        /// <summary>
        /// Event close click
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void tsmiClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Event setting click
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void tsmiSetting_Click(object sender, EventArgs e)
        {
            fmSetting fmSet = new fmSetting(_cAzPrc, this._sCurrentPath);
            fmSet.ShowDialog(this);

            // Only OK copies the edited significance back into the form.
            if (fmSet.Return.Equals(DialogResult.OK))
            {
                // The value must lie within nudSignificant's Minimum and Maximum, or the
                // NumericUpDown setter throws.
                this.nudSignificant.Value = (decimal)_cAzPrc.AzConf.Significant;
            }
            fmSet.Dispose();
        }

        /// <summary>
        /// Event about click
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void tsmiAbout_Click(object sender, EventArgs e)
        {
            List<string> arrCopyright = new List<string>();
            string sBuf = "";

            sBuf = "Created by J. Doe and R. Roe and M. Moe and P. Poe";
            arrCopyright.Add(sBuf);

            sBuf = "Copyright (C) Imaging Group, Example Laboratory, 2019 - ";
            arrCopyright.Add(sBuf);

            fmAbout fmAbt = new fmAbout(Color.MediumBlue, APP_NAME, APP_VERSION, arrCopyright.ToArray());
            fmAbt.Text = "About";
            fmAbt.ShowDialog(this);
            fmAbt.Dispose();
        }

        /// <summary>
        /// Event fmMain close
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void fmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool bClose = false;

            if (clsCommonUtil.showMsg("Close Azimuthal Intensity Histogram?", MessageBoxButtons.YesNoCancel) ==
                DialogResult.Yes)
            {
                bClose = true;
            }

            if (bClose)
            {
                if (this._bOutputChange)
                {
                    if (this._bChangeMask)
                    {
                        // The mask is offered to the parent only when a parent PID above zero and
                        // both process names are known.
                        if (this._iParentPID > 0 && this._sProcessName.Length > 0 && this._sProcessMarshal.Length > 0)
                        {
                            string sTarget = "NorleTor";
                            if (this._bFlounder)
                            {
                                sTarget = "FLOUNDER";
                            }

                            if (clsCommonUtil.showMsg($"Do you want to apply the mask file to {sTarget}?", MessageBoxButtons.YesNoCancel) ==
                                DialogResult.Yes)
                            {
                                // If sending fails, bClose becomes false and the close is
                                // cancelled below, so the user stays in the window. Answering No
                                // here closes without sending.
                                bClose = this.SendMaskFile(this._dSignificant, this._sMaskFile);

                                if (!bClose)
                                {
                                    clsCommonUtil.showMsg("Failed to save the mask file.", MessageBoxIcon.None);
                                }
                            }
                        }
                    }
                }
            }

            if (bClose)
            {
                // Another handler may already have set Cancel, and clearing it lets the confirmed
                // close go ahead.
                if (e.Cancel)
                {
                    e.Cancel = false;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region OnCheckedChange Event
        /// <summary>
        /// OnCheckedChanged event of RadioButton Threshold or Significant
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void rdbThresholdSignificant_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rdb = (RadioButton)sender;

            // Both radio buttons share this handler. Any sender not named rdbThreshold is treated
            // as the significance button, and exactly one numeric input stays enabled.
            if (rdb.Name.Equals("rdbThreshold"))
            {
                nudDataThreshold.Enabled = rdb.Checked;
                nudSignificant.Enabled = !rdb.Checked;
            }
            else
            {
                nudDataThreshold.Enabled = !rdb.Checked;
                nudSignificant.Enabled = rdb.Checked;
            }
        }
        #endregion

        #region Close
        /// <summary>
        /// Performs processing when the main window is closed
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void fmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            this._cShow = null;
            if (this._cPictImage != null)
            {
                this._cPictImage.Dispose();
            }
            this._cPictImage = null;
            this._cIntensity = null;
            this._cCoordinate = null;
            this._arrHistogram = null;
            this._arrThresholdCoord = null;

            // The delete prompt appears only when working images were used and their folder still
            // exists. Answering No leaves the folder on disk.
            if (this._bWorkingImage && clsCommonUtil.chkDirExists(this._sWorkingPath))
            {
                if (clsCommonUtil.showMsg("Do you want to delete the working folder?\r\n\r\n" +
                    string.Format("\"{0}\"", this._sWorkingPath), MessageBoxButtons.YesNoCancel).Equals(DialogResult.Yes))
                {
                    string sErrMsg = "";
                    if (!DeleteWorkingImage(ref sErrMsg))
                    {
                        clsCommonUtil.showMsg(sErrMsg, MessageBoxIcon.None);
                    }
                }
            }

            if (this._cAzPrc != null)
            {
                this._cAzPrc = null;
            }
            this._arrEntryFile = null;
            // Forces a collection after the large arrays and the image have been released above.
            GC.Collect();
        }
        #endregion

        #region In this program, it is used.
        /// <summary>
        /// delegate of SetStatusCaption
        /// </summary>
        /// <param name="status">message</param>
        public delegate void SetStatusCaption(string status);

        /// <summary>
        /// Change caption of Status
        /// </summary>
        /// <param name="status">message</param>
        public void tsStatus_SetText(string status)
        {
            // Calls from a worker thread are marshalled to the UI thread. Invoke blocks the caller
            // until the text is set.
            if (this.InvokeRequired)
            {
                this.Invoke(new SetStatusCaption(tsStatus_SetText), status);
                return;
            }
            this.tsStatus.Text = status;
            // Repaints immediately so the status shows even while the UI thread is busy.
            this.sttStatus.Refresh();
        }


        /// <summary>
        /// Set Text of Memory ToolStripLabel
        /// </summary>
        /// <param name="def">The number of memory of unit in bytes or empty string</param>
        private void tsMem_SetText(string def = "")
        {
            this.tsMem.Text = "TotalMemory: ";
            if (def.Length == 0)
            {
                // An empty argument means the current memory figure is queried.
                this.tsMem.Text += clsCommonUtil.getMemoryInfo() + " byte.";
            }
            else
            {
                this.tsMem.Text += def;
            }

            // Outside debug mode the label is blanked, even though the memory query has already
            // run.
            if (!this._bDebug)
            {
                this.tsMem.Text = "";
            }
            this.sttStatus.Refresh();
        }

        /// <summary>
        /// Set the range of progress bar
        /// </summary>
        /// <param name="iMax">maximum value</param>
        /// <param name="iMin">minimum value</param>
        private void tsProgress_Set(int iMax, int iMin)
        {
            this.tsProgress.Minimum = iMin;
            this.tsProgress.Maximum = iMax;
        }

        /// <summary>
        /// delegate of SetVisibleProgress
        /// </summary>
        /// <param name="bVisible">true is visible, false is invisible.</param>
        public delegate void SetVisibleProgress(bool bVisible);

        /// <summary>
        /// Change visible of progress bar
        /// </summary>
        /// <param name="bVisible">true is visible, false is invisible.</param>
        private void tsProgress_Visible(bool bVisible)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetVisibleProgress(tsProgress_Visible), bVisible);
                return;
            }

            this.tsProgress.Visible = bVisible;
            this.Refresh();
        }

        /// <summary>
        /// delegate of UpdateProgress
        /// </summary>
        /// <param name="iValue">update value</param>
        public delegate void UpdateProgress(int iValue);

        /// <summary>
        /// Update progress
        /// </summary>
        /// <param name="iValue">update value</param>
        public void tsProgress_Update(int iValue)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new UpdateProgress(tsProgress_Update), iValue);
                return;
            }

            // ProgressBar.Value throws when outside Minimum..Maximum, so callers must stay within
            // the range set by tsProgress_Set.
            this.tsProgress.Value = iValue;
            this.Refresh();
        }

        /// <summary>
        /// Update the progress bar and show a process result message in the status bar
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void backworker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Reports that arrive while one is being handled are dropped, not queued.
            if (_bProgressAction) return;

            _bProgressAction = true;
            try
            {
                string sState = null;
                string sCaption = null;
                int iValue;

                // Clamp the report to 0.._iProcessMax. Example: max 40 with a report of 55 gives
                // 40, and a report of -3 gives 0.
                if (e.ProgressPercentage < 0)
                {
                    _iProcessCurrent = 0;
                }
                else if (_iProcessMax <= e.ProgressPercentage)
                {
                    _iProcessCurrent = _iProcessMax;
                }
                else
                {
                    _iProcessCurrent = e.ProgressPercentage;
                }
                iValue = _iProcessCurrent;
                if (_bProcessPercent)
                {
                    // Percent mode example: current 10 with max 40 gives 25.
                    iValue = (iValue * 100) / _iProcessMax;
                }
                this.tsProgress_Update(iValue);

                // Display of Completion Message
                sState = (string)e.UserState;
                sCaption = GetCaptionBackWorker(sState);
                SetStatuslbl(sCaption);

            }
            catch (Exception)
            {
            }
            finally
            {
                // Errors during the update are ignored, and the flag is always cleared so later
                // reports are still shown.
                _bProgressAction = false;
            }
        }

        #endregion

        #region Memory event
        /// <summary>
        /// tmMemory tick event
        /// </summary>
        /// <param name="sender">Object sending a message</param>
        /// <param name="e">Event arguments</param>
        private void tmMemory_Tick(object sender, EventArgs e)
        {
            this.tsMem_SetText("");
        }

        #endregion

        /// <summary>
        /// TraceEvent Event
        /// </summary>
        /// <param name="e">COMMAND NUMBER</param>
        private void clsFileInfo_OnTrance(RemoteTranceObject.clsFileInfo.clsFileInfoEventArg e)
        {
            // _bTrace is true only while a remote command is being handled.
            _bTrace = true;
            string info = "";
            string command = this.GetCommandString(e.Command);
            info = "OnTrace --> ";
            info += "Cmd=" + command + ", ";
            info += "Pt=" + e.Point.ToString() + ", ";
            // Only the number of files is logged, not their names.
            info += "File=" + e.FileList.Length.ToString() + "\r\n";
            txtLog_AddText(info);

            this.ReceiveCommand(e.Command, e.Point, e.FileList);
            _bTrace = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
