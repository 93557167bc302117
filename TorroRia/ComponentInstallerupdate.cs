/*
 * Window for choosing which components of a product version to install, upgrade or download.
 * Window_Loaded runs the setup in a fixed order: it reads the config and installed state, runs the
 * environment checks, fills the path boxes, builds the component grid and the
 * individual-components panels, copies installed paths into the location boxes, and then shows the
 * needed disk space. Each component check box carries a pipe-separated tag. Ticking a box adds
 * that tag to the shared list sub, and each click recomputes the space. Btn_start_Click checks
 * every component in sub, saves the chosen paths to history, and hands on to Btn_Click.
 * SetInstallPara later turns a component name into install parameters using the location boxes.
 */
using System;
using System.Collections.Generic;
using TorroRia.Model;
using System.Text;
using System.Windows;
using TorroRia.Model.Config;
using TorroRia.Utils;
using System.Windows.Controls;
using System.Linq;
using System.Windows.Markup;
using System.IO;
using System.Xml;
using TorroRia.Common;
using TorroRia.BLL.Services;
using TorroRia.BLL.Models;
using TorroRia.BLL.Repository;
using TorroRia.Common.Util;
using TorroRia.Custom;

namespace TorroRia
{
    public partial class ComponentInstallerupdate : BaseComponentWindow
    {
        public int fromPage;
        public string selectVersionName;
        public string selectInnerVersion;

        /// <summary>
        /// Starts in install mode. operatePara is the value that the UPGRADE and DOWNLOAD branches
        /// in PrepareInitComponent, ShowOccupySpace and Btn_start_Click test.
        /// </summary>
        public ComponentInstallerupdate()
        {
            InitializeComponent();
            operatePara = (int)ProcessPageEnum.INSTALL;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The order matters further down: ShowOccupySpace reads set_download_url and
            // set_installer_url, so it must run after those boxes are filled.
            // ResetInstallPathForShow writes the per-product location boxes, which SetInstallPara
            // reads later.
            InitConfig(p_index);
            getAllComponentInstalled(componentConfigs, lbl__installed, installed_dtdata, l_vailable, Products_dtdata, true);
            websitelist = iiscontrol.getAllWebsites();
            SetInstallParaNative();
            CheckInstalledEnv(installedList, operatePara);
            CheckAsaEnv(componentConfigs);
            CheckPowerServerEnv(operatePara);
            // Each box shows the path returned by GetUserSelectDownLoadPath or
            // GetUserSelectInstallerPath. The configured location is passed through OsReplace
            // first.
            set_download_url.Text = GetUserSelectDownLoadPath(OsReplace(TorroRiaConfig.DownloadLocation));
            set_installer_url.Text = GetUserSelectInstallerPath(OsReplace(TorroRiaConfig.MainInstallLocation));
            PrepareInitComponent(initcloum);
            ShowIndividualComponent();
            SetSnapLocationName(p_index);
            ResetInstallPathForShow();
            ShowOccupySpace();
        }

