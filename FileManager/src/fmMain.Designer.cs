namespace FileManager
{
	partial class fmMain
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region コンポーネント デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mnsMain = new System.Windows.Forms.MenuStrip();
            this.folderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sttStatus = new System.Windows.Forms.StatusStrip();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgressCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tsMem = new System.Windows.Forms.ToolStripStatusLabel();
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.grpExtension = new System.Windows.Forms.GroupBox();
            this.chkAllExt = new System.Windows.Forms.CheckBox();
            this.pnlExtensionBack = new System.Windows.Forms.Panel();
            this.pnlExtension = new System.Windows.Forms.Panel();
            this.sclExtension = new System.Windows.Forms.VScrollBar();
            this.grpTarget = new System.Windows.Forms.GroupBox();
            this.dgvEntryFile = new System.Windows.Forms.DataGridView();
            this.clEntryFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clTargetFull = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.lblEntryFileNum = new System.Windows.Forms.Label();
            this.grpAll = new System.Windows.Forms.GroupBox();
            this.dgvAllFile = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clListFull = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFind = new System.Windows.Forms.TextBox();
            this.btnReload = new System.Windows.Forms.Button();
            this.btnExcludeFile = new System.Windows.Forms.Button();
            this.btnAddEntry = new System.Windows.Forms.Button();
            this.btnFolderLoad = new System.Windows.Forms.Button();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.btnInputPathBrowse = new System.Windows.Forms.Button();
            this.txtInputPath = new System.Windows.Forms.TextBox();
            this.label28 = new System.Windows.Forms.Label();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.rdbCopy = new System.Windows.Forms.RadioButton();
            this.rdbRename = new System.Windows.Forms.RadioButton();
            this.txtPrefix = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nudStartNo = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.nudDigit = new System.Windows.Forms.NumericUpDown();
            this.label30 = new System.Windows.Forms.Label();
            this.pnlOutput = new System.Windows.Forms.Panel();
            this.btnOutputPathBrowse = new System.Windows.Forms.Button();
            this.txtOutputPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.ttpBtn = new System.Windows.Forms.ToolTip(this.components);
            this.tmMemory = new System.Windows.Forms.Timer(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnsMain.SuspendLayout();
            this.sttStatus.SuspendLayout();
            this.grpMain.SuspendLayout();
            this.grpExtension.SuspendLayout();
            this.pnlExtensionBack.SuspendLayout();
            this.grpTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEntryFile)).BeginInit();
            this.grpAll.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAllFile)).BeginInit();
            this.pnlInput.SuspendLayout();
            this.grpOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDigit)).BeginInit();
            this.pnlOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnsMain
            // 
            this.mnsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.folderToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.mnsMain.Location = new System.Drawing.Point(0, 0);
            this.mnsMain.Name = "mnsMain";
            this.mnsMain.Size = new System.Drawing.Size(681, 24);
            this.mnsMain.TabIndex = 13;
            this.mnsMain.Text = "menuStrip1";
            // 
            // folderToolStripMenuItem
            // 
            this.folderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.folderToolStripMenuItem.Name = "folderToolStripMenuItem";
            this.folderToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.folderToolStripMenuItem.Text = "Folder";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.closeToolStripMenuItem.Text = "Close";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.aboutToolStripMenuItem.Text = "About";
            // 
            // sttStatus
            // 
            this.sttStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatus,
            this.tsProgressCount,
            this.tsProgress,
            this.tsMem});
            this.sttStatus.Location = new System.Drawing.Point(0, 658);
            this.sttStatus.Name = "sttStatus";
            this.sttStatus.Size = new System.Drawing.Size(681, 23);
            this.sttStatus.TabIndex = 33;
            this.sttStatus.Text = "statusStrip1";
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(39, 18);
            this.tsStatus.Text = "Status";
            // 
            // tsProgressCount
            // 
            this.tsProgressCount.Name = "tsProgressCount";
            this.tsProgressCount.Size = new System.Drawing.Size(48, 18);
            this.tsProgressCount.Text = "[nn/nn]";
            // 
            // tsProgress
            // 
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(200, 17);
            // 
            // tsMem
            // 
            this.tsMem.Name = "tsMem";
            this.tsMem.Size = new System.Drawing.Size(377, 18);
            this.tsMem.Spring = true;
            this.tsMem.Text = "Mem: ---";
            this.tsMem.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.grpExtension);
            this.grpMain.Controls.Add(this.grpTarget);
            this.grpMain.Controls.Add(this.grpAll);
            this.grpMain.Controls.Add(this.btnExcludeFile);
            this.grpMain.Controls.Add(this.btnAddEntry);
            this.grpMain.Controls.Add(this.btnFolderLoad);
            this.grpMain.Controls.Add(this.pnlInput);
            this.grpMain.Controls.Add(this.label28);
            this.grpMain.Location = new System.Drawing.Point(5, 23);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(662, 488);
            this.grpMain.TabIndex = 34;
            this.grpMain.TabStop = false;
            // 
            // grpExtension
            // 
            this.grpExtension.Controls.Add(this.chkAllExt);
            this.grpExtension.Controls.Add(this.pnlExtensionBack);
            this.grpExtension.Location = new System.Drawing.Point(4, 61);
            this.grpExtension.Name = "grpExtension";
            this.grpExtension.Size = new System.Drawing.Size(641, 72);
            this.grpExtension.TabIndex = 61;
            this.grpExtension.TabStop = false;
            this.grpExtension.Text = "Extension";
            // 
            // chkAllExt
            // 
            this.chkAllExt.AutoSize = true;
            this.chkAllExt.Location = new System.Drawing.Point(524, 52);
            this.chkAllExt.Name = "chkAllExt";
            this.chkAllExt.Size = new System.Drawing.Size(108, 16);
            this.chkAllExt.TabIndex = 60;
            this.chkAllExt.Text = "All check on/off";
            this.chkAllExt.UseVisualStyleBackColor = true;
            // 
            // pnlExtensionBack
            // 
            this.pnlExtensionBack.Controls.Add(this.pnlExtension);
            this.pnlExtensionBack.Controls.Add(this.sclExtension);
            this.pnlExtensionBack.Location = new System.Drawing.Point(4, 13);
            this.pnlExtensionBack.Name = "pnlExtensionBack";
            this.pnlExtensionBack.Size = new System.Drawing.Size(631, 34);
            this.pnlExtensionBack.TabIndex = 59;
            // 
            // pnlExtension
            // 
            this.pnlExtension.Location = new System.Drawing.Point(0, 3);
            this.pnlExtension.Name = "pnlExtension";
            this.pnlExtension.Size = new System.Drawing.Size(551, 33);
            this.pnlExtension.TabIndex = 57;
            // 
            // sclExtension
            // 
            this.sclExtension.Dock = System.Windows.Forms.DockStyle.Right;
            this.sclExtension.Location = new System.Drawing.Point(619, 0);
            this.sclExtension.Name = "sclExtension";
            this.sclExtension.Size = new System.Drawing.Size(12, 34);
            this.sclExtension.TabIndex = 58;
            // 
            // grpTarget
            // 
            this.grpTarget.Controls.Add(this.dgvEntryFile);
            this.grpTarget.Controls.Add(this.btnDown);
            this.grpTarget.Controls.Add(this.btnUp);
            this.grpTarget.Controls.Add(this.lblEntryFileNum);
            this.grpTarget.Location = new System.Drawing.Point(331, 139);
            this.grpTarget.Name = "grpTarget";
            this.grpTarget.Size = new System.Drawing.Size(314, 341);
            this.grpTarget.TabIndex = 60;
            this.grpTarget.TabStop = false;
            this.grpTarget.Text = "Target";
            // 
            // dgvEntryFile
            // 
            this.dgvEntryFile.AllowUserToAddRows = false;
            this.dgvEntryFile.AllowUserToDeleteRows = false;
            this.dgvEntryFile.AllowUserToResizeRows = false;
            this.dgvEntryFile.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvEntryFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvEntryFile.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgvEntryFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvEntryFile.ColumnHeadersVisible = false;
            this.dgvEntryFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clEntryFile,
            this.clTargetFull});
            this.dgvEntryFile.EnableHeadersVisualStyles = false;
            this.dgvEntryFile.Location = new System.Drawing.Point(7, 34);
            this.dgvEntryFile.Name = "dgvEntryFile";
            this.dgvEntryFile.ReadOnly = true;
            this.dgvEntryFile.RowHeadersVisible = false;
            this.dgvEntryFile.RowTemplate.Height = 21;
            this.dgvEntryFile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvEntryFile.Size = new System.Drawing.Size(250, 297);
            this.dgvEntryFile.TabIndex = 17;
            // 
            // clEntryFile
            // 
            this.clEntryFile.HeaderText = "File";
            this.clEntryFile.Name = "clEntryFile";
            this.clEntryFile.ReadOnly = true;
            this.clEntryFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.clEntryFile.Width = 230;
            // 
            // clTargetFull
            // 
            this.clTargetFull.HeaderText = "Full";
            this.clTargetFull.Name = "clTargetFull";
            this.clTargetFull.ReadOnly = true;
            this.clTargetFull.Visible = false;
            // 
            // btnDown
            // 
            this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
            this.btnDown.Location = new System.Drawing.Point(263, 84);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(33, 23);
            this.btnDown.TabIndex = 16;
            this.btnDown.UseVisualStyleBackColor = true;
            // 
            // btnUp
            // 
            this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
            this.btnUp.Location = new System.Drawing.Point(263, 55);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(33, 23);
            this.btnUp.TabIndex = 15;
            this.btnUp.UseVisualStyleBackColor = true;
            // 
            // lblEntryFileNum
            // 
            this.lblEntryFileNum.AutoSize = true;
            this.lblEntryFileNum.Location = new System.Drawing.Point(205, 18);
            this.lblEntryFileNum.Name = "lblEntryFileNum";
            this.lblEntryFileNum.Size = new System.Drawing.Size(53, 12);
            this.lblEntryFileNum.TabIndex = 13;
            this.lblEntryFileNum.Text = "NN items";
            // 
            // grpAll
            // 
            this.grpAll.Controls.Add(this.dgvAllFile);
            this.grpAll.Controls.Add(this.label1);
            this.grpAll.Controls.Add(this.txtFind);
            this.grpAll.Controls.Add(this.btnReload);
            this.grpAll.Location = new System.Drawing.Point(4, 139);
            this.grpAll.Name = "grpAll";
            this.grpAll.Size = new System.Drawing.Size(265, 341);
            this.grpAll.TabIndex = 59;
            this.grpAll.TabStop = false;
            this.grpAll.Text = "File list";
            // 
            // dgvAllFile
            // 
            this.dgvAllFile.AllowUserToAddRows = false;
            this.dgvAllFile.AllowUserToDeleteRows = false;
            this.dgvAllFile.AllowUserToResizeRows = false;
            this.dgvAllFile.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dgvAllFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvAllFile.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.dgvAllFile.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAllFile.ColumnHeadersVisible = false;
            this.dgvAllFile.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.clListFull});
            this.dgvAllFile.EnableHeadersVisualStyles = false;
            this.dgvAllFile.Location = new System.Drawing.Point(7, 55);
            this.dgvAllFile.Name = "dgvAllFile";
            this.dgvAllFile.ReadOnly = true;
            this.dgvAllFile.RowHeadersVisible = false;
            this.dgvAllFile.RowTemplate.Height = 21;
            this.dgvAllFile.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAllFile.Size = new System.Drawing.Size(250, 276);
            this.dgvAllFile.TabIndex = 21;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "File";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 230;
            // 
            // clListFull
            // 
            this.clListFull.HeaderText = "Full";
            this.clListFull.Name = "clListFull";
            this.clListFull.ReadOnly = true;
            this.clListFull.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 12);
            this.label1.TabIndex = 16;
            this.label1.Text = "Starts with:";
            // 
            // txtFind
            // 
            this.txtFind.Location = new System.Drawing.Point(70, 34);
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(187, 19);
            this.txtFind.TabIndex = 15;
            // 
            // btnReload
            // 
            this.btnReload.Location = new System.Drawing.Point(208, 11);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(50, 23);
            this.btnReload.TabIndex = 14;
            this.btnReload.Text = "Reload";
            this.btnReload.UseVisualStyleBackColor = true;
            // 
            // btnExcludeFile
            // 
            this.btnExcludeFile.Location = new System.Drawing.Point(281, 322);
            this.btnExcludeFile.Name = "btnExcludeFile";
            this.btnExcludeFile.Size = new System.Drawing.Size(40, 23);
            this.btnExcludeFile.TabIndex = 58;
            this.btnExcludeFile.Text = "<<";
            this.btnExcludeFile.UseVisualStyleBackColor = true;
            // 
            // btnAddEntry
            // 
            this.btnAddEntry.Location = new System.Drawing.Point(281, 290);
            this.btnAddEntry.Name = "btnAddEntry";
            this.btnAddEntry.Size = new System.Drawing.Size(40, 23);
            this.btnAddEntry.TabIndex = 57;
            this.btnAddEntry.Text = ">>";
            this.btnAddEntry.UseVisualStyleBackColor = true;
            // 
            // btnFolderLoad
            // 
            this.btnFolderLoad.Location = new System.Drawing.Point(570, 31);
            this.btnFolderLoad.Name = "btnFolderLoad";
            this.btnFolderLoad.Size = new System.Drawing.Size(75, 23);
            this.btnFolderLoad.TabIndex = 55;
            this.btnFolderLoad.Text = "Load";
            this.btnFolderLoad.UseVisualStyleBackColor = true;
            // 
            // pnlInput
            // 
            this.pnlInput.Controls.Add(this.btnInputPathBrowse);
            this.pnlInput.Controls.Add(this.txtInputPath);
            this.pnlInput.Location = new System.Drawing.Point(4, 30);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(555, 25);
            this.pnlInput.TabIndex = 53;
            // 
            // btnInputPathBrowse
            // 
            this.btnInputPathBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnInputPathBrowse.Image")));
            this.btnInputPathBrowse.Location = new System.Drawing.Point(514, 1);
            this.btnInputPathBrowse.Name = "btnInputPathBrowse";
            this.btnInputPathBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnInputPathBrowse.TabIndex = 2;
            this.btnInputPathBrowse.UseVisualStyleBackColor = true;
            // 
            // txtInputPath
            // 
            this.txtInputPath.AllowDrop = true;
            this.txtInputPath.BackColor = System.Drawing.SystemColors.Window;
            this.txtInputPath.Location = new System.Drawing.Point(3, 3);
            this.txtInputPath.Name = "txtInputPath";
            this.txtInputPath.Size = new System.Drawing.Size(505, 19);
            this.txtInputPath.TabIndex = 1;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(8, 15);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(58, 12);
            this.label28.TabIndex = 54;
            this.label28.Text = "Input path:";
            // 
            // grpOutput
            // 
            this.grpOutput.Controls.Add(this.rdbCopy);
            this.grpOutput.Controls.Add(this.rdbRename);
            this.grpOutput.Controls.Add(this.txtPrefix);
            this.grpOutput.Controls.Add(this.label4);
            this.grpOutput.Controls.Add(this.nudStartNo);
            this.grpOutput.Controls.Add(this.label3);
            this.grpOutput.Controls.Add(this.nudDigit);
            this.grpOutput.Controls.Add(this.label30);
            this.grpOutput.Controls.Add(this.pnlOutput);
            this.grpOutput.Controls.Add(this.label2);
            this.grpOutput.Location = new System.Drawing.Point(5, 517);
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.Size = new System.Drawing.Size(662, 108);
            this.grpOutput.TabIndex = 35;
            this.grpOutput.TabStop = false;
            this.grpOutput.Text = "Output";
            // 
            // rdbCopy
            // 
            this.rdbCopy.AutoSize = true;
            this.rdbCopy.Location = new System.Drawing.Point(157, 63);
            this.rdbCopy.Name = "rdbCopy";
            this.rdbCopy.Size = new System.Drawing.Size(49, 16);
            this.rdbCopy.TabIndex = 95;
            this.rdbCopy.TabStop = true;
            this.rdbCopy.Text = "Copy";
            this.rdbCopy.UseVisualStyleBackColor = true;
            // 
            // rdbRename
            // 
            this.rdbRename.AutoSize = true;
            this.rdbRename.Location = new System.Drawing.Point(20, 63);
            this.rdbRename.Name = "rdbRename";
            this.rdbRename.Size = new System.Drawing.Size(64, 16);
            this.rdbRename.TabIndex = 94;
            this.rdbRename.TabStop = true;
            this.rdbRename.Text = "Rename";
            this.rdbRename.UseVisualStyleBackColor = true;
            // 
            // txtPrefix
            // 
            this.txtPrefix.Location = new System.Drawing.Point(56, 83);
            this.txtPrefix.Name = "txtPrefix";
            this.txtPrefix.Size = new System.Drawing.Size(211, 19);
            this.txtPrefix.TabIndex = 93;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(387, 87);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 12);
            this.label4.TabIndex = 92;
            this.label4.Text = "StartNo.:";
            // 
            // nudStartNo
            // 
            this.nudStartNo.Location = new System.Drawing.Point(437, 83);
            this.nudStartNo.Name = "nudStartNo";
            this.nudStartNo.Size = new System.Drawing.Size(80, 19);
            this.nudStartNo.TabIndex = 91;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(289, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 12);
            this.label3.TabIndex = 90;
            this.label3.Text = "Digit:";
            // 
            // nudDigit
            // 
            this.nudDigit.Location = new System.Drawing.Point(322, 83);
            this.nudDigit.Name = "nudDigit";
            this.nudDigit.Size = new System.Drawing.Size(47, 19);
            this.nudDigit.TabIndex = 89;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(15, 87);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(37, 12);
            this.label30.TabIndex = 88;
            this.label30.Text = "Prefix:";
            // 
            // pnlOutput
            // 
            this.pnlOutput.Controls.Add(this.btnOutputPathBrowse);
            this.pnlOutput.Controls.Add(this.txtOutputPath);
            this.pnlOutput.Location = new System.Drawing.Point(10, 34);
            this.pnlOutput.Name = "pnlOutput";
            this.pnlOutput.Size = new System.Drawing.Size(583, 25);
            this.pnlOutput.TabIndex = 55;
            // 
            // btnOutputPathBrowse
            // 
            this.btnOutputPathBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnOutputPathBrowse.Image")));
            this.btnOutputPathBrowse.Location = new System.Drawing.Point(537, 2);
            this.btnOutputPathBrowse.Name = "btnOutputPathBrowse";
            this.btnOutputPathBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnOutputPathBrowse.TabIndex = 2;
            this.btnOutputPathBrowse.UseVisualStyleBackColor = true;
            // 
            // txtOutputPath
            // 
            this.txtOutputPath.AllowDrop = true;
            this.txtOutputPath.BackColor = System.Drawing.SystemColors.Window;
            this.txtOutputPath.Location = new System.Drawing.Point(3, 3);
            this.txtOutputPath.Name = "txtOutputPath";
            this.txtOutputPath.Size = new System.Drawing.Size(528, 19);
            this.txtOutputPath.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 12);
            this.label2.TabIndex = 56;
            this.label2.Text = "Output path:";
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(592, 631);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 56;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(471, 631);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 57;
            this.btnStart.Text = "Start";
            this.btnStart.UseVisualStyleBackColor = true;
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.openToolStripMenuItem.Text = "Open";
            // 
            // fmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(681, 681);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.grpOutput);
            this.Controls.Add(this.grpMain);
            this.Controls.Add(this.sttStatus);
            this.Controls.Add(this.mnsMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "fmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.mnsMain.ResumeLayout(false);
            this.mnsMain.PerformLayout();
            this.sttStatus.ResumeLayout(false);
            this.sttStatus.PerformLayout();
            this.grpMain.ResumeLayout(false);
            this.grpMain.PerformLayout();
            this.grpExtension.ResumeLayout(false);
            this.grpExtension.PerformLayout();
            this.pnlExtensionBack.ResumeLayout(false);
            this.grpTarget.ResumeLayout(false);
            this.grpTarget.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvEntryFile)).EndInit();
            this.grpAll.ResumeLayout(false);
            this.grpAll.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAllFile)).EndInit();
            this.pnlInput.ResumeLayout(false);
            this.pnlInput.PerformLayout();
            this.grpOutput.ResumeLayout(false);
            this.grpOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudDigit)).EndInit();
            this.pnlOutput.ResumeLayout(false);
            this.pnlOutput.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.MenuStrip mnsMain;
		private System.Windows.Forms.ToolStripMenuItem folderToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.StatusStrip sttStatus;
		private System.Windows.Forms.ToolStripStatusLabel tsStatus;
		private System.Windows.Forms.ToolStripStatusLabel tsProgressCount;
		private System.Windows.Forms.ToolStripProgressBar tsProgress;
		private System.Windows.Forms.ToolStripStatusLabel tsMem;
		private System.Windows.Forms.GroupBox grpMain;
		private System.Windows.Forms.Button btnFolderLoad;
        private System.Windows.Forms.Panel pnlInput;
        private System.Windows.Forms.Button btnInputPathBrowse;
        private System.Windows.Forms.TextBox txtInputPath;
		private System.Windows.Forms.Label label28;
		private System.Windows.Forms.GroupBox grpOutput;
		private System.Windows.Forms.GroupBox grpTarget;
		private System.Windows.Forms.Button btnDown;
		private System.Windows.Forms.Button btnUp;
		private System.Windows.Forms.Label lblEntryFileNum;
		private System.Windows.Forms.GroupBox grpAll;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFind;
		private System.Windows.Forms.Button btnReload;
		private System.Windows.Forms.Button btnExcludeFile;
		private System.Windows.Forms.Button btnAddEntry;
        private System.Windows.Forms.Panel pnlOutput;
        private System.Windows.Forms.Button btnOutputPathBrowse;
        private System.Windows.Forms.TextBox txtOutputPath;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown nudStartNo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudDigit;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.GroupBox grpExtension;
        private System.Windows.Forms.ToolTip ttpBtn;
        private System.Windows.Forms.Timer tmMemory;
        private System.Windows.Forms.DataGridView dgvEntryFile;
        private System.Windows.Forms.DataGridView dgvAllFile;
        private System.Windows.Forms.RadioButton rdbCopy;
        private System.Windows.Forms.RadioButton rdbRename;
        private System.Windows.Forms.Panel pnlExtension;
        private System.Windows.Forms.VScrollBar sclExtension;
        private System.Windows.Forms.Panel pnlExtensionBack;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.CheckBox chkAllExt;
        private System.Windows.Forms.DataGridViewTextBoxColumn clListFull;
        private System.Windows.Forms.DataGridViewTextBoxColumn clEntryFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn clTargetFull;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
    }
}
