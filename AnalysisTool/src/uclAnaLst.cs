/*
 * Lists the plot windows held by a clsAnalysisPlot in a read-only grid, one row per window showing
 * name, plot type, normalization state and file count. Init stores the source and fills the grid,
 * and UpdateList rebuilds the grid from scratch on every call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorleTor
{
    /// <summary>
    /// 開いているグラフフォームの一覧 (名前、プロット種類、標準化、ファイル数)。
    /// </summary>
    public class uclAnaLst : UserControl
    {
        private clsAnalysisPlot _cAnaPlt;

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
            UpdateList();
        }

        /// <summary>
        /// 一覧の更新
        /// </summary>
        public void UpdateList()
        {
            // Rows are cleared first so repeated calls never duplicate them; with no source set,
            // the grid stays empty.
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
                    // Entries with no frame info are left out, so row numbers need not match data
                    // indices.
                    continue;
                }
                // Values must follow the column order set in InitializeComponent.
                dgvAnaPlt.Rows.Add(cInfo.sName, _cAnaPlt.GetClassName(cInfo.emClass), _cAnaPlt.GetStateNameStandard(cInfo.emState), cInfo.arrFile.Count);
            }
            dgvAnaPlt.ClearSelection();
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
