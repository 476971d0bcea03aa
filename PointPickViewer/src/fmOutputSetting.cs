using System;
using System.Drawing;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace PointPickViewer
{
    public partial class fmOutputSetting : Form
    {
        /// <summary>. Data output mode </summary>
        public int OutputMode { get; set; }

        public fmOutputSetting()
        {
            // This must run before Init, which reads and changes the controls created here.
            InitializeComponent();

            this.Init();
        }

        private void Init()
        {
            this.SetControl();
            this.SetTabIndex();
            this.InitEvent();
        }

        private void SetControl()
        {
            // Both boxes start checked, so Output succeeds at once unless the user clears both.
            this.ckbImage.Checked = true;
            this.ckbData.Checked = true;
        }

        private void SetTabIndex()
        {
            int tabIndex = 0;

            // These override the designer values. The check boxes sit inside grpSetting, and tab
            // order is relative to the parent, so their numbering restarts at 0.
            this.grpSetting.TabIndex = tabIndex++;
            this.btnCancel.TabIndex = tabIndex++;
            this.btnOutput.TabIndex = tabIndex++;

            tabIndex = 0;
            this.ckbImage.TabIndex = tabIndex++;
            this.ckbData.TabIndex = tabIndex++;
        }

        private void InitEvent()
        {
            this.btnOutput.Click += this.btnOutput_Click;
            this.btnCancel.Click += this.btnCancel_Click;
        }

        /// <summary>
        /// Entry data check
        /// </summary>
        /// <param name="retErr">Return value</param>
        /// <returns>True:Check OK, False:Check NG</returns>
        private bool CheckEntry(ref string retErr)
        {
            bool bRet = true;
            retErr = "";

            // At least one format must be chosen before OutputMode is built.
            if (!this.ckbImage.Checked && !this.ckbData.Checked)
            {
                bRet = false;
                retErr = " - Please select the data format to output.(more than or equal to 1)";
            }

            return bRet;
        }

        /// <summary>
        /// Data confirmation event
        /// </summary>
        private void SetEntryData()
        {
            // Reset first so the result holds only the boxes checked now. For example, with both
            // checked it is None plus Image plus Data.
            this.OutputMode = (int)emOutputMode.None;

            if (this.ckbImage.Checked)
            {
                this.OutputMode += (int)emOutputMode.Image;
            }
            if (this.ckbData.Checked)
            {
                this.OutputMode += (int)emOutputMode.Data;
            }
        }

        /// <summary>
        /// 出力ボタン押下
        /// </summary>
        /// <param name="sender">オブジェクト参照</param>
        /// <param name="e">イベントデータ</param>
        private void btnOutput_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";

            // 入力エラーチェック
            if (!this.CheckEntry(ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, MessageBoxButtons.OK);
                // Returning here leaves the dialog open so the user can correct the choice.
                return;
            }

            // 入力データ確定
            this.SetEntryData();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// キャンセルボタン押下
        /// </summary>
        /// <param name="sender">オブジェクト参照</param>
        /// <param name="e">イベントデータ</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // OutputMode is not touched on Cancel, so it keeps whatever value it had before.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
