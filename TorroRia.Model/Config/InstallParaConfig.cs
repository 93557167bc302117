/*
 * Holds one install parameter as a key and a value, read from the para_key and para_value
 * attributes of an install-paras element. Lists of these belong to both ComponentConfig and
 * DownloadInfoConfig. ToString delegates to CommonUtil.GetAllFields.
 */
using TorroRia.Common.Util;
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "install-paras")]
    public class InstallParaConfig
    {
        private String paraName;

        /// <summary>
        /// Note the underscore attribute names, unlike the hyphenated names used elsewhere.
        /// </summary>
        [XmlAttribute(AttributeName = "para_key")]
        public String ParaName
        {
            get { return paraName; }
            set { paraName = value; }
        }
        private String paraValue;

        [XmlAttribute(AttributeName = "para_value")]
        public String ParaValue
        {
            get { return paraValue; }
            set { paraValue = value; }
        }

        public override string ToString()
        {
            return CommonUtil.GetAllFields(this);
        }
    }
}
