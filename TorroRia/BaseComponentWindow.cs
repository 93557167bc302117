using TorroRia.BLL.Models;
using TorroRia.BLL.Repository;
using TorroRia.BLL.Services;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Custom;
using TorroRia.Model.Config;
using TorroRia.Model.Component;
using TorroRia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using TorroRia.BLL.Services.Util;
using System.IO;
using System.Reflection;
using TorroRia.Services;
using System.Windows.Media;
using TorroRia.Download;
using System.Windows.Interop;
using Microsoft.Win32;
using System.Data;
using System.Text;
using System.Xml;
using System.Windows.Markup;
using System.Windows.Documents;
using TorroRia.BLL;
using TorroRia.Model;
using MessageBox = System.Windows.MessageBox;
using Log = TorroRia.Common.Log;
using static TorroRia.BLL.Services.Util.IISHelper;

namespace TorroRia
{
    public abstract partial class BaseComponentWindow : Window
    {
        public OperateObjectModel oom_user = new OperateObjectModel();
        public ProductEditionConfig PEconfig;
        public ProductConfig productconfig = null;
        public bool isUpdateButton = false;
        public TorroRiaConfigFacade configFacade = null;
        public IndividualComponentsConfigFacade individualComponentConfigFacade = null;
        public ProductVersionConfigFacade productVersionconfigFacade = null;
        public TorroRiaConfig TorroRiaConfig = null;
        public List<ProductEditionConfig> PEconfiglist = null;
        public string p_index = "1";
        public int operatePara = 0;
        public string pe_index = "0";
        public bool ht_installer = false;
        public bool only_down = false;
        public bool first_windows = false;
        public bool update_url = false;
        public string Componentslocation = "";
        public bool ComponentsOccupy = false;
        public bool down_path_update = false;
        public string IncludeConfig = "";
        public bool isIncludeServer = false;
        public bool isServerUncheck = false;
        public List<string> selectComponents = new List<string>();
        public List<string> UnifiedselectComponents = new List<string>();
        public List<string> inclodComponents = new List<string>();
        public List<string> evn_severity_error_Components = new List<string>();
        public List<string> evn_mild_error_Components = new List<string>();
        public List<string> componentChangeIndividual = new List<string>();
        public int ht_indestall_Proess = 0;

        public DispatcherTimer timer;
        public int once = 0;

        protected List<ProductVersionConfig> allProductVersionConfigs = null;
        protected List<ComponentConfig> allComponentConfigs = null;
        protected List<IndividualComponentConfig> allIndividualComponentConfigs = null;
        protected List<ComponentConfig> componentConfigs = null;
        protected List<ComponentConfig> allVersionComponentConfigs = null;
        protected ComponentConfig mainInstallPackage = null;
        protected List<ComponentConfig> mrMainInstallPackages = null;
        protected int column;
        protected int row;
        public List<Install_Component_Information> installedList = null;
        protected int installedcolumn;
        protected int installedrow;
        protected int webcolumn;
        protected int webrow;
        public int Occupy = 0;
        public int InstallOccupy = 0;
        public int unpackOccupy = 0;
        public int otherOccupy = 0;

        public int PowerScriptComponentNumber;
        public int CsharpComponentNumber;
        public int WEBComponentNumber;
        public ResultMsg rm_sever;

        protected List<IncludeEditionConfig> lsEditions;
        protected List<IncludeMainPackageConfig> lsMainPackages;
        protected int curPowerServerPlatform = 0;

        public List<WebSite> websitelist = new List<WebSite>();
        public IISControl iiscontrol = new IISControl();

        public bool pbsever = true;
        public bool down_path_legal = true;
        public bool installler_path_legal = true;
        public bool isCloseProcess = true;
        public string MR_state = "Collapsed";
        public Dictionary<string, List<ResultMsg>> envInfos = new Dictionary<string, List<ResultMsg>>();
        protected List<Install_Component_Information> installedList2019 = new List<Install_Component_Information>();
        public List<Install_Component_Information> installedList2019Update2019R2 = new List<Install_Component_Information>();
        protected string updatecomponent = "";
        public List<String> maintenances = new List<string>();
        public List<IndividualComponentConfig> Individual_Component_list = new List<IndividualComponentConfig>();
        public List<StackPanel> Individual_Component_type = new List<StackPanel>();
        public List<String> sub = new List<string>();
        public List<String> sub_Individual = new List<string>();
        public Dictionary<string, string> MR_dictionary = new Dictionary<string, string>();
        public int initcloum = 2;

        protected ResultMsg rm = new ResultMsg();
        public abstract List<InstallParaConfig> SetInstallPara(string componentName);
        public abstract void PrepareInitComponent(int colomnpare);

        #region init config
        /// <summary>
        /// Counts are set only for known products. An unmatched name leaves them as they were. For
        /// PowerBuilder they are left alone on update, and an index other than "0" or "1" changes
        /// nothing.
        /// </summary>
        public void GetTypeComponentNumber()
        {
            if ("PowerBuilder".Equals(productconfig.ProductName))
            {
                switch (productVersionconfigFacade.Config.Index)
                {
                    case "0":
                        if (!isUpdateButton)
                        {
                            PowerScriptComponentNumber = 1;
                            CsharpComponentNumber = 1;
                            WEBComponentNumber = 4;
                        }
                        // These names are appended on every call, so calling this twice leaves
                        // duplicates in componentChangeIndividual.
                        componentChangeIndividual.Add("DwExport");
                        componentChangeIndividual.Add("toolkitpackage");
                        return;
                    case "1":
                        if (!isUpdateButton)
                        {
                            PowerScriptComponentNumber = 1;
                            CsharpComponentNumber = 3;
                            WEBComponentNumber = 4;
                        }
                        componentChangeIndividual.Add("DwExport");
                        componentChangeIndividual.Add("toolkitpackage");
                        return;
                    default:
                        break;
                }
            }
            else if ("InfoMaker".Equals(productconfig.ProductName))
            {
                PowerScriptComponentNumber = 1;
                CsharpComponentNumber = 0;
                WEBComponentNumber = 0;
            }
            else if ("RapidSharp".Equals(productconfig.ProductName))
            {
                PowerScriptComponentNumber = 0;
                CsharpComponentNumber = 3;
                WEBComponentNumber = 0;
            }
        }

        /// <summary>
        /// IncludeConfig must be set before this call because the version facade is created from
        /// it. productconfig and the facades must be filled before InitComponent and
        /// GetTypeComponentNumber, since both read them.
        /// </summary>
        public void InitConfig(string index)
        {
            configFacade = TorroRiaConfigFacade.GetInstance();
            this.TorroRiaConfig = configFacade.Config;
            this.productconfig = configFacade.AcquireProduct(index);

            this.lsMainPackages = productconfig.IncludeMainPackages;

            productVersionconfigFacade = ProductVersionConfigFacade.GetInstance(IncludeConfig);
            allComponentConfigs = productVersionconfigFacade.AcquireAllComponents();
            allVersionComponentConfigs = productVersionconfigFacade.AcquireAllVersionComponents();
            individualComponentConfigFacade = IndividualComponentsConfigFacade.GetInstance();
            allIndividualComponentConfigs = individualComponentConfigFacade.AcquireAllIndividualComponents();

            allProductVersionConfigs = new List<ProductVersionConfig>();
            allProductVersionConfigs.Add(productVersionconfigFacade.Config);

            InitComponent();

            GetTypeComponentNumber();
        }

        public List<ComponentConfig> GetShowComponent()
        {
            List<ComponentConfig> componentConfigs = new List<ComponentConfig>();
            switch (productVersionconfigFacade.Config.Index)
            {
                case "0":
                    // Index "0" keeps the Type "1" components that the product includes.
                    componentConfigs = productVersionconfigFacade.AcquireFirstComponents().Where(x => x.Type.Equals("1") && productconfig.IncludeComponents.Where(y => y.ComponentName.Equals(x.ComponentName)).FirstOrDefault() != null).ToList();
                    break;
                case "1":
                    // Index "1" keeps the Type "4" components that the product includes,
                    // deduplicated by name with the first one kept. Any other index returns an
                    // empty list.
                    componentConfigs = productVersionconfigFacade.AcquireFirstComponents().Where(x => x.Type.Equals("4") && productconfig.IncludeComponents.Where(y => y.ComponentName.Equals(x.ComponentName)).FirstOrDefault() != null).GroupBy(P => P.ComponentName).Select(g => g.First()).ToList();
                    break;
            }
            return componentConfigs;
        }

        /// <summary>
        /// componentConfigs must be filled before any environment check iterates it.
        /// </summary>
        protected void InitComponent()
        {
            componentConfigs = GetShowComponent();
            //if download
            if (TorroRiaConfig.IsDownloadMainPkg == 1 && !"InfoMaker".Equals(productconfig.ProductName) && !"StandaloneSnapDevelop".Equals(productconfig.ProductName))
            {
                mainInstallPackage = allComponentConfigs.Where(x => x.ComponentName.Equals("MainInstallPackage")).FirstOrDefault();
                // Type "2" entries are the MR main packages.
                mrMainInstallPackages = allComponentConfigs.Where(x => x.Type.Equals("2")).ToList();
                // A missing main package only warns. Execution continues with mainInstallPackage
                // null.
                if (mainInstallPackage == null)
                {
                    CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("message_box_alert_window_set_installer_Common_files"), CustomMessageBoxButton.OK, CustomMessageBoxIcon.Warning);
                }
            }
        }
        #endregion

