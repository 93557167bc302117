/*
 * Names one individual component and its version as two attributes of an
 * include-individual-components element; ComponentConfig keeps one of these for each such element.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "include-individual-components")]
    public class IncludeIndividualComponentConfig
    {
        private String individualcomponentName;

        /// <summary>
        /// The hyphenated attribute names must match the XML exactly, since XML names are
        /// case-sensitive.
        /// </summary>
        [XmlAttribute(AttributeName = "individual-component-name")]
        public String IndividualComponentName
        {
            get { return individualcomponentName; }
            set { individualcomponentName = value; }
        }

        private String individualcomponentVersion;

        [XmlAttribute(AttributeName = "individual-component-version")]
        public String IndividualcomponentVersion
        {
            get { return individualcomponentVersion; }
            set { individualcomponentVersion = value; }
        }

    }
}
