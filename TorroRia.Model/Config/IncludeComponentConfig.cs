/*
 * Reads one include-components element with two attributes, an include value and a component name,
 * both kept as raw strings. ProductConfig lists one of these per element.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "include-components")]
    public class IncludeComponentConfig
    {
        private String include;

        [XmlAttribute(AttributeName = "include")]
        public String Include
        {
            get { return include; }
            set { include = value; }
        }
        private String componentName;
        [XmlAttribute(AttributeName = "component-name")]
        public String ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }
    }
}
