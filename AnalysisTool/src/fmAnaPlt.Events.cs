/*
 * Event handlers for a form that plots analysis files on a chart and lets the user zoom it, select
 * ranges and edit the file list. Most handlers return early when m_arrAnalysisList is empty, and
 * chart changes are wrapped in pnlAction_Show and clsGuiUtil.BeginUpdate/EndUpdate so the chart
 * repaints once. Drawing, deleting and adding files redraw in a fixed order: DrawPlot, then
 * DrawGuinierLine, then SetScaleArea. A left drag on the chart fills FLG_MOUSE_CAP,
 * START_MS_CAP_POS, LAST_MOUSE_POS and MS_CAP_1/MS_CAP_2 through MouseDown, MouseMove and MouseUp,
 * and chtMain_Paint reads the same fields to shade the selection. Wheel zoom and drag selection
 * both write the view range through Set_PLT_SHOW_VAL and keep it inside PLT_ALL_VAL_MIN/MAX.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;
using NorleTor.Properties;

namespace NorleTor
{
    public partial class fmAnaPlt : System.Windows.Forms.Form
    {
        #region KeyDown

        /// <summary>
        /// 数値テキストボックスのキー入力処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            bool bKeyPress = false;
            // The condition is true only for keys outside the allowed set. Back, Decimal, Delete,
            // Return, OemMinus and OemPeriod are compared against KeyData, so they pass only
            // without modifiers. The caret keys are compared against KeyCode, so they pass with
            // any modifier.
            if (
                (e.KeyData < Keys.D0 || e.KeyData > Keys.D9) &&
                (e.KeyData < Keys.NumPad0 || e.KeyData > Keys.NumPad9) &&
                !e.Control && !e.Alt &&
                e.KeyData != Keys.Back &&
                e.KeyData != Keys.Decimal &&
                e.KeyData != Keys.Delete &&
                e.KeyData != Keys.Return &&
                e.KeyCode != Keys.Left &&
                e.KeyCode != Keys.Right &&
                e.KeyCode != Keys.Home &&
                e.KeyCode != Keys.End &&
                e.KeyData != Keys.OemMinus &&
                e.KeyData != Keys.OemPeriod
                )
            {
                bKeyPress = true;
            }
            // Any key outside the list is swallowed. KeyData carries modifier bits, so Shift with
            // a digit or letter falls outside the D0–D9 range and is blocked too; Ctrl and Alt
            // shortcuts (copy, paste) and Shift with the caret keys (selection) pass. SuppressKeyPress
            // also stops the KeyPress event, so the character never reaches the box.
            e.SuppressKeyPress = bKeyPress;
            e.Handled = bKeyPress;
        }

        #endregion KeyDown

        #region Resize

        /// <summary>
        /// Keeps pnlAction centred in Panel1 on every resize. For example, a 800 px wide panel with
        /// a 200 px pnlAction gives Left = (800 - 200) / 2 = 300. A pnlAction wider than the panel
        /// gets a negative offset.
        /// </summary>
        private void spcnBkHorizontal_Panel1_Resize(object sender, EventArgs e)
        {
            pnlAction.Left = (spcnBkHorizontal.Panel1.Width - pnlAction.Width) / 2;
            pnlAction.Top = (spcnBkHorizontal.Panel1.Height - pnlAction.Height) / 2;
        }

        private void spcnBkHorizontal_Panel2_Resize(object sender, EventArgs e)
        {
        }

        #endregion Resize

        #region Click

        /// <summary>
        /// Flips m_bShowRight. The button shows ico_left while the right panel is hidden and
        /// ico_right while it is shown.
        /// </summary>
        private void btnAnaHideR_Click(object sender, EventArgs e)
        {
            if (m_bShowRight)
            {
                m_bShowRight = false;

                btnAnaHideR.Image = Resources.ico_left;
            }
            else
            {
                m_bShowRight = true;

                btnAnaHideR.Image = Resources.ico_right;
            }
            // The right panel is collapsed exactly when the flag is false.
            spcnBkHorizontal.Panel2Collapsed = !m_bShowRight;

            // The tooltip is set after the flag flip, so GetMsgOnttpBtn runs with the new state.
            ttpBtn.SetToolTip(btnAnaHideR, GetMsgOnttpBtn());
        }

        /// <summary>
        /// プロット描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChtDraw_Click(object sender, EventArgs e)
        {
            // 解析対象ファイル情報
            if (m_arrAnalysisList.Count == 0)
            {
                // With no files nothing is drawn, and the busy panel is never shown.
                return;
            }

            // The busy panel goes up before the chart is frozen and comes down after EndUpdate.
            // Every early exit that skips EndUpdate would leave the chart frozen.
            pnlAction_Show(true);

            // SetScaleArea runs after both draw steps, so the view range applies to the freshly
            // drawn series.
            clsGuiUtil.BeginUpdate(chtMain);

            // 読込データをデータグリッドにセット
            SetArrAnalysisListToDG();

            // プロット
            DrawPlot();

            // Guinierライン描画
            DrawGuinierLine();

            //+++++++++++++++++++++++++++++++++++++
            SetScaleArea();
            //+++++++++++++++++++++++++++++++++++++

            clsGuiUtil.EndUpdate(chtMain);
            // Forces an immediate repaint once updates resume, which runs chtMain_Paint and
            // redraws the custom grid.
            chtMain.Refresh();

            pnlAction_Show(false);
        }

        /// <summary>
        /// 解析対象削除ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnListDelete_Click(object sender, EventArgs e)
        {
            // iRem stays -1 when nothing is selected. Only the first selected row is removed, and
            // its index is also used for m_arrAnalysisList and m_cAnaFrmData.arrFile, so grid rows
            // and both lists must be in the same order.
            int iRem = -1;
            string sDelFile = "";
            if (dgPltFileList.Rows.Count > 0)
            {
                if (dgPltFileList.SelectedRows.Count > 0)
                {
                    iRem = dgPltFileList.SelectedRows[0].Index;
                    // The file name is read before deletion because the list entry is gone
                    // afterwards and the name is needed for SetDelFileLog.
                    sDelFile = m_arrAnalysisList[iRem].sFileName;
                }
            }

            // No selection, or an empty grid, means nothing to delete.
            if (iRem < 0) return;

            // The rest of the handler runs only if dgPltFileList_Delete reports success. Otherwise
            // the plot, lists and log are left untouched.
            if (dgPltFileList_Delete(iRem))
            {
                // GuinierRgLine描画
                if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier) ||
                    m_cAnaFrmData.emClass.Equals(emAnaPltMode.N_Kratky))
                {
                    // 解析タブの表示データグリッドビューを再表示する為に、イベント削除
                    dgPltFileList.SelectionChanged -= dgPltFileList_SelectionChanged;
                    // Both handlers are detached while the scroll value and result panels are
                    // rebuilt, so setting Value or refilling the panels does not fire selection or
                    // scroll logic midway. They are reattached in the reverse order at the end of
                    // this block.
                    sbvGuiResult.Scroll -= new ScrollEventHandler(sbvGuiResult_Scroll);

                    // スクロールバーを調整
                    if (m_arrAnalysisList.Count < sbvGuiResult.Value + 3)
                    {
                        // The result area shows three entries from Value onward. If fewer remain,
                        // Value is pulled back so the last three are visible. For example, Count 4
                        // and Value 3 give 4 < 6, so Value becomes 1. Count 2 gives -1, which is
                        // clamped to 0.
                        int iValue = m_arrAnalysisList.Count - 3;
                        if (iValue < 0) iValue = 0;
                        sbvGuiResult.Value = iValue;
                    }

                    // グリッドのセット
                    pnlGuiResult_SetDataAll(sbvGuiResult.Value);

                    // The maximum is recomputed after the panels are filled, so it reflects the
                    // shortened list.
                    sbvGuiResult_SetMaximum();
                    sbvGuiResult.Scroll += new ScrollEventHandler(sbvGuiResult_Scroll); 
                    
                    // 解析タブの表示データグリッドビューを再表示するため、イベント追加
                    dgPltFileList.SelectionChanged += dgPltFileList_SelectionChanged;
                }

                // 表示対象データを再分析情報から削除し再格納
                _cAnaPlt.DelFileToFrmInfo(m_cAnaFrmData.arrFile[iRem], ref m_cAnaFrmData);

                // 解析リストデータのアップデート
                _cAnaPlt.UpdateArrAnaListInfo(m_cAnaFrmData);

                // The form's own data is updated first, then the shared analysis list, then the
                // main form's list, and only then is the local grid rebuilt from the updated
                // state.
                FORM_MAIN.UpdateAnaPltList();

                dgPltFileList_Set();

                // プロットの更新
                pnlAction_Show(true);

                // This is the same redraw sequence as the draw button, without
                // SetArrAnalysisListToDG and without chtMain.Refresh. The form-wide Refresh below
                // repaints the chart instead.
                clsGuiUtil.BeginUpdate(chtMain);

                DrawPlot();

                // GuinierRgLine描画
                DrawGuinierLine();

                //+++++++++++++++++++++++++++++++++++++
                SetScaleArea();
                //+++++++++++++++++++++++++++++++++++++

                clsGuiUtil.EndUpdate(chtMain);

                pnlAction_Show(false);

                //+++++++++++++++++++++++++++++++++++++
                // Guiパネルを変更する際、画面を丸ごと書き換えにいくと、タッチパネル環境では、
                // パネルの位置がランダムで更新されてしまう。
                // 問題はラベルのAutoSizeを変更した際に起こっていると考えられるが、原因は不明。
                // 下記、Refreshで回避。
                this.Refresh();
                //+++++++++++++++++++++++++++++++++++++

                List<string> sFileList = new List<string>();
                sFileList.Clear();
                // The deleted file's name is logged through SetDelFileLog, with sFileList passed
                // by reference.
                SetDelFileLog(sDelFile, ref sFileList);

                // Row indexes shift after a deletion, so the stored selection index is set to -1
                // rather than left pointing at a different file.
                m_iFileListSelectIndex = -1;
                pnlGuiResult_Select("");
            }
        }

        /// <summary>
        /// 全チェック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChecked_Click(object sender, EventArgs e)
        {
            // Sets every row's check state to true. The uncheck button below passes false.
            SetdgAnaFileListAllChecked(true);
        }

        /// <summary>
        /// 全チェック解除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUnChecked_Click(object sender, EventArgs e)
        {
            SetdgAnaFileListAllChecked(false);
        }

        private void btnNoticeClose_Click(object sender, EventArgs e)
        {
            // Hiding the notice panel also disables its close button; pnlNotice_SetVisible keeps
            // the two in step.
            pnlNotice_SetVisible(false);
        }

        #endregion Click

        #region lblPlt

        /// <summary>
        /// プロット値設定
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        private void lblPlt_SetValue(double dX = double.NaN, double dY = double.NaN)
        {
            // Each label shows DEF_STR unless checkDoubleValueEnable accepts its value.
            // chtMain_MouseLeave calls this method with no arguments, passing NaN for both.
            string sVal_X = DEF_STR;
            string sVal_Y = DEF_STR;

            if (dX.checkDoubleValueEnable())
            {
                sVal_X = dX.ToString();
            }
            if (dY.checkDoubleValueEnable())
            {
                sVal_Y = dY.ToString();
            }

            lblPltX.Text = sVal_X;
            lblPltY.Text = sVal_Y;
        }

        /// <summary>
        /// ラインプロットラベル文字列設定
        /// </summary>
        /// <param name="bDef"></param>
        private void lblPltHeader_Init(bool bDef)
        {
            // The headers start as DEF_STR. With bDef true they stay that way, only gaining the "
            // : " suffix.
            lblPltXHeader.Text = DEF_STR;
            lblPltYHeader.Text = DEF_STR;

            string sLogX = "";
            string sLogY = "";
            if (_bLogX)
            {
                sLogX = "Log"; 
            }
            if (_bLogY)
            {
                sLogY = "Log";
            }

            // For a non-default header, "Log" is prefixed when the axis is logarithmic. For
            // example, with _bLogX set, an X label X becomes "LogX : ".
            if (!bDef)
            {
                lblPltXHeader.Text = sLogX + _sChartLabelX;
                lblPltYHeader.Text = sLogY + _sChartLabelY;
            }

            lblPltXHeader.Text += " : ";
            lblPltYHeader.Text += " : "; ;

            // The value labels are repositioned after the header text changes, 5 px right of each
            // header, so they follow the header's new width.
            lblPltX.Left = lblPltXHeader.Left + lblPltXHeader.Width + 5;
            lblPltY.Left = lblPltYHeader.Left + lblPltYHeader.Width + 5;
        }

        #endregion lblPlt

        #region Notice

        /// <summary>
        /// ノーティスパネル初期化
        /// </summary>
        private void pnlNotice_Init()
        {
            // Centres the notice panel on the form using the form's outer Height and Width, then
            // centres the close button within the panel.
            pnlNotice.Top = (this.Height - pnlNotice.Height) / 2;
            pnlNotice.Left = (this.Width - pnlNotice.Width) / 2;

            btnNoticeClose.Left = (pnlNotice.Width - btnNoticeClose.Width) / 2;

            // Starts with an empty message, no file rows, and the panel hidden.
            pnlNotice_SetData("", null);
            pnlNotice_SetVisible(false);
        }

        /// <summary>
        /// ノーティスパネルの表示データセット
        /// </summary>
        /// <param name="sNotice"></param>
        /// <param name="arrFile"></param>
        private void pnlNotice_SetData(string sNotice, string[] arrFile)
        {
            // The grid is emptied before rows are added, so Rows[i] is the row just added for
            // arrFile[i]. A null arrFile leaves the grid empty.
            lblNotice.Text = sNotice;

            // 一旦データを削除
            clsGuiUtil.dgv_Clear(dgvNoGuinierResultList);

            // 解析に失敗したファイルのファイル名をセット
            if (arrFile != null)
            {
                for (int i = 0; i < arrFile.Length; i++)
                {
                    dgvNoGuinierResultList.Rows.Add();
                    dgvNoGuinierResultList.Rows[i].Cells[(int)emNoRst.Item].Value = arrFile[i];
                }
            }
        }

        private void pnlNotice_SetVisible(bool bVisible)
        {
            // Visibility and the close button's Enabled state always change together.
            pnlNotice.Visible = bVisible;
            btnNoticeClose.Enabled = bVisible;            
        }

        // 画面にドロップした時の反応 
        private void pnlNotice_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the mouse ends the notice drag started in pnlNotice_MouseDown.
            Cursor.Current = Cursors.Default;
            _bPnlNoticeMove = false;
        }

        // 画面の上でマウスを移動したときの反応 
        private void pnlNotice_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored unless a left-button drag is in progress.
            if (!_bPnlNoticeMove)
            {
                return;
            }

            // The new position is the panel location plus the pointer offset inside the panel,
            // minus the grab point saved on MouseDown. For example, a panel at (100,50) grabbed at
            // (10,10) with the pointer now at (25,12) moves to (115,52).
            int ix = pnlNotice.Location.X + e.X - _pPnlNoticePos.X;
            int iy = pnlNotice.Location.Y + e.Y - _pPnlNoticePos.Y;

            // Only the left and top edges are clamped, at 0. The panel can still be dragged past
            // the right and bottom edges.
            if (ix <= 0)
            {
                ix = 0;
            }
            if (iy <= 0)
            {
                iy = 0;
            }

            //別スレッドから呼ばれた時は以下の処理を実施（Refresh呼び出しのInvokeだけでは別スレッドでの異常状態を防げなかった）
            if (this.InvokeRequired)
            {
                // The move and the repaint are marshalled to the UI thread as two separate Invoke
                // calls.
                this.Invoke(new MethodInvoker(delegate ()
                {
                    pnlNotice.Location = new Point(ix, iy);
                    return;
                }));

                this.Invoke(new MethodInvoker(delegate ()
                {
                    this.Refresh();
                    return;
                }));
            }
            else
            {
                pnlNotice.Location = new Point(ix, iy);
                this.Refresh();
            }
        }

        // 画面品でマウスボタンを押したときの反応 
        private void pnlNotice_MouseDown(object sender, MouseEventArgs e)
        {
            // A hidden panel cannot start a drag.
            if (!pnlNotice.Visible)
            {
                return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // ドラッグ＆ドロップ開始

                // カーソルをOpenハンドに切り替える 
                Cursor.Current = Cursors.Hand;
                // _pPnlNoticePos keeps the grab point in panel coordinates; pnlNotice_MouseMove
                // subtracts it so the panel does not jump to the pointer.
                _bPnlNoticeMove = true;
                _pPnlNoticePos = e.Location;
            }
        }

        #endregion Notice        

        #region chtMain Event

        private void chtMain_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// グリッドおよびスケール選択エリア描画
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chtMain_Paint(object sender, PaintEventArgs e)
        {
            // Without data there is no grid to draw and no selection rectangle to shade.
            if (!CheckDataCount())
            {
                return;
            }

            int iGridPos = 0;
            double dViewMin = 0d;
            double dViewMax = 0d;
            double dIdxSt = 0d;
            double dIdxEd = 0d;
            int iPixPosMin = 0;
            int iPixPosMax = 0;
            double dMajorGridInterval = 0d;
            double dMinorGridInterval = 0d;

            // Alpha 100 makes the grid lines translucent. Major lines are gray and minor lines
            // silver; both pens are disposed after the grid is drawn.
            Pen penGrid = new Pen(Color.FromArgb(100, Color.Gray));
            Pen penGridSub = new Pen(Color.FromArgb(100, Color.Silver));

            // GetPlotAreaSize refreshes PLT_AREA_PX_ST and PLT_AREA_PX_LT, the pixel bounds that
            // every grid line below is clipped to.
            GetPlotAreaSize();

            // Y軸グリッド
            dViewMin = chtMain.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
            dViewMax = chtMain.ChartAreas[0].AxisY.ScaleView.ViewMaximum;

            if (dViewMin.checkDoubleValueEnable() && dViewMax.checkDoubleValueEnable())
            {
                dMajorGridInterval = chtMain.ChartAreas[0].AxisY.MajorGrid.Interval;
                dMinorGridInterval = chtMain.ChartAreas[0].AxisY.MinorGrid.Interval;

                iPixPosMin = (int)PLT_AREA_PX_ST.Y;
                iPixPosMax = (int)PLT_AREA_PX_LT.Y;

                // MajorGrid
                dIdxSt = Math.Ceiling(dViewMin / dMajorGridInterval);
                dIdxEd = Math.Floor(dViewMax / dMajorGridInterval);

                // A line is drawn only when at least two multiples fall in the view (dIdxSt <
                // dIdxEd). When a single multiple fits, no major line is drawn.
                if (dIdxSt.checkDoubleValueEnable() &&
                    dIdxEd.checkDoubleValueEnable() &&
                    dIdxSt < dIdxEd)
                {
                    for (double dIdx = dIdxSt; dIdx <= dIdxEd; dIdx++)
                    {
                        iGridPos = (int)chtMain.ChartAreas[0].AxisY.ValueToPixelPosition(dIdx * dMajorGridInterval);
                        // The strict pixel test drops lines that land on the plot border or
                        // outside it, such as a multiple exactly at the view edge.
                        if (iPixPosMin < iGridPos && iGridPos < iPixPosMax)
                        {
                            e.Graphics.DrawLine(penGrid, (int)PLT_AREA_PX_ST.X, iGridPos, (int)PLT_AREA_PX_LT.X, iGridPos);
                        }
                    }
                }

                // MinorGrid
                dIdxSt = Math.Ceiling(dViewMin / dMinorGridInterval);
                dIdxEd = Math.Floor(dViewMax / dMinorGridInterval);

                if (dIdxSt.checkDoubleValueEnable() &&
                    dIdxEd.checkDoubleValueEnable() &&
                    dIdxSt < dIdxEd)
                {
                    for (double dIdx = dIdxSt; dIdx <= dIdxEd; dIdx++)
                    {
                        // Majorと被る箇所は描かない
                        if ((dIdx * dMinorGridInterval) % dMajorGridInterval != 0d)
                        {
                            iGridPos = (int)chtMain.ChartAreas[0].AxisY.ValueToPixelPosition(dIdx * dMinorGridInterval);
                            if (iPixPosMin < iGridPos && iGridPos < iPixPosMax)
                            {
                                e.Graphics.DrawLine(penGridSub, (int)PLT_AREA_PX_ST.X, iGridPos, (int)PLT_AREA_PX_LT.X, iGridPos);
                            }
                        }
                    }
                }
            }

            // X軸グリッド
            dViewMin = chtMain.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
            dViewMax = chtMain.ChartAreas[0].AxisX.ScaleView.ViewMaximum;

            if (dViewMin.checkDoubleValueEnable() && dViewMax.checkDoubleValueEnable())
            {
                dMajorGridInterval = chtMain.ChartAreas[0].AxisX.MajorGrid.Interval;
                dMinorGridInterval = chtMain.ChartAreas[0].AxisX.MinorGrid.Interval;

                iPixPosMin = (int)PLT_AREA_PX_ST.X;
                iPixPosMax = (int)PLT_AREA_PX_LT.X;

                // MajorGrid
                dIdxSt = Math.Ceiling(dViewMin / dMajorGridInterval);
                dIdxEd = Math.Floor(dViewMax / dMajorGridInterval);

                if (dIdxSt.checkDoubleValueEnable() &&
                    dIdxEd.checkDoubleValueEnable() &&
                    dIdxSt < dIdxEd)
                {
                    for (double dIdx = dIdxSt; dIdx <= dIdxEd; dIdx++)
                    {
                        iGridPos = (int)chtMain.ChartAreas[0].AxisX.ValueToPixelPosition(dIdx * dMajorGridInterval);
                        if (iPixPosMin < iGridPos && iGridPos < iPixPosMax)
                        {
                            e.Graphics.DrawLine(penGrid, iGridPos, (int)PLT_AREA_PX_ST.Y, iGridPos, (int)PLT_AREA_PX_LT.Y);
                        }
                    }
                }

                // MinorGrid
                dIdxSt = Math.Ceiling(dViewMin / dMinorGridInterval);
                dIdxEd = Math.Floor(dViewMax / dMinorGridInterval);

                if (dIdxSt.checkDoubleValueEnable() &&
                    dIdxEd.checkDoubleValueEnable() &&
                    dIdxSt < dIdxEd)
                {
                    for (double dIdx = dIdxSt; dIdx <= dIdxEd; dIdx++)
                    {
                        // Majorと被る箇所は描かない
                        if ((dIdx * dMinorGridInterval) % dMajorGridInterval != 0d)
                        {
                            iGridPos = (int)chtMain.ChartAreas[0].AxisX.ValueToPixelPosition(dIdx * dMinorGridInterval);
                            if (iPixPosMin < iGridPos && iGridPos < iPixPosMax)
                            {
                                e.Graphics.DrawLine(penGridSub, iGridPos, (int)PLT_AREA_PX_ST.Y, iGridPos, (int)PLT_AREA_PX_LT.Y);
                            }
                        }
                    }
                }
            }

            penGrid.Dispose();
            penGridSub.Dispose();

            // スケール選択エリア描画
            if (FLG_MOUSE_CAP)
            {
                Point ptArea = new Point();
                int iAreaWidth = 0;
                int iAreaHeight = 0;
                GetScaleShowArea(START_MS_CAP_POS, LAST_MOUSE_POS, ref ptArea, ref iAreaWidth, ref iAreaHeight);

                Rectangle rcArea = new Rectangle(ptArea.X, ptArea.Y, iAreaWidth, iAreaHeight);
                SolidBrush brArea = new SolidBrush(Color.FromArgb(100, 125, 125, 125));
                e.Graphics.FillRectangle(brArea, rcArea);
                brArea.Dispose();
            }

            GC.Collect();
        }

        private void chtMain_MouseCaptureChanged(object sender, EventArgs e)
        {
            // If mouse capture is no longer held during a selection, the selection is abandoned:
            // the flag is cleared, the capture panel is hidden and the buffered values are reset.
            if (!Capture)
            {
                if (FLG_MOUSE_CAP)
                {
                    FLG_MOUSE_CAP = false;
                    pnlMsCap_SetVisible(FLG_MOUSE_CAP);
                    ResetMsCapVal();
                }
            }
        }

        private void chtMain_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_arrAnalysisList.Count == 0)
            {
                return;
            }

            // A right click clears the scale area through DrawScaleArea(true).
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // スケールエリアクリア
                DrawScaleArea(true);
            }
        }

        private void chtMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_arrAnalysisList.Count == 0)
            {
                return;
            }

            // 左ボタンの処理
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A selection already in progress is not restarted.
                if (FLG_MOUSE_CAP)
                {
                    return;
                }

                // A selection starts only inside the plot area.
                if (!CheckPlotArea(e.Location))
                {
                    return;
                }

                // スケール範囲選択用にバッファリング
                START_MS_CAP_POS = e.Location;
                LAST_MOUSE_POS = e.Location;
                MS_CAP_1 = GetMainPixelPositionToValue(e.Location.X, e.Location.Y);

                if (!FLG_MOUSE_CAP)
                {
                    FLG_MOUSE_CAP = true;


                    // Min and max labels both start at the press point; they diverge as
                    // SetPnlMsCapNowParam updates them during the drag.
                    lblScaleMinX.Text = MS_CAP_1.X.ToString();
                    lblScaleMinY.Text = MS_CAP_1.Y.ToString();

                    lblScaleMaxX.Text = MS_CAP_1.X.ToString();
                    lblScaleMaxY.Text = MS_CAP_1.Y.ToString();
                }


                // The panel is positioned before it is made visible, inside one update block, so
                // it does not flash at a stale location.
                clsGuiUtil.BeginUpdate(this);

                pnlMsCap_SetPosition();
                pnlMsCap_SetVisible(FLG_MOUSE_CAP);

                clsGuiUtil.EndUpdate(this);


                if (FLG_MOUSE_CAP)
                {
                    chtMain.Cursor = Cursors.Cross;
                }
            }
        }

        private void chtMain_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_arrAnalysisList.Count == 0)
            {
                return;
            }

            // Points outside the plot area neither extend the selection nor update the readout.
            if (!CheckPlotArea(e.Location))
            {
                return;
            }

            // 処理中は拡大縮小棄却
            if (!m_bChtZoomLimit)
            {
                return;
            }

            // 一旦Focusを本フォームに設定しmouseWheelのフォーカス範囲から外す
            chtMain.Focus();

            // 左ボタンの処理
            if (FLG_MOUSE_CAP)
            {
                // スケール範囲選択中
                clsGuiUtil.BeginUpdate(this);

                // スケール範囲選択用にバッファリング
                LAST_MOUSE_POS = e.Location;
                MS_CAP_2 = GetMainPixelPositionToValue(e.Location.X, e.Location.Y);

                pnlMsCap_SetPosition();
                SetPnlMsCapNowParam();

                clsGuiUtil.EndUpdate(this);
            }
            else
            {
                // プロット値取得
                if (m_bChartPointVal)
                {
                    GetChtPointData(e.X, e.Y);
                }
            }
        }

        // スケール選択エリアの表示位置取得
        private void pnlMsCap_SetPosition()
        {
            clsGuiUtil.BeginUpdate(this);

            int iPntX = 0;
            int iPntY = 0;

            // The sign of the drag offset decides which side of the pointer the panel sits on.
            // Dragging right or down puts its top-left corner at the pointer, and dragging left or
            // up puts its far edge there, so the panel stays outside the selected rectangle.
            int iX = LAST_MOUSE_POS.X - START_MS_CAP_POS.X;
            int iY = LAST_MOUSE_POS.Y - START_MS_CAP_POS.Y;

            //------------------------------------
            if (iX >= 0)
            {
                iPntX = LAST_MOUSE_POS.X;
            }
            else
            {
                iPntX = LAST_MOUSE_POS.X - pnlMsCap.Width;
            }
            if (iY >= 0)
            {
                iPntY = LAST_MOUSE_POS.Y;
            }
            else
            {
                iPntY = LAST_MOUSE_POS.Y - pnlMsCap.Height;
            }
            //------------------------------------

            pnlMsCap.Left = spcnBkHorizontal.Left + spcnBkHorizontal.Panel1.Left + iPntX;
            pnlMsCap.Top = spcnBkHorizontal.Top + spcnBkHorizontal.Panel1.Top + iPntY;

            // If the panel would leave the form on the left or top, it falls back to the drag
            // start point on that axis.
            if (pnlMsCap.Left < 0)
            {
                pnlMsCap.Left = spcnBkHorizontal.Left + spcnBkHorizontal.Panel1.Left + START_MS_CAP_POS.X;
            }

            if (pnlMsCap.Top < 0)
            {
                pnlMsCap.Top = spcnBkHorizontal.Top + spcnBkHorizontal.Panel1.Top + START_MS_CAP_POS.Y;
            }
            else if (pnlMsCap.Top + pnlMsCap.Height > this.Height - 40)
            {
                // The bottom limit keeps 40 px free. For example, a 700 px tall form with a 120 px
                // panel gives Top at most 700 - 40 - 120 = 540.
                pnlMsCap.Top = this.Height - 40 - pnlMsCap.Height;//メニューバーが40
            }
            //------------------------------------

            clsGuiUtil.EndUpdate(this);

            // Refresh makes the chart repaint the shaded rectangle for the new corner.
            this.Refresh();
        }

        private void pnlMsCap_SetVisible(bool bVisible)
        {
            // Enabled and Visible change together, so a hidden panel takes no input.
            pnlMsCap.Enabled = bVisible;
            pnlMsCap.Visible = bVisible;
        }

        private void chtMain_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_arrAnalysisList.Count == 0)
            {
                return;
            }

            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            // Only a release that ends a selection started by MouseDown is handled.
            if (!FLG_MOUSE_CAP)
            {
                return;
            }

            // A release outside the plot keeps the last corner recorded in MouseMove.
            if (CheckPlotArea(e.Location))
            {
                LAST_MOUSE_POS = e.Location;
                MS_CAP_2 = GetMainPixelPositionToValue(e.Location.X, e.Location.Y);
            }
            SetPnlMsCapNowParam();

            PointF ptMin = new PointF();
            PointF ptMax = new PointF();
            string sErrMsg = "";
            // CheckScaleParamMsCap derives ptMin and ptMax from the drag corners, or returns false
            // with a possible message.
            if (CheckScaleParamMsCap(ref ptMin, ref ptMax, ref sErrMsg))
            {
                double dMinVal_X = ptMin.X;
                double dMaxVal_X = ptMax.X;

                // On a log X axis the captured X values are exponents, so they are turned back
                // into data values with 10^x; for example, -2 becomes 0.01. Y is used as captured.
                if (_bLogX)
                {
                    dMinVal_X = Math.Pow(10d, dMinVal_X);
                    dMaxVal_X = Math.Pow(10d, dMaxVal_X);
                }
                // The min corner is stored with false and the max corner with true, and
                // DrawScaleArea then applies the new view.
                Set_PLT_SHOW_VAL(false, dMinVal_X, ptMin.Y);
                Set_PLT_SHOW_VAL(true, dMaxVal_X, ptMax.Y);

                DrawScaleArea();
            }
            else
            {
                // A failed check without a message closes the selection silently.
                if (sErrMsg.Length > 0)
                {
                    clsCommonUtil.showMsg(sErrMsg);
                }
            }

            // The buffers, flag and panel are reset on both success and failure, and Refresh
            // removes the shaded rectangle.
            ResetMsCapVal();

            FLG_MOUSE_CAP = false;
            pnlMsCap_SetVisible(FLG_MOUSE_CAP);

            // スケール範囲選択バッファ初期化
            this.Refresh();

            chtMain.Cursor = Cursors.Default;
        }

        private void chtMain_MouseWheel(object sender, MouseEventArgs e)
        {
            if (m_arrAnalysisList.Count == 0)
            {
                return;
            }

            // Wheel events with the pointer outside the chart's bounds are ignored.
            if (e.Location.X < 0 || e.Location.X > chtMain.Width ||
                e.Location.Y < 0 || e.Location.Y > chtMain.Height)
            {
                return;
            }

            clsGuiUtil.BeginUpdate(chtMain);

            // 拡大 縮小
            if (e.Delta < 0)
            {
                // 縮小
                PLOT_ZOOM = false;
                // スケールを制限内でリセットさせる
                SetChartZoomReset();
            }

            if (e.Delta > 0)
            {
                // 拡大

                // スケール
                double dOldMinX = chtMain.ChartAreas[0].AxisX.ScaleView.ViewMinimum;
                double dOldMaxX = chtMain.ChartAreas[0].AxisX.ScaleView.ViewMaximum;
                double dOldMinY = chtMain.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                double dOldMaxY = chtMain.ChartAreas[0].AxisY.ScaleView.ViewMaximum;

                if (_bLogX)
                {
                    dOldMinX = Math.Pow(10d, dOldMinX);
                    dOldMaxX = Math.Pow(10d, dOldMaxX);
                }

                // マウスポインタ値
                PointF ptMousePos = GetMainPixelPositionToValue(e.Location.X, e.Location.Y);
                float fMousePointX = ptMousePos.X;

                if (_bLogX)
                {
                    fMousePointX = (float)Math.Pow(10d, fMousePointX);
                }

                // 値の範囲外なら除去処理
                if (fMousePointX > PLT_ALL_VAL_MAX.X || fMousePointX < PLT_ALL_VAL_MIN.X ||
                    ptMousePos.Y > PLT_ALL_VAL_MAX.Y || ptMousePos.Y < PLT_ALL_VAL_MIN.Y)
                {
                    clsGuiUtil.EndUpdate(chtMain);
                    return;
                }

                // The new window is centred on the pointer with two thirds of the old width and
                // height. For example, view 0 to 90 with the pointer at 30 gives a range of 30
                // each side, so 0 to 60.
                double dRangeX = (dOldMaxX - dOldMinX) / 3d;
                double dRangeY = (dOldMaxY - dOldMinY) / 3d;

                double dNewMinX = fMousePointX - dRangeX;
                double dNewMaxX = fMousePointX + dRangeX;
                double dNewMinY = ptMousePos.Y - dRangeY;
                double dNewMaxY = ptMousePos.Y + dRangeY;



                double dMathMinVal = 0d;
                // If the window crosses a data bound, the whole window is shifted back inside
                // without changing its width. For example, a data minimum of 10 turns 0 to 60 into
                // 10 to 70. Only one side is corrected per axis.
                if (dNewMinX < PLT_ALL_VAL_MIN.X)
                {
                    dMathMinVal = PLT_ALL_VAL_MIN.X - dNewMinX;
                }
                else if (dNewMaxX > PLT_ALL_VAL_MAX.X)
                {
                    dMathMinVal = PLT_ALL_VAL_MAX.X - dNewMaxX;
                }
                dNewMinX += dMathMinVal;
                dNewMaxX += dMathMinVal;

                dMathMinVal = 0d;
                if (dNewMinY < PLT_ALL_VAL_MIN.Y)
                {
                    dMathMinVal = PLT_ALL_VAL_MIN.Y - dNewMinY;
                }
                else if (dNewMaxY > PLT_ALL_VAL_MAX.Y)
                {
                    dMathMinVal = PLT_ALL_VAL_MAX.Y - dNewMaxY;
                }
                dNewMinY += dMathMinVal;
                dNewMaxY += dMathMinVal;



                // CheckChartScale decides whether the new window is acceptable. When it fails, the
                // view is left as it was and m_bChtZoomLimit stays false.
                m_bChtZoomLimit = CheckChartScale(dNewMinX, dNewMinY, dNewMaxX, dNewMaxY);
                if (!m_bChtZoomLimit)
                {
                    clsGuiUtil.EndUpdate(chtMain);
                    chtMain.Refresh();
                    return;
                }

                // The new window is stored through Set_PLT_SHOW_VAL and applied by SetScaleArea,
                // and PLOT_ZOOM marks the chart as zoomed.
                Set_PLT_SHOW_VAL(false, dNewMinX, dNewMinY);
                Set_PLT_SHOW_VAL(true, dNewMaxX, dNewMaxY);

                //+++++++++++++++++++++++++++++++++++++
                SetScaleArea();
                //+++++++++++++++++++++++++++++++++++++

                PLOT_ZOOM = true;
            }

            clsGuiUtil.EndUpdate(chtMain);

            chtMain.Refresh();

            // Runs after every handled wheel step, zoom in or out, once the chart has been
            // refreshed.
            SetPnlMsCapParam();
        }

        private void chtMain_MouseEnter(object sender, EventArgs e)
        {
            m_bChartPointVal = true;
        }

        private void chtMain_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the chart resets the file label and both value labels to DEF_STR and stops
            // the point readout.
            lblPltFile.Text = DEF_STR;
            lblPlt_SetValue();

            m_bChartPointVal = false;
        }

        #endregion chtMain Event

        #region pnlMsCap

        //ウインドウのどこでもドラッグ開始
        private void pnlMsCap_MouseDown(object sender, MouseEventArgs e)
        {
            // Any mouse press on the capture panel hands its window handle to
            // clsGuiUtil.movePanel.
            clsGuiUtil.movePanel(pnlMsCap.Handle);
        }

        #endregion pnlMsCap

        #region Menu

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 設定メニューへのリンク処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rangeSpecificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingForm(emSettingMode.Range);
        }

        /// <summary>
        /// 読み込みファイルのパス設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void inputDatFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Needs at least one loaded file, because the dialog starts in the folder of the first
            // one.
            if (!CheckDataCount())
            {
                return;
            }

            // 対象ファイルがあるディレクトリを初期値にセット
            string sPath = clsCommonUtil.getDirectoryName(m_arrAnalysisList[0].sFileName);
            if (sPath.Length > 0)
            {
                // 末端が\記号ではない場合は付加する
                sPath = clsCommonUtil.chkPathEnd(sPath);
            }

            string sFileTypes = "dat file(*.dat)|*.dat";
            string[] sSelectFile = null;

            // Only .dat files are offered. The rest of the handler runs only when SelectFile
            // returns true, and sSelectFile then holds the chosen paths.
            bool bRet = SelectFile(sFileTypes, sPath, true, ref sSelectFile);

            if (bRet)
            {
                // Controls stay disabled while the files are appended and the chart is redrawn,
                // and are re-enabled after the busy panel is hidden.
                SetCtrl_Enabled(false);

                // 既存の対象データに追加
                EntryAnaFileList(sSelectFile);

                // プロット
                pnlAction_Show(true);

                clsGuiUtil.BeginUpdate(chtMain);
                DrawPlot();

                // GuinierRgLine描画
                DrawGuinierLine();

                //+++++++++++++++++++++++++++++++++++++
                SetScaleArea();
                //+++++++++++++++++++++++++++++++++++++

                clsGuiUtil.EndUpdate(chtMain);

                pnlAction_Show(false);

                SetCtrl_Enabled(true);

                //+++++++++++++++++++++++++++++++++++++
                // Guiパネルを変更する際、画面を丸ごと書き換えにいくと、タッチパネル環境では、
                // パネルの位置がランダムで更新されてしまう。
                // 問題はラベルのAutoSizeを変更した際に起こっていると考えられるが、原因は不明。
                // 下記、Refreshで回避。
                this.Refresh();
                //+++++++++++++++++++++++++++++++++++++
            }
        }

        /// <summary>
        /// 結果ファイルのパス設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void outputFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingForm(emSettingMode.OutData);
        }

        /// <summary>
        /// 結果ファイルが無い場合のファイル出力判定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void outputResultDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingForm(emSettingMode.OutResult);
        }

        /// <summary>
        /// キャプチャ設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void captureImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettingForm(emSettingMode.Capture);
        }

        /// <summary>
        /// スケーリング処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scaleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Scaling needs at least two files; with one or none a message is shown and no setting
            // form opens.
            if (GetDataCount() <= 1)
            {
                // 単一ファイルにおけるスケーリング禁止とする
                clsCommonUtil.showMsg("Cannot scaling in a single file.");
                return;
            }

            // The state changes to Scale and the title is updated only when the setting form
            // returns true.
            if (!ShowSettingForm(emSettingMode.Scale))
            {
                return;
            }
            m_cAnaFrmData.emState = emStdState.Scale;

            fmAnaPlt_SetTitle();
            return;
        }

        /// <summary>
        /// 濃度正規化処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cNormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckDataCount())
            {
                return;
            }

            // Factor値を濃度に変換
            SetFactorToConc();

            m_cAnaFrmData.emState = emStdState.CNorm;

            fmAnaPlt_SetTitle();

            SetStatuslbl("Concentration settings.");
            return;
        }

        /// <summary>
        /// 濃度正規化リセット処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void resetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!CheckDataCount())
            {
                return;
            }

            // Factors are reset and the state returns to None, so the title no longer shows a
            // normalization mode.
            ResetFactorValue();

            m_cAnaFrmData.emState = emStdState.None;

            fmAnaPlt_SetTitle();

            SetStatuslbl("Normalization reset.");
            return;
        }

        private void guinierAnalysisMenuItem_SetMenu()
        {
            // Both autorg items are enabled exactly when m_stLinkageExe.bLinkageAtsas is true.
            autoautorgToolStripMenuItem.Enabled = m_stLinkageExe.bLinkageAtsas;
            allAutoautorgToolStripMenuItem.Enabled = m_stLinkageExe.bLinkageAtsas;
        }

        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";
            // CheckGuinierAnalysis must pass first. It fills sErrMsg, which is shown before
            // returning, and the code below depends on m_iFileListSelectIndex being a valid index.
            if (!CheckGuinierAnalysis(ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg);
                return;
            }

            // 読込データをデータグリッドにセット
            SetArrAnalysisListToDG();

            // The selected file's result entry is filled from its analysis info, and emAutorg None
            // marks it as a manual analysis.
            clsAnalysisInfo cAnaInfo = m_arrAnalysisList[m_iFileListSelectIndex];
            clsAnaGuiResult cGuiRst = m_arrAnaGuiResult[m_iFileListSelectIndex];
            cGuiRst.Conc = cAnaInfo.cShowData.dConc;
            cGuiRst.Id = cAnaInfo.sId;
            cGuiRst.FileName = cAnaInfo.sFileName;
            cGuiRst.emAutorg = emAutorgAppIndex.None;

            string sXType = "";

            // The pattern matches a literal "^2". A label such as "q^2" gives an XType of "q", and
            // a label without "^2" leaves XType empty.
            if (Regex.IsMatch(_sChartLabelX, "\\^2"))
            {
                sXType = _sChartLabelX.Replace("^2", "").Trim();
            }
            cGuiRst.XType = sXType;

            // For N_Kratky the range is the full X² extent of the shown data. Otherwise it is the
            // current X view, PLT_SHOW_VAL_MIN.X to PLT_SHOW_VAL_MAX.X.
            if (m_arrAnalysisList[m_iFileListSelectIndex].emClass.Equals(emAnaPltMode.N_Kratky))
            {
                //NKratkyの場合はRange全体を計算
                PLT_SHOW_GUI_PT = m_arrAnalysisList[m_iFileListSelectIndex].cShowData.GetMaxMin(emMaxMinType.Xsq);
            }
            else
            {
                PLT_SHOW_GUI_PT = new clsDblRange(PLT_SHOW_VAL_MIN.X, PLT_SHOW_VAL_MAX.X);
            }
            // The chosen value range is turned into an index range of the original data and
            // written into cGuiRst.cRangePt.
            cAnaInfo.cOrgData.GetIndexRangeToAxisXSqRange(PLT_SHOW_GUI_PT, ref cGuiRst.cRangePt);

            // 解析画面内に表示している画像に変更なし
            ShowGuiAnaForm(cGuiRst, false);
        }

        /// <summary>
        /// 解析リストの確認
        /// </summary>
        /// <returns></returns>
        private bool CheckAnalysisList()
        {
            bool bRet = false;

            // An empty list shows a message and returns false.
            if (m_arrAnalysisList.Count == 0)
            {
                clsCommonUtil.showMsg("There is no target file.", 0);
                return bRet;
            }

            // Only a No answer to the confirmation cancels, with a notice. Any other answer
            // returns true.
            if (clsCommonUtil.showMsg("Are you sure that you want to get the Rg value of all files in the list?\r\n", 3) == DialogResult.No)
            {
                clsCommonUtil.showMsg("Processing was interrupted.\r\n", 0);
                return bRet;
            }

            bRet = true;
            return bRet;
        }

        #endregion Menu
    }
}
