/*
 * Turns the user's component selections into ordered download lists and saves them, together with
 * the product's base download settings. SaveHisConfig reads the pipe-delimited tag strings in sub
 * and chooses a GA entry (type "1"), an MR entry (type "3") or both for each. It then adds any
 * main install packages at the front and the individual components from sub_Individual at the end,
 * sorts by Priority and writes the result to the history facade. SaveUserControlInfoFacade does a
 * simpler version of the same pass over the CheckBox tags in a grid and saves to
 * UserControlInfoFacade instead. Each save path first creates or updates the
 * DownloadBaseInfoConfig and sets the shared update_url flag when the download folder changes.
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
        /// Builds the history download list from sub and sub_Individual and persists it through
        /// whf. Each sub entry must split on '|' into at least 8 fields: zip name, component name
        /// and display name at 0 to 2, GA version at 6 and MR version at 7. A shorter tag throws,
        /// and the error is logged and rethrown.
        /// </summary>
        private void SaveHisConfig(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url, int operateType)
        {
            try
            {
                // Runs before the base info is saved and before sub is read.
                ConvertIndividualToComponent(operateType);
                // Creates or loads the base info record. It is passed to every entry builder below
                // so that parent paths and unpack names come from the same record.
                DownloadBaseInfoConfig d = SaveDownloadBaseInfo(whf, save_download_url, save_installer_url);
                List<DownloadInfoConfig> downloadInfos = new List<DownloadInfoConfig>();
                bool isAddMrMain = false;
                bool isAddGaMain = false;
                // Collects each MR version that is kept, through CommonUtil.AddMrVersion.
                // AddMainInstallPackage later uses it to find one MR main package per version.
                List<string> mrMainVersionList = new List<string>();
                // Declared outside the loop, so after the loop it holds the last row's GA version
                // (possibly cleared to ""). That value is what AddMainInstallPackage receives.
                string gaVersion = "";
                for (int i = 0; i < sub.Count; i++)
                {
                    string[] tagFields = sub[i].Split('|');
                    string componentNamezip = tagFields[0];
                    string componentName = tagFields[1];
                    string displayName = tagFields[2];
                    gaVersion = tagFields[6].Trim();
                    string mrVersion = tagFields[7].Trim();
                    // For MR-type rows only one entry survives. If the versions match, GA is kept
                    // and MR is cleared. If MR is present and differs, MR is kept and GA is
                    // cleared. For example, GA "1.0" and MR "1.1" gives an MR entry only.
                    if (SelectMRType(mrVersion))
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
                        if (operateType != 1)
                        {
                            mrVersion = "";
                        }
                        else
                        {
                            ComponentConfig mrComponent = (from x in allComponentConfigs
                                                           where x.ComponentName.Equals(componentName) && x.Type.Equals("3") && x.Version.Equals(mrVersion)
                                                           select x).FirstOrDefault<ComponentConfig>();
                            if (mrComponent == null)
                            {
                                mrVersion = "";
                            }
                        }
                    }
                    // Exactly one of these branches runs when at least one version is non-empty. A
                    // row where both are "" adds nothing. Rows that are not MR type and have
                    // different versions reach the first branch and get both entries.
                    if (!"".Equals(gaVersion) && !"".Equals(mrVersion))
                    {
                        isAddMrMain = true;
                        isAddGaMain = true;
                        // The GA entry is generated before the MR entry, so the GA entry comes
                        // first whenever both have the same Priority.
                        GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, d, operateType);
                        GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, d, operateType);
                        CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                    }
                    else if ("".Equals(gaVersion) && !"".Equals(mrVersion))
                    {
                        isAddMrMain = true;
                        GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, d, operateType);
                        CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                    }
                    else if (!"".Equals(gaVersion) && "".Equals(mrVersion))
                    {
                        isAddGaMain = true;
                        GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, d, operateType);
                    }
                }
                // Main install packages are added only when this config value is 1. The two flags
                // tell AddMainInstallPackage which kinds of component rows were actually kept.
                if (TorroRiaConfig.IsDownloadMainPkg == 1)
                {
                    AddMainInstallPackage(isAddMrMain, isAddGaMain, gaVersion, mrMainVersionList, downloadInfos, whf, d, operateType);
                }
                // Individual components are appended after the main packages and the regular
                // components, before sorting.
                AddIndividualComponent(downloadInfos, d, sub_Individual, operateType);
                // LINQ OrderBy is a stable sort, so entries with equal Priority keep their
                // insertion order: main packages, then components, then individual components.
                downloadInfos = (from x in downloadInfos
                                 orderby x.Priority
                                 select x).ToList();
                // Hands the complete sorted list to the facade, then calls Persist.
                whf.UpdateDownloadInfos(downloadInfos, true);
                whf.Persist();
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(BaseComponentWindow), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                // Rethrows after logging, so the caller sees the failure.
                // SaveUserControlInfoFacade instead swallows its errors.
                throw;
            }
        }
        /// <summary>
        /// Returns the base info record for the current product. If none exists under
        /// productconfig.ProductName, a new record is built and saved at once. Otherwise the stored
        /// record is loaded and only the non-empty arguments overwrite its paths.
        /// </summary>
        private DownloadBaseInfoConfig SaveDownloadBaseInfo(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url)
        {
            DownloadBaseInfoConfig dbi = null;
            if (!whf.IsExistDownloadBaseInfoForName(productconfig.ProductName))
            {
                dbi = new DownloadBaseInfoConfig
                {
                    CreateTime = DateTime.Now.ToString(),
                    SaveDownloadPath = save_download_url
                };
                // An empty installer path falls back to the configured main install location after
                // OsReplace. Because the test is against "", a null argument is stored as null
                // rather than falling back.
                if (save_installer_url != "")
                {
                    dbi.SaveInstallPath = save_installer_url;
                }
                else
                {
                    dbi.SaveInstallPath = OsReplace(TorroRiaConfig.MainInstallLocation);
                }
                dbi.Name = productconfig.Name;
                dbi.MajorVersion = TorroRiaConfig.DisplayMaxVersion;
                dbi.ProductName = productconfig.ProductName;
                dbi.Index = "";
                // In this branch the record is saved before Edition, EditionName, ProductSubName
                // and SavedownloadSubPath are set below. Those later values are only on the
                // returned object.
                whf.SaveDownLoadBaseInfo(dbi);
            }
            else
            {
                // The existing record is loaded with no product name argument, even though the
                // existence check above was by name.
                dbi = whf.GetDownloadBaseInfoConfig();
                if (save_installer_url != "")
                {
                    dbi.SaveInstallPath = save_installer_url;
                }
                // update_url is a field shared with the rest of the window. It becomes true only
                // when a non-empty download path differs from the stored one, and false when they
                // match. An empty argument leaves both the flag and the stored path unchanged.
                if (save_download_url != "")
                {
                    if (dbi.SaveDownloadPath == save_download_url)
                    {
                        update_url = false;
                    }
                    else
                    {
                        update_url = true;
                        dbi.SaveDownloadPath = save_download_url;
                    }
                }
            }
            dbi.Edition = "";
            dbi.EditionName = "";
            dbi.ProductSubName = productconfig.ProductSubName;
            // The download sub-folder is always reset to "cache", whichever branch ran.
            dbi.SavedownloadSubPath = "cache";
            return dbi;
        }
        /// <summary>
        /// Saves base info plus a component download list built from the CheckBoxes in
        /// Products_dtdata, through UserControlInfoFacade rather than the history facade. Unlike
        /// SaveHisConfig, it adds no main packages or individual components. Any exception is
        /// logged and the method returns without saving.
        /// </summary>
        public void SaveUserControlInfoFacade(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url, int operateType, Grid Products_dtdata)
        {
            try
            {
                DownloadBaseInfoConfig dbi = null;
                // Stores the singleton in the window field, which SaveBaseInfoUpgrade also
                // assigns.
                userControlInfoFacade = UserControlInfoFacade.GetInstance();
                // Uses the same create-or-update rules for base info as SaveDownloadBaseInfo,
                // except that EditionName and SavedownloadSubPath are not set here.
                if (!whf.IsExistDownloadBaseInfoForName(productconfig.ProductName))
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
                        dbi.SaveInstallPath = OsReplace(TorroRiaConfig.MainInstallLocation);
                    }
                    dbi.Name = productconfig.Name;
                    dbi.MajorVersion = TorroRiaConfig.DisplayMaxVersion;
                    dbi.ProductName = productconfig.ProductName;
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
                            update_url = false;
                        }
                        else
                        {
                            update_url = true;
                            dbi.SaveDownloadPath = save_download_url;
                        }
                    }
                }
                dbi.Edition = "";
                dbi.ProductSubName = productconfig.ProductSubName;
                // Edition was just set to "", so the unpack name ends with a space. For example,
                // Name "X", MajorVersion "5" and a null ProductSubName give "X 5 ".
                dbi.DownloadUnpackPath = getDownloadUnpackPath(dbi);
                List<DownloadInfoConfig> downloadInfos = new List<DownloadInfoConfig>();
                List<string> mrMainVersionList = new List<string>();
                string gaVersion = "";
              
                // Every child of the grid is cast to Grid. A non-Grid row throws, and the catch
                // block below ends the method without saving anything.
                foreach (object row in Products_dtdata.Children)
                {
                    foreach (object child in ((Grid)row).Children)
                    {
                        // Each CheckBox in a row is read. Its IsChecked value is not looked at
                        // here, and its Tag must split into at least 8 '|' fields.
                        if (child is CheckBox)
                        {
                            CheckBox checkBox = (CheckBox)child;
                            string[] tagFields = checkBox.Tag.ToString().Split('|');
                            string componentNamezip = tagFields[0];
                            string componentName = tagFields[1];
                            string displayName = tagFields[2];
                            gaVersion = tagFields[6].Trim();
                            string mrVersion = tagFields[7].Trim();
                            // Here matching versions always reduce to a GA-only entry. There is no
                            // MR-type or operateType check as in SaveHisConfig.
                            if (gaVersion == mrVersion)
                            {
                                mrVersion = "";
                            }
                            if (!"".Equals(gaVersion) && !"".Equals(mrVersion))
                            {
                                GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, dbi, operateType);
                                GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, dbi, operateType);
                                // mrMainVersionList is filled but not passed on, because this path
                                // adds no main packages.
                                CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                            }
                            else if ("".Equals(gaVersion) && !"".Equals(mrVersion))
                            {
                                GenDownloadInfoConfig(downloadInfos, whf, mrVersion, "3", componentNamezip, componentName, displayName, dbi, operateType);
                                CommonUtil.AddMrVersion(mrMainVersionList, mrVersion, componentName);
                            }
                            else if (!"".Equals(gaVersion) && "".Equals(mrVersion))
                            {
                                GenDownloadInfoConfig(downloadInfos, whf, gaVersion, "1", componentNamezip, componentName, displayName, dbi, operateType);
                            }
                        }
                    }
                }
                // Stable sort by Priority, as in SaveHisConfig, before the list and operateType
                // are handed to the facade.
                downloadInfos = (from x in downloadInfos
                                 orderby x.Priority
                                 select x).ToList();
                userControlInfoFacade.SaveUserControlInfo(dbi, downloadInfos, operateType);
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(BaseComponentWindow), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return;
            }
        }
        /// <summary>
        /// Creates or updates the base info record with the same rules as above and saves it
        /// through UserControlInfoFacade. A brand-new record is also saved through whf first. This
        /// method has no try/catch, so errors reach the caller.
        /// </summary>
        public void SaveBaseInfoUpgrade(TorroRiaHistoryConfigFacade whf, string save_download_url, string save_installer_url)
        {
            DownloadBaseInfoConfig dbi = null;
            userControlInfoFacade = UserControlInfoFacade.GetInstance();
            if (!whf.IsExistDownloadBaseInfoForName(productconfig.ProductName))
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
                    dbi.SaveInstallPath = OsReplace(TorroRiaConfig.MainInstallLocation);
                }
                dbi.Name = productconfig.Name;
                dbi.MajorVersion = TorroRiaConfig.DisplayMaxVersion;
                dbi.ProductName = productconfig.ProductName;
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
                        update_url = false;
                    }
                    else
                    {
                        update_url = true;
                        dbi.SaveDownloadPath = save_download_url;
                    }
                }
            }
            dbi.Edition = "";
            dbi.ProductSubName = productconfig.ProductSubName;
            // The unpack name is computed after Edition and ProductSubName are set, so it reflects
            // those values.
            dbi.DownloadUnpackPath = getDownloadUnpackPath(dbi);
            userControlInfoFacade.SaveDownLoadBaseInfo(dbi);
        }
        /// <summary>
        /// Looks up the ComponentConfig for one component version and appends one download entry,
        /// or two for PowerServerMobile when operateType is 1. The lookup accepts the requested
        /// type or type "4", with an exact version match. If nothing matches, componentConfig is
        /// null and the ZipName access throws.
        /// </summary>
        private void GenDownloadInfoConfig(List<DownloadInfoConfig> downloadInfos, TorroRiaHistoryConfigFacade whf, string version, string type, string componentNamezip, string componentName, string displayName, DownloadBaseInfoConfig dbi, int operateType)
        {
            DownloadInfoConfig item = null;

            ComponentConfig componentConfig = (from x in productVersionconfigFacade.AcquireAllComponents()
                                               where x.ComponentName.Equals(componentName) && (x.Type.Equals(type) || x.Type.Equals("4")) && x.Version.Equals(version)
                                               select x).FirstOrDefault<ComponentConfig>();
            // The zip name from the config replaces the one parsed from the tag, so the tag's
            // first field does not affect the file name.
            componentNamezip = componentConfig.ZipName;
            string platform = "x86";
            // The parent path is computed once and shared by both PowerServerMobile entries.
            string parentPath = GetParentPath(componentConfig.Version, componentName, dbi, TorroRiaConfig.CurrentLanguage, componentConfig.TypeName, operateType);
            // PowerServerMobile zip names carry a "$os$" placeholder that is replaced with the
            // platform.
            if ("PowerServerMobile".Equals(componentName))
            {
                // With operateType 1, both builds are queued, x64 first and then x86, each with a
                // suffixed display name.
                if (operateType == 1)
                {
                    string zipNameX64 = componentNamezip.Replace("$os$", "x64");
                    string displayNameX64 = displayName + " x64";
                    item = GenDownloadInfo(type, zipNameX64, componentName, displayNameX64, componentConfig, dbi, "x64", parentPath);
                    downloadInfos.Add(item);
                    componentNamezip = componentNamezip.Replace("$os$", "x86");
                    displayName += " x86";
                    item = GenDownloadInfo(type, componentNamezip, componentName, displayName, componentConfig, dbi, "x86", parentPath);
                    downloadInfos.Add(item);
                    return;
                }
                // Otherwise the platform saved in curPowerServerPlatform decides. Platform_64
                // gives x64, and any other non-zero value gives x86. Zero means nothing is set,
                // and then the operating system's bitness is used.
                if (curPowerServerPlatform != 0)
                {
                    if (curPowerServerPlatform == Globals.Platform_64)
                    {
                        componentNamezip = componentNamezip.Replace("$os$", "x64");
                        displayName += " x64";
                        platform = "x64";
                    }
                    else if (curPowerServerPlatform == Globals.Platform_32)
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
                item = GenDownloadInfo(type, componentNamezip, componentName, displayName, componentConfig, dbi, platform, parentPath);
                downloadInfos.Add(item);
                return;
            }
            // All other components get one entry, with platform "x86" and the zip name left as it
            // is.
            item = GenDownloadInfo(type, componentNamezip, componentName, displayName, componentConfig, dbi, "x86", parentPath);
            downloadInfos.Add(item);
        }

        /// <summary>
        /// Builds one DownloadInfoConfig from a component config. Type, Priority and Version come
        /// from cc, not from the type argument, so a match on a type "4" config is stored with Type
        /// "4".
        /// </summary>
        private DownloadInfoConfig GenDownloadInfo(string type, string componentNamezip, string componentName, string displayName, ComponentConfig cc, DownloadBaseInfoConfig dbi, string platform, string parentPath)
        {
            DownloadInfoConfig downloadInfoConfig = new DownloadInfoConfig();
            downloadInfoConfig.Type = cc.Type;
            // A fresh 10-character random code is generated for each call, so two entries for the
            // same component still get different Index values.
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
            // The URL is the facade's prefix for this config's type, index and name, then SubPath,
            // then the zip name with COMPONENT_EXPAND_NAME appended, all joined by
            // CommonUtil.Combine.
            prefix = productVersionconfigFacade.UrlPrefix(cc.Type, cc.Index, cc.ComponentName);
            downloadInfoConfig.DownloadUrl = CommonUtil.Combine(new string[]
            {
                prefix,
                subPath,
                componentNamezip + Globals.COMPONENT_EXPAND_NAME
            });
            // Install parameters depend on the type argument. Individual components get them only
            // if their tag's type field is "1" or "3".
            if ("1".Equals(type) || "3".Equals(type))
            {
                downloadInfoConfig.InstallParas = SetInstallPara(componentName);
            }
            return downloadInfoConfig;
        }

        /// <summary>
        /// Returns the relative unpack folder for a component. Unless operateType is 1, the path is
        /// placed under _temp and the product name. A leading slash or backslash is then passed to
        /// CommonUtil.DelChar, so the result can be combined under another folder.
        /// </summary>
        private string GetParentPath(string version, string componentName, DownloadBaseInfoConfig dbi, string language, string typeName, int operateType)
        {
            string parentPath = "";
            if (operateType != 1)
            {
                // For example, a product "P" with unpack name "P-1-2-en-GA" gives
                // _temp\P\P-1-2-en-GA, with Path.Combine's separator on Windows.
                parentPath = getDownloadUnpackPath(dbi, version, language, typeName, componentName);
                parentPath = Path.Combine("_temp", dbi.ProductName, parentPath);
            }
            else
            {
                parentPath = getDownloadUnpackPath(dbi, version, language, typeName, componentName);
            }
            if (parentPath.StartsWith("/") || parentPath.StartsWith("\\"))
            {
                parentPath = CommonUtil.DelChar(parentPath);
            }
            return parentPath;
        }

        /// <summary>
        /// Joins name, major version, optional sub-name and edition with single spaces. A null
        /// ProductSubName is left out, but an empty one still adds a second space.
        /// </summary>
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

        /// <summary>
        /// Builds a folder name of the form ProductName-productVersion-build-language-typeName. For
        /// example, "P", "2", "100", "en" and "GA" give "P-2-100-en-GA". InfoMaker always gets "",
        /// and so does any component with no config whose Version contains the given version.
        /// </summary>
        private string getDownloadUnpackPath(DownloadBaseInfoConfig dbi, string version, string language, string typeName, string componentName)
        {
            if ("InfoMaker".Equals(componentName))
            {
                return "";
            }
            string result = "";
            string productVersion = "";
            // The build part comes from VersionUtil for this component version. The product
            // version part comes from the facade's overall Config.Version, not from the component.
            string buildVersion = VersionUtil.GetBuildVersion(version, componentName);
            if ((from x in productVersionconfigFacade.AcquireAllComponents()
                 where x.ComponentName.Equals(componentName) && x.Version.Contains(version)
                 select x).FirstOrDefault<ComponentConfig>() != null)
            {
                productVersion = productVersionconfigFacade.Config.Version.Trim();
                result = dbi.ProductName + "-" + productVersion + "-" + buildVersion + "-" + language + "-" + typeName;
            }
            return result;
        }

        /// <summary>
        /// Puts the main install packages at the front of downloadInfos. The GA main package is
        /// added when any GA row was kept. MR main packages are added per collected MR version when
        /// any MR row was kept. Each is added only if lsMainPackages lists the package name.
        /// </summary>
        private void AddMainInstallPackage(bool isAddMrMain, bool isAddGaMain, string gaVersion, List<string> mrMainVersionList, List<DownloadInfoConfig> downloadInfos, TorroRiaHistoryConfigFacade whf, DownloadBaseInfoConfig dbi, int operateType)
        {
            List<DownloadInfoConfig> list = new List<DownloadInfoConfig>();
            // Requires mainInstallPackage to be non-null and named in lsMainPackages. Without
            // that, no GA main package is added even if isAddGaMain is true.
            if (isAddGaMain && mainInstallPackage != null && (from x in lsMainPackages
                                                                    where x.MainPackageName.Equals(mainInstallPackage.ComponentName)
                                                                    select x).FirstOrDefault<IncludeMainPackageConfig>() != null)
            {
                string prefix = productVersionconfigFacade.UrlPrefix(mainInstallPackage.Type, mainInstallPackage.Index, mainInstallPackage.ComponentName);
                DownloadInfoConfig downloadInfoConfig = whf.GetDownloadInfoConfig(mainInstallPackage, prefix);
                downloadInfoConfig.ParentPath = GetParentPath(downloadInfoConfig.Version, downloadInfoConfig.ComponentName, dbi, TorroRiaConfig.CurrentLanguage, mainInstallPackage.TypeName, operateType);
                list.Add(downloadInfoConfig);
            }
            // Only the first MR main package's name is checked against lsMainPackages, and that
            // gate covers the whole loop.
            if (isAddMrMain && mrMainInstallPackages.Count > 0 && (from x in lsMainPackages
                                                                        where x.MainPackageName.Equals(mrMainInstallPackages[0].ComponentName)
                                                                        select x).FirstOrDefault<IncludeMainPackageConfig>() != null)
            {
                for (int i = 0; i < mrMainVersionList.Count; i++)
                {
                    string mrVersionItem = mrMainVersionList[i];
                    ComponentConfig item = null;
                    // Versions are matched by Contains, so one MR version can match several
                    // packages. For example, "1.1" is contained in both "1.1" and "1.10".
                    List<ComponentConfig> source = (from x in mrMainInstallPackages
                                                    where x.Version.Contains(mrVersionItem)
                                                    select x).ToList();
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
                        string prefix2 = productVersionconfigFacade.UrlPrefix(item.Type, item.Index, item.ComponentName);
                        DownloadInfoConfig downloadInfoConfig = whf.GetDownloadInfoConfig(item, mrVersionItem, prefix2);
                        downloadInfoConfig.ParentPath = GetParentPath(downloadInfoConfig.Version, downloadInfoConfig.ComponentName, dbi, TorroRiaConfig.CurrentLanguage, item.TypeName, operateType);
                        // Skips a package already in this local list with the same name and
                        // version, so two MR versions that resolve to the same package add it
                        // once.
                        if ((from x in list
                             where x.ComponentName.Equals(downloadInfoConfig.ComponentName) && x.Version.Equals(downloadInfoConfig.Version)
                             select x).FirstOrDefault<DownloadInfoConfig>() == null)
                        {
                            list.Add(downloadInfoConfig);
                        }
                    }
                }
            }
            // Inserting at index 0 keeps main packages ahead of components that share their
            // Priority after the stable sort in SaveHisConfig.
            downloadInfos.InsertRange(0, list);
        }

        /// <summary>
        /// Appends one entry for each sub_Individual tag that has a type "7"
        /// IndividualComponentConfig with the same name. Tags with no such config are skipped, and
        /// each tag must have at least 5 '|' fields.
        /// </summary>
        private void AddIndividualComponent(List<DownloadInfoConfig> downloadInfos, DownloadBaseInfoConfig dbi, List<string> sub_Individual, int operateType)
        {
            if (sub_Individual.Count > 0)
            {
                for (int i = 0; i < sub_Individual.Count; i++)
                {
                    DownloadInfoConfig item = null;
                    string[] tagFields = sub_Individual[i].Split('|');
                    string componentNamezip = tagFields[0];
                    string componentName = tagFields[1];
                    string displayName = tagFields[2];
                    string type = tagFields[4];
                    IndividualComponentConfig individualComponentConfig = (from x in allIndividualComponentConfigs
                                                                           where x.Type.Equals("7") && x.ComponentName.Equals(componentName)
                                                                           select x).FirstOrDefault<IndividualComponentConfig>();
                    if (individualComponentConfig != null)
                    {
                        string parentPath = "";
                        // Unless operateType is 1, the folder is _temp, product name, "Public" and
                        // then the config's own ParentPath.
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
                            // With operateType 1, the component is unpacked inside the main
                            // install package's folder. This requires mainInstallPackage to be
                            // set; a null value throws here.
                            parentPath = CommonUtil.Combine(new string[]
                            {
                                GetParentPath(mainInstallPackage.Version, mainInstallPackage.ComponentName, dbi, TorroRiaConfig.CurrentLanguage, mainInstallPackage.TypeName, operateType),
                                individualComponentConfig.ParentPath
                            });
                        }
                        string startFileName = individualComponentConfig.StartFileName;
                        string platform = "x86";
                        // The platform is taken from the component name's suffix. For example, a
                        // name ending "x64" gives x64, and anything else defaults to x86.
                        if (componentName.EndsWith("x86"))
                        {
                            platform = "x86";
                        }
                        else if (componentName.EndsWith("x64"))
                        {
                            platform = "x64";
                        }
                        item = GenDownloadInfo(type, componentNamezip, componentName, displayName, individualComponentConfig, dbi, platform, parentPath);
                        // StartFileName is set after GenDownloadInfo, which does not copy it from
                        // the config.
                        item.StartFileName = startFileName;
                        downloadInfos.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a tag string to sub unless an identical one is already present, so SaveHisConfig
        /// gets each selection only once from this method.
        /// </summary>
        protected void Add(string url)
        {
            if (!sub.Contains(url))
            {
                sub.Add(url);
            }
        }
        /// <summary>
        /// Removes the tag string from sub if it is present; otherwise nothing happens.
        /// </summary>
        protected void Remove(string url)
        {
            if (sub.Contains(url))
            {
                sub.Remove(url);
            }
        }
    }
}
