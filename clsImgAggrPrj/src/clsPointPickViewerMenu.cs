/*
 * XmlSerializer shapes for the external-tool menus: a menu has a name (menu_name) and a
 * custom_func list of func entries, and each entry holds a menu label, an exe and an args string.
 * A missing element is read as "" or as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace clsImgAggrPrj
{
    #region 外部ツールメニュー (clsPointPickViewerMenu)
    /// <summary>
    /// PointPickViewer の外部ツールメニュー 1 つ (system.xml の point_pick_viewer_menu/menu)
    /// </summary>
    public class clsPointPickViewerMenu
    {
        [XmlElement("menu_name")]
        public string MenuName { get; set; } = "";

        [XmlArray("custom_func")]
        [XmlArrayItem("func")]
        public List<clsCustomFunc> CustomFunc { get; set; } = new List<clsCustomFunc>();
    }

    /// <summary>
    /// メニュー項目 1 つ: 表示名, 起動する exe, 引数
    /// </summary>
    public class clsCustomFunc
    {
        [XmlElement("menu")]
        public string Menu { get; set; } = "";

        [XmlElement("exe")]
        public string Exe { get; set; } = "";

        [XmlElement("args")]
        public string Args { get; set; } = "";
    }
    #endregion
}
