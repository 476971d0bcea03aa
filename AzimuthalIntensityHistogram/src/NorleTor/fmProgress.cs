using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using clsImgAggrPrj;

namespace NorleTor
{
    /// <summary>
    /// Show a progress bar and processes the img file.
    /// </summary>
    public class fmProgress : Form
    {
        public int ProcessMax { get; private set; }
        public int ProcessCurrent { get; private set; }
        public String ProcessCaption { get; private set; } = "";
        public bool ProcessPercent { get; private set; }
        public Object Result { get; private set; }
        /// <summary>
        /// プロパティ：処理時ステータスバー色
        /// </summary>
        private Color CAP_FONT_COLOR = Color.Empty;

        private const String STR_PERCENT = "[%]";

        private Object workerArgument;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlProgress;
        private System.Windows.Forms.Label lblCounter;
        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblCaption;
        private System.ComponentModel.BackgroundWorker backWorker;

        /// <summary>
        /// プロパティ：プロセスエラーメッセージ
        /// </summary>
        public String ErrMsg { get; private set; } = "";
        /// <summary>
        /// プロパティ：プロセスエラーメッセージ
        /// </summary>
        public String ErrTrace { get; private set; } = "";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="caption">Title of progress bar window.</param>
        /// <param name="doWork">Event handler that you to do with BackgroundWorker.</param>
        /// <param name="argument">Parameters to send to subform(type:Object).</param>
        public fmProgress(String caption, DoWorkEventHandler doWork, object argument)
        {
            InitializeComponent();
            InitEvent();
            this.workerArgument = argument;
            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.lblCaption.Text = "";
            // Maximum stays 0 until SetParam gets a positive max. While it is 0, View hides the
            // bar.
            this.progress.Maximum = 0;
            this.progress.Minimum = 0;
            this.progress.Value = 0;
            this.btnCancel.Enabled = true;
            this.backWorker.WorkerReportsProgress = true;
            this.backWorker.WorkerSupportsCancellation = true;
            // The handler runs on the worker thread. It should report through ReportProgress with
            // a string UserState in the SetParam format, and check CancellationPending so Cancel
            // can take effect.
            this.backWorker.DoWork += doWork;
            // The work starts only when the form is first shown, so nothing runs until Show or
            // ShowDialog is called.
            this.Shown += new EventHandler(form_Shown);
            this.pnlProgress.Visible = false;
            this.progress.Maximum = 0;
            this.progress.Minimum = 0;
            this.progress.Value = 0;
        }

        /// <summary>
        /// Constructor 2
        /// </summary>
        /// <param name="formTitle">Title of progress bar window.</param>
        /// <param name="doWorkHandler">Event handler that you to do with BackgroundWorker.</param>
        public fmProgress(String formTitle, DoWorkEventHandler doWorkHandler)
            : this(formTitle, doWorkHandler, null)
        {
        }

        /// <summary>
        /// Start background processing when the window is shown.
        /// </summary>
        private void form_Shown(System.Object sender, System.EventArgs e)
        {
            this.FormClosing += new FormClosingEventHandler(form_FormClosing);
            backWorker.RunWorkerAsync(workerArgument);
        }

