/*
 * Describes one product edition for XML (de)serialization: an index held as an attribute on
 * product-edition, a name, an edition name, and the components the edition includes. Plain get/set
 * properties over fields, with no logic.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [XmlRootAttribute(ElementName = "product-edition")]
    [Serializable]
    public class ProductEditionConfig
    {
        /// <summary>
        /// Kept as a string attribute, so nothing here checks that the index is numeric or unique.
        /// </summary>
        private string index;

        [XmlAttributeAttribute(AttributeName = "index")]
        public string Index
        {
            get { return index; }
            set { index = value; }
        }

        private string name;

        [XmlElement(ElementName = "name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string editionName;

        [XmlElement(ElementName = "edition-name")]
        public string EditionName
        {
            get { return editionName; }
            set { editionName = value; }
        }

        /// <summary>
        /// Starts as an empty list. On deserialization each include-components element is appended
        /// as one item, with no wrapper element, so a missing element leaves an empty list rather
        /// than null.
        /// </summary>
        private List<IncludeComponentConfig> includeComponents = new List<IncludeComponentConfig>();

        [XmlElement(ElementName = "include-components")]
        public List<IncludeComponentConfig> IncludeComponents
        {
            get { return includeComponents; }
            set { includeComponents = value; }
        }
    }
}
