using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace FileManager
{
    public partial class fmAbout : Form
    {
        /// <summary>
        /// Base colour from the caller; every other background here is this colour darkened by a
        /// fixed amount per channel.
        /// </summary>
        private Color _BackColor;
        private string _Title;
        private string _Ver;
        private CopyrightInfo _ArrCopyrightInfo;
        private LicenseInfo _ArrLicenseInfo;
        public fmAbout(Color color, string sTitle, string sVer, string[] arrMsg, string[] arrLicenseMsg)
        {
            InitializeComponent();
            Init(color, sTitle, sVer, arrMsg, arrLicenseMsg);
        }

        /// <summary>
        /// 初期設定
        /// </summary>
        /// <param name="color"></param>
        /// <param name="sTitle"></param>
        /// <param name="sVer"></param>
        /// <param name="arrMsg"></param>
        /// <param name="arrLicenseMsg"></param>
        private void Init(Color color, string sTitle, string sVer, string[] arrMsg, string[] arrLicenseMsg)
        {
            InitControl(color, sTitle, sVer);
            SetColor("");
            SetFont();
            SetCopyrightInfo(arrMsg);
            SetLicenseInfo(arrLicenseMsg);
            SetTabOrder();
            SetEvent();
        }
        /// <summary>
        /// コントロール初期化
        /// </summary>
        /// <param name="color"></param>
        /// <param name="sTitle"></param>
        /// <param name="sVer"></param>
        private void InitControl(Color color, string sTitle, string sVer)
        {
            tbcHelp.Alignment = TabAlignment.Bottom;
            picLogo.Image = global::FileManager.Properties.Resources.exifIcon2;

            _BackColor = color;
            _Title = sTitle;
            _Ver = sVer;
        }
        /// <summary>
        /// 色付け
        /// </summary>
        /// <param name="sCell"></param>
        private void SetColor(string sCell)
        {
            // tlpLogoMain becomes the base colour darkened by 25 per channel, so (200, 200, 200)
            // becomes (175, 175, 175). A non-empty sCell darkens it by 50 instead; Init passes an
            // empty string, so the 25 step applies.
            int iDepth = 25;
            this.BackColor = _BackColor;
            tbpVersion.BackColor = _BackColor;
            tbpLicense.BackColor = _BackColor;
            tlpLogoMain.BackColor = Color.FromArgb(255, 255, 255);
            tlpLogoMain.BackColor = Color.FromArgb(this.BackColor.R - iDepth,
                                                    this.BackColor.G - iDepth,
                                                    this.BackColor.B - iDepth);
            if (sCell.Length > 0)
            {
                tlpLogoMain.BackColor = Color.FromArgb(this.BackColor.R - iDepth * 2,
                                                        this.BackColor.G - iDepth * 2,
                                                        this.BackColor.B - iDepth * 2);
            }
        }

        /// <summary>
        /// フォント設定
        /// </summary>
        private void SetFont()
        {
            List<int> lstFontSize = new List<int>();
            lstFontSize.Add(9);
            lstFontSize.Add(10);
            foreach (Control ctl in this.Controls)
            {
                float iFontSize = 0;
                SetFont(ctl, ref iFontSize);
                if (iFontSize != 0)
                {
                    lstFontSize.Add((int)iFontSize);
                }
            }
        }
        private void SetFont(Control ctl, ref float iRetFontSize)
        {
            iRetFontSize = 0;
            if (ctl is TextBox)
            {
                ((TextBox)ctl).Font = new Font("MS UI Gothic", 9);
                iRetFontSize = 9;
            }
            else if (ctl is Label)
            {
                ((Label)ctl).Font = new Font("MS UI Gothic", 10);
                iRetFontSize = 9;
            }
            else if (ctl is GroupBox)
            {
                ((GroupBox)ctl).Font = new Font("MS UI Gothic", 10);
                iRetFontSize = 9;
            }
        }
        /// <summary>
        /// 著作権情報
        /// </summary>
        /// <param name="arr"></param>
        private void SetCopyrightInfo(string[] arr)
        {
            // Places the group at (10, 60) inside grpAboutRoot, as wide as tlpAboutRoot less 20.
            // Its height is set below to 28 + 20 per line + 10, so two lines give 78. Line i sits
            // at y = 28 + 20 × i, borderless and read-only.
            int iLeftMargin = 10;
            int iStartPoint = 60;
            int iNo = 0;
            _ArrCopyrightInfo.grpInfomation = new GroupBox();
            grpAboutRoot.Controls.Add(_ArrCopyrightInfo.grpInfomation);
            _ArrCopyrightInfo.grpInfomation.Name = "gpbInformation";
            _ArrCopyrightInfo.grpInfomation.Text = "Copyright information";
            _ArrCopyrightInfo.grpInfomation.Location = new Point(iLeftMargin, iStartPoint + (iNo * 24));
            _ArrCopyrightInfo.grpInfomation.Size = new Size(tlpAboutRoot.Width - iLeftMargin * 2, 18);
            _ArrCopyrightInfo.grpInfomation.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            _ArrCopyrightInfo.grpInfomation.BackColor = this.BackColor;
            // The group background is the base colour darkened by 10; each text box is darkened by
            // 21.
            _ArrCopyrightInfo.grpInfomation.BackColor = Color.FromArgb(this.BackColor.R - 10,
                                                    this.BackColor.G - 10,
                                                    this.BackColor.B - 10);


            int iLine = 0;
            _ArrCopyrightInfo.grpInfomation.Size = new Size(tlpAboutRoot.Width - iLeftMargin * 2,
                                                                28 + (arr.Length * 20) + 10);

            _ArrCopyrightInfo.txtInformation = new TextBox[arr.Length];
            for (int ii = 0; ii < arr.Length; ii++)
            {
                _ArrCopyrightInfo.txtInformation[ii] = new TextBox();
                _ArrCopyrightInfo.txtInformation[ii].Name = string.Format("txtInformation{0}", ii);
                _ArrCopyrightInfo.txtInformation[ii].Text = arr[ii];
                _ArrCopyrightInfo.txtInformation[ii].Width = _ArrCopyrightInfo.grpInfomation.Width - iLeftMargin * 2;
                _ArrCopyrightInfo.txtInformation[ii].Location = new Point(iLeftMargin, 28 + (iLine * 20));
                _ArrCopyrightInfo.txtInformation[ii].Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
                _ArrCopyrightInfo.txtInformation[ii].BorderStyle = BorderStyle.None;
                _ArrCopyrightInfo.txtInformation[ii].BackColor = this.BackColor;
                _ArrCopyrightInfo.txtInformation[ii].BackColor = Color.FromArgb(this.BackColor.R - 21,
                                                        this.BackColor.G - 21,
                                                        this.BackColor.B - 21);
                _ArrCopyrightInfo.txtInformation[ii].ReadOnly = true;

                _ArrCopyrightInfo.grpInfomation.Controls.Add(_ArrCopyrightInfo.txtInformation[ii]);
                iNo++;
                iLine++;
            }
        }
        /// <summary>
        /// ライセンス情報
        /// </summary>
        /// <param name="arr"></param>
        private void SetLicenseInfo(string[] arr)
        {
            int iLeftMargin = 10;
            // The group starts 24 pixels lower per licence line, below the 60 pixel top margin.
            // With the empty array from the main form, it starts at y = 60.
            int iStartPoint = 60 + (arr.Length * 24);
            int iNo = 0;
            _ArrLicenseInfo.grpInfomation = new GroupBox();
            tbpLicense.Controls.Add(_ArrLicenseInfo.grpInfomation);
            _ArrLicenseInfo.grpInfomation.Name = "gpbInformation";
            _ArrLicenseInfo.grpInfomation.Text = "Copyright information";
            _ArrLicenseInfo.grpInfomation.Location = new Point(iLeftMargin, iStartPoint + (iNo * 24));
            _ArrLicenseInfo.grpInfomation.Size = new Size(tlpAboutRoot.Width - iLeftMargin * 2, 18);
            _ArrLicenseInfo.grpInfomation.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
            _ArrLicenseInfo.grpInfomation.BackColor = this.BackColor;
            _ArrLicenseInfo.grpInfomation.BackColor = Color.FromArgb(this.BackColor.R - 10,
                                                    this.BackColor.G - 10,
                                                    this.BackColor.B - 10);

            _ArrLicenseInfo.txtInformation = new TextBox();
            _ArrLicenseInfo.grpInfomation.Controls.Add(_ArrLicenseInfo.txtInformation);
            int iLine = 0;

            string sLicenseTxt = "";
            // Given lines are joined with CRLF after each one, including the last. Without an
            // array, the text is read line by line from a COPYING file in a subfolder beside the
            // executable, and a read error leaves the text empty.
            if (arr != null)
            {
                for (int ii = 0; ii < arr.Length; ii++)
                {
                    sLicenseTxt += arr[ii] + "\r\n";
                }
            }
            else
            {
                // テスト
                string sPath = Process.GetCurrentProcess().MainModule.FileName;
                string sTempDirPath = System.IO.Path.GetDirectoryName(sPath);
                sTempDirPath += "\\libexif-0.6.21\\COPYING";
                try
                {
                    System.IO.StreamReader file =
                    new System.IO.StreamReader(@"" + sTempDirPath);
                    string str;
                    while ((str = file.ReadLine()) != null)
                    {
                        sLicenseTxt += str + "\r\n";
                    }
                }
                catch (Exception ex)
                {

                }
            }


            // The single licence box is always named "txtInformation0", since iNo is still 0 here.
            _ArrLicenseInfo.txtInformation.Name = string.Format("txtInformation{0}", iNo);
            _ArrLicenseInfo.txtInformation.Multiline = true;
            _ArrLicenseInfo.txtInformation.ScrollBars = ScrollBars.Vertical;
            _ArrLicenseInfo.txtInformation.Text = sLicenseTxt;
            _ArrLicenseInfo.txtInformation.Width = _ArrLicenseInfo.grpInfomation.Width - (iLeftMargin * 2);
            _ArrLicenseInfo.txtInformation.Height = _ArrLicenseInfo.grpInfomation.Height - iStartPoint - 40;
            _ArrLicenseInfo.txtInformation.Location = new Point(iLeftMargin, 28 + (iLine * 20));
            _ArrLicenseInfo.txtInformation.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
            _ArrLicenseInfo.txtInformation.BorderStyle = BorderStyle.None;
            _ArrLicenseInfo.txtInformation.BackColor = this.BackColor;
            _ArrLicenseInfo.txtInformation.BackColor = Color.FromArgb(this.BackColor.R - 21,
                                                    this.BackColor.G - 21,
                                                    this.BackColor.B - 21);
            _ArrLicenseInfo.txtInformation.ReadOnly = true;

            iNo++;
            iLine++;
        }
        /// <summary>
        /// タブオーダー設定
        /// </summary>
        private void SetTabOrder()
        {
            // Only the root layout panel gets a tab index, and it becomes 0.
            int iIndex = 0;

            tlpAboutRoot.TabIndex = iIndex++;
        }
        /// <summary>
        /// イベント設定
        /// </summary>
        private void SetEvent()
        {
            this.Shown += new EventHandler(fmAbout_Shown);
            this.FormClosed += new FormClosedEventHandler(fmAbout_FormClosed);
            btnExit.Click += new EventHandler(btnExit_Click);
            // Hooked after SetCopyrightInfo filled the text, so the initial text does not raise
            // it. The read-only box changes only when code sets its Text.
            _ArrCopyrightInfo.txtInformation[1].TextChanged += new EventHandler(txtInformation_TextChanged);
        }

        private void fmAbout_Shown(object sender, EventArgs e)
        {
        }

        private void fmAbout_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Clears the owner link, then disposes the logo picture box and drops its image
            // reference.
            this.Owner = null;
            picLogo.Dispose();
            picLogo.Image = null;
        }

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// URLクリック動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtInformation_TextChanged(object sender, EventArgs e)
        {
            // Each text change adds another LinkLabel at the top left of the changed box, linking
            // over its full text. The label hides itself on the first mouse move over it. A click
            // passes its text to Process.Start, which opens it through the shell.
            TextBox txt = (TextBox)sender;

            LinkLabel lnk;
            lnk = new LinkLabel();
            lnk.Text = "https://project.example/";
            lnk.Location = new Point(0, 0);
            lnk.LinkArea = new LinkArea(0, lnk.Text.Length);
            lnk.MouseMove += delegate (object sender1, MouseEventArgs e1)
            {
                lnk.Visible = false;
            };

            lnk.LinkClicked +=
                (_, ev) => System.Diagnostics.Process.Start(lnk.Text);
            txt.Controls.Add(lnk);
        }

    }

    #region 著作権情報クラス
    /// <summary>
    /// A mutable struct held in a field. Members are assigned through the field itself, which
    /// changes the stored value; a copy in a local would not.
    /// </summary>
    struct CopyrightInfo
    {
        public GroupBox grpInfomation;
        public TextBox[] txtInformation;
    }
    #endregion
    #region ライセンス情報クラス
    struct LicenseInfo
    {
        public GroupBox grpInfomation;
        public TextBox txtInformation;
    }
    #endregion

}
