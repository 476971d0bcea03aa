/*
 * Lets the user choose which program computes Rg and I0 for all files, offering autorg only when
 * its configured executable exists, and exposes the choice through AutorgExe once OK closes the
 * dialog.
 */
using System;
using System.Windows.Forms;

using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// N_Kratky 画面を開く前に、全ファイルの Rg, I0 を求めるプログラム (None / autorg / autorg_kek) を選ぶ画面。
    /// autorg は ana_system.xml の autorg_exe があるときだけ選べる
    /// </summary>
    public partial class fmAnaAutorgSelection : Form
    {
        /// <summary>
        /// 選ばれたプログラム (OK 以外では None)
        /// </summary>
        public emAutorgAppIndex AutorgExe { get; private set; } = emAutorgAppIndex.None;

        public fmAnaAutorgSelection(clsConfigProcess cConf, clsAnalysisToolConfigProcess cAnaConf)
        {
            InitializeComponent();

            string sExe = cAnaConf.ANA_SYSTEM_INFO.AutorgExe;
            // The autorg option is enabled only when the configured path is non-empty and the file
            // exists; the length check runs first, so an empty path never reaches the existence
            // check.
            rdoAutorg.Enabled = sExe.Length > 0 && clsCommonUtil.chkFileExists(sExe);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (rdoAutorg.Checked)
            {
                AutorgExe = emAutorgAppIndex.Autorg;
            }
            else if (rdoAutorgKek.Checked)
            {
                AutorgExe = emAutorgAppIndex.Autorg_kek;
            }
            else
            {
                AutorgExe = emAutorgAppIndex.None;
            }
            // DialogResult is set before Close so the caller can tell OK from other closes;
            // AutorgExe stays at its initial None unless this handler runs.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
