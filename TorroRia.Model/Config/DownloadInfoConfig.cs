/*
 * Describes one entry to download and install, read from or written as a download-info element.
 * The second constructor turns a ComponentConfig into such an entry, generating the index, URL and
 * platform rather than copying them. DownloadObjectModel and InstallModel are each built from one
 * of these entries. Index, priority, type, progress file type and installer log name are XML
 * attributes; the rest are child elements, with install parameters as repeated install-paras
 * elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TorroRia.Common.Util;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "download-info")]
    public class DownloadInfoConfig
    {
        /// <summary>
        /// 用于确定用户生活的功能可能不唯一，在处理的时候进行区分
        /// </summary>
        private String index;

        /// <summary>
        /// Used by XmlSerializer; leaves every string null and InstallParas empty.
        /// </summary>
        public DownloadInfoConfig() { }

        /// <summary>
        /// componentConfig must not be null. ParentPath, StartFileName and InstallParas are not
        /// taken from it and keep their defaults: null, null and an empty list.
        /// </summary>
        public DownloadInfoConfig(ComponentConfig componentConfig, String gaUrlPrefix)
        {
            this.Type = componentConfig.Type;
            // Index is not read from componentConfig. It is filled from
            // CommonUtil.GenerateRandomCode(10) on every call, so entries built from the same
            // component each get their own generated value.
            this.Index = CommonUtil.GenerateRandomCode(10);
            this.FileName = componentConfig.ZipName;
            this.ComponentName = componentConfig.ComponentName;
            // The component's Name becomes DisplayName, while ComponentName keeps the
            // component-name value.
            this.DisplayName = componentConfig.Name;
            this.Priority = componentConfig.Priority;
            this.Version = componentConfig.Version;
            // CommonUtil.Combine assembles the URL from three parts: the prefix, the component's
            // SubPath, and ZipName with Globals.COMPONENT_EXPAND_NAME appended. FileName above
            // keeps ZipName without that suffix.
            this.DownloadUrl = CommonUtil.Combine(gaUrlPrefix, componentConfig.SubPath, componentConfig.ZipName + Common.Globals.COMPONENT_EXPAND_NAME);
            // Platform is fixed at x86 for every entry built this way; ComponentConfig has no
            // platform value to copy.
            this.Platform = "x86";
            this.ProgressFileType = componentConfig.ProgressFileType;
            this.InstallerLogName = componentConfig.InstallerLogName;
        }
        [XmlAttribute(AttributeName = "index")]
        public String Index
        {
            get { return index; }
            set { index = value; }
        }
        private string priority;
        [XmlAttribute(AttributeName = "priority")]
        public string Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        private string type;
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
        private String fileName;
        [XmlElement(ElementName = "file-name")]
        public String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        private String componentName;
        [XmlElement(ElementName = "component-name")]
        public String ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }
        private String displayName;

        [XmlElement(ElementName = "display-name")]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }
        private String version;
        [XmlElement(ElementName = "version")]
        public String Version
        {
            get { return version; }
            set { version = value; }
        }
        private String downloadUrl;
        [XmlElement(ElementName = "download-url")]
        public String DownloadUrl
        {
            get { return downloadUrl; }
            set { downloadUrl = value; }
        }


        private String parentPath;
        [XmlElement(ElementName = "parent-path")]
        public String ParentPath
        {
            get { return parentPath; }
            set { parentPath = value; }
        }

        private String platform;
        [XmlElement(ElementName = "platform")]
        public String Platform
        {
            get { return platform; }
            set { platform = value; }
        }

        /// <summary>
        /// 主要用于安装时判断；增量安装时ebf的参数
        /// </summary>
        private List<InstallParaConfig> installParas = new List<InstallParaConfig>();
        /// <summary>
        /// Repeated install-paras elements sit directly under download-info, and none leaves the
        /// list empty. The ComponentConfig constructor does not fill it.
        /// </summary>
        [XmlElement(ElementName = "install-paras")]
        public List<InstallParaConfig> InstallParas
        {
            get { return installParas; }
            set { installParas = value; }
        }

        #region 移动包独享
        /// <summary>
        /// Set by neither constructor; it is filled only when read from XML or assigned afterwards.
        /// </summary>
        private String startFileName;
        [XmlElement(ElementName = "start-file-name")]
        public String StartFileName
        {
            get { return startFileName; }
            set { startFileName = value; }
        }
        #endregion

        public override string ToString()
        {
            return CommonUtil.GetAllFields(this);
        }
    }
}