        /// <summary>
        /// Ends the whole process with exit code 0 when isCloseProcess is set. Btn_back_Click
        /// clears the flag first, so going back only closes this window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (isCloseProcess)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Lays the components of the chosen version out in colomnpare columns, one check box each.
        /// The check box Tag is ZipName|ComponentName|DisplayName|FileSize|Type|InstallSize|GA
        /// version|MR version|UnpackSize, the layout that sub and the size sums read. In update mode
        /// the MR version is the newer type "3" or "4" version of the component, which replaces the
        /// GA version. Install_checkInclude ticks the included components that are not installed.
        /// </summary>
        public override void PrepareInitComponent(int colomnpare)
        {
            // Clears children, rows and columns before the grid is rebuilt, so a second call does
            // not pile new tiles onto the old ones.
            Products_dtdata.Children.Clear();
            Products_dtdata.RowDefinitions.Clear();
            Products_dtdata.ColumnDefinitions.Clear();
            // Rows use ceiling division. For example, 7 components in 3 columns gives (7 + 2) / 3
            // = 3 rows, and an empty componentConfigs gives 0 rows.
            InitRows((componentConfigs.Count + colomnpare - 1) / colomnpare, Products_dtdata);
            InitColumns(colomnpare, Products_dtdata);
            for (int i = 0; i < componentConfigs.Count; i++)
            {
                ComponentConfig cc = componentConfigs[i];
                string gaVersion = cc.Version;
                string mrVersion = "";
                if (operatePara == (int)ProcessPageEnum.UPGRADE)
                {
                    // Picks, in list order, the last config with the same component name, Type "3"
                    // or "4" and a different version. For example, cc.Version "1.0" with Type "3"
                    // entries "1.1" and "1.2" gives mrVersion "1.2" and gaVersion "". With no
                    // match, mrVersion is "" and gaVersion stays cc.Version.
                    mrVersion = allComponentConfigs.Where(x => x.ComponentName.Equals(cc.ComponentName) && (x.Type.Equals("3") || x.Type.Equals("4")) && !x.Version.Equals(cc.Version)).Select(x => x.Version).LastOrDefault() ?? "";
                    gaVersion = mrVersion == "" ? cc.Version : "";
                }
                // Fields 1, 6 and 7 (component name, GA and MR version) are the ones read back in
                // Chk_Component_Click, Btn_start_Click and ShowIndividualComponent. The string
                // must match what sub holds exactly, because sub.Contains below compares whole
                // tags.
                string tag = cc.ZipName + "|" + cc.ComponentName + "|" + cc.Name + "|" + cc.FileSize + "|" + cc.Type + "|" + cc.InstallSize + "|" + gaVersion + "|" + mrVersion + "|" + cc.UnpackSize;
                // The three sizes are converted with CommonUtil.ConvertInt before the call. It
                // runs before the check box is created, so IsChecked, taken from
                // sub.Contains(tag), already reflects what it did to sub.
                Install_checkInclude(cc.ComponentName, cc.ZipName, cc.Name, CommonUtil.ConvertInt(cc.FileSize), CommonUtil.ConvertInt(cc.UnpackSize), CommonUtil.ConvertInt(cc.InstallSize), gaVersion, mrVersion, cc.Type, operatePara, 0);
                // The label adds whichever of the two versions selectComponentVersion picks. At
                // most one of them is non-empty when operatePara is UPGRADE.
                CheckBox checkBox = new CheckBox { Content = cc.Name + " " + selectComponentVersion(gaVersion, mrVersion), Tag = tag, IsChecked = sub.Contains(tag) };
                checkBox.Click += Chk_Component_Click;
                // The tile tag keeps the config version, not the MR version, even in upgrade mode.
                Grid tile = new Grid { Tag = cc.ComponentName + "|" + cc.Version, Margin = new Thickness(0, 10, 0, 0) };
                tile.RowDefinitions.Add(new RowDefinition());
                tile.Children.Add(checkBox);
                // The environment check results of the component, one row each below its check box.
                int row = 1;
                List<ResultMsg> results;
                // A component without an entry in envInfos gets only its check box.
                if (envInfos.TryGetValue(cc.ComponentName, out results))
                {
                    foreach (ResultMsg result in results)
                    {
                        ComponentEvnInformation(ref row, tile, result, cc.ComponentName);
                    }
                }
                // Tiles fill the grid row by row. For example, index 4 with 3 columns lands in row
                // 1, column 1.
                Grid.SetRow(tile, i / colomnpare);
                Grid.SetColumn(tile, i % colomnpare);
                Products_dtdata.Children.Add(tile);
            }
        }

        private void Chk_Component_Click(object sender, RoutedEventArgs e)
        {
            // Splits the tag built in PrepareInitComponent. fields[1] is the component name, and
            // fields[6] and fields[7] are the GA and MR versions passed to selectComponentVersion.
            CheckBox checkBox = (CheckBox)sender;
            string tag = checkBox.Tag.ToString();
            string[] fields = tag.Split('|');
            if (checkBox.IsChecked == true)
            {
                // CheckComponent and UncheckComponent get the whole tag and the split fields, with
                // 3 as their last argument. The matching individual components are shown or
                // removed to mirror the tick.
                CheckComponent(fields, tag, 3);
                IndividualComponentShow(fields[1], selectComponentVersion(fields[6], fields[7]), IndividualComponents, operatePara);
            }
            else
            {
                UncheckComponent(fields, tag, 3);
                Individual_Component_remove(fields[1], selectComponentVersion(fields[6], fields[7]), IndividualComponents, operatePara);
            }
            // Runs after every tick or untick, so the space figures follow the current selection.
            ShowOccupySpace();
        }

