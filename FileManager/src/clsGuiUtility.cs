/*
 * WinForms helpers shared by the forms. They pause and resume a control's redraw through
 * SendMessage, clear DataGridView selection and rows while tolerating null grids, and start a
 * window move with a system command. They also set count labels to a "---" placeholder or a count
 * string, optionally right-aligned to an edge. EndUpdate is the counterpart of BeginUpdate: it
 * re-enables redraw and repaints.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FileManager
{
    partial class clsGuiUtil
    {
        #region APIの定義
        //メッセージ

        //定義値
        const int WM_SYSCOMMAND = 0x0112; //システムコマンドメッセージID
        const int SC_MOVE = 0xF010;  // WindowをDragで動かす時のメッセージ
        const int SC_SIZE = 0xF000;  // Window Sizeを変更する時のメッセージ

        //メッセージ送信
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        //マウスキャプチャの設定
        [DllImport("User32.dll")]
        public static extern bool SetCapture(IntPtr hWnd);

        //マウスキャプチャの解放
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        #endregion

        const string DEF_STR = "---";

        public static void BeginUpdate(Control control)
        {
            // Sends WM_SETREDRAW with wParam 0 so the control stops repainting until EndUpdate
            // sends 1.
            SendMessage(control.Handle, WM_SETREDRAW, 0, 0);
        }

        public static void EndUpdate(Control control)
        {
            // Any exception from re-enabling redraw or from the refresh is ignored.
            try
            {
                SendMessage(control.Handle, WM_SETREDRAW, 1, 0);
                control.Refresh();
            }
            catch (Exception)
            {
            }
        }

        public static void dgv_Leave(object sender, EventArgs e)
        {
            // sender is cast directly, so this handler only suits DataGridView controls.
            dgv_ClearSelection((DataGridView)sender);
        }

        public static void dgv_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        public static void dgv_ClearSelection(DataGridView dgv)
        {
            if (dgv != null)
            {
                dgv.ClearSelection();
                // Setting CurrentCell to null also drops the current cell, which ClearSelection
                // alone keeps.
                dgv.CurrentCell = null;
            }
        }

        public static void dgv_Clear(DataGridView dg)
        {
            if (dg != null)
            {
                if (0 < dg.Rows.Count)
                {
                    dg.Rows.Clear();
                }
            }
        }

        /// <summary>
        /// Takes and releases mouse capture on the handle, then sends WM_SYSCOMMAND with a value
        /// derived from SC_MOVE. SendMessage returns only after the window has processed it.
        /// </summary>
        public static void movePanel(IntPtr pPnlHandle)
        {
            //マウスをキャプチャー
            SetCapture(pPnlHandle);

            //キャプチャー画面から開放
            ReleaseCapture();

            //移動を通知
            SendMessage(pPnlHandle, WM_SYSCOMMAND, SC_MOVE + 2, 0);
        }

        /// <summary>ファイル数ラベルテキスト設定</summary>
        public static void lblFileNum_SetText(Label lbl, int iFileNum, bool bDef)
        {
            string sText = DEF_STR;

            if (!bDef)
            {
                sText = clsCommonUtil.GetFileNumStr(iFileNum);
            }

            lbl.Text = sText;
        }
        public static void lblFileNum_SetText(Label lbl, int iLeftEnd, int iFileNum, bool bDef)
        {
            lblFileNum_SetText(lbl, iFileNum, bDef);
            // Right-aligns the label using the width it has after its new text is set; an edge at
            // 300 and a width of 60 give Left 240.
            lbl.Left = iLeftEnd - lbl.Width;
        }
        public static void lblFileNum_SetText(Label lbl, Control ctrlLeftEnd, int iFileNum, bool bDef)
        {
            // The edge is the right side of ctrlLeftEnd, its Left plus Width.
            int iLeft = ctrlLeftEnd.Left + ctrlLeftEnd.Width;

            lblFileNum_SetText(lbl, iLeft, iFileNum, bDef);
        }

        /// <summary>数ラベルテキスト設定</summary>
        public static void lblNum_SetText(Label lbl, int iNum, string sSingle, string sMulti, bool bDef)
        {
            // With bDef true the label shows DEF_STR instead of a count.
            string sText = DEF_STR;

            if (!bDef)
            {
                sText = clsCommonUtil.GetCountNumStr(iNum, sSingle, sMulti);
            }

            lbl.Text = sText;
        }
        public static void lblNum_SetText(Label lbl, int iLeftEnd, int iNum, string sSingle, string sMulti, bool bDef)
        {
            lblNum_SetText(lbl, iNum, sSingle, sMulti, bDef);
            lbl.Left = iLeftEnd - lbl.Width;
        }
        public static void lblNum_SetText(Label lbl, Control ctrl, int iNum, string sSingle, string sMulti, bool bDef)
        {
            int iLeft = ctrl.Left + ctrl.Width;

            lblNum_SetText(lbl, iLeft, iNum, sSingle, sMulti, bDef);
        }

        public static void lstFile_SetItem(ListBox lst, string[] arrFile, bool bPath)
        {
            lst.Items.Clear();

            // The list is always cleared first, so a null array leaves it empty. With bPath false
            // each entry is reduced by clsCommonUtil.GetFileName before it is added.
            if (arrFile != null)
            {
                string sFile = "";
                for (int i = 0; i < arrFile.Length; i++)
                {
                    sFile = arrFile[i];

                    if (!bPath)
                    {
                        sFile = clsCommonUtil.GetFileName(sFile);
                    }

                    lst.Items.Add(sFile);
                }
            }
        }
    }
}
