/*
 * Describes one product from a product element: an index attribute, names, a description, two
 * address strings and an include-config value. It also holds two lists, built from repeated child
 * elements, naming included components and main packages. The DisplayName attributes label four
 * properties for components that read System.ComponentModel metadata. Nothing is checked or
 * derived; absent elements leave strings null and lists empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "product")]
    public class ProductConfig
    {
        private String index;

        [XmlAttribute(AttributeName = "index")]
        public String Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// Name, ProductSubName and ProductName come from three distinct elements, with no fallback
        /// from one to another.
        /// </summary>
        private String name;

        [XmlElement(ElementName = "name")]
        [DisplayName("Name")]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        private String productSubName;

        [XmlElement(ElementName = "product-sub-name")]
        public String ProductSubName
        {
            get { return productSubName; }
            set { productSubName = value; }
        }

        private String productName;

        [XmlElement(ElementName = "product-name")]
        public String ProductName
        {
            get { return productName; }
            set { productName = value; }
        }

        private String description;

        [XmlElement(ElementName = "description")]
        [DisplayName("Description")]
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
        private String releaseNoteAddress;

        [XmlElement(ElementName = "release-note-address")]
        [DisplayName("Release-Note URL")]
        public String ReleaseNoteAddress
        {
            get { return releaseNoteAddress; }
            set { releaseNoteAddress = value; }
        }
        private String systemRequirementsAddress;

        [XmlElement(ElementName = "system-requirements-address")]
        [DisplayName("System-Requirements URL")]
        public String SystemRequirementsAddress
        {
            get { return systemRequirementsAddress; }
            set { systemRequirementsAddress = value; }
        }
        /// <summary>
        /// Held as a single string; this class neither loads nor interprets it.
        /// </summary>
        private String includeConfig;

        [XmlElement(ElementName = "include-config")]
        public String IncludeConfig
        {
            get { return includeConfig; }
            set { includeConfig = value; }
        }

        /// <summary>
        /// Each include-components element directly under product adds one IncludeComponentConfig,
        /// in document order.
        /// </summary>
        private List<IncludeComponentConfig> includeComponents = new List<IncludeComponentConfig>();

        [XmlElement(ElementName = "include-components")]
        public List<IncludeComponentConfig> IncludeComponents
        {
            get { return includeComponents; }
            set { includeComponents = value; }
        }
        /// <summary>
        /// Same repeated form for include-main-packages; the list stays empty when none appear.
        /// </summary>
        private List<IncludeMainPackageConfig> includeMainPackages = new List<IncludeMainPackageConfig>();

        [XmlElement(ElementName = "include-main-packages")]
        public List<IncludeMainPackageConfig> IncludeMainPackages
        {
            get { return includeMainPackages; }
            set { includeMainPackages = value; }
        }


    }
}
