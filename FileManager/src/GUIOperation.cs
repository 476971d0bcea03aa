/*
 * Provides a static helper that reads the text of a path text box and a name text box into local
 * strings.
 */
using System.Windows.Forms;

namespace FileManager
{
    public class GUIOperation
    {
        #region コントロールへの処理
        /// <summary>
        /// 名前テキストをpath + \\ + 名称.拡張子に変更
        /// </summary>
        /// <param name="txtPath"></param>
        /// <param name="txtName"></param>
        public static void SetNameTxtFullPath(TextBox txtPath, TextBox txtName)
        {
            string sPath = txtPath.Text;
            string sName = txtName.Text;
        }
        #endregion

    }
}
