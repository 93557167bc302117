/*
 * Holds shared helpers for windows that select, size and install components: comparing dotted
 * version strings, picking folders, totalling download and install sizes, and switching which
 * individual components are shown. Most methods read the class's configuration lists
 * (allComponentConfigs, allVersionComponentConfigs, allProductVersionConfigs), the installed list
 * and the pipe-delimited selection strings in sub. Several methods also write shared state, such
 * as Occupy, InstallOccupy, Componentslocation and the isSelect flags. Version strings are split
 * on dots; the build number comes from the fourth field for a fixed set of component names and
 * from the third for every other name. Size bookkeeping comes in matched pairs, with RemoveMRSize
 * undoing what AddMRSize added for the same arguments.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using TorroRia.BLL.Models;
using TorroRia.BLL.Services;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Custom;
using TorroRia.Model.Component;
using TorroRia.Model.Config;
using TorroRia.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TorroRia
{
    /// <summary>
    /// This is a base component Window
    /// </summary>

    public abstract partial class BaseComponentWindow : Window
    {


        #region

        /// <summary>
        /// define variable
        /// </summary>
        #endregion

        #region The basic function   

        /// <summary>
        /// The current component information address
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Try to open a link in a browser
            try
            {
                // Starts whatever the system associates with the link's absolute URI. The sender
                // must be a Hyperlink with a NavigateUri; otherwise the cast result or the
                // property access throws, and the catch below handles it.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo((sender as Hyperlink).NavigateUri.AbsoluteUri));
            }
            catch (Exception ex)
            {
                // A failure is only logged, with HeadLicense as the logging type, and is not
                // rethrown, so the click then does nothing.
                Logger.LogInfo(typeof(HeadLicense), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, " link page fail:" + ex.Message));
            }
        }

        /// <summary>
        /// The current component information path corresponds to the file
        /// </summary>
        public string PathChange(string url)
        {
            //Determine whether the path exists, end recursion if it exists
            if (!Directory.Exists(url))
            {
                // Walks up one folder at a time until an existing directory is found. For example,
                // "C:\A\B\C" where only "C:\A" exists returns "C:\A"; with no existing folder left,
                // "" lets the picker open at its default.
                return url.LastIndexOf('\\') < 0 ? "" : PathChange(url.Substring(0, url.LastIndexOf('\\')));
            }
            else
            {
                // An existing path is returned unchanged, so a valid default folder is used
                // exactly as given.
                return url;
            }
        }

        /// <summary> 
        /// Determine if it can be updated to MR or EBF
        /// </summary>
        public bool EnableUpdateMRVesion(string componentName, string MR_Name)
        {
            // Stays empty when no installed entry matches, which leaves both parsed parts at "0"
            // below.
            string version = "";
            // Every entry is scanned with a substring match, so when several installed names
            // contain componentName the last one wins. Its install path is also written to the
            // Componentslocation field as a side effect of this check.
            for (int i = 0; i < installedList.Count; i++)
            {
                if (installedList[i].ComponetName.Contains(componentName))
                {
                    Componentslocation = installedList[i].InstallPath;
                    version = installedList[i].Version;
                }
            }
            var installedMajor = "0";
            var installedBuild = "0";
            if (!string.IsNullOrEmpty(version))
            {
                // The version needs enough dot-separated fields for the index used next, and a
                // numeric build field for the later Convert.ToInt32. Otherwise an exception
                // propagates to the caller.
                string[] installedVersion = version.Split('.');

                // These four names keep the build number in the fourth field; all other names keep
                // it in the third.
                if (componentName == "PowerBuilder" || componentName == "InfoMaker" || componentName == "SnapDevelop" || componentName == "RapidSnapDevelop")
                {
                    installedMajor = installedVersion[0];
                    installedBuild = installedVersion[3];
                }
                else
                {
                    installedMajor = installedVersion[0];
                    installedBuild = installedVersion[2];
                }
            }
            // The MR name is split the same way and must have the same shape as the installed
            // version for this component.
            string[] splitMR_Version = MR_Name.Split('.');
            if (componentName == "PowerBuilder" || componentName == "InfoMaker" || componentName == "SnapDevelop" || componentName== "RapidSnapDevelop")
            {
                if (installedMajor == splitMR_Version[0] && Convert.ToInt32(installedBuild) < Convert.ToInt32(splitMR_Version[3]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Same rule on the third field: installed "5.0.100" against MR "5.0.120" compares
                // 100 with 120 and returns true.
                if (installedMajor == splitMR_Version[0] && Convert.ToInt32(installedBuild) < Convert.ToInt32(splitMR_Version[2]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }


        }
        /// <summary>
        /// Determine whether the component is not in the installed list
        /// </summary>
        public bool ComponentNameInstalled(string componentName, List<Install_Component_Information> installedList, int status)
        {
            // Returns true when componentName is absent from the list and false as soon as any
            // entry's name contains it. An empty list counts as absent.
            if (installedList.Count > 0)
            {
                bool result = true;
                for (int i = 0; i < installedList.Count; i++)
                {
                    // Because this is a substring test, a name that appears inside a longer
                    // installed name also counts as present.
                    if (installedList[i].ComponetName.Contains(componentName))
                    {
                        result = false;
                        break;
                    }
                    else
                    {
                        result = true;
                    }
                }
                return result;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// Show Grid
        /// </summary>
        public void SetGridVisibility(Grid grid, bool show)
        {
            // Only ever makes the grid visible; passing false leaves its current visibility as it
            // is.
            if (show)
            {
                grid.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Determine which version is higher
        /// </summary>
        public string Full_EBF_Version_Compare(string Full_version, string EBF_version, string componetName)
        {
            // Both strings need the dotted shape that the name test below expects, with a numeric
            // build field at the index it chooses.
            string[] Full_split_version = Full_version.Split('.');
            string[] EBF_split_version = EBF_version.Split('.');

            int Full_version2;
            int EBF_version2;
            // These eight names compare the fourth field and every other name compares the third.
            // The leading fields are never compared.
            if ("PowerBuilder".Equals(componetName) || "InfoMaker".Equals(componetName) || "SnapDevelop".Equals(componetName) || "DwConverter".Equals(componetName) || "ScriptMigrator".Equals(componetName) || "RapidSnapDevelop".Equals(componetName) || "RsDwConverter".Equals(componetName) || "RsScriptMigrator".Equals(componetName))
            {
                Full_version2 = Convert.ToInt32(Full_split_version[3]);
                EBF_version2 = Convert.ToInt32(EBF_split_version[3]);
            }
            else
            {
                Full_version2 = Convert.ToInt32(Full_split_version[2]);
                EBF_version2 = Convert.ToInt32(EBF_split_version[2]);
            }
            if (Full_version2 >= EBF_version2)
            {
                return Full_version;
            }
            return EBF_version;

        }

        /// <summary>
        /// File browser selected
        /// </summary>
        public string OpenFileDialog(string defaulturl,int pathmaxLength)
        {
            // Opens a folder picker at the nearest existing ancestor of defaulturl, which
            // PathChange finds.
            CommonOpenFileDialog dialog = new CommonOpenFileDialog();
            dialog.InitialDirectory = PathChange(defaulturl);
            dialog.IsFolderPicker = true;
            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
            {
                // A result that begins with two backslashes, as a UNC-style path does, is rejected
                // with a Yes/No prompt showing the chosen folder.
                if ("\\\\".Equals(dialog.FileName.Substring(0, 2).ToString()))
                {
                    string value = string.Format(BaseUtil.getResource("message_box_alert_window_path_invalid_exceed"), dialog.FileName);
                    if (CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), value, CustomMessageBoxButton.YesNo, CustomMessageBoxIcon.Information) == CustomMessageBoxResult.Yes)
                    {
                        // Yes reopens the picker at the rejected folder. This recursion continues
                        // until the user picks an acceptable folder, answers No or cancels.
                        return OpenFileDialog(dialog.FileName, pathmaxLength);
                    }
                    else
                    {
                        return "";
                    }
                }
                else if (dialog.FileName.Length > pathmaxLength)
                {
                    // The length limit is inclusive: a path exactly pathmaxLength characters long
                    // is accepted, and one more character triggers this prompt with the limit
                    // filled into the message.
                    string value = string.Format(BaseUtil.getResource("message_box_alert_window_path_length_exceed"), pathmaxLength);
                    if (CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), value, CustomMessageBoxButton.YesNo, CustomMessageBoxIcon.Information) == CustomMessageBoxResult.Yes)
                    {
                        return OpenFileDialog(dialog.FileName, pathmaxLength);
                    }
                    else
                    {
                        return "";
                    }

                }
                // Only a path that passed both checks reaches here, and it is returned as chosen.
                return dialog.FileName;
            }
            else
            {

                // Cancelling returns an empty string, the same value as answering No, so callers
                // cannot tell the two apart.
                return "";
            }
        }

        /// <summary>
        /// save user choose
        /// </summary>
        public void CacheIsSelectComponent()
        {
            try
            {
                // A parameter is selected when any entry in sub names its component.
                ComponentParameterstotal.ForEach(parameter => parameter.isSelect = false);
                // Every flag is cleared just before this loop, so a component removed from sub
                // since the last call ends up deselected. A component matched by several entries
                // is simply set true again.
                foreach (var entry in sub)
                {                    
                    foreach (var parameter in ComponentParameterstotal)
                    {
                        if (entry.Contains(parameter.ComponentName))
                        {
                            parameter.isSelect = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Control environment info is displayed
        /// </summary>
        public void EvnInfomation(Grid sp, Label lb, Visibility vi)
        {
            try
            {
                // Set to true when the rows are being shown or any row is an error. It then
                // decides whether the label is visible.
                bool result = false;
                // Every child of the grid must be a StackPanel whose Tag text names a
                // MessageTypeEnum member. Otherwise the cast or Enum.Parse throws, and the
                // exception is rethrown to the caller.
                foreach (StackPanel i in sp.Children)
                {
                    if (vi == Visibility.Visible)
                    {
                        result = true;
                    }
                    // Error rows keep their current visibility whatever vi is, so errors stay on
                    // screen while other messages are hidden. Any error row also forces the label
                    // visible.
                    if ((MessageTypeEnum)Enum.Parse(typeof(MessageTypeEnum), i.Tag.ToString()) != MessageTypeEnum.Error)
                    {
                        i.Visibility = vi;
                    }
                    else
                    {
                        result = true;
                    }
                }
                // With an empty grid the loop never runs, so the label is collapsed even when vi
                // is Visible.
                if (result)
                {
                    lb.Visibility = Visibility.Visible;
                }
                else
                {
                    lb.Visibility = Visibility.Collapsed;

                }
            }
            catch (Exception)
            {

                throw;
            }

        }

        /// <summary>
        /// Process check, file check
        /// </summary>
        public string CheckComponentProcessOrFile(string componentName, string installedPath, string installedSharedPath, string versionID, string maxversion, string pbmajorversion)
        {
            // Empty means no problem was found. The component name is returned only when the check
            // reports an error.
            string name = "";
            ResultMsg resultMsg = new ResultMsg();
            Install_Component_Information information = null;
            // Three groups of names first look up whether their prerequisite component is
            // installed at its current full version, which GetFullVersion derives from the p_index
            // field. For any other name, information stays null.
            if ("SnapDevelop".Equals(componentName))
            {
                information = CommonUtilService.CheckSingalInstalledForCurrentVersion("PowerBuilder", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("PowerBuilder", p_index), true);
            }
            else if ("DwConverter".Equals(componentName) || "ScriptMigrator".Equals(componentName))
            {
                information = CommonUtilService.CheckSingalInstalledForCurrentVersion("SnapDevelop", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("SnapDevelop", p_index), true);
            }
            else if ("RsDwConverter".Equals(componentName) || "RsScriptMigrator".Equals(componentName))
            {
                information = CommonUtilService.CheckSingalInstalledForCurrentVersion("RapidSnapDevelop", TorroRiaConfig.PbMajorVersion, TorroRiaConfig.PsMajorVersion, GetFullVersion("RapidSnapDevelop", p_index), true);
            }
            // The prerequisite lookup result, possibly null, is passed to the service check
            // together with the paths and version values.
            resultMsg = CommonUtilService.ComponentNameProcessorFileinfomation(componentName, installedPath, installedSharedPath, versionID, maxversion, pbmajorversion, information);
            if (resultMsg.StatusCode == StatusCodeEnum.Error)
            {
                // The error is recorded through AddOrCloneErrorInfo before the name is returned,
                // so callers can collect failing names from the return values.
                AddOrCloneErrorInfo(componentName, resultMsg);
                name = componentName;
            }
            return name;
        }


        /// <summary>
        /// Calculate the memory by MR file
        /// </summary>
        /// Status 1 components are not installed ， 2 show already installed
        public void AddMRSize(string fullversion, string MRversion, string componentName, int status)
        {
            // For status 1, Occupy shifts by the MR FileSize minus the full FileSize. It also
            // shifts by the UnpackSize difference, but only when TorroRiaConfig.DownloadIsUnpack
            // is 1.
            if (status == 1)
            {
                // Nothing changes when no MR is chosen, when the MR equals the full version, or
                // when either configuration entry is missing.
                if (!MRversion.Equals(fullversion) && !string.IsNullOrEmpty(MRversion))
                {
                    // The MR entry must have Type "3" or "4" and the full entry Type "1" or "4".
                    // The first match of each is used.
                    ComponentConfig MR_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(MRversion) && (x.Type.Equals("3") || x.Type.Equals("4"))).FirstOrDefault();
                    ComponentConfig FULL_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(fullversion) && (x.Type.Equals("1") || x.Type.Equals("4"))).FirstOrDefault();

                    if (MR_ComponentConfig != null && FULL_ComponentConfig != null)
                    {
                        // Example: an MR FileSize of 120 and a full FileSize of 100 raise Occupy
                        // by 20, so the full package's share is replaced with the MR's.
                        Occupy += (CommonUtil.ConvertInt(MR_ComponentConfig.FileSize));
                        Occupy -= (CommonUtil.ConvertInt(FULL_ComponentConfig.FileSize));
                        if ((TorroRiaConfig.DownloadIsUnpack == 1) && (status == 1))
                        {
                            Occupy -= (CommonUtil.ConvertInt(FULL_ComponentConfig.UnpackSize));
                            Occupy += (CommonUtil.ConvertInt(MR_ComponentConfig.UnpackSize));
                            return;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                return;
            }

            // For any status other than 1, the FileSize difference is always applied. Status 2
            // also applies the UnpackSize difference and moves InstallOccupy by the InstallSize
            // difference; any other status changes only the FileSize part.
            if (!MRversion.Equals(fullversion) && !string.IsNullOrEmpty(MRversion))
            {
                ComponentConfig MR_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(MRversion) && (x.Type.Equals("3") || x.Type.Equals("4"))).FirstOrDefault();
                ComponentConfig FULL_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(fullversion) && (x.Type.Equals("1") || x.Type.Equals("4"))).FirstOrDefault();

                if (MR_ComponentConfig != null && FULL_ComponentConfig != null)
                {

                    Occupy += (CommonUtil.ConvertInt(MR_ComponentConfig.FileSize));
                    Occupy -= (CommonUtil.ConvertInt(FULL_ComponentConfig.FileSize));
                    if ((status == 2))
                    {
                        Occupy += (CommonUtil.ConvertInt(MR_ComponentConfig.UnpackSize));
                        Occupy -= (CommonUtil.ConvertInt(FULL_ComponentConfig.UnpackSize));
                        InstallOccupy += (CommonUtil.ConvertInt(MR_ComponentConfig.InstallSize));
                        InstallOccupy -= (CommonUtil.ConvertInt(FULL_ComponentConfig.InstallSize));
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Reduce capacity by MR file
        /// </summary>
        public void RemoveMRSize(string fullversion, string MRversion, string componentName, int status)
        {
            // Mirrors AddMRSize branch by branch with every sign reversed. Calling it with the
            // same arguments therefore restores Occupy and InstallOccupy, provided
            // DownloadIsUnpack and the configuration lists have not changed in between.
            if (status == 1)
            {
                if (!MRversion.Equals(fullversion) && !string.IsNullOrEmpty(MRversion))
                {
                    ComponentConfig MR_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(MRversion) && (x.Type.Equals("3") || x.Type.Equals("4"))).FirstOrDefault();
                    ComponentConfig FULL_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(fullversion) && (x.Type.Equals("1") || x.Type.Equals("4"))).FirstOrDefault();
                    if (MR_ComponentConfig != null && FULL_ComponentConfig != null)
                    {

                        // Example: an MR FileSize of 120 and a full FileSize of 100 lower Occupy
                        // by 20, undoing the matching AddMRSize call.
                        Occupy -= (CommonUtil.ConvertInt(MR_ComponentConfig.FileSize));
                        Occupy += (CommonUtil.ConvertInt(FULL_ComponentConfig.FileSize));
                        if ((TorroRiaConfig.DownloadIsUnpack == 1) && (status == 1))
                        {
                            Occupy -= (CommonUtil.ConvertInt(MR_ComponentConfig.UnpackSize));
                            Occupy += (CommonUtil.ConvertInt(FULL_ComponentConfig.UnpackSize));
                            return;
                        }
                        else
                        {
                            return;
                        }

                    }

                }
                return;
            }

            if (!MRversion.Equals(fullversion) && !string.IsNullOrEmpty(MRversion))
            {
                ComponentConfig MR_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(MRversion) && (x.Type.Equals("3") || x.Type.Equals("4"))).FirstOrDefault();
                ComponentConfig FULL_ComponentConfig = allComponentConfigs.Where(x => x.ComponentName.Equals(componentName) && x.Version.Equals(fullversion) && (x.Type.Equals("1") || x.Type.Equals("4"))).FirstOrDefault();
                if (MR_ComponentConfig != null && FULL_ComponentConfig != null)
                {

                    Occupy -= (CommonUtil.ConvertInt(MR_ComponentConfig.FileSize));
                    Occupy += (CommonUtil.ConvertInt(FULL_ComponentConfig.FileSize));
                    // Status 2 also reverses the unpack and install size adjustments that
                    // AddMRSize made for the same pair of versions.
                    if ((status == 2))
                    {
                        Occupy -= (CommonUtil.ConvertInt(MR_ComponentConfig.UnpackSize));
                        Occupy += (CommonUtil.ConvertInt(FULL_ComponentConfig.UnpackSize));
                        InstallOccupy -= (CommonUtil.ConvertInt(MR_ComponentConfig.InstallSize));
                        InstallOccupy += (CommonUtil.ConvertInt(FULL_ComponentConfig.InstallSize));
                    }
                }

            }
            return;
        }

        /// <summary>
        /// Determine whether to add items to the Individual Components
        /// </summary>
        public bool IsAddIndividualComponent(string IndividualComponentsName)
        {
            bool result = true;
            // On a 32-bit operating system any name containing "x64" is excluded. On a 64-bit
            // system every name is accepted.
            if (!Environment.Is64BitOperatingSystem)
            {
                if (IndividualComponentsName.Contains("x64"))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Return Individual Components Name
        /// </summary>
        /// <param name="IndividualName">Show to user name</param>
        /// <param name="IndividualComponentsName">Add to grid name</param>
        /// <param name="Individualvesion">Add to grid version</param>
        public string ChangeIndividualName(string IndividualName, string IndividualComponentsName, string Individualvesion)
        {
            // Returns IndividualName as given, whatever the other two arguments are.
            string AgentName = IndividualName;

            return AgentName;
        }
        //To clone an entity class
        public static TChild AutoCopy<TParent, TChild>(TParent parent) where TChild : TParent, new()
        {
            // The generic constraints require TChild to derive from TParent and to have a
            // parameterless constructor.
            TChild child = new TChild();

            // Only properties visible on TParent are copied, so properties that exist only on
            // TChild keep their default values. Values are assigned directly, so reference-type
            // property values end up shared between parent and child rather than duplicated.
            foreach (PropertyInfo propItem in typeof(TParent).GetProperties())
            {
                //Only copy properties that can be both read and written
                if (propItem.CanRead && propItem.CanWrite)
                {
                    propItem.SetValue(child, propItem.GetValue(parent, null), null);
                }
            }

            return child;
        }

        /// <summary>
        /// Access to the current version of the package
        /// </summary>
        /// <param name="componentName">Conponent Name</param>
        /// <param name="productIndex">Current m_index</param>
        public string GetFullVersion(string componentName, string productIndex)
        {
            try
            {
                // A null configuration list yields an empty string.
                if (allComponentConfigs != null)
                {
                    // Index "1" reads the Type "4" entry and any other index reads the Type "1"
                    // entry. In each case the first entry for the component is used.
                    if ("1".Equals(productIndex))
                    {
                        //The current version of the installation package，type=4
                        return allComponentConfigs.Where((Func<ComponentConfig, bool>)((ComponentConfig P) => P.Type.Equals("4") && P.ComponentName.Equals(componentName))).FirstOrDefault().Version;
                    }
                    else
                    {
                        return allComponentConfigs.Where((Func<ComponentConfig, bool>)((ComponentConfig P) => P.Type.Equals("1") && P.ComponentName.Equals(componentName))).FirstOrDefault().Version;
                    }
                }
                return "";

            }
            catch (Exception)
            {
                // When no entry matches, FirstOrDefault returns null and reading Version throws.
                // That exception, like any other failure here, is turned into an empty string.
                return "";
            }

        }

        /// <summary>
        ///Judge MR File include in current product version
        /// </summary>
        public bool SelectMRType(string MRvesion)
        {
            bool result = false;
            // True only for a non-empty version carried by some configuration entry of Type "4",
            // whatever that entry's component name is.
            if (!string.IsNullOrEmpty(MRvesion) && allComponentConfigs.Where(P => P.Version.Equals(MRvesion) && P.Type.Equals("4")).FirstOrDefault() != null)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Format the display version information
        /// </summary>
        public string FormatVersion(string version)
        {
            // A version with no configuration entry is returned unchanged. Otherwise it is rebuilt
            // as a product label followed by the build text.
            ComponentConfig cc = allComponentConfigs.Where(P => P.Version.Equals(version)).FirstOrDefault();
            if (cc != null)
            {
                // Expects a product version entry with the same Index as the matched component. If
                // none exists, reading Version throws, and nothing here catches it.
                string product_Version = allProductVersionConfigs.Where(P => P.Index.Equals(cc.Index)).FirstOrDefault().Version;
                //Patch for 2020
                if ("12".Equals(version.Split('.')[0]))
                {
                    // A version whose first dotted field is "12" gets the fixed label "2020"
                    // instead of the product entry's version. For example, a SubPath of "x_1234"
                    // gives "2020 Build 1234".
                    version = "2020" + " " + FormatSubPath(cc.SubPath);
                }
                else
                {
                    version = product_Version + " " + FormatSubPath(cc.SubPath);
                }
            }
            return version;
        }

        /// <summary>
        /// Format subpath
        /// </summary>
        public string FormatSubPath(string subpath)
        {
            try
            {
                // Takes the text between the first and second underscores, so "a_1234" and
                // "a_1234_b" both become "Build 1234".
                subpath = "Build" + " " + subpath.Split('_')[1];
                return subpath;

            }
            catch (Exception)
            {

                // A subpath without an underscore puts index 1 out of range, so it is returned
                // unchanged. A null subpath also ends up here and returns null.
                return subpath;
            }
        }

        /// <summary>
        /// Revert the format that displays usable component versions for installation
        /// </summary>
        public string InstalledFormatVersion(string installedVersion, string buildFlag, string componentName)
        {
            string build = "";
            string[] installedVersions = installedVersion.Split('.');
            if ("PowerBuilder".Equals(componentName) || "InfoMaker".Equals(componentName) || "SnapDevelop".Equals(componentName) || "DwConverter".Equals(componentName) || "ScriptMigrator".Equals(componentName) || "RapidSnapDevelop".Equals(componentName) || "RsDwConverter".Equals(componentName) || "RsScriptMigrator".Equals(componentName))
            {
                build = "Build" + " " + installedVersions[3];
            }
            else
            {
                build = "Build" + " " + installedVersions[2];
            }
            installedVersion = buildFlag + " " + build;
            return installedVersion;
        }

        /// <summary>
        /// Blended application addition
        /// </summary>
        public List<IndividualComponentConfig> ComponentChangeIndividual(List<IndividualComponentConfig> list)
        {
            // Adds a copy of each name's first configuration entry to list, skipping names that
            // have no entry, so repeated calls add nothing new. The passed list itself is changed
            // and then returned.
            for (int i = 0; i < componentChangeIndividual.Count; i++)
            {
                ComponentConfig data = allComponentConfigs.Where(x => x.ComponentName.Equals(componentChangeIndividual[i])).FirstOrDefault();
                //Skip components that are unknown or already in the list
                if (data != null && list.Where(x => x.ComponentName.Equals(componentChangeIndividual[i])).FirstOrDefault() == null)
                {
                    // AutoCopy makes a separate IndividualComponentConfig object, so the shared
                    // configuration entry itself is never placed in list.
                    IndividualComponentConfig individualComponent = AutoCopy<ComponentConfig, IndividualComponentConfig>(data);
                    list.Add(individualComponent);
                }
            }
            return list;
        }

        /// <summary>
        /// Select the Package version
        /// </summary>
        public string selectComponentVersion(string fullVersion, string MRVersion)
        {
            // A chosen MR version takes precedence. A null or empty MR falls back to the full
            // version.
            if (string.IsNullOrEmpty(MRVersion))
            {
                return fullVersion;
            }
            else
            {
                return MRVersion;
            }
        }

        /// <summary>
        /// Select the Package version
        /// </summary>
        public string selectComponentVersion(string ComponentName)
        {
            try
            {
                // Uses the first entry in sub that contains the name, so a name inside a longer
                // name can match. Fields 6 and 7 of that pipe-separated entry are passed as the
                // full and MR versions. No match, or fewer than eight fields, throws and yields an
                // empty string.
                string[] ComponenNameInfo = sub.Where(P => P.Contains(ComponentName)).FirstOrDefault().Split('|');
                return selectComponentVersion(ComponenNameInfo[6], ComponenNameInfo[7]);
            }
            catch (Exception)
            {

                return "";
            }

        }

        /// <summary>
        /// Change blended application data
        /// </summary>
        public void changeIndividualComponent(string ComponentName, string beforeVersion, string currentVersion, ScrollViewer IndividualComponents, string EditionName, int status)
        {
            // Both versions are looked up in allVersionComponentConfigs, not in the
            // allComponentConfigs list used by the other lookups.
            ComponentConfig beforeVersionComponentConfig = allVersionComponentConfigs.Where(P => P.Version.Equals(beforeVersion) && P.ComponentName.Equals(ComponentName)).FirstOrDefault();
            ComponentConfig currentVersionComponentConfig = allVersionComponentConfigs.Where(P => P.Version.Equals(currentVersion) && P.ComponentName.Equals(ComponentName)).FirstOrDefault();

            // Nothing changes unless both versions are known and their InstallerLogName values
            // differ. Switching between versions that share an installer log keeps the items
            // already shown.
            if (beforeVersionComponentConfig != null && currentVersionComponentConfig != null && (!beforeVersionComponentConfig.InstallerLogName.Equals(currentVersionComponentConfig.InstallerLogName)))
            {

                // The current version's item is shown before the previous version's item is
                // removed. Each dependent item below follows the same order with the same status
                // and flag.
                IndividualComponentShow(ComponentName, currentVersion, IndividualComponents , status,false);
                Individual_Component_remove(ComponentName, beforeVersion, IndividualComponents , status , false);
                // Four component names have dependent items that are swapped along with them. For
                // this first name the swap happens only when EditionName is not "pb_Standard".
                if ("PowerBuilder".Equals(ComponentName) && !"pb_Standard".Equals(EditionName))
                {
                    IndividualComponentShow("DwExport", currentVersion, IndividualComponents, status, false);
                    Individual_Component_remove("DwExport", beforeVersion, IndividualComponents, status, false);
                }
                if ("SnapDevelop".Equals(ComponentName))
                {
                    IndividualComponentShow("DwConverter", currentVersion, IndividualComponents, status, false);
                    Individual_Component_remove("DwConverter", beforeVersion, IndividualComponents, status, false);
                    IndividualComponentShow("ScriptMigrator", currentVersion, IndividualComponents, status, false);
                    Individual_Component_remove("ScriptMigrator", beforeVersion, IndividualComponents, status, false);
                }
                if ("RapidSnapDevelop".Equals(ComponentName))
                {
                    IndividualComponentShow("RsDwConverter", currentVersion, IndividualComponents, status, false);
                    Individual_Component_remove("RsDwConverter", beforeVersion, IndividualComponents, status, false);
                    IndividualComponentShow("RsScriptMigrator", currentVersion, IndividualComponents, status, false);
                    Individual_Component_remove("RsScriptMigrator", beforeVersion, IndividualComponents, status, false);

                }
                if ("Toolkit".Equals(ComponentName))
                {
                    IndividualComponentShow("toolkitpackage", currentVersion, IndividualComponents, status, false);
                    Individual_Component_remove("toolkitpackage", beforeVersion, IndividualComponents, status, false);
                }
            }

        }

        /// <summary>
        /// Change name
        /// </summary>
        public string ChangeName(string version, string ComponentName, string name)
        {
            try
            {
                // Returns the Name of the first entry for this component and version. When there
                // is none, the null result throws and the passed-in name is returned instead.
                return allComponentConfigs.Where(P => P.ComponentName.Equals(ComponentName) && P.Version.Equals(version)).FirstOrDefault().Name;

            }
            catch (Exception)
            {

                return name;
            }
        }

        /// <summary>
        /// Query current components and version product index
        /// </summary>
        public string ProductVersionIndex(string version, string ComponentName)
        {
            try
            {
                // Same lookup as ChangeName, but it returns the entry's Index, or an empty string
                // when no entry matches.
                return allComponentConfigs.Where(P => P.ComponentName.Equals(ComponentName) && P.Version.Equals(version)).FirstOrDefault().Index;

            }
            catch (Exception)
            {

                return "";
            }
        }

        /// <summary>
        /// Show Individual ScrollViewer
        /// </summary>
        public void IndividualContorls(bool isClude, Grid individual, StackPanel sp)
        {
            // The grid is visible only when isClude is true and sp has at least one child. In
            // every other case it is collapsed.
            if (isClude)
            {
                if (sp.Children.Count > 0)
                {
                    individual.Visibility = Visibility.Visible;
                }
                else
                {
                    individual.Visibility = Visibility.Collapsed;

                }
            }
            else
            {
                individual.Visibility = Visibility.Collapsed;
            }

        }
        #endregion
    }
}
