using System;

using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using clsImgAggrPrj;


namespace NorleTor
{
    /// <summary>
    /// Runs the given DoWork handler on a BackgroundWorker and closes itself when the worker
    /// finishes. The dialog ends with OK plus Result, Cancel, or Abort plus ErrMsg.
    /// </summary>
    public class fmProgress : Form
    {
        #region Component Designer generated code

        private IContainer components = null;

        private Panel pnlProgress;
        private Label lblCounter;
        private ProgressBar progress;
        private Button btnCancel;
        private Label lblCaption;
        private BackgroundWorker backgroundWorker1;

        #endregion Component Designer generated code

        #region データメンバ

        const string STR_PERCENT = "[%]";           //パーセント表示の単位

        public int      PROCESS_MAX;
        public int      PROCESS_CURRENT;
        public string   PROCESS_CAPTION;
        public bool     PROCESS_PERCENT;
        public int      PROCESS_COMPLETE;

        Color CAP_FONT_COLOR = Color.Empty;

        private object _result;
        private string m_sErrMsg = "";

        private object workerArgument;

        #endregion データメンバ

        #region Constructor/Form Event

        public fmProgress(string caption, DoWorkEventHandler doWork, object argument)
        {
            InitializeComponent();

            InitEvent();

            this.workerArgument = argument;

            //Title
            this.Text = caption;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;

            //Progress
            lblCaption.Text = "";
                       
            progress.Maximum = 0;
            progress.Minimum = 0;
            progress.Value = 0;

            //ボタン
            btnCancel.Enabled = true;

            //スレッド
            this.backgroundWorker1.WorkerReportsProgress = true;
            // CancelAsync needs this; without it the Cancel button throws
            // InvalidOperationException.
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += doWork;

            // The worker starts only once the form is shown, so the completion handler's
            // DialogResult and Close act on a displayed form.
            Shown += form_Shown;

            //最初は非表示
            pnlProgress.Visible = false;
            progress.Maximum = 0;
            progress.Minimum = 0;
            progress.Value = 0;
        }

        public fmProgress(string formTitle, DoWorkEventHandler doWorkHandler)
            : this(formTitle, doWorkHandler, null)
        {
        }

        private void form_Shown(object sender, EventArgs e)
        {
            FormClosing += form_FormClosing;
            //スレッドの起動
            backgroundWorker1.RunWorkerAsync(this.workerArgument);
        }

