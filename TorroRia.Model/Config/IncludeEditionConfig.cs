/*
 * Reads the edition-name attribute of an include-editions element into EditionName; there is no
 * other data or logic.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "include-editions")]
    public class IncludeEditionConfig
    {
        private String editionName;

        [XmlAttribute(AttributeName = "edition-name")]
        public String EditionName
        {
            get { return editionName; }
            set { editionName = value; }
        }

    }
}
