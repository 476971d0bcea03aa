namespace AzimuthalIntensityHistogram
{
    partial class fmSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmSetting));
            this.grpBack = new System.Windows.Forms.GroupBox();
            this.nudSignificant = new System.Windows.Forms.NumericUpDown();
            this.lblHeaderSignificant = new System.Windows.Forms.Label();
            this.nudThreshold = new System.Windows.Forms.NumericUpDown();
            this.lblHeaderThreshold = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.grpBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSignificant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBack
            // 
            this.grpBack.Controls.Add(this.nudSignificant);
            this.grpBack.Controls.Add(this.lblHeaderSignificant);
            this.grpBack.Controls.Add(this.nudThreshold);
            this.grpBack.Controls.Add(this.lblHeaderThreshold);
            this.grpBack.Location = new System.Drawing.Point(5, -2);
            this.grpBack.Name = "grpBack";
            this.grpBack.Size = new System.Drawing.Size(680, 408);
            this.grpBack.TabIndex = 0;
            this.grpBack.TabStop = false;
            // 
            // nudSignificant
            // 
            this.nudSignificant.Location = new System.Drawing.Point(142, 12);
            this.nudSignificant.Name = "nudSignificant";
            this.nudSignificant.Size = new System.Drawing.Size(75, 19);
            this.nudSignificant.TabIndex = 3;
            this.nudSignificant.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblHeaderSignificant
            // 
            this.lblHeaderSignificant.AutoSize = true;
            this.lblHeaderSignificant.Location = new System.Drawing.Point(7, 15);
            this.lblHeaderSignificant.Name = "lblHeaderSignificant";
            this.lblHeaderSignificant.Size = new System.Drawing.Size(120, 12);
            this.lblHeaderSignificant.TabIndex = 2;
            this.lblHeaderSignificant.Text = "Threshold initial value:";
            // 
            // nudThreshold
            // 
            this.nudThreshold.Location = new System.Drawing.Point(143, 93);
            this.nudThreshold.Name = "nudThreshold";
            this.nudThreshold.Size = new System.Drawing.Size(75, 19);
            this.nudThreshold.TabIndex = 1;
            this.nudThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblHeaderThreshold
            // 
            this.lblHeaderThreshold.AutoSize = true;
            this.lblHeaderThreshold.Location = new System.Drawing.Point(7, 97);
            this.lblHeaderThreshold.Name = "lblHeaderThreshold";
            this.lblHeaderThreshold.Size = new System.Drawing.Size(120, 12);
            this.lblHeaderThreshold.TabIndex = 0;
            this.lblHeaderThreshold.Text = "Threshold initial value:";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(603, 415);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(469, 415);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // fmSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(690, 450);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "fmSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "fmSetting";
            this.grpBack.ResumeLayout(false);
            this.grpBack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSignificant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudThreshold)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpBack;
        private System.Windows.Forms.NumericUpDown nudThreshold;
        private System.Windows.Forms.Label lblHeaderThreshold;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.NumericUpDown nudSignificant;
        private System.Windows.Forms.Label lblHeaderSignificant;
    }
}
