/*
 * Builds the component selection for a setup window: it decides for each component whether it is
 * included, keeps running size totals in Occupy and InstallOccupy, loads the components already on
 * the machine into installedList, and ticks the individual sub-component check boxes for the
 * current page type. Install_checkInclude starts from the product config's Include flag, then lets
 * the install-environment checks, the UnifiedselectComponents list on the first window and finally
 * the installed state override it, in that order. SynchronousChoice rebuilds
 * UnifiedselectComponents from the grid as the names left unchecked, and Install_checkInclude
 * reads that list as excluded names. IndividualComponentShow reads installedList in its DwExport
 * branches, so the installed list should be loaded before it runs.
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
        /// Returns whether componentName is included. When it is, a pipe-joined record goes to Add
        /// and its sizes are added to Occupy and InstallOccupy. status 1 and status 2 follow
        /// different size rules, and modify 4 outside the first window skips every check. Example:
        /// status 2 with filesize 100, unpacksize 50 and installsize 300 adds 150 to Occupy and 300
        /// to InstallOccupy when no distinct MR version config is found.
        /// </summary>
        protected bool Install_checkInclude(string componentName , string componentZipName, string name, int filesize, int unpacksize,  int installsize, string GA_version,string MR_version,string type, int status, int modify)
        {
            // Finds the product's own include setting for this component. It is null when the
            // product config does not list the component, and cb then stays false unless the
            // first-window list decides otherwise.
            var icc = productconfig.IncludeComponents.Where(x => x.ComponentName.Equals(componentName)).FirstOrDefault();
            var cb = false;
            // On a later window with modify 4 the component is always included. Its record has
            // eight fields, without the unpack size. Only filesize is counted, plus installsize
            // for status 2, unlike the fuller counting in the path below.
            if (!first_windows && modify == 4)
            {
                // An MR version equal to the GA version is blanked, so the record only carries a
                // distinct MR version. For example, GA 1.0 and MR 1.0 give an empty last field.
                MR_version = MR_version == GA_version ? "" : MR_version;
                Add(componentZipName + "|" + componentName + "|"+ name+"|" + filesize + "|" + type + "|"+installsize + "|" + GA_version + "|" + MR_version);
                Occupy += filesize;
                if(status == 2)
                {
                    InstallOccupy += installsize;
                }
                return true;
            }
            if (icc != null)
            {
                // Only the string "1" counts as included. Any other Include value, null included,
                // gives false.
                cb = icc.Include == "1" ? true : false;
            }
            // The result is compared with "Visible" further down, and that value forces the
            // component out whatever was decided before.
            var v = CheckIsInstalled(componentName);
            //进行安装环境判断
            if (status == 2)//安装
            {
                // For status 2, when the server check object exists and reports an error, this
                // component is switched off.
                if ("PowerServerMobile".Equals(componentName))
                {
                    if (rm_sever != null && rm_sever.StatusCode == StatusCodeEnum.Error)
                    {
                        cb = false;
                    }
                }
                // For these six components, a true result from the environment check switches the
                // component off for install.
                if ("Toolkit".Equals(componentName)  || "PowerBuilder".Equals(componentName) || "InfoMaker".Equals(componentName) || "SnapDevelop".Equals(componentName) || "DwConverter".Equals(componentName) || "ScriptMigrator".Equals(componentName))
                {
                    var pbim = CheckPbOrImEnv(componentName);
                    if (pbim)
                    {
                        cb = false;
                    }
                }
            }
           
            // On the first window the UnifiedselectComponents list replaces every earlier result:
            // a name in the list means excluded. Only the installed check after this block can
            // still change the outcome.
            if (first_windows)
            {
                // When PowerBuilder is in the exclusion list for an install (status 2) and is not
                // reported as "Visible", Toolkit is added to the list once, so Toolkit is excluded
                // together with it.
                if (UnifiedselectComponents.Count > 0 && "PowerBuilder".Equals(componentName) && status == 2 && !"Visible".Equals(v) && UnifiedselectComponents.Contains(componentName) && !UnifiedselectComponents.Contains("Toolkit"))
                {
                    UnifiedselectComponents.Add("Toolkit");
                }
                cb = !UnifiedselectComponents.Contains(componentName);
            }
            // Runs last, so a "Visible" result overrides both the config flag and the first-window
            // list.
            if ("Visible".Equals(v)) {
                cb = false;
            }
            // Included components are recorded with nine pipe-separated fields, ending with the
            // unpack size, and their sizes are then counted.
            if (cb)
            {
                Add(componentZipName + "|" + componentName + "|" + name + "|" + filesize + "|" + type + "|" + installsize + "|" + GA_version + "|" + MR_version+"|"+unpacksize);
                Occupy += filesize;
                // For status 1 the unpack size is counted only when DownloadIsUnpack is 1. For
                // status 2 it is always counted, together with the install size.
                if (TorroRiaConfig.DownloadIsUnpack == 1 && status == 1)
                {
                    Occupy += unpacksize;
                }
                if (status == 2)
                {
                    Occupy += unpacksize;
                    InstallOccupy += installsize;
                }
                // The record added above keeps the MR version exactly as passed. Only the size
                // replacement below uses the blanked value.
                MR_version = MR_version == GA_version ? "" : MR_version;
                if (status == 1)
                {
                    // With a distinct MR version and a type "3" config for it, the GA sizes just
                    // added are swapped for that config's sizes. Example: filesize 100 and a
                    // config FileSize of 120 leave Occupy 120 above its value before this call
                    // instead of 100. The unpack size is swapped only when DownloadIsUnpack is 1.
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
                    // This branch covers every status other than 1. File size is always swapped
                    // for the matching type "3" config. For status 2, unpack and install sizes are
                    // swapped as well, so InstallOccupy ends up holding the MR install size.
                    if (MR_version != "")
                    {
                        var acc = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(MR_version) && x.Type.Equals("3")).FirstOrDefault();
                        if (acc != null)
                        {
                            Occupy -= filesize;
                            Occupy += CommonUtil.ConvertInt(acc.FileSize);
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
            // True only when the record was added and the totals grew. False leaves Occupy and
            // InstallOccupy unchanged.
            return cb;
        }

        /// <summary>
        /// Fills installedList only when it is still null. Any later call returns at once, so the
        /// first result is reused until the field is reset elsewhere. With checkinstall false, the
        /// list is computed and then replaced by an empty one, so callers see nothing installed.
        /// </summary>
        protected void getAllComponentInstalled(List<ComponentConfig> componentConfigs,Label lbl__installed, Grid installed_dtdata, Label l_vailable, Grid Products_dtdata,  bool checkinstall)
        {
            if (installedList == null)
            {
                try
                {
                    installedList = CommonUtilService.CheckAllProductInstalled(componentConfigs, TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion);
                    // DwConverter and migrator details are merged into the list only when the
                    // product is PowerBuilder.
                    if ("PowerBuilder".Equals(productconfig.ProductName))
                    {
                        CommonUtilService.CheckDwConverterInformation(TorroRiaConfig.PbMajorVersion, installedList);
                        CommonUtilService.CheckPSMigratorInformation(TorroRiaConfig.PbMajorVersion, installedList);
                    }

                    // For product Index "1", components recorded with BuildFlag "2019" are moved
                    // to installedList2019Update2019R2. The entry with the same component name is
                    // then removed from installedList.
                    if ("1".Equals(productconfig.Index))
                    {
                        installedList2019 = ConfigService.GetInstalledComponentsFor2019(configFacade);
                        installedList2019 = installedList2019.Where(x => x.BuildFlag.Equals("2019")).ToList();
                        for (int i = installedList2019.Count - 1; i >= 0; i--)
                        {
                            if (!string.IsNullOrEmpty(installedList2019[i].BuildFlag))
                            {
                                installedList2019Update2019R2.Add(installedList2019[i]);
                                // Matches by component name only, so the first entry with that
                                // name is removed whatever its version. With no match, null is
                                // passed to Remove, which removes nothing unless the list holds a
                                // null entry.
                                var update2019R2 = installedList.Where(x => x.ComponetName.Equals(installedList2019[i].ComponetName)).FirstOrDefault();
                                installedList.Remove(update2019R2);
                            }
                        }
                    }
                } catch (Exception)
                {
                    // Any failure shows an error box. If the first assignment already happened,
                    // the partly processed list is kept. Otherwise an empty list is used, so later
                    // calls do not retry the check.
                    CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("tip_system_check_installed_list_fail"), CustomMessageBoxButton.OK,
                                CustomMessageBoxIcon.Error);
                    if (installedList == null)
                    {
                        installedList = new List<Install_Component_Information>();
                    }
                }
                // Runs after the try block, so with checkinstall false even a successfully loaded
                // list is discarded for an empty one.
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
        /// Unlike getAllComponentInstalled, this always re-runs the check and merges DwConverter
        /// and migrator details for every product. It returns the same list object it stores in
        /// installedList.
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
                    // For Index "1", entries whose own BuildFlag is "2019" move to
                    // installedList2019Update2019R2. Walking from the end means removing item i
                    // never shifts entries that are still to be visited.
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
                // The empty list returned on failure is not stored. installedList keeps whatever
                // was assigned before the exception, possibly the unmerged check result.
                return new List<Install_Component_Information>();
            }
        }

        /// <summary>
        /// 切换主页面Label项
        /// </summary>
        public void SwitchLalel(Label lbl, StackPanel stp, GroupBox Products, Grid account, ScrollViewer location_content, ScrollViewer Individual_Components, TextBlock download, Grid Setup_content)
        {
            // Every child of stp must be a Label, because the foreach casts each one and throws
            // InvalidCastException on any other element. All underlines are cleared first, so only
            // the chosen label keeps one.
            foreach (Label l in stp.Children)
            {
                l.BorderThickness = new Thickness(0);
            }
            // The label's Tag picks the panel: "0" products, "1" location content, "2" individual
            // components, "3" setup content. The download text is hidden only for "1". Any other
            // tag leaves every panel as it was but still moves the underline, and a null Tag
            // throws on ToString.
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
            // The chosen label gets a bottom border of 4 units in a fixed color, marking it as the
            // active tab.
            lbl.BorderThickness = new Thickness(0, 0, 0, 4);
            var convert = new BrushConverter();
            lbl.BorderBrush = (Brush)convert.ConvertFrom("#ff7200");
        }

        /// <summary>
        /// RadioButton的页面变化
        /// </summary>
        public void RadioButton_changed(RadioButton lbl, StackPanel stp)
        {
            // Runs the same three rebuild steps in a fixed order on every change, whichever button
            // changed.
            Clealgird();
            InitComponent();
            PrepareInitComponent(initcloum);
        }

        /// <summary>
        /// 返回
        /// </summary>
        protected void Back_Click(Window win)
        {
            // The new window receives the current oom_user before win is closed, so the value is
            // handed over while this window still exists.
            new ProductEditon() { oom_user = oom_user }.Show();
            win.Close();
        }

        /// <summary>
        /// Returns version unchanged whatever download infos match.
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
            // Returns the recorded value of parmName from the component's type "1" download infos.
            // It falls back to parmValue when the facade is null or nothing matches. When several
            // records hold the parameter, the last one in list order wins, because the loop keeps
            // overwriting.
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
            // A saved install path replaces the default only when it is non-empty. A null facade
            // or an empty saved path returns installerPath unchanged.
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
            // Same rule as the install path: only a non-empty saved download path replaces
            // downloadPath.
            if (userControlInfoFacade != null && !string.IsNullOrEmpty(userControlInfoFacade.UserControlInfo.DownloadBaseInfoConfig.SaveDownloadPath))
            {
                downloadPath = userControlInfoFacade.UserControlInfo.DownloadBaseInfoConfig.SaveDownloadPath;
            }
            return downloadPath;
        }

        //传入grid
        public void SynchronousChoice(Grid grid) {
            // The old list is kept in inclodComponents and a new one is started. Each grid row's
            // name, the Tag text before the first '|', is dropped from the old list and added to
            // the new one if its check box is unchecked. Old names with no row are appended
            // afterwards, so exclusions for components not shown survive. Example: old [A, B], row
            // A checked and row C unchecked give [C, B].
            inclodComponents = UnifiedselectComponents;
            UnifiedselectComponents = new List<string>();
            // Every grid child must be a Grid with a non-null Tag. Only IsChecked false adds the
            // name, so an indeterminate box counts as selected. A row with two unchecked boxes
            // adds its name twice.
            foreach (Grid child in grid.Children)
            {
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
            // Null or empty input gives an empty string rather than null.
            if (string.IsNullOrEmpty(path)) { return ""; }
            // On 64-bit Windows, a path not already under the x86 Program Files folder has every
            // literal C:\Program Files occurrence pointed there. For example, C:\Program Files\App
            // becomes the x86 folder plus \App. The replace is case-sensitive, so a differently
            // cased path is returned unchanged.
            if (Environment.Is64BitOperatingSystem)
            {
                if (!path.Contains(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)))
                {
                    return path.Replace(@"C:\Program Files", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
                }
                return path;
            }
            else
            {
                // On 32-bit Windows the mapping runs the other way, turning the x86 folder path
                // into the literal C:\Program Files.
                return path.Replace(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"C:\Program Files");
            }
        }

        /// <summary>
        ///IndividualComponent显示方法
        /// </summary>
        public void IndividualComponentShow(string componentName, string componentVersion, ScrollViewer IndividualComponents,int Page_type, bool isIgnoreVersion = false)
        {
            // Ticks the sub-component check boxes of the chosen component config. For page types
            // other than 1 it unticks the ones already present and calls IndividualComponent_add
            // for the rest. With isIgnoreVersion the first config with the name is taken;
            // otherwise name and version must both match. No match does nothing.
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
                for (int ji = 0; ji < cc.IncludeIndividualComponents.Count; ji++)
                {
                    var mw = cc.IncludeIndividualComponents[ji].IndividualComponentName;
                    var mwversion = cc.IncludeIndividualComponents[ji].IndividualcomponentVersion;
                    // ic.Type is read below without a null check, so each sub-component that has a
                    // check box must also have an individual config entry.
                    IndividualComponentConfig ic = allIndividualComponentConfigs.Where(P => P.ComponentName.Equals(mw)).FirstOrDefault();
                    // Page type 1 handles every listed sub-component. Other page types handle only
                    // those IsAddIndividualComponent accepts.
                    if (IsAddIndividualComponent(mw) || Page_type == 1)
                    {
                        // The check box is found by a XAML name equal to the sub-component name.
                        // Sub-components without such a box are skipped and left as they are.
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
                            // Checks are picked by substring of the name in this order, so a name
                            // containing two keys takes the first matching branch. A name matching
                            // none stays ticked without being added.
                            if (Page_type != 1)
                            {
                                if (mw.Contains("netframework"))
                                {
                                    // An SDK already installed at this version leaves the box
                                    // unticked and skips the add; continue moves straight to the
                                    // next sub-component.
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
                                    // On 64-bit Windows, a name containing "64" is checked with
                                    // CheckDotNetCoreSDK and any other name with
                                    // CheckDotNetCoreSDK_86. On 32-bit Windows CheckDotNetCoreSDK
                                    // is always used.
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
                                    // For DwConverter, ScriptMigrator and toolkitpackage alike,
                                    // page type 2 unticks and disables the box when the tool is
                                    // already installed, page type 3 always adds it, and any other
                                    // page type leaves the box ticked without adding.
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
                                    
                                    // With page type 2, an installed DwExport unticks and disables
                                    // the box. Otherwise the outcome depends on the installed
                                    // PowerBuilder version.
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
                                                    // Both version strings must parse as System.Version,
                                                    // otherwise the constructor throws. For example,
                                                    // installed 19.0 against config 19.2 compares below
                                                    // zero and skips. With PowerBuilder installed but no
                                                    // DwExport config, neither branch runs and the box
                                                    // stays ticked without an add.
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
                                    // Page type 3 reverses the rule. With PowerBuilder at or above
                                    // the config version, DwExport is added only if it is already
                                    // installed; below that version it is always added. Without
                                    // PowerBuilder the box is unticked. PowerBuilder present but
                                    // no config leaves the box ticked without an add.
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
                                // Page type 1 adds every found sub-component with no installed
                                // check, keeping the ticked state set above.
                                IndividualComponent_add(mw, Page_type, checkBoxIndividual.Tag.ToString());
                            }
                        }

                    }
                }
            }
        }
    }
}