        /// <summary>Shows the space the chosen components need and sets ComponentsOccupy, which ValidateInstallPara reads.</summary>
        private void ShowOccupySpace()
        {
            // In download mode only the download path is passed. Install and upgrade also pass the
            // install path and the InstallOccupy label.
            if (operatePara == (int)ProcessPageEnum.DOWNLOAD)
            {
                NewDownloadOccupySpace(Occupy, otherOccupy, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, set_download_url.Text);
            }
            else
            {
                NewInstallOccupySpace(Occupy, otherOccupy, InstallOccupy, otherspace, space, totalspace, warnspace, warnspacetotal, warnotherspace, set_download_url.Text, set_installer_url.Text);
            }
        }

        private void Chk_Individual_Click(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            string tag = checkBox.Tag.ToString();
            // Individual component tags are built in ShowIndividualComponent, where field 1 is
            // also the component name.
            string name = tag.Split('|')[1];
            if (checkBox.IsChecked == true)
            {
                IndividualComponent_add(name, operatePara, tag);
            }
            else
            {
                // The box takes the result of IndividualComponent_remove, so a removal answered
                // with true ticks the box again.
                checkBox.IsChecked = IndividualComponent_remove(name, operatePara, tag);
            }
        }

        private void Btn_install_location_Click(object sender, RoutedEventArgs e)
        {
            // The dialog opens at the current install path with 200 as its second argument. A null
            // or empty result leaves the box unchanged.
            string path = OpenFileDialog(set_installer_url.Text, 200);
            if (!string.IsNullOrEmpty(path))
            {
                set_installer_url.Text = path;
            }
        }

        /// <summary>Back to the product page; this window closes without ending the program.</summary>
        private void Btn_back_Click(object sender, RoutedEventArgs e)
        {
            isCloseProcess = false;
            Back_Click(this);
        }

