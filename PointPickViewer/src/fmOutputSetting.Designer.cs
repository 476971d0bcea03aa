using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using clsImgAggrPrj;

namespace PointPickViewer
{
    partial class fmOutputSetting
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は <see langword="true"/>、破棄しない場合は <see langword="false"/>。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmOutputSetting));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOutput = new System.Windows.Forms.Button();
            this.grpSetting = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ckbData = new System.Windows.Forms.CheckBox();
            this.ckbImage = new System.Windows.Forms.CheckBox();
            this.grpSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(221, 94);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOutput
            // 
            this.btnOutput.Location = new System.Drawing.Point(101, 94);
            this.btnOutput.Name = "btnOutput";
            this.btnOutput.Size = new System.Drawing.Size(75, 23);
            this.btnOutput.TabIndex = 1;
            this.btnOutput.Text = "Output";
            this.btnOutput.UseVisualStyleBackColor = true;
            // 
            // grpSetting
            // 
            this.grpSetting.Controls.Add(this.label1);
            this.grpSetting.Controls.Add(this.ckbData);
            this.grpSetting.Controls.Add(this.ckbImage);
            this.grpSetting.Location = new System.Drawing.Point(4, -2);
            this.grpSetting.Name = "grpSetting";
            this.grpSetting.Size = new System.Drawing.Size(292, 90);
            this.grpSetting.TabIndex = 2;
            this.grpSetting.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(209, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "Please select the data format to output.";
            // 
            // ckbData
            // 
            this.ckbData.AutoSize = true;
            this.ckbData.Location = new System.Drawing.Point(162, 39);
            this.ckbData.Name = "ckbData";
            this.ckbData.Size = new System.Drawing.Size(73, 16);
            this.ckbData.TabIndex = 4;
            this.ckbData.Text = "Text data";
            this.ckbData.UseVisualStyleBackColor = true;
            // 
            // ckbImage
            // 
            this.ckbImage.AutoSize = true;
            this.ckbImage.Location = new System.Drawing.Point(17, 39);
            this.ckbImage.Name = "ckbImage";
            this.ckbImage.Size = new System.Drawing.Size(78, 16);
            this.ckbImage.TabIndex = 3;
            this.ckbImage.Text = "Plot image";
            this.ckbImage.UseVisualStyleBackColor = true;
            // 
            // fmOutputSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(301, 123);
            this.Controls.Add(this.grpSetting);
            this.Controls.Add(this.btnOutput);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "fmOutputSetting";
            this.Text = "fmOutput";
            this.grpSetting.ResumeLayout(false);
            this.grpSetting.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Button btnCancel;
        private Button btnOutput;
        private GroupBox grpSetting;
        private Label label1;
        private CheckBox ckbData;
        private CheckBox ckbImage;
    }
}
