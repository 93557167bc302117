/*
 * Partial of BaseComponentWindow with the shared helpers behind the component-selection screens:
 * it keeps the selection checkboxes, the running space totals and the side panel of chosen
 * components in step. Each product row is a Grid whose Tag starts with the component name, and
 * each row's CheckBox carries a pipe-separated tag whose numbered fields feed the totals. Check
 * and uncheck helpers add or subtract those fields from Occupy and InstallOccupy and then Add or
 * Remove the tag. CheckSnapAndPlugin walks the current selection and forces the converter and
 * migrator plug-ins to follow the version of their main SnapDevelop product, calling
 * NewInstallOccupySpace after each change to redraw the space labels. The remaining methods run
 * environment and in-use checks over installed components and join their messages into one string.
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
    public abstract partial class BaseComponentWindow
    {
        /// <summary>
        /// Static, so this one instance and the lists and flags below are shared by every window
        /// built on this class, not kept per window.
        /// </summary>
        public static PowerBuilder pbComponent = new PowerBuilder();
        public static List<ComponentParameters> ComponentParameterstotal = new List<ComponentParameters>();
        public static UserControlInfoFacade userControlInfoFacade =null;
        public static string MR_setwindow = "1";
        public delegate void ChangeTextHandler(Object text);

        public static bool pack_onlydown_delete = false;
        public static bool pack_installed_delete = false;
        public static bool pack_upgrade_delete = false;

        /// <summary>
        /// Static as well: a path list filled by one window is seen by all others until something
        /// clears it.
        /// </summary>
        protected static List<ASAModel> asaLocationList = new List<ASAModel>();//存储SA路径下的，所有开发者版本unsa以及全量版本asa的路径

        protected static List<ASAModel> asaLocationForToolkitList = new List<ASAModel>();//存储toolkit启动占数据库的路径下的，所有开发者版本unsa以及全量版本asa的路径

        protected static List<WebSite> webSites = new List<WebSite>();//本地IIS网站

        #region 对话框公共部分代码提取

        /// <summary>
        /// 检查Toolkit安装包是否已安装
        /// </summary>
        public bool CheckToolkitPackageInstalledUI()
        {
            // Every exception, including a failed lookup, is turned into false, so callers cannot
            // tell an error from "not installed".
            try
            {
                //单个组件电脑已经安装的版本信息
                var component = installedList.Where(x => x.ComponetName.Equals("Toolkit")).FirstOrDefault();

                // The package config is only consulted when a Toolkit entry exists in
                // installedList; with no entry the answer is false at once.
                if (component != null)
                {
                    //support AndroidKey and iOSKey
                    var uri = allComponentConfigs.Where(x => x.ComponentName.Equals("toolkitpackage")).FirstOrDefault();
                    // The log message runs CheckToolkitPackageInstalled to show its result, and
                    // the if below runs it a second time to decide.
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
            // Collapsed, unlike Hidden, also frees the layout space, so a heading with no entries
            // under it leaves no gap.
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
            // Same rule as above, but here the Expander follows the child count of the Grid.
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
            // A name not listed below falls to default and gets this fresh, empty Grid that is not
            // part of the window, so additions to it never show.
            Grid componetGird = new Grid();
            switch (componetName)
            {
                case "PowerBuilder":
                case "InfoMaker":
                    componetGird = installed_dtdata;
                    break;

                // SnapDevelop, its Rapid variant and all plug-ins share Products_dtdata, which is
                // why the plug-in helpers below search only that grid.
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




        /// <summary>
        /// Finds the DwConverter and ScriptMigrator checkboxes (or their Rs variants) and returns
        /// the selection state as a code. The code is 1 when both are checked, 2 for DwConvert
        /// only, 3 for PowerScript only, and 0 otherwise. Example: DwConvert checked and
        /// PowerScript unchecked gives 2. If a row is missing, the matching ref keeps the box the
        /// caller passed in.
        /// </summary>
        protected int CheckDwConvertAndPowerScript(Grid Products_dtdata, ref CheckBox DwConvert, ref CheckBox PowerScript)
        {
            int j = 0;
            foreach (Grid item in Products_dtdata.Children)
            {
                // Field 0 of a row Grid's tag is the component name and is what all row lookups in
                // this file match on.
                string[] arr2 = item.Tag.ToString().Split('|');
                if ("DwConverter".Equals(arr2[0]) || "RsDwConverter".Equals(arr2[0]))
                {
                    // If a row held more than one CheckBox, the last one found would be kept.
                    foreach (object child in item.Children)
                    {
                        if (child is CheckBox)
                        {
                            DwConvert = (CheckBox)child;
                        }
                    }
                }
                if ("ScriptMigrator".Equals(arr2[0]) || "RsScriptMigrator".Equals(arr2[0]))
                {
                    foreach (object child in item.Children)
                    {
                        if (child is CheckBox)
                        {
                            PowerScript = (CheckBox)child;
                        }
                    }
                }
            }

            // IsChecked is a nullable bool, so an indeterminate (null) box matches none of these
            // branches and the result stays 0.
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

        /// <summary>
        /// Unchecks the DwConverter box and takes back everything selecting it added: fields 3 and
        /// 8 from Occupy, its MR size, and field 5 from InstallOccupy. It then drops its tag and
        /// removes from the side panel both the main component named in spacearry, which is the
        /// caller's main tag, and the plug-in.
        /// </summary>
        protected void UncheckDwConvert(ref CheckBox DwConvert, string[] spacearry, ScrollViewer IndividualComponents)
        {
            DwConvert.IsChecked = false;
            string dwconvert_tag = DwConvert.Tag.ToString();
            string[] spacearry2 = dwconvert_tag.Split('|');

            Occupy -= CommonUtil.ConvertInt(spacearry2[3]);//先减去组件的解压空间
            Occupy -= CommonUtil.ConvertInt(spacearry2[8]);//先减去组件的安装空间

            RemoveMRSize(spacearry2[6], spacearry2[7], spacearry2[1], 2);

            // An empty field counts as 0, but any other non-numeric text makes Convert.ToInt32
            // throw.
            InstallOccupy -= Convert.ToInt32(spacearry2[5] == "" ? "0" : spacearry2[5]);
            // Remove must receive the same tag string that Add was given when the box was checked.
            Remove(dwconvert_tag);

            //如果snap develop安装包已经选中，需要刷新下相关界面
            Individual_Component_remove(spacearry[1], selectComponentVersion(spacearry[6], spacearry[7]), IndividualComponents, 2);
            // The panel entry is removed under the fixed name DwConverter, with the version taken
            // from the plug-in's own tag fields 6 and 7.
            Individual_Component_remove("DwConverter", selectComponentVersion(spacearry2[6], spacearry2[7]), IndividualComponents, 2);
        }

        /// <summary>
        /// Mirror of UncheckDwConvert for the ScriptMigrator box, with its panel entry removed
        /// under the fixed name ScriptMigrator.
        /// </summary>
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
            // Must subtract exactly what CheckComponent added so the total returns to its prior
            // value. Example: fields 3 and 8 of 120 and 30 add 150 on check and remove 150 here.
            Occupy -= CommonUtil.ConvertInt(spacearry[3]);
            Occupy -= CommonUtil.ConvertInt(spacearry[8]);

            // The MR size is only adjusted for operateType 2. The plug-in paths in this file pass
            // 3, so for them Occupy and InstallOccupy change but the MR size does not.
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
            // Counterpart of UncheckComponent; the two must stay symmetric field for field.
            Occupy += CommonUtil.ConvertInt(spacearry[3]);
            Occupy += CommonUtil.ConvertInt(spacearry[8]);

            if (operateType == 2)
            {
                AddMRSize(spacearry[6], spacearry[7], spacearry[1], 2);
            }

            InstallOccupy += Convert.ToInt32(spacearry[5] == "" ? "0" : spacearry[5]);
            // Add records the tag as selected, which is what later lets UncheckComponent's Remove
            // find it.
            Add(componentTag);
        }

        /// <summary>
        /// operateType 1 自动升级操作
        /// operateType 2 组件操作
        /// </summary>
        /// <param name="operateType"></param>
        protected void CheckSnapAndPlugin(int operateType, Grid Products_dtdata, ScrollViewer IndividualComponents, TextBlock otherspace, TextBlock space, TextBlock totalspace, Image warnspace, Image warnspacetotal, Image warnotherspace, string downurl, string upgradeurl)
        {
            // Works on a copy of this.sub, so the number of entries and their order are fixed when
            // the loop starts, whatever the calls below do to the selection.
            List<string> subs = new List<string>();
            List<string> subComponents = null;
            subs.AddRange(this.sub);
            for (int i = 0; i < subs.Count; i++)
            {
                // In these selection tags, field 1 is the component name and fields 6 and 7 are
                // the inputs selectComponentVersion uses to pick the shown version.
                string[] tmpvalue = subs[i].Split('|');
                string curVersion = selectComponentVersion(tmpvalue[6], tmpvalue[7]);
                string curComponentName = tmpvalue[1];
                // A selected main product pushes its version onto its own two plug-ins through
                // SelectSnapAndPlugin.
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
                    curVersion = GetInstalledVersion(curComponentName, curVersion, operateType);

                    string mainVersion = GetInstalledVersion("SnapDevelop", null, operateType);
                    // A non-null mainVersion means SnapDevelop resolved to a version. On mismatch
                    // (plug-in 2.1 against main 2.0, say) the plug-in is unchecked and disabled,
                    // and the mismatch is recorded.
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
                        CheckBox curComponentTag = this.GetCurrnetCompoentTag("SnapDevelop", Products_dtdata);
                        // No resolved main version, so the SnapDevelop row's own checkbox tag
                        // supplies it. If that row does not exist either, the plug-in is left as
                        // it is.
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
                    // Same rule as the SnapDevelop branch above, but paired with RapidSnapDevelop.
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
                        // Fallback to the RapidSnapDevelop row's tag, with the same rule as the
                        // SnapDevelop fallback.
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

            // The main product's version has already been resolved above; each row whose name is
            // one of subComponents is now compared against it.
            foreach (Grid item in Products_dtdata.Children)
            {
                string itemTag = item.Tag.ToString();
                string[] subtmpvalue = itemTag.Split('|');
                if (subComponents.Contains(subtmpvalue[0]))
                {
                    foreach (object child in item.Children)
                    {
                        if (child is CheckBox)
                        {
                            CheckBox cb = (CheckBox)child;
                            // Users may toggle the plug-ins only for operateType 2; for any other
                            // type (1 is automatic upgrade) the boxes are locked.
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
                            // The plug-in version is resolved in the same way as the main version,
                            // so both sides of the comparison use the same basis.
                            subVersion = GetInstalledVersion(tmpvalue[1], subVersion, operateType);

                            // Matching versions force the box on. It is only added when it is
                            // currently false, so an already-checked box is not counted twice and
                            // a null box is left alone.
                            if (curVersion.Equals(subVersion))
                            {
                                if (cb.IsChecked == false)
                                {
                                    cb.IsChecked = true;
                                    // Type 3 is neither 1 nor 2, so CheckComponent skips AddMRSize
                                    // here.
                                    CheckComponent(tmpvalue, cbTag, 3);
                                    IndividualComponentShow(tmpvalue[1], selectComponentVersion(tmpvalue[6], tmpvalue[7]), IndividualComponents, 3);
                                    // The totals are passed after the change, so the labels and
                                    // warning icons show the new Occupy and InstallOccupy.
                                    NewInstallOccupySpace(Occupy, otherOccupy, InstallOccupy, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, downurl, upgradeurl);
                                }

                            }
                            else
                            {
                                // On a version mismatch the version info is recorded whether or
                                // not the box was checked; the space is only given back if it was.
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
            // GetCurrnetCompoentTag returns null when Products_dtdata has no row of that name, and
            // the next line would then throw, so the row must exist.
            CheckBox dwconvert = GetCurrnetCompoentTag(curComponentName, Products_dtdata);
            dwconvert.IsChecked = isCheck;
            dwconvert.IsEnabled = isEnable;
            string dwconvert_tag = dwconvert.Tag.ToString();
            string[] spacearry2 = dwconvert_tag.Split('|');

            string dwconvert_version = selectComponentVersion(spacearry2[6], spacearry2[7]);//最终筛选出来的版本
            dwconvert_version = GetInstalledVersion(spacearry2[1], dwconvert_version, 2);////检测是否已安装，对界面显示值进行调整

            // Both branches use operateType 3, so the MR size is untouched, and both end by
            // refreshing the space display.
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
            // Returns the last CheckBox of the last row whose Grid tag field 0 equals the name
            // (ordinal string comparison), or null if no row matches.
            CheckBox cbTag = null;
            foreach (Grid item in Products_dtdata.Children)
            {
                string[] subtmpvalue = item.Tag.ToString().Split('|');
                if (subtmpvalue[0] == curComponentName)
                {
                    foreach (object child in item.Children)
                    {
                        if (child is CheckBox)
                        {
                            cbTag = (CheckBox)child;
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
            // Returns true only when CheckPbOrImEnv reports a problem and the user closes the
            // warning with OK. Otherwise the result is false and no dialog is shown.
            bool programIsRun = false;
            if (CheckPbOrImEnv(curComponnetName))
            {
                // The resource string is formatted with the component being installed as argument
                // 0 and the running one as argument 1.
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
            // Only the first PowerServerMobile config is updated; with no such config, nothing
            // changes.
            var pbmobileConfig = componentConfigs.Where(x => x.ComponentName.Equals("PowerServerMobile")).FirstOrDefault();

            //更新脚本的参数配置
            if (pbmobileConfig != null)
            {
                // Each of the three parameters must already exist in InstallParas; a missing one
                // gives null from FirstOrDefault and the assignment throws.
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
            // Collects the messages from every installed component into one string; it is empty
            // when the list is empty or every check returns empty.
            var strings = "";
            foreach (var component in installedList)
            {
                CheckLanguage(component, TorroRiaConfig.CurrentLanguage);
                if ("PowerServerMobile".Equals(component.ComponetName))
                {
                    CheckNetServer(operateType);
                }
                if ("SnapDevelop".Equals(component.ComponetName) || "RapidSnapDevelop".Equals(component.ComponetName))
                {
                    CheckSnapDevelopEnv(component.ComponetName);
                }
                // PowerBuilder's version check runs only when InfoMaker of the current version is
                // also installed, and the InfoMaker check below requires PowerBuilder in the same
                // way.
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
                // The major version goes in twice: once with its dots removed (1.2 becomes 12) and
                // once in its dotted form.
                strings += CheckComponentProcessOrFile(component.ComponetName, component.InstallPath, component.InstallSharePath, TorroRiaConfig.PbMajorVersion.Replace(".",""), TorroRiaConfig.DisplayMaxVersion, TorroRiaConfig.PbMajorVersion);
            }
            return strings;
        }

        //检测所有已安装组件，有两种情况非常重要，一是组件正在使用或组件对应ffd文件正在被网站引用
        protected string CheckComponentRelationFileInUse(List<Install_Component_Information> installedList)
        {
            // Runs only the process and file check from CheckInstalledEnv, without the language
            // and environment checks.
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
            // Only a server selection ends the IIS worker processes (w3wp). Any exception is
            // logged and not rethrown, so the caller carries on with the install.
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
