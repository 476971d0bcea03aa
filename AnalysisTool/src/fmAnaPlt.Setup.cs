/*
 * Prepares the analysis plot window and runs its first draw. InitEvent, the z-order, tab-order and
 * color setup and InitChart set up the controls. SetData stores a clone of the analysis frame
 * info, sets the title and menus for its class, and enters its files with the controls disabled.
 * Load then draws the plot and picks the first visible scale. For Guinier plots that scale comes
 * from the configured view range, converted to the output type's X units, with the Y span taken
 * from the data points inside that X range. GetId hands out the lowest free five-digit numeric id,
 * and GetPlotAreaSize caches the plot area's pixel bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using clsImgAggrPrj;

namespace NorleTor {
	public partial class fmAnaPlt : Form {
		/// <summary>
		/// Applies the one shared setting color to the caption labels of result columns 0 to 2 and
		/// to the axis and scale labels.
		/// </summary>
		private void InitStringColor() {
			lblGuiResFile_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResFile_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResFile_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

			lblGuiResRngQ2_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResRngQ2_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResRngQ2_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResRngQ_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResRngQ_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResRngQ_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

			lblGuiResLimit_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResLimit_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResLimit_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

			lblGuiResRg_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResRg_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResRg_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResI0_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResI0_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResI0_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResI0PerC_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResI0PerC_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiResI0PerC_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

			lblGuiRes_Quality_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Quality_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Quality_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Aggr_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Aggr_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Aggr_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Autorg_0.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Autorg_1.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblGuiRes_Autorg_2.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

			lblPltX.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblPltY.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;

			lblScaleMinX.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblScaleMaxX.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblScaleMinY.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
			lblScaleMaxY.ForeColor = FORM_MAIN.COLOR_SETTING_STRING;
		}

		/// <summary>
		/// Wires all handlers in code. Each += adds another subscription, so calling this twice
		/// would run every handler twice per event.
		/// </summary>
		private void InitEvent() {
			this.chtMain.MouseWheel += new MouseEventHandler(this.chtMain_MouseWheel);
			this.spcnBkHorizontal.Panel1.Resize += new System.EventHandler(this.spcnBkHorizontal_Panel1_Resize);
			this.spcnBkHorizontal.Panel2.Resize += new System.EventHandler(spcnBkHorizontal_Panel2_Resize);
			this.ckbLogX.CheckedChanged += new System.EventHandler(this.ckbLogX_CheckedChanged);
			this.ckbLogY.CheckedChanged += new System.EventHandler(this.ckbLogY_CheckedChanged);
			this.ckbNKraStandard.CheckedChanged += new System.EventHandler(this.ckbNKraStandard_CheckedChanged);
			this.chtMain.Paint += new System.Windows.Forms.PaintEventHandler(this.chtMain_Paint);
			this.chtMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chtMain_MouseClick);
			this.chtMain.MouseCaptureChanged += new System.EventHandler(this.chtMain_MouseCaptureChanged);
			this.chtMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chtMain_MouseDown);
			this.chtMain.MouseEnter += new System.EventHandler(this.chtMain_MouseEnter);
			this.chtMain.MouseLeave += new System.EventHandler(this.chtMain_MouseLeave);
			this.chtMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chtMain_MouseMove);
			this.chtMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chtMain_MouseUp);
			this.chtMain.Resize += new System.EventHandler(this.chtMain_Resize);
			this.btnAnaHideR.Click += new System.EventHandler(this.btnAnaHideR_Click);
			this.btnListDelete.Click += new System.EventHandler(this.btnListDelete_Click);
			this.btnUnChecked.Click += new System.EventHandler(this.btnUnChecked_Click);
			this.btnChecked.Click += new System.EventHandler(this.btnChecked_Click);
			this.btnChtDraw.Click += new System.EventHandler(this.btnChtDraw_Click);
			this.btnNoticeClose.Click += new System.EventHandler(this.btnNoticeClose_Click);
			this.dgPltFileList.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgPltFileList_CellBeginEdit);
			this.dgPltFileList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgPltFileList_CellContentClick);
			this.dgPltFileList.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgPltFileList_CellEndEdit);
			this.dgPltFileList.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgPltFileList_CellFormatting);
			this.dgPltFileList.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dgPltFileList_CellParsing);
			this.dgPltFileList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgPltFileList_CellValueChanged);
			this.dgPltFileList.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgPltFileList_CurrentCellDirtyStateChanged);
			this.dgPltFileList.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgPltFileList_EditingControlShowing);
			this.dgPltFileList.SelectionChanged += new System.EventHandler(this.dgPltFileList_SelectionChanged);
			// DragEnter uses the shared clsGuiUtil handler, while the drop itself is handled by
			// this form.
			this.dgPltFileList.DragEnter += new System.Windows.Forms.DragEventHandler(clsGuiUtil.control_DragEnter);
			this.dgPltFileList.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgPltFileList_DragDrop);
			this.dgPltFileList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.dgPltFileList_PreviewKeyDown);
			this.dgPltFileList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgPltFileList_KeyUp);
			this.dgPltFileList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.dgPltFileList_MouseClick);
			this.sbvGuiResult.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbvGuiResult_Scroll);
			this.sbhGuiResult.Scroll += new System.Windows.Forms.ScrollEventHandler(this.sbhGuiResult_Scroll);
			this.pnlGuiRes_0.Resize += new System.EventHandler(this.pnlGuiRes_0_Resize);
			this.pnlMsCap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlMsCap_MouseDown);
			this.pnlNotice.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlNotice_MouseDown);
			this.pnlNotice.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlNotice_MouseMove);
			this.pnlNotice.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlNotice_MouseUp);
			this.inputDatFileToolStripMenuItem.Click += new System.EventHandler(this.inputDatFileToolStripMenuItem_Click);
			this.outputFileToolStripMenuItem.Click += new System.EventHandler(this.outputFileToolStripMenuItem_Click);
			this.outputResultDataToolStripMenuItem.Click += new System.EventHandler(this.outputResultDataToolStripMenuItem_Click);
			this.captureImageToolStripMenuItem.Click += new System.EventHandler(this.captureImageToolStripMenuItem_Click);
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
			this.scaleToolStripMenuItem.Click += new System.EventHandler(this.scaleToolStripMenuItem_Click);
			this.cNormToolStripMenuItem.Click += new System.EventHandler(this.cNormToolStripMenuItem_Click);
			this.resetToolStripMenuItem.Click += new System.EventHandler(this.resetToolStripMenuItem_Click);
			this.manualToolStripMenuItem.Click += new System.EventHandler(this.manualToolStripMenuItem_Click);
			this.autoautorgToolStripMenuItem.Click += new System.EventHandler(this.autoautorgToolStripMenuItem_Click);
			this.allAutoautorgToolStripMenuItem.Click += new System.EventHandler(this.allAutoautorgToolStripMenuItem_Click);
			// The main-menu item is bound to the handler named for the context-menu item, so both
			// menus run the same code.
			this.AutorgkekToolStripMenuItem.Click += new System.EventHandler(this.cntMnAutoautorgkekToolStripMenuItem_Click);
			this.AllAutoautorgkekToolStripMenuItem.Click += new System.EventHandler(this.cntMnAllAutoautorgkekToolStripMenuItem_Click);
			this.rangeSpecificationToolStripMenuItem.Click += new System.EventHandler(this.rangeSpecificationToolStripMenuItem_Click);
			this.tmMemory.Tick += new System.EventHandler(this.tmMemory_Tick);
			// The context-menu items below reuse the main-menu handlers, so each pair behaves the
			// same.
			this.cntMnManualToolStripMenuItem.Click += new System.EventHandler(this.manualToolStripMenuItem_Click);
			this.cntMnAutoToolStripMenuItem.Click += new System.EventHandler(this.autoautorgToolStripMenuItem_Click);
			this.cntMnAllAutoautorgToolStripMenuItem.Click += new System.EventHandler(this.allAutoautorgToolStripMenuItem_Click);
			this.cntMnAutoautorgkekToolStripMenuItem.Click += new System.EventHandler(this.cntMnAutoautorgkekToolStripMenuItem_Click);
			this.cntMnAllAutoautorgkekToolStripMenuItem.Click += new System.EventHandler(this.cntMnAllAutoautorgkekToolStripMenuItem_Click);
			this.FormClosed += new FormClosedEventHandler(fmAnaPlt_FormClosed);
			this.Shown += new System.EventHandler(this.fmAnaPlt_Shown);
			this.ResizeBegin += new System.EventHandler(this.fmAnaPlt_ResizeBegin);
			this.ResizeEnd += new System.EventHandler(this.fmAnaPlt_ResizeEnd);
		}

		/// <summary>
		/// Works on cFrm.Clone() rather than cFrm, and resets that copy's state to None before the
		/// title is built. The title therefore starts from the None state.
		/// </summary>
		public void SetData(clsAnaFrmInfo cFrm) {
			//Clone
			m_cAnaFrmData		= cFrm.Clone();
			m_cAnaFrmData.emState	= emStdState.None;

			// The base title is the bracketed class name followed by the frame name.
			// fmAnaPlt_SetTitle later adds the state and debug suffixes to it.
			m_sFormTitle	= "[" + _cAnaPlt.GetClassName(cFrm.emClass, false) + "] " + cFrm.sName;

			fmAnaPlt_InitClass(cFrm.emClass);
			fmAnaPlt_SetTitle();

			// Controls are disabled while the files are entered and the chart labels are read,
			// then re-enabled. With no files, nothing is loaded and the enabled state is left as
			// it was.
			if (m_cAnaFrmData.arrFile.Count > 0) {
				SetCtrl_Enabled(false);

				EntryAnaFileList(m_cAnaFrmData.arrFile.ToArray());
				GetChartLabel();

				SetCtrl_Enabled(true);
			}

			return;
		}

		/// <summary>
		/// Rebuilds the title from m_sFormTitle each time. " / state" is added only when the state
		/// name is non-empty, and the debug suffix comes last.
		/// </summary>
		private void fmAnaPlt_SetTitle() {
			string		sTitle;
			string		sState;

			sTitle =m_sFormTitle;

			sState	= _cAnaPlt.GetStateNameStandard(m_cAnaFrmData.emState);
			if (sState.Length >0) {
				sTitle = sTitle + " / " + sState;
			}
			this.Text	= sTitle;

			if (m_bDebug) {
				this.Text = this.Text + " - DEBUG Mode"; 
			}
			return;
		}

		/// <summary>
		/// Only Guinier and N_Kratky enable the Guinier-analysis and result-output menus. Only
		/// N_Kratky disables Scale. For example, Guinier gives both menus on and Scale on, and Log
		/// gives both menus off and Scale on.
		/// </summary>
		private void fmAnaPlt_InitClass(emAnaPltMode emMode) {
			bool	bVisible	= false;
			bool	bDependence	= false;

			if (emMode.Equals(emAnaPltMode.Guinier) || emMode.Equals(emAnaPltMode.N_Kratky)) {
				bVisible = true;

				if (emMode.Equals(emAnaPltMode.N_Kratky)) {
					bDependence = true;
				}
			}

			// Placement is laid out for the mode before the menu states are set.
			InitPlacement(emMode);
			
			guinierAnalysisToolStripMenuItem.Enabled	= bVisible;
			outputResultDataToolStripMenuItem.Enabled	= bVisible;
			scaleToolStripMenuItem.Enabled				= !(bDependence);

			return;
		}

		/// <summary>
		/// Each BringToFront puts that control above the ones raised before it. pnlMsCap and
		/// pnlNotice are raised last, so they overlay the chart, the list and the buttons.
		/// </summary>
		private void SetCtrl_ZOrder() {
			chtMain.BringToFront();
			pnlAction.BringToFront();
			ckbLogX.BringToFront();
			ckbLogY.BringToFront();
			ckbNKraStandard.BringToFront();
			btnAnaHideR.BringToFront();
			dgPltFileList.BringToFront();
			btnChecked.BringToFront();
			btnUnChecked.BringToFront();
			btnChtDraw.BringToFront();
			btnListDelete.BringToFront();
			sttAnalysis.BringToFront();

			pnlMsCap.BringToFront();
			pnlNotice.BringToFront();

			return;
		}

		/// <summary>
		/// TabIndex orders controls only among siblings in the same container, so the count
		/// restarts at 0 for each splitter panel.
		/// </summary>
		private void SetCtrl_TabIndex() {
			int		iTabIndex	= 0;
			/*SpaceSplitter*/
					spcnBkHorizontal.TabIndex		= iTabIndex++;
			
			/*Sp-Left*/
			iTabIndex	= 0;
					btnAnaHideR.TabIndex			= iTabIndex++;
					ckbLogY.TabIndex				= iTabIndex++;
					ckbLogX.TabIndex				= iTabIndex++;
					ckbNKraStandard.TabIndex		= iTabIndex++;
					chtMain.TabIndex				= iTabIndex++;
			
			/*Sp-Right*/
			iTabIndex	= 0;
					dgPltFileList.TabIndex			= iTabIndex++;
					btnChecked.TabIndex				= iTabIndex++;
					btnUnChecked.TabIndex			= iTabIndex++;
					btnListDelete.TabIndex			= iTabIndex++;
					btnChtDraw.TabIndex				= iTabIndex++;

			return;
		}

		/// <summary>
		/// The buttons always follow bEnable. A checkbox is changed only while visible, so a hidden
		/// one keeps whatever Enabled value it had.
		/// </summary>
		private void SetCtrl_Enabled(bool bEnable) {
			//Default
					btnAnaHideR.Enabled					= bEnable;
					btnChecked.Enabled					= bEnable;
					btnChtDraw.Enabled					= bEnable;
					btnListDelete.Enabled				= bEnable;
					btnUnChecked.Enabled				= bEnable;

			/*Check*/
				if (ckbLogX.Visible) {
					ckbLogX.Enabled						= bEnable;
				}
				if (ckbLogY.Visible) {
					ckbLogY.Enabled						= bEnable;
				}
				if (ckbNKraStandard.Visible) {
					ckbNKraStandard.Enabled				= bEnable;
				}
		}

		/// <summary>
		/// Replaces every chart area with one new area, so ChartAreas[0] afterwards always refers
		/// to it. Series and legends are also cleared, leaving an empty chart for the draw code to
		/// fill.
		/// </summary>
		private void InitChart() {
			ChartArea CA = new ChartArea();

			//ChartArea
			chtMain.ChartAreas.Clear();
			chtMain.ChartAreas.Add(CA);
			
			// One shared axis setup is applied to both axes: fixed label fonts, grids and tick
			// marks off, zoom and scroll bars off. NaN limits and view size let the chart scale
			// itself and show the full range.
			Action<Axis> AxisWork = delegate(Axis axisInfo)
			{
				axisInfo.IsLabelAutoFit				= true;
				axisInfo.LabelAutoFitMaxFontSize	= 15;
				axisInfo.LabelAutoFitMinFontSize	= 12;
				axisInfo.LabelAutoFitStyle			= LabelAutoFitStyles.StaggeredLabels;
				axisInfo.LabelStyle.Font			= new Font("Microsoft Sans Serif", 12F, FontStyle.Regular);
				axisInfo.LabelStyle.ForeColor		= this.ForeColor;
				axisInfo.TitleForeColor				= this.ForeColor;
				axisInfo.TitleFont					= new Font("Microsoft Sans Serif", 12F, FontStyle.Regular);
				axisInfo.MajorGrid.Enabled			= false;
				axisInfo.MajorGrid.LineColor		= Color.Silver;
				axisInfo.MajorTickMark.Enabled		= false;
				axisInfo.MinorGrid.Enabled			= false;
				axisInfo.MinorGrid.LineColor		= Color.Gainsboro;
				axisInfo.MinorTickMark.Enabled		= false;
				axisInfo.Interval					= 1d;
				axisInfo.ScrollBar.Enabled			= false;
				axisInfo.ScrollBar.Size				= 13.0;
				axisInfo.ScrollBar.ButtonStyle		= ScrollBarButtonStyles.SmallScroll;
				axisInfo.ScrollBar.IsPositionedInside = true;
				axisInfo.ScrollBar.BackColor		= Color.White;
				axisInfo.ScrollBar.ButtonColor		= Color.FromArgb(70, Color.Silver);
				axisInfo.ScrollBar.LineColor		= Color.Black;
				axisInfo.ScaleView.Zoomable			= false;
				// The zoom is reset before the limits go to NaN, so no earlier zoom stays on the
				// new axis.
				axisInfo.ScaleView.ZoomReset();
				axisInfo.Maximum					= double.NaN;
				axisInfo.Minimum					= double.NaN;
				axisInfo.ScaleView.SmallScrollSize	= double.NaN;
				axisInfo.ScaleView.Position			= double.NaN;
				axisInfo.ScaleView.Size				= double.NaN;
				return;
			};
			AxisWork(chtMain.ChartAreas[0].AxisY);
			AxisWork(chtMain.ChartAreas[0].AxisX);

			chtMain.ChartAreas[0].CursorX.AutoScroll				= false;
			chtMain.ChartAreas[0].CursorY.AutoScroll				= false;
			chtMain.ChartAreas[0].InnerPlotPosition.Auto			= true;
			// NaN grid intervals make the grid spacing follow the axis interval rather than a
			// fixed step.
			chtMain.ChartAreas[0].AxisX.MajorGrid.Interval		= double.NaN;
			chtMain.ChartAreas[0].AxisX.MinorGrid.Interval		= double.NaN;
			chtMain.ChartAreas[0].AxisY.MajorGrid.Interval		= double.NaN;
			chtMain.ChartAreas[0].AxisY.MinorGrid.Interval		= double.NaN;
			chtMain.AntiAliasing								= AntiAliasingStyles.None;

			//Series
			chtMain.Series.Clear();

			//Legend
			chtMain.Legends.Clear();

			return;
		}

		/// <summary>
		/// The Q² labels get the text unchanged, and the Q labels get it with every "^2" removed,
		/// so "a^2" becomes "a". Empty text puts DEF_STR into all six labels.
		/// </summary>
		private void lblGuiRes_HRng_SetText(string text) {
			string	sOneParam	= DEF_STR;
			string	sTwoParam	= DEF_STR;

			if (text.Length >0) {
				sOneParam	= text;
				sTwoParam	= text.Replace("^2", "");
			}

			lblGuiRes_HRngQ2_0.Text	= sOneParam;
			lblGuiRes_HRngQ2_1.Text	= sOneParam;
			lblGuiRes_HRngQ2_2.Text	= sOneParam;
			lblGuiRes_HRngQ_0.Text	= sTwoParam;
			lblGuiRes_HRngQ_1.Text	= sTwoParam;
			lblGuiRes_HRngQ_2.Text	= sTwoParam;
		}

		/// <summary>
		/// Declared with new because the name matches the inherited Form.Load event, so callers
		/// must call it directly. For N_Kratky the autorg choice dialog comes first. Cancelling it,
		/// or a false return from SetNKratkyAutorg, closes the form and returns before anything is
		/// drawn.
		/// </summary>
		public new void Load() {
			if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.N_Kratky)) {
				bool	bError	= false;
				fmAnaAutorgSelection	cFrm	= new fmAnaAutorgSelection(_cConfPrc, _cAnaConfPrc);
						if(cFrm.ShowDialog() != DialogResult.OK) {
							bError	= true;
						}
						// AutorgExe is read even when the dialog was not confirmed, but in that
						// case the form closes right after.
						_emNkratkyAutorg	= cFrm.AutorgExe;
						cFrm.Dispose();
						cFrm	= null;
				if (bError) {
					Close();
					return;
				}
				if (!SetNKratkyAutorg(_emNkratkyAutorg)) {
					Close();
					return;
				}
			}

			// The action panel is shown for the whole load and hidden at the end, after the chart
			// and point panel updates are closed.
			pnlAction_Show(true, 1);

			//Gui Result
			pnlGuiResult_Load();

			//Plot
			clsGuiUtil.BeginUpdate(chtMain);
				// Plot and Guinier line are drawn inside one BeginUpdate/EndUpdate pair with the
				// scale setup, so the chart repaints once.
				DrawPlot();

				//Guinier Line
				DrawGuinierLine();

				//Scale
				PointF		ptMinVal	= new PointF();
				PointF		ptMaxVal	= new PointF();
				// Guinier plots start at the configured view range converted into the X units of
				// the output type. All other modes, and Guinier output types at or above L_INV,
				// start at the full-data extents.
				if (m_cAnaFrmData.emClass.Equals(emAnaPltMode.Guinier)) {
					// Reads the first analysis entry's output type, so this needs at least one
					// entry in m_arrAnalysisList.
					int		iBase		= _cAnaPlt.GetOutputType(m_arrAnalysisList[0].sOutputType);
					ptMinVal			= new PointF();
					ptMaxVal			= new PointF();
					double	dMin		= 0;
					double	dMax		= 0;

					if (0 <= iBase && iBase < (int)emAnaPlt.L_INV) {
						double	dAnaMin		= _cAnaConfPrc.ANA_SYSTEM_INFO.GuinierViewMin;
						double	dAnaMax		= _cAnaConfPrc.ANA_SYSTEM_INFO.GuinierViewMax;

						// A single pass whose only effect is to replace an all-zero configured
						// range with 0 to 0.005. For example, 0/0 becomes 0..0.005, and 0/0.01
						// stays as it is.
						for (int i=0; i<1; i++) {
							if (dAnaMin ==0 && dAnaMax ==0) {
								dAnaMax	= 0.005;
								break;
							} else {
								break;
							}
						}

						// L_Q uses the values unchanged, L_L applies convNmToA, S_Q applies
						// convSToQ, and S_L applies convSToQ and then convNmToA. Any other type
						// below L_INV leaves both X values at 0.
						switch (iBase) {
							case (int)emAnaPlt.L_Q:
								ptMinVal.X	= (float)dAnaMin;
								ptMaxVal.X	= (float)dAnaMax;
								break;
							case (int)emAnaPlt.L_L:
								dMin		= clsCommonUtil.convNmToA(dAnaMin);
								dMax		= clsCommonUtil.convNmToA(dAnaMax);
								ptMinVal.X	= (float)dMin;
								ptMaxVal.X	= (float)dMax;
								break;
							case (int)emAnaPlt.S_Q:
								dMin		= clsCommonUtil.convSToQ(dAnaMin);
								dMax		= clsCommonUtil.convSToQ(dAnaMax);
								ptMinVal.X	= (float)dMin;
								ptMaxVal.X	= (float)dMax;
								break;
							case (int)emAnaPlt.S_L:
								dMin		= clsCommonUtil.convSToQ(dAnaMin);
								dMax		= clsCommonUtil.convSToQ(dAnaMax);
								dMin		= clsCommonUtil.convNmToA(dMin);
								dMax		= clsCommonUtil.convNmToA(dMax);
								ptMinVal.X	= (float)dMin;
								ptMaxVal.X	= (float)dMax;
								break;
						}
						// The Y span comes from the data points whose dFirstSq falls in this X
						// range. When no point falls inside it, both Y limits stay NaN.
						clsDblRange		cRangeX	= new clsDblRange(ptMinVal.X, ptMaxVal.X);
						clsDblRange		cRangeY	= new clsDblRange(double.NaN, double.NaN);
						GetRangeYtoX(cRangeX, emAnaPltMode.Guinier, ref cRangeY);

						ptMinVal.Y	= (float)cRangeY.Min;
						ptMaxVal.Y	= (float)cRangeY.Max;

					} else {
						ptMinVal	= new PointF(PLT_ALL_VAL_MIN.X, PLT_ALL_VAL_MIN.Y);
						ptMaxVal	= new PointF(PLT_ALL_VAL_MAX.X, PLT_ALL_VAL_MAX.Y);
					}
				} else {
					ptMinVal	= new PointF(PLT_ALL_VAL_MIN.X, PLT_ALL_VAL_MIN.Y);
					ptMaxVal	= new PointF(PLT_ALL_VAL_MAX.X, PLT_ALL_VAL_MAX.Y);
				}
				// The false call stores the minimum corner and the true call stores the maximum
				// corner.
				Set_PLT_SHOW_VAL(false, ptMinVal.X, ptMinVal.Y);
				Set_PLT_SHOW_VAL(true, ptMaxVal.X, ptMaxVal.Y);

				// The zoom limit flag is set before SetScaleArea so the scale step sees it.
				m_bChtZoomLimit		= true;
				SetScaleArea();

			clsGuiUtil.EndUpdate(chtMain);

			// Once drawing is done, the list selection is cleared and the point-info header is
			// reset under its own update block.
			clsGuiUtil.dgv_ClearSelection(dgPltFileList);
			clsGuiUtil.BeginUpdate(pnlPointInfo);
				lblPltHeader_Init(false);
			clsGuiUtil.EndUpdate(pnlPointInfo);

			pnlAction_Show(false, 0);
			this.Refresh();

			return;
		}

		/// <summary>
		/// Returns the lowest value from 0 to Count-1 not used as a numeric sId, zero-padded to
		/// five digits. Ids "00000" and "00002" give "00001". When 0 to Count-1 are all taken, it
		/// returns the largest id plus one, so "00000" and "00001" give "00002". Non-numeric ids
		/// are ignored, and an empty list gives "00000".
		/// </summary>
		private string GetId() {
			int		iCnt		= m_arrAnalysisList.Count;
			string	sRet		= "";
			int		iSetIdx		= -1;
			bool	bFind;
			int		iWork;
			int		iPreMax		= -1;

			for (int i=0; i<iCnt; i++) {
				bFind	= false;
				for (int j=0; j<iCnt; j++) {
					clsAnalysisInfo cData	= m_arrAnalysisList[j];
					iWork	= -1;
					if (int.TryParse(cData.sId, out iWork)) {
						if(iPreMax < iWork) {
							iPreMax	= iWork;
						}

						if (i == iWork) {
							bFind	= true;
							break;
						}
					}
				}

				if (!bFind) {
					iSetIdx	= i;
					break;
				}
			}

			// iSetIdx stays -1 only when every candidate was found, and only then is the tracked
			// maximum used.
			if (iSetIdx >= 0) {
				sRet	= string.Format("{0:00000}", iSetIdx);
			} else {
				sRet	= string.Format("{0:00000}", (iPreMax + 1));
			}

			return sRet;
		}

		/// <summary>
		/// Only Log, Kratky and Guinier are handled. For any other mode retRangeY keeps the value
		/// passed in.
		/// </summary>
		private void GetRangeYtoX(clsDblRange cRangeX, emAnaPltMode emMode, ref clsDblRange retRangeY) {
			switch (emMode) {
				case emAnaPltMode.Log:
					GetRangeYtoXforLog(cRangeX, ref retRangeY);
					break;
				case emAnaPltMode.Kratky:
					GetRangeYtoXforKratky(cRangeX, ref retRangeY);
					break;
				case emAnaPltMode.Guinier:
					GetRangeYtoXforGuinier(cRangeX, ref retRangeY);
					break;
			}
			return;
		}

		/// <summary>
		/// Spans the dLogI values of all points whose dFirst lies in [Min, Max], inclusive, across
		/// every analysis entry. Within an entry, the first out-of-range point after an in-range
		/// one ends the scan, so the points are assumed to run in ascending dFirst. For range
		/// 0.1..0.3 and dFirst 0.05, 0.1, 0.2, 0.4, 0.25, the first is skipped, the next two count,
		/// 0.4 stops the scan, and 0.25 is never read.
		/// </summary>
		private void GetRangeYtoXforLog(clsDblRange cX, ref clsDblRange retRangeLogI) {
			bool		bSet	= false;
			double		dMin	= double.NaN;
			double		dMax	= double.NaN;

			for(int i=0; i<m_arrAnalysisList.Count; i++) {
				bSet	= false;
				for (int j=0; j<m_arrAnalysisList[i].cOrgData.arrData.Count; j++) {
					if ((cX.Min <= m_arrAnalysisList[i].cOrgData.arrData[j].dFirst) && (cX.Max >= m_arrAnalysisList[i].cOrgData.arrData[j].dFirst)) {
						// dMin and dMax start as NaN and are seeded from the first in-range value
						// of the scan.
						if (!clsCommonUtil.checkDoubleValueEnable(dMin)) {
							dMin	= m_arrAnalysisList[i].cOrgData.arrData[j].dLogI;
						}
						if (!clsCommonUtil.checkDoubleValueEnable(dMax)) {
							dMax	= m_arrAnalysisList[i].cOrgData.arrData[j].dLogI;
						}

						if (dMin > m_arrAnalysisList[i].cOrgData.arrData[j].dLogI) {
							dMin	= m_arrAnalysisList[i].cOrgData.arrData[j].dLogI;
						}
						if (dMax < m_arrAnalysisList[i].cOrgData.arrData[j].dLogI) {
							dMax	= m_arrAnalysisList[i].cOrgData.arrData[j].dLogI;
						}
						bSet	= true;
					} else {
						if (bSet) {
							break;
						} else {
							continue;
						}
					}
				}
			}

			// When no point lies in range, both limits are still NaN.
			retRangeLogI	= new clsDblRange(dMin, dMax);

			return;
		}
		/// <summary>
		/// Same scan as the Log version, but it spans dIQ2 for points whose dFirst lies in the
		/// range.
		/// </summary>
		private void GetRangeYtoXforKratky(clsDblRange cX, ref clsDblRange retRangeIQ2) {
			bool		bSet	= false;
			double		dMin	= double.NaN;
			double		dMax	= double.NaN;

			for(int i=0; i<m_arrAnalysisList.Count; i++) {
				bSet	= false;
				for (int j=0; j<m_arrAnalysisList[i].cOrgData.arrData.Count; j++) {
					if ((cX.Min <= m_arrAnalysisList[i].cOrgData.arrData[j].dFirst) && (cX.Max >= m_arrAnalysisList[i].cOrgData.arrData[j].dFirst)) {
						if (!clsCommonUtil.checkDoubleValueEnable(dMin)) {
							dMin	= m_arrAnalysisList[i].cOrgData.arrData[j].dIQ2;
						}
						if (!clsCommonUtil.checkDoubleValueEnable(dMax)) {
							dMax	= m_arrAnalysisList[i].cOrgData.arrData[j].dIQ2;
						}

						if (dMin > m_arrAnalysisList[i].cOrgData.arrData[j].dIQ2) {
							dMin	= m_arrAnalysisList[i].cOrgData.arrData[j].dIQ2;
						}
						if (dMax < m_arrAnalysisList[i].cOrgData.arrData[j].dIQ2) {
							dMax	= m_arrAnalysisList[i].cOrgData.arrData[j].dIQ2;
						}
						bSet	= true;
					} else {
						if (bSet) {
							break;
						} else {
							continue;
						}
					}
				}
			}

			retRangeIQ2	= new clsDblRange(dMin, dMax);

			return;
		}
		/// <summary>
		/// Same scan, but the range is compared against dFirstSq, the squared X, and the span is
		/// taken over dLnI. Callers must pass X limits already in squared units.
		/// </summary>
		private void GetRangeYtoXforGuinier(clsDblRange cXsq, ref clsDblRange retRangeLnI) {
			bool		bSet	= false;
			double		dMin	= double.NaN;
			double		dMax	= double.NaN;

			for(int i=0; i<m_arrAnalysisList.Count; i++) {
				bSet	= false;
				for (int j=0; j<m_arrAnalysisList[i].cOrgData.arrData.Count; j++) {
					if ((cXsq.Min <= m_arrAnalysisList[i].cOrgData.arrData[j].dFirstSq) && (cXsq.Max >= m_arrAnalysisList[i].cOrgData.arrData[j].dFirstSq)) {
						if (!clsCommonUtil.checkDoubleValueEnable(dMin)) {
							dMin	= m_arrAnalysisList[i].cOrgData.arrData[j].dLnI;
						}
						if (!clsCommonUtil.checkDoubleValueEnable(dMax)) {
							dMax	= m_arrAnalysisList[i].cOrgData.arrData[j].dLnI;
						}

						if (dMin > m_arrAnalysisList[i].cOrgData.arrData[j].dLnI) {
							dMin	= m_arrAnalysisList[i].cOrgData.arrData[j].dLnI;
						}
						if (dMax < m_arrAnalysisList[i].cOrgData.arrData[j].dLnI) {
							dMax	= m_arrAnalysisList[i].cOrgData.arrData[j].dLnI;
						}
						bSet	= true;
					} else {
						if (bSet) {
							break;
						} else {
							continue;
						}
					}
				}
			}

			retRangeLnI	= new clsDblRange(dMin, dMax);

			return;
		}

		/// <summary>
		/// Converts each axis's Minimum and Maximum to pixels and stores the smaller pixel in
		/// PLT_AREA_PX_ST and the larger in PLT_AREA_PX_LT. Nothing is stored when CheckDataCount
		/// returns false.
		/// </summary>
		private void GetPlotAreaSize() {

			if (!CheckDataCount()) {
				return;
			}

			Axis		aX			= chtMain.ChartAreas[0].AxisX;
			Axis		aY			= chtMain.ChartAreas[0].AxisY;
			double		dAxXMin		= aX.ValueToPixelPosition(aX.Minimum);
			double		dAxXMax		= aX.ValueToPixelPosition(aX.Maximum);
			double		dAxYMin		= aY.ValueToPixelPosition(aY.Minimum);
			double		dAxYMax		= aY.ValueToPixelPosition(aY.Maximum);

			PLT_AREA_PX_ST.X			= (float)dAxXMin;
			PLT_AREA_PX_LT.X			= (float)dAxXMax;
			if (dAxXMin > dAxXMax) {
				PLT_AREA_PX_ST.X		= (float)dAxXMax;
				PLT_AREA_PX_LT.X		= (float)dAxXMin;
			}
			PLT_AREA_PX_ST.Y			= (float)dAxYMin;
			PLT_AREA_PX_LT.Y			= (float)dAxYMax;
			// Screen Y grows downward, so the Y maximum usually maps to the smaller pixel and this
			// swap is then taken.
			if (dAxYMin > dAxYMax) {
				PLT_AREA_PX_ST.Y		= (float)dAxYMax;
				PLT_AREA_PX_LT.Y		= (float)dAxYMin;
			}
		}

	}
}
