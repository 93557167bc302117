/*
 * Holds a name, description and target read from a help-info element's children. ComponentConfig
 * exposes it through its HelpInfo property, initialised to an empty instance.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "help-info")]
    public class HelpInfoConfig
    {
        private String name;

        [XmlElement(ElementName = "name")]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        private String description;

        [XmlElement(ElementName = "description")]
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
        private String target;

        [XmlElement(ElementName = "target")]
        public String Target
        {
            get { return target; }
            set { target = value; }
        }
    }
}
