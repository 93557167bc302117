/*
 * Holds the data for installing one component. The constructor taking a DownloadInfoConfig copies
 * its download URL, names, type, priority, version, index, platform, parent path, progress file
 * type and installer log name. The zip file name, unpack path, state, progress and ListInfoConfig
 * are left to be filled later. Every value is a string, including State and Installprogress, so
 * code reading them must agree on their text form.
 */
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using System;
using System.Collections.Generic;
using static TorroRia.Common.Util.CommonUtil;

namespace TorroRia.Model
{
    public class InstallModel
    {

        /// <summary>
        /// Set by neither constructor; it stays null until assigned.
        /// </summary>
        private String zipfileName;

        public String ZipfileName
        {
            get { return zipfileName; }
            set { zipfileName = value; }
        }
        private String zipRelievePath;

        public String ZipRelievePath
        {
            get { return zipRelievePath; }
            set { zipRelievePath = value; }
        }
        private String downloadUrl;

        public String DownloadUrl
        {
            get { return downloadUrl; }
            set { downloadUrl = value; }
        }
        private String state;

        public String State
        {
            get { return state; }
            set { state = value; }
        }
        /// <summary>
        /// Progress is stored as text, not a number, so any arithmetic on it needs parsing first.
        /// </summary>
        private String installprogress;

        public String Installprogress
        {
            get { return installprogress; }
            set { installprogress = value; }
        }

        private String progressFileType;

        public String ProgressFileType
        {
            get { return progressFileType; }
            set { progressFileType = value; }
        }
        private String installerLogName;

        public String InstallerLogName
        {
            get { return installerLogName; }
            set { installerLogName = value; }
        }
        private String componentName;

        public String ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        /// <summary>
        /// It receives DownloadInfoConfig.DisplayName unchanged, unlike DownloadObjectModel, which
        /// builds its display name through CommonUtil.
        /// </summary>
        private String displayName;

        public String DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }


        /// <summary>
        /// Starts as an empty list rather than null, so entries can be added without creating it
        /// first. The setter can still replace it, null included.
        /// </summary>
        private List<DownloadInfoConfig> listInfoConfig = new List<DownloadInfoConfig>();

        public List<DownloadInfoConfig> ListInfoConfig
        {
            get { return listInfoConfig; }
            set { listInfoConfig = value; }
        }

        private String type;

        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        private String priority;

        public String Priority
        {
            get { return priority; }
            set { priority = value; }
        }


        private String version;

        public String Version
        {
            get { return version; }
            set { version = value; }
        }

        private String index;

        public String Index
        {
            get { return index; }
            set { index = value; }
        }

        private String platform;

        public String Platform
        {
            get { return platform; }
            set { platform = value; }
        }

        private String parentPath;

        public String ParentPath
        {
            get { return parentPath; }
            set { parentPath = value; }
        }
        /// <summary>
        /// Leaves ListInfoConfig empty and every string null.
        /// </summary>
        public InstallModel() { }

        /// <summary>
        /// Copies fields one for one, so dic must not be null. FileName, StartFileName and
        /// InstallParas of dic are not carried over.
        /// </summary>
        public InstallModel(DownloadInfoConfig dic)
        {
            this.DownloadUrl = dic.DownloadUrl;
            this.ComponentName = dic.ComponentName;
            this.DisplayName = dic.DisplayName;
            this.Type = dic.Type;
            this.Priority = dic.Priority;
            this.Version = dic.Version;
            this.Index = dic.Index;
            this.Platform = dic.Platform;
            this.ParentPath = dic.ParentPath;
            this.ProgressFileType = dic.ProgressFileType;
            this.InstallerLogName = dic.InstallerLogName;
        }

        public override string ToString()
        {
            return CommonUtil.GetAllFields(this);
        }


    }
}
