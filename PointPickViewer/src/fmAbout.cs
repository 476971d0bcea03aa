using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PointPickViewer
{
    public partial class fmAbout : Form
    {

        private string[] VERSION;
        private string[] MEMO;
        private string[] MEMO2;
        private string APPLICATION = "";

        //*******************************************************
        // コンストラクタ
        //*******************************************************
        public fmAbout(Color clr, string app, string ver, string[] memo, string[] memo2 = null)
        {
            InitializeComponent();

            APPLICATION = app;
            VERSION = ver.Split('.');
            MEMO = memo;
            // With no memo2, MEMO2 stays null and SetText leaves rtxMemo2 empty.
            if (!(memo2 is null)) { MEMO2 = memo2; }
            // Init needs APPLICATION, VERSION and MEMO already set.
            Init(clr);
            Load();
        }

        //*******************************************************
        // ウィンドウが閉じられる前に発生するイベント
        //*******************************************************
        private void fmAbout_FormClosing(object sender, FormClosingEventArgs e)
        {
            //インスタンスを破棄
            System.GC.Collect();
        }

        //*******************************************************
        // 表示イベント
        //*******************************************************
        private void fmAbout_Shown(object sender, EventArgs e)
        {
            // Focus is set on Shown because a control cannot take focus before the form is
            // visible.
            btnClose.Focus();
        }

        //********************************************************
        // 初期化
        //********************************************************
        private void Init(Color clrString)
        {

            //Tabインデックスを指定
            SetTabIndex();

            //フォントの色を指定
            lblApplication.ForeColor = clrString;
            lblVersion.ForeColor = clrString;

            //Iconの位置指定
            pbxIcon.Left = (this.Width - pbxIcon.Width) / 2;

            //Applicationの情報を表示する
            //application
            lblApplication.Text = APPLICATION;
            // The label is AutoSize, so its Width matches the new Text only after Text is set.
            // Centering has to come after that.
            lblApplication.Left = (this.Width - lblApplication.Width) / 2;
            lblApplication.Top = pbxIcon.Top + pbxIcon.Height + 10;

            //Version
            lblVersion.Text = "Ver. " + VERSION[0] + "." + VERSION[1] + "." + VERSION[2];
            lblVersion.Left = (this.Width - lblVersion.Width) / 2;
            lblVersion.Top = lblApplication.Top + lblApplication.Height + 5;

            //Memo
            rtxtMemo.Left = 15;
            rtxtMemo.Top = lblVersion.Top + lblVersion.Height + 15;
            rtxtMemo.Width = this.Width - 50;
            rtxtMemo.Clear();
            SetText(rtxtMemo, HorizontalAlignment.Center, MEMO);
            rtxtMemo.DetectUrls = true;
            // Estimates two font sizes per memo line plus 20. For example, 3 lines at 9 gives
            // 3*18+20 = 74. memo must not be null here, even though SetText accepts null.
            rtxtMemo.Height = (int)((MEMO.Length) * (rtxtMemo.Font.Size * 2f) + 20);

            //Memo2
            rtxMemo2.Clear();
            rtxMemo2.Left = rtxtMemo.Left;
            // rtxMemo2 keeps its designer height, and the button top set below lands 25 below its
            // bottom (5 + 30 - 5... i.e. rtxtMemo bottom + 5 + rtxMemo2 height + 25).
            rtxMemo2.Top = rtxtMemo.Top + rtxtMemo.Height + 5;
            rtxMemo2.Width = rtxtMemo.Width;
            SetText(rtxMemo2, HorizontalAlignment.Left, MEMO2);
            rtxMemo2.DetectUrls = true;

            //ボタン
            btnClose.Top = rtxtMemo.Top + rtxtMemo.Height + rtxMemo2.Height + 30;
            btnClose.Left = (this.Width - btnClose.Width) / 2;

            //イベント
            InitEvent();

            //メイン画面サイズを設定
            this.Height = btnClose.Top + btnClose.Height + 50;

        }

        //****************************************************
        // イベントの初期化
        //****************************************************
        private void InitEvent()
        {
            // Called once from the constructor. A second call would attach each handler twice.
            btnClose.Click += btnClose_Click;
            rtxtMemo.LinkClicked += rtxtMemo_LinkClicked;
            this.Shown += fmAbout_Shown;
            this.FormClosing += fmAbout_FormClosing;

        }

        //****************************************************
        // タブインデックス設定
        //****************************************************
        private void SetTabIndex()
        {
            int n = 0;

            // Only btnClose is numbered here, and n++ gives it 0.
            btnClose.TabIndex = n++;
        }

        //****************************************************
        // 表示データロード（必要データのみ）
        //****************************************************
        private void Load()
        {
        }

        //**************************************************
        // RichTextBoxに文字情報をセットする（イタリック対応）
        //**************************************************
        private void SetText(RichTextBox rtx, HorizontalAlignment align, string[] arrMemo)
        {
            // A null array leaves the box as cleared.
            if (arrMemo is null) { return; }

            for (int i = 0; i < arrMemo.Length; i++)
            {
                // Set before inserting so the new paragraph takes this alignment.
                rtx.SelectionAlignment = align;
                string txt = arrMemo[i];
                string[] tmpitalic = GetItalicWord(ref txt);
                rtx.SelectedText = txt + "\r\n";
                if (tmpitalic.Length > 0)
                {
                    for (int j = 0; j < tmpitalic.Length; j++)
                    {
                        // The selection is the caret after the inserted line. Restoring it keeps
                        // the next insert at the end.
                        int saveStart = rtx.SelectionStart;
                        int saveLength = rtx.SelectionLength;
                        int start = 0;
                        while (true)
                        {
                            // Find selects the match, so SelectionFont below applies to it. It
                            // searches the whole box, so the word is italicized wherever it
                            // occurs, earlier lines included. Returns -1 when no match remains.
                            start = rtx.Find(tmpitalic[j], start, RichTextBoxFinds.None);
                            if (start < 0)
                            {
                                break;
                            }

                            Font f = rtx.SelectionFont;
                            Font f1 = new Font(f.FontFamily, f.Size, f.Style | FontStyle.Italic);
                            // The box keeps using the fonts it is given (Mono's RichTextBox holds the
                            // Font object), so neither is disposed here.
                            rtx.SelectionFont = f1;

                            // Moves past the match start, otherwise Find would return the same
                            // match forever.
                            start += 1;
                        }
                        rtx.Select(saveStart, saveLength);
                    }
                }
            }
        }

        /// <summary>
        /// 指定の文字列（リッチテキストボックスにイタリックを指定）を取得処理
        /// </summary>
        /// <param name="retText"></param>
        /// <returns></returns>
        private string[] GetItalicWord(ref string retText)
        {
            List<string> tmpList = new List<string>();
            tmpList.Clear();
            // For example, "see <font style=italic>abc</font> now" yields ["abc"] and the text
            // "see abc now".
            MatchCollection mcColection = Regex.Matches(retText,
                "<font\\s+[^>]*italic>(?<italic>.*?)</font>", RegexOptions.IgnoreCase | RegexOptions.Singleline);

            foreach (Match m in mcColection)
            {
                tmpList.Add(m.Groups["italic"].Value);
            }
            // Strips every tag, not only font tags. The italic words stay in the text so Find can
            // locate them.
            retText = Regex.Replace(retText, ("<.*?>"), string.Empty);

            return tmpList.ToArray();
        }

        //*******************************************************
        // ボタンクリックイベント
        //*******************************************************
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a form shown with ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void rtxtMemo_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }

    }
}