        #region common funtion
        /// <summary>
        /// Only the first site in websitelist supplies the PowerServerMobile install parameters.
        /// </summary>
        public void SetInstallParaNative()
        {
            try
            {
                webSites = websitelist;
                if (webSites.Count > 0)
                {
                    WebSite web = webSites[0];
                    UpdatePowerServerMobileInstallPara(web.NAME, web.Path, web.Port.ToString());
                }
                else
                {
                    List<ResultMsg> ms = new List<ResultMsg>();
                    ms.Add(new ResultMsg(MessageTypeEnum.Error, BaseUtil.getResource("tip_system_web_sites_null"), null));
                    // Dictionary.Add throws if PowerServerMobile already has an entry. The catch
                    // below logs that, and the existing entry stays.
                    envInfos.Add("PowerServerMobile", ms);
                }
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(BaseComponentWindow), System.Reflection.MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(System.Reflection.MethodBase.GetCurrentMethod().Name, e));
            }
        }


        /// <summary>
        /// A count of zero or less adds no rows. Every row joins the "TextLabel" shared size group,
        /// so rows with that group align their heights inside the same shared size scope.
        /// </summary>
        public static void InitRows(int rowCount, Grid g)
        {
            while (rowCount-- > 0)
            {
                var newRow = new RowDefinition();
                newRow.Height = new GridLength(0, GridUnitType.Auto);
                newRow.SharedSizeGroup = "TextLabel";
                g.RowDefinitions.Add(newRow);
            }
        }

        /// <summary>
        /// A count of zero or less adds no columns.
        /// </summary>
        public static void InitColumns(int colCount, Grid g)
        {
            while (colCount-- > 0)
            {
                var newcol = new ColumnDefinition();
                newcol.Width = GridLength.Auto;
                g.ColumnDefinitions.Add(newcol);
            }
        }

        /// <summary>
        /// Matching is by substring, so "SnapDevelop" also matches an installed "RapidSnapDevelop".
        /// The result is a Visibility name as a string. installedList must not be null.
        /// </summary>
        protected String CheckIsInstalled(string componentName)
        {
            String vi = "Collapsed";
            for (int i = 0; i < installedList.Count; i++)
            {
                if (installedList[i].ComponetName.Contains(componentName))
                {
                    vi = "Visible";
                }
            }
            return vi;
        }

        /// <summary>
        /// Operation type 3 always returns curVersion. Otherwise an exact name match is used, and a
        /// missing or empty installed version falls back to curVersion.
        /// </summary>
        protected string GetInstalledVersion(string componentName, string curVersion, int operateType = 2)
        {
            if (operateType == 3)
            {
                return curVersion;
            }

            Install_Component_Information info = installedList.Where(x => x.ComponetName.Equals(componentName)).FirstOrDefault();
            if (info != null)
            {
                string installedVersion = info.Version;
                return string.IsNullOrEmpty(installedVersion) ? curVersion : installedVersion;
            }
            return curVersion;
        }

        /// <summary>
        /// The last match wins. With no match this returns an empty object, never null.
        /// </summary>
        protected Install_Component_Information CheckIsUpdate(string componentName)
        {
            Install_Component_Information vi = new Install_Component_Information();
            for (int i = 0; i < installedList2019Update2019R2.Count; i++)
            {
                if (installedList2019Update2019R2[i].ComponetName.Equals(componentName))
                {
                    vi = installedList2019Update2019R2[i];
                }
            }
            return vi;
        }

        /// <summary>
        /// check component process
        /// </summary>
        /// <param name="componentName"></param>
        /// <returns></returns>
        protected bool Check_env(string componentName)
        {
            if ("PowerServerMobile".Equals(componentName))
            {
                if (rm.StatusCode == StatusCodeEnum.OK)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When no engine location is found, each listed product gets its own warning. Otherwise
        /// only the first WARN entry's version is reported, and only against PowerBuilder. The
        /// Toolkit check is independent of both.
        /// </summary>
        protected void CheckAsaEnv(List<ComponentConfig> componentConfigs)
        {
            asaLocationList = CommonUtilService.GetAllASALocation();
            asaLocationForToolkitList = CommonUtilService.GetASALocationForToolkit();

            if (asaLocationList.Count == 0)
            {
                for (int i = 0; i < componentConfigs.Count; i++)
                {
                    string cucName = componentConfigs[i].ComponentName;
                    switch (cucName)
                    {
                        case "PowerBuilder":
                            ResultMsg msgpb = new ResultMsg(MessageTypeEnum.WARN, BaseUtil.getResource("tip_system_asa_path_null"), null);
                            AddOrCloneErrorInfo("PowerBuilder", msgpb);
                            break;
                        case "InfoMaker":
                            ResultMsg msgim = new ResultMsg(MessageTypeEnum.WARN, BaseUtil.getResource("tip_system_asa_path_null"), null);
                            AddOrCloneErrorInfo("InfoMaker", msgim);
                            break;
                        case "PowerServerMobile":
                            ResultMsg msgps = new ResultMsg(MessageTypeEnum.WARN, BaseUtil.getResource("tip_system_asa_powerserver_path_null"), null);
                            AddOrCloneErrorInfo("PowerServerMobile", msgps);
                            break;
                    }
                }
            }
            else
            {
                List<ASAModel> errorList = asaLocationList.Where(x => x.Type.Equals(MessageTypeEnum.WARN)).ToList();
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogInfo(typeof(BaseComponentWindow), System.Reflection.MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(System.Reflection.MethodBase.GetCurrentMethod().Name, "asa size: " + errorList.Count));
                }
                if (errorList.Count > 0)
                {
                    ResultMsg msgpb = new ResultMsg(MessageTypeEnum.WARN, string.Format(BaseUtil.getResource("tip_system_asa_version_warn"), errorList[0].DetailVersion), string.Format(BaseUtil.getResource("tip_system_asa_version_warn_tip"), errorList[0].DetailVersion));
                    AddOrCloneErrorInfo("PowerBuilder", msgpb);
                }
            }

            if (asaLocationForToolkitList.Count == 0)
            {
                ResultMsg msgpb = new ResultMsg(MessageTypeEnum.WARN, BaseUtil.getResource("tip_system_asa_toolkit_path_null"), null);
                AddOrCloneErrorInfo("Toolkit", msgpb);
            }
        }

        /// <summary>
        /// The comparison ignores case. On a mismatch the error is filed under the installed item's
        /// own component name.
        /// </summary>
        protected bool CheckLanguage(Install_Component_Information item, string Language)
        {
            bool reVal = true;
            if (string.Compare(item.Language, Language, true) != 0)
            {
                ResultMsg msg = new ResultMsg();
                msg.Message = BaseUtil.getResource("page_label_update_tip_languages");
                msg.Type = MessageTypeEnum.Error;
                AddOrCloneErrorInfo(item.ComponetName, msg);
                reVal = false;
            }
            return reVal;
        }

        /// <summary>
        /// CheckSnapDevelopEnv, SnapDevelop is run?
        /// </summary>
        protected void CheckSnapDevelopEnv(string componentName)
        {
            List<ResultMsg> resultList = CommonUtilService.CheckSystemDependence();
            if (resultList.Count > 0)
            {
                ResultMsg result = new ResultMsg();
                result.Type = MessageTypeEnum.WARN;
                result.SubList = resultList;
                result.Message = BaseUtil.getResource("page_textblock_snap_information");
                AddOrCloneErrorInfo(componentName, result);
            }

            //CheckSnapDevelop
            ResultMsg rm = CommonUtilService.CheckSnapDevelopProcessIsRun(new List<string> { Globals.Process_SNAPDEVELOP_NAME });
            // This local rm shadows the field, so Check_env still sees the result stored by
            // CheckPowerServerEnv. The process result is added whatever its status.
            AddOrCloneErrorInfo(componentName, rm);
        }

        /// <summary>
        /// For names outside both pairs, the Message stays unset but an Error entry is still added.
        /// </summary>
        protected void AddSnapAndPluginVersionInfo(string curComponentName)
        {
            ResultMsg result = new ResultMsg();
            result.Type = MessageTypeEnum.Error;
            if ("DwConverter".Equals(curComponentName) || "RsDwConverter".Equals(curComponentName))
            {
                result.Message = BaseUtil.getResource("message_box_alert_window_snap_install_version_dwc_not_equal");
            }

            if ("ScriptMigrator".Equals(curComponentName) || "RsScriptMigrator".Equals(curComponentName))
            {
                result.Message = BaseUtil.getResource("message_box_alert_window_snap_install_version_pcm_not_equal");
            }

            AddOrCloneErrorInfo(curComponentName, result);
        }

        /// <summary>
        /// The install-environment result is kept in the field rm for Check_env. The informational
        /// server message is always added, after any error.
        /// </summary>
        protected void CheckPowerServerEnv(int operateType)
        {
            rm = CommonUtilService.CheckInstallEnv();
            if (rm.StatusCode == StatusCodeEnum.Error)
            {
                AddOrCloneErrorInfo("PowerServerMobile", rm);
            }

            CheckNetServer(operateType);

            ResultMsg rm2 = new ResultMsg();
            rm2.Message = BaseUtil.getResource("message_box_alert_window_componet_server_infomation");
            rm2.Type = MessageTypeEnum.INFO;
            AddOrCloneErrorInfo("PowerServerMobile", rm2);
        }

        /// <summary>
        /// The platform is recorded only for an Error status of type WARN. The message itself is
        /// attached only when operateType is 2, but the platform is still set for other types.
        /// </summary>
        protected void CheckNetServer(int operateType)
        {
            ResultMsg curNetServerMsg = CommonUtilService.CheckNetServerInstall(false);
            if (curNetServerMsg.StatusCode == StatusCodeEnum.Error)
            {
                if (curNetServerMsg.Type == MessageTypeEnum.WARN)
                {
                    curPowerServerPlatform = curNetServerMsg.Platform;
                }
                if (operateType == 2)
                {
                    AddOrCloneErrorInfo("PowerServerMobile", curNetServerMsg);
                }
            }
        }

        /// <summary>
        /// Returns true when a problem is found for the sibling product. That means its files are
        /// in use, or the PB or SnapDevelop file check reports Error. It returns false when the
        /// related product is not installed for this version, or when ComponentName matches no
        /// branch.
        /// </summary>
        protected bool CheckPbOrImEnv(string ComponentName)
        {
            //1. check is checked current product install state
            string fileSharePath = null;
            string pb_InnerVersion = null;
            string curProductName = "";
            bool flag = false;
            bool operatePB = true;
            // PowerBuilder and Toolkit are checked against an installed InfoMaker, and InfoMaker
            // is checked against an installed PowerBuilder. Both branches look under the
            // InstallSharePath plus "\PowerBuilder".
            if ("PowerBuilder".Equals(ComponentName) || "Toolkit".Equals(ComponentName))
            {
                Install_Component_Information im_info = CommonUtilService.CheckSingalInstalledForCurrentVersion("InfoMaker", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("PowerBuilder", p_index), operatePB);
                if (im_info != null)
                {
                    curProductName = im_info.InstallSharePath + "\\PowerBuilder";
                    fileSharePath = "PowerBuilder";
                    pb_InnerVersion = "InfoMaker";
                    flag = CheckPbOrImEnv(curProductName, TorroRiaConfig.PbMajorVersion, fileSharePath, pb_InnerVersion);
                }
            }
            else if ("InfoMaker".Equals(ComponentName))
            {
                Install_Component_Information pb_info = CommonUtilService.CheckSingalInstalledForCurrentVersion("PowerBuilder", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("InfoMaker", p_index), operatePB);
                if (pb_info != null)
                {
                    curProductName = pb_info.InstallSharePath + "\\PowerBuilder";
                    fileSharePath = "InfoMaker";
                    pb_InnerVersion = "PowerBuilder";
                    flag = CheckPbOrImEnv(curProductName, TorroRiaConfig.PbMajorVersion, fileSharePath, pb_InnerVersion);
                }
            }
            else if ("SnapDevelop".Equals(ComponentName) || "RapidSnapDevelop".Equals(ComponentName))
            {
                Install_Component_Information pb_info = CommonUtilService.CheckSingalInstalledForCurrentVersion("PowerBuilder", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("PowerBuilder", p_index), operatePB);
                if (pb_info != null)
                {
                    // This strips the dots from the major version, so "22.0" becomes "220".
                    string buildVersion = TorroRiaConfig.PbMajorVersion.Replace(".", "");
                    if (CommonUtilService.SnapCheckPBFile(pb_info, buildVersion, TorroRiaConfig.PbMajorVersion).StatusCode == StatusCodeEnum.Error)
                    {
                        flag = true;
                    }
                }
            }
            else if ("DwConverter".Equals(ComponentName) || "ScriptMigrator".Equals(ComponentName))
            {
                Install_Component_Information snap_info = CommonUtilService.CheckSingalInstalledForCurrentVersion("SnapDevelop", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("SnapDevelop", p_index), operatePB);
                if (snap_info != null)
                {
                    if (CommonUtilService.DWAndPsmCheckSnapFile(snap_info.InstallPath, ComponentName, Globals.FILE_SNAPDEVELOP_NAME, @"modules\SnapDevelop.DwExport\SnapDevelop.DwExport.dll", @"modules\PowerScript.Migrator\PowerScript.Migrator.dll").StatusCode == StatusCodeEnum.Error)
                    {
                        flag = true;
                    }
                }
            }
            else if ("RsDwConverter".Equals(ComponentName) || "RsScriptMigrator".Equals(ComponentName))
            {
                Install_Component_Information snap_info = CommonUtilService.CheckSingalInstalledForCurrentVersion("RapidSnapDevelop", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("RapidSnapDevelop", p_index), operatePB);
                if (snap_info != null)
                {
                    if (CommonUtilService.DWAndPsmCheckSnapFile(snap_info.InstallPath, ComponentName, Globals.FILE_SNAPDEVELOP_NAME, @"modules\SnapDevelop.DwExport\SnapDevelop.DwExport.dll", @"modules\PowerScript.Migrator\PowerScript.Migrator.dll").StatusCode == StatusCodeEnum.Error)
                    {
                        flag = true;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// True means the SnapDevelop process is running.
        /// </summary>
        protected bool CheckSnapDevelopIsRun()
        {
            ResultMsg rm = CommonUtilService.CheckSnapDevelopProcessIsRun(new List<string> { Globals.Process_SNAPDEVELOP_NAME });
            if (rm.StatusCode == StatusCodeEnum.Error)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True means CheckFileIsUse reported Error. Only the first two arguments reach that call,
        /// and the caller passes the other product's path and the major version there.
        /// </summary>
        private bool CheckPbOrImEnv(string fileSharePath, string pb_InnerVersion, string curComponentName, string runComponentName)
        {
            ResultMsg rm = CommonUtilService.CheckFileIsUse(fileSharePath, pb_InnerVersion);
            if (rm.StatusCode == StatusCodeEnum.Error)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This always adds the warning without checking any version itself. Callers decide when it
        /// applies.
        /// </summary>
        protected void CheckPbOrImVersion(string ComponentName)
        {
            ResultMsg resultMsg = new ResultMsg();
            resultMsg.Message = BaseUtil.getResource("message_box_alert_window_pb_im_version_equal");
            resultMsg.Type = MessageTypeEnum.WARN;
            AddOrCloneErrorInfo(ComponentName, resultMsg);
        }
        #endregion
        #region 方法申明

        private void AddOrCloneErrorInfo(string key,ResultMsg rm_server)
        {
            List<ResultMsg> v_rm = null;
            // On a missing key FirstOrDefault yields a default pair whose Value is null, which
            // sends the message into a new list.
            List<ResultMsg> value = envInfos.Where(x => x.Key.Equals(key)).FirstOrDefault().Value;
            // The message text is refreshed from its resource code before being stored, so both
            // branches store the localized text.
            ResetResultMsg(rm_server);
                if (value != null)
                    value.Add(rm_server);
                else
                {
                    v_rm = new List<ResultMsg>();
                    v_rm.Add(rm_server);
                    envInfos.Add(key, v_rm);
                }
        }
        private void ResetResultMsg(ResultMsg rm)
        {
            if(rm.MessageCode!=null)
            {
                rm.Message = BaseUtil.getResource(rm.MessageCode,rm.MessagePara);
            }
        }
        /// <summary>
        /// 对PowerServerMobile组件的安装环境进行检测
        /// </summary>
        /// <returns></returns>
        protected ResultMsg CheckPowerServer()
        {
            // null means there is no PowerServerMobile config and nothing was tested.
            ResultMsg rm_server = null;
            //取得config里PowerServerMobile的配置数据
            ComponentConfig powerservermobile = componentConfigs.Where(x => x.ComponentName.Equals("PowerServerMobile")).FirstOrDefault();

            if (powerservermobile != null)
            {
                //取得界面的站点名信息
                string val_sitename = powerservermobile.InstallParas.Where(x => x.ParaName.Equals("WebSiteName")).FirstOrDefault().ParaValue;
                //取得界面的端口信息
                string val_siteport = powerservermobile.InstallParas.Where(x => x.ParaName.Equals("WebSitePort")).FirstOrDefault().ParaValue;
                rm_server = TestIIS(val_sitename, val_siteport);
            }
            return rm_server;
        }

        public ResultMsg TestIIS(string siteName, string port)
        {
            //取得站点的协议信息
            WebSite ws = websitelist.Where(x => x.NAME.Equals(siteName)).FirstOrDefault();

            // A site missing from websitelist is passed on with a null protocol.
            string protocol = null;
            if (ws != null)
                protocol = ws.Protocol;

            return IISControl.TestIISConnect(siteName, port, protocol);
        }

        protected void OccupySpace(int Occupyty, int otherOccupyty, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal)
        {
        }

        /// <summary>
        /// 处理新下载逻辑中的，占用空间计算，并对界面进行赋值
        /// </summary>
        /// <param name="Occupyty">下载组件占用的空间</param>
        /// <param name="otherOccupyty">其他安装组件占用的空间</param>
        /// <param name="space">下载组件占的磁盘界面控件</param>
        /// <param name="otherspace">其他安装组件占用的界面控件</param>
        /// <param name="totalspace">需要的磁盘空间界面控件</param>
        /// <param name="warnspace">下载空间不够警告图标</param>
        /// <param name="warnspacetotal">需要的磁盘空间不够警告图标</param>
        /// <param name="warnotherspace">其他安装空间不够警告图标</param>
        /// <param name="Downloadurl">默认下载组件的盘(不包括其他安装包)</param>
        protected void NewDownloadOccupySpace(int Occupyty, int otherOccupyty, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace,string Downloadurl)
        {
            if (string.IsNullOrEmpty(Downloadurl))
                return;

            // Only the first character is taken as the drive letter and upper-cased, so
            // "d:\Downloads" gives "D"; a path that does not start with a drive letter yields
            // something other than a drive.
            String DownloadDrive = Downloadurl.Substring(0, 1).ToUpper();

            //取得盘的空余空间 单位 M  
            long SystemDriveSpace = CommonUtil.GetHardDiskFreeSpace(DownloadDrive);
            // The space label stands for drive C and otherspace for any other drive, so which
            // label gets the download size depends on where the download goes.
            if (DownloadDrive == "C")
            {
                otherspace.Text = "0 MB";
                space.Text = CommonUtil.HumanReadableFilesize(Occupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty, 2);
                // The whole requirement, download plus other installs, is checked against the
                // download drive, and an exact fit counts as too little.
                if (SystemDriveSpace * 1024 <= (Occupyty + otherOccupyty))
                {
                    warnspace.Visibility = Visibility.Visible;
                    warnotherspace.Visibility = Visibility.Collapsed;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
                else
                {
                    warnspace.Visibility = Visibility.Collapsed;
                    warnotherspace.Visibility = Visibility.Collapsed;
                    warnspacetotal.Visibility = Visibility.Collapsed;
                    ComponentsOccupy = false;
                }
            }
            else
            {
                //C盘
                space.Text = "0 MB";
                //其他盘
                otherspace.Text = CommonUtil.HumanReadableFilesize((double)Occupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty, 2);
                if (SystemDriveSpace*1024 <= (Occupyty + otherOccupyty))
                {
                    warnspace.Visibility = Visibility.Collapsed;
                    warnotherspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
                else
                {
                    warnspace.Visibility = Visibility.Collapsed;
                    warnotherspace.Visibility = Visibility.Collapsed;
                    warnspacetotal.Visibility = Visibility.Collapsed;
                    ComponentsOccupy = false;
                }
            }
        }

        /// <summary>
        /// 处理新下载逻辑中的，占用空间计算，并对界面进行赋值
        /// </summary>
        /// <param name="Occupyty">下载组件占用的空间</param>
        /// <param name="otherOccupyty">其他安装组件占用的空间</param>
        /// <param name="installOccupyty">需要安装组件的占用空间</param>
        /// <param name="space">下载组件占的磁盘界面控件</param>
        /// <param name="otherspace">其他安装组件占用的界面控件</param>
        /// <param name="totalspace">需要的磁盘空间界面控件</param>
        /// <param name="warnspace">下载空间不够警告图标</param>
        /// <param name="warnspacetotal">需要的磁盘空间不够警告图标</param>
        /// <param name="warnotherspace">其他安装空间不够警告图标</param>
        /// <param name="Downloadurl">默认下载组件的盘(不包括其他安装包)</param>
        /// <param name="Installurl">默认安装组件的盘</param>
        protected void NewInstallOccupySpace(int Occupyty, int otherOccupyty, int installOccupyty, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace, string Downloadurl, string Installurl)
        {
            // Every warning and the flag are cleared first because the branches below only ever
            // turn them on; without this, a warning from an earlier call would stay visible.
            warnspace.Visibility = Visibility.Collapsed;
            warnotherspace.Visibility = Visibility.Collapsed;
            warnspacetotal.Visibility = Visibility.Collapsed;
            ComponentsOccupy = false;

            // Both paths are needed to pick drives, so a missing one leaves all warnings hidden
            // and ComponentsOccupy false.
            if (string.IsNullOrEmpty(Downloadurl) || string.IsNullOrEmpty(Installurl))
                return;

            String DownloadDrive = Downloadurl.Substring(0, 1).ToUpper();
            String InstallDrive = Installurl.Substring(0, 1).ToUpper();

            //取得盘的空余空间 单位 M     
            long DownloadDriveSpace = CommonUtil.GetHardDiskFreeSpace(DownloadDrive);
            long InstallDriveSpace = CommonUtil.GetHardDiskFreeSpace(InstallDrive);
            // When both go to C, download and install share one drive, so their sum is compared
            // with C's free space, using the warnspace icon.
            if (DownloadDrive == "C" && InstallDrive == "C")
            {
                otherspace.Text = "0 MB";
                space.Text = CommonUtil.HumanReadableFilesize(Occupyty + installOccupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);
                if (DownloadDriveSpace * 1024 <= (Occupyty + installOccupyty))
                {
                    warnspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
            }
            else if (DownloadDrive != "C" && InstallDrive == "C")  //C盘
            {
                otherspace.Text = CommonUtil.HumanReadableFilesize(Occupyty, 2);
                space.Text = CommonUtil.HumanReadableFilesize(installOccupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);

                //warnspace--will install in C disk;warnotherspace--will surely download in other disk
                if (InstallDriveSpace * 1024 <= Convert.ToInt32(installOccupyty))
                {
                    warnspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
                if (DownloadDriveSpace * 1024 <= Convert.ToInt32(Occupyty))
                {
                    warnotherspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
            }
            else if(DownloadDrive=="C" && InstallDrive!="C")
            {
                otherspace.Text = CommonUtil.HumanReadableFilesize(installOccupyty, 2);
                space.Text = CommonUtil.HumanReadableFilesize(Occupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);

                //warnspace--will download in C disk;warnotherspace--will install in other disk
                if (DownloadDriveSpace * 1024 <= Convert.ToInt32(Occupyty))
                {
                    warnspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
                if (InstallDriveSpace * 1024 <= Convert.ToInt32(installOccupyty))
                {
                    warnotherspace.Visibility = Visibility.Visible;
                    warnspacetotal.Visibility = Visibility.Visible;
                    ComponentsOccupy = true;
                }
            }
            else
            {
                //C盘
                space.Text = "0 MB";
                //其他盘
                otherspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + installOccupyty, 2);
                totalspace.Text = CommonUtil.HumanReadableFilesize(Occupyty + otherOccupyty + installOccupyty, 2);

                // If download and install share the same non-C drive, their sizes must fit
                // together, so a single combined check replaces the two separate ones.
                if (DownloadDrive.Equals(InstallDrive))
                {
                    if (InstallDriveSpace*1024 <= Convert.ToInt32(Occupyty+installOccupyty))
                    {
                        warnotherspace.Visibility = Visibility.Visible;
                        warnspacetotal.Visibility = Visibility.Visible;
                        ComponentsOccupy = true;
                    }
                }
                else
                {
                    if (InstallDriveSpace * 1024 <= Convert.ToInt32(installOccupyty))
                    {
                        warnotherspace.Visibility = Visibility.Visible;
                        warnspacetotal.Visibility = Visibility.Visible;
                        ComponentsOccupy = true;
                    }
                    if (DownloadDriveSpace * 1024 <= Convert.ToInt32(Occupyty))
                    {
                        warnotherspace.Visibility = Visibility.Visible;
                        warnspacetotal.Visibility = Visibility.Visible;
                        ComponentsOccupy = true;
                    }
                }
                
            }

        }

        //MR版本占用空间计算及提示初始化
        protected void OccupySpace_MR(int MR_drive, int MR_other, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal)
        {
            // This version always measures drive C, whatever path the user chose.
            long SystemDriveSpace = CommonUtil.GetHardDiskFreeSpace("C");
            space.Text = "";
            totalspace.Text = "";
            space.Text = CommonUtil.HumanReadableFilesize(MR_drive, 2);
            totalspace.Text = CommonUtil.HumanReadableFilesize(MR_drive + MR_other, 2);
            // The sizes are in KB against free space in MB; for example, 500 MB free (512000)
            // warns when MR_drive plus MR_other is 512000 or more.
            if (SystemDriveSpace * 1024 <=
                (MR_drive + MR_other))
            {
                warnspace.Visibility = Visibility.Visible;
                warnspacetotal.Visibility = Visibility.Visible;
                ComponentsOccupy = true;
            }
            else
            {
                warnspace.Visibility = Visibility.Collapsed;
                warnspacetotal.Visibility = Visibility.Collapsed;
                ComponentsOccupy = false;
            }
        }
        /// <summary>
        /// 安装路径磁盘空间验证
        /// </summary>
        /// <param name="saveurl"></param>
        /// <param name="para"></param>
        /// <returns></returns>
        protected bool ValidateInstallPara(string saveurl, int para)
        {
            bool flag = true;
            // ComponentsOccupy is the flag left by the last space calculation, so that calculation
            // has to run before this check to block an install with too little space.
            if (ComponentsOccupy)
            {
                CustomMessageBoxResult result = CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("message_box_alert_window_space_Insufficient"), CustomMessageBoxButton.OK, CustomMessageBoxIcon.Warning);
                flag = false;
                return flag;
            }
            else
            {
                if (para == 2)
                {

                    List<string> downNameList = new List<string>();
                    for (int i = 0; i < sub.Count; i++)
                    {
                        // Each entry in sub is a '|' separated record and must have at least eight
                        // fields, because indexes 6 and 7 are read.
                        string[] sub = this.sub[i].Split('|');
                        string fileSaveName = sub[1];
                        string serverapi = sub[2];
                        string pos_installed = sub[6].Trim();
                        string prev_installed = sub[7].Trim();
                        if (!string.IsNullOrEmpty(prev_installed))
                        {
                            if (pos_installed != prev_installed)
                            {
                                downNameList.Add(serverapi);
                            }
                        }


                    }
                }
            }
            return flag;
        }
        protected void Btn_Click(int para, string save_download_url, string save_installer_url)
        {
            if (ValidateInstallPara(save_download_url, para) == false)
            {
                return;
            }
            bool page_update = false;
            TorroRiaHistoryConfigFacade historyConfig = TorroRiaHistoryConfigFacade.GetInstance();
            // History is saved only after validation passes, so a blocked attempt leaves the saved
            // paths unchanged.
            SaveHisConfig(historyConfig, save_download_url, save_installer_url, para);

            // para 3 is the update path, which uses the upgrade delete list and marks the next
            // screen as an update; para 1 uses the download-only list; any other value keeps the
            // current pack_installed_delete.
            if (para == 3)
            {
                page_update = true;
                pack_installed_delete = pack_upgrade_delete;
            }
            else if (para == 1)
            {
                pack_installed_delete = pack_onlydown_delete;
            }


            isCloseProcess = false;
            DownloadAndInstallTwo DownloadandInstallwindow = new DownloadAndInstallTwo(para);

            DownloadandInstallwindow.update_url = update_url;
            DownloadandInstallwindow.p_index = productconfig.Index;
            DownloadandInstallwindow.pe_index = "";
            DownloadandInstallwindow.page_update = page_update;//true表示下面的更新适合的产品
            DownloadandInstallwindow.pack_installed_delete = pack_installed_delete;
            DownloadandInstallwindow.productName = productconfig.ProductName;
            // This window is hidden rather than closed, and isCloseProcess is cleared first.
            this.Hide();
            DownloadandInstallwindow.Show();
        }
        protected void GetMRselect(Grid data, ComboBoxItem Unifiedcbi)
        {

            // Each child of data is cast to Grid, so data must contain only Grid children.
            foreach (Grid grid in data.Children)
            {
                foreach (UIElement control in grid.Children)
                {
                    if (control is ComboBox)
                    {
                        ComboBox comboBox = control as ComboBox;

                        ItemCollection ics = comboBox.Items;
                        bool flag = false;
                        for (int j = 0; j < ics.Count; j++)
                        {
                            ComboBoxItem cbi = (ComboBoxItem)ics[j];
                            // Matching is by substring, and the last matching item wins when
                            // several contain the text.
                            if (cbi.Content.ToString().Contains(Unifiedcbi.Content.ToString()))
                            {
                                // An empty unified text is contained in every item, so that case
                                // always falls back to the first item.
                                if (!string.IsNullOrEmpty(Unifiedcbi.Content.ToString()))
                                {
                                    comboBox.SelectedItem = cbi;
                                    flag = true;
                                }
                                else
                                {
                                    comboBox.SelectedIndex = 0;
                                }
                            }
                        }

                        // Combo boxes with no matching item fall back to index 0, so each one
                        // always ends up with a selection when it has items.
                        if (!flag)
                        {
                            comboBox.SelectedIndex = 0;
                        }
                    }
                }
            }

        }
        protected void GetMRshow(Grid data, Visibility statue)
        {
            foreach (Grid grid in data.Children)
            {
                foreach (UIElement control in grid.Children)
                {
                    if (control is ComboBox)
                    {
                        ComboBox comboBox = control as ComboBox;
                        comboBox.Visibility = statue;
                    }
                }

            }

        }

        protected void OperRowAndColumn(Grid grid, object obj, int colomnpare, ref int cloumn, ref int row)
        {
            // The element is added before the counters move, so cloumn and row give the slot for
            // the next element. For example, with colomnpare 3 and cloumn 2, cloumn wraps to 0 and
            // row goes up by one.
            grid.Children.Add((UIElement)obj);
            if (cloumn == colomnpare - 1)
            {
                cloumn = 0;
                row = row + 1;
            }
            else
            {
                cloumn = cloumn + 1;
            }
        }
        protected void Window_SizeChanged(Grid Products_dtdata, Grid window)
        {
            // The layout is rebuilt only while first_windows is set.
            if (first_windows)
            {
                // The counters are reset before the tiles are rebuilt, so the new layout starts at
                // row 0, column 0 with sizes added up from zero.
                Clealgird();
                SynchronousChoice(Products_dtdata);
                // 300 pixels are set aside before choosing the column count; for example, a 1700
                // wide window leaves 1400, which gives 4 columns, and anything under 1000 gives 2.
                double Productswidth = window.ActualWidth - 300;
                if (Productswidth >= 1000 && Productswidth < 1340)
                {
                    PrepareInitComponent(3);
                    initcloum = 3;
                }
                else if (Productswidth >= 1340 && Productswidth < 1680)
                {
                    PrepareInitComponent(4);
                    initcloum = 4;
                }
                else if (Productswidth >= 1680)
                {
                    PrepareInitComponent(5);
                    initcloum = 5;

                }
                else
                {
                    PrepareInitComponent(2);
                    initcloum = 2;
                }
            }
        }

        public void Clealgird()
        {
            column = 0;
            row = 0;
            installedcolumn = 0;
            installedrow = 0;
            Occupy = 0;
            InstallOccupy = 0;

        }

        public void ConvertIndividualToComponent(int operateType)
        {

            // Matching is by substring, so a name contained in a longer one also matches the
            // longer entry.
            string str_dwexport_name = sub_Individual.Where(x => x.Contains("DwExport")).FirstOrDefault();//个性化列表中未安装的DwExport包名
            string pb = sub.Where(x => x.Contains("PowerBuilder")).FirstOrDefault();//组件列表中的PowerBuilder组件
            if (str_dwexport_name != null && pb != null)
            {
                ComponentConfig DwExportFull = null;
                ComponentConfig DwExportMr = null;

                // A record keeps the full version at index 6 and the MR version at index 7; the
                // add-on records built below use the same nine-field order: zip, component, name,
                // file size, type, install size, full version, MR version, unpack size.
                string fullVersion = pb.Split('|')[6].Trim();
                string mrVersion = pb.Split('|')[7].Trim();

                // Equal versions would add the same add-on twice, so the MR lookup is skipped.
                if (fullVersion.Equals(mrVersion))
                    mrVersion = "";

                //判断DwExport是否存在
                if (!"".Equals(fullVersion))
                {
                    DwExportFull = allComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(fullVersion)).FirstOrDefault();
                }

                if (!"".Equals(mrVersion))
                {
                    DwExportMr = allComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(mrVersion)).FirstOrDefault();
                }

                if (DwExportFull != null && DwExportMr != null)
                {
                    // Only operateType 1 keeps the full version in the record; otherwise that
                    // field is left empty and only the MR version remains.
                    if (operateType == 1)
                    {
                        Add(DwExportFull.ZipName + "|" + DwExportFull.ComponentName + "|" + DwExportFull.Name + "|" + DwExportFull.FileSize + "|" + DwExportFull.Type + "|" + DwExportFull.InstallSize + "|" + DwExportFull.Version + "|" + DwExportMr.Version + "|" + DwExportFull.UnpackSize);
                    }
                    else
                    {
                        Add(DwExportFull.ZipName + "|" + DwExportFull.ComponentName + "|" + DwExportFull.Name + "|" + DwExportFull.FileSize + "|" + DwExportFull.Type + "|" + DwExportFull.InstallSize 
                            + "|" + "" + "|" + DwExportMr.Version + "|" + DwExportFull.UnpackSize);
                    } 
                }
                else if (DwExportFull != null && DwExportMr == null)
                {
                    Add(DwExportFull.ZipName + "|" + DwExportFull.ComponentName + "|" + DwExportFull.Name + "|" + DwExportFull.FileSize + "|" + DwExportFull.Type + "|" + DwExportFull.InstallSize + "|" + DwExportFull.Version + "|" + ""+ "|" + DwExportFull.UnpackSize);
                }
                else if (DwExportFull == null && DwExportMr != null)
                {
                    Add(DwExportMr.ZipName + "|" + DwExportMr.ComponentName + "|" + DwExportMr.Name + "|" + DwExportMr.FileSize + "|" + DwExportMr.Type + "|" + DwExportMr.InstallSize 
                        + "|" + "" + "|" + DwExportMr.Version + "|" + DwExportMr.UnpackSize);
                }
                // The add-on is taken out of the individual list whether or not a config was
                // found, so it is not offered in both places.
                sub_Individual.Remove(str_dwexport_name);
            }
            else if (str_dwexport_name != null && pb == null)
            {
                // When the parent is not being installed but is already installed, the add-on is
                // matched to the installed version.
                Install_Component_Information PBifo = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                if (PBifo != null)
                {
                    string pbversion = PBifo.Version;
                    if (pbversion != null && !"".Equals(pbversion))
                    {
                        ComponentConfig DeXP = allComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(pbversion)).FirstOrDefault();

                        if (DeXP != null)
                        {
                            // Type "1" puts the version in the full field and types "3" or "4" in
                            // the MR field; any other type adds nothing, but the entry is still
                            // removed below.
                            if ("1".Equals(DeXP.Type))
                            {
                                Add(DeXP.ZipName + "|" + DeXP.ComponentName + "|" + DeXP.Name + "|" + DeXP.FileSize + "|" + DeXP.Type + "|" + DeXP.InstallSize + "|" + DeXP.Version + "|" + "" +"|" + DeXP.UnpackSize);
                            }
                            else if ("3".Equals(DeXP.Type) || "4".Equals(DeXP.Type))
                            {
                                Add(DeXP.ZipName + "|" + DeXP.ComponentName + "|" + DeXP.Name + "|" + DeXP.FileSize + "|" + DeXP.Type + "|" + DeXP.InstallSize + "|" + "" + "|" + DeXP.Version + "|" + DeXP.UnpackSize);
                            }

                        }

                    }

                    sub_Individual.Remove(str_dwexport_name);
                }
            }

            // These pairs run in this order after DwExport, and each call removes at most one
            // matching entry from sub_Individual.
            ConvertIndividualToComponent(operateType, "SnapDevelop", "DwConverter");
            ConvertIndividualToComponent(operateType, "SnapDevelop", "ScriptMigrator");
            ConvertIndividualToComponent(operateType, "Toolkit", "toolkitpackage");
            ConvertIndividualToComponent(operateType, "RapidSnapDevelop", "RsDwConverter");
            ConvertIndividualToComponent(operateType, "RapidSnapDevelop", "RsScriptMigrator");
        }

        public void ConvertIndividualToComponent(int operateType, string ParentComponentName, string ComponentName)
        {
            // Both lookups use substring matching, so an earlier call can claim an entry whose
            // name only contains its ComponentName.
            string str_ComponentName = sub_Individual.Where(x => x.Contains(ComponentName)).FirstOrDefault();//个性化列表中未安装的组件包名
            string porgram = sub.Where(x => x.Contains(ParentComponentName)).FirstOrDefault();//组件列表中的父组件
            if (str_ComponentName != null && porgram != null)
            {
                ComponentConfig FullplConfig= null;
                ComponentConfig MrplConfig = null;

                string fullVersion = porgram.Split('|')[6].Trim();
                string mrVersion = porgram.Split('|')[7].Trim();

                if (fullVersion.Equals(mrVersion))
                    mrVersion = "";

                //判断后台有没有该组件的Full版
                if (!"".Equals(fullVersion))
                {
                    FullplConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(ComponentName) && x.Version.Equals(fullVersion)).FirstOrDefault();
                }

                //判断后台有没有该组件的Mr版
                if (!"".Equals(mrVersion))
                {
                    MrplConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(ComponentName) && x.Version.Equals(mrVersion)).FirstOrDefault();
                }

                if (FullplConfig != null && MrplConfig != null)
                {
                    if (operateType == 1)
                    {
                        Add(FullplConfig.ZipName + "|" + FullplConfig.ComponentName + "|" + FullplConfig.Name + "|" + FullplConfig.FileSize + "|" + FullplConfig.Type + "|" + FullplConfig.InstallSize + "|" + FullplConfig.Version + "|" + MrplConfig.Version + "|" + FullplConfig.UnpackSize);
                    }
                    else
                    {
                        Add(FullplConfig.ZipName + "|" + FullplConfig.ComponentName + "|" + FullplConfig.Name + "|" + FullplConfig.FileSize + "|" + FullplConfig.Type + "|" + FullplConfig.InstallSize 
                            + "|" + "" + "|" + MrplConfig.Version + "|" + FullplConfig.UnpackSize);
                    }
                }
                else if (FullplConfig != null && MrplConfig == null)
                {
                    // Unlike the DwExport case, this record has an empty MR field, left by the two
                    // adjacent separators.
                    Add(FullplConfig.ZipName + "|" + FullplConfig.ComponentName + "|" + FullplConfig.Name + "|" + FullplConfig.FileSize + "|" + FullplConfig.Type + "|" + FullplConfig.InstallSize + "|" + FullplConfig.Version + "|"  + "|" + FullplConfig.UnpackSize);
                }
                else if (FullplConfig == null && MrplConfig != null)
                {
                    Add(MrplConfig.ZipName + "|" + MrplConfig.ComponentName + "|" + MrplConfig.Name + "|" + MrplConfig.FileSize + "|" + MrplConfig.Type + "|" + MrplConfig.InstallSize + "|" + "" + "|" + MrplConfig.Version + "|" + MrplConfig.UnpackSize);
                }
                sub_Individual.Remove(str_ComponentName);
            }
            else if (str_ComponentName != null && porgram == null)
            {
                // The individual entry is removed only if the parent appears in installedList;
                // otherwise it stays for later.
                Install_Component_Information Prgifo = installedList.Where(P => P.ComponetName.Equals(ParentComponentName)).FirstOrDefault();
                if (Prgifo != null)
                {
                    string version = Prgifo.Version;
                    if (version != null && !"".Equals(version))
                    {
                        ComponentConfig plConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(ComponentName) && x.Version.Equals(version)).FirstOrDefault();

                        if (plConfig != null)
                        {
                            if ("1".Equals(plConfig.Type))
                            {
                                Add(plConfig.ZipName + "|" + plConfig.ComponentName + "|" + plConfig.Name + "|" + plConfig.FileSize + "|" + plConfig.Type + "|" + plConfig.InstallSize + "|" + plConfig.Version + "|"+ "" +"|" + plConfig.UnpackSize);
                            }
                            else if ("3".Equals(plConfig.Type) || "4".Equals(plConfig.Type))
                            {
                                Add(plConfig.ZipName + "|" + plConfig.ComponentName + "|" + plConfig.Name + "|" + plConfig.FileSize + "|" + plConfig.Type + "|" + plConfig.InstallSize + "|"+ "" +"|"+ plConfig.Version + "|" + plConfig.UnpackSize);
                            }
                        }
                    }
                    sub_Individual.Remove(str_ComponentName);
                }
            }
        }
        #endregion
        private void SaveHisConfig(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url, int operateType)
        {
            try
            {
                ConvertIndividualToComponent(operateType);
                DownloadBaseInfoConfig d = SaveDownloadBaseInfo(whf, save_download_url, save_installer_url);
                List<DownloadInfoConfig> downloadInfos = new List<DownloadInfoConfig>();
                bool isAddMrMain = false;
                bool isAddGaMain = false;
                List<string> mrMainVersionList = new List<string>();
                string gaVersion = "";
                for (int i = 0; i < sub.Count; i++)
                {
                    // Each entry in sub is a '|'-separated tag. Fields 0, 1, 2, 6 and 7 are read
                    // here, so a tag with fewer than eight fields throws IndexOutOfRangeException,
                    // which is logged and rethrown below.
                    string[] array = sub[i].Split('|');
                    string componentNamezip = array[0];
                    string componentName = array[1];
                    string displayName = array[2];
                    // gaVersion is declared outside the loop. After the loop it holds the last
                    // entry's value, possibly cleared by the rules below, and that value is what
                    // AddMainInstallPackage receives.
                    gaVersion = array[6].Trim();
                    string mrVersion = array[7].Trim();
                    // When SelectMRType accepts the MR version, at most one version survives.
                    // Equal versions keep only GA, and a non-empty, different MR version clears
                    // GA.
                    if (this.SelectMRType(mrVersion))
                    {
                        if (gaVersion.Equals(mrVersion))
                        {
                            mrVersion = "";
                        }
                        else if (!string.IsNullOrEmpty(mrVersion))
                        {
                            gaVersion = "";
                        }
                    }
                    else if (gaVersion.Equals(mrVersion))
                    {
                        // Without the SelectMRType path, equal GA and MR versions collapse to GA.
                        // For operateType 1 the MR version is kept only if a type "3" component
                        // with that name and version exists, so both a GA and an MR entry are
                        // generated for it.
                        if (operateType != 1)
                        {
                            mrVersion = "";
                        }
                        else
                        {
                            ComponentConfig mrComponent = (from x in this.allComponentConfigs
                                                           where x.ComponentName.Equals(componentName) && x.Type.Equals("3") && x.Version.Equals(mrVersion)
                                                           select x).FirstOrDefault<ComponentConfig>();
                            if (mrComponent == null)
                            {
                                mrVersion = "";
                            }
                        }
                    }
                    // Exactly one branch runs per entry. If both versions are empty, nothing is
                    // generated for that entry.
                    if (!"".Equals(gaVersion) && !"".Equals(mrVersion))
                    {
                        isAddMrMain = true;
                        isAddGaMain = true;
                        this.GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, d, operateType);
                        this.GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, d, operateType);
                        CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                    }
                    else if ("".Equals(gaVersion) && !"".Equals(mrVersion))
                    {
                        isAddMrMain = true;
                        this.GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, d, operateType);
                        CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                    }
                    else if (!"".Equals(gaVersion) && "".Equals(mrVersion))
                    {
                        isAddGaMain = true;
                        this.GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, d, operateType);
                    }
                }
                // Main packages go to the front of the list and individual components to the end.
                // The priority sort that follows is stable, so entries with equal Priority keep
                // this insertion order.
                if (this.TorroRiaConfig.IsDownloadMainPkg == 1)
                {
                    this.AddMainInstallPackage(isAddMrMain, isAddGaMain, gaVersion, mrMainVersionList, downloadInfos, whf, d, operateType);
                }
                this.AddIndividualComponent(downloadInfos, d, this.sub_Individual, operateType);
                downloadInfos = (from x in downloadInfos
                                 orderby x.Priority
                                 select x).ToList<DownloadInfoConfig>();
                // The sorted list replaces the stored download infos before the history is
                // persisted. An exception anywhere above skips persisting entirely.
                whf.UpdateDownloadInfos(downloadInfos, true);
                whf.Persist();
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(BaseComponentWindow), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                // A bare throw keeps the original stack trace for callers after the error is
                // logged.
                throw;
            }
        }
        private DownloadBaseInfoConfig SaveDownloadBaseInfo(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url)
        {
            DownloadBaseInfoConfig dbi = null;
            // A new base info record is created only the first time for this product name. Later
            // calls reuse the stored record and keep its CreateTime, Name and MajorVersion.
            if (!whf.IsExistDownloadBaseInfoForName(this.productconfig.ProductName))
            {
                dbi = new DownloadBaseInfoConfig
                {
                    CreateTime = DateTime.Now.ToString(),
                    SaveDownloadPath = save_download_url
                };
                // An empty installer path falls back to MainInstallLocation, passed through
                // OsReplace.
                if (save_installer_url != "")
                {
                    dbi.SaveInstallPath = save_installer_url;
                }
                else
                {
                    dbi.SaveInstallPath = this.OsReplace(this.TorroRiaConfig.MainInstallLocation);
                }
                dbi.Name = this.productconfig.Name;
                dbi.MajorVersion = this.TorroRiaConfig.DisplayMaxVersion;
                dbi.ProductName = this.productconfig.ProductName;
                dbi.Index = "";
                whf.SaveDownLoadBaseInfo(dbi);
            }
            else
            {
                dbi = whf.GetDownloadBaseInfoConfig();
                if (save_installer_url != "")
                {
                    dbi.SaveInstallPath = save_installer_url;
                }
                // update_url changes only when a non-empty download path is given. An empty path
                // leaves both the flag and the stored path as they were.
                if (save_download_url != "")
                {
                    if (dbi.SaveDownloadPath == save_download_url)
                    {
                        this.update_url = false;
                    }
                    else
                    {
                        this.update_url = true;
                        dbi.SaveDownloadPath = save_download_url;
                    }
                }
            }
            // These fields are set on both the new and the existing record, after the branch.
            dbi.Edition = "";
            dbi.EditionName = "";
            dbi.ProductSubName = this.productconfig.ProductSubName;
            dbi.SavedownloadSubPath = "cache";
            return dbi;
        }
        /// <summary>
        /// This repeats the base info logic of SaveDownloadBaseInfo, but reads component tags from
        /// the CheckBoxes in the grid instead of from sub. Errors are logged and swallowed here, so
        /// nothing is saved and the caller is not told.
        /// </summary>
        public void SaveUserControlInfoFacade(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url, int operateType, Grid Products_dtdata)
        {
            try
            {
                DownloadBaseInfoConfig dbi = null;
                userControlInfoFacade = UserControlInfoFacade.GetInstance();
                if (!whf.IsExistDownloadBaseInfoForName(this.productconfig.ProductName))
                {
                    dbi = new DownloadBaseInfoConfig
                    {
                        CreateTime = DateTime.Now.ToString(),
                        SaveDownloadPath = save_download_url
                    };
                    if (save_installer_url != "")
                    {
                        dbi.SaveInstallPath = save_installer_url;
                    }
                    else
                    {
                        dbi.SaveInstallPath = this.OsReplace(this.TorroRiaConfig.MainInstallLocation);
                    }
                    dbi.Name = this.productconfig.Name;
                    dbi.MajorVersion = this.TorroRiaConfig.DisplayMaxVersion;
                    dbi.ProductName = this.productconfig.ProductName;
                    dbi.Index = "";
                    whf.SaveDownLoadBaseInfo(dbi);
                }
                else
                {
                    dbi = whf.GetDownloadBaseInfoConfig();
                    if (save_installer_url != "")
                    {
                        dbi.SaveInstallPath = save_installer_url;
                    }
                    if (save_download_url != "")
                    {
                        if (dbi.SaveDownloadPath == save_download_url)
                        {
                            this.update_url = false;
                        }
                        else
                        {
                            this.update_url = true;
                            dbi.SaveDownloadPath = save_download_url;
                        }
                    }
                }
                dbi.Edition = "";
                dbi.ProductSubName = this.productconfig.ProductSubName;
                // Example: Name "X", MajorVersion "2", no ProductSubName and an empty Edition give
                // "X 2 ", with a trailing space.
                dbi.DownloadUnpackPath = this.getDownloadUnpackPath(dbi);
                List<DownloadInfoConfig> downloadInfos = new List<DownloadInfoConfig>();
                List<string> mrMainVersionList = new List<string>();
                string gaVersion = "";
              
                foreach (object obj in Products_dtdata.Children)
                {
                    // Every direct child of Products_dtdata is cast to Grid. Any other child type
                    // throws InvalidCastException, which the catch below swallows.
                    foreach (object obj2 in ((Grid)obj).Children)
                    {
                        if (obj2 is CheckBox)
                        {
                            CheckBox checkBox = (CheckBox)obj2;
                            string[] array = checkBox.Tag.ToString().Split('|');
                            string componentNamezip = array[0];
                            string componentName = array[1];
                            string displayName = array[2];
                            gaVersion = array[6].Trim();
                            string mrVersion = array[7].Trim();
                            // Unlike SaveHisConfig, there is no SelectMRType check here. Equal
                            // versions always reduce to a GA-only entry.
                            if (gaVersion == mrVersion)
                            {
                                mrVersion = "";
                            }
                            if (!"".Equals(gaVersion) && !"".Equals(mrVersion))
                            {
                                this.GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, dbi, operateType);
                                this.GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, dbi, operateType);
                                CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                            }
                            else if ("".Equals(gaVersion) && !"".Equals(mrVersion))
                            {
                                this.GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, dbi, operateType);
                                CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                            }
                            else if (!"".Equals(gaVersion) && "".Equals(mrVersion))
                            {
                                this.GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, dbi, operateType);
                            }
                        }
                    }
                }
                downloadInfos = (from x in downloadInfos
                                 orderby x.Priority
                                 select x).ToList<DownloadInfoConfig>();
                userControlInfoFacade.SaveUserControlInfo(dbi, downloadInfos, operateType);
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(BaseComponentWindow), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return;
            }
        }
        public void SaveBaseInfoUpgrade(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url)
        {
            DownloadBaseInfoConfig dbi = null;
            userControlInfoFacade = UserControlInfoFacade.GetInstance();
            if (!whf.IsExistDownloadBaseInfoForName(this.productconfig.ProductName))
            {
                dbi = new DownloadBaseInfoConfig
                {
                    CreateTime = DateTime.Now.ToString(),
                    SaveDownloadPath = save_download_url
                };
                if (save_installer_url != "")
                {
                    dbi.SaveInstallPath = save_installer_url;
                }
                else
                {
                    dbi.SaveInstallPath = this.OsReplace(this.TorroRiaConfig.MainInstallLocation);
                }
                dbi.Name = this.productconfig.Name;
                dbi.MajorVersion = this.TorroRiaConfig.DisplayMaxVersion;
                dbi.ProductName = this.productconfig.ProductName;
                dbi.Index = "";
                whf.SaveDownLoadBaseInfo(dbi);
            }
            else
            {
                dbi = whf.GetDownloadBaseInfoConfig();
                if (save_installer_url != "")
                {
                    dbi.SaveInstallPath = save_installer_url;
                }
                if (save_download_url != "")
                {
                    if (dbi.SaveDownloadPath == save_download_url)
                    {
                        this.update_url = false;
                    }
                    else
                    {
                        this.update_url = true;
                        dbi.SaveDownloadPath = save_download_url;
                    }
                }
            }
            dbi.Edition = "";
            dbi.ProductSubName = this.productconfig.ProductSubName;
            dbi.DownloadUnpackPath = this.getDownloadUnpackPath(dbi);
            userControlInfoFacade.SaveDownLoadBaseInfo(dbi);
        }
        private void GenDownloadInfoConfig(List<DownloadInfoConfig> downloadInfos, TorroRiaHistoryConfigFacade whf, string version, string type, string componentNamezip, string componentName, string displayName, DownloadBaseInfoConfig dbi, int operateType)
        {
            DownloadInfoConfig item = null;

            // The match accepts the requested type or type "4". If no component matches,
            // FirstOrDefault returns null and the next line throws NullReferenceException.
            ComponentConfig componentConfig = (from x in this.productVersionconfigFacade.AcquireAllComponents()
                                               where x.ComponentName.Equals(componentName) && (x.Type.Equals(type) || x.Type.Equals("4")) && x.Version.Equals(version)
                                               select x).FirstOrDefault<ComponentConfig>();
            // The zip name from the component config overrides the componentNamezip argument.
            componentNamezip = componentConfig.ZipName;
            string platform = "x86";
            string parentPath = this.GetParentPath(componentConfig.Version, componentName, dbi, this.TorroRiaConfig.CurrentLanguage, componentConfig.TypeName, operateType);
            // For this component the "$os$" placeholder in the zip name is replaced by the
            // platform. With operateType 1, two entries are produced, x64 first and then x86.
            if ("PowerServerMobile".Equals(componentName))
            {
                if (operateType == 1)
                {
                    string zipNameX64 = componentNamezip.Replace("$os$", "x64");
                    string displayNameX64 = displayName + " x64";
                    item = this.GenDownloadInfo(type, zipNameX64, componentName, displayNameX64, componentConfig, dbi, "x64", parentPath);
                    downloadInfos.Add(item);
                    componentNamezip = componentNamezip.Replace("$os$", "x86");
                    displayName += " x86";
                    item = this.GenDownloadInfo(type, componentNamezip, componentName, displayName, componentConfig, dbi, "x86", parentPath);
                    downloadInfos.Add(item);
                    return;
                }
                // A curPowerServerPlatform of 0 follows the bitness of the running OS. 64 selects
                // x64, and any other non-zero value, not only 32, selects x86.
                if (this.curPowerServerPlatform != 0)
                {
                    if (this.curPowerServerPlatform == 64)
                    {
                        componentNamezip = componentNamezip.Replace("$os$", "x64");
                        displayName += " x64";
                        platform = "x64";
                    }
                    else if (this.curPowerServerPlatform == 32)
                    {
                        componentNamezip = componentNamezip.Replace("$os$", "x86");
                        displayName += " x86";
                        platform = "x86";
                    }
                    else
                    {
                        componentNamezip = componentNamezip.Replace("$os$", "x86");
                        displayName += " x86";
                        platform = "x86";
                    }
                }
                else if (Environment.Is64BitOperatingSystem)
                {
                    componentNamezip = componentNamezip.Replace("$os$", "x64");
                    displayName += " x64";
                    platform = "x64";
                }
                else
                {
                    componentNamezip = componentNamezip.Replace("$os$", "x86");
                    displayName += " x86";
                    platform = "x86";
                }
                item = this.GenDownloadInfo(type, componentNamezip, componentName, displayName, componentConfig, dbi, platform, parentPath);
                downloadInfos.Add(item);
                return;
            }
            item = this.GenDownloadInfo(type, componentNamezip, componentName, displayName, componentConfig, dbi, "x86", parentPath);
            downloadInfos.Add(item);
        }

        private DownloadInfoConfig GenDownloadInfo(string type, string componentNamezip, string componentName, string displayName, ComponentConfig cc, DownloadBaseInfoConfig dbi, string platform, string parentPath)
        {
            DownloadInfoConfig downloadInfoConfig = new DownloadInfoConfig();
            downloadInfoConfig.Type = cc.Type;
            // Each entry gets a fresh random 10-character Index, so repeated calls never produce
            // matching indexes for the same component.
            downloadInfoConfig.Index = CommonUtil.GenerateRandomCode(10);
            downloadInfoConfig.FileName = componentNamezip;
            downloadInfoConfig.ComponentName = componentName;
            downloadInfoConfig.DisplayName = displayName;
            downloadInfoConfig.Priority = cc.Priority;
            downloadInfoConfig.Version = cc.Version;
            downloadInfoConfig.Platform = platform;
            downloadInfoConfig.ParentPath = parentPath;
            downloadInfoConfig.ProgressFileType = cc.ProgressFileType;
            downloadInfoConfig.InstallerLogName = cc.InstallerLogName;
            string prefix = "";
            string subPath = cc.SubPath;
            prefix = this.productVersionconfigFacade.UrlPrefix(cc.Type, cc.Index, cc.ComponentName);
            // The URL is built as prefix, then SubPath, then zip name plus COMPONENT_EXPAND_NAME.
            // For example, prefix "p", SubPath "s" and zip "z" give "p", "s" and "z" plus the
            // extension joined by CommonUtil.Combine.
            downloadInfoConfig.DownloadUrl = CommonUtil.Combine(new string[]
            {
                prefix,
                subPath,
                componentNamezip + Globals.COMPONENT_EXPAND_NAME
            });
            // This tests the requested type, not cc.Type. A type "4" config found for a type "1"
            // request still gets install parameters.
            if ("1".Equals(type) || "3".Equals(type))
            {
                downloadInfoConfig.InstallParas = this.SetInstallPara(componentName);
            }
            return downloadInfoConfig;
        }

        private string GetParentPath(string version, string componentName, DownloadBaseInfoConfig dbi, string language, string typeName, int operateType)
        {
            string parentPath = "";
            // Any operateType other than 1 roots the path under "_temp\<ProductName>".
            if (operateType != 1)
            {
                parentPath = this.getDownloadUnpackPath(dbi, version, language, typeName, componentName);
                parentPath = Path.Combine("_temp", dbi.ProductName, parentPath);
            }
            else
            {
                parentPath = this.getDownloadUnpackPath(dbi, version, language, typeName, componentName);
            }
            // A leading separator is stripped because a rooted path would make a later
            // Path.Combine discard the earlier segments.
            if (parentPath.StartsWith("/") || parentPath.StartsWith("\\"))
            {
                parentPath = CommonUtil.DelChar(parentPath);
            }
            return parentPath;
        }

        private string getDownloadUnpackPath(DownloadBaseInfoConfig dbi)
        {
            string result = "";
            if (dbi.ProductSubName == null)
            {
                result = dbi.Name + " " + dbi.MajorVersion + " " + dbi.Edition;
            }
            else
            {
                result = dbi.Name + " " + dbi.MajorVersion + " " + dbi.ProductSubName + " " + dbi.Edition;
            }
            return result;
        }

        private string getDownloadUnpackPath(DownloadBaseInfoConfig dbi, string version, string language, string typeName, string componentName)
        {
            // InfoMaker gets an empty unpack folder. For operateType other than 1 its parent path
            // is then just "_temp\<ProductName>".
            if ("InfoMaker".Equals(componentName))
            {
                return "";
            }
            string result = "";
            string productVersion = "";
            string buildVersion = VersionUtil.GetBuildVersion(version, componentName);
            // Contains is used rather than Equals, so any configured version containing this
            // string counts. When nothing matches, the result stays empty.
            if ((from x in this.productVersionconfigFacade.AcquireAllComponents()
                 where x.ComponentName.Equals(componentName) && x.Version.Contains(version)
                 select x).FirstOrDefault<ComponentConfig>() != null)
            {
                productVersion = this.productVersionconfigFacade.Config.Version.Trim();
                // Example: ProductName "P", config version "1.0", build "123", language "en" and
                // typeName "T" give "P-1.0-123-en-T".
                result = dbi.ProductName + "-" + productVersion + "-" + buildVersion + "-" + language + "-" + typeName;
            }
            return result;
        }

        private void AddMainInstallPackage(bool isAddMrMain, bool isAddGaMain, string gaVersion, List<string> mrMainVersionList, List<DownloadInfoConfig> downloadInfos, TorroRiaHistoryConfigFacade whf, DownloadBaseInfoConfig dbi, int operateType)
        {
            List<DownloadInfoConfig> list = new List<DownloadInfoConfig>();
            // The GA main package is added only if GA entries were generated and its name is
            // listed in lsMainPackages.
            if (isAddGaMain && this.mainInstallPackage != null && (from x in this.lsMainPackages
                                                                    where x.MainPackageName.Equals(this.mainInstallPackage.ComponentName)
                                                                    select x).FirstOrDefault<IncludeMainPackageConfig>() != null)
            {
                string prefix = this.productVersionconfigFacade.UrlPrefix(this.mainInstallPackage.Type, this.mainInstallPackage.Index, this.mainInstallPackage.ComponentName);
                DownloadInfoConfig downloadInfoConfig = whf.GetDownloadInfoConfig(this.mainInstallPackage, prefix);
                downloadInfoConfig.ParentPath = this.GetParentPath(downloadInfoConfig.Version, downloadInfoConfig.ComponentName, dbi, this.TorroRiaConfig.CurrentLanguage, this.mainInstallPackage.TypeName, operateType);
                list.Add(downloadInfoConfig);
            }
            // Only the name of the first MR main package is checked against lsMainPackages, and
            // the check gates all MR main packages.
            if (isAddMrMain && this.mrMainInstallPackages.Count > 0 && (from x in this.lsMainPackages
                                                                        where x.MainPackageName.Equals(this.mrMainInstallPackages[0].ComponentName)
                                                                        select x).FirstOrDefault<IncludeMainPackageConfig>() != null)
            {
                for (int i = 0; i < mrMainVersionList.Count; i++)
                {
                    string mrVersionItem = mrMainVersionList[i];
                    ComponentConfig item = null;
                    List<ComponentConfig> source = (from x in this.mrMainInstallPackages
                                                    where x.Version.Contains(mrVersionItem)
                                                    select x).ToList();
                    // Version.Contains can match several packages. When it does, only the one
                    // named "MRMainInstallPackage" is taken, and if none has that name the version
                    // is skipped.
                    if (source.Count == 1)
                    {
                        item = source[0];
                    }
                    else if (source.Count > 1)
                    {
                        item = (from x in source
                                where x.ComponentName.Equals("MRMainInstallPackage")
                                select x).FirstOrDefault<ComponentConfig>();
                    }
                    if (item != null)
                    {
                        string prefix2 = this.productVersionconfigFacade.UrlPrefix(item.Type, item.Index, item.ComponentName);
                        DownloadInfoConfig downloadInfoConfig = whf.GetDownloadInfoConfig(item, mrVersionItem, prefix2);
                        downloadInfoConfig.ParentPath = this.GetParentPath(downloadInfoConfig.Version, downloadInfoConfig.ComponentName, dbi, this.TorroRiaConfig.CurrentLanguage, item.TypeName, operateType);
                        // The same component name and version is never added twice, even if
                        // mrMainVersionList repeats a version.
                        if ((from x in list
                             where x.ComponentName.Equals(downloadInfoConfig.ComponentName) && x.Version.Equals(downloadInfoConfig.Version)
                             select x).FirstOrDefault<DownloadInfoConfig>() == null)
                        {
                            list.Add(downloadInfoConfig);
                        }
                    }
                }
            }
            // Main packages are placed ahead of everything already in the list.
            downloadInfos.InsertRange(0, list);
        }

        private void AddIndividualComponent(List<DownloadInfoConfig> downloadInfos, DownloadBaseInfoConfig dbi, List<string> sub_Individual, int operateType)
        {
            if (sub_Individual.Count > 0)
            {
                for (int i = 0; i < sub_Individual.Count; i++)
                {
                    DownloadInfoConfig item = null;
                    string[] array = sub_Individual[i].Split('|');
                    string componentNamezip = array[0];
                    string componentName = array[1];
                    string displayName = array[2];
                    string type = array[4];
                    // Only type "7" individual configs are considered. Tags with no matching
                    // config are skipped without any message.
                    IndividualComponentConfig individualComponentConfig = (from x in this.allIndividualComponentConfigs
                                                                           where x.Type.Equals("7") && x.ComponentName.Equals(componentName)
                                                                           select x).FirstOrDefault<IndividualComponentConfig>();
                    if (individualComponentConfig != null)
                    {
                        string parentPath = "";
                        if (operateType != 1)
                        {
                            parentPath = CommonUtil.Combine(new string[]
                            {
                                "_temp",
                                dbi.ProductName,
                                "Public",
                                individualComponentConfig.ParentPath
                            });
                        }
                        else
                        {
                            // With operateType 1, the folder hangs under the main package's parent
                            // path, so mainInstallPackage must not be null here.
                            parentPath = CommonUtil.Combine(new string[]
                            {
                                this.GetParentPath(this.mainInstallPackage.Version, this.mainInstallPackage.ComponentName, dbi, this.TorroRiaConfig.CurrentLanguage, this.mainInstallPackage.TypeName, operateType),
                                individualComponentConfig.ParentPath
                            });
                        }
                        string startFileName = individualComponentConfig.StartFileName;
                        string platform = "x86";
                        // The platform comes from the name suffix. Names ending in neither "x86"
                        // nor "x64" default to x86.
                        if (componentName.EndsWith("x86"))
                        {
                            platform = "x86";
                        }
                        else if (componentName.EndsWith("x64"))
                        {
                            platform = "x64";
                        }
                        item = this.GenDownloadInfo(type, componentNamezip, componentName, displayName, individualComponentConfig, dbi, platform, parentPath);
                        item.StartFileName = startFileName;
                        downloadInfos.Add(item);
                    }
                }
            }
        }
        protected void Add(string url)
        {
            // Duplicate tags are ignored, so each component is generated at most once from sub.
            if (!sub.Contains(url))
            {
                sub.Add(url);
            }
        }
        protected void Remove(string url)
        {
            // Removing a tag that is not present does nothing.
            if (sub.Contains(url))
            {
                sub.Remove(url);
            }
        }
        protected bool Install_checkInclude(string componentName , string componentZipName, string name, int filesize, int unpacksize,  int installsize, string GA_version,string MR_version,string type, int status, int modify)
        {
            // Include flags come from the product config; a component with no entry there starts
            // unselected, and later rules only ever clear the flag except on the first window.
            var icc = productconfig.IncludeComponents.Where(x => x.ComponentName.Equals(componentName)).FirstOrDefault();
            var cb = false;
            // On a later window with modify 4, the component is always added and counted without
            // the include, installed or environment checks, so the entry written here has no
            // unpack size field.
            if (!first_windows && modify == 4)
            {
                // An MR version equal to the GA version is stored as empty, so the entry records
                // only a real update; for example GA "2.0" and MR "2.0" give "2.0|".
                MR_version = MR_version == GA_version ? "" : MR_version;
                // Entries are pipe-joined as zip name, component, name, file size, type, install
                // size, GA version and MR version; any code that splits them depends on this field
                // order.
                Add(componentZipName + "|" + componentName + "|"+ name+"|" + filesize + "|" + type + "|"+installsize + "|" + GA_version + "|" + MR_version);
                // Occupy holds the download size total and InstallOccupy the install size total;
                // the install size is counted only when status is 2, which is the install mode.
                Occupy += filesize;
                if(status == 2)
                {
                    InstallOccupy += installsize;
                }
                return true;
            }
            if (icc != null)
            {
                cb = icc.Include == "1" ? true : false;
            }
            var v = CheckIsInstalled(componentName);
            //进行安装环境判断
            if (status == 2)//安装
            {
                // PowerServerMobile is cleared when the server check result reports an error; a
                // null result leaves the flag as it is.
                if ("PowerServerMobile".Equals(componentName))
                {
                    if (rm_sever != null && rm_sever.StatusCode == StatusCodeEnum.Error)
                    {
                        cb = false;
                    }
                }
                // For these components the flag is cleared whenever CheckPbOrImEnv returns true
                // for them.
                if ("Toolkit".Equals(componentName)  || "PowerBuilder".Equals(componentName) || "InfoMaker".Equals(componentName) || "SnapDevelop".Equals(componentName) || "DwConverter".Equals(componentName) || "ScriptMigrator".Equals(componentName))
                {
                    var pbim = CheckPbOrImEnv(componentName);
                    if (pbim)
                    {
                        cb = false;
                    }
                }
            }
           
            // On the first window the saved list of deselected names decides the flag, replacing
            // the config include and the environment checks made above, so a component can become
            // selected here even if those checks cleared it.
            if (first_windows)
            {
                // When PowerBuilder is kept selected for install and is not already installed,
                // Toolkit is also kept selected by adding it to the list once, guarded against
                // duplicates.
                if (UnifiedselectComponents.Count > 0 && "PowerBuilder".Equals(componentName) && status == 2 && !"Visible".Equals(v) && UnifiedselectComponents.Contains(componentName) && !UnifiedselectComponents.Contains("Toolkit"))
                {
                    UnifiedselectComponents.Add("Toolkit");
                }
                // The list holds names the user did not select, so membership means excluded.
                cb = !UnifiedselectComponents.Contains(componentName);
            }
            // An installed component, reported as "Visible", is never selected, whichever rule
            // above set the flag.
            if ("Visible".Equals(v)) {
                cb = false;
            }
            if (cb)
            {
                // This entry has a ninth field, the unpack size, which the modify 4 entry above
                // does not have.
                Add(componentZipName + "|" + componentName + "|" + name + "|" + filesize + "|" + type + "|" + installsize + "|" + GA_version + "|" + MR_version+"|"+unpacksize);
                Occupy += filesize;
                // For download only (status 1), the unpack size counts only when the config
                // unpacks after download; an install (status 2) always needs the unpacked space
                // and also the install size.
                if (TorroRiaConfig.DownloadIsUnpack == 1 && status == 1)
                {
                    Occupy += unpacksize;
                }
                if (status == 2)
                {
                    Occupy += unpacksize;
                    InstallOccupy += installsize;
                }
                // MR_version is normalised only after Add, so the entry keeps the MR version even
                // when it equals GA, unlike the modify 4 branch above.
                MR_version = MR_version == GA_version ? "" : MR_version;
                if (status == 1)
                {
                    // When a distinct MR version exists, the GA sizes already counted are swapped
                    // for those of the type "3" config of that version. Example: a GA file size of
                    // 100 and an MR file size of 120 leave Occupy 20 higher. If no such config
                    // exists, the GA sizes stay.
                    if (MR_version != "") {
                        var acc = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(MR_version) && x.Type.Equals("3")).FirstOrDefault();
                        if (acc != null)
                        {
                            Occupy -= filesize;
                            Occupy += CommonUtil.ConvertInt(acc.FileSize);
                            if (TorroRiaConfig.DownloadIsUnpack == 1 && status == 1)
                            {
                                Occupy -= unpacksize;
                                Occupy += CommonUtil.ConvertInt(acc.UnpackSize);
                            }
                        }
                    }
                    
                }
                else
                {
                    if (MR_version != "")
                    {
                        var acc = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(MR_version) && x.Type.Equals("3")).FirstOrDefault();
                        if (acc != null)
                        {
                            Occupy -= filesize;
                            Occupy += CommonUtil.ConvertInt(acc.FileSize);
                            // Unpack and install sizes are swapped only for an install; other
                            // statuses swap just the file size.
                            if (status == 2)
                            {
                                Occupy -= unpacksize;
                                Occupy += CommonUtil.ConvertInt(acc.UnpackSize);
                                InstallOccupy -= installsize;
                                InstallOccupy += CommonUtil.ConvertInt(acc.InstallSize);
                            }
                        }
                    }
                }

            }
            return cb;
        }

        /// <summary>
        /// This runs the installed product scan only once, while installedList is still null; later
        /// calls do nothing.
        /// </summary>
        protected void getAllComponentInstalled(List<ComponentConfig> componentConfigs,Label lbl__installed, Grid installed_dtdata, Label l_vailable, Grid Products_dtdata,  bool checkinstall)
        {
            if (installedList == null)
            {
                try
                {
                    installedList = CommonUtilService.CheckAllProductInstalled(componentConfigs, TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion);
                    if ("PowerBuilder".Equals(productconfig.ProductName))
                    {
                        CommonUtilService.CheckDwConverterInformation(TorroRiaConfig.PbMajorVersion, installedList);
                        CommonUtilService.CheckPSMigratorInformation(TorroRiaConfig.PbMajorVersion, installedList);
                    }

                    // For the product with index "1", only the 2019 build flagged entries are
                    // kept, moved into the update list and removed by name from the installed
                    // list. The loop runs backwards so that removing entries does not skip any.
                    if ("1".Equals(productconfig.Index))
                    {
                        installedList2019 = ConfigService.GetInstalledComponentsFor2019(configFacade);
                        installedList2019 = installedList2019.Where(x => x.BuildFlag.Equals("2019")).ToList();
                        for (int i = installedList2019.Count - 1; i >= 0; i--)
                        {
                            if (!string.IsNullOrEmpty(installedList2019[i].BuildFlag))
                            {
                                installedList2019Update2019R2.Add(installedList2019[i]);
                                var update2019R2 = installedList.Where(x => x.ComponetName.Equals(installedList2019[i].ComponetName)).FirstOrDefault();
                                installedList.Remove(update2019R2);
                            }
                        }
                    }
                } catch (Exception)
                {
                    CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("tip_system_check_installed_list_fail"), CustomMessageBoxButton.OK,
                                CustomMessageBoxIcon.Error);
                    if (installedList == null)
                    {
                        installedList = new List<Install_Component_Information>();
                    }
                }
                // When installed checking is off, an empty list is kept instead, so the scan is
                // not repeated and every component counts as not installed.
                if (!checkinstall)
                {
                    installedList = new List<Install_Component_Information>();
                    return;
                }
                int installedCount = installedList.Count;
                return;
            }
            return;
        }

        /// <summary>
        /// Unlike getAllComponentInstalled, this always rescans and checks the DwConverter and
        /// migrator information for every product. Entries flagged "2019" are appended to the
        /// update list on every call, so repeat calls can add the same entries twice.
        /// </summary>
        protected List<Install_Component_Information> GetAllComponentInstalled(List<ComponentConfig> componentConfigs)
        {
            try
            {
                installedList = CommonUtilService.CheckAllProductInstalled(componentConfigs, TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion);
                CommonUtilService.CheckDwConverterInformation(TorroRiaConfig.PbMajorVersion, installedList);
                CommonUtilService.CheckPSMigratorInformation(TorroRiaConfig.PbMajorVersion, installedList);
                if ("1".Equals(productconfig.Index))
                {
                    // The loop goes backwards so that removing item i leaves the indices still to
                    // be visited unchanged.
                    for (int i = installedList.Count - 1; i >= 0; i--)
                    {
                        if (!string.IsNullOrEmpty(installedList[i].BuildFlag) && "2019".Equals(installedList[i].BuildFlag))
                        {
                            installedList2019Update2019R2.Add(installedList[i]);
                            installedList.Remove(installedList[i]);
                        }
                    }
                }
                return installedList;
            }
            catch (Exception)
            {
                CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("tip_system_check_installed_list_fail"), CustomMessageBoxButton.OK,
                            CustomMessageBoxIcon.Error);
                // On failure the caller gets an empty list, but installedList keeps whatever value
                // it had before.
                return new List<Install_Component_Information>();
            }
        }

        /// <summary>
        /// 切换主页面Label项
        /// </summary>
        public void SwitchLalel(Label lbl, StackPanel stp, GroupBox Products, Grid account, ScrollViewer location_content, ScrollViewer Individual_Components, TextBlock download, Grid Setup_content)
        {
            // Every child of the panel is cast to Label, so a child of any other type throws here.
            foreach (Label l in stp.Children)
            {
                l.BorderThickness = new Thickness(0);
            }
            // The tag picks the page: "0" products, "1" location, "2" individual components, "3"
            // setup. Any other tag changes no visibility but still underlines the label.
            switch (lbl.Tag.ToString())
            {
                case "0":
                    Products.Visibility = Visibility.Visible;
                    location_content.Visibility = Visibility.Collapsed;
                    Individual_Components.Visibility = Visibility.Collapsed;
                    download.Visibility = Visibility.Visible;
                    Setup_content.Visibility = Visibility.Collapsed;
                    break;
                case "1":
                    Products.Visibility = Visibility.Collapsed;
                    location_content.Visibility = Visibility.Visible;
                    Individual_Components.Visibility = Visibility.Collapsed;
                    download.Visibility = Visibility.Collapsed;
                    Setup_content.Visibility = Visibility.Collapsed;
                    break;
                case "2":
                    Products.Visibility = Visibility.Collapsed;
                    location_content.Visibility = Visibility.Collapsed;
                    Individual_Components.Visibility = Visibility.Visible;
                    download.Visibility = Visibility.Visible;
                    Setup_content.Visibility = Visibility.Collapsed;
                    break;
                case "3":
                    Products.Visibility = Visibility.Collapsed;
                    location_content.Visibility = Visibility.Collapsed;
                    Individual_Components.Visibility = Visibility.Collapsed;
                    download.Visibility = Visibility.Visible;
                    Setup_content.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
            // Only a bottom border of 4 marks the active label; the others were reset to 0 above.
            lbl.BorderThickness = new Thickness(0, 0, 0, 4);
            var convert = new BrushConverter();
            lbl.BorderBrush = (Brush)convert.ConvertFrom("#ff7200");
        }

        /// <summary>
        /// RadioButton的页面变化
        /// </summary>
        public void RadioButton_changed(RadioButton lbl, StackPanel stp)
        {
            Clealgird();
            InitComponent();
            PrepareInitComponent(initcloum);
        }

        /// <summary>
        /// 返回
        /// </summary>
        protected void Back_Click(Window win)
        {
            new ProductEditon() { oom_user = oom_user }.Show();
            win.Close();
        }

        /// <summary>
        /// The saved selection is looked up but not used; the passed version is always returned
        /// unchanged.
        /// </summary>
        public string UserSelectVersion(string componentName, string version)
        {
            var userselect = userControlInfoFacade.UserControlInfo.DownloadInfos.DownloadInfos.Where(x => x.ComponentName.Equals(componentName) && (x.Type.Equals("3") || x.Type.Equals("4"))).ToList();
            return version;
        }

        /// <summary>
        /// 获取记录的自定义安装参数
        /// </summary>
        public string UserSelectParm(string componentName, string parmName, string parmValue)
        {
            // With no saved user control info, the caller's default is returned. When several
            // saved type "1" entries hold the parameter, the last one found wins.
            if (userControlInfoFacade != null)
            {
                var userselect = userControlInfoFacade.UserControlInfo.DownloadInfos.DownloadInfos.Where(x => x.ComponentName.Equals(componentName) && x.Type.Equals("1")).ToList();
                for (int i = 0; i < userselect.Count; i++)
                {
                    if (userselect[i].InstallParas != null && userselect[i].InstallParas.Count > 0)
                    {
                        var para = userselect[i].InstallParas.Where(x => x.ParaName.Equals(parmName)).FirstOrDefault();
                        if (para != null)
                        {
                            parmValue = para.ParaValue;
                        }
                    }
                }
            }
            return parmValue;
        }

        /// <summary>
        ///  获取记录的自定义下载目录-安装目录
        /// </summary>
        public string GetUserSelectInstallerPath(string installerPath)
        {
            // A saved path that is empty leaves the caller's default in place.
            if (userControlInfoFacade != null && !string.IsNullOrEmpty(userControlInfoFacade.UserControlInfo.DownloadBaseInfoConfig.SaveInstallPath))
            { 
                installerPath = userControlInfoFacade.UserControlInfo.DownloadBaseInfoConfig.SaveInstallPath;
            }
            return installerPath;
        }

        /// <summary>
        ///  获取记录的自定义下载目录-下载目录
        /// </summary>
        public string GetUserSelectDownLoadPath(string downloadPath)
        {
            if (userControlInfoFacade != null && !string.IsNullOrEmpty(userControlInfoFacade.UserControlInfo.DownloadBaseInfoConfig.SaveDownloadPath))
            {
                downloadPath = userControlInfoFacade.UserControlInfo.DownloadBaseInfoConfig.SaveDownloadPath;
            }
            return downloadPath;
        }

        //传入grid
        public void SynchronousChoice(Grid grid) {
            // This keeps the old list; the field then gets a new list, so removing names from the
            // old one does not change the list being built.
            inclodComponents = UnifiedselectComponents;
            UnifiedselectComponents = new List<string>();
            foreach (Grid child in grid.Children)
            {
                // The component name is the first pipe-separated field of the row tag.
                var name = child.Tag.ToString().Split('|')[0];
                inclodComponents.Remove(name);
                foreach (var item in child.Children)
                {
                    if (item is CheckBox)
                    {
                        if (((CheckBox)item).IsChecked == false)
                        {
                            UnifiedselectComponents.Add(name);
                            
                        }
                    }
                }
            }
            foreach (string item in inclodComponents)
            {
                UnifiedselectComponents.Add(item);
            }
            
        }

        /// <summary>
        /// 64位系统默认安装的32位程序路径
        /// </summary>
        public string OsReplace(string path)
        {
            // A null or empty path always yields an empty string.
            if (string.IsNullOrEmpty(path)) { return ""; }
            if (Environment.Is64BitOperatingSystem)
            {
                // On 64-bit systems, paths under the x86 folder are kept. Any other path has the
                // "C:\Program Files" prefix mapped to the x86 folder, because that text is also
                // the start of the x86 folder path.
                if (!path.Contains(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)))
                {
                    return path.Replace(@"C:\Program Files", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
                }
                return path;
            }
            else
            {
                // On 32-bit systems, any x86 folder text is mapped back to the plain Program Files
                // path.
                return path.Replace(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"C:\Program Files");
            }
        }

        /// <summary>
        ///IndividualComponent显示方法
        /// </summary>
        public void IndividualComponentShow(string componentName, string componentVersion, ScrollViewer IndividualComponents,int Page_type, bool isIgnoreVersion = false)
        {
            ComponentConfig cc = null;
            if (isIgnoreVersion)
            {
                cc = allVersionComponentConfigs.Where(P => P.ComponentName.Equals(componentName)).FirstOrDefault();
            }
            else
            {
                cc = allVersionComponentConfigs.Where(P => P.ComponentName.Equals(componentName)&& P.Version.Equals(componentVersion)).FirstOrDefault();
            }
            if (cc != null)
            {
                // The checkbox for each included subcomponent is found by its name in the scroll
                // viewer, and subcomponents without a matching checkbox are skipped.
                for (int ji = 0; ji < cc.IncludeIndividualComponents.Count; ji++)
                {
                    var mw = cc.IncludeIndividualComponents[ji].IndividualComponentName;
                    var mwversion = cc.IncludeIndividualComponents[ji].IndividualcomponentVersion;
                    IndividualComponentConfig ic = allIndividualComponentConfigs.Where(P => P.ComponentName.Equals(mw)).FirstOrDefault();
                    // Page type 1 always ticks and adds the subcomponent; the other page types
                    // first check whether it is already present.
                    if (IsAddIndividualComponent(mw) || Page_type == 1)
                    {
                        CheckBox checkBoxIndividual = (CheckBox)IndividualComponents.FindName(mw);
                        if (checkBoxIndividual != null)
                        {
                            checkBoxIndividual.IsChecked = true;
                            //必选的组件设置只读
                            if ("7".Equals(ic.Type))
                            {
                                checkBoxIndividual.IsEnabled = false;
                            }
                            else
                            {
                                checkBoxIndividual.IsEnabled = true;
                            }
                            if (Page_type != 1)
                            {
                                // These checks match by substring, so the order of the branches
                                // decides which one a name falls into.
                                if (mw.Contains("netframework"))
                                {
                                    var installed = CommonUtilService.CheckDotNetFxSDK(mwversion);
                                    if (installed) 
                                    {
                                        checkBoxIndividual.IsChecked = false;
                                        continue;
                                    }
                                    IndividualComponent_add(mw,Page_type, checkBoxIndividual.Tag.ToString());
                                }
                                else if (mw.Contains("netcoresdk"))
                                {
                                    // On 64-bit systems, names without "64" are checked against
                                    // the x86 SDK; 32-bit systems always use the plain check.
                                    if (Environment.Is64BitOperatingSystem)
                                    {
                                        if (mw.Contains("64"))
                                        {
                                            var installed = CommonUtilService.CheckDotNetCoreSDK(mwversion);
                                            if (installed)
                                            {
                                                checkBoxIndividual.IsChecked = false;
                                                continue;
                                            }
                                            IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                        }
                                        else
                                        {
                                            var installed = CommonUtilService.CheckDotNetCoreSDK_86(mwversion);
                                            if (installed)
                                            {
                                                checkBoxIndividual.IsChecked = false;
                                                continue;
                                            }
                                            IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                        }
                                    }
                                    else
                                    {
                                        var installed = CommonUtilService.CheckDotNetCoreSDK(mwversion);
                                        if (installed)
                                        {
                                            checkBoxIndividual.IsChecked = false;
                                            continue;
                                        }
                                        IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                    }
                                    
                                }
                                else if (mw.Contains("typescript"))
                                {
                                    var installed = CommonUtilService.CheckTypeScriptSDK(mwversion);
                                    if (installed)
                                    {
                                        checkBoxIndividual.IsChecked = false;
                                        continue;
                                    }
                                    IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                }
                                else if (mw.Contains("DwConverter"))
                                {
                                    // On page type 2, an installed tool is unticked and locked;
                                    // page type 3 always adds it.
                                    if (Page_type == 2)
                                    {
                                        if (CommonUtilService.CheckDwConverterInstalled(TorroRiaConfig.PbMajorVersion))
                                        {
                                            checkBoxIndividual.IsChecked = false;
                                            checkBoxIndividual.IsEnabled = false;
                                            continue;
                                        }
                                        else
                                        {
                                            IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                        }
                                    }
                                    else if (Page_type == 3)
                                    {
                                        IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                    }
                                }
                                else if (mw.Contains("ScriptMigrator"))
                                {
                                    if (Page_type == 2)
                                    {
                                        if (CommonUtilService.CheckPSMigratorInstalled(TorroRiaConfig.PbMajorVersion))
                                        {
                                            checkBoxIndividual.IsChecked = false;
                                            checkBoxIndividual.IsEnabled = false;
                                            continue;
                                        }
                                        else
                                        {
                                            IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                        }
                                    }
                                    else if (Page_type == 3)
                                    {
                                        IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                    }
                                }
                                else if (mw.Contains("toolkitpackage"))
                                {
                                    if (Page_type == 2)
                                    {
                                        if (CheckToolkitPackageInstalledUI())
                                        {
                                            checkBoxIndividual.IsChecked = false;
                                            checkBoxIndividual.IsEnabled = false;
                                            continue;
                                        }
                                        else
                                        {
                                            IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                        }
                                    }
                                    else if (Page_type == 3)
                                    {
                                        IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                    }
                                }
                                else if (mw.Contains("DwExport"))
                                {
                                    
                                    if (Page_type == 2)
                                    {
                                        if (CommonUtilService.CheckDwExportInstalled(TorroRiaConfig.PbMajorVersion))
                                        {
                                            checkBoxIndividual.IsChecked = false;
                                            checkBoxIndividual.IsEnabled = false;
                                            continue;
                                        }
                                        else
                                        {
                                            
                                            // DwExport is skipped when the installed PowerBuilder
                                            // version is below the config version, compared part
                                            // by part as numbers. If no type "1" DwExport config
                                            // exists, nothing is added.
                                            var DwExport_17 = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                                            var all =
                                                  allComponentConfigs.Where(P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                                            if (DwExport_17 != null)
                                            {
                                                if (all != null)
                                                {
                                                    if (new Version(DwExport_17.Version).CompareTo(new Version(all.Version)) < 0)
                                                    {
                                                        //跳过
                                                        checkBoxIndividual.IsChecked = false;
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                            }
                                        }
                                    }
                                    // On page type 3, DwExport is added when PowerBuilder is older
                                    // than the config version, or when it is not older and
                                    // DwExport is already installed; it is unticked when
                                    // PowerBuilder is absent.
                                    if (Page_type == 3)
                                    {
                                        var DwExport_17 = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                                        var all =
                                            allComponentConfigs.Where(P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                                        if (DwExport_17 != null)
                                        {
                                            if (all != null)
                                            {
                                                if (new Version(DwExport_17.Version).CompareTo(new Version(all.Version)) >= 0)
                                                {
                                                    if (CommonUtilService.CheckDwExportInstalled(TorroRiaConfig.PbMajorVersion))
                                                    {
                                                        IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                                    }
                                                    else
                                                    {
                                                        checkBoxIndividual.IsChecked = false;
                                                    }
                                                }
                                                else
                                                {
                                                    IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                                                }
                                            }
                                        }
                                        else
                                        {
                                            checkBoxIndividual.IsChecked = false;
                                        }
                                    }
                                }
                            }
                            else if (1 == Page_type)
                            {
                                IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                            }
                        }

                    }
                }
            }
        }

       
        /// <summary>
        /// Recomputes the enabled and checked state of every add-on listed under the given
        /// component, usually after that component is deselected. An add-on stays checked only if
        /// IndividualComponent_remove finds another selected or installed component that still
        /// includes it.
        /// </summary>
        public void Individual_Component_remove(string componentName, string componentVersion, ScrollViewer IndividualComponents, int Page_type, bool isIgnoreVersion = false)
        {
            //判断附属组件是否需要进行调整

            ComponentConfig componentConfig = null;
            // With isIgnoreVersion the first config whose name matches is used, whatever its
            // version.
            if (isIgnoreVersion)
            {
                componentConfig = allVersionComponentConfigs.Where(P => P.ComponentName.Equals(componentName)).FirstOrDefault();
            }
            else
            {
                componentConfig = allVersionComponentConfigs.Where(P => P.ComponentName.Equals(componentName) && P.Version.Equals(componentVersion)).FirstOrDefault();
            }

            // An unknown component or version leaves every checkbox untouched.
            if (componentConfig != null)
            {
                for (int i = 0; i < componentConfig.IncludeIndividualComponents.Count; i++)
                {
                    string IndividualComponentName = componentConfig.IncludeIndividualComponents[i].IndividualComponentName;
                    string IndividualComponentVersion = componentConfig.IncludeIndividualComponents[i].IndividualcomponentVersion;

                    // Looked up by name only, so add-on names are expected to be unique across
                    // versions. This lookup must succeed whenever the checkbox below exists,
                    // because its Type is read without a null check.
                    IndividualComponentConfig componentconfig = allIndividualComponentConfigs.Where(P => P.ComponentName.Equals(IndividualComponentName)).FirstOrDefault();
                    // Checkboxes are found by their XAML Name, which must equal the add-on name.
                    // Add-ons without a matching checkbox are skipped.
                    CheckBox checkboxcomponents = (CheckBox)IndividualComponents.FindName(componentConfig.IncludeIndividualComponents[i].IndividualComponentName);
                    if (checkboxcomponents != null)
                    {
                        // Type "7" add-ons are always shown disabled. The checked state is still
                        // set by the branches below.
                        if ("7".Equals(componentconfig.Type))
                        {
                            //系统中貌似不安装工具包，因此这个地方先设置为不可选择 
                            checkboxcomponents.IsEnabled = false;
                        }
                        else
                        {
                            checkboxcomponents.IsEnabled = true;
                        }

                        // On install and upgrade pages an add-on already present on the machine is
                        // left as it is. Only missing add-ons go through the reference check.
                        if (Page_type != (int)ProcessPageEnum.DOWNLOAD)
                        {
                            if (IndividualComponentName.Contains("netframework"))
                            {
                                if (!TorroRia.BLL.Services.CommonUtilService.CheckDotNetFxSDK(IndividualComponentVersion))
                                {
                                    // The Tag holds the key stored in sub_Individual.
                                    // IndividualComponent_remove uses it to drop the entry and its
                                    // size exactly once.
                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                }
                            }
                            else if (IndividualComponentName.Contains("netcoresdk"))
                            {
                                // On a 64-bit OS, names containing "64" are checked against the
                                // 64-bit SDK and all others against the x86 SDK. A 32-bit OS only
                                // has the default check.
                                if (System.Environment.Is64BitOperatingSystem)
                                {
                                    if (IndividualComponentName.Contains("64"))
                                    {
                                        if (!TorroRia.BLL.Services.CommonUtilService.CheckDotNetCoreSDK(IndividualComponentVersion))
                                        {
                                            checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (!TorroRia.BLL.Services.CommonUtilService.CheckDotNetCoreSDK_86(IndividualComponentVersion))
                                        {
                                            checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    if (!TorroRia.BLL.Services.CommonUtilService.CheckDotNetCoreSDK(IndividualComponentVersion))
                                    {
                                        checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                    }
                                }
                            }
                            else if (IndividualComponentName.Contains("typescript"))
                            {
                                if (!TorroRia.BLL.Services.CommonUtilService.CheckTypeScriptSDK(IndividualComponentVersion))
                                {
                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                }
                            }
                            else if (IndividualComponentName.Contains("DwConverter"))
                            {
                                if (!TorroRia.BLL.Services.CommonUtilService.CheckDwConverterInstalled(TorroRiaConfig.PbMajorVersion))
                                {
                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                }
                                else
                                {
                                    // Already installed for this major version, so the box is
                                    // unchecked and locked. Its size is not subtracted here.
                                    checkboxcomponents.IsChecked = false;
                                    checkboxcomponents.IsEnabled = false;
                                }
                            }
                            else if (IndividualComponentName.Contains("ScriptMigrator"))
                            {
                                if (!TorroRia.BLL.Services.CommonUtilService.CheckPSMigratorInstalled(TorroRiaConfig.PbMajorVersion))
                                {
                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                }
                                else
                                {
                                    checkboxcomponents.IsChecked = false;
                                    checkboxcomponents.IsEnabled = false;
                                }
                            }
                            else if (IndividualComponentName.Contains("toolkitpackage"))
                            {
                                if (!CheckToolkitPackageInstalledUI())
                                {
                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                }
                                else
                                {
                                    checkboxcomponents.IsChecked = false;
                                    checkboxcomponents.IsEnabled = false;
                                }
                            }
                            else if (IndividualComponentName.Contains("DwExport"))
                            {
                                // DwExport is only evaluated on the install and upgrade pages.
                                // Other non-download pages leave its checkbox state unchanged.
                                if (Page_type == (int)ProcessPageEnum.INSTALL)
                                {
                                    if (!TorroRia.BLL.Services.CommonUtilService.CheckDwExportInstalled(TorroRiaConfig.PbMajorVersion))
                                    {
                                        // Lookups use the fixed names "PowerBuilder" and
                                        // "DwExport". Only the DwExport config of Type "1" gives
                                        // the minimum version.
                                        Install_Component_Information componentInfo = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                                        ComponentConfig componentConfig1 = allComponentConfigs.Where(P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                                        // If PowerBuilder is installed but no DwExport config
                                        // exists, nothing changes.
                                        if (componentInfo != null)
                                        {
                                            if (componentConfig1 != null)
                                            {
                                                // String.Compare with ignoreCase is a textual
                                                // comparison, not a numeric one: "10.0" sorts before
                                                // "9.0".
                                                if (String.Compare(componentInfo.Version, componentConfig1.Version, true) >= 0)
                                                {
                                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString()); ;
                                                }
                                                else
                                                {
                                                    // The installed PowerBuilder is older than the
                                                    // DwExport config version, so the add-on is locked
                                                    // off.
                                                    checkboxcomponents.IsChecked = false;
                                                    checkboxcomponents.IsEnabled = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                        }
                                    }
                                }

                                // On upgrade the reference check runs only when DwExport is
                                // already installed or PowerBuilder is older than the config
                                // version.
                                if (Page_type == (int)ProcessPageEnum.UPGRADE)
                                {
                                    Install_Component_Information componentInfo = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                                    ComponentConfig componentConfig1 = allComponentConfigs.Where(P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                                    if (componentInfo != null && componentConfig1 != null)
                                    {
                                        if (String.Compare(componentInfo.Version, componentConfig1.Version, true) >= 0)
                                        {
                                            if (TorroRia.BLL.Services.CommonUtilService.CheckDwExportInstalled(TorroRiaConfig.PbMajorVersion))
                                            {
                                                checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                            }
                                        }
                                        else
                                        {
                                            checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());

                                        }
                                    }
                                }

                            }

                        }
                        else if ((int)ProcessPageEnum.DOWNLOAD == Page_type)
                        {
                            // The download page skips machine checks and keeps the add-on only
                            // while some selected component still references it.
                            checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only unchecks the boxes. Occupy, InstallOccupy and sub_Individual are not changed here.
        /// </summary>
        public void Individual_Component_clear(List<StackPanel> Individual_Component_type)
        {
            for (int i = 0; i < Individual_Component_type.Count; i++)
            {
                foreach (var childrencontrol in Individual_Component_type[i].Children)
                {
                    if (childrencontrol is CheckBox)
                    {
                        ((CheckBox)childrencontrol).IsChecked = false;
                    }
                }
            }
        }

        public void Individual_Component_model_add(string componentName, List<IncludeIndividualComponentConfig> IncludeIndividualComponents)
        {
            IndividualComponentConfig individual_Component_Config = new IndividualComponentConfig();
            individual_Component_Config.ComponentName = componentName;
            individual_Component_Config.IncludeIndividualComponents = IncludeIndividualComponents;
            Individual_Component_list.Add(individual_Component_Config);
        }

        /// <summary>
        /// sub_Individual guards against double counting. Size is added only the first time a given
        /// key is registered.
        /// </summary>
        public void IndividualComponent_add(string IndividualComponentName, int Page_type, string sub_Individual_infomation)
        {
            if (!sub_Individual.Contains(sub_Individual_infomation))
            {
                IndividualSizeAdd(IndividualComponentName, Page_type);
                sub_Individual.Add(sub_Individual_infomation);
            }
        }

        /// <summary>
        /// Returns true when any selected component in sub, any installed component (install page
        /// only), or a selected DwExport still includes this add-on. Only when nothing references
        /// it and the key is registered are the size and the key removed.
        /// </summary>
        public bool IndividualComponent_remove(string IndividualComponentName, int Page_type, string sub_Individual_infomation)
        {
            bool flag = false;
            string PBVersion = "";
            for (int i = 0; i < sub.Count; i++)
            {
                // Entries in sub are '|'-separated. Field 1 is the component name, and fields 6
                // and 7 are passed to selectComponentVersion to pick the version. Each entry needs
                // at least 8 fields.
                string[] list = sub[i].Split('|');
                string componentName = list[1];
                if ("PowerBuilder".Equals(componentName))
                {
                    // Remembered for the DwExport check below, because DwExport configs are keyed
                    // by the PowerBuilder version.
                    PBVersion = selectComponentVersion(list[6], list[7]);
                }

                // Name and version must both match a config.
                string version = selectComponentVersion(list[6], list[7]);
                ComponentConfig componentConfig = allVersionComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(version)).FirstOrDefault();
                if (componentConfig != null)
                {
                    if (componentConfig.IncludeIndividualComponents.Where(x => x.IndividualComponentName.Equals(IndividualComponentName)).Count() > 0)
                    {
                        flag = true;
                        break;
                    }
                }
            }
            // Installed components keep their add-ons only on the install page.
            if (Page_type == (int)ProcessPageEnum.INSTALL)
            {
                for (int i = 0; i < installedList.Count; i++)
                {
                    if ("PowerBuilder".Equals(installedList[i].ComponetName))
                    {
                        // The installed PowerBuilder version overrides the one taken from sub for
                        // the DwExport lookup below.
                        PBVersion = installedList[i].Version;
                        // When DwExport is installed, its add-ons are looked up under the
                        // installed PowerBuilder version.
                        if (TorroRia.BLL.Services.CommonUtilService.CheckDwExportInstalled(TorroRiaConfig.PbMajorVersion))
                        {
                            ComponentConfig componentConfig = allVersionComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(installedList[i].Version)).FirstOrDefault();
                            if (componentConfig != null)
                            {
                                if (componentConfig.IncludeIndividualComponents.Where(x => x.IndividualComponentName.Equals(IndividualComponentName)).Count() > 0)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        ComponentConfig componentConfig = allVersionComponentConfigs.Where(x => x.ComponentName.Equals(installedList[i].ComponetName) && x.Version.Equals(installedList[i].Version)).FirstOrDefault();
                        if (componentConfig != null)
                        {
                            if (componentConfig.IncludeIndividualComponents.Where(x => x.IndividualComponentName.Equals(IndividualComponentName)).Count() > 0)
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                }
            }

            // A selected DwExport keeps its add-ons even when no other component references them.
            // If PBVersion is still empty, no config will match.
            if (!string.IsNullOrEmpty(sub_Individual.Where(x => x.Contains("DwExport")).FirstOrDefault()))
            {
                ComponentConfig componentConfig = allVersionComponentConfigs.Where(x => x.ComponentName.Equals("DwExport") && x.Version.Equals(PBVersion)).FirstOrDefault();
                if (componentConfig != null)
                {
                    if (componentConfig.IncludeIndividualComponents.Where(x => x.IndividualComponentName.Equals(IndividualComponentName)).Count() > 0)
                    {
                        flag = true;
                    }
                }
            }

            // Both conditions are needed. Removing an unregistered key would subtract a size that
            // was never added.
            if (!flag && sub_Individual.Contains(sub_Individual_infomation))
            {
                IndividualSizeRemove(IndividualComponentName, Page_type);
                sub_Individual.Remove(sub_Individual_infomation);
            }

            return flag;

        }

        /// <summary>
        /// Must stay the mirror of IndividualSizeRemove, or the totals drift. Example: UnpackSize
        /// 300, FileSize 100, InstallSize 500 adds 400 to Occupy and 500 to InstallOccupy. On the
        /// download page it adds 100, or 400 when DownloadIsUnpack is 1.
        /// </summary>
        public void IndividualSizeAdd(string IndividualComponentName, int Page_type)
        {
            try
            {
                IndividualComponentConfig config = allIndividualComponentConfigs.Where(l => l.ComponentName.Equals(IndividualComponentName)).FirstOrDefault();
                // Unknown add-on names change no totals.
                if (config != null)
                {
                    if (Page_type != (int)ProcessPageEnum.DOWNLOAD)
                    {
                        Occupy += TorroRia.Common.Util.CommonUtil.ConvertInt(config.UnpackSize);
                        Occupy += TorroRia.Common.Util.CommonUtil.ConvertInt(config.FileSize);

                        InstallOccupy += TorroRia.Common.Util.CommonUtil.ConvertInt(config.InstallSize);
                    }
                    else
                    {
                        Occupy += TorroRia.Common.Util.CommonUtil.ConvertInt(config.FileSize);

                        // Unpacked space only counts for downloads when unpacking is configured as
                        // 1.
                        if (TorroRiaConfig.DownloadIsUnpack == 1)
                            Occupy += TorroRia.Common.Util.CommonUtil.ConvertInt(config.UnpackSize);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Exact inverse of IndividualSizeAdd for the same name and page type. The size values are
        /// re-read from config, so they must not change between add and remove.
        /// </summary>
        public void IndividualSizeRemove(string individualComponentName, int operateType)
        {
            try
            {
                IndividualComponentConfig config = allIndividualComponentConfigs.Where(l => l.ComponentName.Equals(individualComponentName)).FirstOrDefault();
                if (config != null)
                {
                    if (operateType != (int)ProcessPageEnum.DOWNLOAD)
                    {
                        Occupy -= TorroRia.Common.Util.CommonUtil.ConvertInt(config.UnpackSize);
                        Occupy -= TorroRia.Common.Util.CommonUtil.ConvertInt(config.FileSize);

                        InstallOccupy -= TorroRia.Common.Util.CommonUtil.ConvertInt(config.InstallSize);
                    }
                    else
                    {
                        Occupy -= TorroRia.Common.Util.CommonUtil.ConvertInt(config.FileSize);
                        if (TorroRiaConfig.DownloadIsUnpack == 1)
                            Occupy -= TorroRia.Common.Util.CommonUtil.ConvertInt(config.UnpackSize);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// 组件检测,展示内容数量统一控制
        /// </summary>
        public void FormatEvnInformation(ref int row, Grid component, ResultMsg evn_error, string Source)
        {
            // Emits one grid row per SubList entry. Only the first row shows the icon and the
            // parent message. Later rows keep a hidden icon of the same 16 px, so their text stays
            // aligned.
            StringBuilder evn_str = new StringBuilder();

            if (evn_error.SubList.Count > 0)
            {
                int count = 0;
                for (int i = 0; i < evn_error.SubList.Count; i++)
                {
                    // The builder is reused per entry, so each row is a separate XAML fragment.
                    evn_str.Clear();
                    ResultMsg subresultMsg = evn_error.SubList[i];
                    if (subresultMsg.IsLink)
                    {
                        if (count > 0)
                        {
                            // Row fragments must declare the WPF presentation namespace because
                            // each one is parsed on its own. Message and link text are inserted
                            // verbatim, so quotes or markup characters in them change the parsed
                            // XAML.
                            evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                            evn_str.Append(@"<Image RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'    Source='" + Source + @"'   VerticalAlignment='Top' Height='16' Width='16' Visibility='Hidden' ></Image>");
                            evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'   TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' ><Hyperlink Name='link' NavigateUri='" + subresultMsg.LinkUrl + "' > " + subresultMsg.Message + "</Hyperlink></TextBlock>");
                            evn_str.Append(@"</StackPanel>");
                        }
                        else
                        {
                            evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                            evn_str.Append(@"<Image  RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'   Source='" + Source + @"'   VerticalAlignment='Top' Height='16' Width='16' ></Image>");
                            evn_str.Append(@"<StackPanel Orientation='Vertical' HorizontalAlignment='Left'>");
                            evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'  Text='" + evn_error.Message + @"' TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' ></TextBlock>");
                            evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'   TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' ><Hyperlink Name='link' NavigateUri='" + subresultMsg.LinkUrl + "' > " + subresultMsg.Message + "</Hyperlink></TextBlock>");
                            evn_str.Append(@"</StackPanel>");
                            evn_str.Append(@"</StackPanel>");
                        }
                    }
                    else
                    {
                        if (count > 0)
                        {
                            evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                            evn_str.Append(@"<Image RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'    Source='" + Source + @"'   VerticalAlignment='Top' Height='16' Width='16' Visibility='Hidden' ></Image>");
                            evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'   TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' > " + subresultMsg.Message + "</TextBlock>");
                            evn_str.Append(@"</StackPanel>");
                        }
                        else
                        {
                            evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                            evn_str.Append(@"<Image  RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'   Source='" + Source + @"'   VerticalAlignment='Top' Height='16' Width='16' ></Image>");
                            evn_str.Append(@"<StackPanel Orientation='Vertical' HorizontalAlignment='Left'><TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'  Text='" + evn_error.Message + @"' TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' ></TextBlock>");
                            evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'   TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' >" + subresultMsg.Message + "</TextBlock>");
                            evn_str.Append(@"</StackPanel>");
                            evn_str.Append(@"</StackPanel>");
                        }
                    }

                    // The StaticResource style resolves only once the element joins the window's
                    // tree.
                    object content = XamlReader.Load(new XmlTextReader(new StringReader(evn_str.ToString())));
                    // Link rows name their Hyperlink "link". FindName returns null for plain rows,
                    // which then get no click handler.
                    Hyperlink myHyperlink = (Hyperlink)((FrameworkElement)content).FindName("link");
                    if (myHyperlink != null)
                        myHyperlink.Click += new RoutedEventHandler(Hyperlink_Click);
                    // row is shared by ref with the caller, so the next component's rows continue
                    // after these.
                    row = row + 1;
                    count++;

                    component.Children.Add((UIElement)content);
                    // One RowDefinition per entry, matching the Grid.Row set in the fragment.
                    component.RowDefinitions.Add(new RowDefinition());

                }
            }
        }

        /// <summary>
        /// 组件动态布局，组件名称
        /// </summary>
        public void ComponentEvnInformation(ref int row, Grid component, ResultMsg evn_error, string componentName)
        {
            // Adds one row up front for every call, including the SubList path, which adds its own
            // rows as well.
            component.RowDefinitions.Add(new RowDefinition());
            StringBuilder evn_str = new StringBuilder();

            // Errors go to evn_severity_error_Components, and every other type goes to
            // evn_mild_error_Components. A component can be added to either list more than once.
            if (evn_error.Type == MessageTypeEnum.Error)
            {
                evn_severity_error_Components.Add(componentName); //存放与列表中存放的组件冲突的组件
                // A non-null but empty SubList produces no row at all.
                if (evn_error.SubList != null)
                {
                    FormatEvnInformation(ref row, component, evn_error, @"Resource/image/error.PNG");
                }
                else
                {
                    evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                    evn_str.Append(@"<Image RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'  Source='Resource/image/error.PNG'   VerticalAlignment='Top' Height='16' Width='16' ></Image>");
                    evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'  Text='" + evn_error.Message + @"' TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' ></TextBlock>");
                    evn_str.Append(@"</StackPanel>");
                    row = row + 1;
                }
            }
            else
            {
                // A tooltip takes precedence: SubList is then not rendered.
                if (evn_error.Tooltip != null)
                {
                    evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                    evn_str.Append(@" <Image  RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'   Source='Resource/image/warning.PNG'   VerticalAlignment='Top' Height='16' Width='16' ></Image>");
                    // ShowDuration is in milliseconds, so 15000 keeps the tooltip for 15 seconds.
                    evn_str.Append(@"<TextBlock Name='tb_env_tips' ToolTipService.ShowDuration='15000'  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'  Text='" + evn_error.Message + @"' TextWrapping='Wrap'    Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' >");
                    evn_str.Append(@"<TextBlock.ToolTip>");
                    evn_str.Append(@"<TextBlock Width='228' TextWrapping='Wrap' Text ='" + evn_error.Tooltip + @"' />");
                    evn_str.Append(@"</TextBlock.ToolTip>");
                    evn_str.Append(@"</TextBlock>");
                    evn_str.Append(@"</StackPanel>");
                    row = row + 1;
                }
                else if (evn_error.SubList != null)
                {
                    FormatEvnInformation(ref row, component, evn_error, @"Resource/image/warning.PNG");
                }
                else
                {
                    evn_str.Append(@" <StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                    evn_str.Append(@"<Image  RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'   Source='Resource/image/warning.PNG'   VerticalAlignment='Top' Height='16' Width='16' ></Image>");
                    evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'  Text='" + evn_error.Message + @"' TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' ></TextBlock>");
                    evn_str.Append(@"</StackPanel>");
                    row = row + 1;
                }

                evn_mild_error_Components.Add(componentName);  //存放与列表中存放的组件冲突的组件 相对比较轻微的
            }

            // The SubList path has already loaded and added its own rows. Only the single-row
            // fragment built here is parsed and added.
            if (evn_str.Length > 0)
            {
                object content = XamlReader.Load(new XmlTextReader(new StringReader(evn_str.ToString())));
                Hyperlink myHyperlink = (Hyperlink)((FrameworkElement)content).FindName("link");
                if (myHyperlink != null)
                    myHyperlink.Click += new RoutedEventHandler(Hyperlink_Click);

                component.Children.Add((UIElement)content);
            }
        }
        public static PowerBuilder pbComponent = new PowerBuilder();
        public static List<ComponentParameters> ComponentParameterstotal = new List<ComponentParameters>();
        public static UserControlInfoFacade userControlInfoFacade =null;
        public static string MR_setwindow = "1";
        public delegate void ChangeTextHandler(Object text);

        public static bool pack_onlydown_delete = false;
        public static bool pack_installed_delete = false;
        public static bool pack_upgrade_delete = false;

        protected static List<ASAModel> asaLocationList = new List<ASAModel>();//存储SA路径下的，所有开发者版本unsa以及全量版本asa的路径

        protected static List<ASAModel> asaLocationForToolkitList = new List<ASAModel>();//存储toolkit启动占数据库的路径下的，所有开发者版本unsa以及全量版本asa的路径

        protected static List<WebSite> webSites = new List<WebSite>();//本地IIS网站

        #region 对话框公共部分代码提取

        /// <summary>
        /// 检查Toolkit安装包是否已安装
        /// </summary>
        public bool CheckToolkitPackageInstalledUI()
        {
            // Any exception, including a missing "toolkitpackage" config that makes uri null, is
            // read as "not installed".
            try
            {
                //单个组件电脑已经安装的版本信息
                var component = installedList.Where(x => x.ComponetName.Equals("Toolkit")).FirstOrDefault();

                if (component != null)
                {
                    //support AndroidKey and iOSKey
                    var uri = allComponentConfigs.Where(x => x.ComponentName.Equals("toolkitpackage")).FirstOrDefault();
                    // CheckToolkitPackageInstalled is called once for the log and again for the
                    // result, so any side effect it has happens twice.
                    Log.Logger.LogDebug(typeof(BaseComponentWindow), MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(System.Reflection.MethodBase.GetCurrentMethod().Name, "CheckToolkitPackageInstalled:" + CommonUtilService.CheckToolkitPackageInstalled(component, uri.IosKey, uri.AndroidKey, TorroRiaConfig.DisplayMaxVersion)));
                    if (CommonUtilService.CheckToolkitPackageInstalled(component, uri.IosKey, uri.AndroidKey, TorroRiaConfig.DisplayMaxVersion))
                        return true;

                    return false;
                }

                return false;
            }
            catch(Exception)
            {
                return false;
            }
        }

        #endregion

        #region 添加类型描述部分代码提取




        /// <summary>
        /// 检查指定容器下是否有子元素，
        /// 如果指定容器拥有子元素将指定容器所在的Grid设置成显示状态
        /// 否则设置成隐藏状态
        /// </summary>
        /// <param name="sp"></param>
        /// <param name="gd"></param>
        public void IndividualComponentTypeTitle(StackPanel sp, Grid gd)
        {
            if (sp.Children.Count > 0)
            {
                gd.Visibility = Visibility.Visible;
            }
            else
            {
                gd.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 检查指定元素gd下是否有子元素，
        /// 如果指定元素拥有子元素将指定元素所在的Expander设置成显示状态
        /// 否则设置成隐藏状态
        /// </summary>
        /// <param name="ep"></param>
        /// <param name="gd"></param>
        public void ExpanderTypeTitle(Expander ep, Grid gd)
        {
            if (gd.Children.Count > 0)
            {
                ep.Visibility = Visibility.Visible;
            }
            else
            {
                ep.Visibility = Visibility.Collapsed;
            }
        }


        #endregion

        /// <summary>
        /// 组件的保存容器
        /// </summary>
        /// <param name="componetName"></param>
        /// <param name="installed_dtdata"></param>
        /// <param name="Products_dtdata"></param>
        /// <param name="web_dtdata"></param>
        /// <returns></returns>
        public Grid ComponetGird(string componetName, Grid installed_dtdata, Grid Products_dtdata, Grid web_dtdata)
        {
            // Names not listed fall to the default and get a new, empty Grid that is not in the
            // window.
            Grid componetGird = new Grid();
            switch (componetName)
            {
                case "PowerBuilder":
                case "InfoMaker":
                    componetGird = installed_dtdata;
                    break;

                case "SnapDevelop":
                case "RapidSnapDevelop":
                    componetGird = Products_dtdata;
                    break;
                case "DwConverter":
                case "RsDwConverter":
                case "RsScriptMigrator":
                case "ScriptMigrator":
                case "SaSnapDevelop":
                    componetGird = Products_dtdata;
                    break;
                case "PowerServerMobile":
                case "Toolkit":
                case "WebComponent":
                case "Help":
                    componetGird = web_dtdata;
                    break;
                default:
                    break;
            }

            return componetGird;
        }




        protected int CheckDwConvertAndPowerScript(Grid Products_dtdata, ref CheckBox DwConvert, ref CheckBox PowerScript)
        {
            // 0 is returned when neither box is checked, 1 when both are, 2 for DwConverter only
            // and 3 for ScriptMigrator only.
            int j = 0;
            foreach (Grid item in Products_dtdata.Children)
            {
                string[] arr2 = item.Tag.ToString().Split('|');
                if ("DwConverter".Equals(arr2[0]) || "RsDwConverter".Equals(arr2[0]))
                {
                    foreach (object item2 in item.Children)
                    {
                        if (item2 is CheckBox)
                        {
                            DwConvert = (CheckBox)item2;
                        }
                    }
                }
                if ("ScriptMigrator".Equals(arr2[0]) || "RsScriptMigrator".Equals(arr2[0]))
                {
                    foreach (object item2 in item.Children)
                    {
                        if (item2 is CheckBox)
                        {
                            PowerScript = (CheckBox)item2;
                        }
                    }
                }
            }

            // If either row is not found, the ref box keeps what the caller passed. A null box
            // throws here.
            if (PowerScript.IsChecked == true && DwConvert.IsChecked == true)
            {
                j = 1;
            }
            else if (PowerScript.IsChecked == false && DwConvert.IsChecked == true)
            {
                j = 2;
            }
            else if (PowerScript.IsChecked == true && DwConvert.IsChecked == false)
            {
                j = 3;
            }

            return j;
        }

        protected void UncheckDwConvert(ref CheckBox DwConvert, string[] spacearry, ScrollViewer IndividualComponents)
        {
            DwConvert.IsChecked = false;
            string dwconvert_tag = DwConvert.Tag.ToString();
            string[] spacearry2 = dwconvert_tag.Split('|');

            // Tag fields are '|'-separated. Indices 3 and 8 are added to Occupy when the box is
            // checked, so they must be taken off again here or the download-space total drifts
            // upward.
            Occupy -= CommonUtil.ConvertInt(spacearry2[3]);//先减去组件的解压空间
            Occupy -= CommonUtil.ConvertInt(spacearry2[8]);//先减去组件的安装空间

            RemoveMRSize(spacearry2[6], spacearry2[7], spacearry2[1], 2);

            InstallOccupy -= Convert.ToInt32(spacearry2[5] == "" ? "0" : spacearry2[5]);
            Remove(dwconvert_tag);

            //如果snap develop安装包已经选中，需要刷新下相关界面
            Individual_Component_remove(spacearry[1], selectComponentVersion(spacearry[6], spacearry[7]), IndividualComponents, 2);
            Individual_Component_remove("DwConverter", selectComponentVersion(spacearry2[6], spacearry2[7]), IndividualComponents, 2);
        }

        protected void UncheckPowerScript(ref CheckBox PowerScript, string[] spacearry, ScrollViewer IndividualComponents)
        {
            PowerScript.IsChecked = false;
            string powerscript_tag = PowerScript.Tag.ToString();
            string[] spacearry2 = powerscript_tag.Split('|');

            Occupy -= CommonUtil.ConvertInt(spacearry2[3]);//先减去组件的解压空间
            Occupy -= CommonUtil.ConvertInt(spacearry2[8]);//先减去组件的安装空间

            RemoveMRSize(spacearry2[6], spacearry2[7], spacearry2[1], 2);

            InstallOccupy -= Convert.ToInt32(spacearry2[5] == "" ? "0" : spacearry2[5]);
            Remove(powerscript_tag);

            //如果snap develop安装包已经选中，需要刷新下相关界面
            Individual_Component_remove(spacearry[1],selectComponentVersion(spacearry[6], spacearry[7]), IndividualComponents, 2);
            Individual_Component_remove("ScriptMigrator", selectComponentVersion(spacearry2[6], spacearry2[7]), IndividualComponents, 2);
        }

        /// <summary>
        /// 根据操作类型类型取消选中当前组件
        /// 1:Automatic upgrade operate
        /// 2:Highlight components affected by snap and plug-in operate
        /// </summary>
        /// <param name="spacearry"></param>
        /// <param name="componentTag"></param>
        /// <param name="operateType"></param>
        protected void UncheckComponent(string[] spacearry, string componentTag, int operateType)
        {
            // This must mirror CheckComponent field for field. Checking and then unchecking the
            // same tag with the same operateType should leave Occupy and InstallOccupy unchanged.
            Occupy -= CommonUtil.ConvertInt(spacearry[3]);
            Occupy -= CommonUtil.ConvertInt(spacearry[8]);

            // Only operateType 2 touches the MR size. Callers in this file pass 3, so the MR
            // totals are neither added nor removed on that path.
            if (operateType == 2)
            {
                RemoveMRSize(spacearry[6], spacearry[7], spacearry[1], 2);
            }

            // An empty install-size field counts as 0, as in CheckComponent.
            InstallOccupy -= Convert.ToInt32(spacearry[5] == "" ? "0" : spacearry[5]);

            Remove(componentTag);
        }

        /// <summary>
        /// 根据操作类型类型选中当前组件
        /// 1:Automatic upgrade operate
        /// 2:Highlight components affected by snap and plug-in operate
        /// </summary>
        /// <param name="spacearry"></param>
        /// <param name="componentTag"></param>
        /// <param name="operateType"></param>
        protected void CheckComponent(string[] spacearry, string componentTag, int operateType)
        {
            // Occupy gets two numbers per component, index 3 and index 8. For a tag whose fields 3
            // and 8 are 120 and 300, Occupy grows by 420.
            Occupy += CommonUtil.ConvertInt(spacearry[3]);
            Occupy += CommonUtil.ConvertInt(spacearry[8]);

            if (operateType == 2)
            {
                AddMRSize(spacearry[6], spacearry[7], spacearry[1], 2);
            }

            InstallOccupy += Convert.ToInt32(spacearry[5] == "" ? "0" : spacearry[5]);
            Add(componentTag);
        }

        /// <summary>
        /// operateType 1 自动升级操作
        /// operateType 2 组件操作
        /// </summary>
        /// <param name="operateType"></param>
        protected void CheckSnapAndPlugin(int operateType, Grid Products_dtdata, ScrollViewer IndividualComponents, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace, string downurl, string upgradeurl)
        {
            // The loop runs over a copy of this.sub because the calls inside it Add and Remove
            // tags. Enumerating the live list would see it change mid-walk.
            List<string> subs = new List<string>();
            // Each main component is paired with its own plugin names: SnapDevelop with
            // DwConverter/ScriptMigrator, RapidSnapDevelop with the Rs-prefixed pair.
            List<string> subComponents = null;
            subs.AddRange(this.sub);
            for (int i = 0; i < subs.Count; i++)
            {
                string[] tmpvalue = subs[i].Split('|');
                string curVersion = selectComponentVersion(tmpvalue[6], tmpvalue[7]);
                string curComponentName = tmpvalue[1];
                if ("SnapDevelop".Equals(curComponentName))
                {
                    subComponents = new List<string>();
                    subComponents.Add("DwConverter");
                    subComponents.Add("ScriptMigrator");
                    SelectSnapAndPlugin(subComponents, operateType, curVersion, curComponentName, Products_dtdata, IndividualComponents, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                }
                else if ("RapidSnapDevelop".Equals(curComponentName))
                {
                    subComponents = new List<string>();
                    subComponents.Add("RsDwConverter");
                    subComponents.Add("RsScriptMigrator");
                    SelectSnapAndPlugin(subComponents, operateType, curVersion, curComponentName, Products_dtdata, IndividualComponents, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                }
                else if ("DwConverter".Equals(curComponentName) || "ScriptMigrator".Equals(curComponentName))
                {
                    // The version a plugin is compared with is its installed version, as
                    // GetInstalledVersion adjusts it, not only the version shown for the package.
                    curVersion = GetInstalledVersion(curComponentName, curVersion, operateType);

                    string mainVersion = GetInstalledVersion("SnapDevelop", null, operateType);
                    // A null main version means GetInstalledVersion gave no SnapDevelop version.
                    // The fallback below takes the version from the SnapDevelop checkbox tag
                    // instead.
                    if (mainVersion != null)
                    {
                        // A plugin whose version differs from its main component is forced
                        // unchecked and disabled, then recorded so it cannot be picked again.
                        if (!mainVersion.Equals(curVersion))
                        {
                            OperateComponentCheckOrUnCheck(curComponentName, Products_dtdata, false, false, IndividualComponents, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                            AddSnapAndPluginVersionInfo(curComponentName);
                        }

                    }
                    else
                    {
                        //用户没有选择snap安装包，但是电脑安装snap了需要显示snap选满情况
                        CheckBox curComponentTag = this.GetCurrnetCompoentTag("SnapDevelop", Products_dtdata);
                        // If SnapDevelop has no row in Products_dtdata, the plugin is left as it
                        // is.
                        if (curComponentTag != null)
                        {
                            string[] spacearry2 = curComponentTag.Tag.ToString().Split('|');
                            mainVersion = selectComponentVersion(spacearry2[6], spacearry2[7]);//取出main组件的版本
                            if (!mainVersion.Equals(curVersion))
                            {
                                OperateComponentCheckOrUnCheck(curComponentName, Products_dtdata, false, false, IndividualComponents, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                                AddSnapAndPluginVersionInfo(curComponentName);
                            }
                        }
                    }
                }
                else if ("RsDwConverter".Equals(curComponentName) || "RsScriptMigrator".Equals(curComponentName))
                {
                    curVersion = GetInstalledVersion(curComponentName, curVersion, operateType);

                    string mainVersion = GetInstalledVersion("RapidSnapDevelop", null, operateType);
                    if (mainVersion != null)
                    {
                        if (!mainVersion.Equals(curVersion))
                        {
                            OperateComponentCheckOrUnCheck(curComponentName, Products_dtdata, false, false, IndividualComponents, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                            AddSnapAndPluginVersionInfo(curComponentName);
                        }

                    }
                    else
                    {
                        //用户没有选择snap安装包，但是电脑安装snap了需要显示snap选满情况
                        CheckBox mainComponentTag = this.GetCurrnetCompoentTag("RapidSnapDevelop", Products_dtdata);
                        if (mainComponentTag != null)
                        {
                            string[] mainSpacearry = mainComponentTag.Tag.ToString().Split('|');
                            mainVersion = selectComponentVersion(mainSpacearry[6], mainSpacearry[7]);//取出main组件的版本
                            if (!mainVersion.Equals(curVersion))
                            {
                                OperateComponentCheckOrUnCheck(curComponentName, Products_dtdata, false, false, IndividualComponents, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                                AddSnapAndPluginVersionInfo(curComponentName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 操作DwConverter，ScriptMigrator组件界面选中或去掉勾选
        /// </summary>
        /// <param name="subComponents">插件组件名列表</param>
        /// <param name="operateType">操作类型:1 自动升级操作 2 组件操作</param>
        /// <param name="curVersion"></param>
        /// <param name="curComponentName"></param>
        /// <param name="Products_dtdata"></param>
        /// <param name="IndividualComponents"></param>
        /// <param name="otherspace"></param>
        /// <param name="space"></param>
        /// <param name="totalspace"></param>
        protected void SelectSnapAndPlugin(List<string> subComponents, int operateType, string curVersion, string curComponentName, Grid Products_dtdata, ScrollViewer IndividualComponents, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace, string downurl, string upgradeurl)
        {
            //operateType 1 自动升级操作 2 组件操作
            curVersion = GetInstalledVersion(curComponentName, curVersion, operateType);

            // Plugin rows are matched on the Grid tag's index 0. The version compare uses the
            // checkbox tag's indices 6 and 7, so both tags must hold the same component.
            foreach (Grid item in Products_dtdata.Children)
            {
                string itemTag = item.Tag.ToString();
                string[] subtmpvalue = itemTag.Split('|');
                if (subComponents.Contains(subtmpvalue[0]))
                {
                    foreach (object item2 in item.Children)
                    {
                        if (item2 is CheckBox)
                        {
                            CheckBox cb = (CheckBox)item2;
                            // During automatic upgrade (1) the user cannot toggle the plugins.
                            // Only in component operation (2) can they.
                            if (operateType == 2)
                            {
                                cb.IsEnabled = true;
                            }
                            else
                            {
                                cb.IsEnabled = false;
                            }
                            string cbTag = cb.Tag.ToString();
                            string[] tmpvalue = cbTag.Split('|');
                            string subVersion = selectComponentVersion(tmpvalue[6], tmpvalue[7]);
                            subVersion = GetInstalledVersion(tmpvalue[1], subVersion, operateType);

                            // A plugin follows its main component: the same version checks it, a
                            // different one unchecks it. The IsChecked guards keep the space
                            // totals from being counted twice.
                            if (curVersion.Equals(subVersion))
                            {
                                if (cb.IsChecked == false)
                                {
                                    cb.IsChecked = true;
                                    CheckComponent(tmpvalue, cbTag, 3);
                                    IndividualComponentShow(tmpvalue[1], selectComponentVersion(tmpvalue[6], tmpvalue[7]), IndividualComponents, 3);
                                    // The space labels and warnings are redrawn after every
                                    // change, so they show the Occupy and InstallOccupy just
                                    // updated.
                                    NewInstallOccupySpace(Occupy, otherOccupy, InstallOccupy, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                                }

                            }
                            else
                            {
                                // This is recorded whenever the versions differ, even if the
                                // plugin was already unchecked.
                                AddSnapAndPluginVersionInfo(curComponentName);//更新拦截器，不能选择DwConverter包
                                if (cb.IsChecked == true)
                                {
                                    cb.IsChecked = false;
                                    UncheckComponent(tmpvalue, cbTag, 3);
                                    Individual_Component_remove(tmpvalue[1], selectComponentVersion(tmpvalue[6], tmpvalue[7]), IndividualComponents, 3);
                                    NewInstallOccupySpace(Occupy, otherOccupy, InstallOccupy, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                                }
                            }

                        }
                    }
                }

            }
        }
        /// <summary>
        /// 通过组件名和组件界面显示的勾选状态来操作对应组件的界面显示
        /// 不检测x组件是否已经安装拦截努力以及：“不用考虑是否安装拦截”
        /// </summary>
        /// <param name="curComponentName"></param>
        /// <param name="isCheck"></param>
        /// <param name="isEnable"></param>
        protected void OperateComponentCheckOrUnCheck(string curComponentName, Grid Products_dtdata, bool isCheck, bool isEnable, ScrollViewer IndividualComponents, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace, string downurl, string upgradeurl)
        {
            // The component must have a row in Products_dtdata. If it does not,
            // GetCurrnetCompoentTag returns null and the next line throws.
            CheckBox dwconvert = GetCurrnetCompoentTag(curComponentName, Products_dtdata);
            dwconvert.IsChecked = isCheck;
            dwconvert.IsEnabled = isEnable;
            string dwconvert_tag = dwconvert.Tag.ToString();
            string[] spacearry2 = dwconvert_tag.Split('|');

            // dwconvert_version is computed but not used below; the list entries are keyed by the
            // unadjusted version.
            string dwconvert_version = selectComponentVersion(spacearry2[6], spacearry2[7]);//最终筛选出来的版本
            dwconvert_version = GetInstalledVersion(spacearry2[1], dwconvert_version, 2);////检测是否已安装，对界面显示值进行调整

            // The space totals move whatever the box's earlier state was. Calling this twice with
            // the same isCheck adds or subtracts the sizes twice.
            if (isCheck)
            {
                CheckComponent(spacearry2, dwconvert_tag, 3);
                IndividualComponentShow(spacearry2[1], selectComponentVersion(spacearry2[6], spacearry2[7]), IndividualComponents, 3);
                NewInstallOccupySpace(Occupy, otherOccupy, InstallOccupy, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
            }
            else
            {
                UncheckComponent(spacearry2, dwconvert_tag, 3);
                Individual_Component_remove(spacearry2[1], selectComponentVersion(spacearry2[6], spacearry2[7]), IndividualComponents, 3);
                NewInstallOccupySpace(Occupy, otherOccupy, InstallOccupy, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
            }
        }

        /// <summary>
        /// 根据当前组件名获取组件tag
        /// </summary>
        /// <param name="curComponentName"></param>
        /// <param name="Products_dtdata"></param>
        /// <returns></returns>
        private CheckBox GetCurrnetCompoentTag(string curComponentName, Grid Products_dtdata)
        {
            // If a row holds several CheckBoxes, or several rows share a name, the last one found
            // wins. No match returns null.
            CheckBox cbTag = null;
            foreach (Grid item in Products_dtdata.Children)
            {
                string[] subtmpvalue = item.Tag.ToString().Split('|');
                if (subtmpvalue[0] == curComponentName)
                {
                    foreach (object item2 in item.Children)
                    {
                        if (item2 is CheckBox)
                        {
                            cbTag = (CheckBox)item2;
                        }
                    }
                }
            }

            return cbTag;
        }

        /// <summary>
        /// 检测当前安装组件的进程使用情况
        /// </summary>
        /// <param name="curComponnetName"></param>
        /// <param name="runComponentName"></param>
        /// <returns></returns>
        protected bool CheckProgramIsRun(string curComponnetName, string runComponentName)
        {
            bool programIsRun = false;
            // This returns true only when the environment check finds the component in use and the
            // user then confirms the warning with OK.
            if (CheckPbOrImEnv(curComponnetName))
            {
                string tip = string.Format(BaseUtil.getResource("tip_system_pborim_file_isuse_error_tip"), curComponnetName, runComponentName);
                if (CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"),
                   tip,
                   CustomMessageBoxButton.OK,
                   CustomMessageBoxIcon.Warning) == CustomMessageBoxResult.OK)
                {
                    programIsRun = true;
                }
            }

            return programIsRun;
        }

        protected void UpdatePowerServerMobileInstallPara(string siteName, string path, string port)
        {
            // If there is no PowerServerMobile config, nothing changes. If the config lacks one of
            // the three parameter names, FirstOrDefault gives null and the assignment throws.
            var pbmobileConfig = componentConfigs.Where(x => x.ComponentName.Equals("PowerServerMobile")).FirstOrDefault();

            //更新脚本的参数配置
            if (pbmobileConfig != null)
            {
                pbmobileConfig.InstallParas.Where(x => x.ParaName.Equals("WebSiteName")).FirstOrDefault().ParaValue = siteName;
                pbmobileConfig.InstallParas.Where(x => x.ParaName.Equals("WebSiteHome")).FirstOrDefault().ParaValue = path;
                pbmobileConfig.InstallParas.Where(x => x.ParaName.Equals("WebSitePort")).FirstOrDefault().ParaValue = port;
            }
        }

        /// <summary>
        /// 检测已安装包使用情况
        /// </summary>
        /// <param name="installedList"></param>
        /// <param name="operateType"></param>
        /// <returns></returns>
        protected string CheckInstalledEnv(List<Install_Component_Information> installedList, int operateType)
        {
            var strings = "";
            foreach (var component in installedList)
            {
                // Every installed component goes through the language check. The other checks run
                // only for the names listed.
                CheckLanguage(component, TorroRiaConfig.CurrentLanguage);
                if ("PowerServerMobile".Equals(component.ComponetName))
                {
                    CheckNetServer(operateType);
                }
                if ("SnapDevelop".Equals(component.ComponetName) || "RapidSnapDevelop".Equals(component.ComponetName))
                {
                    CheckSnapDevelopEnv(component.ComponetName);
                }
                // The PowerBuilder/InfoMaker version check runs only when the other one of the
                // pair is also installed for the current major version.
                if ("PowerBuilder".Equals(component.ComponetName) &&
                    CommonUtilService.CheckSingalInstalledForCurrentVersion("InfoMaker", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("InfoMaker", p_index), true) != null)
                {
                    CheckPbOrImVersion(component.ComponetName);
                }
                if ("InfoMaker".Equals(component.ComponetName) &&
                    CommonUtilService.CheckSingalInstalledForCurrentVersion("PowerBuilder", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("PowerBuilder", p_index), true) != null)
                {
                    CheckPbOrImVersion(component.ComponetName);
                }
                // The major version is passed twice, once without dots. For "19.5" the shorter
                // form is "195".
                strings += CheckComponentProcessOrFile(component.ComponetName, component.InstallPath, component.InstallSharePath, TorroRiaConfig.PbMajorVersion.Replace(".",""), TorroRiaConfig.DisplayMaxVersion, TorroRiaConfig.PbMajorVersion);
            }
            return strings;
        }

        //检测所有已安装组件，有两种情况非常重要，一是组件正在使用或组件对应ffd文件正在被网站引用
        protected string CheckComponentRelationFileInUse(List<Install_Component_Information> installedList)
        {
            // Results from all components are joined into one string. An empty string means no
            // component reported anything.
            var strings = "";
            //以下代码检查每一个已安装组件及其关联文件的使用情况
            foreach (var component in installedList)
            {
                strings += CheckComponentProcessOrFile(component.ComponetName, component.InstallPath, component.InstallSharePath, TorroRiaConfig.PbMajorVersion.Replace(".", ""), TorroRiaConfig.DisplayMaxVersion, TorroRiaConfig.PbMajorVersion);
            }

            return strings;
        }

        public void CloseIISProcess(bool server_PBedtion_select)
        {
            try
            {
                //安装时，关闭相关程序
                if (server_PBedtion_select)
                {
                    //如果是html5服务器安装，需要结束iis进程
                    IISHelper.EndProcess("w3wp");
                }
            }catch (Exception e1)
            {
                Logger.PrintStackTrace(e1);
                Logger.LogError(typeof(BaseComponentWindow), System.Reflection.MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(System.Reflection.MethodInfo.GetCurrentMethod().Name, e1)) ;
            }
        }


    }
}
