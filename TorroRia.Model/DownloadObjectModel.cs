/*
 * Holds one download row for the user interface. The first constructor builds it from a
 * DownloadInfoConfig: it copies most fields, derives DisplayName and RegisterName through
 * CommonUtil, stores the caller's text in ShowStatus and starts Status at init. The parameterless
 * constructor leaves every string null. Status is a plain settable property, so any code holding
 * the object can move it through the enum's states.
 */
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using System;
using System.Linq;
using static TorroRia.Common.Util.CommonUtil;

namespace TorroRia.Model
{
    public class DownloadObjectModel
    {
        /// <summary>
        /// dic must not be null, since its members are read directly. ShowStatus takes the caller's
        /// text while Status is reset to init rather than derived from it, so the two can disagree
        /// until something sets them again.
        /// </summary>
        public DownloadObjectModel(DownloadInfoConfig dic, String status)
        {
            this.ComponentName = dic.ComponentName;
            // DisplayName and RegisterName are computed by CommonUtil rather than copied.
            // RegisterName takes ComponentName, Priority and Index, so two entries for the same
            // component but with different Index values pass it different input.
            this.DisplayName = CommonUtil.GetDisplayName(dic.DisplayName, dic.ComponentName, dic.Version, dic.Type);
            this.RegisterName = CommonUtil.GetRegisterName(dic.ComponentName, dic.Priority, dic.Index);
            this.URL = dic.DownloadUrl;
            this.ShowStatus = status;
            this.Priority = dic.Priority;
            this.Status = InstallStatusEnum.init;
            this.Version = dic.Version;
            this.Type = dic.Type;
            this.Index = dic.Index;
        }

        /// <summary>
        /// Leaves all strings null. Status still reads init, because init is the enum's first
        /// member and so its default value.
        /// </summary>
        public DownloadObjectModel()
        { }
        private string componentName;

        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        private String displayName;

        public String DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }


        private String uRL;

        public String URL
        {
            get { return uRL; }
            set { uRL = value; }
        }

        private String showStatus;

        public String ShowStatus
        {
            get { return showStatus; }
            set { showStatus = value; }
        }

        private string registerName;

        public string RegisterName
        {
            get { return registerName; }
            set { registerName = value; }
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

        private String type;

        public String Type
        {
            get { return type; }
            set { type = value; }
        }

        private String index;

        public String Index
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// 主要用于UI界面显示
        /// </summary>
        public InstallStatusEnum Status { get; set; }

        /// <summary>
        /// Values follow declared order: init is 0, installing 1, intalled 2, install_error 3.
        /// Reordering would change which member a default-initialised Status holds.
        /// </summary>
        public enum InstallStatusEnum
        {
            init,
            installing,
            intalled,
            install_error
        }

        public override string ToString()
        {
            return CommonUtil.GetAllFields(this);
        }

    }
}
