using System;
using System.Windows.Forms;
using clsImgAggrPrj;

namespace AzimuthalIntensityHistogram
{
    public partial class fmSetting : Form
    {
        #region プロパティ
        /// <summary>
        /// DialogResult.None until a save succeeds; set to OK only after SaveConfig returns true.
        /// </summary>
        public DialogResult Return { get; private set; }
        #endregion

        #region メンバ変数
        private clsAzConfigPrc _cAzPrc;
        private string _sCurrentPath="";
        #endregion
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public fmSetting(clsAzConfigPrc cAzPrc, string sCurrentPath)
        {
            InitializeComponent();
            this._cAzPrc = cAzPrc;
            this._sCurrentPath = sCurrentPath;
            Init();
        }

        /// <summary>
        /// 初期化を行う。
        /// </summary>
        private void Init()
        {
            InitControl();
            InitEvent();
            SetTabIndex();
        }

        /// <summary>
        /// コントロールの初期化を行う。
        /// </summary>
        private void InitControl()
        {
            string sTitle = "Setting";
            this.Text = sTitle;

            // Minimum and Maximum are set first because assigning a Value outside them throws, so
            // a negative stored Significant fails here.
            this.nudSignificant.Minimum = 0;
            // All 96 bits set with scale 0, which is decimal.MaxValue.
            this.nudSignificant.Maximum = new decimal(-1, -1, -1, false, 0);
            this.nudSignificant.Value = (decimal)this._cAzPrc.AzConf.Significant;
            this.nudSignificant.DecimalPlaces = 5;
            // 1 with scale 1, i.e. 0.1 per step.
            this.nudSignificant.Increment = new decimal(1, 0, 0, false, 1);

            this.nudThreshold.Enabled = false;
            this.nudThreshold.Visible = false;
            this.nudThreshold.Value = 0;
            
            this.lblHeaderThreshold.Visible = false;
        }

        /// <summary>
        /// イベントの初期化を行う。
        /// </summary>
        private void InitEvent()
        {
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.nudThreshold.Enter += new EventHandler(clsGuiUtil.control_Enter);
            this.nudThreshold.Leave += new EventHandler(clsGuiUtil.ntb_Leave);
            this.FormClosing += new FormClosingEventHandler(this.fmSetting_FormClosing);
        }

        /// <summary>
        /// タブインデックスをセットする
        /// </summary>
        private void SetTabIndex()
        {
            int iTabIndex = 0;

            this.grpBack.TabIndex = iTabIndex++;
            this.btnSave.TabIndex = iTabIndex++;
            this.btnCancel.TabIndex = iTabIndex++;

            // The counter restarts because nudSignificant lies inside grpBack, whose children are
            // ordered separately.
            iTabIndex = 0;
            this.nudSignificant.TabIndex = iTabIndex++;
        }

        /// <summary>
        /// 入力値チェック
        /// </summary>
        /// <param name="retErr">エラーメッセージ</param>
        private bool CheckEntryData(ref string retErr)
        {
            bool bRet = true;
            retErr = "";

            // Thresholdの入力チェックを行う
            if (this.nudSignificant.Value == 0)
            {
                // 0 is the only value rejected, since Minimum keeps out negatives.
                retErr += "Entry the Threshold value.\r\n";
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// 指定した値をプロパティに保持する
        /// </summary>
        private void SetConfig()
        {
            this._cAzPrc.AzConf.Significant = (double)this.nudSignificant.Value;
        }

        #region Event処理
        /// <summary>
        /// 画面を閉じる
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 設定ファイルへ出力する
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Anything but Yes returns before validating or saving.
            DialogResult drRes = clsCommonUtil.showMsg("Save the input value?", 3);
            if (drRes.Equals(DialogResult.Yes) == false)
            {
                return;
            }

            string sErrMsg = "";
            if (this.CheckEntryData(ref sErrMsg) == false)
            {
                clsCommonUtil.showMsg(sErrMsg, 0);
                return;
            }

            // AzConf is changed before writing, so it keeps the new value even if SaveConfig then
            // fails.
            this.SetConfig();


            if (this._cAzPrc.SaveConfig(this._sCurrentPath) == false)
            {
                sErrMsg = string.Format("{0}\r\n\r\n{1}", this._cAzPrc.ErrMsg, this._cAzPrc.ErrTrace);
                clsCommonUtil.showMsg(sErrMsg, 0);
                return;
            }

            this.Return = DialogResult.OK;
            this.DialogResult = DialogResult.OK;
            // Close raises fmSetting_FormClosing, which asks again; answering No keeps the form
            // open even after a successful save.
            this.Close();
        }

        /// <summary>
        /// 画面終了時の確認を行う。
        /// </summary>
        private void fmSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including Save, Cancel and the title bar button. Yes clears any
            // earlier cancel request; any other answer cancels the close.
            bool b = false;
            if (clsCommonUtil.showMsg("Close setting form?", 3) == DialogResult.Yes)
            {
                b = true;
            }

            if (b)
            {
                if (e.Cancel)
                {
                    e.Cancel = false;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion
    }
}
