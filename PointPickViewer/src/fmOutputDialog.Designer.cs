using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using clsImgAggrPrj;

namespace PointPickViewer
{
    partial class fmOutputDialog
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button btnOutput;
        private Button btnCancel;
        private GroupBox grpOutput;
        private Label label3;
        private CheckBox chkPointPickImage;
        private CheckBox chkPointPickText;
        private CheckBox chkAllText;
        private Label label6;
        private Panel pnlPointPickData;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmOutputDialog));
            this.btnOutput = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpOutput = new System.Windows.Forms.GroupBox();
            this.pnlPointPickData = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.chkPointPickText = new System.Windows.Forms.CheckBox();
            this.chkPointPickImage = new System.Windows.Forms.CheckBox();
            this.chkAllText = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.grpOutput.SuspendLayout();
            this.pnlPointPickData.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(234, 138);
            this.btnOutput.Margin = new System.Windows.Forms.Padding(2);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(50, 20);
            this.btnOutput.TabIndex = 5;
            this.btnOutput.Text = "Output";
            this.btnOutput.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(301, 138);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(50, 20);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpOutput
            // 
            this.grpOutput.Controls.Add(this.pnlPointPickData);
            this.grpOutput.Controls.Add(this.chkAllText);
            this.grpOutput.Controls.Add(this.label6);
            this.grpOutput.Location = new System.Drawing.Point(7, 4);
            this.grpOutput.Margin = new System.Windows.Forms.Padding(2);
            this.grpOutput.Name = "grpOutput";
            this.grpOutput.Padding = new System.Windows.Forms.Padding(2);
            this.grpOutput.Size = new System.Drawing.Size(344, 100);
            this.grpOutput.TabIndex = 3;
            this.grpOutput.TabStop = false;
            // 
            // pnlPointPickData
            // 
            this.pnlPointPickData.Controls.Add(this.label3);
            this.pnlPointPickData.Controls.Add(this.chkPointPickText);
            this.pnlPointPickData.Controls.Add(this.chkPointPickImage);
            this.pnlPointPickData.Location = new System.Drawing.Point(7, 46);
            this.pnlPointPickData.Name = "pnlPointPickData";
            this.pnlPointPickData.Size = new System.Drawing.Size(277, 27);
            this.pnlPointPickData.TabIndex = 30;
            this.pnlPointPickData.TabStop = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 5);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 12);
            this.label3.TabIndex = 29;
            this.label3.Text = "Point pick data:";
            // 
            // chkPointPickText
            // 
            this.chkPointPickText.AutoSize = true;
            this.chkPointPickText.Location = new System.Drawing.Point(106, 4);
            this.chkPointPickText.Margin = new System.Windows.Forms.Padding(2);
            this.chkPointPickText.Name = "chkPointPickText";
            this.chkPointPickText.Size = new System.Drawing.Size(47, 16);
            this.chkPointPickText.TabIndex = 27;
            this.chkPointPickText.Text = "Text";
            this.chkPointPickText.UseVisualStyleBackColor = true;
            // 
            // chkPointPickImage
            // 
            this.chkPointPickImage.AutoSize = true;
            this.chkPointPickImage.Location = new System.Drawing.Point(185, 4);
            this.chkPointPickImage.Margin = new System.Windows.Forms.Padding(2);
            this.chkPointPickImage.Name = "chkPointPickImage";
            this.chkPointPickImage.Size = new System.Drawing.Size(54, 16);
            this.chkPointPickImage.TabIndex = 28;
            this.chkPointPickImage.Text = "Image";
            this.chkPointPickImage.UseVisualStyleBackColor = true;
            // 
            // chkAllText
            // 
            this.chkAllText.AutoSize = true;
            this.chkAllText.Location = new System.Drawing.Point(113, 18);
            this.chkAllText.Margin = new System.Windows.Forms.Padding(2);
            this.chkAllText.Name = "chkAllText";
            this.chkAllText.Size = new System.Drawing.Size(47, 16);
            this.chkAllText.TabIndex = 16;
            this.chkAllText.Text = "Text";
            this.chkAllText.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 18);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 12);
            this.label6.TabIndex = 7;
            this.label6.Text = "All data:";
            // 
            // fmOutputDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 163);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpOutput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "fmOutputDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Output";
            this.grpOutput.ResumeLayout(false);
            this.grpOutput.PerformLayout();
            this.pnlPointPickData.ResumeLayout(false);
            this.pnlPointPickData.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
