/*
 * Maps a product-version XML element onto an object through XmlSerializer. The version, psversion
 * and index values come from attributes and the three URL prefixes from child elements. Components
 * comes from a nested components element that carries the component entries. DownloadInfoConfig's
 * constructor takes one such ComponentConfig together with a URL prefix string.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    /// <summary>
    /// 产品版本配置
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "product-version")]
    public  class ProductVersionConfig
    {
        private String version;

        [XmlAttribute(AttributeName = "version")]
        public String Version
        {
            get { return version; }
            set { version = value; }
        }
        private String psversion;

        /// <summary>
        /// 用于区分Classic3.0和rapidsharp
        /// </summary>
        [XmlAttribute(AttributeName = "psversion")]
        public String PSVersion
        {
            get { return psversion; }
            set { psversion = value; }
        }
        private String gaUrlPrefix;

        [XmlElement(ElementName = "ga-url-prefix")]
        public String GaUrlPrefix
        {
            get { return gaUrlPrefix; }
            set { gaUrlPrefix = value; }
        }

        private String ebfUrlPrefix;

        [XmlElement(ElementName = "ebf-url-prefix")]
        public String EbfUrlPrefix
        {
            get { return ebfUrlPrefix; }
            set { ebfUrlPrefix = value; }
        }


        private String publicUrlPrefix;

        [XmlElement(ElementName = "public-url-prefix")]
        public String PublicUrlPrefix
        {
            get { return publicUrlPrefix; }
            set { publicUrlPrefix = value; }
        }
        /// <summary>
        /// Initialised so that a document without a components element still yields an empty
        /// ComponentConfigs list rather than a null Components.
        /// </summary>
        private ComponentsConfig components = new ComponentsConfig();

        [XmlElement(ElementName = "components")]
        public ComponentsConfig Components
        {
            get { return components; }
            set { components = value; }
        }


        private String index;

        [XmlAttribute(AttributeName = "index")]
        public String Index
        {
            get { return index; }
            set { index = value; }
        }

    }
}
