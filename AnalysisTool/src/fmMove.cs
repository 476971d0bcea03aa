/*
 * A small modal dialog that asks for a new index to move an entry to, starting from a given index
 * and bounded by a given maximum. The caller passes both indexes to the constructor. Set checks
 * that the target lies in 0 to the maximum and differs from the start, asks the user to confirm,
 * stores the target in ToIndex and closes with OK. Cancel closes with Cancel and leaves ToIndex
 * unchanged.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using clsImgAggrPrj;

namespace NorleTor
{
    public class fmMove : Form
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        private GroupBox grpBack;
        private NumericUpDown nudTo;
        private Label lblMax;
        private Label lblArrow;
        private Label lblFrom;
        private Button btnCancel;
        private Button btnSet;

        #endregion

        #region Properties

        /// <summary>
        /// The constructor sets this to the starting index. It changes only after a confirmed Set,
        /// so callers should read it only when the dialog returns OK.
        /// </summary>
        public int ToIndex { get; set; } = -1;

        #endregion

        #region Contor and Init

        int _FromIndex = -1;
        int _MaxIndex = -1;

        /// <summary>
        /// The indexes are stored before Init runs because InitControl formats them into the labels
        /// and the spinner. InitializeComponent must run first because Init writes to the controls
        /// it creates.
        /// </summary>
        public fmMove(int fromIndex, int maxIndex)
        {
            _FromIndex = fromIndex;
            ToIndex = _FromIndex;
            _MaxIndex = maxIndex;

            InitializeComponent();

            Init();
        }

        private void Init()
        {
            // Controls are filled before handlers are attached. The target is checked and
            // confirmed only by the Set button, so the spinner can be stepped freely.
            InitControl();          //Contorolの初期化
            InitEvent();            //Eventの紐づけ

            //GUI属性などの後処理
            SetTabIndex();
        }

        private void InitControl()
        {
            //Titleの設定
            lblFrom.Text = string.Format("{0:000}", _FromIndex);
            lblMax.Text = string.Format("Max:{0:000}", _MaxIndex);

            // These limits are wide so the spinner does not clamp the input itself. For example,
            // with a maximum of 10, an entry of 15 stays at 15, and Set then reports "between 0
            // and 10".
            nudTo.Maximum = Int32.MaxValue;
            nudTo.Minimum = Decimal.MinusOne;
            nudTo.Increment = Decimal.One;
            nudTo.DecimalPlaces = 0;
            nudTo.Value = _FromIndex;
        }

        private void InitEvent()
        {
            nudTo.Enter += clsGuiUtil.control_Enter;        //Enter
            nudTo.Leave += clsGuiUtil.control_Leave;        //Leave

            btnSet.Click += btnSet_Click;
            btnCancel.Click += btnCancel_Click;
        }

        private void SetTabIndex()
        {
            int idx = 0;

            grpBack.TabIndex = idx++;

            btnCancel.TabIndex = idx++;
            btnSet.TabIndex = idx++;

            // The numbering restarts because nudTo sits inside grpBack, and tab order is counted
            // per container.
            idx = 0;

            nudTo.TabIndex = idx++;
        }
        #endregion

        private bool CheckEntry(ref string retErr)
        {
            bool ret = true;
            retErr = "";

            // Only the first failing check adds a message. With a start of 3 and a maximum of 10,
            // an entry of 3 gives "Same as original index", and 11 gives the range message.
            if (nudTo.Value < Decimal.Zero)
            {
                ret = false;
                retErr += string.Format("Enter a value between 0 and {0}.\r\n", _MaxIndex);
            }
            else if (nudTo.Value > _MaxIndex)
            {
                ret = false;
                retErr += string.Format("Enter a value between 0 and {0}.\r\n", _MaxIndex);
            }
            else if (nudTo.Value == _FromIndex)
            {
                ret = false;
                retErr += string.Format("Same as original index.\r\n");
            }

            return ret;
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            string errMsg = "";

            if (!CheckEntry(ref errMsg))
            {
                clsCommonUtil.showMsg(errMsg, clsCommonUtil.MsgType.Error);
                return;
            }

            //確認

            if (clsCommonUtil.showMsg("Move data to a specified index?\r\n"
                        + string.Format("{0:000}-->{1:000}", _FromIndex, nudTo.Value)
                        , clsCommonUtil.MsgType.Question) != DialogResult.Yes)
            {
                return;
            }

            //Data Set
            ToIndex = (int)nudTo.Value;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBack = new System.Windows.Forms.GroupBox();
            this.nudTo = new System.Windows.Forms.NumericUpDown();
            this.lblMax = new System.Windows.Forms.Label();
            this.lblArrow = new System.Windows.Forms.Label();
            this.lblFrom = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSet = new System.Windows.Forms.Button();
            this.grpBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTo)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBack
            // 
            this.grpBack.Controls.Add(this.nudTo);
            this.grpBack.Controls.Add(this.lblMax);
            this.grpBack.Controls.Add(this.lblArrow);
            this.grpBack.Controls.Add(this.lblFrom);
            this.grpBack.Location = new System.Drawing.Point(3, -2);
            this.grpBack.Name = "grpBack";
            this.grpBack.Size = new System.Drawing.Size(166, 65);
            this.grpBack.TabIndex = 0;
            this.grpBack.TabStop = false;
            // 
            // nudTo
            // 
            this.nudTo.Location = new System.Drawing.Point(92, 18);
            this.nudTo.Name = "nudTo";
            this.nudTo.Size = new System.Drawing.Size(67, 19);
            this.nudTo.TabIndex = 3;
            this.nudTo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lblMax
            // 
            this.lblMax.AutoSize = true;
            this.lblMax.Location = new System.Drawing.Point(109, 40);
            this.lblMax.Name = "lblMax";
            this.lblMax.Size = new System.Drawing.Size(46, 12);
            this.lblMax.TabIndex = 2;
            this.lblMax.Text = "Max:---";
            // 
            // lblArrow
            // 
            this.lblArrow.AutoSize = true;
            this.lblArrow.Location = new System.Drawing.Point(51, 22);
            this.lblArrow.Name = "lblArrow";
            this.lblArrow.Size = new System.Drawing.Size(23, 12);
            this.lblArrow.TabIndex = 1;
            this.lblArrow.Text = "-->";
            // 
            // lblFrom
            // 
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new System.Drawing.Point(10, 22);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(31, 12);
            this.lblFrom.TabIndex = 0;
            this.lblFrom.Text = "From";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(53, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(55, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSet
            // 
            this.btnSet.Location = new System.Drawing.Point(114, 65);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(55, 23);
            this.btnSet.TabIndex = 2;
            this.btnSet.Text = "Set";
            this.btnSet.UseVisualStyleBackColor = true;
            // 
            // fmMove
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(174, 94);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpBack);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "fmMove";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Move index";
            this.grpBack.ResumeLayout(false);
            this.grpBack.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTo)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
