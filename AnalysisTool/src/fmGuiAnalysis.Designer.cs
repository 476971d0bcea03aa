using System.Windows.Forms.DataVisualization.Charting;

namespace NorleTor
{
    partial class fmGuiAnalysis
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
            this.chtGui = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.lblFile = new System.Windows.Forms.Label();
            this.lblHStart = new System.Windows.Forms.Label();
            this.nudStart = new System.Windows.Forms.NumericUpDown();
            this.lblHLast = new System.Windows.Forms.Label();
            this.nudLast = new System.Windows.Forms.NumericUpDown();
            this.lblHRangeQ2 = new System.Windows.Forms.Label();
            this.lblRangeQ2 = new System.Windows.Forms.Label();
            this.lblHRangeQ = new System.Windows.Forms.Label();
            this.lblRangeQ = new System.Windows.Forms.Label();
            this.lblHLimit = new System.Windows.Forms.Label();
            this.lblLimit = new System.Windows.Forms.Label();
            this.lblHRg = new System.Windows.Forms.Label();
            this.lblRg = new System.Windows.Forms.Label();
            this.lblHI0 = new System.Windows.Forms.Label();
            this.lblI0 = new System.Windows.Forms.Label();
            this.lblHI0PerC = new System.Windows.Forms.Label();
            this.lblI0PerC = new System.Windows.Forms.Label();
            this.lblAutorg = new System.Windows.Forms.Label();
            this.lblMsg = new System.Windows.Forms.Label();
            this.btnResidual = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.chtGui)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLast)).BeginInit();
            this.pnlInfo.SuspendLayout();
            this.SuspendLayout();
            //
            // chtGui
            //
            this.chtGui.ChartAreas.Add(new ChartArea("ChartArea1"));
            this.chtGui.Location = new System.Drawing.Point(0, 0);
            this.chtGui.Name = "chtGui";
            this.chtGui.Size = new System.Drawing.Size(640, 400);
            this.chtGui.TabIndex = 0;
            //
            // pnlInfo
            //
            this.pnlInfo.Controls.Add(this.lblFile);
            this.pnlInfo.Controls.Add(this.lblHStart);
            this.pnlInfo.Controls.Add(this.nudStart);
            this.pnlInfo.Controls.Add(this.lblHLast);
            this.pnlInfo.Controls.Add(this.nudLast);
            this.pnlInfo.Controls.Add(this.lblHRangeQ2);
            this.pnlInfo.Controls.Add(this.lblRangeQ2);
            this.pnlInfo.Controls.Add(this.lblHRangeQ);
            this.pnlInfo.Controls.Add(this.lblRangeQ);
            this.pnlInfo.Controls.Add(this.lblHLimit);
            this.pnlInfo.Controls.Add(this.lblLimit);
            this.pnlInfo.Controls.Add(this.lblHRg);
            this.pnlInfo.Controls.Add(this.lblRg);
            this.pnlInfo.Controls.Add(this.lblHI0);
            this.pnlInfo.Controls.Add(this.lblI0);
            this.pnlInfo.Controls.Add(this.lblHI0PerC);
            this.pnlInfo.Controls.Add(this.lblI0PerC);
            this.pnlInfo.Controls.Add(this.lblAutorg);
            this.pnlInfo.Controls.Add(this.lblMsg);
            this.pnlInfo.Controls.Add(this.btnResidual);
            this.pnlInfo.Controls.Add(this.btnOK);
            this.pnlInfo.Controls.Add(this.btnCancel);
            this.pnlInfo.Location = new System.Drawing.Point(0, 400);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(640, 150);
            this.pnlInfo.TabIndex = 1;
            //
            // lblFile
            //
            this.lblFile.AutoEllipsis = true;
            this.lblFile.Location = new System.Drawing.Point(8, 6);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new System.Drawing.Size(624, 16);
            this.lblFile.TabIndex = 0;
            //
            // lblHStart
            //
            this.lblHStart.Location = new System.Drawing.Point(8, 30);
            this.lblHStart.Name = "lblHStart";
            this.lblHStart.Size = new System.Drawing.Size(80, 16);
            this.lblHStart.Text = "Start point:";
            //
            // nudStart
            //
            this.nudStart.Location = new System.Drawing.Point(90, 28);
            this.nudStart.Name = "nudStart";
            this.nudStart.Size = new System.Drawing.Size(70, 20);
            this.nudStart.TabIndex = 1;
            this.nudStart.ValueChanged += new System.EventHandler(this.nudRange_ValueChanged);
            //
            // lblHLast
            //
            this.lblHLast.Location = new System.Drawing.Point(170, 30);
            this.lblHLast.Name = "lblHLast";
            this.lblHLast.Size = new System.Drawing.Size(70, 16);
            this.lblHLast.Text = "Last point:";
            //
            // nudLast
            //
            this.nudLast.Location = new System.Drawing.Point(242, 28);
            this.nudLast.Name = "nudLast";
            this.nudLast.Size = new System.Drawing.Size(70, 20);
            this.nudLast.TabIndex = 2;
            this.nudLast.ValueChanged += new System.EventHandler(this.nudRange_ValueChanged);
            //
            // lblHRangeQ2
            //
            this.lblHRangeQ2.Location = new System.Drawing.Point(8, 56);
            this.lblHRangeQ2.Name = "lblHRangeQ2";
            this.lblHRangeQ2.Size = new System.Drawing.Size(80, 16);
            this.lblHRangeQ2.Text = "Q^2 Range:";
            //
            // lblRangeQ2
            //
            this.lblRangeQ2.Location = new System.Drawing.Point(90, 56);
            this.lblRangeQ2.Name = "lblRangeQ2";
            this.lblRangeQ2.Size = new System.Drawing.Size(230, 16);
            //
            // lblHRangeQ
            //
            this.lblHRangeQ.Location = new System.Drawing.Point(8, 76);
            this.lblHRangeQ.Name = "lblHRangeQ";
            this.lblHRangeQ.Size = new System.Drawing.Size(80, 16);
            this.lblHRangeQ.Text = "Q Range:";
            //
            // lblRangeQ
            //
            this.lblRangeQ.Location = new System.Drawing.Point(90, 76);
            this.lblRangeQ.Name = "lblRangeQ";
            this.lblRangeQ.Size = new System.Drawing.Size(230, 16);
            //
            // lblHLimit
            //
            this.lblHLimit.Location = new System.Drawing.Point(8, 96);
            this.lblHLimit.Name = "lblHLimit";
            this.lblHLimit.Size = new System.Drawing.Size(80, 16);
            this.lblHLimit.Text = "QRg Limit:";
            //
            // lblLimit
            //
            this.lblLimit.Location = new System.Drawing.Point(90, 96);
            this.lblLimit.Name = "lblLimit";
            this.lblLimit.Size = new System.Drawing.Size(230, 16);
            //
            // lblHRg
            //
            this.lblHRg.Location = new System.Drawing.Point(330, 30);
            this.lblHRg.Name = "lblHRg";
            this.lblHRg.Size = new System.Drawing.Size(60, 16);
            this.lblHRg.Text = "Rg:";
            //
            // lblRg
            //
            this.lblRg.Location = new System.Drawing.Point(392, 30);
            this.lblRg.Name = "lblRg";
            this.lblRg.Size = new System.Drawing.Size(240, 16);
            //
            // lblHI0
            //
            this.lblHI0.Location = new System.Drawing.Point(330, 56);
            this.lblHI0.Name = "lblHI0";
            this.lblHI0.Size = new System.Drawing.Size(60, 16);
            this.lblHI0.Text = "I0:";
            //
            // lblI0
            //
            this.lblI0.Location = new System.Drawing.Point(392, 56);
            this.lblI0.Name = "lblI0";
            this.lblI0.Size = new System.Drawing.Size(240, 16);
            //
            // lblHI0PerC
            //
            this.lblHI0PerC.Location = new System.Drawing.Point(330, 76);
            this.lblHI0PerC.Name = "lblHI0PerC";
            this.lblHI0PerC.Size = new System.Drawing.Size(60, 16);
            this.lblHI0PerC.Text = "I0/C:";
            //
            // lblI0PerC
            //
            this.lblI0PerC.Location = new System.Drawing.Point(392, 76);
            this.lblI0PerC.Name = "lblI0PerC";
            this.lblI0PerC.Size = new System.Drawing.Size(240, 16);
            //
            // lblAutorg
            //
            this.lblAutorg.Location = new System.Drawing.Point(330, 96);
            this.lblAutorg.Name = "lblAutorg";
            this.lblAutorg.Size = new System.Drawing.Size(302, 16);
            //
            // lblMsg
            //
            this.lblMsg.ForeColor = System.Drawing.Color.Firebrick;
            this.lblMsg.Location = new System.Drawing.Point(8, 120);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(330, 26);
            //
            // btnResidual
            //
            this.btnResidual.Location = new System.Drawing.Point(344, 118);
            this.btnResidual.Name = "btnResidual";
            this.btnResidual.Size = new System.Drawing.Size(120, 26);
            this.btnResidual.TabIndex = 3;
            this.btnResidual.Text = "Output residual...";
            this.btnResidual.Click += new System.EventHandler(this.btnResidual_Click);
            //
            // btnOK
            //
            this.btnOK.Location = new System.Drawing.Point(472, 118);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(76, 26);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(556, 118);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            //
            // fmGuiAnalysis
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(640, 550);
            this.Controls.Add(this.chtGui);
            this.Controls.Add(this.pnlInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmGuiAnalysis";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Guinier analysis";
            ((System.ComponentModel.ISupportInitialize)(this.chtGui)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLast)).EndInit();
            this.pnlInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.DataVisualization.Charting.Chart chtGui;
        private System.Windows.Forms.Panel pnlInfo;
        private System.Windows.Forms.Label lblFile;
        private System.Windows.Forms.Label lblHStart;
        private System.Windows.Forms.NumericUpDown nudStart;
        private System.Windows.Forms.Label lblHLast;
        private System.Windows.Forms.NumericUpDown nudLast;
        private System.Windows.Forms.Label lblHRangeQ2;
        private System.Windows.Forms.Label lblRangeQ2;
        private System.Windows.Forms.Label lblHRangeQ;
        private System.Windows.Forms.Label lblRangeQ;
        private System.Windows.Forms.Label lblHLimit;
        private System.Windows.Forms.Label lblLimit;
        private System.Windows.Forms.Label lblHRg;
        private System.Windows.Forms.Label lblRg;
        private System.Windows.Forms.Label lblHI0;
        private System.Windows.Forms.Label lblI0;
        private System.Windows.Forms.Label lblHI0PerC;
        private System.Windows.Forms.Label lblI0PerC;
        private System.Windows.Forms.Label lblAutorg;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Button btnResidual;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
