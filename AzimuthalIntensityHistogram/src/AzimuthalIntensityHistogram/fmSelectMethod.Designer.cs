namespace AzimuthalIntensityHistogram
{
    partial class fmSelectMethod
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmSelectMethod));
            this.label13 = new System.Windows.Forms.Label();
            this.pnlSaveFile = new System.Windows.Forms.Panel();
            this.btnSaveFileBrowse = new System.Windows.Forms.Button();
            this.txtSaveFile = new System.Windows.Forms.TextBox();
            this.rdbNew = new System.Windows.Forms.RadioButton();
            this.rdbOverwrite = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.pnlSaveFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(40, 65);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(52, 12);
            this.label13.TabIndex = 67;
            this.label13.Text = "Save file:";
            // 
            // pnlSaveFile
            // 
            this.pnlSaveFile.Controls.Add(this.btnSaveFileBrowse);
            this.pnlSaveFile.Controls.Add(this.txtSaveFile);
            this.pnlSaveFile.Location = new System.Drawing.Point(42, 80);
            this.pnlSaveFile.Name = "pnlSaveFile";
            this.pnlSaveFile.Size = new System.Drawing.Size(520, 25);
            this.pnlSaveFile.TabIndex = 66;
            // 
            // btnSaveFileBrowse
            // 
            this.btnSaveFileBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveFileBrowse.Image")));
            this.btnSaveFileBrowse.Location = new System.Drawing.Point(483, 1);
            this.btnSaveFileBrowse.Name = "btnSaveFileBrowse";
            this.btnSaveFileBrowse.Size = new System.Drawing.Size(35, 23);
            this.btnSaveFileBrowse.TabIndex = 2;
            this.btnSaveFileBrowse.UseVisualStyleBackColor = true;
            // 
            // txtSaveFile
            // 
            this.txtSaveFile.AllowDrop = true;
            this.txtSaveFile.BackColor = System.Drawing.SystemColors.Window;
            this.txtSaveFile.Location = new System.Drawing.Point(3, 3);
            this.txtSaveFile.Name = "txtSaveFile";
            this.txtSaveFile.Size = new System.Drawing.Size(479, 19);
            this.txtSaveFile.TabIndex = 1;
            // 
            // rdbNew
            // 
            this.rdbNew.AutoSize = true;
            this.rdbNew.Location = new System.Drawing.Point(23, 24);
            this.rdbNew.Name = "rdbNew";
            this.rdbNew.Size = new System.Drawing.Size(103, 16);
            this.rdbNew.TabIndex = 68;
            this.rdbNew.TabStop = true;
            this.rdbNew.Text = "Create new file.";
            this.rdbNew.UseVisualStyleBackColor = true;
            // 
            // rdbOverwrite
            // 
            this.rdbOverwrite.AutoSize = true;
            this.rdbOverwrite.Location = new System.Drawing.Point(23, 46);
            this.rdbOverwrite.Name = "rdbOverwrite";
            this.rdbOverwrite.Size = new System.Drawing.Size(141, 16);
            this.rdbOverwrite.TabIndex = 69;
            this.rdbOverwrite.TabStop = true;
            this.rdbOverwrite.Text = "Append to existing file.";
            this.rdbOverwrite.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 12);
            this.label1.TabIndex = 70;
            this.label1.Text = "Select method:";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(487, 185);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 71;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(342, 185);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 72;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // fmSelectMethod
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 219);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rdbOverwrite);
            this.Controls.Add(this.rdbNew);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.pnlSaveFile);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "fmSelectMethod";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "fmSelectMethod";
            this.pnlSaveFile.ResumeLayout(false);
            this.pnlSaveFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel pnlSaveFile;
        private System.Windows.Forms.Button btnSaveFileBrowse;
        private System.Windows.Forms.TextBox txtSaveFile;
        private System.Windows.Forms.RadioButton rdbNew;
        private System.Windows.Forms.RadioButton rdbOverwrite;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
    }
}