        /// <summary>
        /// While the work runs, a user close acts like the Cancel button.
        /// </summary>
        private void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && backgroundWorker1.IsBusy)
            {
                e.Cancel = true;
                if (btnCancel.Enabled)
                {
                    btnCancel_Click(this, EventArgs.Empty);
                }
            }
        }
        #endregion Constructor/Form Event

        #region ui Function

        public object Result       //スレッドの処理の結果返却
        {
            get { return _result; }
        }

        public string ErrMsg
        {
            get { return m_sErrMsg; }
        }

        public System.ComponentModel.BackgroundWorker BackgroundWorker
        {
            get { return this.backgroundWorker1; }
        }

        #endregion ui Function

        #region Event

        private void InitEvent()
        {
            btnCancel.Click += btnCancel_Click;

            // BackGroundの更新時Event
            this.backgroundWorker1.ProgressChanged += backgroundWorker1_ProgressChanged;

            // BackGroundの終了時Event (Cancel,Finish,Error)
            this.backgroundWorker1.RunWorkerCompleted += backgroundWorker1_RunWorkerCompleted;
        }

        #region パラメータ設定

        /// <summary>
        /// Parses tab-separated tags, e.g.
        /// "&lt;max&gt;250\t&lt;cap&gt;Loading\t&lt;vis&gt;\t&lt;percent&gt;". The last of
        /// &lt;vis&gt;/&lt;notvis&gt; wins. &lt;percent&gt; is reset here, so it must be sent on
        /// every call. A missing or unparsable &lt;max&gt; yields 0, which keeps the earlier
        /// maximum.
        /// </summary>
        public void SetParam(String str, Color color)
        {
            String[] work = str.Split('\t');
            int max = 0;
            String caption = "";
            bool visible = false;

            PROCESS_PERCENT = false;
            foreach (String st in work)
            {
                if (Regex.IsMatch(st, "^<max>"))
                {
                    int.TryParse(st.Replace("<max>", ""), out max);
                }
                else if (Regex.IsMatch(st, "^<cap>"))
                {
                    caption = st.Replace("<cap>", "");
                }
                else if (Regex.IsMatch(st, "^<vis>"))
                {
                    visible = true;
                }
                else if (Regex.IsMatch(st, "^<notvis>"))
                {
                    visible = false;
                }
                else if (Regex.IsMatch(st, "^<percent>"))
                {
                    PROCESS_PERCENT = true;
                }
            }
            SetParam(max, caption, visible, color);
        }

        public void SetParam(int max, string caption, bool visible, Color color)
        {
            // A zero or negative max leaves PROCESS_MAX and the bar maximum as they were.
            if (0 < max)
            {
                PROCESS_MAX = max;
                progress.Maximum = max;
            }

            PROCESS_CAPTION = caption;
            CAP_FONT_COLOR = color;

            View(visible);
        }
        #endregion パラメータ設定

        /// <summary>
        /// プログレスバー表示
        /// </summary>
        private void View(bool visible)
        {
            try
            {
                // This throws if PROCESS_CURRENT lies outside the bar's range; the catch below
                // reports it in a message box.
                progress.Value = PROCESS_CURRENT;

                string mes = PROCESS_CURRENT.ToString() + "/" + PROCESS_MAX.ToString();
                if (PROCESS_PERCENT)
                {
                    // Example: 37 of 250 gives 14.8, rounded to 15 and shown as "15/100[%]".
                    // Math.Round sends halves to even, so 12.5 becomes 12.
                    double dproc = (double)PROCESS_CURRENT / PROCESS_MAX;
                    dproc = dproc * 100.0;
                    dproc = Math.Round(dproc, 0);
                    mes = dproc.ToString() + "/100" + STR_PERCENT;
                }

                // With no maximum set, the bar stays hidden whatever visible asks for.
                if( PROCESS_MAX == 0){
                    visible = false;
                }

                pnlProgress.Visible = visible;
                progress.Visible = visible;

                lblCaption.ForeColor = CAP_FONT_COLOR;
                lblCaption.Text = PROCESS_CAPTION;
                // Positions are computed after the text is set because AutoSize labels take their
                // width from the text.
                lblCaption.Left = (this.Width - lblCaption.Width) / 2;

                lblCounter.Text = mes;
                // Right-aligns the counter with the end of the bar.
                lblCounter.Left = progress.Left + progress.Width - lblCounter.Width;

                // Forces an immediate repaint between progress events.
                this.Update();
                this.Refresh();
            }
            catch (Exception e)
            {
                clsCommonUtil.showMsg(e.Message, clsCommonUtil.MsgType.Error);
            }
        }

        /// <summary>
        /// 中止ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            //2重押し防止
            btnCancel.Enabled = false;

            //ボタンでスレッドをストップする
            PROCESS_CAPTION = "Interrupted...";
            CAP_FONT_COLOR = Color.Red;

            View(true);

            // CancelAsync only sets CancellationPending. Cancelled is reported only if DoWork
            // checks that flag and sets e.Cancel.
            backgroundWorker1.CancelAsync();
        }

        /// <summary>
        ///ReportProgressメソッドの引数を変数に入れて、バーに反映
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                //進捗状況
                if (e.ProgressPercentage < progress.Minimum)
                {
                    PROCESS_CURRENT = 0;
                }
                else if (progress.Maximum < e.ProgressPercentage)
                {
                    PROCESS_CURRENT = PROCESS_MAX;
                }
                else
                {
                    PROCESS_CURRENT = e.ProgressPercentage;
                }

                // UserState must be a tag string for SetParam. Anything else throws and is
                // reported by the catch below.
                SetParam((string)e.UserState, SystemColors.HotTrack);
            }
            catch (Exception ex)
            {
                clsCommonUtil.showMsg(ex.Message, clsCommonUtil.MsgType.Error);
            }
        }

        /// <summary>
        ///キャンセルまたはスレッドメソッドの最後で呼ばれる
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error is checked before Cancelled. PROCESS_COMPLETE becomes 99 on error, 2 on cancel
            // and 1 on success.
            if (e.Error != null)
            {
                m_sErrMsg = e.Error.Message;
                PROCESS_COMPLETE = 99;
                //スレッドの例外があった時の処理
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Cancelled)
            {
                PROCESS_COMPLETE = 2;
                //キャンセルボタン押下時の処理
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                // e.Result is read only in this branch because it throws after an error or a
                // cancel. Otherwise Result stays null.
                PROCESS_COMPLETE = 1;
                //スレッドの正常終了時の処理
                _result = e.Result;

                this.DialogResult = DialogResult.OK;
            }

            this.Close();
        }

        #endregion Event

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmProgress));
            this.pnlProgress = new System.Windows.Forms.Panel();
            this.lblCounter = new System.Windows.Forms.Label();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblCaption = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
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
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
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

        #endregion Windows Form Designer generated code
    }
}
