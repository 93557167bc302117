/*
 * Gathers the repeated component elements of a components element into a list;
 * ProductVersionConfig holds one instance. The list starts empty, so an element with no component
 * children gives an empty list, not null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "components")]
    public class ComponentsConfig
    {

        private List<ComponentConfig> componentConfigs = new List<ComponentConfig>();

        [XmlElement(ElementName = "component")]
        public List<ComponentConfig> ComponentConfigs
        {
            get { return componentConfigs; }
            set { componentConfigs = value; }
        }
    }

}
