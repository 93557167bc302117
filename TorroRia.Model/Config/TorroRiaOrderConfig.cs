/*
 * An internal class with no members that carries only the XML root name TorroRia-order-config.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [XmlRootAttribute(ElementName = "TorroRia-order-config")]
    [Serializable]
    class TorroRiaOrderConfig
    {
    }
}
