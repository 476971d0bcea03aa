/*
 * Shows one flat button per entry in the color table and tracks the clicked index; only OK copies
 * that index into the table's m_iSelectIndex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// カラーパレット: 色テーブル (clsColorFunc) の色を並べ、選んだ色の添字を m_iSelectIndex に入れて OK で閉じる
    /// </summary>
    public class fmColorPallet : Form
    {
        private const int SAMPLE_SIZE = 24;
        /// <summary>
        /// Colors per row; the height rounds up to whole rows, so 25 colors need (25+9)/10 = 3
        /// rows, or 3*30+8 = 98 pixels.
        /// </summary>
        private const int SAMPLE_COLS = 10;

        private clsColorFunc _cColorTable;
        private int _iSelect;

        private FlowLayoutPanel flpColor;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// bOption: 呼び出し側はいつも false (使わない)
        /// </summary>
        public fmColorPallet(clsConfigProcess cConfPrc, clsColorFunc cColorTable, bool bOption, int iColor, bool bDebug)
        {
            _cColorTable = cColorTable;
            _iSelect = iColor;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.flpColor = new FlowLayoutPanel();
            this.flpColor.Dock = DockStyle.Top;
            this.flpColor.Width = (SAMPLE_SIZE + 6) * SAMPLE_COLS + 8;
            this.flpColor.Height = (SAMPLE_SIZE + 6) * ((_cColorTable.ColorCount + SAMPLE_COLS - 1) / SAMPLE_COLS) + 8;
            for (int i = 0; i < _cColorTable.ColorCount; i++)
            {
                clsColorInfo cci = _cColorTable.getColorInfo(i);
                Button btn = new Button();
                btn.Size = new Size(SAMPLE_SIZE, SAMPLE_SIZE);
                btn.FlatStyle = FlatStyle.Flat;
                btn.BackColor = Color.FromArgb(cci.Alpha, cci.R, cci.G, cci.B);
                btn.Tag = i;
                btn.Click += new EventHandler(this.btnColor_Click);
                this.flpColor.Controls.Add(btn);
            }

            this.btnOK = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            this.btnCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnOK.Location = new Point(8, this.flpColor.Height + 8);
            this.btnCancel.Location = new Point(this.btnOK.Right + 8, this.btnOK.Top);

            this.Controls.Add(this.flpColor);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(this.flpColor.Width, this.btnOK.Bottom + 8);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Color";
            SetSelect();
        }

        /// <summary>
        /// A border of 3 marks the button whose Tag equals _iSelect; if the starting index matches
        /// no button, none is marked.
        /// </summary>
        private void SetSelect()
        {
            foreach (Control ctl in this.flpColor.Controls)
            {
                ((Button)ctl).FlatAppearance.BorderSize = ((int)ctl.Tag == _iSelect) ? 3 : 1;
            }
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            _iSelect = (int)((Button)sender).Tag;
            SetSelect();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Cancel never reaches this line, so it leaves the table's selection as it was.
            _cColorTable.m_iSelectIndex = _iSelect;
        }
    }
}
