namespace PointPickViewer
{
    partial class fmPlotSetting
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmPlotSetting));
            this.grpPlotSetting = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.lblLogY = new System.Windows.Forms.Label();
            this.lblLogX = new System.Windows.Forms.Label();
            this.chkColormapReverse = new System.Windows.Forms.CheckBox();
            this.cmbColormap = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.nudYRangeLast = new System.Windows.Forms.NumericUpDown();
            this.nudYRangeStart = new System.Windows.Forms.NumericUpDown();
            this.btnResetY = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.chkWire = new System.Windows.Forms.CheckBox();
            this.chkSurface = new System.Windows.Forms.CheckBox();
            this.nudXRangeLast = new System.Windows.Forms.NumericUpDown();
            this.nudXRangeStart = new System.Windows.Forms.NumericUpDown();
            this.btnResetX = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chkY = new System.Windows.Forms.CheckBox();
            this.chkX = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPlot = new System.Windows.Forms.Button();
            this.grpPlotSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYRangeLast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudYRangeStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXRangeLast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXRangeStart)).BeginInit();
            this.SuspendLayout();
            // 
            // grpPlotSetting
            // 
            this.grpPlotSetting.Controls.Add(this.label9);
            this.grpPlotSetting.Controls.Add(this.lblLogY);
            this.grpPlotSetting.Controls.Add(this.lblLogX);
            this.grpPlotSetting.Controls.Add(this.chkColormapReverse);
            this.grpPlotSetting.Controls.Add(this.cmbColormap);
            this.grpPlotSetting.Controls.Add(this.label8);
            this.grpPlotSetting.Controls.Add(this.label7);
            this.grpPlotSetting.Controls.Add(this.nudYRangeLast);
            this.grpPlotSetting.Controls.Add(this.nudYRangeStart);
            this.grpPlotSetting.Controls.Add(this.btnResetY);
            this.grpPlotSetting.Controls.Add(this.label4);
            this.grpPlotSetting.Controls.Add(this.label5);
            this.grpPlotSetting.Controls.Add(this.label3);
            this.grpPlotSetting.Controls.Add(this.chkWire);
            this.grpPlotSetting.Controls.Add(this.chkSurface);
            this.grpPlotSetting.Controls.Add(this.nudXRangeLast);
            this.grpPlotSetting.Controls.Add(this.nudXRangeStart);
            this.grpPlotSetting.Controls.Add(this.btnResetX);
            this.grpPlotSetting.Controls.Add(this.label2);
            this.grpPlotSetting.Controls.Add(this.label1);
            this.grpPlotSetting.Controls.Add(this.chkY);
            this.grpPlotSetting.Controls.Add(this.chkX);
            this.grpPlotSetting.Location = new System.Drawing.Point(5, -1);
            this.grpPlotSetting.Margin = new System.Windows.Forms.Padding(2);
            this.grpPlotSetting.Name = "grpPlotSetting";
            this.grpPlotSetting.Padding = new System.Windows.Forms.Padding(2);
            this.grpPlotSetting.Size = new System.Drawing.Size(344, 161);
            this.grpPlotSetting.TabIndex = 0;
            this.grpPlotSetting.TabStop = false;
            this.grpPlotSetting.Text = "Plot setting";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(47, 69);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(39, 12);
            this.label9.TabIndex = 41;
            this.label9.Text = "Range:";
            // 
            // lblLogY
            // 
            this.lblLogY.AutoSize = true;
            this.lblLogY.Location = new System.Drawing.Point(105, 91);
            this.lblLogY.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLogY.Name = "lblLogY";
            this.lblLogY.Size = new System.Drawing.Size(40, 12);
            this.lblLogY.TabIndex = 40;
            this.lblLogY.Text = "Log(Y):";
            // 
            // lblLogX
            // 
            this.lblLogX.AutoSize = true;
            this.lblLogX.Location = new System.Drawing.Point(105, 44);
            this.lblLogX.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLogX.Name = "lblLogX";
            this.lblLogX.Size = new System.Drawing.Size(40, 12);
            this.lblLogX.TabIndex = 39;
            this.lblLogX.Text = "Log(X):";
            // 
            // chkColormapReverse
            // 
            this.chkColormapReverse.AutoSize = true;
            this.chkColormapReverse.Location = new System.Drawing.Point(219, 136);
            this.chkColormapReverse.Name = "chkColormapReverse";
            this.chkColormapReverse.Size = new System.Drawing.Size(118, 16);
            this.chkColormapReverse.TabIndex = 38;
            this.chkColormapReverse.Text = "Color map reverse";
            this.chkColormapReverse.UseVisualStyleBackColor = true;
            // 
            // cmbColormap
            // 
            this.cmbColormap.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColormap.FormattingEnabled = true;
            this.cmbColormap.Location = new System.Drawing.Point(83, 134);
            this.cmbColormap.Name = "cmbColormap";
            this.cmbColormap.Size = new System.Drawing.Size(131, 20);
            this.cmbColormap.TabIndex = 37;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 137);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(59, 12);
            this.label8.TabIndex = 36;
            this.label8.Text = "Color map:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 23);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(12, 12);
            this.label7.TabIndex = 35;
            this.label7.Text = "X";
            // 
            // nudYRangeLast
            // 
            this.nudYRangeLast.Location = new System.Drawing.Point(191, 66);
            this.nudYRangeLast.Name = "nudYRangeLast";
            this.nudYRangeLast.Size = new System.Drawing.Size(80, 19);
            this.nudYRangeLast.TabIndex = 34;
            this.nudYRangeLast.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudYRangeStart
            // 
            this.nudYRangeStart.Location = new System.Drawing.Point(90, 66);
            this.nudYRangeStart.Name = "nudYRangeStart";
            this.nudYRangeStart.Size = new System.Drawing.Size(80, 19);
            this.nudYRangeStart.TabIndex = 33;
            this.nudYRangeStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnResetY
            // 
            this.btnResetY.Location = new System.Drawing.Point(282, 66);
            this.btnResetY.Margin = new System.Windows.Forms.Padding(2);
            this.btnResetY.Name = "btnResetY";
            this.btnResetY.Size = new System.Drawing.Size(50, 20);
            this.btnResetY.TabIndex = 32;
            this.btnResetY.Text = "Reset";
            this.btnResetY.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(175, 69);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(11, 12);
            this.label4.TabIndex = 31;
            this.label4.Text = "-";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 69);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(12, 12);
            this.label5.TabIndex = 30;
            this.label5.Text = "Y";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 115);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 12);
            this.label3.TabIndex = 29;
            this.label3.Text = "Plot mode:";
            // 
            // chkWire
            // 
            this.chkWire.AutoSize = true;
            this.chkWire.Location = new System.Drawing.Point(179, 114);
            this.chkWire.Margin = new System.Windows.Forms.Padding(2);
            this.chkWire.Name = "chkWire";
            this.chkWire.Size = new System.Drawing.Size(66, 16);
            this.chkWire.TabIndex = 28;
            this.chkWire.Text = "WirePlot";
            this.chkWire.UseVisualStyleBackColor = true;
            // 
            // chkSurface
            // 
            this.chkSurface.AutoSize = true;
            this.chkSurface.Location = new System.Drawing.Point(85, 114);
            this.chkSurface.Margin = new System.Windows.Forms.Padding(2);
            this.chkSurface.Name = "chkSurface";
            this.chkSurface.Size = new System.Drawing.Size(83, 16);
            this.chkSurface.TabIndex = 27;
            this.chkSurface.Text = "SurfacePlot";
            this.chkSurface.UseVisualStyleBackColor = true;
            // 
            // nudXRangeLast
            // 
            this.nudXRangeLast.Location = new System.Drawing.Point(191, 20);
            this.nudXRangeLast.Name = "nudXRangeLast";
            this.nudXRangeLast.Size = new System.Drawing.Size(80, 19);
            this.nudXRangeLast.TabIndex = 26;
            this.nudXRangeLast.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nudXRangeStart
            // 
            this.nudXRangeStart.Location = new System.Drawing.Point(90, 20);
            this.nudXRangeStart.Name = "nudXRangeStart";
            this.nudXRangeStart.Size = new System.Drawing.Size(80, 19);
            this.nudXRangeStart.TabIndex = 25;
            this.nudXRangeStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnResetX
            // 
            this.btnResetX.Location = new System.Drawing.Point(282, 20);
            this.btnResetX.Margin = new System.Windows.Forms.Padding(2);
            this.btnResetX.Name = "btnResetX";
            this.btnResetX.Size = new System.Drawing.Size(50, 20);
            this.btnResetX.TabIndex = 24;
            this.btnResetX.Text = "Reset";
            this.btnResetX.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(175, 23);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(11, 12);
            this.label2.TabIndex = 23;
            this.label2.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(47, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "Range:";
            // 
            // chkY
            // 
            this.chkY.AutoSize = true;
            this.chkY.Location = new System.Drawing.Point(50, 89);
            this.chkY.Margin = new System.Windows.Forms.Padding(2);
            this.chkY.Name = "chkY";
            this.chkY.Size = new System.Drawing.Size(42, 16);
            this.chkY.TabIndex = 17;
            this.chkY.Text = "Log";
            this.chkY.UseVisualStyleBackColor = true;
            // 
            // chkX
            // 
            this.chkX.AutoSize = true;
            this.chkX.Location = new System.Drawing.Point(50, 42);
            this.chkX.Margin = new System.Windows.Forms.Padding(2);
            this.chkX.Name = "chkX";
            this.chkX.Size = new System.Drawing.Size(42, 16);
            this.chkX.TabIndex = 16;
            this.chkX.Text = "Log";
            this.chkX.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(299, 164);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(50, 20);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnPlot
            // 
            this.btnPlot.Location = new System.Drawing.Point(232, 164);
            this.btnPlot.Margin = new System.Windows.Forms.Padding(2);
            this.btnPlot.Name = "btnPlot";
            this.btnPlot.Size = new System.Drawing.Size(50, 20);
            this.btnPlot.TabIndex = 2;
            this.btnPlot.Text = "Plot";
            this.btnPlot.UseVisualStyleBackColor = true;
            // 
            // fmPlotSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 189);
            this.Controls.Add(this.btnPlot);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpPlotSetting);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.Name = "fmPlotSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Plot setting";
            this.grpPlotSetting.ResumeLayout(false);
            this.grpPlotSetting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudYRangeLast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudYRangeStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXRangeLast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXRangeStart)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox grpPlotSetting;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPlot;
        private System.Windows.Forms.CheckBox chkY;
        private System.Windows.Forms.CheckBox chkX;
        private System.Windows.Forms.NumericUpDown nudXRangeLast;
        private System.Windows.Forms.NumericUpDown nudXRangeStart;
        private System.Windows.Forms.Button btnResetX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkWire;
        private System.Windows.Forms.CheckBox chkSurface;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown nudYRangeLast;
        private System.Windows.Forms.NumericUpDown nudYRangeStart;
        private System.Windows.Forms.Button btnResetY;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbColormap;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox chkColormapReverse;
        private System.Windows.Forms.Label lblLogY;
        private System.Windows.Forms.Label lblLogX;
        private System.Windows.Forms.Label label9;
    }
}
