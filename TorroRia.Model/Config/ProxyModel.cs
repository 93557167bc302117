/*
 * Proxy settings stored under proxy-config. Domain has no attribute, so it is written as an
 * element named Domain. IsTransFer and Url are XmlIgnore, so they exist only in memory and are
 * lost on a save and reload.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [XmlRootAttribute(ElementName = "proxy-config")]
    [Serializable]
    public class ProxyModel
    {
        [XmlElement(ElementName = "address")]
        public string Address { get; set; }
        [XmlElement(ElementName = "port")]
        public int Port { get; set; }
        [XmlElement(ElementName = "user-name")]
        public string UserName { get; set; }
        [XmlElement(ElementName = "password")]
        public string Password { get; set; }
        public string Domain { get; set; }
        [XmlIgnore]
        public bool IsTransFer { get; set; }
        [XmlIgnore]
        public string Url { get; set; }
    }
}
