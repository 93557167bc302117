/*
 * Reads the main-package-name attribute of one include-main-packages element; ProductConfig keeps
 * one entry per such element, in document order.
 */
using System;
using System.Xml.Serialization;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "include-main-packages")]
    public class IncludeMainPackageConfig
    {
        private String mainPackageName;
        [XmlAttribute(AttributeName = "main-package-name")]
        public String MainPackageName
        {
            get { return mainPackageName; }
            set { mainPackageName = value; }
        }


    }
}