        private void Btn_start_Click(object sender, RoutedEventArgs e)
        {
            // The site connection, install environment and files-in-use checks of the chosen
            // components; any of them stops the hand-on.
            foreach (string componentName in sub.Select(x => x.Split('|')[1]).ToList())
            {
                // Only PowerServerMobile gets the site check. For every other component site stays
                // null and only Check_env decides.
                ResultMsg site = "PowerServerMobile".Equals(componentName) ? CheckPowerServer() : null;
                // With a site error, short-circuit evaluation skips Check_env, and the box shows
                // the site message. Otherwise it shows rm.Message.
                if ((site != null && site.StatusCode == StatusCodeEnum.Error) || !Check_env(componentName))
                {
                    CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), site != null && site.StatusCode == StatusCodeEnum.Error ? site.Message : rm.Message, CustomMessageBoxButton.OK, CustomMessageBoxIcon.Warning);
                    return;
                }
                string sharedWith;
                // Only components listed in SharedFilesWith go through CheckProgramIsRun, together
                // with the product they share files with. A true result stops the start.
                if (SharedFilesWith.TryGetValue(componentName, out sharedWith) && CheckProgramIsRun(componentName, sharedWith))
                {
                    return;
                }
            }
            // Reached only when every chosen component passed. Upgrade saves the base info alone,
            // while install and download also pass Products_dtdata.
            TorroRiaHistoryConfigFacade history = TorroRiaHistoryConfigFacade.GetInstance();
            if (operatePara == (int)ProcessPageEnum.UPGRADE)
            {
                SaveBaseInfoUpgrade(history, set_download_url.Text, set_installer_url.Text);
            }
            else
            {
                SaveUserControlInfoFacade(history, set_download_url.Text, set_installer_url.Text, operatePara, Products_dtdata);
            }
            // Btn_click runs after the history save, with the same two paths.
            Btn_Click(operatePara, set_download_url.Text, set_installer_url.Text);
        }

        /// <summary>The product whose files each component shares, as CheckPbOrImEnv checks them.</summary>
        private static readonly Dictionary<string, string> SharedFilesWith = new Dictionary<string, string>
        {
            { "PowerBuilder", "InfoMaker" }, { "Toolkit", "InfoMaker" }, { "InfoMaker", "PowerBuilder" },
            { "SnapDevelop", "PowerBuilder" }, { "RapidSnapDevelop", "PowerBuilder" },
            { "DwConverter", "SnapDevelop" }, { "ScriptMigrator", "SnapDevelop" },
            { "RsDwConverter", "RapidSnapDevelop" }, { "RsScriptMigrator", "RapidSnapDevelop" }
        };

        /// <summary>
        /// The install parameters that the config states for the component, with its home folder
        /// set to the component's location box, or the install location and the component's name.
        /// </summary>
        public override List<InstallParaConfig> SetInstallPara(string componentName)
        {
            // A null allComponentConfigs or an unknown component name gives an empty parameter
            // list instead of an exception.
            ComponentConfig component = (allComponentConfigs ?? new List<ComponentConfig>()).FirstOrDefault(x => x.ComponentName.Equals(componentName));
            if (component == null)
            {
                return new List<InstallParaConfig>();
            }
            TextBox box;
            // Only these five components have their own location box, and ResetInstallPathForShow
            // may have filled them with installed paths.
            Dictionary<string, TextBox> locations = new Dictionary<string, TextBox>
            {
                { "PowerBuilder", set_PBIDE }, { "InfoMaker", set_InfoMaker_url }, { "Toolkit", set_tookit },
                { "WebComponent", set_Component }, { "Help", set_psh }
            };
            // An unlisted component or an empty box falls back to the install location plus the
            // name. For example, "SnapDevelop" under "C:\Apps" gives "C:\Apps\SnapDevelop".
            string location = locations.TryGetValue(componentName, out box) && !string.IsNullOrEmpty(box.Text) ? box.Text : Path.Combine(set_installer_url.Text, componentName);
            return InstallUtil.setInstallPath(component.InstallParas, componentName, location);
        }

        public void ShowIndividualComponent()
        {
            // The list comes from individualComponentConfigFacade and is then passed through
            // ComponentChangeIndividual before any check box is built.
            var individualComponentsList = individualComponentConfigFacade.AcquireAllIndividualComponents();
            individualComponentsList = ComponentChangeIndividual(individualComponentsList);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < individualComponentsList.Count; i++)
            {
                string productstr = individualComponentsList[i].Name;
                string componentstr = individualComponentsList[i].ComponentName;
                string versionstr = individualComponentsList[i].Version;
                // The builder is reused for each component, so it is cleared before the next
                // markup string is written.
                sb.Clear();
                // Values go into the markup unescaped. Names and versions must therefore hold no
                // single quote or other XAML-significant character, or XamlReader.Load fails. The
                // tag here has seven fields, with field 1 the component name.
                sb.Append("<xctk:MaterialCheckBox   Cursor='Hand'  " +
                    "CheckMarkBrush='White'   " +
                    "MaterialAccent='Orange'   MaterialForeground='White' Tag='" + individualComponentsList[i].ZipName + "|" + individualComponentsList[i].ComponentName + "|" +
                              individualComponentsList[i].Name + "|" + individualComponentsList[i].FileSize + "|" + individualComponentsList[i].Type + "|" + individualComponentsList[i].InstallSize + "|" +
                              individualComponentsList[i].Version + "'   " +
                              "Name='" + individualComponentsList[i].ComponentName + "'  " +
                              "Style='{StaticResource ResourceKey=two_checkbox_style}' " +
                              "xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' "
                              + "xmlns:xctk='http://schemas.xceed.com/wpf/xaml/toolkit'  " +
                              "Content='" + ChangeIndividualName(productstr, componentstr, versionstr) + "'   " +
                              "HorizontalAlignment='Left' " +
                              "VerticalAlignment='Top'  Margin='0,10,0,0'/>");

                // The markup becomes a check box at run time. Its Name attribute is the component
                // name, which FindName looks up on the next line.
                var com = (CheckBox)XamlReader.Load(new XmlTextReader(new StringReader(sb.ToString())));
                var checkBox = (CheckBox)com.FindName(individualComponentsList[i].ComponentName);
                // Individual components of Type "7" are shown but cannot be ticked.
                if ("7".Equals(individualComponentsList[i].Type))
                {
                    checkBox.IsEnabled = false;
                }
                // Everything below, including the click handler and name registration, is skipped
                // when FindName returns null.
                if (checkBox != null)
                {
                    checkBox.Click += new RoutedEventHandler(Chk_Individual_Click);

                    // WPF's RegisterName throws on a name that is already registered. A repeated
                    // component name, or a second run of this method on the same scope, raises an
                    // ArgumentException.
                    IndividualComponents.RegisterName(individualComponentsList[i].ComponentName, checkBox);
                    // Each branch below disables, unticks and labels the box as installed when its
                    // check finds the item already present. Because the tests use Contains,
                    // "RsDwConverter" takes the DwConverter branch and "RsScriptMigrator" takes
                    // the ScriptMigrator branch.
                    if (individualComponentsList[i].ComponentName.Contains("netframework"))
                    {
                        if (CommonUtilService.CheckDotNetFxSDK(individualComponentsList[i].Version))
                        {
                            checkBox.IsEnabled = false;
                            checkBox.IsChecked = false;
                            checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                        }
                    }
                    else if (individualComponentsList[i].ComponentName.Contains("netcoresdk"))
                    {
                        // On a 64-bit OS, names containing "64" are checked against the 64-bit SDK
                        // and all others against the x86 one. On a 32-bit OS every netcoresdk
                        // entry uses CheckDotNetCoreSDK.
                        if (System.Environment.Is64BitOperatingSystem)
                        {
                            if (individualComponentsList[i].ComponentName.Contains("64"))
                            {
                                if (CommonUtilService.CheckDotNetCoreSDK(individualComponentsList[i].Version))
                                {
                                    checkBox.IsEnabled = false;
                                    checkBox.IsChecked = false;
                                    checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                                }
                            }
                            else
                            {
                                if (CommonUtilService.CheckDotNetCoreSDK_86(individualComponentsList[i].Version))
                                {
                                    checkBox.IsEnabled = false;
                                    checkBox.IsChecked = false;
                                    checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                                }
                            }
                        }
                        else
                        {
                            if (CommonUtilService.CheckDotNetCoreSDK(individualComponentsList[i].Version))
                            {
                                checkBox.IsEnabled = false;
                                checkBox.IsChecked = false;
                                checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                            }
                        }
                    }
                    else if (individualComponentsList[i].ComponentName.Contains("typescript"))
                    {
                        if (CommonUtilService.CheckTypeScriptSDK(individualComponentsList[i].Version))
                        {
                            checkBox.IsEnabled = false;
                            checkBox.IsChecked = false;
                            checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                        }
                    }
                    else if (individualComponentsList[i].ComponentName.Contains("DwExport"))
                    {
                        if (CommonUtilService.CheckDwExportInstalled(TorroRiaConfig.PbMajorVersion))
                        {
                            checkBox.IsEnabled = false;
                            checkBox.IsChecked = false;
                            checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                        }
                        else
                        {
                            // Fallback when DwExport is not found installed for PbMajorVersion:
                            // the installed PowerBuilder version is compared with the DwExport
                            // config of Type "1".
                            var producinfor = installedList.Where(x => x.ComponetName.Equals("PowerBuilder")).FirstOrDefault();
                            var comconfig = allComponentConfigs.Where(P => P.ComponentName.Equals("DwExport") && P.Type.Equals("1")).FirstOrDefault();
                            if (producinfor != null && comconfig != null)
                            {
                                // The versions are compared part by part as numbers. If either the
                                // installed PowerBuilder entry or the DwExport config of Type "1"
                                // is missing, the box stays as it is.
                                if (new Version(producinfor.Version).CompareTo(new Version(comconfig.Version)) < 0)
                                {
                                    checkBox.IsEnabled = false;
                                    checkBox.IsChecked = false;
                                    checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                                }
                            }

                        }
                    }
                    else if (individualComponentsList[i].ComponentName.Contains("DwConverter"))
                    {
                        if (CommonUtilService.CheckDwConverterInstalled(TorroRiaConfig.PbMajorVersion))
                        {
                            checkBox.IsEnabled = false;
                            checkBox.IsChecked = false;
                            checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                        }
                    }
                    else if (individualComponentsList[i].ComponentName.Contains("ScriptMigrator"))
                    {
                        if (CommonUtilService.CheckPSMigratorInstalled(TorroRiaConfig.PbMajorVersion))
                        {
                            checkBox.IsEnabled = false;
                            checkBox.IsChecked = false;
                            checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                        }
                    }
                    else if (individualComponentsList[i].ComponentName.Contains("toolkitpackage"))
                    {
                        if (CheckToolkitPackageInstalledUI())
                        {
                            checkBox.IsEnabled = false;
                            checkBox.IsChecked = false;
                            checkBox.Content = checkBox.Content + " (" + BaseUtil.getResource("page_label_product_lbl_IndividualComponents_installed") + ")";
                        }
                    }
                }
                // Panels are chosen by exact name, so only these names are added to a panel. A box
                // built for any other name, such as RsDwConverter, is created but not placed. Type
                // "7" boxes are placed only when IsAddIndividualComponent allows.
                if ("7".Equals(individualComponentsList[i].Type))
                {
                    if (IsAddIndividualComponent(individualComponentsList[i].ComponentName))
                    {
                        type_Installation.Children.Add(com);
                    }
                }
                else if ("DwExport".Equals(individualComponentsList[i].ComponentName))
                {
                    typetwo_Installation.Children.Add(com);
                }
                else if ("DwConverter".Equals(individualComponentsList[i].ComponentName) || "ScriptMigrator".Equals(individualComponentsList[i].ComponentName))
                {
                    typethree_Installation.Children.Add(com);
                }
                else if ("toolkitpackage".Equals(individualComponentsList[i].ComponentName))
                {
                    typefour_Installation.Children.Add(com);
                }
            }

            // For each chosen component, its individual components are shown with mode 2 and false
            // as the last argument. PowerBuilder at version index "0" also brings DwExport, and
            // SnapDevelop at index "1" brings DwConverter.
            for (int i = 0; i < sub.Count; i++)
            {
                var temp = sub[i].Split('|');
                var tempname = temp[1];
                var tmepVersion = selectComponentVersion(temp[6], temp[7]);

                IndividualComponentShow(tempname, tmepVersion, IndividualComponents, 2, false);
                if ("0".Equals(ProductVersionIndex(tmepVersion, tempname)))
                {
                    if ("PowerBuilder".Equals(tempname)) IndividualComponentShow("DwExport", tmepVersion, IndividualComponents, 2, false);
                }

                if ("1".Equals(ProductVersionIndex(tmepVersion, tempname)))
                {
                    if ("SnapDevelop".Equals(tempname)) IndividualComponentShow("DwConverter", tmepVersion, IndividualComponents, 2, false);
                }
            }

            // Installed products are shown the same way, but mostly with true as the last
            // argument. DwExport for PowerBuilder at index "0" still passes false.
            // RapidSnapDevelop at index "1" adds RsDwConverter.
            for (int i = 0; i < installedList.Count; i++)
            {
                if ("PowerBuilder".Equals(installedList[i].ComponetName) && "0".Equals(ProductVersionIndex(installedList[i].Version, installedList[i].ComponetName)))
                {
                    IndividualComponentShow("DwExport", installedList[i].Version, IndividualComponents, 2, false);
                }
                if ("SnapDevelop".Equals(installedList[i].ComponetName) && "1".Equals(ProductVersionIndex(installedList[i].Version, installedList[i].ComponetName)))
                {
                    IndividualComponentShow("DwConverter", installedList[i].Version, IndividualComponents, 2, true);
                }
                if ("RapidSnapDevelop".Equals(installedList[i].ComponetName) && "1".Equals(ProductVersionIndex(installedList[i].Version, installedList[i].ComponetName)))
                {
                    IndividualComponentShow("RsDwConverter", installedList[i].Version, IndividualComponents, 2, true);
                }

                IndividualComponentShow(installedList[i].ComponetName, installedList[i].Version, IndividualComponents, 2, true);
            }
            // Each of the four panels gets its title control after it has been filled.
            IndividualComponentTypeTitle(type_Installation, common);
            IndividualComponentTypeTitle(typetwo_Installation, pbindividual);
            IndividualComponentTypeTitle(typethree_Installation, snapIndividual);
            IndividualComponentTypeTitle(typefour_Installation, toolkitIndividual);

            Individual_Component_type.Add(type_Installation);
            Individual_Component_type.Add(typetwo_Installation);
            Individual_Component_type.Add(typethree_Installation);
            Individual_Component_type.Add(typefour_Installation);
        }

        private void SetSnapLocationName(string p_index)
        {
            // Index "0" always shows the 2019 label with "(x64)". Any other index shows the
            // general label with the bitness of the running OS.
            if ("0".Equals(p_index))
            {
                l_snap_localtion.Content = string.Format(BaseUtil.getResource("page_component_name_sanp_location_2019"), "(x64)");
            }
            else
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    l_snap_localtion.Content = string.Format(BaseUtil.getResource("page_component_name_sanp_location"), "(x64)");
                }
                else
                {
                    l_snap_localtion.Content = string.Format(BaseUtil.getResource("page_component_name_sanp_location"), "(x86)");
                }
            }
        }

        private void ResetInstallPathForShow()
        {
            // Applies only when the product version config index is "1". Every other index keeps
            // the paths set during load.
            if ("1".Equals(productVersionconfigFacade.Config.Index))
            {
                if (installedList2019.Count > 0)
                {
                    // Any installed entry hides the install location button, so the main location
                    // can no longer be changed.
                    btn_install_location.Visibility = Visibility.Collapsed;
                }
                for (int i = 0; i < installedList2019.Count; i++)
                {
                    // Installed products are shown at their existing paths. Names without a case
                    // are ignored. The PowerBuilder, InfoMaker, Toolkit, WebComponent and Help
                    // boxes are the ones SetInstallPara uses.
                    switch (installedList2019[i].ComponetName)
                    {
                        case "PowerBuilder":
                            this.set_PBIDE.Text = installedList2019[i].InstallPath;
                            break;
                        case "InfoMaker":
                            this.set_InfoMaker_url.Text = installedList2019[i].InstallPath;
                            break;
                        case "SnapDevelop":
                            this.set_Snap.Text = installedList2019[i].InstallPath;
                            break;
                        case "RapidSnapDevelop":
                            this.set_rs_Snap.Text = installedList2019[i].InstallPath;
                            break;
                        case "PowerServerMobile":
                            this.set_psm.Text = installedList2019[i].InstallPath;
                            break;
                        case "Toolkit":
                            this.set_tookit.Text = installedList2019[i].InstallPath;
                            break;
                        case "WebComponent":
                            this.set_Component.Text = installedList2019[i].InstallPath;
                            break;
                        case "Help":
                            this.set_psh.Text = installedList2019[i].InstallPath;
                            break;
                        default:
                            break;
                    }
                }
            }
        }


        public bool EnableInstall()
        {
            // The result is stored in updatecomponent, so the component list it holds stays
            // available after this method returns.
            updatecomponent = CheckComponentRelationFileInUse(installedList2019);
            bool state = true;
            // Returns false as soon as one chosen component's name appears in updatecomponent. An
            // empty sub returns true.
            for (int i = 0; i < sub.Count; i++)
            {
                var tempname = sub[i].Split('|')[1];

                if (updatecomponent.Contains(tempname))
                {
                    state = false;
                    break;
                }
            }

            return state;
        }

    }
}
