using System;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// None is what SelectMethod holds when the dialog closes by Cancel or without a valid Save.
    /// </summary>
    public enum emSelectMethod
    {
        None = 0,
        New,
        Overwrite
    }

    public partial class fmSelectMethod : Form
    {
        #region Properety
        public emSelectMethod SelectMethod { get; private set; }

        /// <summary>
        /// Empty after a New choice, even if the box held a path.
        /// </summary>
        public string SaveFile { get; private set; } = "";
        #endregion

        #region Constructor
        public fmSelectMethod(string sSaveFile)
        {
            InitializeComponent();
            this.Init(sSaveFile);
        }
        #endregion

        #region Init
        private void Init(string sSaveFile)
        {
            this.SelectMethod = emSelectMethod.None;

            this.SaveFile = "";

            // A null sSaveFile throws here; an empty one leaves SaveFile empty.
            if (sSaveFile.Length > 0)
            {
                this.SaveFile = sSaveFile;
            }

            // Handlers are attached only after the radio buttons are set, so
            // rdbSelect_CheckedChanged does not run for the defaults. The panel keeps its designer
            // state, enabled, which matches Overwrite.
            this.InitControl();

            this.InitEvent();

            this.SetTabIndex();
        }

        private void InitControl()
        {
            this.Text = "Select save method";

            this.txtSaveFile.Text = this.SaveFile;

            this.rdbNew.Checked = false;
            this.rdbOverwrite.Checked = true;
        }

        private void InitEvent()
        {
            this.btnSave.Click += new EventHandler(this.btnSave_Click);

            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.txtSaveFile.Enter += new EventHandler(clsGuiUtil.control_Enter);
            this.txtSaveFile.Leave += new EventHandler(clsGuiUtil.control_Leave);
            this.txtSaveFile.DragEnter += new DragEventHandler(clsGuiUtil.control_DragEnter);
            this.txtSaveFile.DragDrop += new DragEventHandler(this.txtFile_DragDrop);

            this.rdbOverwrite.CheckedChanged += new EventHandler(this.rdbSelect_CheckedChanged);
            this.rdbNew.CheckedChanged += new EventHandler(this.rdbSelect_CheckedChanged);
        }

        private void SetTabIndex()
        {
            int iTabIndex = 0;
            this.rdbNew.TabIndex = iTabIndex++;
            this.rdbOverwrite.TabIndex = iTabIndex++;

            // txtSaveFile sits inside pnlSaveFile, so this index orders it only among the panel's
            // children.
            this.txtSaveFile.TabIndex = iTabIndex++;

            this.btnSave.TabIndex = iTabIndex++;
            this.btnCancel.TabIndex = iTabIndex++;
        }
        #endregion

        #region OtherMethod
        private bool CheckEntry(ref string retErr)
        {
            bool bRet = true;
            retErr = "";

            // Only appending needs a file, and that file must already exist; New skips the check.
            if (this.rdbOverwrite.Checked)
            {
                string sFile = this.txtSaveFile.Text.Trim();

                if (sFile.Length == 0)
                {
                    bRet = false;
                    retErr += "- Please entry the save file.\r\n";
                }
                else
                {
                    if (!clsCommonUtil.chkFileExists(sFile))
                    {
                        bRet = false;
                        retErr += "- The entry file is invalid.\r\n";
                    }
                }
            }

            return bRet;
        }
        #endregion

        #region Event
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            string sErrMsg = "";
            if (this.CheckEntry(ref sErrMsg) == false)
            {
                clsCommonUtil.showMsg(sErrMsg, 0);
                return;
            }

            this.SaveFile = this.txtSaveFile.Text.Trim();

            this.SelectMethod = emSelectMethod.None;
            if (this.rdbNew.Checked)
            {
                this.SelectMethod = emSelectMethod.New;
                // The caller gets an empty path for New, whatever the box held.
                this.SaveFile = "";
            }
            else if (this.rdbOverwrite.Checked)
            {
                this.SelectMethod = emSelectMethod.Overwrite;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void txtFile_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            TextBox txtTarget = (TextBox)sender;
            var data = (string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop, false);
            string sDropKind = "";
            // Only a single file dropped onto txtSaveFile is passed on; a drop of several files is
            // ignored.
            if (data.Length == 1)
            {
                if (txtTarget.Name == this.txtSaveFile.Name)
                {
                    sDropKind = "mask";
                }
                
            }

            if (sDropKind.Length > 0)
            {
                clsGuiUtil.txtFile_DragDrop(txtTarget, data, sDropKind);
            }
        }

        private void rdbSelect_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons raise this on a switch. The result depends only on rdbOverwrite,
            // so the second call changes nothing.
            this.pnlSaveFile.Enabled = this.rdbOverwrite.Checked;
        }
        #endregion
    }
}
