/*
 * About dialog that shows an application name, a version cut to three parts and two read-only memo
 * boxes, coloured and laid out at run time. The constructor calls Init after InitializeComponent
 * because Init repositions the designer-created controls from top to bottom. It places the memo
 * boxes first, then the Close button, then sets the form height. Memo lines may carry font tags
 * whose inner text is made italic after all tags are stripped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FileManager
{
    public partial class fmAbout : Form
    {
        #region "PrivateMember"
        private string _AppName = "";
        private string[] _AppVersion = null;
        private string[] _Memo = null;
        private string[] _Memo2 = null;

        #endregion

        #region "Constructor"
        public fmAbout(System.Drawing.Color clr, string app, string ver, string[] memo, string[] memo2 = null)
        {
            InitializeComponent();

            this._AppName = app;
            this._AppVersion = ver.Split('.');
            this._Memo = memo;
            // A null memo2 leaves _Memo2 null, which SetText treats as nothing to show. memo
            // itself must not be null, because Init reads its Length.
            if (null != memo2)
            {
                this._Memo2 = memo2;
            }

            Init(clr);

            this.Load();
        }
        #endregion

        #region EventMethod
        private void fmAbout_FormClosing(object sender, FormClosingEventArgs e)
        {
            GC.Collect();
        }

        private void fmAbout_Shown(object sender, EventArgs e)
        {
            btnClose.Focus();
        }

        #endregion

        #region PrivateMethod
        private void Init(System.Drawing.Color clrString)
        {
            this.SetTabIndex();

            lblApplication.ForeColor = clrString;
            lblVersion.ForeColor = clrString;

            //アプリケーション名.
            lblApplication.Text = _AppName;
            //アプリケーション名ラベルの左端を
            //アイコンの左端＋アイコンの横幅
            lblApplication.Left = pbxIcon.Left + pbxIcon.Width + 20;

            //文字列を整形 単独分はいらない
            lblVersion.Text = string.Format("Ver. {0}.{1}.{2}", _AppVersion[0], _AppVersion[1], _AppVersion[2]);
            //中央寄せ
            lblVersion.Left = (this.Width - lblVersion.Width) / 2;

            rtxtMemo.Left = 15;
            rtxtMemo.Top = 160;
            rtxtMemo.Width = this.Width - 50;
            rtxtMemo.SelectionAlignment = HorizontalAlignment.Center;

            rtxtMemo.Clear();
            SetText(rtxtMemo, HorizontalAlignment.Left, this._Memo);

            rtxtMemo.DetectUrls = true;

            // The height grows with the number of memo lines, two font sizes per line plus 20; 3
            // lines at size 9 give 3 * 18 + 20 = 74.
            rtxtMemo.Height = (int)((_Memo.Length * (rtxtMemo.Font.Size * 2)) + 20);

            rtxMemo2.Clear();

            rtxMemo2.Left = rtxtMemo.Left;
            // Each element is stacked below the one before it, 5 pixels after the first memo and
            // 10 before the button, so the final form height follows the content.
            rtxMemo2.Top = rtxtMemo.Top + rtxtMemo.Height + 5;
            rtxMemo2.Width = rtxtMemo.Width;

            SetText(rtxMemo2, HorizontalAlignment.Left, this._Memo2);

            rtxMemo2.DetectUrls = true;

            btnClose.Top = rtxMemo2.Top + rtxMemo2.Height + 10;
            btnClose.Left = (this.Width - btnClose.Width) / 2;

            // Event handlers are attached in code here, so Init must run only once or each handler
            // would fire twice.
            this.InitEvent();

            Height = btnClose.Top + btnClose.Height + 50;
        }

        private void InitEvent()
        {
            btnClose.Click += new EventHandler(this.btnClose_Click);
            this.rtxtMemo.LinkClicked += new LinkClickedEventHandler(this.rtxtMemo_LinkClicked);
            this.Shown += new EventHandler(this.fmAbout_Shown);
            this.FormClosing += new FormClosingEventHandler(this.fmAbout_FormClosing);
        }

        /// <summary>タブ設定</summary>
        private void SetTabIndex()
        {
            int index = 0;
            btnClose.TabIndex = index++;
        }

        private new void Load()
        {
        }

        private void SetText(RichTextBox rtx, HorizontalAlignment align, string[] arrMemo)
        {
            if (arrMemo == null)
            {
                return;
            }

            for (int i = 0; i < arrMemo.Length; i++)
            {
                // The alignment is set before each insertion so the new line takes it.
                rtx.SelectionAlignment = align;

                string sText = arrMemo[i];
                string[] arrItalic = GetItalicWord(ref sText);

                // Assigning SelectedText inserts at the caret and leaves it after the inserted
                // text, so lines are appended in order, each ending in CRLF.
                rtx.SelectedText = sText + "\r\n";

                if (0 < arrItalic.Length)
                {
                    for (int j = 0; j < arrItalic.Length; j++)
                    {
                        // The selection is saved so it can be restored after the italic search
                        // moves it, keeping later lines appended at the end.
                        int start = rtx.SelectionStart;
                        int length = rtx.SelectionLength;

                        // 検索キーワードを探して斜体設定
                        // Findする度にインデックスをずらしていって、次の場所を探し、斜体設定
                        int idx = 0;
                        // Find searches from idx to the end of the whole box and selects the
                        // match, so earlier lines are matched too. Adding Italic with OR keeps
                        // other styles and is harmless on text that is already italic. Moving idx
                        // one past each match start keeps the loop from finding the same match
                        // again.
                        while (true)
                        {
                            // 出てくるところをすべて探す
                            idx = rtx.Find(arrItalic[j], idx, RichTextBoxFinds.None);
                            if (idx < 0)
                            {
                                // 最後まで探し終わった。
                                break;
                            }

                            // 斜体にする
                            Font before = rtx.SelectionFont;
                            Font fontBold = new System.Drawing.Font(before.FontFamily, before.Size, before.Style | System.Drawing.FontStyle.Italic);
                            rtx.SelectionFont = fontBold;

                            before.Dispose();
                            fontBold.Dispose();

                            // 検索開始位置をずらす
                            idx += 1;
                        }

                        // Restores the saved selection so the next line is inserted where the
                        // previous one ended.
                        rtx.Select(start, length);
                    }
                }
            }
        }

        private string[] GetItalicWord(ref string retText)
        {
            List<string> listItalic = new List<string>();
            listItalic.Clear();

            // Collects the inner text of each <font ...italic>...</font> span. The lazy group
            // keeps separate spans apart, and Singleline lets a span cross line breaks.
            foreach (Match match in Regex.Matches(retText, @"<font\s+[^>]*italic>(?<italic>.*?)</font>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                listItalic.Add(match.Groups["italic"].Value);
            }

            // Every tag is then removed, so "see <font style=italic>Docs</font> now" leaves "see
            // Docs now" and returns "Docs" for italics.
            retText = System.Text.RegularExpressions.Regex.Replace(retText, @"<.*?>", string.Empty);

            return listItalic.ToArray();
        }
        #endregion

        #region EventMethod
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it was shown with ShowDialog and passes OK
            // back to the caller.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>リンクが押された時</summary>
        private void rtxtMemo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // The link text goes to Process.Start, which opens it with the shell's default
            // handler; only the first memo box has this handler attached.
            System.Diagnostics.Process.Start(e.LinkText);
        }
        #endregion
    }
}
