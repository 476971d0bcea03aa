/*
 * Maps the ana_system XML file to settings: the autorg executable path, the maximum plot count and
 * the Guinier view range. XmlSerializer builds the object through the parameterless constructor,
 * so any element missing from the file keeps the default set there.
 */
using System;
using System.Xml.Serialization;

namespace NorleTor
{
    /// <summary>
    /// 解析システム情報を管理するクラス
    /// </summary>
    [XmlRoot("ana_system")]
    public class clsAnaSystemConfig : ICloneable
    {
        [XmlElement("autorg_exe")]
        public string AutorgExe { get; set; }

        [XmlElement("analysis_max_plot")]
        public int AnalysisMaxPlot { get; set; }

        [XmlElement("guinier_view_min")]
        public double GuinierViewMin { get; set; }

        [XmlElement("guinier_view_max")]
        public double GuinierViewMax { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsAnaSystemConfig()
        {
            this.AutorgExe = "";
            // Defaults are up to 300 plots and a Guinier view from 0.0000 to 0.0050.
            this.AnalysisMaxPlot = 300;
            this.GuinierViewMin = 0.0000d;
            this.GuinierViewMax = 0.0050d;
        }

        /// <summary>
        /// ディープコピー。
        /// </summary>
        /// <returns></returns>
        public clsAnaSystemConfig Clone()
        {
            clsAnaSystemConfig cCls = null;

            cCls = new clsAnaSystemConfig();

            // Every field is a string or a value type, so the copy shares nothing mutable with the
            // original.
            cCls.AutorgExe = this.AutorgExe;
            cCls.AnalysisMaxPlot = this.AnalysisMaxPlot;
            cCls.GuinierViewMin = this.GuinierViewMin;
            cCls.GuinierViewMax = this.GuinierViewMax;

            return cCls;
        }

        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
