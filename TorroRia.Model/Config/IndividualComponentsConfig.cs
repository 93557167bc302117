/*
 * Reads an individual-components element whose individual-component children each become an
 * IndividualComponentConfig. Each entry accepts every ComponentConfig attribute and element, plus
 * a start file name and a parent path, the same two values DownloadInfoConfig carries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "individual-components")]
    public class IndividualComponentsConfig
    {
        /// <summary>
        /// Because XmlElement sits on the list itself, the children appear directly under
        /// individual-components with no wrapper element. An element with none leaves the list
        /// empty.
        /// </summary>
        private List<IndividualComponentConfig> individualcomponentConfigs = new List<IndividualComponentConfig>();

        [XmlElement(ElementName = "individual-component")]
        public List<IndividualComponentConfig> IndividualComponentConfigs
        {
            get { return individualcomponentConfigs; }
            set { individualcomponentConfigs = value; }
        }
    }
    [Serializable]
    [XmlRoot(ElementName = "individual-component")]
    public class IndividualComponentConfig : ComponentConfig
    {
        private String startFileName;

        [XmlElement(ElementName = "start-file-name")]
        public String StartFileName
        {
            get { return startFileName; }
            set { startFileName = value; }
        }

        private string parentPath;
        [XmlElement(ElementName = "parent-path")]
        public string ParentPath
        {
            get { return parentPath; }
            set { parentPath = value; }
        }

    }
}
