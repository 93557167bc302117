/*
 * Keeps the optional add-on ("individual") component checkboxes in step with the selected and
 * installed main components. It also keeps the running size totals Occupy and InstallOccupy in
 * step with the ticked add-on keys held in sub_Individual. Individual_Component_remove walks one
 * main component's add-ons and judges each from what is already on the machine. For add-ons that
 * stay in play it asks IndividualComponent_remove whether another selected (sub) or installed
 * component still includes them, and that call subtracts sizes through IndividualSizeRemove once
 * nothing does. IndividualComponent_add adds sizes only for a key new to sub_Individual, and the
 * remove path subtracts only for a key present there, so each key stands for one size addition.
 * The second half turns environment-check results into XAML strings, parses them at run time into
 * Grid rows, and advances a row counter passed by reference.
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
        /// Re-evaluates the add-on checkboxes of one main component, found in
        /// allVersionComponentConfigs by name and, unless isIgnoreVersion is true, by exact
        /// version; when no config matches, nothing changes. On pages other than DOWNLOAD the
        /// branch is chosen by the first substring match in the add-on name, so a name matching two
        /// branches takes only the earlier one, and a name matching none keeps its current tick.
        /// The checkbox Tag is the key compared against sub_Individual.
        /// </summary>
        public void Individual_Component_remove(string componentName, string componentVersion, ScrollViewer IndividualComponents, int Page_type, bool isIgnoreVersion = false)
        {
            //判断附属组件是否需要进行调整

            ComponentConfig componentConfig = null;
            // With isIgnoreVersion the first config of that name in list order wins, whatever its
            // version.
            if (isIgnoreVersion)
            {
                componentConfig = allVersionComponentConfigs.Where(P => P.ComponentName.Equals(componentName)).FirstOrDefault();
            }
            else
            {
                componentConfig = allVersionComponentConfigs.Where(P => P.ComponentName.Equals(componentName) && P.Version.Equals(componentVersion)).FirstOrDefault();
            }

            if (componentConfig != null)
            {
                // Each add-on listed in IncludeIndividualComponents is handled on its own, in list
                // order.
                for (int i = 0; i < componentConfig.IncludeIndividualComponents.Count; i++)
                {
                    string IndividualComponentName = componentConfig.IncludeIndividualComponents[i].IndividualComponentName;
                    string IndividualComponentVersion = componentConfig.IncludeIndividualComponents[i].IndividualcomponentVersion;

                    // The add-on's own config is matched by name only, ignoring the version listed
                    // by the main component.
                    IndividualComponentConfig componentconfig = allIndividualComponentConfigs.Where(P => P.ComponentName.Equals(IndividualComponentName)).FirstOrDefault();
                    // FindName searches the ScrollViewer's name scope, so the checkbox must be
                    // registered under the add-on's name; a missing box skips that add-on
                    // entirely.
                    CheckBox checkboxcomponents = (CheckBox)IndividualComponents.FindName(componentConfig.IncludeIndividualComponents[i].IndividualComponentName);
                    if (checkboxcomponents != null)
                    {
                        // The enabled state is reset on every call, before the page rules below
                        // may lock the box again.
                        if ("7".Equals(componentconfig.Type))
                        {
                            //系统中貌似不安装工具包，因此这个地方先设置为不可选择 
                            checkboxcomponents.IsEnabled = false;
                        }
                        else
                        {
                            checkboxcomponents.IsEnabled = true;
                        }

                        // On install and upgrade pages the machine's state counts. An add-on
                        // already present is left as is (netframework, netcoresdk, typescript) or
                        // unticked and locked (DwConverter, ScriptMigrator, toolkitpackage). Only
                        // a missing one has its tick recomputed from IndividualComponent_remove.
                        if (Page_type != (int)ProcessPageEnum.DOWNLOAD)
                        {
                            if (IndividualComponentName.Contains("netframework"))
                            {
                                // .NET Framework and TypeScript are checked against the add-on's
                                // configured version; when the check reports it present the box is
                                // not touched.
                                if (!TorroRia.BLL.Services.CommonUtilService.CheckDotNetFxSDK(IndividualComponentVersion))
                                {
                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                }
                            }
                            else if (IndividualComponentName.Contains("netcoresdk"))
                            {
                                // On a 64-bit OS names containing "64" go through
                                // CheckDotNetCoreSDK and the rest through CheckDotNetCoreSDK_86;
                                // on a 32-bit OS every netcoresdk add-on uses CheckDotNetCoreSDK.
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
                                // DwConverter and ScriptMigrator are checked against the
                                // configured PbMajorVersion, not the add-on's own version;
                                // toolkitpackage below uses CheckToolkitPackageInstalledUI with no
                                // version.
                                if (!TorroRia.BLL.Services.CommonUtilService.CheckDwConverterInstalled(TorroRiaConfig.PbMajorVersion))
                                {
                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                }
                                else
                                {
                                    // Already present: untick and lock the box; this does not
                                    // touch sub_Individual or the size totals.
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
                                // DwExport is judged per page: on INSTALL only while it is not yet
                                // installed, on UPGRADE from the installed PowerBuilder version;
                                // other non-download pages leave the box as it is.
                                if (Page_type == (int)ProcessPageEnum.INSTALL)
                                {
                                    if (!TorroRia.BLL.Services.CommonUtilService.CheckDwExportInstalled(TorroRiaConfig.PbMajorVersion))
                                    {
                                        // Both lookups use fixed names: the installed PowerBuilder
                                        // record and the first DwExport config of Type "1".
                                        Install_Component_Information componentInfo = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                                        ComponentConfig componentConfig1 = allComponentConfigs.Where(P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                                        if (componentInfo != null)
                                        {
                                            if (componentConfig1 != null)
                                            {
                                                // String.Compare with ignoreCase true compares the
                                                // version strings as text, character by character,
                                                // not as numbers, so "9.0" sorts after "10.0".
                                                // PowerBuilder at or above the DwExport config
                                                // version recomputes the tick; below it the box is
                                                // unticked and locked. With no Type "1" DwExport
                                                // config the box is left unchanged.
                                                if (String.Compare(componentInfo.Version, componentConfig1.Version, true) >= 0)
                                                {
                                                    checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString()); ;
                                                }
                                                else
                                                {
                                                    checkboxcomponents.IsChecked = false;
                                                    checkboxcomponents.IsEnabled = false;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // No PowerBuilder installed: the tick is recomputed as
                                            // for any missing add-on.
                                            checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                                        }
                                    }
                                }

                                // On UPGRADE nothing happens unless both the installed
                                // PowerBuilder record and a Type "1" DwExport config are found.
                                if (Page_type == (int)ProcessPageEnum.UPGRADE)
                                {
                                    Install_Component_Information componentInfo = installedList.Where(P => P.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                                    ComponentConfig componentConfig1 = allComponentConfigs.Where(P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                                    if (componentInfo != null && componentConfig1 != null)
                                    {
                                        // At or above the config version the tick is recomputed
                                        // only when DwExport is already installed; below it the
                                        // tick is always recomputed.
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
                            // On the download page install state plays no part; the tick depends
                            // only on whether another selected component still includes the
                            // add-on.
                            checkboxcomponents.IsChecked = IndividualComponent_remove(IndividualComponentName, Page_type, checkboxcomponents.Tag.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unticks every CheckBox that is a direct child of each panel; nested checkboxes are not
        /// reached, and sub_Individual and the size totals are left unchanged.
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

        /// <summary>
        /// Appends a record pairing a main component name with its add-on list; an existing record
        /// of the same name is not checked for, and the list is stored by reference.
        /// </summary>
        public void Individual_Component_model_add(string componentName, List<IncludeIndividualComponentConfig> IncludeIndividualComponents)
        {
            IndividualComponentConfig individual_Component_Config = new IndividualComponentConfig();
            individual_Component_Config.ComponentName = componentName;
            individual_Component_Config.IncludeIndividualComponents = IncludeIndividualComponents;
            Individual_Component_list.Add(individual_Component_Config);
        }

        /// <summary>
        /// Registers a ticked add-on under the key sub_Individual_infomation; a repeated call with
        /// the same key adds no size a second time.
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
        /// Decides whether an add-on is still required and returns that as its new tick state. It
        /// is required when a selected main component in sub lists it at its selected version. It
        /// is also required when, on the INSTALL page, an installed component lists it, or when a
        /// ticked DwExport key exists and the DwExport config at PowerBuilder's version lists it.
        /// </summary>
        public bool IndividualComponent_remove(string IndividualComponentName, int Page_type, string sub_Individual_infomation)
        {
            bool flag = false;
            string PBVersion = "";
            for (int i = 0; i < sub.Count; i++)
            {
                // Each sub entry is a '|'-separated record: field 1 is the component name, and
                // fields 6 and 7 give the selected version through selectComponentVersion; an
                // entry with fewer than eight fields throws IndexOutOfRangeException here.
                string[] list = sub[i].Split('|');
                string componentName = list[1];
                if ("PowerBuilder".Equals(componentName))
                {
                    // PBVersion is taken only from a PowerBuilder entry reached before the loop
                    // breaks on a match.
                    PBVersion = selectComponentVersion(list[6], list[7]);
                }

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
            // On INSTALL, installed components keep the add-on too, and the installed PowerBuilder
            // version replaces any PBVersion taken from sub.
            if (Page_type == (int)ProcessPageEnum.INSTALL)
            {
                for (int i = 0; i < installedList.Count; i++)
                {
                    if ("PowerBuilder".Equals(installedList[i].ComponetName))
                    {
                        PBVersion = installedList[i].Version;
                        // For the installed PowerBuilder record the add-on counts only through the
                        // DwExport config of the same version, and only when DwExport is installed
                        // for PbMajorVersion.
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
                        // Any other installed component is matched on its exact installed name and
                        // version.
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

            // This check runs on every page and even after an earlier match, in which case it can
            // only set flag again.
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

            // Sizes are released only here, so an add-on still in use keeps its share of Occupy
            // and InstallOccupy; an unregistered key changes nothing.
            if (!flag && sub_Individual.Contains(sub_Individual_infomation))
            {
                IndividualSizeRemove(IndividualComponentName, Page_type);
                sub_Individual.Remove(sub_Individual_infomation);
            }

            // true keeps the box ticked and false leaves it unticked.
            return flag;

        }

        /// <summary>
        /// Adds one add-on's sizes, found by name, to the totals; an unknown name changes nothing.
        /// Outside the download page Occupy grows by UnpackSize plus FileSize and InstallOccupy by
        /// InstallSize. On the download page only FileSize counts, plus UnpackSize when
        /// DownloadIsUnpack is 1. E.g. FileSize 100, UnpackSize 300, InstallSize 500: install gives
        /// Occupy +400 and InstallOccupy +500; download without unpack gives Occupy +100.
        /// </summary>
        public void IndividualSizeAdd(string IndividualComponentName, int Page_type)
        {
            try
            {
                IndividualComponentConfig config = allIndividualComponentConfigs.Where(l => l.ComponentName.Equals(IndividualComponentName)).FirstOrDefault();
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

                        if (TorroRiaConfig.DownloadIsUnpack == 1)
                            Occupy += TorroRia.Common.Util.CommonUtil.ConvertInt(config.UnpackSize);
                    }
                }
            }
            catch (Exception)
            {
                // The catch only rethrows, so an exception reaches the caller, possibly after part
                // of the totals was already changed.
                throw;
            }
        }

        /// <summary>
        /// Mirrors IndividualSizeAdd. The totals return to their old values only if the same page
        /// type and DownloadIsUnpack setting apply as when the sizes were added. With the sizes
        /// above, adding on download without unpack and removing on install would subtract 400
        /// where 100 was added.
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
            // Draws each entry of evn_error.SubList as its own grid row starting at row and
            // advances row past them; an empty SubList draws nothing, not even evn_error.Message.
            StringBuilder evn_str = new StringBuilder();

            if (evn_error.SubList.Count > 0)
            {
                int count = 0;
                for (int i = 0; i < evn_error.SubList.Count; i++)
                {
                    evn_str.Clear();
                    ResultMsg subresultMsg = evn_error.SubList[i];
                    // Link entries wrap their text in a Hyperlink named "link" that points at
                    // LinkUrl; other entries are plain text.
                    if (subresultMsg.IsLink)
                    {
                        // Later entries keep a hidden icon, which still takes its 16 px, so their
                        // text lines up under the first entry's text; only the first entry shows
                        // the icon and evn_error.Message above its own text.
                        if (count > 0)
                        {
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

                    // The fragment is parsed at run time, which is why each root StackPanel
                    // declares the WPF presentation namespace itself.
                    object content = XamlReader.Load(new XmlTextReader(new StringReader(evn_str.ToString())));
                    // The named hyperlink is looked up inside the parsed fragment and routed to
                    // Hyperlink_Click.
                    Hyperlink myHyperlink = (Hyperlink)((FrameworkElement)content).FindName("link");
                    if (myHyperlink != null)
                        myHyperlink.Click += new RoutedEventHandler(Hyperlink_Click);
                    // Each entry takes one row and adds one RowDefinition: starting at row 3 with
                    // two entries places them in rows 3 and 4 and leaves row at 5.
                    row = row + 1;
                    count++;

                    component.Children.Add((UIElement)content);
                    component.RowDefinitions.Add(new RowDefinition());

                }
            }
        }

        /// <summary>
        /// 组件动态布局，组件名称
        /// </summary>
        public void ComponentEvnInformation(ref int row, Grid component, ResultMsg evn_error, string componentName)
        {
            // One RowDefinition is added on every call, besides the one per entry that
            // FormatEvnInformation adds when it is used.
            component.RowDefinitions.Add(new RowDefinition());
            StringBuilder evn_str = new StringBuilder();

            // Error results are recorded in evn_severity_error_Components; every other
            // MessageTypeEnum value is recorded in evn_mild_error_Components after its rows are
            // drawn.
            if (evn_error.Type == MessageTypeEnum.Error)
            {
                evn_severity_error_Components.Add(componentName); //存放与列表中存放的组件冲突的组件
                if (evn_error.SubList != null)
                {
                    // With a SubList, FormatEvnInformation adds its own rows and children and
                    // evn_str stays empty, so nothing more is added below.
                    FormatEvnInformation(ref row, component, evn_error, @"Resource/image/error.PNG");
                }
                else
                {
                    evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                    evn_str.Append(@"<Image RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'  Source='Resource/image/error.PNG'   VerticalAlignment='Top' Height='16' Width='16' ></Image>");
                    evn_str.Append(@"<TextBlock  Style='{StaticResource four_textblock_title_style}'  Margin='5,0,0,0' Width='260'  Text='" + evn_error.Message + @"' TextWrapping='Wrap'   Foreground='Red'  HorizontalAlignment='Left'  VerticalAlignment='Top' ></TextBlock>");
                    evn_str.Append(@"</StackPanel>");
                    // A single-message result uses exactly one row.
                    row = row + 1;
                }
            }
            else
            {
                // A tooltip takes precedence: SubList is then not rendered.
                if (evn_error.Tooltip != null)
                {
                    // This variant shows the message with a warning icon and the tooltip text on
                    // hover for 15 seconds, as ShowDuration is in milliseconds.
                    evn_str.Append(@"<StackPanel  xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'   Grid.Row='" + row + @"'  Tag='" + evn_error.Type + @"'   Orientation='Horizontal' HorizontalAlignment='Left' >");
                    evn_str.Append(@" <Image  RenderOptions.BitmapScalingMode='HighQuality' UseLayoutRounding='True'   Source='Resource/image/warning.PNG'   VerticalAlignment='Top' Height='16' Width='16' ></Image>");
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
                    // A non-null but empty SubList draws nothing and leaves row unchanged, yet the
                    // component is still recorded below.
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

            // Only the single-row variants reach here with markup; the fragment is parsed and
            // added to the grid as one child.
            if (evn_str.Length > 0)
            {
                object content = XamlReader.Load(new XmlTextReader(new StringReader(evn_str.ToString())));
                Hyperlink myHyperlink = (Hyperlink)((FrameworkElement)content).FindName("link");
                if (myHyperlink != null)
                    myHyperlink.Click += new RoutedEventHandler(Hyperlink_Click);

                component.Children.Add((UIElement)content);
            }
        }
    }
}
