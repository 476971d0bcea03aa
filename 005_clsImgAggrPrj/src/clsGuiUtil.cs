using System;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    #region GUI 共通関数 (clsGuiUtil)
    /// <summary>
    /// GUI 共通関数
    /// </summary>
    public static partial class clsGuiUtil
    {
    }
    #endregion
}
