/*
 * Window-drag, clipboard and folder-drop helpers for the partial clsGuiUtil class. movePanel lets
 * a mouse-down on any control drag the whole form. getClipboardTextSingle turns clipboard text
 * into one column of trimmed first-cell values. txtDir_DragDrop fills a text box only from a
 * single existing folder.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    #region GUI 共通関数 (clsGuiUtil: AnalysisTool が使うもの)
    public static partial class clsGuiUtil
    {
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int HTCAPTION = 2;

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int iMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// パネルを掴んでウインドウを移動 (user32 の無い環境では何もしない)
        /// </summary>
        public static void movePanel(IntPtr hWnd)
        {
            // Any failure, such as a missing user32 entry point, is swallowed, so the drag simply
            // does nothing.
            try
            {
                Control ctl = Control.FromHandle(hWnd);
                // A child control's handle is replaced by its form's handle so the whole window
                // moves; a handle that maps to no Control is used as given.
                IntPtr hForm = (ctl != null && ctl.FindForm() != null) ? ctl.FindForm().Handle : hWnd;
                // The control's mouse capture is released before the caption message is sent, so
                // the move loop that the message starts can take the mouse.
                ReleaseCapture();
                SendMessage(hForm, WM_NCLBUTTONDOWN, (IntPtr)HTCAPTION, IntPtr.Zero);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// クリップボードのテキストを 1 列として (1 行 1 項目、行の最初の項目、末尾の空行なし)
        /// </summary>
        public static string[] getClipboardTextSingle()
        {
            string sText = Clipboard.ContainsText() ? Clipboard.GetText() : "";
            // CRLF is normalised and trailing newlines are dropped before splitting, so
            // "a\tb\r\nc\r\n" gives ["a\tb", "c"]; blank lines in the middle stay as empty items.
            string[] arrLine = sText.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            // Whitespace-only text gives an empty array rather than the single empty item that
            // Split would return.
            if (sText.Trim().Length == 0)
            {
                return new string[0];
            }
            for (int i = 0; i < arrLine.Length; i++)
            {
                // Only the text before the first tab is kept, trimmed: " a \tb" becomes "a".
                arrLine[i] = arrLine[i].Split('\t')[0].Trim();
            }
            return arrLine;
        }

        /// <summary>
        /// ドロップされたフォルダ (1 件) をテキストボックスへ
        /// </summary>
        public static void txtDir_DragDrop(TextBox txt, string[] arrDir)
        {
            // Nothing changes unless exactly one path was dropped and it is an existing folder, so
            // a dropped file is ignored.
            if (arrDir == null || arrDir.Length != 1 || !Directory.Exists(arrDir[0]))
            {
                return;
            }
            txt.Text = arrDir[0];
        }
    }
    #endregion
}
