/*
 * Shared WinForms helpers: count labels that turn red for counts other than zero, focus tinting
 * for inputs and grids, a folder picker, and painting suspension through the Windows WM_SETREDRAW
 * message sent with user32 SendMessage. BeginUpdate and EndUpdate work per control and must be
 * called in pairs. FormRedrawSuspension does the same for a whole form as an IDisposable, used in
 * a using block directly or through the Batch extension method. The ControlSetColor overloads
 * chain: the count overload colours the label, then applies the focus overload to every direct
 * child of a second control.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FileManager
{
	#region クラス活用 (clsGuiUtil)
	/// <summary>
	/// フォームのドキュメント
	/// </summary>
	public partial class clsGuiUtil
	{

        /// <summary>
        /// Writes "count name", using the singular for any count up to 1, so 0 reads "0 item" and 3
        /// reads "3 items", then colours the label. Nothing happens unless both controls are
        /// non-null.
        /// </summary>
        public static void lblNum_SetText(Control ctl , Control ctlChk, int iNum,string sSingularName, string sPluralName, bool bEqual)
        {
            if (ctl != null && ctlChk != null)
            {
                string sText = sSingularName;
                if (iNum > 1)
                {
                    sText = sPluralName;
                }
                ctl.Text = string.Format("{0} {1}", iNum, sText);
                ControlSetColor(ctl, ctlChk, iNum, bEqual);
            }
        }
        /// <summary>
        /// Shorthand with bEqual false, so the label turns red for any count of 1 or more.
        /// </summary>
        public static void lblFileNum_SetText(Control ctl, Control ctlChk, int iNum)
        {
            lblFileNum_SetText(ctl, ctlChk, iNum, false);
        }
        /// <summary>
        /// Same as lblNum_SetText with the fixed words "file" and "files".
        /// </summary>
        public static void lblFileNum_SetText(Control ctl, Control ctlChk, int iNum, bool bEqual)
        {
            if (ctl != null && ctlChk != null)
            {
                string sText = "file";
                if (iNum > 1)
                {
                    sText = "files";
                }
                ctl.Text = string.Format("{0} {1}", iNum, sText);
                ControlSetColor(ctl, ctlChk, iNum, bEqual);
            }
        }

        /// <summary>
        /// Sends WM_SETREDRAW with wParam 0 so each control stops painting; every call must be
        /// matched by EndUpdate on the same controls, or they stay unpainted.
        /// </summary>
        public static void BeginUpdate(params Control[] ctls)
        {
            foreach (Control ctl in ctls)
            {
                SendMessage(ctl.Handle, WM_SETREDRAW, (IntPtr)new System.Int32(), IntPtr.Zero);
            }
        }

        public static void EndUpdate(params Control[] ctls)
        {
            foreach (Control ctl in ctls)
            {
                // wParam 1 turns painting back on; the Refresh is needed because nothing was
                // painted while it was off.
                SendMessage(ctl.Handle, WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
                ctl.Refresh();
            }
        }

        /// <summary>
        /// フォルダ選択
        /// </summary>
        /// <param name="path"></param>
        /// <param name="retPathStr"></param>
        public static void SelectFolder(string path, ref string retPathStr)
        {
            // retPathStr stays empty unless the user confirms with OK. An empty starting path
            // opens the dialog at the user's Documents folder.
            retPathStr = "";

            SendKeys.Send("{ESC}");
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.SelectedPath = path;
            // 初期表示するフォルダを設定する
            if (path.Length != 0)
            {
                fbd.SelectedPath = path;
            }
            else
            {
                fbd.SelectedPath = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
            // ダイアログの説明文を指定する
            fbd.Description = "Please select a folder.";
            DialogResult ret;
            ret = fbd.ShowDialog();
            if (ret == DialogResult.OK)
            {
                retPathStr = fbd.SelectedPath;
            }
            fbd.Dispose();
        }

        #region control共通イベント

        public static void control_Enter(object sender, EventArgs e)
        {
            ControlSetColor((Control)sender, true);
        }
        public static void control_Leave(object sender, EventArgs e)
        {
            ControlSetColor((Control)sender, false);
        }
        /// <summary>
        /// Accepts file drops only when the sender's runtime type name is exactly "TextBox". Any
        /// other sender, including a DataGridView using this handler, gets DragDropEffects.None, so
        /// the drop is refused.
        /// </summary>
        public static void control_DragEnter(object sender, DragEventArgs e)
        {
            // ドラッグされたデータ形式を調べ、ファイルのときはリンクと指定する
            if (e.Data.GetDataPresent(DataFormats.FileDrop) && sender.GetType().Name.Equals("TextBox"))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        #endregion

        /// <summary>
        /// 色制御(自動)
        /// </summary>
        /// <param name="ctlSrc"></param>
        /// <param name="ctlChk"></param>
        /// <param name="iNum"></param>
        public static void ControlSetColor(Control ctlSrc, Control ctlChk, int iNum)
        {
            ControlSetColor(ctlSrc, ctlChk, iNum, false);
        }
        /// <summary>
        /// With bEqual true, the label is red for any nonzero count and black for 0. With bEqual
        /// false, it is red from 1 up and black for 0 or less, so the two only differ for negative
        /// counts. Each direct child of ctlChk is then recoloured by whether GetControlFocus finds
        /// it focused.
        /// </summary>
        public static void ControlSetColor(Control ctlSrc, Control ctlChk, int iNum, bool bEqual)
        {
            if (ctlSrc != null && ctlChk != null)
            {
                if (bEqual)
                {
                    if (iNum == 0)
                    {
                        ctlSrc.ForeColor = Color.FromArgb(0, 0, 0);
                    }
                    else
                    {
                        ctlSrc.ForeColor = Color.FromArgb(255, 0, 0);
                    }
                }
                else
                {
                    if (iNum < 1)
                    {
                        ctlSrc.ForeColor = Color.FromArgb(0, 0, 0);
                    }
                    else
                    {
                        ctlSrc.ForeColor = Color.FromArgb(255, 0, 0);
                    }
                }

                // for control
                for (int ii = 0; ii < ctlChk.Controls.Count; ii++)
                {
                    ControlSetColor(ctlChk.Controls[ii], GetControlFocus(ctlChk.Controls[ii]));
                }
            }
        }
        /// <summary>
        /// Enabled controls get the focus tint or white. Text boxes also get the normal text
        /// colour, and grids copy the back colour into their cell style and background. Disabled
        /// controls get a white background, and text boxes get the greyed text colour. Other
        /// controls keep their text colour.
        /// </summary>
        public static void ControlSetColor(Control ctl, bool bFocus)
        {
            if (ctl != null)
            {
                // 色付け
                if (ctl.Enabled)
                {
                    if (bFocus)
                    {
                        ctl.BackColor = Color.FromArgb(255, 255, 204);
                    }
                    else
                    {
                        ctl.BackColor = Color.FromArgb(255, 255, 255);
                    }
                    // 文字色（DGVVは非該当）
                    if (ctl is TextBox)
                    {
                        ctl.ForeColor = Color.FromArgb(26, 26, 26);
                    }
                    else if (ctl is DataGridView)
                    {
                        ((DataGridView)ctl).DefaultCellStyle.BackColor = ctl.BackColor;
                        ((DataGridView)ctl).BackgroundColor = ctl.BackColor;
                    }

                }
                else
                {
                    ctl.BackColor = Color.FromArgb(255, 255, 255);
                    if (ctl is TextBox)
                    {
                        ctl.ForeColor = Color.FromArgb(124, 124, 124);
                    }
                    else if (ctl is DGVNumericTextBox)
                    {
                        ctl.ForeColor = Color.FromArgb(124, 124, 124);
                    }
                    else if (ctl is DataGridView)
                    {
                        ((DataGridView)ctl).DefaultCellStyle.BackColor = ctl.BackColor;
                        ((DataGridView)ctl).BackgroundColor = ctl.BackColor;
                    }
                }
            }
        }

        /// <summary>
		/// 子コントロールフォーカス検索
		/// </summary>
		/// <param name="ctl"></param>
		/// <returns></returns>
		public static bool GetControlFocus(Control ctl)
        {
            // Checks in order: a Label drawn in opaque white, or any Button, never counts, and a
            // control containing the focus does. A grid also counts when it has rows and at least
            // one selected row, even without focus.
            bool bRes = false;
            if (ctl != null)
            {
                // if clear ignore(control passes are clear )
                if (GetClearParseForeColor(ctl))
                {
                    bRes = false;
                }
                // typeがButtonは対象外にする―
                else if (ctl is Button)
                {
                    bRes = false;
                }
                else if (ctl.ContainsFocus)
                {
                    bRes = true;
                }
                else if (ctl is DataGridView)
                {
                    DataGridView dgv = (DataGridView)ctl;
                    if (dgv.RowCount > 0)
                    {
                        if (dgv.SelectedRows.Count > 0)
                        {
                            bRes = true;
                        }
                    }
                }

            }
            return bRes;
        }
        /// <summary>
        /// Clear 
        /// </summary>
        /// <param name="ctl"></param>
        /// <returns></returns>
        private static bool GetClearParseForeColor(Control ctl)
        {
            // True only for a Label whose text colour is opaque white, with all four ARGB bytes at
            // 255.
            bool bRes = false;
            if (ctl is Label)
            {
                if (ctl.ForeColor.R == 255 &&
                    ctl.ForeColor.G == 255 &&
                    ctl.ForeColor.B == 255 &&
                    ctl.ForeColor.A == 255)
                {
                    bRes = true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// 数値テキストボックス共通のフォーカス取得処理
        /// </summary>
        /// <param name="sender">呼び出し元オブジェクト</param>
        /// <param name="e">フォーカス取得時イベント引数</param>
        public static void ntb_Enter(object sender, EventArgs e)
        {
            // Same tinting as control_Enter, for numeric inputs.
            ControlSetColor((Control)sender, true);
        }
        /// <summary>
        /// 数値テキストボックス共通のフォーカス解放処理
        /// </summary>
        /// <param name="sender">呼び出し元オブジェクト</param>
        /// <param name="e">フォーカス解放時イベント引数</param>
        public static void ntb_Leave(object sender, EventArgs e)
        {
            ControlSetColor((Control)sender, false);
        }


        #region 描画抑止機能

        private const int WM_SETREDRAW = 11;

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        #endregion
    }
    #endregion
    #region クラス活用 (clsExtendedMethod(制御ロジックが拡張メソッドらしい,ロジックの抽象化))
    /// <summary>
	/// Form拡張メソッドの提供
	/// </summary>
	public static partial class clsExtendedMethod
    {
        /// <summary>
        /// 描画抑止空間
        /// </summary>
        /// <param name="form"></param>
        /// <param name="action"></param>
        public static void Batch(this Form form, Action action)
        {
            // The using block turns form painting off around action and back on afterwards, even
            // when action throws.
            using (new FormRedrawSuspension(form))
            {
                action();
            }
        }
    }
    #endregion

    #region クラス活用 (clsFormRedrawSuspension(デバイスコンテキストの取得)
    /// <summary>
	/// 描画抑止空間クラス
	/// </summary>
	public class FormRedrawSuspension : DeviceContextOperation
    {
        private static readonly uint RawMessage = 11; // WM_SETREDRAW

        /// <summary>
        /// Windowsメッセージの送信
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="dMsg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <returns></returns>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint dMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 描画抑止
        /// </summary>
        /// <param name="form"></param>
        public FormRedrawSuspension(Form form) : base(form)
        {
            // The base constructor runs first and keeps the form, which Dispose uses to turn
            // painting back on.
            SendMessage(form.Handle, RawMessage, (IntPtr)0, IntPtr.Zero);
        }

        /// <summary>
        /// 描画有効
        /// </summary>
        public override void Dispose()
        {
            // Painting is enabled before base.Dispose invalidates the form and its children, so
            // the invalidation leads to an actual repaint.
            SendMessage(targetControl.Handle, RawMessage, (IntPtr)1, IntPtr.Zero);
            base.Dispose();
        }
    }
    #endregion
    #region クラス活用 (clsDeviceContextOperation  デバイスコンテキスト処理)
    public class DeviceContextOperation : IDisposable
    {
        protected readonly Control targetControl;

        /// <summary>
        /// 描画抑止空間
        /// </summary>
        /// <param name="control"></param>
        public DeviceContextOperation(Control control)
        {
            // Kept so Dispose can invalidate the same control.
            targetControl = control;
        }

        /// <summary>
        /// 再描画
        /// </summary>
        public virtual void Dispose()
        {
            // Invalidate(true) marks the control and all its child controls for repainting.
            targetControl.Invalidate(true);
        }
    }
    #endregion

}
