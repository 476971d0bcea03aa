using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorleTor
{
    /// <summary>
    /// 開いているグラフフォームの一覧 (名前、プロット種類、標準化、ファイル数)。
    /// 行のダブルクリックでそのグラフフォームを前面に出す。
    /// </summary>
    public class uclAnaLst : UserControl
    {
        private clsAnalysisPlot _cAnaPlt;
        private Form _frmParent;
        private bool _bFlounder = false;
        private bool _bDebug = false;

        private GroupBox grpAnaPlt;
        private DataGridView dgvAnaPlt;

        public uclAnaLst()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(clsAnalysisPlot cAnaPlt, Form frmParent, bool bFlounder, bool bDebug)
        {
            _cAnaPlt = cAnaPlt;
            _frmParent = frmParent;
            _bFlounder = bFlounder;
            _bDebug = bDebug;

            UpdateList();
        }

        /// <summary>
        /// 一覧の更新
        /// </summary>
        public void UpdateList()
        {
            dgvAnaPlt.Rows.Clear();
            if (_cAnaPlt == null)
            {
                return;
            }
            for (int i = 0; i < _cAnaPlt.GetCountData(); i++)
            {
                clsAnaFrmInfo cInfo = null;
                _cAnaPlt.GetFrmInfoData(i, ref cInfo);
                if (cInfo == null)
                {
                    continue;
                }
                int iRow = dgvAnaPlt.Rows.Add(cInfo.sName, _cAnaPlt.GetClassName(cInfo.emClass), _cAnaPlt.GetStateNameStandard(cInfo.emState), cInfo.arrFile.Count);
                dgvAnaPlt.Rows[iRow].Tag = cInfo.hwndFrm;
            }
            dgvAnaPlt.ClearSelection();
        }

        private void dgvAnaPlt_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || !(dgvAnaPlt.Rows[e.RowIndex].Tag is IntPtr))
            {
                return;
            }
            Form frm = Control.FromHandle((IntPtr)dgvAnaPlt.Rows[e.RowIndex].Tag) as Form;
            if (frm != null && !frm.IsDisposed)
            {
                if (frm.WindowState == FormWindowState.Minimized)
                {
                    frm.WindowState = FormWindowState.Normal;
                }
                frm.Activate();
            }
        }

        #region コントロール
        private void InitializeComponent()
        {
            this.grpAnaPlt = new GroupBox();
            this.dgvAnaPlt = new DataGridView();
            this.grpAnaPlt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAnaPlt)).BeginInit();
            this.SuspendLayout();

            this.dgvAnaPlt.AllowUserToAddRows = false;
            this.dgvAnaPlt.AllowUserToDeleteRows = false;
            this.dgvAnaPlt.AllowUserToResizeRows = false;
            this.dgvAnaPlt.ReadOnly = true;
            this.dgvAnaPlt.RowHeadersVisible = false;
            this.dgvAnaPlt.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvAnaPlt.BackgroundColor = Color.White;
            this.dgvAnaPlt.Dock = DockStyle.Fill;
            this.dgvAnaPlt.Name = "dgvAnaPlt";
            this.dgvAnaPlt.Columns.Add("clName", "Name");
            this.dgvAnaPlt.Columns.Add("clType", "Plot");
            this.dgvAnaPlt.Columns.Add("clState", "Normalization");
            this.dgvAnaPlt.Columns.Add("clFiles", "Files");
            this.dgvAnaPlt.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAnaPlt.CellDoubleClick += new DataGridViewCellEventHandler(this.dgvAnaPlt_CellDoubleClick);

            this.grpAnaPlt.Controls.Add(this.dgvAnaPlt);
            this.grpAnaPlt.Dock = DockStyle.Fill;
            this.grpAnaPlt.Name = "grpAnaPlt";
            this.grpAnaPlt.Text = "Plot windows";

            this.Controls.Add(this.grpAnaPlt);
            this.Name = "uclAnaLst";
            this.Size = new Size(648, 660);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAnaPlt)).EndInit();
            this.grpAnaPlt.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
