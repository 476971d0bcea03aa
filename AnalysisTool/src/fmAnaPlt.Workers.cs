/*
 * Runs the long batch jobs of the analysis plot form on BackgroundWorker threads and keeps its
 * file-list grids in step with the analysis list. The Autorg batch methods walk m_arrAnalysisList
 * and m_arrAnaGuiResult together by index, write each fitted result back to its slot and collect
 * the names of failed files. The output methods read m_cOutput, which SetOutputData must fill
 * first, and write individual and collected files through _cOutput. The grid code rebuilds rows
 * from m_arrAnalysisList, sends edits back with SetArrAnalysisListToDG and redraws the chart.
 * While rows are being rebuilt, m_bInsert stops the change handlers from reacting.
 */
using clsImgAggrPrj;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace NorleTor
{
    /*****************************
    * Parameter
    * ***************************/
    public partial class fmAnaPlt : Form
    {
        #region ファイル操作（Form_Load）
        /*************************************************
         * ファイル操作
         * ***********************************************/
        // Autorgall
        private bool AutorgAll(object sender, DoWorkEventArgs e)
        {
            // Stays false on every early exit, so the caller gets true only when the loop has run
            // to the end.
            bool ret = false;
            BackgroundWorker worker = (BackgroundWorker)sender;
            string sMsg = "";
            bool bVer = false;

            clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss fff");
            // Checked once before any work and again at the start of each item, so a cancel takes
            // effect between files and never partway through one.
            if (!CheckRunProcCancel(worker, e))
            {
                return ret;
            }

            // With no Autorg executable configured there is nothing to run, so the job stops
            // before the previous _cAutorg is disposed or any list is reset.
            if (_cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe.Length == 0)
            {
                return false;
            }

            // クリア
            if (_cAutorg != null)
            {
                // The previous runner is disposed before a new one is made, so a run never reuses
                // settings from an earlier run or from the other Autorg mode.
                _cAutorg.Dispose();
                _cAutorg = null;
                GC.Collect();
            }

            // Autorg
            _cAutorg = new clsFuncAutorg(false, _cAnaConfPrc.ANA_SYSTEM_INFO.AutorgExe, m_bDebug);
            _cAutorg.Format = emOutputFormat.Csv;

            // Rebuilt on every run, so it holds only the files that failed in this run; after a
            // cancel it holds only the failures seen so far.
            _arrNoGuinierResult = new List<string>();

            // The first message gives the total count after the <max> tag so the progress display
            // can size itself. The later messages carry only the caption and the visibility tag,
            // with the position passed as the percentProgress argument.
            sMsg = "<max>" + m_arrAnalysisList.Count.ToString() + "\t<cap>Autorg all list files...\t<vis>";
            worker.ReportProgress(0, sMsg);
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                if (!CheckRunProcCancel(worker, e))
                {
                    return ret;
                }

                sMsg = "<cap>Autorg all list files...\t<vis>";
                // Passes i+1 so the position runs from 1 to Count; with 4 files the reports are 1,
                // 2, 3, 4, and the final message goes back to 0.
                worker.ReportProgress(i+1, sMsg);

                clsAnalysisInfo cListInfo = m_arrAnalysisList[i];
                // The two lists are indexed in parallel, so m_arrAnaGuiResult must hold at least
                // as many entries as m_arrAnalysisList or this line throws
                // ArgumentOutOfRangeException.
                clsAnaGuiResult guiResult = m_arrAnaGuiResult[i];

                bool bRes = AutorgOne(cListInfo, ref guiResult);
                // GetVerString runs once per batch, after the first AutorgOne call, whatever that
                // call returned.
                if (!bVer)
                {
                    _cAutorg.GetVerString();
                    bVer = true;
                }

                if (bRes)
                {
                    // The S-Rg limit is worked out only for a successful fit, from the Guinier
                    // range and Rg it produced, and is stored straight into guiResult.cSRgLimit.
                    GetSRgLimit(cListInfo, guiResult.cRangeXsq, guiResult.Rg, ref guiResult.cSRgLimit);
                }
                else
                {                   
                    _arrNoGuinierResult.Add(cListInfo.sFileName);
                }

                // Puts the possibly changed local guiResult back at position i. If clsAnaGuiResult
                // is a value type, this write-back is the only thing that keeps the changes made
                // through ref.
                m_arrAnaGuiResult.RemoveAt(i);
                m_arrAnaGuiResult.Insert(i, guiResult);

                // 少し待つとUI要素のUPDATE滑らか感アップ
                System.Threading.Thread.Sleep(250);
            }

            // The <notvis> tag marks the end of the run in place of <vis>, and the position goes
            // back to 0.
            sMsg = "<cap>All Complete!\t<notvis>";
            worker.ReportProgress(0, sMsg);
            // 少し待つとUI要素のUPDATE滑らか感アップ
            System.Threading.Thread.Sleep(250);

            ret = true;

            return ret;
        }

        // AutorgKekAll
        private bool AutorgKekAll(object sender, DoWorkEventArgs e)
        {
            // Follows the same steps as AutorgAll, except that no executable path is needed and
            // AutorgKekOne does the per-file work.
            bool ret = false;
            BackgroundWorker worker = (BackgroundWorker)sender;

            string sMsg = "";
            bool bVer = false;

            clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss fff");
            if (!CheckRunProcCancel(worker, e))
            {
                return ret;
            }

            // クリア
            if (_cAutorg != null)
            {
                _cAutorg.Dispose();
                _cAutorg = null;
                GC.Collect();
            }

            // Autorg
            _cAutorg = new clsFuncAutorg(true, "", m_bDebug);
            _cAutorg.Format = emOutputFormat.Csv;

            _arrNoGuinierResult = new List<string>();

            sMsg = "<max>" + m_arrAnalysisList.Count.ToString() + "\t<cap>Autorg_kek all list files...\t<vis>";
            worker.ReportProgress(0, sMsg);
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                if (!CheckRunProcCancel(worker, e))
                {
                    return ret;
                }

                sMsg = "<cap>Autorg_kek all list files...\t<vis>";
                worker.ReportProgress(i + 1, sMsg);

                clsAnalysisInfo cListInfo = m_arrAnalysisList[i];
                clsAnaGuiResult guiResult = m_arrAnaGuiResult[i];

                // A false result adds the file name to _arrNoGuinierResult; a true result is
                // followed by the S-Rg limit step below.
                bool bRes = AutorgKekOne(cListInfo, ref guiResult);
                if (!bVer)
                {
                    _cAutorg.GetVerString();
                    bVer = true;
                }

                if (bRes)
                {
                    GetSRgLimit(cListInfo, guiResult.cRangeXsq, guiResult.Rg, ref guiResult.cSRgLimit);
                }
                else
                {
                    _arrNoGuinierResult.Add(cListInfo.sFileName);
                }

                // Writes the updated result back into its slot, exactly as AutorgAll does.
                m_arrAnaGuiResult.RemoveAt(i);
                m_arrAnaGuiResult.Insert(i, guiResult);

                // 少し待つとUI要素のUPDATE滑らか感アップ
                System.Threading.Thread.Sleep(250);
            }

            sMsg = "<cap>All Complete!\t<notvis>";
            worker.ReportProgress(0, sMsg);
            // 少し待つとUI要素のUPDATE滑らか感アップ
            System.Threading.Thread.Sleep(250);

            ret = true;

            return ret;
        }

        // PltAnalysis Output
        private bool OutputPltAnalysis(object sender, DoWorkEventArgs e)
        {
            // Returns false both on cancel and on a failed write. A failed write also sets
            // e.Cancel, so the completion handler sees it as a cancellation.
            bool ret = false;
            BackgroundWorker worker = (BackgroundWorker)sender;
            string sMsg = "";
            List<string> arrErrMsg = new List<string>();

            // コンフィグ情報でのExtは対象外
            _cOutput = new clsAnalysisOutput(_cConfPrc, FORM_MAIN.AppName, FORM_MAIN.Version, FORM_MAIN.SAVE_FILE_EXTENSION, _bLogX, _bLogY, m_bDebug);

            arrErrMsg.Clear();

            clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss fff");
            if (!CheckRunProcCancel(worker, e))
            {
                return ret;
            }

            // Individual data
            if (m_cOutput.bIndiv)
            {
                // Progress for individual output runs from 0 to arrList.Count: each file reports
                // its own zero-based index and one last report gives the full count.
                sMsg = string.Format("<max>{0}\t<cap>Output individual data...\t<vis>", m_cOutput.arrList.Count);
                worker.ReportProgress(0, sMsg);

                for (int i = 0; i < m_cOutput.arrList.Count; i++)
                {
                    clsAnaGuiResult cGuiResult = null;
                    // A Guinier result is passed only for Guinier and N-Kratky entries; every
                    // other mode gets null. arrResult is read at the same index as arrList.
                    if (m_cOutput.arrList[i].emClass.Equals(emAnaPltMode.Guinier) ||
                        m_cOutput.arrList[i].emClass.Equals(emAnaPltMode.N_Kratky))
                    {
                        cGuiResult = m_cOutput.arrResult[i];
                    }
                    if (!_cOutput.OutputIndivAnalysisData(m_cOutput.sPath,
                                                          m_cAnaFrmData.emState,
                                                          m_cOutput.arrList[i],
                                                          cGuiResult))
                    {
                        // Any single file that fails to write stops the whole export, and the
                        // collected output is skipped.
                        e.Cancel = true;
                        return ret;
                    }

                    sMsg = "<cap>Output individual data...\t<vis>";
                    worker.ReportProgress(i, sMsg);
                    // 少し待つとUI要素のUPDATE滑らか感アップ
                    System.Threading.Thread.Sleep(250);
                }

                sMsg = "<cap>Output individual data...\t<vis>";
                worker.ReportProgress(m_cOutput.arrList.Count, sMsg);
                // 少し待つとUI要素のUPDATE滑らか感アップ
                System.Threading.Thread.Sleep(250);
            }

            // Collect data
            if (m_cOutput.bCollect)
            {
                clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");

                // The collected file is written from the whole m_cOutput object, so it covers the
                // same enabled entries as the individual files.
                if (!_cOutput.OutputCollectAnalysisData(m_cOutput.sPath,
                                                        m_cAnaFrmData.emState,
                                                        m_cOutput))
                {
                    e.Cancel = true;
                    return ret;
                }

                sMsg = "<cap>Output collected data...\t<notvis>";
                worker.ReportProgress(0, sMsg);
                // 少し待つとUI要素のUPDATE滑らか感アップ
                System.Threading.Thread.Sleep(250);
            }

            sMsg = "<cap>All Complete!\t<notvis>";
            worker.ReportProgress(0, sMsg);
            // 少し待つとUI要素のUPDATE滑らか感アップ
            System.Threading.Thread.Sleep(250);

            ret = true;
            return ret;
        }

        // Guinier Result Output
        private bool OutputGuinierResult(object sender, DoWorkEventArgs e)
        {
            // Writes only the collected Guinier results; bIndiv is not read here. The method uses
            // the _cOutput left by an earlier call and does not build its own.
            bool ret = false;
            BackgroundWorker worker = (BackgroundWorker)sender;
            string sMsg = "";
            List<string> arrErrMsg = new List<string>();

            arrErrMsg.Clear();

            clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss fff");
            if (!CheckRunProcCancel(worker, e))
            {
                return ret;
            }

            // Collect data
            if (m_cOutput.bCollect)
            {
                clsCommonUtil.getDate("yyyy/MM/dd", "HH:mm:ss");

                // A failure sets e.Cancel and returns false, the same way OutputPltAnalysis does.
                if (!_cOutput.OutputCollectGuinierResult(m_cOutput.sPath,
                                                         m_cOutput))
                {
                    e.Cancel = true;
                    return ret;
                }

                sMsg = "<cap>Output collected data...\t<notvis>";
                worker.ReportProgress(0, sMsg);
                // 少し待つとUI要素のUPDATE滑らか感アップ
                System.Threading.Thread.Sleep(250);
            }

            sMsg = "<cap>All Complete!\t<notvis>";
            worker.ReportProgress(0, sMsg);
            // 少し待つとUI要素のUPDATE滑らか感アップ
            System.Threading.Thread.Sleep(250);

            ret = true;
            return ret;
        }

        // 出力構成
        private void SetOutputData()
        {
            string sPath = "";

            // chkPathEnd adjusts the end of the configured output folder, so the output methods
            // get the path in one form.
            sPath = clsCommonUtil.chkPathEnd(m_cSettingInfo.sOutPath);
            m_cOutput.sPath = sPath;

            // Both lists are cleared first, so entries from an earlier export never carry over
            // into this one.
            m_cOutput.arrList.Clear();
            m_cOutput.arrResult.Clear();
            for (int i = 0;i<m_arrAnalysisList.Count;i++)
            {
                // Only enabled (checked) rows are exported. Disabled rows and their Guinier
                // results are left out.
                if (m_arrAnalysisList[i].bEnable)
                {
                    clsAnalysisInfo tmpListInfo = m_arrAnalysisList[i];
                    m_cOutput.arrList.Add(tmpListInfo);

                    // arrResult gets an entry only for Guinier and N-Kratky items, so it can be
                    // shorter than arrList.
                    if (tmpListInfo.emClass.Equals(emAnaPltMode.Guinier) ||
                        tmpListInfo.emClass.Equals(emAnaPltMode.N_Kratky))
                    {
                        clsAnaGuiResult guiResult = m_arrAnaGuiResult[i];
                        m_cOutput.arrResult.Add(guiResult);
                    }
                }
            }
            m_cOutput.bIndiv = m_cSettingInfo.bOutIndiv;
            m_cOutput.bCollect = m_cSettingInfo.bOutCollect;
            m_cOutput.sCollectFile = "";
            if (m_cSettingInfo.bOutCollect)
            {
                // The collected file name is the configured name plus the first entry of
                // SAVE_FILE_EXTENSION. With collect output off, it stays empty.
                m_cOutput.sCollectFile = m_cSettingInfo.sOutCollect + FORM_MAIN.SAVE_FILE_EXTENSION[0];
            }
        }
        #endregion

        #region FormStatus（DelArrAnaListInfo, SetStatus, SetTotalMem）
        /// <summary>
        /// Removes this form's entry from the shared plot list, found by window handle and name,
        /// then refreshes the main form's list. An out-of-range index skips the removal but not the
        /// refresh.
        /// </summary>
        private void DelArrAnaListInfo()
        {
            int cntData = _cAnaPlt.GetCountData();
            if (cntData == 0)
            {
                // With an empty shared list there is nothing to remove, and the main form is not
                // refreshed either.
                return;
            }

            int idx = _cAnaPlt.GetIdxAnaListInfo(m_cAnaFrmData.hwndFrm, m_cAnaFrmData.sName);
            if ((idx >= 0) && (idx < cntData))
            {
                _cAnaPlt.DelArrAnaListInfo(idx);
            }

            // 親フォームのAnaList更新
            FORM_MAIN.UpdateAnaPltList();
        }

        /// <summary>
        /// ステータスに表示
        /// </summary>
        private void SetStatusDone()
        {
            // Appends to the last message saved by SetStatuslbl; after SetStatuslbl("Loading")
            // this shows "Loading Done.".
            string sMsg = m_sStatusMsg + " Done.";
            SetStatus(sMsg);
        }

        /// <summary>
        /// ステータスに表示
        /// </summary>
        /// <param name="sMsg"></param>
        private void SetStatuslbl(string sMsg)
        {
            // Stored so that SetStatusDone can add " Done." to it later. SetStatus on its own
            // changes only the label and stores nothing.
            m_sStatusMsg = sMsg;
            SetStatus(m_sStatusMsg);
        }
        private void SetStatus(string status)
        {
            tsStatus.Text = status;
        }

        // 全体メモリ
        private void SetTotalMem(string def = "")
        {
            // With def empty the label reads "TotalMemory: " plus the current memory value and "
            // byte."; otherwise def is shown as given.
            tsMem.Text = "TotalMemory: ";
            if (def.Length == 0)
            {
                tsMem.Text += clsCommonUtil.getMemoryInfo() + " byte.";
            }
            else
            {
                tsMem.Text += def;
            }
            // Outside debug mode the text is built and then cleared, so the memory label stays
            // blank.
            if (!m_bDebug)
            {
                tsMem.Text = "";
            }
        }
        #endregion

        /*****************************
        * [BackgroundWorker]
        * ***************************/
        #region BackgroundWorker処理
        /*****************************
        * [bwOutputAnalysis]
        * ***************************/
        private void bwOutputAnalysis_DoWork(object sender, DoWorkEventArgs e)
        {
            // The bool from OutputPltAnalysis is not put into e.Result, so the completion handler
            // sees only e.Cancel and any exception.
            BackgroundWorker worker = (BackgroundWorker)sender;
            OutputPltAnalysis(sender, e);
        }

        /*****************************
        * [bwOutputGuinierResult]
        * ***************************/
        private void bwOutputGuinierResult_DoWork(object sender, DoWorkEventArgs e)
        {
            // Passes the worker and its event args straight through; cancellation and failure
            // reach the completion handler only through e.Cancel.
            BackgroundWorker worker = (BackgroundWorker)sender;
            OutputGuinierResult(sender, e);
        }

        /*****************************
        * [bwAutorgAll]
        * ***************************/
        private void bwAutorgAll_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs the whole Autorg batch on the worker thread; the progress messages it reports
            // reach the UI through ProgressChanged.
            BackgroundWorker worker = (BackgroundWorker)sender;
            AutorgAll(sender, e);
        }

        /*****************************
        * [bwAutorgKekAll]
        * ***************************/
        private void bwAutorgKekAll_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same wiring as bwAutorgAll_DoWork, for the batch that builds the runner with true
            // and an empty path.
            BackgroundWorker worker = (BackgroundWorker)sender;
            AutorgKekAll(sender, e);
        }
        #endregion

        /*****************************
        * [dgPltFileList,dgPltHideList,DataGridView]
        * ***************************/
        #region dgView（List）

        private Bitmap GetStandardBmp(Bitmap bmp)
        {
            // 標準表示
            Bitmap bmpsrc = new Bitmap(bmp);
            // Draws a white 13-pixel disc at (1,1) and then an 11-pixel tomato disc at (2,2) on a
            // copy, which leaves a one-pixel white ring around the marker on the 15x15 cell image.
            using (Graphics g = Graphics.FromImage(bmpsrc))
            {
                // Antialias ON
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

                // bmpの内容を保ちながら、キャンバスの地を書く
                g.FillEllipse(new SolidBrush(Color.White), 1, 1, 13, 13);
                g.FillEllipse(new SolidBrush(Color.Tomato), 2, 2, 11, 11);
            }
            // The passed bitmap is disposed here, so callers must use only the returned copy, as
            // every caller does by assigning the result back to bmp.
            bmp.Dispose();
            bmp = null;
            GC.Collect();


            return bmpsrc;
        }
        /// <summary>
        /// Rebuilds every file-list row from m_arrAnalysisList. Columns run: 0 enable check, 1 id,
        /// 2 standard marker, 3 colour swatch, 4 file name, 5 factor, 6 multiplier, 7
        /// concentration.
        /// </summary>
        private void dgPltFileList_Set()
        {
            clsGuiUtil.BeginUpdate(dgPltFileList);
            // Clearing first also disposes the old marker bitmaps in column 2.
            dgPltList_Clear(dgPltFileList);

            // Set while the rows are filled so that CellValueChanged and
            // CurrentCellDirtyStateChanged ignore the writes and do not start redraws for each
            // row.
            m_bInsert = true;
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                clsAnalysisInfo tmpListInfo = m_arrAnalysisList[i];
                try
                {
                    dgPltFileList.Rows.Add();
                    // Rows[i] lines up with list index i because the grid was just emptied and
                    // each Add appends one row.
                    dgPltFileList.Rows[i].Cells[0].Value = tmpListInfo.bEnable;
                    dgPltFileList.Rows[i].Cells[1].Value = tmpListInfo.sId;

                    // A blank 15x15 bitmap is shown for non-standard entries; only the standard
                    // entry gets the drawn marker.
                    Bitmap bmp = new Bitmap(15, 15);
                    if (tmpListInfo.bStd)
                    {
                        bmp = GetStandardBmp(bmp);
                    }
                    dgPltFileList.Rows[i].Cells[2].Value = bmp;
                    dgPltFileList.Rows[i].Cells[3].Value = GetSampleBmp(tmpListInfo.iColor);
                    dgPltFileList.Rows[i].Cells[4].Value = tmpListInfo.sFileName;
                    // The numbers are formatted with _cOutput.DigitConcFactor, so _cOutput must
                    // exist before the grid is filled.
                    dgPltFileList.Rows[i].Cells[5].Value = tmpListInfo.cShowData.dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                    dgPltFileList.Rows[i].Cells[6].Value = tmpListInfo.cShowData.dMulti.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                    dgPltFileList.Rows[i].Cells[7].Value = tmpListInfo.cShowData.dConc.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                }
                catch (Exception ex1)
                {
                    // A failing row shows a message and the loop moves on to the next entry, so
                    // one bad item does not stop the whole list.
                    clsCommonUtil.showMsg(ex1.Message);
                }
            }
            // Reset so that the next selection always counts as a change in
            // dgPltFileList_SelectionChanged.
            m_iFileListSelectIndex = -1;
            clsGuiUtil.dgv_ClearSelection(dgPltFileList);

            m_bInsert = false;

            clsGuiUtil.EndUpdate(dgPltFileList);
        }
        /// <summary>
        /// Shows only enabled entries, so cnt counts grid rows apart from the list index i. This
        /// grid has no check column and no multiplier column, so its columns are shifted compared
        /// with dgPltFileList.
        /// </summary>
        private void dgPltHideList_Set()
        {
            // dgPltList_Clear disposes whatever bitmap is in column 2; in this grid that column
            // holds the colour swatch.
            dgPltList_Clear(dgPltHideList);

            int cnt = 0;
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                clsAnalysisInfo tmpListInfo = m_arrAnalysisList[i];
                try
                {
                    if (tmpListInfo.bEnable)
                    {
                        dgPltHideList.Rows.Add();
                        dgPltHideList.Rows[cnt].Cells[0].Value = tmpListInfo.sId;
                        Bitmap bmp = new Bitmap(15, 15);
                        if (tmpListInfo.bStd)
                        {
                            bmp = GetStandardBmp(bmp);
                        }
                        dgPltHideList.Rows[cnt].Cells[1].Value = bmp;
                        dgPltHideList.Rows[cnt].Cells[2].Value = GetSampleBmp(tmpListInfo.iColor);
                        dgPltHideList.Rows[cnt].Cells[3].Value = tmpListInfo.sFileName;
                        dgPltHideList.Rows[cnt].Cells[4].Value = tmpListInfo.cShowData.dFactor.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));
                        dgPltHideList.Rows[cnt].Cells[5].Value = tmpListInfo.cShowData.dConc.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));

                        cnt++;
                    }
                }
                catch (Exception ex1)
                {
                    clsCommonUtil.showMsg(ex1.Message);
                }
            }

            clsGuiUtil.dgv_ClearSelection(dgPltHideList);
        }
        /// <summary>
        /// Swaps only the standard markers in column 2 after the base entry changes, leaving the
        /// other cells and the chart as they are. The grid must already have a row for every list
        /// entry.
        /// </summary>
        private void dgPltFileList_BaseSet()
        {
            clsGuiUtil.BeginUpdate(dgPltFileList);
            for (int i = 0; i < m_arrAnalysisList.Count; i++)
            {
                try
                {
                    Bitmap bmp = new Bitmap(15, 15);
                    if (m_arrAnalysisList[i].bStd)
                    {
                        bmp = GetStandardBmp(bmp);
                    }
                    // The old marker is disposed before it is replaced, so repeated base changes
                    // do not build up bitmaps.
                    if (dgPltFileList.Rows[i].Cells[2].Value != null)
                    {
                        ((Bitmap)dgPltFileList.Rows[i].Cells[2].Value).Dispose();
                        GC.Collect();
                    }
                    dgPltFileList.Rows[i].Cells[2].Value = bmp;

                }
                catch (Exception ex1)
                {
                    clsCommonUtil.showMsg(ex1.Message);
                }
            }

            clsGuiUtil.EndUpdate(dgPltFileList);
        }

        private void dgPltList_Clear(DataGridView dg)
        {
            if (dg.Rows.Count > 0)
            {
                // Runs from the last row backward so that each RemoveAt leaves the indexes of the
                // rows still to visit unchanged.
                for (int i = dg.Rows.Count - 1; i >= 0; i--)
                {
                    if (dg.Rows[i].Cells[2].Value != null)
                    {
                        ((Bitmap)dg.Rows[i].Cells[2].Value).Dispose();
                        GC.Collect();
                    }
                    dg.Rows.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Controls stay disabled while the dropped files are sorted, loaded and plotted. Drops
        /// without file data still redraw the chart.
        /// </summary>
        private void dgPltFileList_DragDrop(object sender, DragEventArgs e)
        {
            SetCtrl_Enabled(false);
            List<string> arrData = new List<string>();
            arrData.Clear();

            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);


                // ファイルリストでソート
                string sErrMsg = "";
                List<string> sortList = new List<string>();
                // If sorting fails the controls disabled by SetCtrl_Enabled(false) above are
                // enabled again before the handler returns.
                if (!clsCommonUtil.sortList(fileName, ref sortList, ref sErrMsg))
                {
                    clsCommonUtil.showMsg(sErrMsg);
                    SetCtrl_Enabled(true);
                    return;
                }

                // Files are added in the order the sort returns, not in the order they were
                // dropped.
                EntryAnaFileList(sortList.ToArray());
            }

            // 調整
            pnlAction_Show(true);
            clsGuiUtil.BeginUpdate(chtMain);
            DrawPlot();
            DrawGuinierLine();
            SetScaleArea();
            clsGuiUtil.EndUpdate(chtMain);
            pnlAction_Show(false);

            SetCtrl_Enabled(true);

            this.Refresh();
        }

        /// <summary>
        /// Skipped when the list is empty or rows are being rebuilt, so only real user edits commit
        /// early.
        /// </summary>
        private void dgPltFileList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // グリッドビューの件数が０の場合はスキップ
            if (m_arrAnalysisList.Count == 0)
            {
                return;
            }
            if (m_bInsert)
            {
                return;
            }

            //when the cell has focus, it notifies as soon as the value is changed!
            if (dgPltFileList.CurrentCellAddress.X == 0 && dgPltFileList.IsCurrentCellDirty)
            {
                // Commits check-box edits in column 0 at once, which makes CellValueChanged fire
                // on the click itself and not only when the focus leaves the cell.
                dgPltFileList.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dgPltFileList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // グリッドビューの件数が０の場合はスキップ
            if (m_arrAnalysisList.Count == 0)
            {
                return;
            }
            if (m_bInsert)
            {
                return;
            }

            // Only the enable check box causes a redraw. Factor and concentration edits are
            // handled in CellEndEdit instead.
            if (e.ColumnIndex == 0)
            {
                pnlAction_Show(true);
                clsGuiUtil.BeginUpdate(chtMain);
                // The grid values are copied back into m_arrAnalysisList before drawing, so the
                // plot shows the new enable state.
                SetArrAnalysisListToDG();
                DrawPlot();
                DrawGuinierLine();
                SetScaleArea();
                clsGuiUtil.EndUpdate(chtMain);
                pnlAction_Show(false);

                this.Refresh();
            }
        }

        private void dgPltFileList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dgPltFileList[e.ColumnIndex, e.RowIndex].Equals(dgPltFileList.CurrentCell))
            {
                // Gives the factor (5) and concentration (7) cells their own selected colours; the
                // multiplier column 6 keeps the default.
                if (dgPltFileList.CurrentCell.ColumnIndex == 5 ||
                    dgPltFileList.CurrentCell.ColumnIndex == 7)
                {
                    // 至選択時のセルの色のみ変更    
                    e.CellStyle.SelectionBackColor = Color.LemonChiffon;
                    e.CellStyle.SelectionForeColor = Color.Black;
                }
            }
        }

        private void dgPltFileList_CellParsing(object sender, DataGridViewCellParsingEventArgs e)
        {
            if (dgPltFileList.Columns[e.ColumnIndex].Name.Equals("clFactor") ||
                dgPltFileList.Columns[e.ColumnIndex].Name.Equals("clConc"))
            {
                // コピーしたDataがdgPltFileListと同じ。書式を調整。

                // 値を取得
                double val = 0;
                // Text that does not parse becomes 0, so a typed "abc" is stored as 0 formatted to
                // the configured digits.
                double.TryParse(e.Value.ToString(), out val);
                // 書式調整
                val = System.Math.Round(val * 1000) / 1000;
                string dgFilterType = val.ToString(clsCommonUtil.getFormatToString(_cOutput.DigitConcFactor));

                e.Value = dgFilterType;
                // Tells the grid that the value is already converted, so its own parsing is
                // skipped.
                e.ParsingApplied = true;
            }
        }

        private void dgPltFileList_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (dgPltFileList.Columns[e.ColumnIndex].Name.Equals("clFactor") ||
                dgPltFileList.Columns[e.ColumnIndex].Name.Equals("clConc"))
            {
                double val = 0;
                if (double.TryParse(dgPltFileList[e.ColumnIndex, e.RowIndex].Value.ToString(), out val))
                {
                    // Saved so that CellEndEdit can tell a real change from an edit that left the
                    // same value. If the old text does not parse, the value from the previous edit
                    // stays.
                    m_dBefValueDatagrid = val;
                }
            }
        }
        /// <summary>
        /// Redraws only when the parsed value differs from the one saved in CellBeginEdit; an edit
        /// that leaves 1.5 as 1.5 changes nothing.
        /// </summary>
        private void dgPltFileList_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dgPltFileList.Columns[e.ColumnIndex].Name.Equals("clFactor"))
            {
                double val = 0;
                if (double.TryParse(dgPltFileList[e.ColumnIndex, e.RowIndex].Value.ToString(), out val))
                {
                    if (val != m_dBefValueDatagrid)
                    {
                        clsGuiUtil.BeginUpdate(chtMain);
                        SetArrAnalysisListToDG();
                        // プロット
                        UpdatePlot();

                        clsGuiUtil.EndUpdate(chtMain);
                        m_cAnaFrmData.emState = emStdState.Factor;
                        // The title is refreshed after emState changes, so the new state shows in
                        // the title bar.
                        fmAnaPlt_SetTitle();
                    }
                }
            }
            else if (dgPltFileList.Columns[e.ColumnIndex].Name.Equals("clConc"))
            {
                double val = 0;
                if (double.TryParse(dgPltFileList[e.ColumnIndex, e.RowIndex].Value.ToString(), out val))
                {
                    if (val != m_dBefValueDatagrid)
                    {
                        clsGuiUtil.BeginUpdate(chtMain);
                        // A concentration change does not touch the plot; only the list is synced
                        // inside the chart update bracket.
                        SetArrAnalysisListToDG();
                        clsGuiUtil.EndUpdate(chtMain);
                        if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier))
                        {
                            // In Guinier mode the concentrations are copied into the Guinier
                            // results and the result view is redrawn through its scroll handler,
                            // called with null arguments.
                            SetConcArrGuiResultData();
                            sbvGuiResult_Scroll(null, null);
                        }
                    }
                }
            }
        }

        // グリッドビューの数値入力用キー処理を設定
        private void dgPltFileList_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Selected cell is text box
            if (e.Control is DataGridViewTextBoxEditingControl)
            {
                DataGridView grid = (DataGridView)sender;
                DataGridViewTextBoxEditingControl tb = (DataGridViewTextBoxEditingControl)e.Control;

                // To avoid duplicate event handler
                // So remove before add
                tb.KeyDown -= new KeyEventHandler(dgTextBox_KeyDown);

                // Only factor and concentration cells get the numeric key handler.
                if (dgPltFileList.CurrentCell.OwningColumn.Name.Equals("clFactor") ||
                    dgPltFileList.CurrentCell.OwningColumn.Name.Equals("clConc"))
                {
                    tb.KeyDown += new KeyEventHandler(dgTextBox_KeyDown);
                }
            }
        }

        private void dgPltFileList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the header row give index -1 and are ignored.
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridView dg = (DataGridView)sender;

            if (dg.Columns[e.ColumnIndex].Name.Equals("clStd"))
            {
                // Baseの切り替え
                SetBaseArrList(e.RowIndex);
                dgPltFileList_BaseSet();

                // プロットは変更しない
                return;
            }
            else if (dg.Columns[e.ColumnIndex].Name.Equals("clColor"))
            {
                clsAnalysisInfo cListInfo = m_arrAnalysisList[e.RowIndex];
                fmColorPallet fm = new fmColorPallet(_cConfPrc,
                                                     _cColorTable,
                                                     false,
                                                     cListInfo.iColor,
                                                     m_bDebug);
                // The chosen colour index is read from _cColorTable.m_iSelectIndex after the
                // dialog closes, so the dialog must set it before returning OK.
                DialogResult ret = fm.ShowDialog();
                fm.Dispose();
                GC.Collect();
                if (ret.Equals(DialogResult.OK))
                {
                    if (cListInfo.iColor != _cColorTable.m_iSelectIndex)
                    {
                        cListInfo.iColor = _cColorTable.m_iSelectIndex;
                        // Writes the changed entry back to its slot, which is the step that keeps
                        // the new colour if clsAnalysisInfo is a value type.
                        m_arrAnalysisList.RemoveAt(e.RowIndex);
                        m_arrAnalysisList.Insert(e.RowIndex, cListInfo);
                    }
                    // Unhooked while both grids are rebuilt, so the rebuild cannot start the
                    // enable-check redraw path; it is hooked again before the chart is redrawn.
                    dgPltFileList.CellValueChanged -= dgPltFileList_CellValueChanged;

                    dgPltFileList_Set();
                    dgPltHideList_Set();
                    clsGuiUtil.dgv_ClearSelection(dgPltFileList);
                    dgPltFileList.CellValueChanged += dgPltFileList_CellValueChanged;

                    // Redraws the chart with the new colour by running the draw button's handler
                    // directly.
                    btnChtDraw_Click(null, null);
                }
                return;
            }
        }

        private void dgPltFileList_SelectionChanged(object sender, EventArgs e)
        {
            if (dgPltFileList.SelectedRows.Count == 0)
            {
                // With no row selected, an empty id is passed to pnlGuiResult_Select.
                m_iFileListSelectIndex = -1;
                pnlGuiResult_Select("");
                return;
            }

            int idx = dgPltFileList.SelectedRows[0].Index;
            if (idx < 0)
            {
                return;
            }

            // Acts only when the selected row changes, so selecting the same row again does not
            // reload the result panel.
            if (m_iFileListSelectIndex != idx)
            {
                m_iFileListSelectIndex = dgPltFileList.SelectedRows[0].Index;
                pnlGuiResult_Select(m_arrAnalysisList[m_iFileListSelectIndex].sId);
            }
        }

        private void dgPltFileList_MouseClick(object sender, MouseEventArgs e)
        {
            // A right-click opens the Guinier context menu only in Guinier and N-Kratky modes, and
            // only over a cell.
            if (e.Button.Equals(MouseButtons.Right))
            {
                // [GuiAnalysis, N-Kratky] only
                if (!m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier) &&
                    !m_cAnaFrmData.emClass.Equals(emAnaPltMode.N_Kratky))
                {
                    return;
                }

                int selRow = -1;
                if (!dgPltFileList_CheckSelect(sender, e, ref selRow))
                {
                    return;
                }
                if (selRow < 0)
                {
                    return;
                }

                clsGuiUtil.BeginUpdate(dgPltFileList);

                // 選択したRowで
                clsGuiUtil.dgv_ClearSelection(dgPltFileList);
                // Right-clicking selects only the clicked row, so the menu works on that entry
                // whatever was selected before.
                dgPltFileList.Rows[selRow].Selected = true;

                clsGuiUtil.EndUpdate(dgPltFileList);

                cntMnGuiAna_SetMenu();

                // カーソル位置にメニュー・ツール・ストリップを表示する
                Point cntMnGuiAna_Old = System.Windows.Forms.Cursor.Position;
                // Cursor.Position is in screen coordinates, which is what
                // ContextMenuStrip.Show(Point) expects, so the menu opens at the mouse pointer.
                cntMnGuiAna.Show(cntMnGuiAna_Old);
                return;
            }
        }
        private bool dgPltFileList_CheckSelect(object sender, MouseEventArgs e, ref int retRowIndex)
        {
            bool bRes = false;
            retRowIndex = -1;

            //カーソル位置の情報を取得する
            System.Windows.Forms.DataGridView.HitTestInfo hitInfo = ((DataGridView)sender).HitTest(e.X, e.Y);
            // Only a hit on a body cell counts. Headers and empty grid space return false with the
            // row left at -1.
            if (hitInfo.Type == DataGridViewHitTestType.Cell)
            {
                bRes = true;
                retRowIndex = hitInfo.RowIndex;
            }

            return bRes;
        }

        private void dgPltFileList_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing any key clears the flag, not only the Shift key.
            enterShiftKey = false;
        }

        private void dgPltFileList_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Delete
                btnListDelete_Click(sender, e);
            }
            else if (e.KeyCode == Keys.ShiftKey)
            {
                enterShiftKey = true;
            }
            // Ctrl+V in the factor, multiplier or concentration column pastes clipboard lines down
            // the column, starting at the current row.
            if (e.Control && e.KeyCode == Keys.V)
            {
                //Paste from Clipboard
                int columnIndex = dgPltFileList.CurrentCell.ColumnIndex;
                if (columnIndex == 7 || columnIndex == 6 || columnIndex == 5)
                {
                    if (dgPltFileList.Rows.Count > 0)
                    {
                        int rowIdx = dgPltFileList.CurrentCell.RowIndex;

                        string[] clipboardFactor = clsGuiUtil.getClipboardTextSingle();
                        if (clipboardFactor.Length != 0)
                        {
                            // The prompt appears only when there are more items than rows in the
                            // whole grid. With 3 rows, the cursor on row 1 and 3 items, there is
                            // no prompt; rows 1 and 2 are filled and the third item is dropped by
                            // the break below.
                            if (clipboardFactor.Length > dgPltFileList.Rows.Count)
                            {
                                DialogResult dr = clsCommonUtil.showMsg(
                                                        "The number of items does not match that of the destination fields. " +
                                                        "\t\n" +
                                                        "Do you want to apply this copy?",
                                                    (int)MessageBoxButtons.YesNo);
                                if (!dr.Equals(DialogResult.Yes))
                                {
                                    // Declining leaves the grid as it was and skips the redraw.
                                    e.IsInputKey = false;
                                    return;
                                }
                            }
                            clsGuiUtil.BeginUpdate(dgPltFileList);
                            for (int i = 0;i<clipboardFactor.Length; i++)
                            {
                                if (rowIdx + i >= dgPltFileList.Rows.Count)
                                {
                                    break;
                                }
                                double val = 0;
                                // Items that do not parse are written as 0.
                                double.TryParse(clipboardFactor[i], out val);
                                dgPltFileList.Rows[rowIdx + i].Cells[columnIndex].Value = val.ToString(clsCommonUtil.getFormatToString(7));
                            }
                            clsGuiUtil.EndUpdate(dgPltFileList);
                        }
                    }
                    // The chart is redrawn for any Ctrl+V in these columns, even when the
                    // clipboard or the grid was empty.
                    btnChtDraw_Click(null, null);
                    return;
                }
            }
        }

        /// <summary>
        /// Asks for confirmation and returns true only when the entry was removed. In Guinier and
        /// N-Kratky modes the matching result at the same index goes too, which keeps the two lists
        /// aligned.
        /// </summary>
        private bool dgPltFileList_Delete(int idx)
        {
            bool bRes = false;
            clsAnalysisInfo dgListInfo = m_arrAnalysisList[idx];
            if (clsCommonUtil.showMsg("Are you sure you want to delete?\r\n\r\n" + "[" + dgListInfo.sFileName + "]", (int)MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                m_arrAnalysisList.RemoveAt(idx);
                if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier) ||
                    m_cAnaFrmData.emClass.Equals(emAnaPltMode.N_Kratky))
                {
                    m_arrAnaGuiResult.RemoveAt(idx);
                }
                // The data range is recomputed after the removal, so the removed file no longer
                // counts toward the axis limits.
                UpdateDataRange();
                bRes = true;
            }
            return bRes;
        }

        private void dgTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows only digits, Backspace, '.' and '-'; any other key is marked handled and
            // never reaches the text box, so exponent input such as "1e3" cannot be typed.
            if (!((e.KeyChar >= '0' && e.KeyChar <= '9') ||
                    e.KeyChar == (char)Keys.Back ||
                    e.KeyChar == '.' ||
                    e.KeyChar == '-'))
            {
                e.Handled = true;
            }
        }

        #endregion
    }
}
