using System;
using System.Xml.Serialization;

using clsImgAggrPrj;

namespace AzimuthalIntensityHistogram
{
    /// <summary>
    /// XMLシリアル化クラス：輝度方位分布設定情報
    /// </summary>
    [XmlRoot("az_config")]
    public class clsAzConfig : ICloneable
    {
        /// <summary>
        /// This is stored as the &lt;threshold&gt; element. When the element is absent from the
        /// file, the value stays 3.0, because the constructor runs before deserialization assigns
        /// properties.
        /// </summary>
        [XmlElement("threshold")] public double Significant { get; set; } = 3.0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public clsAzConfig()
        {
            this.Significant = 3.0;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~clsAzConfig()
        {
        }

        /// <summary>
        /// オブジェクトのコピーを行う(メンバ変数までコピー)
        /// </summary>
        /// <returns>コピーしたオブジェクト</returns>
        public clsAzConfig Clone()
        {
            // Only Significant is copied. A new member must be added here for Clone to keep it.
            clsAzConfig ret = new clsAzConfig()
            {
				Significant = this.Significant,
			};

            return ret;
        }
        /// <summary>
        /// オブジェクトのコピーを行う(メンバ関数)
        /// </summary>
        /// <returns>コピーしたオブジェクト</returns>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
