using System;
using System.IO.Compression;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace PointPickViewer
{
    /// <summary>
    /// Output setting dialog
    /// </summary>
    public partial class fmOutputDialog : Form
    {
        /// <summary>
        /// Output item (flag)
        /// </summary>
        public int OutputItem { get; private set; }

        #region Public method
        /// <param name="bPointPick">Output possible(true)/impossible(false) to PointPick</param>
        public fmOutputDialog(bool bPointPick)
        {
            InitializeComponent();

            // This must follow InitializeComponent, since Init works on the controls it creates.
            Init(bPointPick);
        }
        #endregion

        #region Private method (UI event)
        /// <summary>
        /// Initialise
        /// </summary>
        private void Init(bool bPointPick)
        {
            InitControl(bPointPick);

            SetTabIndex();

            SetEvent();
        }

        private void InitControl(bool bPointPick)
        {
            // Every box starts cleared, so the user must tick at least one item before Output
            // passes the check.
            this.chkAllText.Checked = false;

            this.chkPointPickText.Checked = false;
            this.chkPointPickImage.Checked = false;
            // With bPointPick false, the point-pick boxes stay cleared and cannot be changed. Only
            // the All data text box can then satisfy CheckEntry.
            this.pnlPointPickData.Enabled = bPointPick;
        }

        /// <summary>
        /// Set event handler
        /// </summary>
        private void SetEvent()
        {
            this.btnCancel.Click += this.btnCancel_Click;
            this.btnOutput.Click += this.btnOutput_Click;

        }

        /// <summary>
        /// Set TabIndex
        /// </summary>
        private void SetTabIndex()
        {
            // One counter runs across all levels: grpOutput 0, Output 1, Cancel 2, All text 3,
            // panel 4, point-pick Text 5, Image 6. Tab order is compared only among siblings, so
            // the child numbers still keep their order within their container.
            int iNo = 0;

            this.grpOutput.TabIndex = iNo++;
            this.btnOutput.TabIndex = iNo++;
            this.btnCancel.TabIndex = iNo++;

            this.chkAllText.TabIndex = iNo++;
            this.pnlPointPickData.TabIndex = iNo++;
            this.chkPointPickText.TabIndex = iNo++;
            this.chkPointPickImage.TabIndex = iNo++;
        }

        /// <summary>
        /// Get output item
        /// </summary>
        /// <returns>Output item</returns>
        private int GetOutputItem()
        {
            // Each checked box adds its own emOutputItem value to the total once.
            int iRet = 0;

            if (this.chkAllText.Checked)
            {
                // すべて出力
                iRet += (int)emOutputItem.AllInfoText;
            }

            if (this.chkPointPickText.Checked)
            {
                // PointPick情報(テキスト)
                iRet += (int)emOutputItem.PointPickText;
            }
            if (this.chkPointPickImage.Checked)
            {
                // PointPick情報(画像)
                iRet += (int)emOutputItem.PointPickImage;
            }

            return iRet;
        }
        #endregion

        /// <summary>
        /// Entry data check
        /// </summary>
        /// <param name="retErr">Return value</param>
        /// <returns>True:Check OK, False:Check NG</returns>
        private bool CheckEntry(ref string retErr)
        {
            bool bRet = true;
            retErr = "";

            if (!this.chkAllText.Checked &&
                !this.chkPointPickText.Checked && !this.chkPointPickImage.Checked)
            {
                // いずれも未入力
                bRet = false;
                // Each message ends with a line break so further checks can append their own
                // lines.
                retErr += "- Please select the output item.\r\n";
            }


            return bRet;
        }

        /// <summary>
        /// Executed when canceling data
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">specified event</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Executed when outputing data
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">specified event</param>
        private void btnOutput_Click(object sender, EventArgs e)
        {
            string sErrMsg = "";

            // 入力エラーチェック
            if (!this.CheckEntry(ref sErrMsg))
            {
                clsCommonUtil.showMsg(sErrMsg, MessageBoxButtons.OK);
                return;
            }

            // This is set only after the check passes, so after Cancel OutputItem keeps its
            // initial value of 0.
            this.OutputItem = this.GetOutputItem();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
