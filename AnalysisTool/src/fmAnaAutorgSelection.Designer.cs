namespace NorleTor
{
    partial class fmAnaAutorgSelection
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.rdoNone = new System.Windows.Forms.RadioButton();
            this.rdoAutorg = new System.Windows.Forms.RadioButton();
            this.rdoAutorgKek = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lblTitle
            //
            this.lblTitle.Location = new System.Drawing.Point(12, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(290, 18);
            this.lblTitle.Text = "Guinier analysis of all files (needs Rg and I0):";
            //
            // rdoNone
            //
            this.rdoNone.Checked = true;
            this.rdoNone.Location = new System.Drawing.Point(24, 34);
            this.rdoNone.Name = "rdoNone";
            this.rdoNone.Size = new System.Drawing.Size(200, 22);
            this.rdoNone.TabIndex = 0;
            this.rdoNone.Text = "None";
            //
            // rdoAutorg
            //
            this.rdoAutorg.Location = new System.Drawing.Point(24, 58);
            this.rdoAutorg.Name = "rdoAutorg";
            this.rdoAutorg.Size = new System.Drawing.Size(200, 22);
            this.rdoAutorg.TabIndex = 1;
            this.rdoAutorg.Text = "autorg";
            //
            // rdoAutorgKek
            //
            this.rdoAutorgKek.Location = new System.Drawing.Point(24, 82);
            this.rdoAutorgKek.Name = "rdoAutorgKek";
            this.rdoAutorgKek.Size = new System.Drawing.Size(200, 22);
            this.rdoAutorgKek.TabIndex = 2;
            this.rdoAutorgKek.Text = "autorg_kek";
            //
            // btnOK
            //
            this.btnOK.Location = new System.Drawing.Point(140, 114);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(76, 26);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(224, 114);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 26);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            //
            // fmAnaAutorgSelection
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(314, 152);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.rdoNone);
            this.Controls.Add(this.rdoAutorg);
            this.Controls.Add(this.rdoAutorgKek);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmAnaAutorgSelection";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "N_Kratky: autorg selection";
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.RadioButton rdoNone;
        private System.Windows.Forms.RadioButton rdoAutorg;
        private System.Windows.Forms.RadioButton rdoAutorgKek;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
