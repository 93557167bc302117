/*
 * Records the values of one download-base-info element: an index attribute, plus child elements
 * for product names, edition, major version, language, version, creation time, and the paths for
 * saved downloads, install and unpacking. All values are plain strings with no checks or
 * derivation, and missing elements leave their properties null. Unlike ProductModel, MajorVersion
 * here is only stored, never computed from Version. ToString passes the object to
 * CommonUtil.GetAllFields.
 */
using TorroRia.Common.Util;
using System;
using System.Xml.Serialization;
using static TorroRia.Common.Util.CommonUtil;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "download-base-info")]
    public class DownloadBaseInfoConfig
    {

        /// <summary>
        /// XmlSerializer requires a public parameterless constructor to create instances while
        /// reading.
        /// </summary>
        public DownloadBaseInfoConfig() { }

        private String index;
        [XmlAttribute(AttributeName = "index")]
        public String Index
        {
            get { return index; }
            set { index = value; }
        }
        private String name;

        [XmlElement(ElementName = "name")]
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
        private String edition;

        [XmlElement(ElementName = "edition")]
        public String Edition
        {
            get { return edition; }
            set { edition = value; }
        }
        /// <summary>
        /// Edition and EditionName come from separate elements. This one uses the camel-case name
        /// editionName, so a hyphenated edition-name element would not bind.
        /// </summary>
        private String editionName;

        [XmlElement(ElementName = "editionName")]
        public String EditionName
        {
            get { return editionName; }
            set { editionName = value; }
        }
        private String majorVersion;

        [XmlElement(ElementName = "major-version")]
        public String MajorVersion
        {
            get { return majorVersion; }
            set { majorVersion = value; }
        }
        private String productName;

        [XmlElement(ElementName = "product-name")]
        public String ProductName
        {
            get { return productName; }
            set { productName = value; }
        }
        /// <summary>
        /// SaveDownloadPath and SavedownloadSubPath come from two elements; nothing here joins
        /// them.
        /// </summary>
        private String savedownloadPath;

        [XmlElement(ElementName = "save-download-path")]
        public String SaveDownloadPath
        {
            get { return savedownloadPath; }
            set { savedownloadPath = value; }
        }
        private String savedownloadSubPath;

        [XmlElement(ElementName = "save-download-sub-path")]
        public String SavedownloadSubPath
        {
            get { return savedownloadSubPath; }
            set { savedownloadSubPath = value; }
        }
        /// <summary>
        /// The element name has a capital I, save-Install-path. XML names are case-sensitive, so
        /// save-install-path would be ignored.
        /// </summary>
        private String saveInstallPath;

        [XmlElement(ElementName = "save-Install-path")]
        public String SaveInstallPath
        {
            get { return saveInstallPath; }
            set { saveInstallPath = value; }
        }
        private String downloadUnpackPath;

        [XmlElement(ElementName = "download-unpack-path")]
        public String DownloadUnpackPath
        {
            get { return downloadUnpackPath; }
            set { downloadUnpackPath = value; }
        }
        private String version;

        [XmlElement(ElementName = "version")]
        public String Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// Kept as text with no date format enforced, so ordering or comparing values needs parsing
        /// first.
        /// </summary>
        private String createTime;

        [XmlElement(ElementName = "create-time")]
        public String CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        private String language;

        [XmlElement(ElementName = "language")]
        public String Language
        {
            get { return language; }
            set { language = value; }
        }

        public override string ToString()
        {
            return CommonUtil.GetAllFields(this);
        }

    }
}
