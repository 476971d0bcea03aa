namespace NorleTor
{
    partial class fmConf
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

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmConf));
            this.grpMain = new System.Windows.Forms.GroupBox();
            this.label15 = new System.Windows.Forms.Label();
            this.ntbAnaMaxPlot = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.ntbGuiAnaViewMax = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.ntbGuiAnaViewMin = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ttpBtn = new System.Windows.Forms.ToolTip(this.components);
            this.pnlGuinier = new System.Windows.Forms.Panel();
            this.pnlLinkageAtsas = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.btnAutorgPathBrowse = new System.Windows.Forms.Button();
            this.txtAutorgPath = new System.Windows.Forms.TextBox();
            this.lblLinkageAtsas = new System.Windows.Forms.Label();
            this.ckbLinkageAtsas = new System.Windows.Forms.CheckBox();
            this.grpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ntbAnaMaxPlot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbGuiAnaViewMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbGuiAnaViewMin)).BeginInit();
            this.pnlGuinier.SuspendLayout();
            this.pnlLinkageAtsas.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.label15);
            this.grpMain.Controls.Add(this.ntbAnaMaxPlot);
            this.grpMain.Controls.Add(this.label17);
            this.grpMain.Location = new System.Drawing.Point(6, 2);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(527, 297);
            this.grpMain.TabIndex = 1;
            this.grpMain.TabStop = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(385, 15);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(30, 12);
            this.label15.TabIndex = 22;
            this.label15.Text = "plots";
            // 
            // ntbAnaMaxPlot
            // 
            this.ntbAnaMaxPlot.Location = new System.Drawing.Point(331, 12);
            this.ntbAnaMaxPlot.Name = "ntbAnaMaxPlot";
            this.ntbAnaMaxPlot.Size = new System.Drawing.Size(50, 19);
            this.ntbAnaMaxPlot.TabIndex = 21;
            this.ntbAnaMaxPlot.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(6, 15);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(305, 12);
            this.label17.TabIndex = 20;
            this.label17.Text = "- The maximum number that can be displayed at one time.";
            // 
            // ntbGuiAnaViewMax
            // 
            this.ntbGuiAnaViewMax.Location = new System.Drawing.Point(397, 8);
            this.ntbGuiAnaViewMax.Name = "ntbGuiAnaViewMax";
            this.ntbGuiAnaViewMax.Size = new System.Drawing.Size(85, 19);
            this.ntbGuiAnaViewMax.TabIndex = 27;
            this.ntbGuiAnaViewMax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(379, 11);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(11, 12);
            this.label22.TabIndex = 26;
            this.label22.Text = "-";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(248, 11);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(34, 12);
            this.label21.TabIndex = 25;
            this.label21.Text = "Q^2 =";
            // 
            // ntbGuiAnaViewMin
            // 
            this.ntbGuiAnaViewMin.Location = new System.Drawing.Point(287, 8);
            this.ntbGuiAnaViewMin.Name = "ntbGuiAnaViewMin";
            this.ntbGuiAnaViewMin.Size = new System.Drawing.Size(85, 19);
            this.ntbGuiAnaViewMin.TabIndex = 24;
            this.ntbGuiAnaViewMin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(1, 11);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(211, 12);
            this.label20.TabIndex = 23;
            this.label20.Text = "- The default range of the guinier graph.";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(378, 305);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(459, 305);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // pnlGuinier
            // 
            this.pnlGuinier.Controls.Add(this.pnlLinkageAtsas);
            this.pnlGuinier.Controls.Add(this.lblLinkageAtsas);
            this.pnlGuinier.Controls.Add(this.ckbLinkageAtsas);
            this.pnlGuinier.Controls.Add(this.ntbGuiAnaViewMin);
            this.pnlGuinier.Controls.Add(this.ntbGuiAnaViewMax);
            this.pnlGuinier.Controls.Add(this.label22);
            this.pnlGuinier.Controls.Add(this.label21);
            this.pnlGuinier.Controls.Add(this.label20);
            this.pnlGuinier.Location = new System.Drawing.Point(11, 39);
            this.pnlGuinier.Name = "pnlGuinier";
            this.pnlGuinier.Size = new System.Drawing.Size(515, 144);
            this.pnlGuinier.TabIndex = 28;
            // 
            // pnlLinkageAtsas
            // 
            this.pnlLinkageAtsas.Controls.Add(this.label16);
            this.pnlLinkageAtsas.Controls.Add(this.btnAutorgPathBrowse);
            this.pnlLinkageAtsas.Controls.Add(this.txtAutorgPath);
            this.pnlLinkageAtsas.Location = new System.Drawing.Point(3, 56);
            this.pnlLinkageAtsas.Name = "pnlLinkageAtsas";
            this.pnlLinkageAtsas.Size = new System.Drawing.Size(496, 45);
            this.pnlLinkageAtsas.TabIndex = 64;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 4);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(248, 12);
            this.label16.TabIndex = 10;
            this.label16.Text = "Please specify the location of the \"autorg.exe\".";
            // 
            // btnAutorgPathBrowse
            // 
            this.btnAutorgPathBrowse.Image = global::NorleTor.Properties.Resources.ico_folder01;
            this.btnAutorgPathBrowse.Location = new System.Drawing.Point(458, 15);
            this.btnAutorgPathBrowse.Name = "btnAutorgPathBrowse";
            this.btnAutorgPathBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnAutorgPathBrowse.TabIndex = 9;
            this.btnAutorgPathBrowse.UseVisualStyleBackColor = true;
            // 
            // txtAutorgPath
            // 
            this.txtAutorgPath.AllowDrop = true;
            this.txtAutorgPath.BackColor = System.Drawing.SystemColors.Window;
            this.txtAutorgPath.Location = new System.Drawing.Point(12, 17);
            this.txtAutorgPath.Name = "txtAutorgPath";
            this.txtAutorgPath.Size = new System.Drawing.Size(444, 19);
            this.txtAutorgPath.TabIndex = 8;
            // 
            // lblLinkageAtsas
            // 
            this.lblLinkageAtsas.AutoSize = true;
            this.lblLinkageAtsas.Location = new System.Drawing.Point(1, 42);
            this.lblLinkageAtsas.Name = "lblLinkageAtsas";
            this.lblLinkageAtsas.Size = new System.Drawing.Size(11, 12);
            this.lblLinkageAtsas.TabIndex = 63;
            this.lblLinkageAtsas.Text = "-";
            // 
            // ckbLinkageAtsas
            // 
            this.ckbLinkageAtsas.AutoSize = true;
            this.ckbLinkageAtsas.Location = new System.Drawing.Point(14, 41);
            this.ckbLinkageAtsas.Name = "ckbLinkageAtsas";
            this.ckbLinkageAtsas.Size = new System.Drawing.Size(172, 16);
            this.ckbLinkageAtsas.TabIndex = 62;
            this.ckbLinkageAtsas.Text = "Linked \"ATSAS\" to analysis.";
            this.ckbLinkageAtsas.UseVisualStyleBackColor = true;
            // 
            // fmConf
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(538, 332);
            this.Controls.Add(this.pnlGuinier);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "fmConf";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Config setting";
            this.grpMain.ResumeLayout(false);
            this.grpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ntbAnaMaxPlot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbGuiAnaViewMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ntbGuiAnaViewMin)).EndInit();
            this.pnlGuinier.ResumeLayout(false);
            this.pnlGuinier.PerformLayout();
            this.pnlLinkageAtsas.ResumeLayout(false);
            this.pnlLinkageAtsas.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpMain;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ToolTip ttpBtn;
        private System.Windows.Forms.NumericUpDown ntbGuiAnaViewMax;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.NumericUpDown ntbGuiAnaViewMin;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown ntbAnaMaxPlot;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Panel pnlGuinier;
        private System.Windows.Forms.Panel pnlLinkageAtsas;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btnAutorgPathBrowse;
        private System.Windows.Forms.TextBox txtAutorgPath;
        private System.Windows.Forms.Label lblLinkageAtsas;
        private System.Windows.Forms.CheckBox ckbLinkageAtsas;
    }
}
