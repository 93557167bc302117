/*
 * Abstract WPF window base that holds shared installer state for a component-selection screen. It
 * loads product, version and individual-component configuration from singleton facades, picks
 * which components to show for the current version index, and runs environment checks that record
 * warnings and errors per component name through AddOrCloneErrorInfo. InitConfig must run first:
 * it fills productconfig, productVersionconfigFacade and TorroRiaConfig, which GetShowComponent,
 * InitComponent, GetTypeComponentNumber and the check methods read. Subclasses supply
 * SetInstallPara and PrepareInitComponent, and the remaining fields are flags, counters and lists
 * that subclasses read and write.
 */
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
        /// <summary>
        /// Passed as the version index to GetFullVersion in CheckPbOrImEnv.
        /// </summary>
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
        /// <summary>
        /// Passed to ProductVersionConfigFacade.GetInstance in InitConfig, so it must be set before
        /// InitConfig runs.
        /// </summary>
        public string IncludeConfig = "";
        public bool isIncludeServer = false;
        public bool isServerUncheck = false;
        /// <summary>
        /// Component name lists shared with subclasses; componentChangeIndividual is appended to by
        /// GetTypeComponentNumber.
        /// </summary>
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

        /// <summary>
        /// Per-category component counts set by GetTypeComponentNumber from the product name and
        /// version index.
        /// </summary>
        public int PowerScriptComponentNumber;
        public int CsharpComponentNumber;
        public int WEBComponentNumber;
        public ResultMsg rm_sever;

        protected List<IncludeEditionConfig> lsEditions;
        protected List<IncludeMainPackageConfig> lsMainPackages;
        /// <summary>
        /// Set by CheckNetServer only when the net server check returns Error with a WARN type;
        /// otherwise it keeps its last value.
        /// </summary>
        protected int curPowerServerPlatform = 0;

        public List<WebSite> websitelist = new List<WebSite>();
        public IISControl iiscontrol = new IISControl();

        public bool pbsever = true;
        public bool down_path_legal = true;
        public bool installler_path_legal = true;
        public bool isCloseProcess = true;
        public string MR_state = "Collapsed";
        /// <summary>
        /// Keyed by component name. SetInstallParaNative adds the "PowerServerMobile" key with
        /// Dictionary.Add, so a second call with no web sites throws; that call's catch block logs
        /// the exception.
        /// </summary>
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

        /// <summary>
        /// Written by CheckPowerServerEnv and read by Check_env, so Check_env gives a meaningful
        /// answer for PowerServerMobile only after CheckPowerServerEnv has run.
        /// </summary>
        protected ResultMsg rm = new ResultMsg();
        public abstract List<InstallParaConfig> SetInstallPara(string componentName);
        public abstract void PrepareInitComponent(int colomnpare);

        #region init config
        /// <summary>
        /// The counts are chosen by product name. For PowerBuilder with version index "0" or "1",
        /// they are set only when isUpdateButton is false, but DwExport and toolkitpackage are
        /// appended on every call, so repeated calls add duplicates. Any other PowerBuilder index,
        /// and any product other than the three named, leaves the counts and the list unchanged.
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
        /// The order matters. The facades are obtained first, the config lists are pulled from
        /// them, and only then do InitComponent and GetTypeComponentNumber run, because both read
        /// productconfig and productVersionconfigFacade.Config.
        /// </summary>
        public void InitConfig(string index)
        {
            configFacade = TorroRiaConfigFacade.GetInstance();
            this.TorroRiaConfig = configFacade.Config;
            this.productconfig = configFacade.AcquireProduct(index);

            // The main-package list comes from the product chosen by index.
            this.lsMainPackages = productconfig.IncludeMainPackages;

            productVersionconfigFacade = ProductVersionConfigFacade.GetInstance(IncludeConfig);
            allComponentConfigs = productVersionconfigFacade.AcquireAllComponents();
            allVersionComponentConfigs = productVersionconfigFacade.AcquireAllVersionComponents();
            individualComponentConfigFacade = IndividualComponentsConfigFacade.GetInstance();
            allIndividualComponentConfigs = individualComponentConfigFacade.AcquireAllIndividualComponents();

            // This list holds only the current version's config, not every version.
            allProductVersionConfigs = new List<ProductVersionConfig>();
            allProductVersionConfigs.Add(productVersionconfigFacade.Config);

            // InitComponent fills componentConfigs through GetShowComponent.
            // GetTypeComponentNumber then sets the category counts.
            InitComponent();

            GetTypeComponentNumber();
        }

        /// <summary>
        /// The filter depends on the version index. Index "0" keeps type "1" components; index "1"
        /// keeps type "4" components. In both cases a component is kept only if
        /// productconfig.IncludeComponents has an entry with the same ComponentName. Any other
        /// index returns an empty list.
        /// </summary>
        public List<ComponentConfig> GetShowComponent()
        {
            List<ComponentConfig> componentConfigs = new List<ComponentConfig>();
            switch (productVersionconfigFacade.Config.Index)
            {
                case "0":
                    componentConfigs = productVersionconfigFacade.AcquireFirstComponents().Where(x => x.Type.Equals("1") && productconfig.IncludeComponents.Where(y => y.ComponentName.Equals(x.ComponentName)).FirstOrDefault() != null).ToList();
                    break;
                case "1":
                    // Duplicate names are collapsed, keeping the first. For example, two type "4"
                    // entries named X become one entry.
                    componentConfigs = productVersionconfigFacade.AcquireFirstComponents().Where(x => x.Type.Equals("4") && productconfig.IncludeComponents.Where(y => y.ComponentName.Equals(x.ComponentName)).FirstOrDefault() != null).GroupBy(P => P.ComponentName).Select(g => g.First()).ToList();
                    break;
            }
            return componentConfigs;
        }

        /// <summary>
        /// The main install package is looked up only when IsDownloadMainPkg is 1 and the product
        /// is neither InfoMaker nor StandaloneSnapDevelop. If it is not found, a warning box is
        /// shown and mainInstallPackage stays null; the method does not stop or throw.
        /// </summary>
        protected void InitComponent()
        {
            componentConfigs = GetShowComponent();
            //if download
            if (TorroRiaConfig.IsDownloadMainPkg == 1 && !"InfoMaker".Equals(productconfig.ProductName) && !"StandaloneSnapDevelop".Equals(productconfig.ProductName))
            {
                mainInstallPackage = allComponentConfigs.Where(x => x.ComponentName.Equals("MainInstallPackage")).FirstOrDefault();
                // Every component of type "2" in the full config is collected as an MR main
                // package.
                mrMainInstallPackages = allComponentConfigs.Where(x => x.Type.Equals("2")).ToList();
                if (mainInstallPackage == null)
                {
                    CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("message_box_alert_window_set_installer_Common_files"), CustomMessageBoxButton.OK, CustomMessageBoxIcon.Warning);
                }
            }
        }
        #endregion

        #region common funtion
        /// <summary>
        /// Only the first web site in websitelist feeds the PowerServerMobile install parameters.
        /// An empty list records an error under "PowerServerMobile" in envInfos. Any exception is
        /// logged and not rethrown.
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
        /// Adds rowCount auto-height rows. Each row is placed in the shared size group "TextLabel",
        /// so rows in grids that share a size scope get the same height. The postfix decrement runs
        /// the loop exactly rowCount times, for example 3 rows for 3. Zero or a negative count adds
        /// no rows.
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
        /// Adds colCount auto-width columns. Unlike InitRows, it puts them in no shared size group;
        /// a count of zero or less adds nothing.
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
        /// Returns a Visibility name as a string. The match is a substring test, so "Power" matches
        /// an installed "PowerBuilder". The loop does not stop at the first hit. installedList must
        /// be assigned before this method is called.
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
        /// If operateType is 3, curVersion is returned without any lookup. Otherwise the method
        /// finds the installed entry by exact name and falls back to curVersion when there is no
        /// entry or its Version is null or empty.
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
        /// Matches by exact name. If there are several matches, the last one wins. When nothing
        /// matches, a new empty Install_Component_Information is returned rather than null.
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
            // Only PowerServerMobile depends on the stored rm status; every other component
            // passes.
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

        protected void CheckAsaEnv(List<ComponentConfig> componentConfigs)
        {
            // The two ASA location lists are refreshed on every call before they are tested.
            asaLocationList = CommonUtilService.GetAllASALocation();
            asaLocationForToolkitList = CommonUtilService.GetASALocationForToolkit();

            // With no ASA install at all, a warning is recorded for each PowerBuilder, InfoMaker
            // or PowerServerMobile entry in the given list. Other component names get nothing.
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
                // When ASA installs exist, only those flagged WARN matter. A single warning built
                // from the first one's DetailVersion is filed under PowerBuilder, whichever
                // components were passed in.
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

            // The toolkit check is separate: an empty toolkit ASA list adds a warning under
            // "Toolkit" in both branches.
            if (asaLocationForToolkitList.Count == 0)
            {
                ResultMsg msgpb = new ResultMsg(MessageTypeEnum.WARN, BaseUtil.getResource("tip_system_asa_toolkit_path_null"), null);
                AddOrCloneErrorInfo("Toolkit", msgpb);
            }
        }

        protected bool CheckLanguage(Install_Component_Information item, string Language)
        {
            bool reVal = true;
            // string.Compare with ignoreCase true, so "EN" and "en" count as equal. A mismatch
            // records an error under the installed item's own component name and returns false.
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
            // All system dependency results are wrapped into one WARN message as its SubList,
            // instead of being added one by one.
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
            AddOrCloneErrorInfo(componentName, rm);
        }

        protected void AddSnapAndPluginVersionInfo(string curComponentName)
        {
            // Error type is set before the message. For names other than the four listed, Message
            // keeps whatever the default constructor gives.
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

        protected void CheckPowerServerEnv(int operateType)
        {
            // The result is stored in the rm field, not a local, so that Check_env can read it
            // later. It is recorded under PowerServerMobile only when its status is Error.
            rm = CommonUtilService.CheckInstallEnv();
            if (rm.StatusCode == StatusCodeEnum.Error)
            {
                AddOrCloneErrorInfo("PowerServerMobile", rm);
            }

            // The informational PowerServerMobile message is added after the net server check,
            // whatever the earlier results were.
            CheckNetServer(operateType);

            ResultMsg rm2 = new ResultMsg();
            rm2.Message = BaseUtil.getResource("message_box_alert_window_componet_server_infomation");
            rm2.Type = MessageTypeEnum.INFO;
            AddOrCloneErrorInfo("PowerServerMobile", rm2);
        }

        protected void CheckNetServer(int operateType)
        {
            // Returns without recording anything unless the status is Error. The platform is
            // captured for WARN results regardless of operateType, but the message itself is
            // recorded only when operateType is 2.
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
        /// Returns true when a related installed product blocks the operation. PowerBuilder and
        /// Toolkit look at an installed InfoMaker, and InfoMaker looks at an installed
        /// PowerBuilder; both then test whether files under InstallSharePath\PowerBuilder are in
        /// use. SnapDevelop variants check the installed PowerBuilder files, and the converter and
        /// migrator components check the installed SnapDevelop or RapidSnapDevelop modules. Unknown
        /// names, or no matching install, return false.
        /// </summary>
        protected bool CheckPbOrImEnv(string ComponentName)
        {
            //1. check is checked current product install state
            string fileSharePath = null;
            string pb_InnerVersion = null;
            string curProductName = "";
            bool flag = false;
            // Always true here; passed through as the last argument of each install lookup.
            bool operatePB = true;
            if ("PowerBuilder".Equals(ComponentName) || "Toolkit".Equals(ComponentName))
            {
                Install_Component_Information im_info = CommonUtilService.CheckSingalInstalledForCurrentVersion("InfoMaker", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("PowerBuilder", p_index), operatePB);
                if (im_info != null)
                {
                    curProductName = im_info.InstallSharePath + "\\PowerBuilder";
                    fileSharePath = "PowerBuilder";
                    pb_InnerVersion = "InfoMaker";
                    // The private overload uses only its first two arguments: the built share path
                    // and PbMajorVersion. The fileSharePath and pb_InnerVersion locals fill its
                    // last two parameters, which it ignores.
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
                    // Dots are stripped from the major version, so "21.0" becomes "210", before
                    // the PowerBuilder files are checked.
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
                    // Both module DLL paths are passed, and the component name is passed along
                    // with them. An Error status from the file check marks the environment as
                    // blocking.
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
                    // Same module file check as for DwConverter and ScriptMigrator, but against
                    // the RapidSnapDevelop install location.
                    if (CommonUtilService.DWAndPsmCheckSnapFile(snap_info.InstallPath, ComponentName, Globals.FILE_SNAPDEVELOP_NAME, @"modules\SnapDevelop.DwExport\SnapDevelop.DwExport.dll", @"modules\PowerScript.Migrator\PowerScript.Migrator.dll").StatusCode == StatusCodeEnum.Error)
                    {
                        flag = true;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// True means the SnapDevelop process was reported as running, signalled by an Error
        /// status.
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
        /// Error from the file-in-use check on the path and version means the files are busy, so
        /// the method returns true.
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
        /// Adds a fixed WARN message under the given component unconditionally; the caller decides
        /// when the versions conflict.
        /// </summary>
        protected void CheckPbOrImVersion(string ComponentName)
        {
            ResultMsg resultMsg = new ResultMsg();
            resultMsg.Message = BaseUtil.getResource("message_box_alert_window_pb_im_version_equal");
            resultMsg.Type = MessageTypeEnum.WARN;
            AddOrCloneErrorInfo(ComponentName, resultMsg);
        }
        #endregion
    }
}
