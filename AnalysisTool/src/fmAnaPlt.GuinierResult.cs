/*
 * Runs automatic Guinier analysis through an external autorg tool, either on every listed file or
 * on the selected one, and shows the results in three scrolling result panels. The batch paths
 * refresh the list, show a busy caption, run the all-files routine, then redraw the chart inside a
 * BeginUpdate/EndUpdate pair and list any files left in _arrNoGuinierResult in a notice panel. The
 * per-file routines turn the tool's Rg and I0 output into a clsAnaGuiResult, including a fitted
 * line ln I = ln I0 − (Rg²/3)·x² that spans the fit range in squared-axis units. The single-file
 * menu handlers dispose and recreate the shared _cAutorg before each run. The panel helpers lay
 * out, fill and highlight three fixed panels that show consecutive rows starting at the vertical
 * scrollbar value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using clsImgAggrPrj;


namespace NorleTor
{
    public partial class fmAnaPlt : Form
    {
        /// <summary>
        /// Runs the batch analysis for the mode in emAutorg and then refreshes the panels and
        /// chart. It returns the result of the all-files routine, or false when the mode is neither
        /// Autorg nor Autorg_kek. In that case nothing is analysed, but the panels, chart and
        /// notice are still refreshed.
        /// </summary>
        private bool SetNKratkyAutorg(emAutorgAppIndex emAutorg)
        {
            bool bRet = false;
            List<string> arrLog = new List<string>();

            arrLog.Clear();

            //-----
            // [実行モードを選択して] 実行ボタンをクリック

            SetArrAnalysisListToDG();
            switch(emAutorg)
            {
                case emAutorgAppIndex.Autorg:
                    // The boolean passed to SetAllAutorgLog selects the Autorg_kek log format, so
                    // it must match the routine called below: false here, true in the kek branch.
                    SetStatuslbl("Autorg all list files...");
                    SetAllAutorgLog(false, ref arrLog);
                    // Caption index 2 of CAPTION_MSG is shown while the synchronous run blocks the
                    // UI thread.
                    pnlAction_Show(true, 2);
                    bRet = AutorgAllPrc();
                    break;

                case emAutorgAppIndex.Autorg_kek:
                    SetStatuslbl("Autorg_kek all list files...");

                    SetAllAutorgLog(true, ref arrLog);
                    pnlAction_Show(true, 2);
                    bRet = AutorgKekAllPrc();
                    break;

                default:
                    break;
            }

            // Calling the scroll handler with null arguments reloads the three result panels from
            // the current scrollbar position, so they show the new results.
            sbvGuiResult_Scroll(null, null);

            // The redraw, line overlay and rescale are batched between BeginUpdate and EndUpdate,
            // so the chart repaints once and not after each step.
            clsGuiUtil.BeginUpdate(chtMain);
            DrawPlot();
            DrawGuinierLine();
            SetScaleArea();
            // _arrNoGuinierResult holds the files the batch could not fit. They are listed in the
            // notice panel so the user can fit them by hand. In this method the notice is set up
            // before EndUpdate, while the menu handlers set it up after the panel is hidden.
            if(_arrNoGuinierResult.Count > 0)
            {
                // emAutorg is formatted by its enum name, so the text reads "[Autorg]" or
                // "[Autorg_kek]".
                string sMsg1 = string.Format("Automatic Guinier analysis failed. [{0}]\r\nGuinier analysis can be performed manually by right-clicking on the file name.", emAutorg);
                pnlNotice_SetData(sMsg1, _arrNoGuinierResult.ToArray());
                pnlNotice_SetVisible(true);
            }
            clsGuiUtil.EndUpdate(chtMain);

            pnlAction_Show(false, 0);
            SetStatusDone();

            return bRet;
        }

        
        /// <summary>
        /// Menu entry for the plain Autorg batch run. It follows the same sequence as the Autorg
        /// branch of SetNKratkyAutorg, but ignores the routine's return value and shows the notice
        /// only after the action panel is hidden and the status is set to done.
        /// </summary>
        private void allAutoautorgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stops at once when CheckAnalysisList rejects the list, before the grid or status is
            // touched.
            if(!CheckAnalysisList())
            {
                return;
            }

            List<string> arrLog = new List<string>();

            arrLog.Clear();

            //-----
            // [全て自動: Autoautorg] 実行

            SetArrAnalysisListToDG();
            SetStatuslbl("Autorg all list files...");

            SetAllAutorgLog(false, ref arrLog);
            pnlAction_Show(true, 2);
            AutorgAllPrc();

            sbvGuiResult_Scroll(null, null);

            clsGuiUtil.BeginUpdate(chtMain);
            DrawPlot();
            DrawGuinierLine();
            SetScaleArea();
            clsGuiUtil.EndUpdate(chtMain);

            pnlAction_Show(false, 0);
            SetStatusDone();


            if(_arrNoGuinierResult.Count > 0)
            {
                string sMsg1 = string.Format("Automatic Guinier analysis failed. [Autorg]\r\nGuinier analysis can be performed manually by right-clicking on the file name.");
                pnlNotice_SetData(sMsg1, _arrNoGuinierResult.ToArray());
                pnlNotice_SetVisible(true);
            }
        }

        /// <summary>
        /// Menu entry for the Autorg_kek batch run. It mirrors the plain handler, but logs with the
        /// kek flag set and calls AutorgKekAllPrc.
        /// </summary>
        private void cntMnAllAutoautorgkekToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(!CheckAnalysisList())
            {
                return;
            }

            List<string> arrLog = new List<string>();

            arrLog.Clear();

            //-----
            // [全て自動: Autoautorg_Kek] 実行

            SetArrAnalysisListToDG();
            SetStatuslbl("Autorg_kek all list files...");

            SetAllAutorgLog(true, ref arrLog);
            pnlAction_Show(true, 2);
            AutorgKekAllPrc();

            sbvGuiResult_Scroll(null, null);

            clsGuiUtil.BeginUpdate(chtMain);
            DrawPlot();
            DrawGuinierLine();
            SetScaleArea();
            clsGuiUtil.EndUpdate(chtMain);

            pnlAction_Show(false, 0);
            SetStatusDone();

            if(_arrNoGuinierResult.Count > 0)
            {
                string sMsg1 = string.Format("Automatic Guinier analysis failed. [autorg_kek]\r\nGuinier analysis can be performed manually by right-clicking on the file name.");
                pnlNotice_SetData(sMsg1, _arrNoGuinierResult.ToArray());
                pnlNotice_SetVisible(true);
            }
        }

        


        /// <summary>
        /// Runs the plain Autorg tool on one file and fills retGui from its output. It needs
        /// _cAutorg to be constructed already, because it is used without a null check. It returns
        /// false and leaves retGui untouched when no Autorg executable path is configured.
        /// </summary>
        private bool AutorgOne(clsAnalysisInfo cAna, ref clsAnaGuiResult retGui)
        {
            bool bRet = false;
            double dMin;
            double dMax;

            if (_cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe.Length == 0)
            {
                return bRet;
            }

            // The tool reads the file by name. All later values come from _cAutorg.m_cResultData,
            // which only holds valid data for this file when the call returns true.
            bRet = _cAutorg.Autorg(cAna.sFileName);

            // Identity fields are set whether or not the fit succeeds, so a failed row still shows
            // its file and concentration. Conc comes from cShowData, while the per-concentration
            // values below divide by cOrgData.dConc.
            retGui.Conc = cAna.cShowData.dConc;
            retGui.Id = cAna.sId;
            retGui.FileName = cAna.sFileName;

            // XType is the chart X label with "^2" removed, and only when the label contains "^2".
            // For example "Q^2" gives "Q", while a label without "^2" gives an empty string.
            string sXType = "";
            if (System.Text.RegularExpressions.Regex.IsMatch(_sChartLabelX, @"\^2"))
            {
                sXType = _sChartLabelX.Replace("^2", "").Trim();
            }
            retGui.XType = sXType;

            if (bRet)
            {
                retGui.Def = false;
                retGui.LineEnable = true;

                retGui.Rg = _cAutorg.m_cResultData.dRg;
                retGui.DRg = _cAutorg.m_cResultData.dRgStdev;
                retGui.I0 = _cAutorg.m_cResultData.dI0;
                retGui.DI0 = _cAutorg.m_cResultData.dI0Stdev;
                // A zero concentration makes these divisions give infinity or NaN, not an
                // exception, because they are double divisions.
                retGui.I0PerC = retGui.I0 / cAna.cOrgData.dConc;
                retGui.DI0PerC = retGui.DI0 / cAna.cOrgData.dConc;

                // The tool reports 1-based point numbers, and 1 is subtracted to get 0-based
                // indices. For example, first 5 and last 40 become the point range 4..39.
                retGui.cRangePt = new clsDblRange(_cAutorg.m_cResultData.iFirstPoint - 1, _cAutorg.m_cResultData.iLastPoint - 1);
                retGui.Quality = _cAutorg.m_cResultData.dQuality;
                retGui.Aggregated = _cAutorg.m_cResultData.dAggregated;

                // The same 0-based indices are turned into X and X² axis values, so cRangeX and
                // cRangeXsq describe the same fit window in two units.
                dMin = cAna.cOrgData.GetAxisXValueToIndex(_cAutorg.m_cResultData.iFirstPoint - 1);
                dMax = cAna.cOrgData.GetAxisXValueToIndex(_cAutorg.m_cResultData.iLastPoint - 1);
                retGui.cRangeX = new clsDblRange(dMin, dMax);

                dMin = cAna.cOrgData.GetAxisXSqValueToIndex(_cAutorg.m_cResultData.iFirstPoint - 1);
                dMax = cAna.cOrgData.GetAxisXSqValueToIndex(_cAutorg.m_cResultData.iLastPoint - 1);
                retGui.cRangeXsq = new clsDblRange(dMin, dMax);

                // The intercept stays NaN when I0 is zero or negative, because the logarithm is
                // undefined there. The line end points then become NaN as well.
                double dLnI0 = double.NaN;

                if (retGui.I0 > 0)
                {
                    dLnI0 = Math.Log(retGui.I0);
                }

                retGui.LineIntercept = dLnI0;
                // The Guinier slope is −Rg²/3. For example, Rg = 30 gives a slope of −300, so over
                // an X² range of 0.0001..0.001 the line drops from ln I0 − 0.03 to ln I0 − 0.3.
                retGui.LineSlope = -1 * (Math.Pow(retGui.Rg, 2) / 3);

                // The line is evaluated only at the two ends of the X² fit range. Those points are
                // stored as floats for drawing.
                double dLineVal = retGui.LineSlope * retGui.cRangeXsq.Min + retGui.LineIntercept;
                retGui.LineFromPos = new PointF((float)retGui.cRangeXsq.Min, (float)dLineVal);

                dLineVal = retGui.LineSlope * retGui.cRangeXsq.Max + retGui.LineIntercept;
                retGui.LineToPos = new PointF((float)retGui.cRangeXsq.Max, (float)dLineVal);

                // Records which tool produced the fit and its version. The result panel prints
                // these in its Autorg label.
                retGui.emAutorg = emAutorgAppIndex.Autorg;
                retGui.AutorgVersion = _cAutorg.AutorgVersion;
            }
            else
            {
                // On failure, no line is drawn and the point range is set from the currently shown
                // X limits of the plot. Rg, I0 and the other fit fields keep whatever values
                // retGui already had.
                retGui.LineEnable = false;

                cAna.cOrgData.GetIndexRangeToAxisXSqRange(PLT_SHOW_VAL_MIN.X, PLT_SHOW_VAL_MAX.X, ref retGui.cRangePt);
            }

            return bRet;
        }


        /// <summary>
        /// Runs the Autorg_kek tool on one file. Unlike AutorgOne, it has no executable-path check,
        /// and it builds the fit window from the Q limits the tool reports, not from point numbers.
        /// </summary>
        private bool AutorgKekOne(clsAnalysisInfo cAna, ref clsAnaGuiResult retGui)
        {
            string sErrMsg = "";
            bool bRet = false;
            double dMin;
            double dMax;

            bRet = _cAutorg.Autorg_kek(cAna.sFileName);

            retGui.Conc = cAna.cShowData.dConc;
            retGui.Id = cAna.sId;
            retGui.FileName = cAna.sFileName;

            string sXType = "";
            if (System.Text.RegularExpressions.Regex.IsMatch(_sChartLabelX, @"\^2"))
            {
                sXType = _sChartLabelX.Replace("^2", "").Trim();
            }
            retGui.XType = sXType;

            if (bRet)
            {
                retGui.Def = false;
                retGui.LineEnable = true;

                retGui.Rg = _cAutorg.m_cResultData.dRg;
                retGui.DRg = _cAutorg.m_cResultData.dRgStdev;
                retGui.I0 = _cAutorg.m_cResultData.dI0;
                retGui.DI0 = _cAutorg.m_cResultData.dI0Stdev;
                retGui.I0PerC = retGui.I0 / cAna.cOrgData.dConc;
                retGui.DI0PerC = retGui.DI0 / cAna.cOrgData.dConc;
                retGui.Quality = _cAutorg.m_cResultData.dQuality;
                retGui.Aggregated = _cAutorg.m_cResultData.dAggregated;

                // dMinQ and dMaxQ are in Q units, so they give cRangeX directly and are squared
                // for cRangeXsq. For example, 0.01..0.05 becomes 0.0001..0.0025.
                dMin = _cAutorg.m_cResultData.dMinQ;
                dMax = _cAutorg.m_cResultData.dMaxQ;
                retGui.cRangeX = new clsDblRange(dMin, dMax);

                dMin = Math.Pow(_cAutorg.m_cResultData.dMinQ, 2);
                dMax = Math.Pow(_cAutorg.m_cResultData.dMaxQ, 2);
                retGui.cRangeXsq = new clsDblRange(dMin, dMax);

                // The point range is found by looking up the data indices that span the Q limits.
                // Those indices are then truncated to integers before they are stored.
                clsDblRange cRangePt = new clsDblRange(double.NaN, double.NaN);
                cAna.cOrgData.GetIndexRangeToAxisXRange(_cAutorg.m_cResultData.dMinQ, _cAutorg.m_cResultData.dMaxQ, ref cRangePt);
                retGui.cRangePt = new clsDblRange((int)cRangePt.Min, (int)cRangePt.Max);

                double dLnI0 = double.NaN;

                if (retGui.I0 > 0)
                {
                    dLnI0 = Math.Log(retGui.I0);
                }

                retGui.LineIntercept = dLnI0;
                retGui.LineSlope = -1 * (Math.Pow(retGui.Rg, 2) / 3);

                double dLineVal = retGui.LineSlope * retGui.cRangeXsq.Min + retGui.LineIntercept;
                retGui.LineFromPos = new PointF((float)retGui.cRangeXsq.Min, (float)dLineVal);

                dLineVal = retGui.LineSlope * retGui.cRangeXsq.Max + retGui.LineIntercept;
                retGui.LineToPos = new PointF((float)retGui.cRangeXsq.Max, (float)dLineVal);

                retGui.emAutorg = emAutorgAppIndex.Autorg_kek;
                retGui.AutorgVersion = _cAutorg.AutorgVersion;
            }
            else
            {
                retGui.LineEnable = false;

                // On failure, the point range falls back to the plot's shown X limits, as in
                // AutorgOne. The tool's error message and trace are then joined with a blank line
                // and shown to the user.
                cAna.cOrgData.GetIndexRangeToAxisXSqRange(PLT_SHOW_VAL_MIN.X, PLT_SHOW_VAL_MAX.X, ref retGui.cRangePt);

                sErrMsg = _cAutorg.ErrMsg + "\r\n\r\n" + _cAutorg.ErrTrace;
                if (sErrMsg.Length > 0)
                {
                    clsCommonUtil.showMsg(sErrMsg, MessageBoxIcon.None);
                }
            }

            return bRet;
        }


        /// <summary>
        /// Runs plain Autorg on the selected file only and opens the result form for review. It
        /// works on a clone of the list entry, so the stored result is unchanged until the form
        /// handles it.
        /// </summary>
        private void autoautorgToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            // CheckGuinierAnalysis supplies the reason for a rejection, and that reason is shown
            // before the handler returns.
            if (!CheckGuinierAnalysis(ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, MessageBoxIcon.None);
                return;
            }


            bool bRet = false;

            SetArrAnalysisListToDG();

            pnlAction_Show(true, 2);
            // Refresh forces the busy panel to paint now, because the work below runs on the UI
            // thread and would otherwise block the repaint.
            this.Refresh();

            // m_iFileListSelectIndex indexes m_arrAnalysisList and m_arrAnaGuiResult in parallel,
            // so both lists must hold the same files in the same order.
            clsAnalysisInfo cAna = m_arrAnalysisList[m_iFileListSelectIndex];
            clsAnaGuiResult retGui = m_arrAnaGuiResult[m_iFileListSelectIndex].Clone();

            if (_cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe.Length == 0)
            {
                return;
            }
            
            // Any earlier tool wrapper is disposed and a collection is forced before a new one is
            // built, so each run starts from a fresh wrapper.
            if (_cAutorg != null)
            {
                _cAutorg.Dispose();
                _cAutorg = null;
                GC.Collect();
            }

            // The first argument false selects the plain Autorg tool and passes the configured
            // executable path. The kek handler passes true and an empty path.
            _cAutorg = new clsFuncAutorg(false, _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe, m_bDebug);
            _cAutorg.Format = emOutputFormat.Csv;
            bRet = GetGuiResultUpdate(cAna, emAutorgAppIndex.Autorg, ref retGui);
            // The preview line is turned off after the update, so the result form opens without
            // the fitted line enabled.
            retGui.LineEnable = false;

            //-----
            // [Autoautorg] の時のログ

            List<string> arrLog = new List<string>();

            arrLog.Clear();
            // The version string is read from the wrapper used for this run, so the log entry
            // names the tool version that produced the result.
            string sVerStr = _cAutorg.GetVerString();
            SetAutorgLog(retGui.FileName, bRet, false, sVerStr, ref arrLog);


            //-----
            // 結果表示

            pnlAction_Show(false, 0);
            ShowGuiAnaForm(retGui, bRet);
        }

        /// <summary>
        /// Same single-file flow for Autorg_kek. It has no executable-path check, because the
        /// wrapper is built in kek mode with an empty path.
        /// </summary>
        private void cntMnAutoautorgkekToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            if (!CheckGuinierAnalysis(ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, MessageBoxIcon.None);
                return;
            }


            SetArrAnalysisListToDG();

            pnlAction_Show(true, 2);
            this.Refresh();

            bool bRet = false;
            clsAnalysisInfo cAna = m_arrAnalysisList[m_iFileListSelectIndex];
            clsAnaGuiResult retGui = m_arrAnaGuiResult[m_iFileListSelectIndex].Clone();
            

            if (_cAutorg != null)
            {
                _cAutorg.Dispose();
                _cAutorg = null;
                GC.Collect();
            }

            _cAutorg = new clsFuncAutorg(true, "", m_bDebug);
            _cAutorg.Format = emOutputFormat.Csv;
            bRet = GetGuiResultUpdate(cAna, emAutorgAppIndex.Autorg_kek, ref retGui);
            retGui.LineEnable = false;

            //-----
            // [Autoautorg_kek] の時のログ

            List<string> arrLog = new List<string>();

            arrLog.Clear();
            string sVerStr = _cAutorg.GetVerString();
            SetAutorgLog(retGui.FileName, bRet, true, sVerStr, ref arrLog);

            //-----
            // 結果表示

            pnlAction_Show(false, 0);
            ShowGuiAnaForm(retGui, bRet);
        }


        /// <summary>
        /// The Autorg items follow the linkage setting, while the kek items depend on whether the
        /// APP_AUTORG_TALVITEC file exists.
        /// </summary>
        private void cntMnGuiAna_SetMenu()
        {
            // Both Autorg entries are enabled only when the Atsas linkage flag is set.
            cntMnAutoToolStripMenuItem.Enabled = m_stLinkageExe.bLinkageAtsas;
            cntMnAllAutoautorgToolStripMenuItem.Enabled = m_stLinkageExe.bLinkageAtsas;

            // The kek entries are enabled from a file-existence check that runs each time the menu
            // is set up, so installing or removing the file takes effect without a restart.
            bool bAutorgKekExists = clsCommonUtil.chkFileExists(APP_AUTORG_TALVITEC);
            cntMnAllAutoautorgkekToolStripMenuItem.Enabled = bAutorgKekExists;
            cntMnAutoautorgkekToolStripMenuItem.Enabled = bAutorgKekExists;
        }


        /// <summary>
        /// On each timer tick, the memory-usage display is refreshed.
        /// </summary>
        private void tmMemory_Tick(object sender, EventArgs e)
        {
            SetTotalMem("");
        }



        /// <summary>
        /// Sets up the result panels once: the header text, the value-label offsets measured from
        /// panel 0, and then all three panels at scroll offset 0.
        /// </summary>
        private void pnlGuiResult_Load()
        {
            lblGuiRes_HRng_SetText("Q^2 Range:");
            pnlGuiResult_InitLeft();
            pnlGuiResult_SetLeft(0, 0);
            pnlGuiResult_SetLeft(1, 0);
            pnlGuiResult_SetLeft(2, 0);
        }


        /// <summary>
        /// Each value label's left edge is set 10 pixels past the right edge of its header,
        /// measured on panel 0 and reused for panels 1 and 2. For example, a header at 22 with
        /// width 60 gives 92. The Autorg label sits 100 pixels right of the Aggregate value. This
        /// must run before pnlGuiResult_SetLeft, which reads these offsets.
        /// </summary>
        private void pnlGuiResult_InitLeft()
        {
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.File] = lblGuiRes_HFile_0.Left + lblGuiRes_HFile_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.RngQ2] = lblGuiRes_HRngQ2_0.Left + lblGuiRes_HRngQ2_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.RngQ] = lblGuiRes_HRngQ_0.Left + lblGuiRes_HRngQ_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Limit] = lblGuiRes_HLimit_0.Left + lblGuiRes_HLimit_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Rg] = lblGuiRes_HRg_0.Left + lblGuiRes_HRg_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.I0] = lblGuiRes_HI0_0.Left + lblGuiRes_HI0_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.I0PerC] = lblGuiRes_HI0PerC_0.Left + lblGuiRes_HI0PerC_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Quality] = lblGuiRes_HQuality_0.Left + lblGuiRes_HQuality_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Aggregate] = lblGuiRes_HAggr_0.Left + lblGuiRes_HAggr_0.Width + 10;
            m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Autorg] = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Aggregate] + 100;
        }


        /// <summary>
        /// Puts the headers back at their unscrolled positions. Headers at 220 or 150 are second
        /// columns on rows they share with another field.
        /// </summary>
        private void pnlGuiResult_SetHeaderLeft(int idx)
        {
            try
            {
                // Any failure, such as a null label for an index outside 0..2, is caught and shown
                // as a message instead of being thrown.
                lblGuiRes_HFile_Get(idx).Left = 22;
                lblGuiRes_HRangeQ2_Get(idx).Left = 22;
                lblGuiRes_HRangeQ_Get(idx).Left = 22;
                lblGuiRes_HLimit_Get(idx).Left = 22;
                lblGuiRes_HRg_Get(idx).Left = 220;
                lblGuiRes_HI0_Get(idx).Left = 22;
                lblGuiRes_HI0perC_Get(idx).Left = 220;
                lblGuiRes_HQuality_Get(idx).Left = 22;
                lblGuiRes_HAggr_Get(idx).Left = 150;
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg("Err: " + ex.Message, MessageBoxIcon.None);
            }
        }


        /// <summary>
        /// Scrolls one panel horizontally by moving every header and value left by iValue pixels.
        /// For example, iValue 30 moves a header at 22 to −8, partly off the panel's left edge.
        /// </summary>
        private void pnlGuiResult_SetLeft(int idx, int iValue)
        {
            try
            {
                lblGuiRes_HFile_Get(idx).Left = 22 - iValue;
                lblGuiResFile_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.File] - iValue;

                lblGuiRes_HRangeQ2_Get(idx).Left = 22 - iValue;
                lblGuiResRangeQ2_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.RngQ2] - iValue;

                lblGuiRes_HRangeQ_Get(idx).Left = 22 - iValue;
                lblGuiResRangeQ_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.RngQ] - iValue;

                lblGuiRes_HLimit_Get(idx).Left = 22 - iValue;
                lblGuiResLimit_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Limit] - iValue;

                lblGuiRes_HRg_Get(idx).Left = 220 - iValue;
                lblGuiResRg_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Rg] - iValue;

                lblGuiRes_HI0_Get(idx).Left = 22 - iValue;
                lblGuiResI0_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.I0] - iValue;

                lblGuiRes_HI0perC_Get(idx).Left = 220 - iValue;
                lblGuiResI0perC_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.I0PerC] - iValue;

                lblGuiRes_HQuality_Get(idx).Left = 22 - iValue;
                lblGuiResQuality_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Quality] - iValue;

                lblGuiRes_HAggr_Get(idx).Left = 150 - iValue;
                lblGuiResAggregate_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Aggregate] - iValue;
                lblGuiResAutorg_Get(idx).Left = m_arrI_ResultCtrlLeft[(int)emResultCtrlList.Autorg] - iValue;
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg("Err: " + ex.Message, MessageBoxIcon.None);
            }
        }


        /// <summary>
        /// Places the fields on rows 14 pixels apart, from 3 to 73. Limit and Rg share row 45, I0
        /// and I0/conc share row 59, and Quality, Aggregate and the Autorg label share row 73.
        /// </summary>
        private void pnlGuiResult_SetTop(int idx)
        {
            try
            {
                lblGuiRes_HFile_Get(idx).Top = 3;
                lblGuiResFile_Get(idx).Top = 3;

                lblGuiRes_HRangeQ2_Get(idx).Top = 17;
                lblGuiResRangeQ2_Get(idx).Top = 17;

                lblGuiRes_HRangeQ_Get(idx).Top = 31;
                lblGuiResRangeQ_Get(idx).Top = 31;

                lblGuiRes_HLimit_Get(idx).Top = 45;
                lblGuiResLimit_Get(idx).Top = 45;

                lblGuiRes_HRg_Get(idx).Top = 45;
                lblGuiResRg_Get(idx).Top = 45;

                lblGuiRes_HI0_Get(idx).Top = 59;
                lblGuiResI0_Get(idx).Top = 59;

                lblGuiRes_HI0perC_Get(idx).Top = 59;
                lblGuiResI0perC_Get(idx).Top = 59;

                lblGuiRes_HQuality_Get(idx).Top = 73;
                lblGuiResQuality_Get(idx).Top = 73;

                lblGuiRes_HAggr_Get(idx).Top = 73;
                lblGuiResAggregate_Get(idx).Top = 73;
                lblGuiResAutorg_Get(idx).Top = 73;
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg("Err: " + ex.Message, MessageBoxIcon.None);
            }
        }



        /// <summary>
        /// Panel 0's size sets the horizontal scroll range, so the maximum is recomputed when it
        /// resizes.
        /// </summary>
        private void pnlGuiRes_0_Resize(object sender, EventArgs e)
        {
            sbhGuiResult_SetMaximum();
        }



        /// <summary>
        /// Highlights the panel whose result has the given Id and resets the other visible panels
        /// to the window colour. Panel i shows row sbvGuiResult.Value + i. Panels past the end of
        /// the list are skipped; for example, Value 4 with 6 results leaves panel 2 unchanged.
        /// </summary>
        private void pnlGuiResult_Select(string sId)
        {
            if (m_arrAnaGuiResult.Count == 0)
            {
                return;
            }

            Color colSelect;
            Panel pnlRes;
            clsAnaGuiResult guiResult = null;
            for (int i = 0; i < 3; i++)
            {
                int idx = sbvGuiResult.Value + i;
                if (idx < m_arrAnaGuiResult.Count)
                {
                    colSelect = System.Drawing.SystemColors.Window;

                    guiResult = m_arrAnaGuiResult[idx];
                    if (sId.Equals(guiResult.Id))
                    {
                        colSelect = Color.LemonChiffon;
                    }

                    pnlRes = pnlGuiResult_Get(i);
                    pnlRes.BackColor = colSelect;
                }
            }
        }

        /// <summary>
        /// Fills the three panels with rows iStartIdx to iStartIdx + 2. A panel with no row gets
        /// null, so it shows default text and is hidden.
        /// </summary>
        private void pnlGuiResult_SetDataAll(int iStartIdx)
        {
            for (int i = 0; i < 3; i++)
            {
                bool bEnable = true;
                int idx = iStartIdx + i;

                clsAnaGuiResult guiResult = null;
                if (idx < m_arrAnaGuiResult.Count)
                {
                    guiResult = m_arrAnaGuiResult[idx];
                }
                pnlGuiResult_SetData(i, guiResult);

                if (guiResult == null)
                {
                    bEnable = false;
                }
                pnlGuiResult_Get(i).Visible = bEnable;
            }
        }


        /// <summary>
        /// Writes one result into panel idx. Each field starts as DEF_STR and is replaced only when
        /// cResult is present and, for ranges, Quality and Aggregated, the values pass
        /// checkDoubleValueEnable. Formatting is delegated to _cGuiAna.
        /// </summary>
        private void pnlGuiResult_SetData(int idx, clsAnaGuiResult cResult)
        {
            string sText = "";
            Label lblCtrl = null;

            //------
            // ファイル名

            sText = DEF_STR;
            if (cResult != null)
            {
                sText = cResult.FileName;
            }

            lblCtrl = lblGuiResFile_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //-----
            // Q^2 Range

            sText = DEF_STR;
            if (cResult != null && (clsCommonUtil.checkDoubleValueEnable(cResult.cRangeXsq.Min) && clsCommonUtil.checkDoubleValueEnable(cResult.cRangeXsq.Max)))
            {
                sText = _cGuiAna.GetRangeStr(cResult, emValueMode.RangeQ2);
                // The Q² range is followed by the matching point range in parentheses, so both are
                // shown on one label.
                sText += " (" + _cGuiAna.GetRangeStr(cResult, emValueMode.RangePt) + " pt)";
            }

            lblCtrl = lblGuiResRangeQ2_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //-----
            // Q Range( SqRt( Q^2 ) )
            //  ※ Q 単位での Range ※ Axis.X 表記は ^2 が付いているが、Q として表記したい

            sText = DEF_STR;
            if (cResult != null && (clsCommonUtil.checkDoubleValueEnable(cResult.cRangeX.Min) && clsCommonUtil.checkDoubleValueEnable(cResult.cRangeX.Max)))
            {
                sText = _cGuiAna.GetRangeStr(cResult, emValueMode.RangeQ);
            }

            lblCtrl = lblGuiResRangeQ_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //-----
            // 採用データ Limit値 NM

            sText = DEF_STR;
            if (cResult != null && (clsCommonUtil.checkDoubleValueEnable(cResult.cSRgLimit.Min) && clsCommonUtil.checkDoubleValueEnable(cResult.cSRgLimit.Max)))
            {
                sText = _cGuiAna.GetRangeStr(cResult, emValueMode.Limit);
            }

            lblCtrl = lblGuiResLimit_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //-----
            // Rg

            sText = DEF_STR;
            // Rg, I0 and I0/conc have no validity check here, so any NaN handling depends on
            // _cGuiAna.GetValStr.
            if (cResult != null)
            {
                sText = _cGuiAna.GetValStr(cResult, emValueMode.Rg);
            }

            lblCtrl = lblGuiResRg_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //----
            // I0

            sText = DEF_STR;
            if (cResult != null)
            {
                sText = _cGuiAna.GetValStr(cResult, emValueMode.I0);
            }

            lblCtrl = lblGuiResI0_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //----
            // I0/conc

            sText = DEF_STR;
            if (cResult != null)
            {
                sText = _cGuiAna.GetValStr(cResult, emValueMode.I0PerC);
            }

            lblCtrl = lblGuiResI0perC_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //----
            // Quality
            //   dQuality:  (1：良い、0：ダメ）

            sText = DEF_STR;
            if (cResult != null && (clsCommonUtil.checkDoubleValueEnable(cResult.Quality)))
            {
                sText = _cGuiAna.GetValStr(cResult, emValueMode.Quality);
            }

            lblCtrl = lblGuiResQuality_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }

            //----
            // Aggregated
            //   dAggregated:  (1：凝集有り、0：凝集無し）

            sText = DEF_STR;
            if (cResult != null && (clsCommonUtil.checkDoubleValueEnable(cResult.Aggregated)))
            {
                sText = _cGuiAna.GetValStr(cResult, emValueMode.Aggregated);
            }

            lblCtrl = lblGuiResAggregate_Get(idx);
            if (lblCtrl != null)
            {
                lblCtrl.Text = sText;
            }


            // The Autorg label is hidden first and shown again only for a result made by a tool. A
            // null result or emAutorg None leaves it hidden with its earlier text.
            lblCtrl = lblGuiResAutorg_Get(idx);
            lblCtrl.Visible = false;

            if (cResult != null)
            {
                if (!cResult.emAutorg.Equals(emAutorgAppIndex.None))
                {
                    // The tool name is looked up in AUTORG_APP by the enum's integer value, so
                    // that array must follow the enum order.
                    sText = "[" + AUTORG_APP[(int)cResult.emAutorg] + " ";
                    sText += (cResult.AutorgVersion + "]");

                    lblCtrl.Text = sText;
                    lblCtrl.Visible = true;
                }
            }

            lblCtrl = null;
        }



        /// <summary>
        /// Maps panel index 0..2 to its panel. Any other index returns null.
        /// </summary>
        private Panel pnlGuiResult_Get(int idx)
        {
            Panel pnlRet = null;

            switch (idx)
            {
                case 0:
                    pnlRet = this.pnlGuiRes_0;
                    break;
                case 1:
                    pnlRet = this.pnlGuiRes_1;
                    break;
                case 2:
                    pnlRet = this.pnlGuiRes_2;
                    break;
            }

            return pnlRet;
        }



        /// <summary>
        /// Sets the busy caption from CAPTION_MSG and centres it, treating the label as 10 pixels
        /// wider. For example, a panel 400 wide and a caption 180 wide give left = (400 − 190) / 2
        /// = 105. The caption is updated even when the panel is being hidden.
        /// </summary>
        private void pnlAction_Show(bool bVisible, int iMsgIndex = 0)
        {
            int iLeft = 0;

            lblCaption.Text = CAPTION_MSG[iMsgIndex];

            iLeft = (pnlAction.Width - (lblCaption.Width + 10)) / 2;
            lblCaption.Left = iLeft;

            pnlAction.Visible = bVisible;
            // Repaints at once so the panel appears or disappears before the following synchronous
            // work starts.
            this.Refresh();
        }


        /// <summary>
        /// This and the getters below map a panel index 0..2 to that panel's copy of one label.
        /// They return null for any other index, which the layout methods catch as an exception.
        /// </summary>
        private Label lblGuiRes_HFile_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HFile_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HFile_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HFile_2;
                    break;
            }

            return lblRet;
        }



        private Label lblGuiResFile_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiResFile_0;
                    break;
                case 1:
                    lblRet = lblGuiResFile_1;
                    break;
                case 2:
                    lblRet = lblGuiResFile_2;
                    break;
            }

            return lblRet;
        }


        /// <summary>
        /// Returns the Q² range header of the given panel.
        /// </summary>
        private Label lblGuiRes_HRangeQ2_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HRngQ2_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HRngQ2_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HRngQ2_2;
                    break;
            }

            return lblRet;
        }


        private Label lblGuiResRangeQ2_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiResRngQ2_0;
                    break;
                case 1:
                    lblRet = lblGuiResRngQ2_1;
                    break;
                case 2:
                    lblRet = lblGuiResRngQ2_2;
                    break;
            }

            return lblRet;
        }



        private Label lblGuiRes_HRangeQ_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HRngQ_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HRngQ_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HRngQ_2;
                    break;
            }

            return lblRet;
        }


        /// <summary>
        /// Returns the label that shows the range in Q units for the given panel.
        /// </summary>
        private Label lblGuiResRangeQ_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiResRngQ_0;
                    break;
                case 1:
                    lblRet = lblGuiResRngQ_1;
                    break;
                case 2:
                    lblRet = lblGuiResRngQ_2;
                    break;
            }

            return lblRet;
        }


        private Label lblGuiRes_HLimit_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HLimit_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HLimit_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HLimit_2;
                    break;
            }

            return lblRet;
        }



        private Label lblGuiResLimit_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiResLimit_0;
                    break;
                case 1:
                    lblRet = lblGuiResLimit_1;
                    break;
                case 2:
                    lblRet = lblGuiResLimit_2;
                    break;
            }

            return lblRet;
        }


        private Label lblGuiRes_HRg_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HRg_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HRg_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HRg_2;
                    break;
            }

            return lblRet;
        }


        /// <summary>
        /// Returns the Rg value label, which shares row 45 with the Limit field.
        /// </summary>
        private Label lblGuiResRg_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiResRg_0;
                    break;
                case 1:
                    lblRet = lblGuiResRg_1;
                    break;
                case 2:
                    lblRet = lblGuiResRg_2;
                    break;
            }

            return lblRet;
        }


        private Label lblGuiRes_HI0_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HI0_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HI0_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HI0_2;
                    break;
            }

            return lblRet;
        }


        private Label lblGuiResI0_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiResI0_0;
                    break;
                case 1:
                    lblRet = lblGuiResI0_1;
                    break;
                case 2:
                    lblRet = lblGuiResI0_2;
                    break;
            }

            return lblRet;
        }

        /// <summary>
        /// Returns the I0/conc header, which is named HI0PerC in the designer fields.
        /// </summary>
        private Label lblGuiRes_HI0perC_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HI0PerC_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HI0PerC_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HI0PerC_2;
                    break;
            }

            return lblRet;
        }

        private Label lblGuiResI0perC_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiResI0PerC_0;
                    break;
                case 1:
                    lblRet = lblGuiResI0PerC_1;
                    break;
                case 2:
                    lblRet = lblGuiResI0PerC_2;
                    break;
            }

            return lblRet;
        }

        private Label lblGuiRes_HQuality_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_HQuality_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_HQuality_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_HQuality_2;
                    break;
            }

            return lblRet;
        }

        /// <summary>
        /// The Quality value labels are named lblGuiRes_Quality_n, unlike the other value labels.
        /// </summary>
        private Label lblGuiResQuality_Get(int idx)
        {
            Label lblRet = null;

            switch (idx)
            {
                case 0:
                    lblRet = lblGuiRes_Quality_0;
                    break;
                case 1:
                    lblRet = lblGuiRes_Quality_1;
                    break;
                case 2:
                    lblRet = lblGuiRes_Quality_2;
                    break;
            }

            return lblRet;
        }

    }
}
