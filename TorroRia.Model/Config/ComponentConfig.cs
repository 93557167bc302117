/*
 * Describes one downloadable component as read from a component element. Sizes, type, priority,
 * selection, progress file type, installer log name and two platform keys come from attributes.
 * Names, zip name, description, version, MD5, sub path, help info, install parameters and included
 * individual components come from child elements. DownloadInfoConfig's constructor reads Type,
 * ZipName, ComponentName, Name, Priority, Version, SubPath, ProgressFileType and InstallerLogName
 * from it. IndividualComponentConfig extends it with two more elements. Every value stays a
 * string, so numeric-looking fields such as sizes and priority must be parsed by the code that
 * uses them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "component")]
    public class ComponentConfig
    {
        /// <summary>
        /// Carries no XML attribute, so XmlSerializer maps it to a child element named Index,
        /// unlike the index attributes on other config classes.
        /// </summary>
        private String index;

        public String Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// The three sizes are kept as raw text with no unit given; nothing in this class converts
        /// them.
        /// </summary>
        private String fileSize;

        [XmlAttribute(AttributeName = "file-size")]
        [DisplayName("File Size")]
        public String FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }
        private String installSize;

        [XmlAttribute(AttributeName = "install-size")]
        [DisplayName("Install Size")]
        public String InstallSize
        {
            get { return installSize; }
            set { installSize = value; }
        }
        private String unpackSize;

        [XmlAttribute(AttributeName = "unpack-size")]
        [DisplayName("Unpack Size")]
        public String UnpackSize
        {
            get { return unpackSize; }
            set { unpackSize = value; }
        }
        private String typeName;

        [XmlAttribute(AttributeName = "type-name")]
        [DisplayName("Type Name")]
        public String TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }
        private String type;

        [XmlAttribute(AttributeName = "type")]
        public String Type
        {
            get { return type; }
            set { type = value; }
        }
        private String progressFileType;

        [XmlAttribute(AttributeName = "progress-file-type")]
        public String ProgressFileType
        {
            get { return progressFileType; }
            set { progressFileType = value; }
        }
        private String installerLogName;

        [XmlAttribute(AttributeName = "installer-log-name")]
        public String InstallerLogName
        {
            get { return installerLogName; }
            set { installerLogName = value; }
        }
        /// <summary>
        /// Priority is copied as text into DownloadInfoConfig and from there into
        /// DownloadObjectModel and InstallModel, where it also feeds the register name.
        /// </summary>
        private String priority;

        [XmlAttribute(AttributeName = "priority")]
        /// <summary>
        /// 安装优先级
        /// </summary>
        public String Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        /// <summary>
        /// Kept as raw attribute text; no boolean conversion is done here.
        /// </summary>
        private String select;

        [XmlAttribute(AttributeName = "select")]
        public String Select
        {
            get { return select; }
            set { select = value; }
        }
        private String iosKey;

        [XmlAttribute(AttributeName = "ios-key")]
        public String IosKey
        {
            get { return iosKey; }
            set { iosKey = value; }
        }
        private String androidKey;

        [XmlAttribute(AttributeName = "android-key")]
        public String AndroidKey
        {
            get { return androidKey; }
            set { androidKey = value; }
        }
        /// <summary>
        /// Name becomes DownloadInfoConfig.DisplayName, while ComponentName below is copied into
        /// its ComponentName.
        /// </summary>
        private String name;

        [XmlElement(ElementName = "name")]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        private String componentName;

        [XmlElement(ElementName = "component-name")]
        public String ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }
        /// <summary>
        /// ZipName becomes DownloadInfoConfig.FileName. With Globals.COMPONENT_EXPAND_NAME
        /// appended, it is also the last part of that entry's download URL.
        /// </summary>
        private String zipName;

        [XmlElement(ElementName = "zip-name")]
        public String ZipName
        {
            get { return zipName; }
            set { zipName = value; }
        }
        private String description;

        [XmlElement(ElementName = "description")]
        public String Description
        {
            get { return description; }
            set { description = value; }
        }
        private String version;

        [XmlElement(ElementName = "version")]
        public String Version
        {
            get { return version; }
            set { version = value; }
        }
        /// <summary>
        /// The element name is upper-case MD5, so an md5 element would not bind.
        /// </summary>
        private String md5;

        [XmlElement(ElementName = "MD5")]
        public String MD5
        {
            get { return md5; }
            set { md5 = value; }
        }
        /// <summary>
        /// SubPath is passed to CommonUtil.Combine between the URL prefix and the file name when a
        /// DownloadInfoConfig is built.
        /// </summary>
        private String subPath;

        [XmlElement(ElementName = "sub-path")]
        public String SubPath
        {
            get { return subPath; }
            set { subPath = value; }
        }

        /// <summary>
        /// Initialised to an empty HelpInfoConfig, so the property is not null when no help-info
        /// element exists.
        /// </summary>
        private HelpInfoConfig helpInfo = new HelpInfoConfig();
        [XmlElement(ElementName = "help-info")]
        public HelpInfoConfig HelpInfo
        {
            get { return helpInfo; }
            set { helpInfo = value; }
        }
        /// <summary>
        /// Each install-paras element directly inside component becomes one InstallParaConfig.
        /// DownloadInfoConfig's constructor does not copy this list.
        /// </summary>
        private List<InstallParaConfig> installParas = new List<InstallParaConfig>();

        [XmlElement(ElementName = "install-paras")]
        public List<InstallParaConfig> InstallParas
        {
            get { return installParas; }
            set { installParas = value; }
        }

        /// <summary>
        /// 主要用于：检测B包里面包含的A包的版本信息
        /// </summary>
        private List<IncludeIndividualComponentConfig> includeIndividualComponents = new List<IncludeIndividualComponentConfig>();
        /// <summary>
        /// Same flattened form: each include-individual-components element adds one entry, and none
        /// leaves an empty list.
        /// </summary>
        [XmlElement(ElementName = "include-individual-components")]
        public List<IncludeIndividualComponentConfig> IncludeIndividualComponents
        {
            get { return includeIndividualComponents; }
            set { includeIndividualComponents = value; }
        }

    }
}
