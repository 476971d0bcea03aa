/*
 * Holds the private setup and export helpers of the main viewer form. At start-up the form gets
 * its tab order, Z-order, event wiring, label colours and chart styling, with InitChartPointPick
 * layering point-pick settings on top of InitChartCommon. At draw time SetShowRange turns the plot
 * count from _cThread and the chosen range into m_stShowMainRange, which SetMainTitle then reads
 * through SetMainInfo, so the range must be computed first. For export, GetOutputHeaderLine or
 * GetOutput3dHeaderLine builds '#'-prefixed header lines ending in '##', and SaveOutputData or
 * SaveOutput3dData writes them with the data as Shift_JIS tab-separated text, reporting failure
 * through a bool and an error message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Generic;
using System.IO;
using System.Text;

using clsImgAggrPrj;


namespace PointPickViewer
{
    public partial class fmMain : Form
    {
        #region 関数実装：private；
        /// <summary>
        /// イニシャライズ コントロールのTabIndex の設定
        /// </summary>
        private void SetTabIndex()
        {
            // The setup steps log their entry to the debug strip only when m_bDebug is set, so the
            // trace appears only in debug runs.
            if (m_bDebug == true) tsDebug_SetText("--> SetTabIndex()");
            // The counter is post-incremented, so the first control in each group gets 0, the next
            // 1, and so on.
            int iTbxIdx = 0;

            //--- グラフ部分 ---
            btnLog.TabIndex = iTbxIdx++;
            pnlChart.TabIndex = iTbxIdx++;
            dgvFileList.TabIndex = iTbxIdx++;
            btnListClear.TabIndex = iTbxIdx++;
            btnLogClear.TabIndex = iTbxIdx++;

            //--- PointPick表示部分 ---
            iTbxIdx = 0;
            // パネル上
            pnlPointPickSetting.TabIndex = iTbxIdx++;
            chtPointPick.TabIndex = iTbxIdx++;

            // パネル下
            iTbxIdx = 0;
            // The counter restarts at zero for each group; TabIndex only orders controls that
            // share a parent, so each group's numbering stands on its own.
            grpPointPickSetting.TabIndex = iTbxIdx++;
            btnOutput.TabIndex = iTbxIdx++;
            btnAllPlot.TabIndex = iTbxIdx++;
            pnlGraphSwitch.TabIndex = iTbxIdx++;

            //--- 表示条件 ---
            iTbxIdx = 0;
            // Here nudPlotMax gets 0 and btnSetCondition gets 5, so Tab walks the input fields
            // before it reaches the button that applies them.
            nudPlotMax.TabIndex = iTbxIdx++;
            ntbPoint.TabIndex = iTbxIdx++;
            rdbDisplayAll.TabIndex = iTbxIdx++;
            rdbDisplayRange.TabIndex = iTbxIdx++;
            pnlDisplayRange.TabIndex = iTbxIdx++;
            btnSetCondition.TabIndex = iTbxIdx++;

            // 表示選択
            iTbxIdx = 0;
            // The two graph switches get 0 and 1 within their own group.
            ckbSwitchPointPick.TabIndex = iTbxIdx++;
            ckbSwitchTransmittance.TabIndex = iTbxIdx++;
        }


        /// <summary>
        /// デバッグ部分のロケーションを設定
        /// </summary>
        /// <param name="sLocation"> "x," + "y"</param>
        /// <returns></returns>
        private Point GetLocation(string sLocation)
        {
            // Expects text like "120,45": the part before the first comma becomes X and the part
            // after it becomes Y.
            string[] arrLocation = sLocation.Split(',');
            int x = 0;
            int y = 0;
            int n = 0;
            // A part that fails to parse leaves its coordinate at 0, so "abc,45" yields (0,45)
            // instead of throwing.
            if (int.TryParse(arrLocation[0], out n) == true)
            {
                x = n;
            }
            if (int.TryParse(arrLocation[1], out n) == true)
            {
                y = n;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// イニシャライズ コントロールのZOrder の設定
        /// </summary>
        private void SetCtrlZOrder()
        {
            if (m_bDebug == true) tsDebug_SetText("--> SetCtrlZOrder()");
            // BringToFront is applied in this order, so pnlAction ends up on top of pnlAtention
            // wherever the two overlap.
            pnlAtention.BringToFront();
            pnlAction.BringToFront();
        }

        /// <summary>
        /// イニシャライズ コントロールのイベント実装
        /// </summary>
        private void SetEvent()
        {
            if (m_bDebug == true) tsDebug_SetText("--> SetEvent()");
            // Handlers are attached in code here; calling this method a second time would attach
            // each handler again, and every event would then fire it twice.
            this.FormClosed +=
                new FormClosedEventHandler(fmMain_FormClosed);

            this.FormClosing +=
                new FormClosingEventHandler(fmMain_FormClosing);

            this.Shown +=
                new EventHandler(fmMain_Shown);


            //--- ポイントピックパネル ---
            ntbPoint.Enter +=
                new EventHandler(clsGuiUtil.control_Enter);

            ntbPoint.Leave +=
                new EventHandler(clsGuiUtil.ntb_Leave);

            ntbDebugPoint.Enter +=
                new EventHandler(clsGuiUtil.control_Enter);

            ntbDebugPoint.Leave +=
                new EventHandler(clsGuiUtil.ntb_Leave);

            nudPlotMax.Enter +=
                new EventHandler(clsGuiUtil.control_Enter);

            nudPlotMax.Leave +=
                new EventHandler(clsGuiUtil.ntb_Leave);

            nudDisplayStart.Enter +=
                new EventHandler(clsGuiUtil.control_Enter);

            nudDisplayStart.Leave +=
                new EventHandler(clsGuiUtil.ntb_Leave);

            nudDisplayLast.Enter +=
                new EventHandler(clsGuiUtil.control_Enter);

            nudDisplayLast.Leave +=
                new EventHandler(clsGuiUtil.ntb_Leave);

            btnOutput.Click +=
                new EventHandler(btnOutput_Click);

            btnSetCondition.Click +=
                new EventHandler(btnSetCondition_Click);

            //--- ポイントピック表示部分のボタン ---

            btnLogClear.Click +=
                new EventHandler(btnLogClear_Click);

            // デバッグ
            btnDebugSend.Click +=
                new EventHandler(btnDebugSend_Click);

            // ログ
            btnLog.Click +=
                new EventHandler(btnLog_Click);
            
            // Point Pick
            // 全プロット表示
            btnAllPlot.Click +=
                new EventHandler(btnAllPlot_Click);

            // 一覧リストのクリアボタン
            btnListClear.Click +=
                new EventHandler(btnListClear_Click);

            // 処理中画面の[Close]ボタン
            btnAtentionClose.Click +=
                new EventHandler(btnAtentionClose_Click);


            //--- メニューバー ---
    
            // 開く(OPEN)
            openToolStripMenuItem.Click +=
                new EventHandler(mnOpenToolStripMenuItem_Click);

            // ファイル出力
            outputToolStripMenuItem.Click +=
                new EventHandler(mnOutputToolStripMenuItem_Click);

            // 閉じる
            closeToolStripMenuItem.Click +=
                new EventHandler(mnCloseToolStripMenuItem_Click);

            // バージョン情報
            aboutToolStripMenuItem.Click +=
                new EventHandler(mnAboutToolStripMenuItem_Click);
        
            // 外部アプリケーションメニューがある場合
            if (CLS_CONFPRC != null && CLS_CONFPRC.SYSTEM_INFO.PointPickViewerMenu.Count > 0)
            {
                // MenuItem is only walked when the configuration lists at least one external menu
                // entry, and all of its items share MenuItem_Click, so one handler serves every
                // entry.
                for (int i = 0; i < MenuItem.Length; i++)
                {
                    MenuItem[i].Click +=
                        new EventHandler(MenuItem_Click);
                }
            }//--- 外部アプリケーションメニューがある場合 ---

            // グラフのマウスイベント
            chtPointPick.MouseClick +=
                new MouseEventHandler(chtPointPick_MouseClick);

            // 表示部分のスイッチ変更
            ckbSwitchPointPick.CheckedChanged +=
                new EventHandler(ckbGraphSwitch_CheckedChanged);

            // Both graph switches feed ckbGraphSwitch_CheckedChanged, so a change to either
            // checkbox goes through the same handler.
            ckbSwitchTransmittance.CheckedChanged +=
                new EventHandler(ckbGraphSwitch_CheckedChanged);

            // プロット範囲設定
            rdbDisplayAll.CheckedChanged +=
                new EventHandler(rdbDisplay_ChecedChanged);

            // Both radio buttons share rdbDisplay_ChecedChanged, so that handler is reached from
            // either button.
            rdbDisplayRange.CheckedChanged +=
                new EventHandler(rdbDisplay_ChecedChanged);

            // 一覧リストにファイルドラッグされた場合
            dgvFileList.DragDrop +=
                new DragEventHandler(dgvFileList_DragDrop);

            // 一覧リストに侵入
            dgvFileList.DragEnter +=
                new DragEventHandler(dgv_DragEnter);

            // 一覧リストに移動
            dgvFileList.RowEnter +=
                new DataGridViewCellEventHandler(dgvFileList_RowEnter);

            // 一覧リストのキー押下
            dgvFileList.PreviewKeyDown +=
                new PreviewKeyDownEventHandler(dgvFileList_PreviewKeyDown);

            // 一覧リストのディレクトリ削除
            dgvFileList.CellContentClick +=
                new DataGridViewCellEventHandler(dgvFileList_CellContentClick);

 
            // デバッグリストにファイルドラッグされた場合
            dgvDebugSendData.DragDrop +=
                new DragEventHandler(dgvDebugSendData_DragDrop);

            // デバッグリストに侵入
            dgvDebugSendData.DragEnter +=
                new DragEventHandler(dgv_DragEnter);

            // デバッグ送信コマンド
            cmbDebugCommand.Enter +=
                new EventHandler(clsGuiUtil.control_Enter);

            // The combo box leaves through control_Leave, unlike the numeric fields above, which
            // use ntb_Leave.
            cmbDebugCommand.Leave +=
                new EventHandler(clsGuiUtil.control_Leave);

 
            // Timerイベント
            tmDraw.Tick +=
                new EventHandler(tmDraw_Tick);
            // メモリチェック
            tmMemory.Tick +=
                new EventHandler(tmMemory_Tick);

            // アプリケーションActive監視
            tmMonitor.Tick +=
                new EventHandler(tmMonitor_Tick);
        }

        /// <summary>
        /// 文字列把握情報のカラー定義
        /// </summary>
        private void InitStringColor()
        {
            // The setting labels share COLOR_SETTING_STRING, so changing that one constant
            // recolours all seven.
            lblOutputType.ForeColor = COLOR_SETTING_STRING;
            lblPoint.ForeColor = COLOR_SETTING_STRING;
            lblProcessUri.ForeColor = COLOR_SETTING_STRING;
            lblPid.ForeColor = COLOR_SETTING_STRING;
            lblQ.ForeColor = COLOR_SETTING_STRING;
            lblI.ForeColor = COLOR_SETTING_STRING;
            lblPlotMax.ForeColor = COLOR_SETTING_STRING;
        }

        /// <summary>
        /// Chart の共通初期化
        /// </summary>
        /// <param name="cht"></param>
        private void InitChartCommon(Chart cht)
        {
            // A fresh ChartArea replaces any existing one, so after this call ChartAreas[0] refers
            // to this new area.
            ChartArea caInfo = new ChartArea();

            // Series, legends and areas are cleared first, so running this again on the same chart
            // leaves nothing from an earlier setup.
            if (cht.Series.Count > 0) cht.Series.Clear();
            if (cht.Legends.Count > 0) cht.Legends.Clear();
            if (cht.ChartAreas.Count > 0) cht.ChartAreas.Clear();

            cht.ChartAreas.Add(caInfo);

            // One local action applies identical styling to both axes, which keeps X and Y
            // consistent.
            Action<Axis> SetAxisInfo = (axisInfo) =>
            {
                axisInfo.IsLabelAutoFit = true;
                axisInfo.IsLogarithmic = false;
                // With both the minimum and maximum auto-fit size set to 7, auto-fit cannot shrink
                // or grow the label font beyond 7 points.
                axisInfo.LabelAutoFitMaxFontSize = 7;
                axisInfo.LabelAutoFitMinFontSize = 7;
                axisInfo.LabelStyle.ForeColor = this.ForeColor;
                axisInfo.TitleForeColor = this.ForeColor;
                axisInfo.MajorGrid.Enabled = true;
                axisInfo.MinorGrid.Enabled = false;

                // 目盛りの刻み幅
                axisInfo.Interval = Double.NaN;

                //--- スクロールバー ---
                // 幅
                axisInfo.ScrollBar.Size = 13;
                // The scrollbar is a 13-pixel bar with small-scroll buttons, drawn inside the plot
                // area.
                axisInfo.ScrollBar.ButtonStyle = ScrollBarButtonStyles.SmallScroll;
                axisInfo.ScrollBar.IsPositionedInside = true;

                axisInfo.ScrollBar.BackColor = Color.White;
                // An alpha of 70 out of 255 makes the buttons a translucent silver, about 27
                // percent opaque.
                axisInfo.ScrollBar.ButtonColor = Color.FromArgb(70, Color.Silver);
                axisInfo.ScrollBar.LineColor = Color.Black;
                //--- スクロールバー ---

                //--- 表示サイズの倍率 ---
                axisInfo.ScaleView.Zoomable = false;
                //--- 表示サイズの倍率 ---

                //--- 初期表示に戻す ---
                // 拡大解除
                axisInfo.ScaleView.ZoomReset();
                // 最大値がNaNで自動
                axisInfo.Maximum = Double.NaN;
                // 最小値がNaNで自動
                axisInfo.Minimum = Double.NaN;
                // As with Maximum and Minimum, NaN means automatic here, so the scroll step,
                // position and view size fall back to the whole data range after any earlier zoom
                // or scroll.
                axisInfo.ScaleView.SmallScrollSize = Double.NaN;
            
                axisInfo.ScaleView.Position = Double.NaN;
                axisInfo.ScaleView.Size = Double.NaN;
                //--- 初期表示に戻す ---
            };

            // X軸 縦棒: AxisY
            SetAxisInfo(cht.ChartAreas[0].AxisY);

            // Y軸 横棒: AxisX
            SetAxisInfo(cht.ChartAreas[0].AxisX);
        }

        /// <summary>
        /// ポイントピック部の Chart の初期化
        /// </summary>
        private void InitChartPointPick()
        {
            if (m_bDebug == true) tsDebug_SetText("--> InitChartPointPick()");

            // The shared reset runs first, and everything below only adjusts the single area it
            // creates, so this order must be kept.
            InitChartCommon(chtPointPick);

            // These styles override the auto-fit style left by InitChartCommon: crowded X labels
            // stagger onto alternate rows, while Y labels shrink instead.
            chtPointPick.ChartAreas[0].AxisX.LabelAutoFitStyle = LabelAutoFitStyles.StaggeredLabels;
            chtPointPick.ChartAreas[0].AxisY.LabelAutoFitStyle = LabelAutoFitStyles.DecreaseFont;

            // 自動スクロールON(TrueならONだけど、マウス移動のフックのため)
            chtPointPick.ChartAreas[0].CursorX.AutoScroll = true;
            chtPointPick.ChartAreas[0].CursorY.AutoScroll = true;


            // カーソルをOFF(表示対象のF1データ強調は、チャートカーソルがないため実装しない)
            chtPointPick.ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
            // With user selection disabled on both cursors, dragging on the chart selects no
            // range; clicks still reach chtPointPick_MouseClick, which SetEvent wires up.
            chtPointPick.ChartAreas[0].CursorY.IsUserSelectionEnabled = false;
            
            // Grid表示領域
            chtPointPick.ChartAreas[0].InnerPlotPosition.Auto = false;
            // With Auto off, these values are percentages of the chart area: the plot spans 8 to
            // 93 percent horizontally and 3 to 86 percent vertically, leaving fixed margins around
            // it.
            chtPointPick.ChartAreas[0].InnerPlotPosition.Width = 85.0f;
            chtPointPick.ChartAreas[0].InnerPlotPosition.Height = 83.0f;
            chtPointPick.ChartAreas[0].InnerPlotPosition.X = 8.0f;
            chtPointPick.ChartAreas[0].InnerPlotPosition.Y = 3.0f;

            // X軸 縦棒
            chtPointPick.ChartAreas[0].AxisX.Interval = Double.NaN;
            chtPointPick.ChartAreas[0].AxisX.MajorGrid.Enabled = true;
            // Major grid lines are gray; the gainsboro minor colour only shows if minor grids are
            // enabled later.
            chtPointPick.ChartAreas[0].AxisX.MajorGrid.LineColor = Color.Gray;
            chtPointPick.ChartAreas[0].AxisX.MinorGrid.Enabled = false;
            chtPointPick.ChartAreas[0].AxisX.MinorGrid.LineColor = Color.Gainsboro;

            // Y軸 横棒
            chtPointPick.ChartAreas[0].AxisY.MajorGrid.Enabled = true;
            chtPointPick.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.Gray;
            chtPointPick.ChartAreas[0].AxisY.MinorGrid.Enabled = false;
            chtPointPick.ChartAreas[0].AxisY.MinorGrid.LineColor = Color.Gainsboro;

            // Y2軸 横棒
            chtPointPick.ChartAreas[0].AxisY2.MajorGrid.Enabled = true;
            chtPointPick.ChartAreas[0].AxisY2.MajorGrid.LineColor = Color.Gray;
            // The secondary Y axis draws its grid dashed, which sets its lines apart from the
            // solid primary grid.
            chtPointPick.ChartAreas[0].AxisY2.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            chtPointPick.ChartAreas[0].AxisY2.MinorGrid.Enabled = false;
            chtPointPick.ChartAreas[0].AxisY2.MinorGrid.LineColor = Color.Gainsboro;
            chtPointPick.ChartAreas[0].AxisY2.MinorGrid.LineDashStyle = ChartDashStyle.Dash;

            // アンチエイリアスなし
            chtPointPick.AntiAliasing = AntiAliasingStyles.None;

            // Series and legends are cleared once more, so the chart starts empty and callers add
            // their series afterwards.
            chtPointPick.Series.Clear();
            chtPointPick.Legends.Clear();
        }

        /// <summary>
        /// Builds the header of the single-point export as lines that start with '#', closed by a
        /// lone '##' line; SaveOutputData writes these lines as they are, before the data.
        /// </summary>
        private string[] GetOutputHeaderLine(clsPlotPointData cData, string sDate)
        {
            List<string> arrHeader = new List<string>();
            arrHeader.Clear();

            string sOutputInfo = "";

            sOutputInfo = "# Date: " + sDate;
            arrHeader.Add(sOutputInfo);

            sOutputInfo = "# PointPickViewer Version: 1.1.9";
            arrHeader.Add(sOutputInfo);

            sOutputInfo = "# Type: Point pick DATA";           
            arrHeader.Add(sOutputInfo);

            sOutputInfo = "# Output type: " + GetOutputTypeString(m_emOutputType);
            arrHeader.Add(sOutputInfo);


            // The picking point is written in the format from clsCommonUtil.getFormatToString(7),
            // followed in parentheses by Col1 of the first file's data, so cData.arrData must hold
            // at least one entry.
            sOutputInfo = "# Picking point: " + m_dPoint.ToString(clsCommonUtil.getFormatToString(7));
            sOutputInfo += " (" + cData.arrData[0].Data.Col1.ToString() + ")";

            arrHeader.Add(sOutputInfo);

            for (int i = 0; i < cData.arrData.Length; i++)
            {
                // Each file is listed in array order with its Id padded to four digits; for
                // example, Id 12 becomes [0012].
                sOutputInfo = string.Format("# File: [{0:0000}] {1}", cData.arrData[i].Id, cData.arrData[i].FileName);

                arrHeader.Add(sOutputInfo);
            }

            // The '##' line marks the end of the header block.
            arrHeader.Add("##");

            return arrHeader.ToArray();
        }

        /// <summary>
        /// Same layout as GetOutputHeaderLine, but with no picking-point line; instead it describes
        /// the column layout that SaveOutput3dData writes.
        /// </summary>
        private string[] GetOutput3dHeaderLine(clsPlotPointData cData, string sDate)
        {
            List<string> arrHeader = new List<string>();
            arrHeader.Clear();

            string sOutputInfo = "";
            sOutputInfo = "# Date: " + sDate;
            arrHeader.Add(sOutputInfo);

            sOutputInfo = "# PointPickViewer Version: 1.1.9";
            arrHeader.Add(sOutputInfo);

            sOutputInfo = "# Type: Point pick 3D data";
            arrHeader.Add(sOutputInfo);

            sOutputInfo = "# 1st column: " + GetOutputTypeString(m_emOutputType);
            arrHeader.Add(sOutputInfo);
             
            sOutputInfo = "# In the second and subsequent columns, each file information.";
            arrHeader.Add(sOutputInfo);

            for (int i = 0; i < cData.arrData.Length; i++)
            {
                sOutputInfo = string.Format("# File: [{0:0000}] {1}", cData.arrData[i].Id, cData.arrData[i].FileName);

                arrHeader.Add(sOutputInfo);
            }

            arrHeader.Add("##");

            return arrHeader.ToArray();
        }

        /// <summary>
        /// 更新範囲の作成
        /// </summary>
        private void SetShowRange()
        {
            // Both bounds start at -1, which SetMainTitle treats as nothing to show; they stay -1
            // when there is no thread or no plots.
            int iShowMin = -1;
            int iShowMax = -1;
            int iDataCount = -1;
            if (this._cThread != null && this._cThread.PlotCount > 0)
            {
                iDataCount = this._cThread.PlotCount;
            }

            // The do-while(false) lets each case break straight out to the single assignment at
            // the end.
            do
            {
                if (iDataCount <= 0) break;
                // Without a limited range the view shows the first MainPlotMax plots; for example,
                // if MainPlotMax were 100 and there were 40 plots, Max 99 is clamped to 39, giving
                // 0 to 39.
                if (this.m_bLimitRange == false)
                {
                    // 全プロット描画
                    iShowMin = 0;
                    // データが存在する場合は、昇順で先頭を表示
                    iShowMax = iShowMin + MainPlotMax - 1;

                    if (iShowMax >= iDataCount)
                    {
                        iShowMax = iDataCount - 1;
                    }
                    break;
                }

                // In range mode the entered bounds are used; a start past the last plot, say Min
                // 50 with 40 plots, gives -1 to -1 and nothing is shown.
                iShowMin = this.m_stEntryMainRange.Min;
                iShowMax = this.m_stEntryMainRange.Max;
                if (iShowMin >= iDataCount)
                {
                    iShowMin = -1;
                    iShowMax = -1;
                    break;
                }

                // A negative start means from the beginning, and a negative end means a full page
                // of MainPlotMax plots from the start; the end is then clamped to the last index.
                if (iShowMin < 0)
                {
                    iShowMin = 0;
                }

                if (iShowMax < 0)
                {
                    iShowMax = iShowMin + MainPlotMax - 1;
                }

                if (iShowMax >= iDataCount)
                {
                    iShowMax = iDataCount - 1;
                }
            } while (false);
            // SetMainTitle reads this stored range, so this method must run before the title is
            // rebuilt.
            this.m_stShowMainRange = new stIntRange(iShowMin, iShowMax);
        }

        /// <summary>
        /// リストにタイトル情報の作成
        /// </summary>
        private void SetMainTitle()
        {
            string sTitle = "";
            string sMin = "";
            string sMax = "";
            // bDraw stays true only when the thread exists and holds at least one plot.
            bool bDraw = true;

            // 処理スレッドとデータ存在がない場合は、クリアして終了
            if (this._cThread == null)
            {
                bDraw = false;
            }
            else if (this._cThread.PlotDatas == null)
            {
                bDraw = false;
            }
            else if (this._cThread.PlotDatas.Length == 0)
            {
                bDraw = false;
            }

            // A Min of -1 from SetShowRange leaves the title empty.
            if (bDraw == true && this.m_stShowMainRange.Min >= 0)
            {
                // Both Ids are looked up only when Max is not below Min; with a range of 0 to 29
                // whose plots have Ids 1 and 30, the label reads "0001 - 0030".
                if (this.m_stShowMainRange.Max - this.m_stShowMainRange.Min >= 0)
                {
                    sMin = string.Format("{0:0000}", this._cThread.PlotDatas[this.m_stShowMainRange.Min].Id);
                    sMax = string.Format("{0:0000}", this._cThread.PlotDatas[this.m_stShowMainRange.Max].Id);
                }

                sTitle = sMin;
                // The dash is added only when sMax was filled, and that happens together with
                // sMin, so the title never shows a lone separator.
                if (sMax.Length > 0)
                {
                    sTitle += " - " + sMax;
                }
            }

            lblTitle.Text = sTitle;
        }

        /// <summary>
        /// ポイントピック部のメインタイトル部分の再描画
        /// </summary>
        private void SetMainInfo()
        {
            // The title update is wrapped in BeginUpdate and EndUpdate on the settings panel, and
            // the two calls must stay paired.
            clsGuiUtil.BeginUpdate(this.pnlPointPickSetting);

            // リストに抽出したデータのファイル番号範囲Labelの設定
            this.SetMainTitle();
            clsGuiUtil.EndUpdate(this.pnlPointPickSetting);
        }

        /// <summary>
        /// マウスドラッグ位置の記録
        /// </summary>
        /// <param name="pMove">現在のポインタ位置</param>
        private void GetMsMove(Point pMove)
        {
            // m_bPrcAction works as a busy flag: if it is already set, the new position is
            // dropped; otherwise it is set, the position is copied into m_posMouseCapture, and the
            // flag is cleared again.
            do
            {
                if (this.m_bPrcAction == true)
                {
                    break;
                }
                this.m_bPrcAction = true;

                this.m_posMouseCapture = new Point(pMove.X, pMove.Y);
                this.m_bPrcAction = false;
            } while (false);
        }

        /// <summary>
        /// 処理結果データの保存
        /// </summary>
        /// <param name="sSaveFile">保存ファイル</param>
        /// <param name="arrHeader">ヘッダー情報</param>
        /// <param name="cData">データ出力</param>
        /// <returns></returns>
        private bool SaveOutputData(string sSaveFile, string[] arrHeader, clsPlotPointData cData, ref string retErrMsg)
        {
            // Returns true only if every line was written; on any exception the message goes to
            // retErrMsg and false is returned.
            bool bReturn = false;
            retErrMsg = "";
            StreamWriter sw = null;
            try
            {
                string sOutput = "";

                // The file is created or overwritten, since append is false, and is written in
                // Shift_JIS.
                sw = new StreamWriter(sSaveFile, false, Encoding.GetEncoding("shift_jis"));
                // ヘッダー出力
                for (int i = 0; i < arrHeader.Length; i++)
                {
                    sw.WriteLine(arrHeader[i]);
                }

                // データ数出力
                sOutput = "# Number of DATA: " + cData.arrData.Length.ToString();
                sw.WriteLine(sOutput);
                
                // ラベル
                sOutput = "# FileID" + "\t" + "I";
                // The Transmittance label and the per-row Transmittance value are both gated by
                // m_bTransmittanceEnable, so the label row and the data rows get the same number
                // of columns.
                if (m_bTransmittanceEnable == true)
                {
                    sOutput = sOutput + "\t" + "Transmittance";
                }
                sw.WriteLine(sOutput);

                // データ出力
                for (int i = 0; i < cData.arrData.Length; i++)
                {
                    // Each row holds the four-digit file Id and Col2 of that file's point; for
                    // example, Id 7 with value 12.5 gives "0007", a tab, then "12.5", plus the
                    // transmittance in the getFormatToString(5) format when it is enabled.
                    sOutput = string.Format("{0:0000}", cData.arrData[i].Id) + "\t" + cData.arrData[i].Data.Col2.ToString();
                    if (m_bTransmittanceEnable == true)
                    {
                        sOutput = sOutput + "\t" + cData.arrData[i].Transmittance.ToString(clsCommonUtil.getFormatToString(5));
                    }

                    sw.WriteLine(sOutput);
                }

                bReturn = true;
            }
            catch (System.Exception ex)
            {
                retErrMsg = ex.Message;
            }
            finally
            {
                // The writer is closed in finally, so the file handle is released on success and
                // on failure alike.
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

            return bReturn;
        }

        /// <summary>
        /// 処理結果データの3D保存
        /// </summary>
        /// <param name="sSaveFile">保存ファイル</param>
        /// <param name="arrHeader">ヘッダー情報</param>
        /// <param name="cDatas">データ出力</param>
        /// <returns></returns>
        private bool SaveOutput3dData(string sSaveFile, string[] arrHeader, clsPlotData[] cDatas, ref string retErrMsg)
        {
            bool bReturn = false;
            retErrMsg = "";
            StreamWriter sw = null;

            try
            {
                string sOutput = "";

                sw = new StreamWriter(sSaveFile, false, Encoding.GetEncoding("shift_jis"));
                // ヘッダー出力
                for (int i = 0; i < arrHeader.Length; i++)
                {
                    sw.WriteLine(arrHeader[i]);
                }

                // The point count of the first entry sets the number of data rows; every other
                // entry is read with the same row index, so each one needs at least that many
                // points.
                int i_num01 = (int)cDatas[0].arrData.Length;
                // データ数出力
                sOutput = "# Number of DATA: " + i_num01.ToString();
                sw.WriteLine(sOutput);
                
                // ラベル
                sOutput = "# " + GetOutputTypeString(m_emOutputType);
                // The label row starts with the output type name and adds one four-digit Id column
                // per entry, in array order.
                for(int i = 0; i < cDatas.Length; i++)
                    sOutput = sOutput + string.Format("\t{0:0000}", cDatas[i].Id);
                sw.WriteLine(sOutput);

                for (int j = 0; j < cDatas[0].arrData.Length; j++)
                { 
                    // Each row takes Col1 from the first entry as the shared first column, then
                    // Col2 of every entry; with two entries this gives three tab-separated values
                    // per row.
                    sOutput = cDatas[0].arrData[j].Col1.ToString();
                    for (int i = 0; i < cDatas.Length; i++)
                        sOutput = sOutput + "\t" + cDatas[i].arrData[j].Col2.ToString();
                    sw.WriteLine(sOutput);
                }

                bReturn = true;
            }
            catch (System.Exception ex)
            {
                retErrMsg = ex.Message;
            }
            finally
            {
                if (sw != null)
                {
                    // As in SaveOutputData, closing in finally releases the file whether or not
                    // writing succeeded.
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }

            return bReturn;
        }
        #endregion 関数実装：private；
    }
}