        /// <summary>
        /// While the work runs, a user close acts like the Cancel button.
        /// </summary>
        private void form_FormClosing(System.Object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && backWorker.IsBusy)
            {
                e.Cancel = true;
                if (btnCancel.Enabled)
                {
                    btnCancel_Click(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Backgroundworker.
        /// </summary>
        public BackgroundWorker BackgroundWorker
        {
            get { return this.backWorker; }
        }

        /// <summary>
        /// Initialization - add Event.
        /// </summary>
        private void InitEvent()
        {
            // 「キャンセル」ボタンが押された時
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
            // ProgressChangedイベント　時
            this.backWorker.ProgressChanged += new ProgressChangedEventHandler(backWorker_ProgressChanged);
            // RunWorkerCompletedイベント 時
            this.backWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// プログレスバーのパラメータ設定
        /// </summary>
        /// <param name="str">プログレスバー設定文字列</param>
        /// <param name="color">プログレスバー文字列のフォント色</param>
        public void SetParam(String str, Color color)
        {
            // Tokens are tab-separated and each begins with a tag. For example,
            // "<max>200\t<cap>Loading\t<vis>\t<percent>" gives max 200, caption "Loading",
            // visible, percent mode. Without <vis> the panel is hidden. An unparsable max becomes
            // 0, which keeps the current maximum.
            String[] items = str.Split('\t');
            int max = 0;
            String caption = "";
            bool visible = false;
            // Percent mode is reset on every call, so each report must repeat <percent>.
            this.ProcessPercent = false;

            for (int i = 0; i < items.Length; i++)
            {
                String dat = items[i];
                if (Regex.IsMatch(dat, @"^<max>"))
                {
                    Int32.TryParse(dat.Replace("<max>", ""), out max);
                }
                else if (Regex.IsMatch(dat, @"^<cap>"))
                {
                    caption = dat.Replace("<cap>", "");
                }
                else if (Regex.IsMatch(dat, @"^<vis>"))
                {
                    visible = true;
                }
                else if (Regex.IsMatch(dat, @"^<notvis>"))
                {
                    visible = false;
                }
                else if (Regex.IsMatch(dat, @"^<percent>"))
                {
                    this.ProcessPercent = true;
                }
            }
            SetParam(max, caption, visible, color);
        }
        /// <summary>
        /// プログレスバーのパラメータを設定
        /// </summary>
        /// <param name="max">プログレスバー MAX値</param>
        /// <param name="caption">プログレスバー 文字列</param>
        /// <param name="visible">プログレスバー パーセント表示</param>
        /// <param name="color">プログレスバー 文字列のフォント色</param>
        public void SetParam(int max, String caption, bool visible, Color color)
        {
            // 引数変数をフォーム変数に設定
            if (max > 0)
            {
                // A max of zero or less leaves the previous maximum in place.
                this.ProcessMax = max;
                this.progress.Maximum = max;
            }
            this.ProcessCaption = caption;
            this.CAP_FONT_COLOR = color;
            View(visible);
        }

        /// <summary>
        /// delegeteの宣言
        /// </summary>
        private delegate void UpdateControl(bool bVisible);

        /// <summary>
        /// 実際にプログレスバーに値を開示するメソッド．
        /// </summary>
        /// <param name="visible">プログレスバー 表示</param>
        private void View(bool visible)
        {
            try
            {
                // Setting Value outside Minimum..Maximum throws, and the catch below shows that as
                // a message. ProgressChanged clamps the value before calling this.
                progress.Value = this.ProcessCurrent;
                String str = String.Format("{0}/{1}", this.ProcessCurrent, this.ProcessMax);
                if (this.ProcessPercent)
                {
                    // Example: 37 of 200 gives 18.5. Math.Round rounds halves to even, so this
                    // shows "18/100[%]". With ProcessMax 0 the quotient is NaN or infinity. It is
                    // replaced by 0 when checkDoubleValueEnable rejects it.
                    double dVal = (double)this.ProcessCurrent / (double)this.ProcessMax;
                    dVal *= 100.0;
                    if (!clsCommonUtil.checkDoubleValueEnable(dVal))
                    {
                        dVal = 0.0;
                    }
                    dVal = Math.Round(dVal, 0);
                    str = String.Format("{0}/{1}{2}", dVal, 100, STR_PERCENT);
                }
                // With no maximum there is nothing to show, whatever visibility was requested.
                if (this.ProcessMax == 0)
                {
                    visible = false;
                }
                this.pnlProgress.Visible = visible;
                this.progress.Visible = visible;
                this.lblCaption.ForeColor = this.CAP_FONT_COLOR;
                lblCaption.Text = this.ProcessCaption;
                // Both labels are AutoSize, so their widths follow the new text. The caption is
                // centred on the form and the counter is right-aligned to the bar.
                lblCaption.Left = (this.Width - lblCaption.Width) / 2;
                lblCounter.Text = str;
                lblCounter.Left = this.progress.Left + this.progress.Width - lblCounter.Width;
                this.Update();
                this.Refresh();
            } catch (Exception ex)
            {
                clsCommonUtil.showMsg(ex.Message, (int)MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Cancel Button Operation
        /// </summary>
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            // The button is disabled so cancellation is requested once. The form stays open until
            // the worker ends and RunWorkerCompleted closes it.
            btnCancel.Enabled = false;
            this.ProcessCaption = "Interrupted...";
            this.CAP_FONT_COLOR = Color.Red;
            View(true);
            backWorker.CancelAsync();
        }
        /// <summary>
        /// ProgressChangedイベントハンドラ
        /// バックグラウンドのタスクからプログレスステータスの登録操作
        /// </summary>
        private void backWorker_ProgressChanged(System.Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            try
            {
                // Values below Minimum count as 0, and values above Maximum count as ProcessMax.
                if (e.ProgressPercentage < progress.Minimum)
                {
                    this.ProcessCurrent = 0;
                }
                else if (progress.Maximum < e.ProgressPercentage)
                {
                    this.ProcessCurrent = this.ProcessMax;
                }
                else
                {
                    this.ProcessCurrent = e.ProgressPercentage;
                }

                // UserState must be a string. A null UserState makes Split throw inside SetParam,
                // and the catch below shows the error.
                SetParam(((string)e.UserState), SystemColors.HotTrack);
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg(ex.Message, (int)MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Event handler when background processing is finished.
        /// </summary>
        private void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is checked before Cancelled, and Result is read only on normal completion.
            // Reading e.Result after an error or a cancel throws.
            if (e.Error != null)
            {
                this.ErrMsg = e.Error.Message;
                this.ErrTrace = e.Error.StackTrace;
                // The caller reads the outcome from DialogResult: Abort for an error, Cancel for a
                // cancel, OK for success.
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this.Result = e.Result;
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        /// <summary>
        /// Release resources.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmProgress));
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.lblCounter = new System.Windows.Forms.Label();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.backWorker = new System.ComponentModel.BackgroundWorker();
            this.pnlProgress.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlProgress
            // 
            this.pnlProgress.Controls.Add(this.lblCounter);
            this.pnlProgress.Controls.Add(this.progress);
            this.pnlProgress.Location = new System.Drawing.Point(9, 42);
            this.pnlProgress.Name = "pnlProgress";
            this.pnlProgress.Size = new System.Drawing.Size(363, 40);
            this.pnlProgress.TabIndex = 7;
            // 
            // lblCounter
            // 
            this.lblCounter.AutoSize = true;
            this.lblCounter.Location = new System.Drawing.Point(295, 2);
            this.lblCounter.Name = "lblCounter";
            this.lblCounter.Size = new System.Drawing.Size(59, 12);
            this.lblCounter.TabIndex = 4;
            this.lblCounter.Text = "NNN/NNN";
            // 
            // progress
            // 
            this.progress.Location = new System.Drawing.Point(6, 18);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(350, 16);
            this.progress.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(151, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new System.Drawing.Font("MS UI Gothic", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblCaption.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblCaption.Location = new System.Drawing.Point(110, 12);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(160, 21);
            this.lblCaption.TabIndex = 5;
            this.lblCaption.Text = "１２３４５６７８９０";
            // 
            // backWorker
            // 
            this.backWorker.WorkerReportsProgress = true;
            // 
            // fmProgress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(384, 121);
            this.Controls.Add(this.pnlProgress);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblCaption);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fmProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.pnlProgress.ResumeLayout(false);
            this.pnlProgress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
