using System.Drawing;
using System.Windows.Forms;

namespace PointPickViewer
{
    public partial class fmMain : Form
    {

        #region Designer

        //'Windows フォーム デザイナ で必要です。
        //'変更する場合は、Windows フォーム デザイナを使用してください。
        //'コード エディタでは、変更しないでください。
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(fmMain));
            this.tmDraw = new System.Windows.Forms.Timer(this.components);
            this.sttStatus = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tsDebug = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsMem = new System.Windows.Forms.ToolStripStatusLabel();
            this.tmMemory = new System.Windows.Forms.Timer(this.components);
            this.tmMonitor = new System.Windows.Forms.Timer(this.components);
            this.menuSt = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlBack = new System.Windows.Forms.Panel();
            this.btnListClear = new System.Windows.Forms.Button();
            this.pnlAtention = new System.Windows.Forms.Panel();
            this.ckbNoShow = new System.Windows.Forms.CheckBox();
            this.dgvAtentionItem = new System.Windows.Forms.DataGridView();
            this.dgInfoFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnAtentionClose = new System.Windows.Forms.Button();
            this.lblAtention = new System.Windows.Forms.Label();
            this.grpDebug = new System.Windows.Forms.GroupBox();
            this.dgvColorTable = new System.Windows.Forms.DataGridView();
            this.clClr = new System.Windows.Forms.DataGridViewImageColumn();
            this.clR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clB = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.txtDebug = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ntbDebugPoint = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDebugFileNum = new System.Windows.Forms.Label();
            this.dgvDebugSendData = new System.Windows.Forms.DataGridView();
            this.clDbNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clDbFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDebugSend = new System.Windows.Forms.Button();
            this.cmbDebugCommand = new System.Windows.Forms.ComboBox();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.pnlPointPickSetting = new System.Windows.Forms.Panel();
            this.lblDisplayRange = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblDisplayPlot = new System.Windows.Forms.Label();
            this.btnAllPlot = new System.Windows.Forms.Button();
            this.btnOutput = new System.Windows.Forms.Button();
            this.grpPointPickSetting = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.pnlDisplayRange = new System.Windows.Forms.Panel();
            this.label13 = new System.Windows.Forms.Label();
            this.nudDisplayLast = new System.Windows.Forms.NumericUpDown();
            this.nudDisplayStart = new System.Windows.Forms.NumericUpDown();
            this.rdbDisplayRange = new System.Windows.Forms.RadioButton();
            this.rdbDisplayAll = new System.Windows.Forms.RadioButton();
            this.btnSetCondition = new System.Windows.Forms.Button();
            this.ntbPoint = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlGraphSwitch = new System.Windows.Forms.Panel();
            this.ckbSwitchTransmittance = new System.Windows.Forms.CheckBox();
            this.ckbSwitchPointPick = new System.Windows.Forms.CheckBox();
            this.lblPoint = new System.Windows.Forms.Label();
            this.nudPlotMax = new System.Windows.Forms.NumericUpDown();
            this.lblH_Point = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblPlotMax = new System.Windows.Forms.Label();
            this.lblMaxPointsHeader = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.chtPointPick = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.btnLog = new System.Windows.Forms.Button();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblH_Pid = new System.Windows.Forms.Label();
            this.lblPid = new System.Windows.Forms.Label();
            this.lblH_DrawCount = new System.Windows.Forms.Label();
            this.lblDrawCount = new System.Windows.Forms.Label();
            this.lblH_ProcessUri = new System.Windows.Forms.Label();
            this.lblProcessUri = new System.Windows.Forms.Label();
            this.lblOutputType = new System.Windows.Forms.Label();
            this.lblH_OutputType = new System.Windows.Forms.Label();
            this.lblFileNum = new System.Windows.Forms.Label();
            this.btnLogClear = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.grpDetail = new System.Windows.Forms.GroupBox();
            this.lblH_Transmittance = new System.Windows.Forms.Label();
            this.lblTransmittance = new System.Windows.Forms.Label();
            this.lblFileId = new System.Windows.Forms.Label();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblH_I = new System.Windows.Forms.Label();
            this.lblI = new System.Windows.Forms.Label();
            this.lblH_Q = new System.Windows.Forms.Label();
            this.lblQ = new System.Windows.Forms.Label();
            this.pnlAction = new System.Windows.Forms.Panel();
            this.lblActionMessage = new System.Windows.Forms.Label();
            this.dgvFileList = new System.Windows.Forms.DataGridView();
            this.clNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sttStatus.SuspendLayout();
            this.menuSt.SuspendLayout();
            this.pnlBack.SuspendLayout();
            this.pnlAtention.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvAtentionItem).BeginInit();
            this.grpDebug.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvColorTable).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.ntbDebugPoint).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvDebugSendData).BeginInit();
            this.pnlChart.SuspendLayout();
            this.pnlPointPickSetting.SuspendLayout();
            this.grpPointPickSetting.SuspendLayout();
            this.pnlDisplayRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudDisplayLast).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.nudDisplayStart).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.ntbPoint).BeginInit();
            this.pnlGraphSwitch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudPlotMax).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.chtPointPick).BeginInit();
            this.pnlInfo.SuspendLayout();
            this.grpDetail.SuspendLayout();
            this.pnlAction.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvFileList).BeginInit();
            this.SuspendLayout();
            // 
            // sttStatus
            // 
            this.sttStatus.Items.AddRange(new ToolStripItem[] { this.tsStatus, this.tsProgress, this.tsDebug, this.tsMem });
            this.sttStatus.Location = new System.Drawing.Point(0, 659);
            this.sttStatus.Name = "sttStatus";
            this.sttStatus.Size = new System.Drawing.Size(1238, 22);
            this.sttStatus.TabIndex = 53;
            this.sttStatus.Text = "statusStrip1";
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(39, 17);
            this.tsStatus.Text = "Status";
            // 
            // tsProgress
            // 
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(200, 16);
            // 
            // tsDebug
            // 
            this.tsDebug.Name = "tsDebug";
            this.tsDebug.Size = new System.Drawing.Size(41, 17);
            this.tsDebug.Text = "debug";
            // 
            // tsMem
            // 
            this.tsMem.Name = "tsMem";
            this.tsMem.Size = new System.Drawing.Size(941, 17);
            this.tsMem.Spring = true;
            this.tsMem.Text = "TotalMemory:";
            this.tsMem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // menuSt
            // 
            this.menuSt.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.aboutToolStripMenuItem });
            this.menuSt.Location = new System.Drawing.Point(0, 0);
            this.menuSt.Name = "menuSt";
            this.menuSt.Size = new System.Drawing.Size(1238, 24);
            this.menuSt.TabIndex = 64;
            this.menuSt.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.openToolStripMenuItem, this.outputToolStripMenuItem, this.closeToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.openToolStripMenuItem.Text = "Open";
            // 
            // outputToolStripMenuItem
            // 
            this.outputToolStripMenuItem.Name = "outputToolStripMenuItem";
            this.outputToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.outputToolStripMenuItem.Text = "Output";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
            this.closeToolStripMenuItem.Text = "Close";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            // 
            // pnlBack
            // 
            this.pnlBack.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.pnlBack.Controls.Add(this.btnListClear);
            this.pnlBack.Controls.Add(this.pnlAtention);
            this.pnlBack.Controls.Add(this.grpDebug);
            this.pnlBack.Controls.Add(this.pnlChart);
            this.pnlBack.Controls.Add(this.btnLog);
            this.pnlBack.Controls.Add(this.pnlInfo);
            this.pnlBack.Controls.Add(this.lblFileNum);
            this.pnlBack.Controls.Add(this.btnLogClear);
            this.pnlBack.Controls.Add(this.label1);
            this.pnlBack.Controls.Add(this.txtLog);
            this.pnlBack.Controls.Add(this.grpDetail);
            this.pnlBack.Controls.Add(this.pnlAction);
            this.pnlBack.Controls.Add(this.dgvFileList);
            this.pnlBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBack.Location = new System.Drawing.Point(0, 24);
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Size = new System.Drawing.Size(1238, 635);
            this.pnlBack.TabIndex = 65;
            // 
            // btnListClear
            // 
            this.btnListClear.Location = new System.Drawing.Point(605, 607);
            this.btnListClear.Name = "btnListClear";
            this.btnListClear.Size = new System.Drawing.Size(45, 23);
            this.btnListClear.TabIndex = 78;
            this.btnListClear.Text = "Clear";
            this.btnListClear.UseVisualStyleBackColor = true;
            // 
            // pnlAtention
            // 
            this.pnlAtention.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlAtention.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAtention.Controls.Add(this.ckbNoShow);
            this.pnlAtention.Controls.Add(this.dgvAtentionItem);
            this.pnlAtention.Controls.Add(this.btnAtentionClose);
            this.pnlAtention.Controls.Add(this.lblAtention);
            this.pnlAtention.Location = new System.Drawing.Point(1298, 366);
            this.pnlAtention.Name = "pnlAtention";
            this.pnlAtention.Size = new System.Drawing.Size(600, 173);
            this.pnlAtention.TabIndex = 77;
            // 
            // ckbNoShow
            // 
            this.ckbNoShow.AutoSize = true;
            this.ckbNoShow.ForeColor = System.Drawing.Color.White;
            this.ckbNoShow.Location = new System.Drawing.Point(11, 150);
            this.ckbNoShow.Name = "ckbNoShow";
            this.ckbNoShow.Size = new System.Drawing.Size(171, 16);
            this.ckbNoShow.TabIndex = 78;
            this.ckbNoShow.Text = "Do not show the information.";
            this.ckbNoShow.UseVisualStyleBackColor = true;
            // 
            // dgvAtentionItem
            // 
            this.dgvAtentionItem.AllowUserToAddRows = false;
            this.dgvAtentionItem.AllowUserToDeleteRows = false;
            this.dgvAtentionItem.AllowUserToResizeRows = false;
            this.dgvAtentionItem.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvAtentionItem.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAtentionItem.ColumnHeadersVisible = false;
            this.dgvAtentionItem.Columns.AddRange(new DataGridViewColumn[] { this.dgInfoFile });
            this.dgvAtentionItem.Location = new System.Drawing.Point(11, 32);
            this.dgvAtentionItem.Name = "dgvAtentionItem";
            this.dgvAtentionItem.ReadOnly = true;
            this.dgvAtentionItem.RowHeadersVisible = false;
            this.dgvAtentionItem.RowTemplate.Height = 21;
            this.dgvAtentionItem.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvAtentionItem.Size = new System.Drawing.Size(575, 108);
            this.dgvAtentionItem.TabIndex = 77;
            // 
            // dgInfoFile
            // 
            this.dgInfoFile.HeaderText = "";
            this.dgInfoFile.Name = "dgInfoFile";
            this.dgInfoFile.ReadOnly = true;
            this.dgInfoFile.Width = 555;
            // 
            // btnAtentionClose
            // 
            this.btnAtentionClose.Location = new System.Drawing.Point(526, 146);
            this.btnAtentionClose.Name = "btnAtentionClose";
            this.btnAtentionClose.Size = new System.Drawing.Size(60, 23);
            this.btnAtentionClose.TabIndex = 76;
            this.btnAtentionClose.Text = "Close";
            this.btnAtentionClose.UseVisualStyleBackColor = true;
            // 
            // lblAtention
            // 
            this.lblAtention.AutoSize = true;
            this.lblAtention.Font = new System.Drawing.Font("MS UI Gothic", 16F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblAtention.ForeColor = System.Drawing.SystemColors.Control;
            this.lblAtention.Location = new System.Drawing.Point(7, 7);
            this.lblAtention.Name = "lblAtention";
            this.lblAtention.Size = new System.Drawing.Size(182, 22);
            this.lblAtention.TabIndex = 22;
            this.lblAtention.Text = "AtentionMessage";
            // 
            // grpDebug
            // 
            this.grpDebug.Controls.Add(this.dgvColorTable);
            this.grpDebug.Controls.Add(this.txtDebug);
            this.grpDebug.Controls.Add(this.label4);
            this.grpDebug.Controls.Add(this.ntbDebugPoint);
            this.grpDebug.Controls.Add(this.label3);
            this.grpDebug.Controls.Add(this.lblDebugFileNum);
            this.grpDebug.Controls.Add(this.dgvDebugSendData);
            this.grpDebug.Controls.Add(this.label2);
            this.grpDebug.Controls.Add(this.btnDebugSend);
            this.grpDebug.Controls.Add(this.cmbDebugCommand);
            this.grpDebug.Location = new System.Drawing.Point(1306, 8);
            this.grpDebug.Name = "grpDebug";
            this.grpDebug.Size = new System.Drawing.Size(507, 375);
            this.grpDebug.TabIndex = 75;
            this.grpDebug.TabStop = false;
            // 
            // dgvColorTable
            // 
            this.dgvColorTable.AllowUserToAddRows = false;
            this.dgvColorTable.AllowUserToDeleteRows = false;
            this.dgvColorTable.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvColorTable.Columns.AddRange(new DataGridViewColumn[] { this.clClr, this.clR, this.clG, this.clB });
            this.dgvColorTable.Location = new System.Drawing.Point(332, 15);
            this.dgvColorTable.Name = "dgvColorTable";
            this.dgvColorTable.RowHeadersVisible = false;
            this.dgvColorTable.RowTemplate.Height = 21;
            this.dgvColorTable.Size = new System.Drawing.Size(156, 247);
            this.dgvColorTable.TabIndex = 67;
            // 
            // clClr
            // 
            this.clClr.HeaderText = "";
            this.clClr.Name = "clClr";
            this.clClr.ReadOnly = true;
            this.clClr.Width = 30;
            // 
            // clR
            // 
            this.clR.HeaderText = "R";
            this.clR.Name = "clR";
            this.clR.ReadOnly = true;
            this.clR.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.clR.Width = 35;
            // 
            // clG
            // 
            this.clG.HeaderText = "G";
            this.clG.Name = "clG";
            this.clG.ReadOnly = true;
            this.clG.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.clG.Width = 35;
            // 
            // clB
            // 
            this.clB.HeaderText = "B";
            this.clB.Name = "clB";
            this.clB.ReadOnly = true;
            this.clB.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.clB.Width = 35;
            // 
            // txtDebug
            // 
            this.txtDebug.Location = new System.Drawing.Point(8, 352);
            this.txtDebug.Multiline = true;
            this.txtDebug.Name = "txtDebug";
            this.txtDebug.ReadOnly = true;
            this.txtDebug.ScrollBars = ScrollBars.Vertical;
            this.txtDebug.Size = new System.Drawing.Size(441, 211);
            this.txtDebug.TabIndex = 66;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label4.Location = new System.Drawing.Point(6, 103);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(26, 12);
            this.label4.TabIndex = 65;
            this.label4.Text = "File:";
            // 
            // ntbDebugPoint
            // 
            this.ntbDebugPoint.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.ntbDebugPoint.Location = new System.Drawing.Point(84, 83);
            this.ntbDebugPoint.Name = "ntbDebugPoint";
            this.ntbDebugPoint.Size = new System.Drawing.Size(90, 19);
            this.ntbDebugPoint.TabIndex = 63;
            this.ntbDebugPoint.TextAlign = HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 12);
            this.label3.TabIndex = 64;
            this.label3.Text = "Picking point:";
            // 
            // lblDebugFileNum
            // 
            this.lblDebugFileNum.AutoSize = true;
            this.lblDebugFileNum.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblDebugFileNum.Location = new System.Drawing.Point(291, 103);
            this.lblDebugFileNum.Name = "lblDebugFileNum";
            this.lblDebugFileNum.Size = new System.Drawing.Size(35, 12);
            this.lblDebugFileNum.TabIndex = 62;
            this.lblDebugFileNum.Text = "label1";
            // 
            // dgvDebugSendData
            // 
            this.dgvDebugSendData.AllowDrop = true;
            this.dgvDebugSendData.AllowUserToAddRows = false;
            this.dgvDebugSendData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvDebugSendData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvDebugSendData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvDebugSendData.Columns.AddRange(new DataGridViewColumn[] { this.clDbNo, this.clDbFile });
            this.dgvDebugSendData.Location = new System.Drawing.Point(8, 124);
            this.dgvDebugSendData.Name = "dgvDebugSendData";
            this.dgvDebugSendData.ReadOnly = true;
            this.dgvDebugSendData.RowHeadersVisible = false;
            this.dgvDebugSendData.RowTemplate.Height = 21;
            this.dgvDebugSendData.Size = new System.Drawing.Size(318, 228);
            this.dgvDebugSendData.TabIndex = 61;
            // 
            // clDbNo
            // 
            this.clDbNo.HeaderText = "No";
            this.clDbNo.Name = "clDbNo";
            this.clDbNo.ReadOnly = true;
            this.clDbNo.Width = 30;
            // 
            // clDbFile
            // 
            this.clDbFile.HeaderText = "File";
            this.clDbFile.Name = "clDbFile";
            this.clDbFile.ReadOnly = true;
            this.clDbFile.Width = 335;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 12);
            this.label2.TabIndex = 60;
            this.label2.Text = "Command: ";
            // 
            // btnDebugSend
            // 
            this.btnDebugSend.Location = new System.Drawing.Point(133, 29);
            this.btnDebugSend.Name = "btnDebugSend";
            this.btnDebugSend.Size = new System.Drawing.Size(75, 23);
            this.btnDebugSend.TabIndex = 59;
            this.btnDebugSend.TabStop = false;
            this.btnDebugSend.Text = "Send";
            this.btnDebugSend.UseVisualStyleBackColor = true;
            // 
            // cmbDebugCommand
            // 
            this.cmbDebugCommand.FormattingEnabled = true;
            this.cmbDebugCommand.Location = new System.Drawing.Point(8, 30);
            this.cmbDebugCommand.Name = "cmbDebugCommand";
            this.cmbDebugCommand.Size = new System.Drawing.Size(121, 20);
            this.cmbDebugCommand.TabIndex = 58;
            this.cmbDebugCommand.TabStop = false;
            // 
            // pnlChart
            // 
            this.pnlChart.Controls.Add(this.pnlPointPickSetting);
            this.pnlChart.Controls.Add(this.chtPointPick);
            this.pnlChart.Location = new System.Drawing.Point(5, 24);
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Size = new System.Drawing.Size(970, 485);
            this.pnlChart.TabIndex = 73;
            // 
            // pnlPointPickSetting
            // 
            this.pnlPointPickSetting.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlPointPickSetting.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPointPickSetting.Controls.Add(this.lblDisplayRange);
            this.pnlPointPickSetting.Controls.Add(this.label6);
            this.pnlPointPickSetting.Controls.Add(this.lblDisplayPlot);
            this.pnlPointPickSetting.Controls.Add(this.btnAllPlot);
            this.pnlPointPickSetting.Controls.Add(this.btnOutput);
            this.pnlPointPickSetting.Controls.Add(this.grpPointPickSetting);
            this.pnlPointPickSetting.Controls.Add(this.pnlGraphSwitch);
            this.pnlPointPickSetting.Controls.Add(this.lblPoint);
            this.pnlPointPickSetting.Controls.Add(this.nudPlotMax);
            this.pnlPointPickSetting.Controls.Add(this.lblH_Point);
            this.pnlPointPickSetting.Controls.Add(this.label12);
            this.pnlPointPickSetting.Controls.Add(this.lblPlotMax);
            this.pnlPointPickSetting.Controls.Add(this.lblMaxPointsHeader);
            this.pnlPointPickSetting.Controls.Add(this.lblTitle);
            this.pnlPointPickSetting.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPointPickSetting.Location = new System.Drawing.Point(0, 0);
            this.pnlPointPickSetting.Name = "pnlPointPickSetting";
            this.pnlPointPickSetting.Size = new System.Drawing.Size(970, 116);
            this.pnlPointPickSetting.TabIndex = 83;
            // 
            // lblDisplayRange
            // 
            this.lblDisplayRange.AutoSize = true;
            this.lblDisplayRange.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblDisplayRange.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblDisplayRange.Location = new System.Drawing.Point(188, 98);
            this.lblDisplayRange.Name = "lblDisplayRange";
            this.lblDisplayRange.Size = new System.Drawing.Size(71, 13);
            this.lblDisplayRange.TabIndex = 96;
            this.lblDisplayRange.Text = "99999999";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.label6.Location = new System.Drawing.Point(138, 98);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(50, 13);
            this.label6.TabIndex = 95;
            this.label6.Text = "Range:";
            // 
            // lblDisplayPlot
            // 
            this.lblDisplayPlot.AutoSize = true;
            this.lblDisplayPlot.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblDisplayPlot.ForeColor = System.Drawing.Color.Tomato;
            this.lblDisplayPlot.Location = new System.Drawing.Point(794, 70);
            this.lblDisplayPlot.Name = "lblDisplayPlot";
            this.lblDisplayPlot.Size = new System.Drawing.Size(156, 13);
            this.lblDisplayPlot.TabIndex = 94;
            this.lblDisplayPlot.Text = "Plot is being displayed.";
            // 
            // btnAllPlot
            // 
            this.btnAllPlot.Location = new System.Drawing.Point(900, 43);
            this.btnAllPlot.Name = "btnAllPlot";
            this.btnAllPlot.Size = new System.Drawing.Size(50, 23);
            this.btnAllPlot.TabIndex = 80;
            this.btnAllPlot.Text = STR_PLOT_WINDOW_TITLE;
            this.btnAllPlot.UseVisualStyleBackColor = true;
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(900, 11);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(50, 23);
            this.btnOutput.TabIndex = 93;
            this.btnOutput.Text = "Output";
            this.btnOutput.UseVisualStyleBackColor = true;
            // 
            // grpPointPickSetting
            // 
            this.grpPointPickSetting.Controls.Add(this.label14);
            this.grpPointPickSetting.Controls.Add(this.pnlDisplayRange);
            this.grpPointPickSetting.Controls.Add(this.rdbDisplayRange);
            this.grpPointPickSetting.Controls.Add(this.rdbDisplayAll);
            this.grpPointPickSetting.Controls.Add(this.btnSetCondition);
            this.grpPointPickSetting.Controls.Add(this.ntbPoint);
            this.grpPointPickSetting.Controls.Add(this.label9);
            this.grpPointPickSetting.Location = new System.Drawing.Point(9, 7);
            this.grpPointPickSetting.Name = "grpPointPickSetting";
            this.grpPointPickSetting.Size = new System.Drawing.Size(861, 63);
            this.grpPointPickSetting.TabIndex = 92;
            this.grpPointPickSetting.TabStop = false;
            this.grpPointPickSetting.Text = "Setting";
            // 
            // label14
            // 
            this.label14.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(262, 15);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(39, 12);
            this.label14.TabIndex = 97;
            this.label14.Text = "Range:";
            // 
            // pnlDisplayRange
            // 
            this.pnlDisplayRange.Controls.Add(this.label13);
            this.pnlDisplayRange.Controls.Add(this.nudDisplayLast);
            this.pnlDisplayRange.Controls.Add(this.nudDisplayStart);
            this.pnlDisplayRange.Location = new System.Drawing.Point(377, 26);
            this.pnlDisplayRange.Name = "pnlDisplayRange";
            this.pnlDisplayRange.Size = new System.Drawing.Size(209, 31);
            this.pnlDisplayRange.TabIndex = 96;
            // 
            // label13
            // 
            this.label13.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(96, 9);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(11, 12);
            this.label13.TabIndex = 93;
            this.label13.Text = "-";
            // 
            // nudDisplayLast
            // 
            this.nudDisplayLast.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudDisplayLast.Location = new System.Drawing.Point(113, 5);
            this.nudDisplayLast.Name = "nudDisplayLast";
            this.nudDisplayLast.Size = new System.Drawing.Size(90, 19);
            this.nudDisplayLast.TabIndex = 92;
            this.nudDisplayLast.TextAlign = HorizontalAlignment.Right;
            // 
            // nudDisplayStart
            // 
            this.nudDisplayStart.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudDisplayStart.Location = new System.Drawing.Point(3, 6);
            this.nudDisplayStart.Name = "nudDisplayStart";
            this.nudDisplayStart.Size = new System.Drawing.Size(90, 19);
            this.nudDisplayStart.TabIndex = 91;
            this.nudDisplayStart.TextAlign = HorizontalAlignment.Right;
            // 
            // rdbDisplayRange
            // 
            this.rdbDisplayRange.AutoSize = true;
            this.rdbDisplayRange.Location = new System.Drawing.Point(316, 35);
            this.rdbDisplayRange.Name = "rdbDisplayRange";
            this.rdbDisplayRange.Size = new System.Drawing.Size(55, 16);
            this.rdbDisplayRange.TabIndex = 95;
            this.rdbDisplayRange.TabStop = true;
            this.rdbDisplayRange.Text = "Range";
            this.rdbDisplayRange.UseVisualStyleBackColor = true;
            // 
            // rdbDisplayAll
            // 
            this.rdbDisplayAll.AutoSize = true;
            this.rdbDisplayAll.Location = new System.Drawing.Point(316, 13);
            this.rdbDisplayAll.Name = "rdbDisplayAll";
            this.rdbDisplayAll.Size = new System.Drawing.Size(37, 16);
            this.rdbDisplayAll.TabIndex = 94;
            this.rdbDisplayAll.TabStop = true;
            this.rdbDisplayAll.Text = "All";
            this.rdbDisplayAll.UseVisualStyleBackColor = true;
            // 
            // btnSetCondition
            // 
            this.btnSetCondition.Location = new System.Drawing.Point(805, 28);
            this.btnSetCondition.Name = "btnSetCondition";
            this.btnSetCondition.Size = new System.Drawing.Size(50, 23);
            this.btnSetCondition.TabIndex = 93;
            this.btnSetCondition.Text = "Set";
            this.btnSetCondition.UseVisualStyleBackColor = true;
            // 
            // ntbPoint
            // 
            this.ntbPoint.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.ntbPoint.Location = new System.Drawing.Point(85, 13);
            this.ntbPoint.Name = "ntbPoint";
            this.ntbPoint.Size = new System.Drawing.Size(90, 19);
            this.ntbPoint.TabIndex = 91;
            this.ntbPoint.TextAlign = HorizontalAlignment.Right;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 15);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(73, 12);
            this.label9.TabIndex = 92;
            this.label9.Text = "Picking point:";
            // 
            // pnlGraphSwitch
            // 
            this.pnlGraphSwitch.Controls.Add(this.ckbSwitchTransmittance);
            this.pnlGraphSwitch.Controls.Add(this.ckbSwitchPointPick);
            this.pnlGraphSwitch.Location = new System.Drawing.Point(759, 89);
            this.pnlGraphSwitch.Name = "pnlGraphSwitch";
            this.pnlGraphSwitch.Size = new System.Drawing.Size(206, 23);
            this.pnlGraphSwitch.TabIndex = 85;
            // 
            // ckbSwitchTransmittance
            // 
            this.ckbSwitchTransmittance.AutoSize = true;
            this.ckbSwitchTransmittance.BackColor = System.Drawing.Color.Transparent;
            this.ckbSwitchTransmittance.Location = new System.Drawing.Point(104, 3);
            this.ckbSwitchTransmittance.Name = "ckbSwitchTransmittance";
            this.ckbSwitchTransmittance.Size = new System.Drawing.Size(97, 16);
            this.ckbSwitchTransmittance.TabIndex = 83;
            this.ckbSwitchTransmittance.Text = "Transmittance";
            this.ckbSwitchTransmittance.UseVisualStyleBackColor = false;
            // 
            // ckbSwitchPointPick
            // 
            this.ckbSwitchPointPick.AutoSize = true;
            this.ckbSwitchPointPick.BackColor = System.Drawing.Color.Transparent;
            this.ckbSwitchPointPick.Location = new System.Drawing.Point(NUM_CHT_MAIN_STEP, 4);
            this.ckbSwitchPointPick.Name = "ckbSwitchPointPick";
            this.ckbSwitchPointPick.Size = new System.Drawing.Size(72, 16);
            this.ckbSwitchPointPick.TabIndex = 82;
            this.ckbSwitchPointPick.Text = "PointPick";
            this.ckbSwitchPointPick.UseVisualStyleBackColor = false;
            // 
            // lblPoint
            // 
            this.lblPoint.AutoSize = true;
            this.lblPoint.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblPoint.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblPoint.Location = new System.Drawing.Point(55, 98);
            this.lblPoint.Name = "lblPoint";
            this.lblPoint.Size = new System.Drawing.Size(71, 13);
            this.lblPoint.TabIndex = 84;
            this.lblPoint.Text = "99999999";
            // 
            // nudPlotMax
            // 
            this.nudPlotMax.Increment = new decimal(new int[] { 1, 0, 0, 196608 });
            this.nudPlotMax.Location = new System.Drawing.Point(58, 76);
            this.nudPlotMax.Name = "nudPlotMax";
            this.nudPlotMax.Size = new System.Drawing.Size(76, 19);
            this.nudPlotMax.TabIndex = 90;
            this.nudPlotMax.TabStop = false;
            this.nudPlotMax.TextAlign = HorizontalAlignment.Right;
            this.nudPlotMax.Visible = false;
            // 
            // lblH_Point
            // 
            this.lblH_Point.AutoSize = true;
            this.lblH_Point.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblH_Point.Location = new System.Drawing.Point(5, 98);
            this.lblH_Point.Name = "lblH_Point";
            this.lblH_Point.Size = new System.Drawing.Size(46, 13);
            this.lblH_Point.TabIndex = 83;
            this.lblH_Point.Text = "Point:";
            // 
            // label12
            // 
            this.label12.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(0, 78);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(52, 12);
            this.label12.TabIndex = 89;
            this.label12.Text = "Plot max:";
            this.label12.Visible = false;
            // 
            // lblPlotMax
            // 
            this.lblPlotMax.AutoSize = true;
            this.lblPlotMax.Location = new System.Drawing.Point(207, 85);
            this.lblPlotMax.Name = "lblPlotMax";
            this.lblPlotMax.Size = new System.Drawing.Size(23, 12);
            this.lblPlotMax.TabIndex = 89;
            this.lblPlotMax.Text = "999";
            // 
            // lblMaxPointsHeader
            // 
            this.lblMaxPointsHeader.AutoSize = true;
            this.lblMaxPointsHeader.Location = new System.Drawing.Point(138, 84);
            this.lblMaxPointsHeader.Name = "lblMaxPointsHeader";
            this.lblMaxPointsHeader.Size = new System.Drawing.Size(63, 12);
            this.lblMaxPointsHeader.TabIndex = 88;
            this.lblMaxPointsHeader.Text = "Max points:";
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = AnchorStyles.Top;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblTitle.Location = new System.Drawing.Point(407, 98);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(87, 13);
            this.lblTitle.TabIndex = 87;
            this.lblTitle.Text = "1234567890";
            // 
            // chtPointPick
            // 
            this.chtPointPick.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chtPointPick.Location = new System.Drawing.Point(0, 115);
            this.chtPointPick.Name = "chtPointPick";
            this.chtPointPick.Size = new System.Drawing.Size(970, 370);
            this.chtPointPick.TabIndex = 49;
            this.chtPointPick.Text = "chart1";
            // 
            // btnLog
            // 
            this.btnLog.Location = new System.Drawing.Point(923, 1);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(50, 23);
            this.btnLog.TabIndex = 72;
            this.btnLog.Text = "Log";
            this.btnLog.UseVisualStyleBackColor = true;
            // 
            // pnlInfo
            // 
            this.pnlInfo.Controls.Add(this.lblH_Pid);
            this.pnlInfo.Controls.Add(this.lblPid);
            this.pnlInfo.Controls.Add(this.lblH_DrawCount);
            this.pnlInfo.Controls.Add(this.lblDrawCount);
            this.pnlInfo.Controls.Add(this.lblH_ProcessUri);
            this.pnlInfo.Controls.Add(this.lblProcessUri);
            this.pnlInfo.Controls.Add(this.lblOutputType);
            this.pnlInfo.Controls.Add(this.lblH_OutputType);
            this.pnlInfo.Location = new System.Drawing.Point(5, 2);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(518, 20);
            this.pnlInfo.TabIndex = 71;
            // 
            // lblH_Pid
            // 
            this.lblH_Pid.AutoSize = true;
            this.lblH_Pid.Location = new System.Drawing.Point(445, 4);
            this.lblH_Pid.Name = "lblH_Pid";
            this.lblH_Pid.Size = new System.Drawing.Size(29, 12);
            this.lblH_Pid.TabIndex = 61;
            this.lblH_Pid.Text = "PID: ";
            // 
            // lblPid
            // 
            this.lblPid.AutoSize = true;
            this.lblPid.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblPid.Location = new System.Drawing.Point(474, 4);
            this.lblPid.Name = "lblPid";
            this.lblPid.Size = new System.Drawing.Size(41, 12);
            this.lblPid.TabIndex = 60;
            this.lblPid.Text = "999999";
            // 
            // lblH_DrawCount
            // 
            this.lblH_DrawCount.AutoSize = true;
            this.lblH_DrawCount.Location = new System.Drawing.Point(199, 4);
            this.lblH_DrawCount.Name = "lblH_DrawCount";
            this.lblH_DrawCount.Size = new System.Drawing.Size(41, 12);
            this.lblH_DrawCount.TabIndex = 59;
            this.lblH_DrawCount.Text = "Count: ";
            // 
            // lblDrawCount
            // 
            this.lblDrawCount.AutoSize = true;
            this.lblDrawCount.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblDrawCount.Location = new System.Drawing.Point(240, 4);
            this.lblDrawCount.Name = "lblDrawCount";
            this.lblDrawCount.Size = new System.Drawing.Size(23, 12);
            this.lblDrawCount.TabIndex = 58;
            this.lblDrawCount.Text = "999";
            // 
            // lblH_ProcessUri
            // 
            this.lblH_ProcessUri.AutoSize = true;
            this.lblH_ProcessUri.Location = new System.Drawing.Point(274, 4);
            this.lblH_ProcessUri.Name = "lblH_ProcessUri";
            this.lblH_ProcessUri.Size = new System.Drawing.Size(30, 12);
            this.lblH_ProcessUri.TabIndex = 57;
            this.lblH_ProcessUri.Text = "URI: ";
            // 
            // lblProcessUri
            // 
            this.lblProcessUri.AutoSize = true;
            this.lblProcessUri.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblProcessUri.Location = new System.Drawing.Point(303, 4);
            this.lblProcessUri.Name = "lblProcessUri";
            this.lblProcessUri.Size = new System.Drawing.Size(125, 12);
            this.lblProcessUri.TabIndex = 56;
            this.lblProcessUri.Text = "12345678901234567890";
            // 
            // lblOutputType
            // 
            this.lblOutputType.AutoSize = true;
            this.lblOutputType.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblOutputType.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblOutputType.Location = new System.Drawing.Point(97, 4);
            this.lblOutputType.Name = "lblOutputType";
            this.lblOutputType.Size = new System.Drawing.Size(87, 13);
            this.lblOutputType.TabIndex = 55;
            this.lblOutputType.Text = "1234567890";
            // 
            // lblH_OutputType
            // 
            this.lblH_OutputType.AutoSize = true;
            this.lblH_OutputType.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblH_OutputType.Location = new System.Drawing.Point(5, 4);
            this.lblH_OutputType.Name = "lblH_OutputType";
            this.lblH_OutputType.Size = new System.Drawing.Size(89, 13);
            this.lblH_OutputType.TabIndex = 54;
            this.lblH_OutputType.Text = "Output type:";
            // 
            // lblFileNum
            // 
            this.lblFileNum.AutoSize = true;
            this.lblFileNum.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFileNum.Location = new System.Drawing.Point(577, 511);
            this.lblFileNum.Name = "lblFileNum";
            this.lblFileNum.Size = new System.Drawing.Size(35, 12);
            this.lblFileNum.TabIndex = 70;
            this.lblFileNum.Text = "label1";
            // 
            // btnLogClear
            // 
            this.btnLogClear.Location = new System.Drawing.Point(1178, 604);
            this.btnLogClear.Name = "btnLogClear";
            this.btnLogClear.Size = new System.Drawing.Size(50, 23);
            this.btnLogClear.TabIndex = 69;
            this.btnLogClear.Text = "Clear";
            this.btnLogClear.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(987, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 12);
            this.label1.TabIndex = 68;
            this.label1.Text = "Log: ";
            // 
            // txtLog
            // 
            this.txtLog.Location = new System.Drawing.Point(987, 21);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(240, 580);
            this.txtLog.TabIndex = 67;
            this.txtLog.TabStop = false;
            // 
            // grpDetail
            // 
            this.grpDetail.Controls.Add(this.lblH_Transmittance);
            this.grpDetail.Controls.Add(this.lblTransmittance);
            this.grpDetail.Controls.Add(this.lblFileId);
            this.grpDetail.Controls.Add(this.lblFile);
            this.grpDetail.Controls.Add(this.lblH_I);
            this.grpDetail.Controls.Add(this.lblI);
            this.grpDetail.Controls.Add(this.lblH_Q);
            this.grpDetail.Controls.Add(this.lblQ);
            this.grpDetail.Location = new System.Drawing.Point(655, 513);
            this.grpDetail.Name = "grpDetail";
            this.grpDetail.Size = new System.Drawing.Size(317, 119);
            this.grpDetail.TabIndex = 66;
            this.grpDetail.TabStop = false;
            this.grpDetail.Text = "Point details";
            // 
            // lblH_Transmittance
            // 
            this.lblH_Transmittance.AutoSize = true;
            this.lblH_Transmittance.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblH_Transmittance.Location = new System.Drawing.Point(5, 100);
            this.lblH_Transmittance.Name = "lblH_Transmittance";
            this.lblH_Transmittance.Size = new System.Drawing.Size(94, 12);
            this.lblH_Transmittance.TabIndex = 58;
            this.lblH_Transmittance.Text = "Transmittance:";
            // 
            // lblTransmittance
            // 
            this.lblTransmittance.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblTransmittance.Location = new System.Drawing.Point(104, 100);
            this.lblTransmittance.Name = "lblTransmittance";
            this.lblTransmittance.Size = new System.Drawing.Size(133, 16);
            this.lblTransmittance.TabIndex = 57;
            this.lblTransmittance.Text = "123456789012345678901234567890";
            // 
            // lblFileId
            // 
            this.lblFileId.AutoSize = true;
            this.lblFileId.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblFileId.Location = new System.Drawing.Point(5, 14);
            this.lblFileId.Name = "lblFileId";
            this.lblFileId.Size = new System.Drawing.Size(48, 12);
            this.lblFileId.TabIndex = 56;
            this.lblFileId.Text = "Count: ";
            // 
            // lblFile
            // 
            this.lblFile.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.lblFile.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblFile.Location = new System.Drawing.Point(5, 27);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(306, 36);
            this.lblFile.TabIndex = 55;
            this.lblFile.Text = "1234567890123456789012345678901234567890123456789012345678901234567890123456789012345678901234567890";
            // 
            // lblH_I
            // 
            this.lblH_I.AutoSize = true;
            this.lblH_I.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblH_I.Location = new System.Drawing.Point(5, 85);
            this.lblH_I.Name = "lblH_I";
            this.lblH_I.Size = new System.Drawing.Size(12, 12);
            this.lblH_I.TabIndex = 54;
            this.lblH_I.Text = "I:";
            // 
            // lblI
            // 
            this.lblI.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblI.Location = new System.Drawing.Point(70, 85);
            this.lblI.Name = "lblI";
            this.lblI.Size = new System.Drawing.Size(168, 16);
            this.lblI.TabIndex = 53;
            this.lblI.Text = "123456789012345678901234567890";
            // 
            // lblH_Q
            // 
            this.lblH_Q.AutoSize = true;
            this.lblH_Q.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblH_Q.Location = new System.Drawing.Point(5, 69);
            this.lblH_Q.Name = "lblH_Q";
            this.lblH_Q.Size = new System.Drawing.Size(48, 12);
            this.lblH_Q.TabIndex = 52;
            this.lblH_Q.Text = "Count: ";
            // 
            // lblQ
            // 
            this.lblQ.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblQ.Location = new System.Drawing.Point(70, 69);
            this.lblQ.Name = "lblQ";
            this.lblQ.Size = new System.Drawing.Size(148, 18);
            this.lblQ.TabIndex = 51;
            this.lblQ.Text = "12345678901234567890";
            // 
            // pnlAction
            // 
            this.pnlAction.BackColor = System.Drawing.SystemColors.Control;
            this.pnlAction.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlAction.Controls.Add(this.lblActionMessage);
            this.pnlAction.Location = new System.Drawing.Point(1236, 169);
            this.pnlAction.Name = "pnlAction";
            this.pnlAction.Size = new System.Drawing.Size(CHART_MAIN_DEPTH, 100);
            this.pnlAction.TabIndex = 65;
            // 
            // lblActionMessage
            // 
            this.lblActionMessage.AutoSize = true;
            this.lblActionMessage.Font = new System.Drawing.Font("MS UI Gothic", 30F, FontStyle.Bold, GraphicsUnit.Point, 128);
            this.lblActionMessage.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblActionMessage.Location = new System.Drawing.Point(71, 17);
            this.lblActionMessage.Name = "lblActionMessage";
            this.lblActionMessage.Size = new System.Drawing.Size(195, 40);
            this.lblActionMessage.TabIndex = 22;
            this.lblActionMessage.Text = "Drawing ...";
            // 
            // dgvFileList
            // 
            this.dgvFileList.AllowDrop = true;
            this.dgvFileList.AllowUserToAddRows = false;
            this.dgvFileList.AllowUserToDeleteRows = false;
            this.dgvFileList.AllowUserToResizeColumns = false;
            this.dgvFileList.AllowUserToResizeRows = false;
            this.dgvFileList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvFileList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvFileList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dgvFileList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvFileList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFileList.Columns.AddRange(new DataGridViewColumn[] { this.clNo, this.clFile });
            this.dgvFileList.GridColor = System.Drawing.SystemColors.Control;
            this.dgvFileList.Location = new System.Drawing.Point(5, 524);
            this.dgvFileList.MultiSelect = false;
            this.dgvFileList.Name = "dgvFileList";
            this.dgvFileList.ReadOnly = true;
            this.dgvFileList.RowHeadersVisible = false;
            this.dgvFileList.RowTemplate.Height = 21;
            this.dgvFileList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvFileList.Size = new System.Drawing.Size(600, 106);
            this.dgvFileList.TabIndex = 64;
            // 
            // clNo
            // 
            this.clNo.HeaderText = "No";
            this.clNo.Name = "clNo";
            this.clNo.ReadOnly = true;
            this.clNo.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.clNo.Width = 30;
            // 
            // clFile
            // 
            this.clFile.HeaderText = "File";
            this.clFile.Name = "clFile";
            this.clFile.ReadOnly = true;
            this.clFile.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.clFile.Width = 550;
            // 
            // fmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1238, 681);
            this.Controls.Add(this.pnlBack);
            this.Controls.Add(this.sttStatus);
            this.Controls.Add(this.menuSt);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.menuSt;
            this.MaximizeBox = false;
            this.Name = "fmMain";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Form1";
            this.sttStatus.ResumeLayout(false);
            this.sttStatus.PerformLayout();
            this.menuSt.ResumeLayout(false);
            this.menuSt.PerformLayout();
            this.pnlBack.ResumeLayout(false);
            this.pnlBack.PerformLayout();
            this.pnlAtention.ResumeLayout(false);
            this.pnlAtention.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvAtentionItem).EndInit();
            this.grpDebug.ResumeLayout(false);
            this.grpDebug.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvColorTable).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.ntbDebugPoint).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.dgvDebugSendData).EndInit();
            this.pnlChart.ResumeLayout(false);
            this.pnlPointPickSetting.ResumeLayout(false);
            this.pnlPointPickSetting.PerformLayout();
            this.grpPointPickSetting.ResumeLayout(false);
            this.grpPointPickSetting.PerformLayout();
            this.pnlDisplayRange.ResumeLayout(false);
            this.pnlDisplayRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudDisplayLast).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.nudDisplayStart).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.ntbPoint).EndInit();
            this.pnlGraphSwitch.ResumeLayout(false);
            this.pnlGraphSwitch.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.nudPlotMax).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.chtPointPick).EndInit();
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.grpDetail.ResumeLayout(false);
            this.grpDetail.PerformLayout();
            this.pnlAction.ResumeLayout(false);
            this.pnlAction.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.dgvFileList).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
