/*
 * Inspects a Windows machine before an install. It maps component names and inner version strings
 * to HKLM registry paths, reads Location, version, language and build-flag values there, and
 * builds Install_Component_Information records, filling one in only when its Location folder
 * exists on disk. Prerequisite checks test the .NET 4 key, the IIS version and sub-features, SDK
 * keys, the VC runtime and Windows updates, and report through ResultMsg status, message codes and
 * SubList entries. Other entry points find ASA engine folders, read package keys from
 * DownloadFiles.xml, and detect running processes and files locked by another process. All members
 * are static; the one mutable shared field is fileList, which ComponentNameProcessorFileinfomation
 * resets before the PB and IM file helpers append to it.
 */
using TorroRia.BLL.Models;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model.Component;
using TorroRia.Model.Config;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace TorroRia.BLL.Services
{
    /// <summary>
    /// Holds no instance state; callers use the static members directly, and all registry paths are
    /// built from the templates below or from literals inside the methods.
    /// </summary>
    public class CommonUtilService
    {
        /// <summary>
        /// Key templates for the native registry view: string.Format puts an inner version into
        /// {0}, so an inner version of "19.0" turns the placeholder into a final \19.0 segment.
        /// </summary>
        private static string PB_KEY_VER = "SOFTWARE\\Sybase\\PowerBuilder\\{0}";

        private static string IM_KEY_VER = "SOFTWARE\\Sybase\\InfoMaker\\{0}";

        /// <summary>
        /// The APB templates share one version folder and differ only in the last segment (ASN,
        /// DNS, ADT, AWL, HELP), so a single ps_InnerVersion selects the keys of all server-side
        /// components at once.
        /// </summary>
        private static string PS_KEY_VER = "SOFTWARE\\Pribemex\\APB\\{0}\\ASN";

        private static string A_PS_KEY_VER = "SOFTWARE\\Pribemex\\APB\\{0}\\DNS";

        private static string TOOLKIT_KEY_VER = "SOFTWARE\\Pribemex\\APB\\{0}\\ADT";

        private static string WEB_COMPONENT_KEY_VER = "SOFTWARE\\Pribemex\\APB\\{0}\\AWL";

        private static string HELP_KEY_VER = "SOFTWARE\\Pribemex\\APB\\{0}\\HELP";

        /// <summary>
        /// Fixed-version copies that GetKeyVerServer returns when the versioned key of a server
        /// component cannot be opened; they contain 12.0 instead of a {0} placeholder, so no
        /// string.Format is applied to them.
        /// </summary>
        private static string PS_KEY_VER_2020 = "SOFTWARE\\Pribemex\\APB\\12.0\\ASN";

        private static string TOOLKIT_KEY_VER_2020 = "SOFTWARE\\Pribemex\\APB\\12.0\\ADT";

        private static string WEB_COMPONENT_KEY_VER_2020 = "SOFTWARE\\Pribemex\\APB\\12.0\\AWL";

        private static string HELP_KEY_VER_2020 = "SOFTWARE\\Pribemex\\APB\\12.0\\HELP";

        /// <summary>
        /// Names of the registry values read from each component key; the readers below pass the
        /// same names as string literals, so a rename here has to be repeated in each method that
        /// reads the value.
        /// </summary>
        private const string BUILD_FLAG = "BuildFlag";

        private const string VERSION = "Version";

        private const string LOCATION = "Location";

        private const string PLATFORM = "Platform";

        private const string LANGUAGE = "Language";

        /// <summary>
        /// Toolkit keys keep their language under this value name instead of Language, and each
        /// component reader switches on the Toolkit name to choose which of the two value names it
        /// reads.
        /// </summary>
        private const string MULTI_LANGUAGE = "multi_language";

        private const string IPSNAME = "IPS Name";

        private const string BUILD = "Build";

        private const string SHARED = "Shared";

        /// <summary>
        /// The SnapDevelop, DwExport and standalone templates are filled from pb_InnerVersion, not
        /// ps_InnerVersion, so they follow the IDE version.
        /// </summary>
        private static string CSharp_KEY_VER = "SOFTWARE\\Pribemex\\SnapDevelop\\{0}";

        private static string DWExport_KEY_VER = "SOFTWARE\\Sybase\\PowerBuilder\\{0}\\Plugin\\DwExport";

        private static string Standalone_Snap_KEY_VER = "\\SOFTWARE\\BelraVel\\SnapDevelop\\{0}";

        /// <summary>
        /// WOW6432Node mirrors of the native templates; GetKeyVer uses these on a 64-bit OS, where
        /// 32-bit programs have their HKLM\SOFTWARE writes redirected to this node. The two sets
        /// must stay in step: a component added to one switch in GetKeyVer needs a template in
        /// both.
        /// </summary>
        private static string PB_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Sybase\\PowerBuilder\\{0}";

        private static string IM_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Sybase\\InfoMaker\\{0}";

        private static string PS_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN";

        private static string A_PS_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\DNS";

        private static string TOOLKIT_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ADT";

        private static string WEB_COMPONENT_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\AWL";

        private static string HELP_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\HELP";

        private static string PS_KEY_VER_64_2020 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\12.0\\ASN";

        private static string TOOLKIT_KEY_VER_64_2020 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\12.0\\ADT";

        private static string WEB_COMPONENT_KEY_VER_64_2020 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\12.0\\AWL";

        private static string HELP_KEY_VER_64_2020 = "SOFTWARE\\WOW6432Node\\Pribemex\\APB\\12.0\\HELP";

        private static string CSharp_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Pribemex\\SnapDevelop\\{0}";

        /// <summary>
        /// This template and the RS plug-in templates spell the node Wow6432Node; registry key
        /// names are matched without regard to case, so they open the same key as the WOW6432Node
        /// spelling.
        /// </summary>
        private static string DWExport_KEY_VER_64 = "SOFTWARE\\Wow6432Node\\Sybase\\PowerBuilder\\{0}\\Plugin\\DwExport";

        private static string Standalone_Snap_KEY_VER_64 = "\\SOFTWARE\\WOW6432Node\\BelraVel\\SnapDevelop\\{0}";

        /// <summary>
        /// RS_ templates address the IDE and plug-in keys under a separate branch of the vendor
        /// key, again filled from pb_InnerVersion.
        /// </summary>
        private static string RS_SD_KEY_VER_64 = "SOFTWARE\\WOW6432Node\\Pribemex\\RapidSharp\\SnapDevelop\\{0}";

        private static string RS_DWExport_KEY_VER_64 = "SOFTWARE\\Wow6432Node\\Pribemex\\RapidSharp\\SnapDevelop\\{0}\\Plugin\\DwExport";

        private static string RS_PSMigrator_KEY_VER_64 = "SOFTWARE\\Wow6432Node\\Pribemex\\RapidSharp\\SnapDevelop\\{0}\\Plugin\\PSMigrator";

        private static string RS_SD_KEY_VER = "SOFTWARE\\Pribemex\\RapidSharp\\SnapDevelop\\{0}";

        private static string RS_DWExport_KEY_VER = "SOFTWARE\\Pribemex\\RapidSharp\\SnapDevelop\\{0}\\Plugin\\DwExport";

        private static string RS_PSMigrator_KEY_VER = "SOFTWARE\\Pribemex\\RapidSharp\\SnapDevelop\\{0}\\Plugin\\PSMigrator";

        private const string PB_REG_SUBKEY = "SOFTWARE\\Sybase\\PowerBuilder";

        private const string IM_REG_SUBKEY = "SOFTWARE\\Sybase\\InfoMaker";

        private const string APB_REG_SUBKEY_PREFIX = "SOFTWARE\\Pribemex\\APB";

        /// <summary>
        /// Relative path of a package manifest under a toolkit install: {0} is the platform folder
        /// (IOS or ANDROID below), {1} a release label and {2} the build number; the toolkit
        /// methods build the same pattern from a literal.
        /// </summary>
        private const string TOOLKIT_PACKAGE_XML = "Package\\AppData\\{0}\\PowerServer {1} Build {2}\\DownloadFiles.xml";

        private const string IOS = "ios";

        private const string ANDROID = "Android";

        /// <summary>
        /// Root element name and attribute names of DownloadFiles.xml: key holds the package key
        /// compared by CheckToolkitPackageInstalled, while minver and maxver bound the versions
        /// IsVersionInstall accepts.
        /// </summary>
        private const string KEY = "key";

        private const string DOWNLOADFILES = "DownloadFiles";

        private const string MINVERSION = "minver";

        private const string MAXVERSION = "maxver";

        private static CommonUtilService cs = null;

        /// <summary>
        /// Builds a map from "name|version" to the registry key path of each config, then lets
        /// CheckAllInstalledForCurrentVersion open each key in update mode. Two configs with the
        /// same name and version make Dictionary.Add throw an ArgumentException; that exception, a
        /// null list or any exception rethrown by the bulk check lands in the catch, which yields
        /// an empty list. Unknown component names map to an empty key path through GetKeyVer.
        /// </summary>
        public static List<Install_Component_Information> CheckAllProductInstalled(List<ComponentConfig> componentConfigs, string pb_InnerVersion, string ps_InnerVersion)
        {
            try
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // Each config contributes one entry; its own Version travels in the key and later
                // becomes currentVersion for the version comparison in
                // AddInstalledComponentVersion.
                for (int i = 0; i < componentConfigs.Count; i++)
                {
                    // CheckAllInstalledForCurrentVersion splits this key on '|' and reads parts 0
                    // and 1, so the component name must come first and the config version second.
                    dictionary.Add(componentConfigs[i].ComponentName + "|" + componentConfigs[i].Version, GetKeyVer(componentConfigs[i].ComponentName, pb_InnerVersion, ps_InnerVersion));
                }
                return CheckAllInstalledForCurrentVersion(dictionary);
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return new List<Install_Component_Information>();
            }
        }

        /// <summary>
        /// Maps a component name to its HKLM key path, choosing the WOW6432Node template on a
        /// 64-bit OS and the native one otherwise. IDE and plug-in components take pb_InnerVersion,
        /// while the mobile server, Toolkit, WebComponent and Help components take ps_InnerVersion.
        /// Names missing from the switch, and any exception, return an empty string. Example: on a
        /// 64-bit OS, "Toolkit" with ps_InnerVersion "11.0" gives
        /// SOFTWARE\WOW6432Node\...\APB\11.0\ADT.
        /// </summary>
        private static string GetKeyVer(string componentName, string pb_InnerVersion, string ps_InnerVersion)
        {
            try
            {
                // Environment.Is64BitOperatingSystem reports the bitness of Windows, not of this
                // process, so a 32-bit build of this tool on 64-bit Windows still takes the
                // WOW6432Node paths.
                if (Environment.Is64BitOperatingSystem)
                {
                    switch (componentName)
                    {
                        case "PowerBuilder":
                            return string.Format(CommonUtilService.PB_KEY_VER_64, pb_InnerVersion);
                        case "InfoMaker":
                            return string.Format(CommonUtilService.IM_KEY_VER_64, pb_InnerVersion);
                        case "PowerServerMobile":
                            return string.Format(CommonUtilService.PS_KEY_VER_64, ps_InnerVersion);
                        case "Toolkit":
                            return string.Format(CommonUtilService.TOOLKIT_KEY_VER_64, ps_InnerVersion);
                        case "WebComponent":
                            return string.Format(CommonUtilService.WEB_COMPONENT_KEY_VER_64, ps_InnerVersion);
                        case "Help":
                            return string.Format(CommonUtilService.HELP_KEY_VER_64, ps_InnerVersion);
                        case "SnapDevelop":
                            return string.Format(CommonUtilService.CSharp_KEY_VER_64, pb_InnerVersion);
                        case "DwExport":
                            return string.Format(CommonUtilService.DWExport_KEY_VER_64, pb_InnerVersion);
                        case "SaSnapDevelop":
                            return string.Format(CommonUtilService.Standalone_Snap_KEY_VER_64, pb_InnerVersion);
                        case "RapidSnapDevelop":
                            return string.Format(CommonUtilService.RS_SD_KEY_VER_64, pb_InnerVersion);
                        case "RsDwConverter":
                            return string.Format(CommonUtilService.RS_DWExport_KEY_VER_64, pb_InnerVersion);
                        case "RsScriptMigrator":
                            return string.Format(CommonUtilService.RS_PSMigrator_KEY_VER_64, pb_InnerVersion);
                        default:
                            return "";
                    }
                }
                // Reached only on a 32-bit OS; the cases mirror the 64-bit switch name for name,
                // with the native templates.
                switch (componentName)
                {
                    case "PowerBuilder":
                        return string.Format(CommonUtilService.PB_KEY_VER, pb_InnerVersion);
                    case "InfoMaker":
                        return string.Format(CommonUtilService.IM_KEY_VER, pb_InnerVersion);
                    case "PowerServerMobile":
                        return string.Format(CommonUtilService.PS_KEY_VER, ps_InnerVersion);
                    case "Toolkit":
                        return string.Format(CommonUtilService.TOOLKIT_KEY_VER, ps_InnerVersion);
                    case "WebComponent":
                        return string.Format(CommonUtilService.WEB_COMPONENT_KEY_VER, ps_InnerVersion);
                    case "Help":
                        return string.Format(CommonUtilService.HELP_KEY_VER, ps_InnerVersion);
                    case "SnapDevelop":
                        return string.Format(CommonUtilService.CSharp_KEY_VER, pb_InnerVersion);
                    case "DwExport":
                        return string.Format(CommonUtilService.DWExport_KEY_VER, pb_InnerVersion);
                    case "SaSnapDevelop":
                        return string.Format(CommonUtilService.Standalone_Snap_KEY_VER, pb_InnerVersion);
                    case "RapidSnapDevelop":
                        return string.Format(CommonUtilService.RS_SD_KEY_VER, pb_InnerVersion);
                    case "RsDwConverter":
                        return string.Format(CommonUtilService.RS_DWExport_KEY_VER, pb_InnerVersion);
                    case "RsScriptMigrator":
                        return string.Format(CommonUtilService.RS_PSMigrator_KEY_VER, pb_InnerVersion);
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return "";
            }
        }

        /// <summary>
        /// Returns the fixed 12.0 fallback key for the four server components, picking the
        /// WOW6432Node copy on a 64-bit OS. AddInstalledComponent calls it only after the versioned
        /// key from GetKeyVer failed to open; any other name returns an empty string, which that
        /// caller never uses.
        /// </summary>
        private static string GetKeyVerServer(string componentName)
        {
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    switch (componentName)
                    {
                        case "PowerServerMobile":
                            return CommonUtilService.PS_KEY_VER_64_2020;
                        case "Toolkit":
                            return CommonUtilService.TOOLKIT_KEY_VER_64_2020;
                        case "WebComponent":
                            return CommonUtilService.WEB_COMPONENT_KEY_VER_64_2020;
                        case "Help":
                            return CommonUtilService.HELP_KEY_VER_64_2020;
                        default:
                            return "";
                    }
                }
                switch (componentName)
                {
                    case "PowerServerMobile":
                        return CommonUtilService.PS_KEY_VER_2020;
                    case "Toolkit":
                        return CommonUtilService.TOOLKIT_KEY_VER_2020;
                    case "WebComponent":
                        return CommonUtilService.WEB_COMPONENT_KEY_VER_2020;
                    case "Help":
                        return CommonUtilService.HELP_KEY_VER_2020;
                    default:
                        return "";
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return "";
            }
        }

        /// <summary>
        /// Walks the name|version to key-path map and collects a record for each component whose
        /// key opens and passes the reader checks. A value holding several key paths joined by '|'
        /// is split, and each path is tried on its own. Exceptions are rethrown, so
        /// CheckAllProductInstalled's catch is where they get logged; a failure there drops every
        /// record collected so far.
        /// </summary>
        private static List<Install_Component_Information> CheckAllInstalledForCurrentVersion(Dictionary<string, string> szSubKeys)
        {
            List<Install_Component_Information> result;
            try
            {
                List<Install_Component_Information> list = new List<Install_Component_Information>();
                // Each key is the name|version pair built by CheckAllProductInstalled; part 0 is
                // the component name passed to the readers and part 1 the version they compare
                // against.
                foreach (KeyValuePair<string, string> keyValuePair in szSubKeys)
                {
                    string[] nameAndVersion = keyValuePair.Key.Split('|');
                    string componentName = nameAndVersion[0];
                    string currentVersion = nameAndVersion[1];
                    string keyPaths = keyValuePair.Value;
                    if (keyPaths.Contains("|"))
                    {
                        string[] paths = keyPaths.Split('|');
                        for (int i = 0; i < paths.Length; i++)
                        {
                            string keyPath = paths[i];
                            // A substring test on the whole path: any path with DNS anywhere in it
                            // goes to the DNS reader, which needs no BuildFlag and applies no
                            // version filter; all others take the update-mode check.
                            if (keyPath.Contains("DNS"))
                            {
                                AddInstalledComponentForDNS(keyPath, componentName, list);
                            }
                            else
                            {
                                AddInstalledComponent(keyPath, componentName, list, currentVersion, true);
                            }
                        }
                    }
                    else
                    {
                        // A single path takes the same update-mode check as each piece of a split
                        // value.
                        AddInstalledComponent(keyPaths, componentName, list, currentVersion, true);
                    }
                }
                // Written at info level without the debug-flag guard, so the installed count is
                // logged on every bulk check.
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "installed count: " + list.Count));
                result = list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }

        public static Install_Component_Information CheckSingalInstalledForCurrentVersion(string curComponentName, string pb_InnerVersion, string ps_innerVersion, string currentVersion, bool isUpdate)
        {
            Install_Component_Information result;
            try
            {
                List<Install_Component_Information> list = new List<Install_Component_Information>();
                // Going through AddInstalledComponent means the fixed 12.0 fallback for server
                // components applies here just as in the bulk check.
                AddInstalledComponent(GetKeyVer(curComponentName, pb_InnerVersion, ps_innerVersion), curComponentName, list, currentVersion, isUpdate);
                if (list.Count > 0)
                {
                    result = list[0];
                }
                else
                {
                    result = null;
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Reads one component's record with no version filter and no fallback key. A missing key
        /// gives null; a key whose four values exist but whose Location folder is missing gives a
        /// non-null record with its fields at their defaults, so callers should check InstallPath
        /// as well as null. This entry point has no try/catch, so registry exceptions such as a
        /// denied key reach the caller.
        /// </summary>
        public static Install_Component_Information GetSingalInstalledComponent(string curComponentName, string pb_InnerVersion, string ps_innerVersion)
        {
            Install_Component_Information result;
            string keyVer = GetKeyVer(curComponentName, pb_InnerVersion, ps_innerVersion);
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(keyVer);
            if (registryKey != null)
            {
                result = GetInstalledComponentInfo(keyVer, registryKey, curComponentName);
            }
            else
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Reads the mobile server record from the given key path, requiring Location, Platform,
        /// Version and Language values. The record object is created once all four values exist, so
        /// a missing folder or an empty Platform returns a record with default fields instead of
        /// null. Null comes only from a missing key, a missing value or an exception.
        /// CheckNetServerInstall reads only PlatForm from the result.
        /// </summary>
        public static Install_Component_Information CheckPowerServerInstalled(string regKey)
        {
            Install_Component_Information result = null;
            try
            {
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "regKey: " + regKey));
                }
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(regKey);
                if (registryKey != null)
                {
                    // All four values must be present; a key lacking Language or Platform counts
                    // as not installed and leaves result null.
                    object locationValue = registryKey.GetValue("Location");
                    object platformValue = registryKey.GetValue("Platform");
                    object versionValue = registryKey.GetValue("Version");
                    object languageValue = registryKey.GetValue("Language");
                    if (locationValue != null && platformValue != null && versionValue != null && languageValue != null)
                    {
                        result = new Install_Component_Information();
                        string location = locationValue.ToString();
                        string version = versionValue.ToString();
                        string platform = platformValue.ToString();
                        string language = languageValue.ToString();
                        if (Directory.Exists(location) && !"".Equals(platform))
                        {
                            result.ComponetName = "PowerServerMobile";
                            result.Version = version;
                            result.InstallPath = location;
                            // int.Parse throws for non-numeric Platform text, and the catch then
                            // replaces the half-filled record with null.
                            result.PlatForm = int.Parse(platform);
                            result.Language = language;
                            if (Logger.IsLogDebugAble)
                            {
                                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "plarform: " + platform));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Opens the resolved key and hands it to AddInstalledComponentVersion. When it cannot be
        /// opened, the four server components get a second try at the fixed 12.0 key from
        /// GetKeyVerServer, and any other name is skipped without a record. All four server
        /// branches do the same thing; if the fixed key is missing too,
        /// AddInstalledComponentVersion receives null and adds nothing. A null szSubKey makes
        /// OpenSubKey throw, which the catch logs, leaving the list unchanged.
        /// </summary>
        private static void AddInstalledComponent(string szSubKey, string curComponentName, List<Install_Component_Information> installed, string currentVersion, bool isUpdate)
        {
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(szSubKey);
                if (registryKey != null)
                {
                    AddInstalledComponentVersion(szSubKey, registryKey, curComponentName, installed, currentVersion, isUpdate);
                }
                else
                {
                    // Resolved before the name test; for a name without a fallback it is an empty
                    // string and is never opened.
                    string keyVerServer = GetKeyVerServer(curComponentName);
                    string componentName;
                    // A null component name skips the fallback entirely.
                    if ((componentName = curComponentName) != null)
                    {
                        if (!(componentName == "PowerServerMobile"))
                        {
                            if (!(componentName == "Toolkit"))
                            {
                                if (!(componentName == "WebComponent"))
                                {
                                    if (!(componentName == "Help"))
                                    {
                                        return;
                                    }
                                    RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyVerServer);
                                    AddInstalledComponentVersion(keyVerServer, regKey, curComponentName, installed, currentVersion, isUpdate);
                                    return;
                                }
                                else
                                {
                                    RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyVerServer);
                                    AddInstalledComponentVersion(keyVerServer, regKey, curComponentName, installed, currentVersion, isUpdate);
                                    return;
                                }
                            }
                            else
                            {
                                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyVerServer);
                                AddInstalledComponentVersion(keyVerServer, regKey, curComponentName, installed, currentVersion, isUpdate);
                            }
                        }
                        else
                        {
                            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(keyVerServer);
                            AddInstalledComponentVersion(keyVerServer, regKey, curComponentName, installed, currentVersion, isUpdate);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
        }

        private static void AddInstalledComponentVersion(string szSubKey, RegistryKey regKey, string curComponentName, List<Install_Component_Information> installed, string currentVersion, bool isUpdate)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "szSubKey: " + szSubKey + ",currentVersion:" + currentVersion));
            }
            if (regKey != null)
            {
                object locationValue = regKey.GetValue("Location");
                object buildFlagValue = regKey.GetValue("BuildFlag");
                object versionValue;
                if (curComponentName == "PowerBuilder" || curComponentName == "InfoMaker" || curComponentName == "SnapDevelop" || curComponentName == "RapidSnapDevelop" || curComponentName == "RsDwConverter" || curComponentName == "RsScriptMigrator")
                {
                    versionValue = regKey.GetValue("Build");
                    // "".Equals(versionValue) is true only for a Build value that is an empty string; a
                    // missing Build stays null and fails the presence test below.
                    if ("".Equals(versionValue))
                    {
                        versionValue = "1.0.0.0";
                    }
                }
                else
                {
                    versionValue = regKey.GetValue("Version");
                }
                object languageValue;
                // Toolkit keys are read through multi_language and all others through Language;
                // whichever value is read must exist for a record to be built.
                if (curComponentName == "Toolkit")
                {
                    languageValue = regKey.GetValue("multi_language");
                }
                else
                {
                    languageValue = regKey.GetValue("Language");
                }
                if (locationValue != null && buildFlagValue != null && versionValue != null && languageValue != null)
                {
                    Install_Component_Information install_Component_Information = new Install_Component_Information();
                    string buildFlag = buildFlagValue.ToString();
                    string location = locationValue.ToString();
                    string language = languageValue.ToString();
                    string installedVersion = versionValue.ToString();
                    // isUpdate selects between a comparison delegated to
                    // VersionUtil.CompareVersion(currentVersion, installedVersion) and exact
                    // string equality below.
                    if (isUpdate)
                    {
                        // The install folder must still exist, so a registry entry whose folder
                        // has been deleted is not reported as installed.
                        if (VersionUtil.CompareVersion(currentVersion, installedVersion) && Directory.Exists(location))
                        {
                            if (curComponentName == "PowerBuilder" || curComponentName == "InfoMaker")
                            {
                                // Only PB and IM get a shared-files path, read from the Shared
                                // subkey under this same key by getSharedPath.
                                install_Component_Information.InstallSharePath = getSharedPath(szSubKey);
                            }
                            install_Component_Information.ComponetName = curComponentName;
                            // Version stores the registry text rather than currentVersion, so in
                            // update mode the record shows what is actually installed.
                            install_Component_Information.Version = versionValue.ToString();
                            install_Component_Information.InstallPath = location;
                            install_Component_Information.Language = language;
                            install_Component_Information.BuildFlag = buildFlag;
                            installed.Add(install_Component_Information);
                            return;
                        }
                    }
                    else
                    {
                        if (currentVersion.Equals(installedVersion) && Directory.Exists(location))
                        {
                            if (curComponentName == "PowerBuilder" || curComponentName == "InfoMaker")
                            {
                                install_Component_Information.InstallSharePath = getSharedPath(szSubKey);
                            }
                            install_Component_Information.ComponetName = curComponentName;
                            install_Component_Information.Version = versionValue.ToString();
                            install_Component_Information.InstallPath = location;
                            install_Component_Information.Language = language;
                            install_Component_Information.BuildFlag = buildFlag;
                            installed.Add(install_Component_Information);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a record from an open key without any version test and returns it instead of
        /// adding it to a list. Here only PB, IM, SnapDevelop and RapidSnapDevelop read Build, so
        /// the RS plug-in names read Version, and an empty Build is kept as it is. The record
        /// object exists as soon as the four values are present; if the folder is gone, its fields
        /// stay at their defaults.
        /// </summary>
        private static Install_Component_Information GetInstalledComponentInfo(string szSubKey, RegistryKey regKey, string curComponentName)
        {
            Install_Component_Information result = null;
            if (regKey != null)
            {
                object locationValue = regKey.GetValue("Location");
                object buildFlagValue = regKey.GetValue("BuildFlag");
                object versionValue;
                if (curComponentName == "PowerBuilder" || curComponentName == "InfoMaker" || curComponentName == "SnapDevelop" || curComponentName == "RapidSnapDevelop")
                {
                    versionValue = regKey.GetValue("Build");
                }
                else
                {
                    versionValue = regKey.GetValue("Version");
                }
                object languageValue;
                if (curComponentName == "Toolkit")
                {
                    languageValue = regKey.GetValue("multi_language");
                }
                else
                {
                    languageValue = regKey.GetValue("Language");
                }
                if (locationValue != null && buildFlagValue != null && versionValue != null && languageValue != null)
                {
                    result = new Install_Component_Information();
                    string buildFlag = buildFlagValue.ToString();
                    string location = locationValue.ToString();
                    string language = languageValue.ToString();
                    string installedVersion = versionValue.ToString();
                    if (Directory.Exists(location))
                    {
                        if (curComponentName == "PowerBuilder" || curComponentName == "InfoMaker")
                        {
                            result.InstallSharePath = getSharedPath(szSubKey);
                        }
                        result.ComponetName = curComponentName;
                        result.Version = installedVersion;
                        result.InstallPath = location;
                        result.Language = language;
                        result.BuildFlag = buildFlag;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Appends \Shared to the component key and returns that subkey's Location, e.g. a key
        /// ending in \19.0 is read as ...\19.0\Shared. The result is an empty string when the
        /// subkey or value is missing or an exception occurs, so callers always get a non-null
        /// string.
        /// </summary>
        private static string getSharedPath(string strRegKey)
        {
            string result;
            try
            {
                if (Logger.IsLogDebugDetailAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "strRegKey:" + strRegKey));
                }
                string sharedPath = string.Empty;
                strRegKey += "\\Shared";
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(strRegKey);
                if (registryKey != null)
                {
                    object location = registryKey.GetValue("Location");
                    if (location != null)
                    {
                        sharedPath = location.ToString();
                    }
                }
                if (Logger.IsLogDebugDetailAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "sharedPath:" + sharedPath));
                }
                result = sharedPath;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Reader for DNS-type keys: needs Location, Version and a language value, but no
        /// BuildFlag, and applies no version filter, so any entry whose folder exists is added.
        /// BuildFlag and InstallSharePath stay unset on records from this path, and exceptions are
        /// logged with the list left as it was.
        /// </summary>
        private static void AddInstalledComponentForDNS(string szSubKey, string curComponentName, List<Install_Component_Information> installed)
        {
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(szSubKey);
                if (registryKey != null)
                {
                    object locationValue = registryKey.GetValue("Location");
                    object versionValue = registryKey.GetValue("Version");
                    object languageValue;
                    if (curComponentName == "Toolkit")
                    {
                        languageValue = registryKey.GetValue("multi_language");
                    }
                    else
                    {
                        languageValue = registryKey.GetValue("Language");
                    }
                    if (locationValue != null && versionValue != null && languageValue != null)
                    {
                        Install_Component_Information install_Component_Information = new Install_Component_Information();
                        string location = locationValue.ToString();
                        string language = languageValue.ToString();
                        string version = versionValue.ToString();
                        if (Directory.Exists(location))
                        {
                            install_Component_Information.ComponetName = curComponentName;
                            install_Component_Information.Version = version;
                            install_Component_Information.InstallPath = location;
                            install_Component_Information.Language = language;
                            installed.Add(install_Component_Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
        }

        /// <summary>
        /// Runs the .NET 4 check and, only when it passes, the IIS check, returning whichever
        /// ResultMsg came last. A failed .NET check returns its Error result with code 100003 and
        /// IIS is never examined. An exception thrown out of CheckNetFrameWork leaves resultMsg
        /// null, and the method returns null.
        /// </summary>
        public static ResultMsg CheckInstallEnv()
        {
            ResultMsg resultMsg = null;
            try
            {
                resultMsg = CheckNetFrameWork();
                if (resultMsg.StatusCode == StatusCodeEnum.OK)
                {
                    resultMsg = CheckIISEnv();
                    if (resultMsg.StatusCode == StatusCodeEnum.OK)
                    {
                        resultMsg.StatusCode = StatusCodeEnum.OK;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return resultMsg;
        }

        /// <summary>
        /// Treats the presence of the v4 Full setup key as proof that .NET 4.x is installed. A
        /// missing key gives an Error result with message code 100003 and a present one OK. The key
        /// is opened before the try block, so a registry exception from OpenSubKey propagates to
        /// CheckInstallEnv.
        /// </summary>
        private static ResultMsg CheckNetFrameWork()
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            }
            // Only the presence of the key is tested; no Release or Version value under it is
            // read, so any 4.x install passes.
            string name = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full";
            RegistryKey registryKey = null;
            registryKey = Registry.LocalMachine.OpenSubKey(name);
            ResultMsg resultMsg = new ResultMsg();
            try
            {
                if (registryKey == null)
                {
                    resultMsg.StatusCode = StatusCodeEnum.Error;
                    resultMsg.Type = MessageTypeEnum.Error;
                    resultMsg.MessageCode = "100003";
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "check NetFrameWork fail.message code:100003"));
                    }
                }
                else
                {
                    resultMsg.StatusCode = StatusCodeEnum.OK;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return resultMsg;
        }

        /// <summary>
        /// Reads VersionString under InetStp and derives the IIS major version from it. A major of
        /// 6 or below yields code 100006; a major other than 7, 8 or 10, such as 9, yields 100007;
        /// 7, 8 and 10 go on to CheckIISValid. When the InetStp key or the value is missing, the
        /// result is returned with its status untouched. The key is opened before any try block, so
        /// a registry exception reaches the caller.
        /// </summary>
        private static ResultMsg CheckIISEnv()
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            }
            string name = "SOFTWARE\\Microsoft\\InetStp";
            string versionValueName = "VersionString";
            RegistryKey registryKey = null;
            string majorVersion = null;
            ResultMsg resultMsg = new ResultMsg();
            registryKey = Registry.LocalMachine.OpenSubKey(name);
            if (registryKey != null)
            {
                object versionString = registryKey.GetValue(versionValueName);
                if (versionString != null)
                {
                    try
                    {
                        // Takes three characters from index 8 and cuts them at the first dot:
                        // "Version 7.5" gives "7.5" and major "7", "Version 8.5" gives "8", and
                        // "Version 10.0" gives "10." which splits into "10" and "".
                        string version = versionString.ToString().Substring(8, 3);
                        string[] parts = version.Split('.');
                        if (parts.Length > 1)
                        {
                            majorVersion = parts[0];
                        }
                        else
                        {
                            majorVersion = version;
                        }
                        if (Logger.IsLogDebugAble)
                        {
                            Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "gs_IISVersion:" + majorVersion));
                        }
                        // int.Parse throws on a non-numeric slice, and the catch turns that into
                        // an Error result without a message code; a value shorter than 11
                        // characters makes Substring throw into the same catch.
                        if (int.Parse(majorVersion) <= 6)
                        {
                            resultMsg.StatusCode = StatusCodeEnum.Error;
                            resultMsg.Type = MessageTypeEnum.Error;
                            resultMsg.MessageCode = "100006";
                            return resultMsg;
                        }
                        if (!"7".Equals(majorVersion) && !"8".Equals(majorVersion) && !"10".Equals(majorVersion))
                        {
                            resultMsg.StatusCode = StatusCodeEnum.Error;
                            resultMsg.Type = MessageTypeEnum.Error;
                            resultMsg.MessageCode = "100007";
                            return resultMsg;
                        }
                        // CheckIISValid writes the failure details into resultMsg itself when a
                        // feature is missing, so only the success status is set here.
                        if ("7".Equals(majorVersion) || "8".Equals(majorVersion) || "10".Equals(majorVersion))
                        {
                            if (CheckIISValid(majorVersion, resultMsg))
                            {
                                resultMsg.StatusCode = StatusCodeEnum.OK;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.PrintStackTrace(ex);
                        Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                        resultMsg.StatusCode = StatusCodeEnum.Error;
                        resultMsg.Type = MessageTypeEnum.Error;
                        return resultMsg;
                    }
                }
            }
            return resultMsg;
        }

        /// <summary>
        /// Builds the list of IIS sub-features needed for the given major version and checks that
        /// each has a value under the feature key. Each entry reads "valueName:  . label";
        /// CheckIISComponent splits it at the colon, looks up the value name and returns the label
        /// if the value is missing. Missing features become Error-type ResultMsg entries in
        /// rm.SubList, and rm gets Error status and code 100008.
        /// </summary>
        private static bool CheckIISValid(string szIISVersion, ResultMsg rm)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            }
            string szKey = null;
            List<string> features = new List<string>();
            string missingFeature = "";
            try
            {
                // Version "6" reads the OC Manager subcomponent values under Setup instead of the
                // InetStp Components key used by the newer versions.
                if ("6".Equals(szIISVersion))
                {
                    szKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Setup\\OC Manager\\Subcomponents";
                    features.Add("iis_common:  . IIS common files");
                    features.Add("iis_inetmgr:  . Internet Information Services Manager");
                    features.Add("iis_asp:  . World Wide Web service > Active Server Pages");
                    features.Add("iis_webdav:  . World Wide Web service > WebDAV publishing");
                    features.Add("iis_www:  . World Wide Web service > World Wide Web service");
                }
                else if ("7".Equals(szIISVersion) || "8".Equals(szIISVersion) || "10".Equals(szIISVersion))
                {
                    // Version 7 uses the plain NetFxExtensibility and ASPNET value names, while 8
                    // and 10 use the 45-suffixed names; the labels for 8 and 10 differ only in
                    // text.
                    string sectionLabel = "";
                    szKey = "SOFTWARE\\Microsoft\\InetStp\\Components";
                    if ("7".Equals(szIISVersion))
                    {
                        sectionLabel = "Application Development Features";
                        features.Add("NetFxExtensibility:  . " + sectionLabel + " > .NET Extensibility");
                        features.Add("ASPNET:  . " + sectionLabel + " > ASP.NET");
                    }
                    else if ("8".Equals(szIISVersion))
                    {
                        sectionLabel = "Application Development";
                        features.Add("NetFxExtensibility45:  . " + sectionLabel + " > .NET Extensibility 4.5");
                        features.Add("ASPNET45:  . " + sectionLabel + " > ASP.NET 4.5");
                    }
                    else if ("10".Equals(szIISVersion))
                    {
                        sectionLabel = "Application Development Features";
                        features.Add("NetFxExtensibility45:  . " + sectionLabel + " > .NET Extensibility 4.6");
                        features.Add("ASPNET45:  . " + sectionLabel + " > ASP.NET 4.6");
                    }
                    // The ISAPI entries reuse the section label chosen above, so their display
                    // text follows the version, e.g. "Application Development > ISAPI Extensions"
                    // for version 8.
                    features.Add("ISAPIExtensions:  . " + sectionLabel + " > ISAPI Extensions");
                    features.Add("ISAPIFilter:  . " + sectionLabel + " > ISAPI Filters");
                    features.Add("DefaultDocument:  . Common HTTP Features > Default Document");
                    features.Add("StaticContent:  . Common HTTP Features > Static Content");
                }
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "listData" + features.ToString()));
                }
                // allPresent turns false at the first missing feature but the loop keeps going, so every
                // missing feature ends up in the sub-list rather than only the first.
                bool allPresent = true;
                List<ResultMsg> missing = new List<ResultMsg>();
                for (int i = 0; i < features.Count; i++)
                {
                    string szName = features[i];
                    // A non-empty return is the label of a missing feature; an empty string means
                    // the value exists or the lookup failed inside CheckIISComponent.
                    missingFeature = CheckIISComponent(szIISVersion, "VAL", szKey, szName);
                    if (!"".Equals(missingFeature))
                    {
                        ResultMsg resultMsg = new ResultMsg();
                        resultMsg.Type = MessageTypeEnum.Error;
                        resultMsg.Message = missingFeature;
                        missing.Add(resultMsg);
                        allPresent = false;
                    }
                }
                if (!allPresent)
                {
                    rm.StatusCode = StatusCodeEnum.Error;
                    rm.Type = MessageTypeEnum.Error;
                    rm.MessageCode = "100008";
                    rm.SubList = missing;
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                // On an exception rm.Message gets the label last returned by CheckIISComponent,
                // which is an empty string unless the last feature checked was missing.
                rm.StatusCode = StatusCodeEnum.Error;
                rm.Type = MessageTypeEnum.Error;
                rm.Message = missingFeature;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Two modes chosen by CheckKeyOrVal: KEY reports that IIS is not installed when szKey
        /// cannot be opened, and VAL reports a feature's display label when its value is absent.
        /// For VAL, "ASPNET:  . Application Development Features &gt; ASP.NET" splits into the
        /// value name ASPNET and the label after the colon. An empty string means present, and is
        /// also returned when an exception is caught.
        /// </summary>
        private static string CheckIISComponent(string szIISVersion, string CheckKeyOrVal, string szKey, string szName)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "szIISVersion: " + szIISVersion + ", CheckKeyOrVal" + CheckKeyOrVal + ", szKey: " + szKey + ", szName: " + szName));
            }
            string result = "";
            string valueName = "";
            string label = "";
            // Opened before the try block, so a registry exception from OpenSubKey goes to the
            // caller's catch instead of this method's.
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(szKey);
            try
            {
                if ("KEY".Equals(CheckKeyOrVal))
                {
                    if (registryKey == null)
                    {
                        result = "IIS " + szIISVersion + " that has not been installed on your computer.";
                    }
                    return result;
                }
                if ("VAL".Equals(CheckKeyOrVal))
                {
                    // Only parts 0 and 1 of the split are used, so a label containing a further
                    // colon would be cut at that colon.
                    if (szName.IndexOf(":") != -1)
                    {
                        string[] parts = szName.Split(':');
                        valueName = parts[0];
                        label = parts[1];
                    }
                }
                if (registryKey == null || registryKey.GetValue(valueName) == null)
                {
                    result = label;
                    return result;
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return "";
            }
            return "";
        }

        /// <summary>
        /// Collects ASA engine folders from the version subkeys under two vendor roots, first the
        /// root in sapKey, then the root in sybaseKey. For each version subkey, CheckAsaLocationByVer1
        /// reads Location and adds folders holding both an engine executable and an ODBC driver
        /// DLL, with the WOW6432Node root as fallback. ASA17fix runs only inside the first root's
        /// loop, so entries found under the second root are never marked. The list is sorted by
        /// Path in descending text order.
        /// </summary>
        public static List<ASAModel> GetAllASALocation()
        {
            List<ASAModel> list = new List<ASAModel>();
            try
            {
                // The four roots are two vendor roots in the native view and their WOW6432Node
                // copies; each version subkey name is appended to both forms so the helper can
                // fall back from one to the other.
                bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
                string sybaseKey = "SOFTWARE\\Sybase\\SQL Anywhere\\";
                string sapKey = "SOFTWARE\\SAP\\SQL Anywhere\\";
                string sybaseWowKey = "SOFTWARE\\Wow6432Node\\Sybase\\SQL Anywhere\\";
                string sapWowKey = "SOFTWARE\\Wow6432Node\\SAP\\SQL Anywhere\\";
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(sapKey);
                if (registryKey != null)
                {
                    string[] subKeyNames = registryKey.GetSubKeyNames();
                    if (subKeyNames != null && subKeyNames.Count() > 0)
                    {
                        for (int i = 0; i < subKeyNames.Count(); i++)
                        {
                            string version = subKeyNames[i];
                            CheckAsaLocationByVer1(list, sapKey + version, is64BitOperatingSystem, sapWowKey + version, version);
                            // The fix-up passes over the whole list after each version subkey, so
                            // earlier entries are processed again; it sets only Type and
                            // DetailVersion from the file on disk, so repeating it gives the same
                            // values.
                            if (list.Count > 0)
                            {
                                for (int j = 0; j < list.Count; j++)
                                {
                                    ASA17fix(list[j]);
                                }
                            }
                        }
                    }
                }
                // The second root is scanned after the first, and AddAsaList drops any folder
                // already found, so a folder listed under both roots keeps its first entry.
                RegistryKey registryKey2 = Registry.LocalMachine.OpenSubKey(sybaseKey);
                if (registryKey2 != null)
                {
                    string[] subKeyNames2 = registryKey2.GetSubKeyNames();
                    if (subKeyNames2 != null && subKeyNames2.Count() > 0)
                    {
                        for (int k = 0; k < subKeyNames2.Count(); k++)
                        {
                            string version = subKeyNames2[k];
                            CheckAsaLocationByVer1(list, sybaseKey + version, is64BitOperatingSystem, sybaseWowKey + version, version);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
            // Sorting by Path in descending order puts, for one Location, ...\Bin64 before
            // ...\Bin32; the sort also runs after an exception, so a partial list is still
            // ordered.
            list = list.OrderByDescending(x => x.Path).ToList();
            return list;
        }

        /// <summary>
        /// Same scan as GetAllASALocation but through CheckAsaLocationForExe, which needs only an
        /// engine executable and no ODBC driver, and which tries the WOW6432Node key before the
        /// native one. The ASA17fix pass, the sort and the error handling match the other scan.
        /// </summary>
        public static List<ASAModel> GetASALocationForToolkit()
        {
            List<ASAModel> list = new List<ASAModel>();
            try
            {
                bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
                string sybaseKey = "SOFTWARE\\Sybase\\SQL Anywhere\\";
                string sapKey = "SOFTWARE\\SAP\\SQL Anywhere\\";
                string sybaseWowKey = "SOFTWARE\\Wow6432Node\\Sybase\\SQL Anywhere\\";
                string sapWowKey = "SOFTWARE\\Wow6432Node\\SAP\\SQL Anywhere\\";
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(sapKey);
                if (registryKey != null)
                {
                    string[] subKeyNames = registryKey.GetSubKeyNames();
                    if (subKeyNames != null && subKeyNames.Count() > 0)
                    {
                        for (int i = 0; i < subKeyNames.Count(); i++)
                        {
                            string version = subKeyNames[i];
                            CheckAsaLocationForExe(list, sapKey + version, is64BitOperatingSystem, sapWowKey + version, version);
                            if (list.Count > 0)
                            {
                                for (int j = 0; j < list.Count; j++)
                                {
                                    ASA17fix(list[j]);
                                }
                            }
                        }
                    }
                }
                RegistryKey registryKey2 = Registry.LocalMachine.OpenSubKey(sybaseKey);
                if (registryKey2 != null)
                {
                    string[] subKeyNames2 = registryKey2.GetSubKeyNames();
                    if (subKeyNames2 != null && subKeyNames2.Count() > 0)
                    {
                        for (int k = 0; k < subKeyNames2.Count(); k++)
                        {
                            string version = subKeyNames2[k];
                            CheckAsaLocationForExe(list, sybaseKey + version, is64BitOperatingSystem, sybaseWowKey + version, version);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
            list = list.OrderByDescending(x => x.Path).ToList();
            return list;
        }

        /// <summary>
        /// Adds the engine folders found for one version subkey. With the native key present, it
        /// reads Location, prefers Win32, falls back to Bin32 when Win32 lacks dbeng*.exe or
        /// dbodbc*.dll, and adds the chosen folder as a 32-bit entry. On a 64-bit OS it then probes
        /// Bin64 and x64 for dbeng*.exe. Without the native key, a 64-bit OS reads the WOW6432Node
        /// key and only the 32-bit folders are probed.
        /// </summary>
        private static void CheckAsaLocationByVer1(List<ASAModel> list, string svKeyASA, bool bWin64, string svKey64ASA, string szVersion)
        {
            // engineFound, win32OdbcFound and bin32OdbcFound hold FindFile results (0 found, -1
            // not); they start at -1, so a probe that never ran counts as not found.
            int engineFound = -1;
            int win32OdbcFound = -1;
            int bin32OdbcFound = -1;
            string name = "Location";
            string location = "";
            string path = "";
            string foundFile = "";
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(svKeyASA);
            try
            {
                if (registryKey != null)
                {
                    object locationValue = registryKey.GetValue(name);
                    if (locationValue != null)
                    {
                        location = locationValue.ToString();
                        // foundFile receives the first matching file name, but only the return codes
                        // are used here.
                        engineFound = FindFile(location + "\\Win32", "dbeng*.exe", ref foundFile);
                        win32OdbcFound = FindFile(location + "\\Win32", "dbodbc*.dll", ref foundFile);
                        if (engineFound == 0 && win32OdbcFound == 0)
                        {
                            path = location + "\\Win32";
                        }
                        else
                        {
                            engineFound = FindFile(location + "\\Bin32", "dbeng*.exe", ref foundFile);
                            bin32OdbcFound = FindFile(location + "\\Bin32", "dbodbc*.dll", ref foundFile);
                            if (engineFound == 0 && bin32OdbcFound == 0)
                            {
                                path = location + "\\Bin32";
                            }
                        }
                        // An empty path means neither 32-bit folder qualified, and nothing is
                        // added for the 32-bit side.
                        if (!"".Equals(path))
                        {
                            AddAsaList(list, new ASAModel(path, szVersion));
                        }
                    }
                    // The 64-bit probes run only on a 64-bit OS and only in the native-key branch;
                    // Bin64 is added only when the Bin32 DLL probe returned 0, and x64 only when
                    // the Win32 DLL probe did.
                    if (bWin64)
                    {
                        engineFound = FindFile(location + "\\Bin64", "dbeng*.exe", ref foundFile);
                        if (engineFound == 0 && bin32OdbcFound == 0)
                        {
                            path = location + "\\Bin64";
                            AddAsaList(list, new ASAModel(path, szVersion, bWin64));
                        }
                        else if (engineFound == 0 && Logger.IsLogDebugAble)
                        {
                            Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "32-bit ODBC Driver does not exist: " + location + "\\Bin32\\dbodbc*.dll."));
                        }
                        engineFound = FindFile(location + "\\x64", "dbeng*.exe", ref foundFile);
                        if (engineFound == 0 && win32OdbcFound == 0)
                        {
                            path = location + "\\x64";
                            AddAsaList(list, new ASAModel(path, szVersion, bWin64));
                        }
                        else if (engineFound == 0 && Logger.IsLogDebugAble)
                        {
                            Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "32-bit ODBC Driver does not exist: " + location + "\\Win32\\dbodbc*.dll."));
                        }
                    }
                }
                else
                {
                    if (bWin64)
                    {
                        RegistryKey registryKey2 = Registry.LocalMachine.OpenSubKey(svKey64ASA);
                        if (registryKey2 != null)
                        {
                            object locationValue = registryKey2.GetValue(name);
                            if (locationValue != null)
                            {
                                location = locationValue.ToString();
                                engineFound = FindFile(location + "\\Win32", "dbeng*.exe", ref foundFile);
                                win32OdbcFound = FindFile(location + "\\Win32", "dbodbc*.dll", ref foundFile);
                                if (engineFound == 0 && win32OdbcFound == 0)
                                {
                                    path = location + "\\Win32";
                                }
                                else
                                {
                                    engineFound = FindFile(location + "\\Bin32", "dbeng*.exe", ref foundFile);
                                    bin32OdbcFound = FindFile(location + "\\Bin32", "dbodbc*.dll", ref foundFile);
                                    if (engineFound == 0 && bin32OdbcFound == 0)
                                    {
                                        path = location + "\\Bin32";
                                    }
                                }
                                // This fallback adds without testing path first; AddAsaList drops
                                // the entry when neither folder qualified and path is still empty.
                                AddAsaList(list, new ASAModel(path, szVersion));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
        }

        /// <summary>
        /// Adds engine folders for one version subkey, requiring only dbeng*.exe. On a 64-bit OS it
        /// probes Bin64 then x64 and offers each as a 64-bit entry; path carries over between
        /// probes, so when x64 has no engine the Bin64 path is offered again and AddAsaList drops
        /// the duplicate. It then probes Win32 and Bin32 for a 32-bit entry; if neither matches,
        /// the last 64-bit path is offered and dropped as well. Only when no probe matched is path
        /// empty, which AddAsaList also rejects.
        /// </summary>
        private static void CheckAsaLocationForExe(List<ASAModel> list, string svKeyASA, bool bWin64, string svKey64ASA, string szVersion)
        {
            string name = "Location";
            string location = "";
            string foundFile = "";
            // The WOW6432Node key is tried first here, the reverse of CheckAsaLocationByVer1; the
            // native key is read only when this one is missing.
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(svKey64ASA);
            string path = "";
            try
            {
                if (registryKey != null)
                {
                    object locationValue = registryKey.GetValue(name);
                    if (locationValue != null)
                    {
                        location = locationValue.ToString();
                        if (bWin64)
                        {
                            if (FindFile(location + "\\Bin64", "dbeng*.exe", ref foundFile) == 0)
                            {
                                path = location + "\\Bin64";
                            }
                            AddAsaList(list, new ASAModel(path, szVersion, bWin64));
                            if (FindFile(location + "\\x64", "dbeng*.exe", ref foundFile) == 0)
                            {
                                path = location + "\\x64";
                            }
                            AddAsaList(list, new ASAModel(path, szVersion, bWin64));
                        }
                        if (FindFile(location + "\\Win32", "dbeng*.exe", ref foundFile) == 0)
                        {
                            path = location + "\\Win32";
                        }
                        else
                        {
                            if (FindFile(location + "\\Bin32", "dbeng*.exe", ref foundFile) == 0)
                            {
                                path = location + "\\Bin32";
                            }
                        }
                        AddAsaList(list, new ASAModel(path, szVersion));
                    }
                }
                else
                {
                    // On a 32-bit OS the WOW6432Node key normally does not exist, so this
                    // native-key branch is where the folders are found.
                    RegistryKey registryKey2 = Registry.LocalMachine.OpenSubKey(svKeyASA);
                    if (registryKey2 != null)
                    {
                        object locationValue = registryKey2.GetValue(name);
                        if (locationValue != null)
                        {
                            location = locationValue.ToString();
                            if (FindFile(location + "\\Win32", "dbeng*.exe", ref foundFile) == 0)
                            {
                                path = location + "\\Win32";
                            }
                            else
                            {
                                if (FindFile(location + "\\Bin32", "dbeng*.exe", ref foundFile) == 0)
                                {
                                    path = location + "\\Bin32";
                                }
                            }
                            AddAsaList(list, new ASAModel(path, szVersion));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
        }

        /// <summary>
        /// Appends an entry unless it is null, has an empty Path or has a Path already in the list.
        /// The duplicate test is an ordinal, case-sensitive string match, so the first entry for a
        /// folder keeps its version and 64-bit flag, and ...\BIN32 and ...\Bin32 count as different
        /// folders.
        /// </summary>
        private static void AddAsaList(List<ASAModel> list, ASAModel svASAPath)
        {
            try
            {
                if (svASAPath != null && !"".Equals(svASAPath.Path) && !list.Exists(x => x.Path.Equals(svASAPath.Path)))
                {
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "asa path:" + svASAPath.Path));
                    }
                    list.Add(svASAPath);
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
        }

        /// <summary>
        /// Marks an entry INFO, then WARN when its folder holds dbeng17.exe whose file version is
        /// 17.0.4.x and the first four characters of x form a number from 2000 to 2087. Example:
        /// 17.0.4.2053 gives 2053 and WARN; 17.0.4.7000 or 17.0.5.2053 stay INFO. DetailVersion
        /// gets the raw FileVersion text whenever the file exists. A fourth part shorter than four
        /// characters or not numeric throws, and the catch leaves Type as INFO.
        /// </summary>
        private static void ASA17fix(ASAModel am)
        {
            string fileVersion = "";
            try
            {
                am.Type = MessageTypeEnum.INFO;
                // Only the engine file with the 17 name is examined, so entries for other versions
                // end as INFO with no DetailVersion.
                string fileName = Path.Combine(am.Path, "dbeng17.exe");
                if (File.Exists(fileName))
                {
                    fileVersion = FileVersionInfo.GetVersionInfo(fileName).FileVersion;
                    am.DetailVersion = fileVersion;
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "asa 17 version info:" + fileVersion));
                    }
                    if (fileVersion != null && !"".Equals(fileVersion))
                    {
                        string[] parts = fileVersion.Split('.');
                        // A version string with other than four dot parts leaves the entry INFO.
                        if (parts.Length == 4)
                        {
                            string major = parts[0];
                            string minor = parts[1];
                            string patch = parts[2];
                            string build = parts[3];
                            // Logged at info level without the debug guard, with the four parts
                            // run together, e.g. 17.0.4.2053 is printed as 17042053.
                            Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "vers:" + major + minor + patch + build));
                            if ("17".Equals(major) && "0".Equals(minor) && "4".Equals(patch) && !"".Equals(build))
                            {
                                build = build.Substring(0, 4);
                                int buildNumber = int.Parse(build);
                                if (buildNumber >= 2000 && buildNumber < 2088)
                                {
                                    am.Type = MessageTypeEnum.WARN;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
        }

        /// <summary>
        /// Returns 0 and stores the first match of the wildcard pattern in szReturnName when path
        /// is an existing folder with at least one match; otherwise returns -1 and leaves
        /// szReturnName unchanged. Directory.GetFiles searches only the top folder. An empty or
        /// null path fails Directory.Exists and gives -1, and an unreadable folder or bad pattern
        /// throws into the catch, which also gives -1.
        /// </summary>
        private static int FindFile(string path, string filename, ref string szReturnName)
        {
            int result;
            try
            {
                if (Directory.Exists(path))
                {
                    string[] files = Directory.GetFiles(path, filename);
                    if (files != null && files.Count() > 0)
                    {
                        szReturnName = files[0];
                        result = 0;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else
                {
                    result = -1;
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                result = -1;
            }
            return result;
        }

        /// <summary>
        /// Presence test only: true when the HKLM subkey opens, with no values read.
        /// </summary>
        private static bool IsNetServerInstalled(string szKey)
        {
            bool result = false;
            if (Registry.LocalMachine.OpenSubKey(szKey) != null)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Looks for any installed server product from a fixed table of HKLM key paths and stops at
        /// the first key that opens during enumeration. The ASN keys for 9.0, 10.0 and 11.0 in
        /// either view give WARN, code 100001, the key path and, when readable, the platform from
        /// CheckPowerServerInstalled; every other hit gives Error with code 100002. Both set
        /// StatusCode to Error and put the display name in MessagePara; with no hit StatusCode is
        /// OK. flag is only logged.
        /// </summary>
        public static ResultMsg CheckNetServerInstall(bool flag)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "flag:" + flag.ToString()));
            }
            ResultMsg result;
            try
            {
                // The eight ASN keys are those for 9.0 to 12.0 in both views; the 9.0, 10.0 and
                // 11.0 ones are named again in the test below to pick the WARN branch.
                string asn90Key = string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "9.0");
                string asn100Key = string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "10.0");
                string asn110Key = string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "11.0");
                string asn120Key = string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "12.0");
                string wowAsn90Key = string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "9.0");
                string wowAsn100Key = string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "10.0");
                string wowAsn110Key = string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "11.0");
                string wowAsn120Key = string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "12.0");
                // Dictionary.Add throws on a repeated key, so a row added twice would send the
                // method into its catch and make it return null.
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                dictionary.Add(asn90Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2017"));
                dictionary.Add(asn100Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2018"));
                dictionary.Add(asn110Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2019"));
                dictionary.Add(asn120Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2020"));
                dictionary.Add(wowAsn90Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2017"));
                dictionary.Add(wowAsn100Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2018"));
                dictionary.Add(wowAsn110Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2019"));
                dictionary.Add(wowAsn120Key, string.Format("PowerServer (PB Edition) {0} for .Net", "2020"));
                // DNS keys for the same four versions carry a different display name, and all DNS
                // hits take the Error branch.
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\DNS", "9.0"), string.Format("Pribemex PowerServer {0} for .Net", "2017"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\DNS", "9.0"), string.Format("Pribemex PowerServer {0} for .Net", "2017"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\DNS", "10.0"), string.Format("Pribemex PowerServer {0} for .Net", "2018"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\DNS", "10.0"), string.Format("Pribemex PowerServer {0} for .Net", "2018"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\DNS", "11.0"), string.Format("Pribemex PowerServer {0} for .Net", "2019"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\DNS", "11.0"), string.Format("Pribemex PowerServer {0} for .Net", "2019"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\DNS", "12.0"), string.Format("Pribemex PowerServer {0} for .Net", "2020"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\DNS", "12.0"), string.Format("Pribemex PowerServer {0} for .Net", "2020"));
                // Older ASN versions are listed for the native view, then repeated for
                // WOW6432Node; the 5.0 entry's version folder contains a space and text after the
                // number.
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "8.0"), string.Format("Pribemex Server {0} for .Net", "2016"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "7.0"), string.Format("Pribemex Server {0} for .Net", "2015"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "6.8"), string.Format("Pribemex Server {0} for .Net", "2013R2"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "6.6"), string.Format("Pribemex Server {0} for .Net", "2013"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "6.5"), string.Format("Pribemex Server {0} for .Net", "6.5"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "6.2"), string.Format("Pribemex Server {0} for .Net", "6.2"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "6.1"), string.Format("Pribemex Server {0} for .Net", "6.1"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "6.0"), string.Format("Pribemex Server {0} for .Net", "6.0"));
                dictionary.Add(string.Format("SOFTWARE\\Pribemex\\APB\\{0}\\ASN", "5.0 .NET"), string.Format("Pribemex Server {0} for .Net", "5.0"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "8.0"), string.Format("Pribemex Server {0} for .Net", "2016"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "7.0"), string.Format("Pribemex Server {0} for .Net", "2015"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "6.8"), string.Format("Pribemex Server {0} for .Net", "2013R2"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "6.6"), string.Format("Pribemex Server {0} for .Net", "2013"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "6.5"), string.Format("Pribemex Server {0} for .Net", "6.5"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "6.2"), string.Format("Pribemex Server {0} for .Net", "6.2"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "6.1"), string.Format("Pribemex Server {0} for .Net", "6.1"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "6.0"), string.Format("Pribemex Server {0} for .Net", "6.0"));
                dictionary.Add(string.Format("SOFTWARE\\WOW6432Node\\Pribemex\\APB\\{0}\\ASN", "5.0 .NET"), string.Format("Pribemex Server {0} for .Net", "5.0"));
                bool noneFound = true;
                ResultMsg resultMsg = new ResultMsg();
                // When several products are present, only the first key met during enumeration is
                // reported, because the loop breaks on the first hit.
                foreach (KeyValuePair<string, string> current in dictionary)
                {
                    string key = current.Key;
                    if (IsNetServerInstalled(key))
                    {
                        string displayName = current.Value;
                        // The 12.0 ASN keys (asn120Key and wowAsn120Key) are left out of this test, so a hit
                        // on them takes the Error branch.
                        if (asn90Key.Equals(key) || asn100Key.Equals(key) || asn110Key.Equals(key) || wowAsn90Key.Equals(key) || wowAsn100Key.Equals(key) || wowAsn110Key.Equals(key))
                        {
                            resultMsg.RegKey = key;
                            Install_Component_Information install_Component_Information = CheckPowerServerInstalled(key);
                            if (install_Component_Information != null)
                            {
                                resultMsg.Platform = install_Component_Information.PlatForm;
                            }
                            resultMsg.Type = MessageTypeEnum.WARN;
                            resultMsg.MessageCode = "100001";
                            resultMsg.MessagePara = new string[]
                            {
                                displayName
                            };
                        }
                        else
                        {
                            resultMsg.Type = MessageTypeEnum.Error;
                            resultMsg.MessageCode = "100002";
                            resultMsg.MessagePara = new string[]
                            {
                                displayName
                            };
                        }
                        resultMsg.StatusCode = StatusCodeEnum.Error;
                        noneFound = false;
                        break;
                    }
                }
                // noneFound stays true only when no key in the table opened.
                if (noneFound)
                {
                    resultMsg.StatusCode = StatusCodeEnum.OK;
                }
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "result:" + resultMsg.ToString()));
                }
                result = resultMsg;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                result = null;
            }
            return result;
        }

        /// <summary>
        /// True only when three keys all open: the SDK key for szVersion, its NetFx40 tools subkey
        /// (x64 or x86 by OS) and the multi-targeting pack key v&lt;szVersion&gt;. Example:
        /// szVersion "4.6.1" on a 64-bit OS checks ...\NETFXSDK\4.6.1,
        /// ...\NETFXSDK\4.6.1\WinSDK-NetFx40Tools-x64 and ...\Multi-Targeting Pack\v4.6.1, all
        /// under WOW6432Node. Any exception returns false.
        /// </summary>
        public static bool CheckDotNetFxSDK(string szVersion)
        {
            bool result;
            try
            {
                string sdkKey;
                string toolsKey;
                string targetingPackKey;
                if (Environment.Is64BitOperatingSystem)
                {
                    sdkKey = "SOFTWARE\\WOW6432Node\\Microsoft\\Microsoft SDKs\\NETFXSDK\\" + szVersion;
                    toolsKey = sdkKey + "\\WinSDK-NetFx40Tools-x64";
                    targetingPackKey = "SOFTWARE\\WOW6432Node\\Microsoft\\.NET Framework Platform\\Setup\\Multi-Targeting Pack\\v" + szVersion;
                }
                else
                {
                    sdkKey = "SOFTWARE\\Microsoft\\Microsoft SDKs\\NETFXSDK\\" + szVersion;
                    toolsKey = sdkKey + "\\WinSDK-NetFx40Tools-x86";
                    targetingPackKey = "SOFTWARE\\Microsoft\\.NET Framework Platform\\Setup\\Multi-Targeting Pack\\v" + szVersion;
                }
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(sdkKey);
                RegistryKey registryKey2 = Registry.LocalMachine.OpenSubKey(toolsKey);
                RegistryKey registryKey3 = Registry.LocalMachine.OpenSubKey(targetingPackKey);
                result = (registryKey != null && registryKey2 != null && registryKey3 != null);
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Needs three things: the dotnet sdk key (the x64 one under WOW6432Node on a 64-bit OS,
        /// the x86 one otherwise), a value name under it whose major and minor match szVersion, and
        /// dotnet.exe in a fixed folder on drive C. Any one missing, or an exception, returns
        /// false.
        /// </summary>
        public static bool CheckDotNetCoreSDK(string szVersion)
        {
            bool result;
            try
            {
                string name;
                if (Environment.Is64BitOperatingSystem)
                {
                    name = "SOFTWARE\\WOW6432Node\\dotnet\\Setup\\InstalledVersions\\x64\\sdk";
                }
                else
                {
                    name = "SOFTWARE\\dotnet\\Setup\\InstalledVersions\\x86\\sdk";
                }
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(name);
                string foundFile = "";
                // The folder is a fixed path, not one read from the registry or environment, so an
                // install on another drive or folder is not found.
                string dotnetFolder = "C:\\Program Files\\dotnet";
                int dotnetFound = FindFile(dotnetFolder, "dotnet.exe", ref foundFile);
                if (regKey != null && CheckDotNetCoreSDKVesion(szVersion, regKey) && dotnetFound == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Compares the first two dot parts of szVersion with those of each value name under
        /// regKey, treating each value name as a version string. Example: "3.1" matches "3.1.402"
        /// but not "3.0.100" or "5.0.100". A szVersion without a dot, or a value name without one,
        /// throws IndexOutOfRangeException; the catch returns false, so a dotless value name ends
        /// the scan there.
        /// </summary>
        public static bool CheckDotNetCoreSDKVesion(string szVersion, RegistryKey regKey)
        {
            bool result;
            try
            {
                string[] valueNames = regKey.GetValueNames();
                string[] wanted = szVersion.Split('.');
                for (int i = 0; i < valueNames.Length; i++)
                {
                    string[] installed = valueNames[i].Split('.');
                    // Text equality per part, so "3.1" does not match a value name "03.1.100".
                    if (wanted[0].Equals(installed[0]) && wanted[1].Equals(installed[1]))
                    {
                        result = true;
                        return result;
                    }
                }
                result = false;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// x86 variant: always reads the WOW6432Node x86 sdk key and looks for dotnet.exe in the
        /// fixed x86 Program Files folder, with the same major.minor rule. On a 32-bit OS that node
        /// normally does not exist, so the result is false.
        /// </summary>
        public static bool CheckDotNetCoreSDK_86(string szVersion)
        {
            bool result;
            try
            {
                string name = "SOFTWARE\\WOW6432Node\\dotnet\\Setup\\InstalledVersions\\x86\\sdk";
                RegistryKey regKey = Registry.LocalMachine.OpenSubKey(name);
                string foundFile = "";
                string dotnetFolder = "C:\\Program Files (x86)\\dotnet";
                int dotnetFound = FindFile(dotnetFolder, "dotnet.exe", ref foundFile);
                if (regKey != null && CheckDotNetCoreSDKVesion(szVersion, regKey) && dotnetFound == 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Scans each subkey of the Uninstall key (WOW6432Node on a 64-bit OS) for a DisplayName
        /// containing a fixed SDK prefix plus szVersion, and counts it only if DisplayVersion
        /// contains szVersion and an Installed value exists. The loop does not stop at a match and
        /// never resets result, so one matching entry is enough. A subkey that cannot be opened
        /// makes GetValue throw, and the catch keeps whatever result was reached.
        /// </summary>
        public static bool CheckTypeScriptSDK(string szVersion)
        {
            string name;
            RegistryKey registryKey = null;
            bool result = false;
            try
            {
                string sdkName = "TypeScript SDK " + szVersion;
                if (Environment.Is64BitOperatingSystem)
                {
                    name = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
                }
                else
                {
                    name = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
                }
                registryKey = Registry.LocalMachine.OpenSubKey(name);
                if (registryKey != null)
                {
                    string[] subKeyNames = registryKey.GetSubKeyNames();
                    for (int i = 0; i < subKeyNames.Length; i++)
                    {
                        RegistryKey registryKey2 = Registry.LocalMachine.OpenSubKey(name + "\\" + subKeyNames[i]);
                        object displayName = registryKey2.GetValue("DisplayName");
                        if (displayName != null)
                        {
                            if (displayName.ToString().Contains(sdkName))
                            {
                                object displayVersion = registryKey2.GetValue("DisplayVersion");
                                object installed = registryKey2.GetValue("Installed");
                                // Contains is a substring test, so szVersion "1.0" is also found
                                // inside a DisplayVersion such as "1.0.3".
                                if (displayVersion != null && installed != null && displayVersion.ToString().Contains(szVersion))
                                {
                                    result = true;
                                }
                            }
                        }
                        registryKey2.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// True when the DwExport plug-in key under the PB key for pbmajorversion opens, its
        /// Location is non-empty and that folder holds the exporter executable. Convert.ToString
        /// turns a missing Location into an empty string, which fails Directory.Exists inside
        /// FindFile and gives false. Exceptions are logged and give false.
        /// </summary>
        public static bool CheckDwExportInstalled(string pbmajorversion)
        {
            string keyName;
            if (Environment.Is64BitOperatingSystem)
            {
                keyName = "SOFTWARE\\Wow6432Node\\Sybase\\PowerBuilder\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            else
            {
                keyName = "SOFTWARE\\Sybase\\PowerBuilder\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            string foundFile = string.Empty;
            RegistryKey registryKey = null;
            bool result = false;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(keyName);
                if (registryKey != null)
                {
                    string path = Convert.ToString(registryKey.GetValue("Location"));
                    if (FindFile(path, "PowerBuilder.Exporter.exe", ref foundFile) == 0 && !string.IsNullOrEmpty(path))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Reads the DwExport plug-in key under the SnapDevelop branch for pbmajorversion; the
        /// method returns true exactly when the key opens and its Location value is non-empty.
        /// </summary>
        public static bool CheckDwConverterInstalled(string pbmajorversion)
        {
            string keyName;
            if (Environment.Is64BitOperatingSystem)
            {
                keyName = "SOFTWARE\\Wow6432Node\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            else
            {
                keyName = "SOFTWARE\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            string foundFile = string.Empty;
            RegistryKey registryKey = null;
            bool result = false;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(keyName);
                if (registryKey != null)
                {
                    string path = Convert.ToString(registryKey.GetValue("Location"));
                    FindFile(path, "PowerBuilder.Exporter.exe", ref foundFile);
                    if (!string.IsNullOrEmpty(path))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Same test as CheckDwConverterInstalled, under the RS branch of the registry.
        /// </summary>
        public static bool CheckDwConverterInstalledForRS(string pbmajorversion)
        {
            string keyName;
            if (Environment.Is64BitOperatingSystem)
            {
                keyName = "SOFTWARE\\Wow6432Node\\Pribemex\\RapidSharp\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            else
            {
                keyName = "SOFTWARE\\Pribemex\\RapidSharp\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            string foundFile = string.Empty;
            RegistryKey registryKey = null;
            bool result = false;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(keyName);
                if (registryKey != null)
                {
                    string path = Convert.ToString(registryKey.GetValue("Location"));
                    FindFile(path, "PowerBuilder.Exporter.exe", ref foundFile);
                    if (!string.IsNullOrEmpty(path))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Appends a record named DwConverter when the plug-in key under the SnapDevelop branch has
        /// a non-empty Location and all of Location, BuildFlag, Build and Language exist; Build
        /// becomes the record's Version. Nothing is added otherwise. DwConverter is also one of the
        /// names ComponentNameProcessorFileinfomation switches on.
        /// </summary>
        public static void CheckDwConverterInformation(string pbmajorversion, List<Install_Component_Information> installedList)
        {
            Install_Component_Information install_Component_Information = new Install_Component_Information();
            string keyName;
            if (Environment.Is64BitOperatingSystem)
            {
                keyName = "SOFTWARE\\Wow6432Node\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            else
            {
                keyName = "SOFTWARE\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\DwExport";
            }
            string foundFile = string.Empty;
            RegistryKey registryKey = null;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(keyName);
                if (registryKey != null)
                {
                    string path = Convert.ToString(registryKey.GetValue("Location"));
                    FindFile(path, "PowerBuilder.Exporter.exe", ref foundFile);
                    if (!string.IsNullOrEmpty(path))
                    {
                        object location = registryKey.GetValue("Location");
                        object buildFlag = registryKey.GetValue("BuildFlag");
                        object build = registryKey.GetValue("Build");
                        object language = registryKey.GetValue("Language");
                        if (location != null && buildFlag != null && build != null && language != null)
                        {
                            install_Component_Information.ComponetName = "DwConverter";
                            install_Component_Information.Version = build.ToString();
                            install_Component_Information.InstallPath = location.ToString();
                            install_Component_Information.Language = language.ToString();
                            install_Component_Information.BuildFlag = buildFlag.ToString();
                            installedList.Add(install_Component_Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
        }

        /// <summary>
        /// True when the PSMigrator plug-in key under the SnapDevelop branch opens and has a
        /// non-empty Location; no file on disk is probed.
        /// </summary>
        public static bool CheckPSMigratorInstalled(string pbmajorversion)
        {
            string name;
            if (Environment.Is64BitOperatingSystem)
            {
                name = "SOFTWARE\\Wow6432Node\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\PSMigrator";
            }
            else
            {
                name = "SOFTWARE\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\PSMigrator";
            }
            RegistryKey registryKey = null;
            bool result = false;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(name);
                if (registryKey != null && !string.IsNullOrEmpty(Convert.ToString(registryKey.GetValue("Location"))))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Same test as CheckPSMigratorInstalled, under the RS branch.
        /// </summary>
        public static bool CheckPSMigratorInstalledForRS(string pbmajorversion)
        {
            string name;
            if (Environment.Is64BitOperatingSystem)
            {
                name = "SOFTWARE\\Wow6432Node\\Pribemex\\RapidSharp\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\PSMigrator";
            }
            else
            {
                name = "SOFTWARE\\Pribemex\\RapidSharp\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\PSMigrator";
            }
            RegistryKey registryKey = null;
            bool result = false;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(name);
                if (registryKey != null && !string.IsNullOrEmpty(Convert.ToString(registryKey.GetValue("Location"))))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Same pattern as CheckDwConverterInformation for the PSMigrator key: appends a
        /// ScriptMigrator record with Build as its Version when all four values exist and Location
        /// is non-empty.
        /// </summary>
        public static void CheckPSMigratorInformation(string pbmajorversion, List<Install_Component_Information> installedList)
        {
            Install_Component_Information install_Component_Information = new Install_Component_Information();
            string name;
            if (Environment.Is64BitOperatingSystem)
            {
                name = "SOFTWARE\\Wow6432Node\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\PSMigrator";
            }
            else
            {
                name = "SOFTWARE\\Pribemex\\SnapDevelop\\" + pbmajorversion + "\\Plugin\\PSMigrator";
            }
            RegistryKey registryKey = null;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(name);
                if (registryKey != null && !string.IsNullOrEmpty(Convert.ToString(registryKey.GetValue("Location"))))
                {
                    object location = registryKey.GetValue("Location");
                    object buildFlag = registryKey.GetValue("BuildFlag");
                    object build = registryKey.GetValue("Build");
                    object language = registryKey.GetValue("Language");
                    if (location != null && buildFlag != null && build != null && language != null)
                    {
                        install_Component_Information.ComponetName = "ScriptMigrator";
                        install_Component_Information.Version = build.ToString();
                        install_Component_Information.InstallPath = location.ToString();
                        install_Component_Information.Language = language.ToString();
                        install_Component_Information.BuildFlag = buildFlag.ToString();
                        installedList.Add(install_Component_Information);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
        }

        /// <summary>
        /// Confirms that the iOS and Android package manifests of an installed toolkit carry the
        /// expected keys. The build number is the third dot part of toolkitLocation.Version, e.g.
        /// "20.0.1234.0" gives "1234", which picks the Build 1234 folder under
        /// InstallPath\Package\AppData\&lt;platform&gt;. Both keys must equal the ones passed in. A
        /// missing manifest reads as an empty key; a Version with fewer than three parts, a null
        /// argument or any other exception gives false.
        /// </summary>
        public static bool CheckToolkitPackageInstalled(Install_Component_Information toolkitLocation, string iosKey, string androidKey, string displayMaxVersion)
        {
            try
            {
                string buildnum = toolkitLocation.Version.Split('.')[2];
                string installedIosKey = Getkey(Path.Combine(toolkitLocation.InstallPath, string.Format("Package\\AppData\\{0}\\PowerServer {1} Build {2}\\DownloadFiles.xml", "ios", "2020", buildnum)));
                string installedAndroidKey = Getkey(Path.Combine(toolkitLocation.InstallPath, string.Format("Package\\AppData\\{0}\\PowerServer {1} Build {2}\\DownloadFiles.xml", "Android", "2020", buildnum)));
                Logger.LogDebug(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "ioskey:" + installedIosKey + "Androidkey:" + installedAndroidKey));
                // Equals on a null iosKey or androidKey throws, and the catch turns that into
                // false.
                if (iosKey.Equals(installedIosKey) && androidKey.Equals(installedAndroidKey))
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads the XML with XmlResolver set to null, so external resources referenced by the file
        /// are not resolved, selects the DownloadFiles root element and returns its key attribute.
        /// A missing file, bad XML, another root element or a missing key attribute all end in the
        /// catch and return an empty string.
        /// </summary>
        public static string Getkey(string xmlLocation)
        {
            try
            {
                Logger.LogDebug(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "xml:" + xmlLocation));
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(xmlLocation);
                XmlElement xmlElement = (XmlElement)xmlDocument.SelectSingleNode("DownloadFiles");
                Logger.LogDebug(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "key:" + xmlElement.Attributes["key"].Value));
                return xmlElement.Attributes["key"].Value;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Asks IsVersionInstall whether ToolkitInstalledVersion lies in the minver/maxver range of
        /// the iOS or the Android manifest, and returns true if either accepts it. The build number
        /// is cut from the third dot part of toolkitLocation, and the same string is the base
        /// folder of both manifest paths. A string with fewer than three dot parts throws and
        /// returns false.
        /// </summary>
        public static bool CheckToolkitPackageVersionInstall(string toolkitLocation, string ToolkitInstalledVersion, string displayMaxVersion)
        {
            try
            {
                string buildnum = toolkitLocation.Split('.')[2];
                bool iosInstalled = IsVersionInstall(Path.Combine(toolkitLocation, string.Format("Package\\AppData\\{0}\\PowerServer {1} Build {2}\\DownloadFiles.xml", "ios", "2020", buildnum)), ToolkitInstalledVersion);
                bool androidInstalled = IsVersionInstall(Path.Combine(toolkitLocation, string.Format("Package\\AppData\\{0}\\PowerServer {1} Build {2}\\DownloadFiles.xml", "Android", "2020", buildnum)), ToolkitInstalledVersion);
                Logger.LogDebug(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "version:" + iosInstalled.ToString() + androidInstalled.ToString()));
                if (iosInstalled || androidInstalled)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Range test against the manifest's minver and maxver attributes, compared with
        /// string.Compare as text rather than as parsed versions. Only minver set: accept when the
        /// version sorts at or after it; only maxver: at or before it; both: within both; neither:
        /// accept. Example: minver "1.2" and maxver "1.5" accept "1.3" and reject "1.6". Any
        /// exception returns true.
        /// </summary>
        public static bool IsVersionInstall(string xmlLocation, string ToolkitInstalledCersion)
        {
            try
            {
                Logger.LogDebug(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "xml:" + xmlLocation));
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(xmlLocation);
                XmlElement xmlElement = (XmlElement)xmlDocument.SelectSingleNode("DownloadFiles");
                // Attributes[name] returns null for an absent attribute, so .Value throws and the
                // catch returns true; both attributes must exist, even empty, for the range test
                // to run.
                string minVersion = xmlElement.Attributes["minver"].Value;
                string maxVersion = xmlElement.Attributes["maxver"].Value;
                if (!string.IsNullOrEmpty(minVersion) && string.IsNullOrEmpty(maxVersion))
                {
                    if (string.Compare(ToolkitInstalledCersion, minVersion) >= 0)
                    {
                        return true;
                    }
                    return false;
                }
                else if (string.IsNullOrEmpty(minVersion) && !string.IsNullOrEmpty(maxVersion))
                {
                    if (string.Compare(ToolkitInstalledCersion, maxVersion) <= 0)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    if (!string.IsNullOrEmpty(minVersion) && !string.IsNullOrEmpty(maxVersion))
                    {
                        if (string.Compare(ToolkitInstalledCersion, minVersion) >= 0 && string.Compare(ToolkitInstalledCersion, maxVersion) <= 0)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Removes the dots from pb_InnerVersion to form the runtime DLL suffix, e.g. "19.0"
        /// becomes "190" and the files PBSHR190.dll, PBSYS190.dll and PBVM190.dll directly under
        /// fileSharePath. Any one locked gives an Error result, and || stops at the first locked
        /// file. Missing files count as free. A null pb_InnerVersion throws before the try and
        /// reaches the caller.
        /// </summary>
        public static ResultMsg CheckFileIsUse(string fileSharePath, string pb_InnerVersion)
        {
            if (Logger.IsLogDebugDetailAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "fileSharePath:" + fileSharePath + ",pb_InnerVersion:" + pb_InnerVersion));
            }
            pb_InnerVersion = pb_InnerVersion.Replace(".", "");
            string pbshrFile = fileSharePath + string.Format("\\PBSHR{0}.dll", pb_InnerVersion);
            string pbsysFile = fileSharePath + string.Format("\\PBSYS{0}.dll", pb_InnerVersion);
            string pbvmFile = fileSharePath + string.Format("\\PBVM{0}.dll", pb_InnerVersion);
            ResultMsg result = new ResultMsg();
            try
            {
                if (IsFileInUse(pbshrFile) || IsFileInUse(pbsysFile) || IsFileInUse(pbvmFile))
                {
                    result.StatusCode = StatusCodeEnum.Error;
                    result.Type = MessageTypeEnum.Error;
                }
                else
                {
                    result.StatusCode = StatusCodeEnum.OK;
                }
                if (Logger.IsLogDebugDetailAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "rm:" + result));
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return result;
            }
        }

        /// <summary>
        /// Tries to open the file for read/write with FileShare.None: success means no other handle
        /// is open and gives false, and any exception (sharing violation, access denied, and so on)
        /// gives true. A missing file returns false without an attempt. The stream is closed in
        /// finally, so the probe itself holds no lock afterwards.
        /// </summary>
        private static bool IsFileInUse(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            bool result = true;
            FileStream fileStream = null;
            try
            {
                FileInfo fileInfo = new FileInfo(fileName);
                // A read-only file cannot be opened for writing, so its attribute is cleared for
                // the attempt and set back after it, whether or not the open succeeds.
                if (fileInfo.IsReadOnly)
                {
                    fileInfo.IsReadOnly = false;
                    try
                    {
                        fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                        result = false;
                    }
                    finally
                    {
                        fileInfo.IsReadOnly = true;
                    }
                }
                else
                {
                    fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                    result = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Treats an OS major version of 10 or more as already having the runtime. Below that it
        /// returns false only when both the VC runtime check for 14.0 and the Windows update check
        /// fail; either one passing is enough. An exception returns true, so an error counts as a
        /// pass. osType is not read.
        /// </summary>
        public static bool CheckUniversalCRT(Version ver, string osType)
        {
            Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            bool result = true;
            try
            {
                if (ver.Major >= 10)
                {
                    result = true;
                }
                else
                {
                    // Both checks always run, and the update check launches a batch process, so
                    // this branch costs a process start even when the runtime is found.
                    bool vcRuntimeInstalled = CheckVCRuntimeInstalled("14.0");
                    bool updateInstalled = CheckWindowsUpdateInstalled("KB2999226");
                    if (!vcRuntimeInstalled && !updateInstalled)
                    {
                        result = false;
                    }
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "results:" + result.ToString()));
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns the missing-prerequisite list built by GenKBUrlByOS; an empty list means nothing
        /// was found missing, the OS name matched a branch with no checks, or an exception stopped
        /// the checks early.
        /// </summary>
        public static List<ResultMsg> CheckSystemDependence()
        {
            Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            List<ResultMsg> list = new List<ResultMsg>();
            try
            {
                GenKBUrlByOS(list);
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "results:" + list.Count));
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return list;
        }

        /// <summary>
        /// Returns true for any OS name other than the two tested here, and for those two only when
        /// the update is found.
        /// </summary>
        private static bool CheckKB2533623ForWin7(string osType)
        {
            return (!"Windows 7".Equals(osType) && !"Windows Server 2008 R2".Equals(osType)) || CheckWindowsUpdateInstalled("KB2533623");
        }

        /// <summary>
        /// Runs a generated batch file that filters the hotfix IDs reported by wmic qfe for szKBID
        /// and prints 0 when findstr matched, 1 otherwise. Newlines are removed from the output,
        /// the ID is removed from what remains and the rest trimmed; only a remainder of exactly
        /// "0" counts as installed. Example: "&lt;ID&gt;  \r\n0\r\n" becomes "&lt;ID&gt;  0", then
        /// "0". An ID rejected by WriteTemBat, empty output or a failed run gives false.
        /// </summary>
        private static bool CheckWindowsUpdateInstalled(string szKBID)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "szKBID:" + szKBID));
            }
            bool result = false;
            string errMsg = "";
            try
            {
                string batPath = WriteTemBat(szKBID);
                string output;
                if (batPath != null)
                {
                    output = ExecBat(batPath, ref errMsg);
                    // The batch file is deleted as soon as the run ends, before its output is
                    // examined.
                    DelTemBat(batPath);
                    output = output.Replace("\n", "").Replace("\r", "");
                }
                else
                {
                    return result;
                }
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "nResult:" + output));
                if (!"".Equals(output) && output.Contains(szKBID))
                {
                    output = output.Replace(szKBID, "").Trim();
                }
                // A remainder of "1" (no match) or anything else, such as text from an error,
                // leaves result false.
                if ("0".Equals(output))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return result;
            }
            return result;
        }

        /// <summary>
        /// Writes hotfix.bat into the folder from CommonUtil.GetTempPath and returns its path, or
        /// null on failure. The ID is accepted only when each character is a letter or digit, so no
        /// quotes, pipes or other batch syntax reach the findstr line. An older file of the same
        /// name is deleted first; that delete runs outside the try, so a locked old file throws to
        /// the caller, whose catch yields false.
        /// </summary>
        private static string WriteTemBat(string kbId)
        {
            if (string.IsNullOrEmpty(kbId) || !kbId.All(char.IsLetterOrDigit))
            {
                return null;
            }
            string batPath = Path.Combine(CommonUtil.GetTempPath(), "hotfix.bat");
            if (File.Exists(batPath))
            {
                File.Delete(batPath);
            }
            string result;
            try
            {
                using (StreamWriter streamWriter = new StreamWriter(batPath))
                {
                    streamWriter.WriteLine("@echo off");
                    // findstr sets errorlevel 0 when any line matched; the next line turns that
                    // into the single digit read back by CheckWindowsUpdateInstalled.
                    streamWriter.WriteLine("wmic qfe GET hotfixid | findstr /C:\"" + kbId + "\"");
                    streamWriter.WriteLine("if %errorlevel% equ 0 (echo 0) else  (echo 1)");
                }
                if (File.Exists(batPath))
                {
                    result = batPath;
                }
                else
                {
                    result = null;
                }
            }
            catch (Exception)
            {
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Removes the batch file if it exists; a failed delete is logged and otherwise ignored.
        /// </summary>
        private static void DelTemBat(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
        }

        /// <summary>
        /// Runs the file with no window and both output streams redirected, waits for it to exit,
        /// then reads all of standard output as the result and standard error into errMsg. The
        /// working folder is the file's own folder. On an exception the result is an empty string
        /// and errMsg keeps its previous value. UseShellExecute has to stay false for stream
        /// redirection to be allowed.
        /// </summary>
        public static string ExecBat(string batPath, ref string errMsg)
        {
            string result = string.Empty;
            try
            {
                using (Process process = new Process())
                {
                    FileInfo fileInfo = new FileInfo(batPath);
                    process.StartInfo.WorkingDirectory = fileInfo.Directory.FullName;
                    process.StartInfo.FileName = batPath;
                    process.StartInfo.CreateNoWindow = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.UseShellExecute = false;
                    process.Start();
                    process.WaitForExit();
                    result = process.StandardOutput.ReadToEnd();
                    errMsg = process.StandardError.ReadToEnd();
                }
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "outPutString:" + result + ",errMsg:" + errMsg));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Reads Installed, Major and Minor from the VC runtime key for szVersion (x64 on a 64-bit
        /// OS, x86 otherwise) and returns true when Installed is "1", Major is at least 14 and
        /// Minor at least 11. Example: 1, 14, 29 gives true; 1, 14, 10 gives false. A missing key
        /// or value gives false, and non-numeric Major or Minor throws in int.Parse with the catch
        /// leaving false.
        /// </summary>
        private static bool CheckVCRuntimeInstalled(string szVersion)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "szVersion:" + szVersion));
            }
            bool result = false;
            int minor = 0;
            string name;
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    name = "SOFTWARE\\Microsoft\\VisualStudio\\" + szVersion + "\\vc\\runtimes\\x64";
                }
                else
                {
                    name = "SOFTWARE\\Microsoft\\VisualStudio\\" + szVersion + "\\vc\\runtimes\\x86";
                }
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(name);
                if (registryKey != null)
                {
                    object installedValue = registryKey.GetValue("Installed");
                    object majorValue = registryKey.GetValue("Major");
                    string installed = "";
                    object minorValue = registryKey.GetValue("Minor");
                    if (installedValue != null && majorValue != null && minorValue != null)
                    {
                        installed = installedValue.ToString();
                        if ("1".Equals(installed))
                        {
                            int major = int.Parse(majorValue.ToString());
                            minor = int.Parse(minorValue.ToString());
                            if (major >= 14 && minor >= 11)
                            {
                                result = true;
                            }
                        }
                    }
                }
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "bRetCode:" + result.ToString()));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Adds one ResultMsg per missing prerequisite, each with a display name and, when IsLink
        /// is true, a download link. The OS is identified by the name string from
        /// WindowsVersionDetector.GetVersion(), and the x64 or x86 suffix comes from the OS bitness
        /// and goes into the package file names. Names not handled by any branch add nothing. Each
        /// update test starts a batch run, so one call can launch several processes.
        /// </summary>
        private static void GenKBUrlByOS(List<ResultMsg> results)
        {
            try
            {
                ResultMsg resultMsg = null;
                bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
                string platform;
                if (is64BitOperatingSystem)
                {
                    platform = "x64";
                }
                else
                {
                    platform = "x86";
                }
                // version feeds the too-old test and CheckUniversalCRT, while the branch choice
                // itself uses the name string osName.
                Version version = Environment.OSVersion.Version;
                string servicePack = Environment.OSVersion.ServicePack;
                string osName = TorroRia.BLL.Services.Util.WindowsVersionDetector.GetVersion();
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogInfo(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "OSVersion:" + version + ",servicePack:" + servicePack + ",osType:" + osName));
                }
                // This version test runs before the name tests; when it matches, only the too-old
                // message is added and no update is checked.
                if (version.Major < 6 && version.Minor <= 0)
                {
                    resultMsg = new ResultMsg();
                    resultMsg.Message = "Your Operating System is too old.";
                    resultMsg.IsLink = false;
                    results.Add(resultMsg);
                }
                else if ("Windows 10".Equals(osName) || "Windows Server 2016 Technical Preview".Equals(osName))
                {
                    // The Windows 10 and Server 2016 preview names need no updates, so nothing is
                    // added.
                    return;
                }
                else if ("Windows 8.1".Equals(osName) || "Windows Server 2012 R2".Equals(osName))
                {
                    // On 64-bit, the 8.1 and Server 2012 R2 names check the same three updates and
                    // differ only in link targets; 32-bit uses a third set of links. A missing
                    // second update adds two entries, the compression-flag tool and the update
                    // package, sharing one link.
                    if (is64BitOperatingSystem)
                    {
                        if ("Windows 8.1".Equals(osName))
                        {
                            if (!CheckWindowsUpdateInstalled("KB2919442"))
                            {
                                resultMsg = new ResultMsg();
                                resultMsg.Message = string.Format("Windows8.1-KB2919442-{0}.msu", platform);
                                resultMsg.IsLink = true;
                                resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42162";
                                results.Add(resultMsg);
                            }
                            if (!CheckWindowsUpdateInstalled("KB2919355"))
                            {
                                resultMsg = new ResultMsg();
                                resultMsg.Message = "clearcompressionflag.exe";
                                resultMsg.IsLink = true;
                                resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42335";
                                results.Add(resultMsg);
                                resultMsg = new ResultMsg();
                                resultMsg.Message = string.Format("Windows8.1-KB2919355-{0}.msu", platform);
                                resultMsg.IsLink = true;
                                resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42335";
                                results.Add(resultMsg);
                            }
                            if (!CheckWindowsUpdateInstalled("KB2999226"))
                            {
                                resultMsg = new ResultMsg();
                                resultMsg.Message = string.Format("Windows8.1-KB2999226-{0}.msu", platform);
                                resultMsg.IsLink = true;
                                resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=48234";
                                results.Add(resultMsg);
                            }
                            // Returning here keeps the server-name checks below from running as
                            // well for the 8.1 name.
                            return;
                        }
                        if (!CheckWindowsUpdateInstalled("KB2919442"))
                        {
                            resultMsg = new ResultMsg();
                            resultMsg.Message = string.Format("Windows8.1-KB2919442-{0}.msu", platform);
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42153";
                            results.Add(resultMsg);
                        }
                        if (!CheckWindowsUpdateInstalled("KB2919355"))
                        {
                            resultMsg = new ResultMsg();
                            resultMsg.Message = "clearcompressionflag.exe";
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42334";
                            results.Add(resultMsg);
                            resultMsg = new ResultMsg();
                            resultMsg.Message = string.Format("Windows8.1-KB2919355-{0}.msu", platform);
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42334";
                            results.Add(resultMsg);
                        }
                        if (!CheckWindowsUpdateInstalled("KB2999226"))
                        {
                            resultMsg = new ResultMsg();
                            resultMsg.Message = string.Format("Windows8.1-KB2999226-{0}.msu", platform);
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=48234";
                            results.Add(resultMsg);
                        }
                    }
                    else
                    {
                        if (!CheckWindowsUpdateInstalled("KB2919442"))
                        {
                            resultMsg = new ResultMsg();
                            resultMsg.Message = string.Format("Windows8.1-KB2919442-{0}.msu", platform);
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42135";
                            results.Add(resultMsg);
                        }
                        if (!CheckWindowsUpdateInstalled("KB2919355"))
                        {
                            resultMsg = new ResultMsg();
                            resultMsg.Message = "clearcompressionflag.exe";
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42327";
                            results.Add(resultMsg);
                            resultMsg = new ResultMsg();
                            resultMsg.Message = string.Format("Windows8.1-KB2919355-{0}.msu", platform);
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=42327";
                            results.Add(resultMsg);
                        }
                        if (!CheckWindowsUpdateInstalled("KB2999226"))
                        {
                            resultMsg = new ResultMsg();
                            resultMsg.Message = string.Format("Windows8.1-KB2999226-{0}.msu", platform);
                            resultMsg.IsLink = true;
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=48234";
                            results.Add(resultMsg);
                        }
                    }
                }
                else if ("Windows 8".Equals(osName))
                {
                    if (!CheckWindowsUpdateInstalled("KB2999226"))
                    {
                        resultMsg = new ResultMsg();
                        resultMsg.Message = string.Format("Windows8-RT-KB2999226-{0}.msu", platform);
                        resultMsg.IsLink = true;
                        resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=48234";
                        results.Add(resultMsg);
                    }
                }
                else if ("Windows 7".Equals(osName) || "Windows Server 2008 R2".Equals(osName))
                {
                    string osLabel;
                    if ("Windows 7".Equals(osName))
                    {
                        osLabel = "Windows 7 ";
                    }
                    else
                    {
                        osLabel = "Windows Server 2008 R2 ";
                    }
                    // An empty ServicePack string counts as no service pack. Otherwise the text
                    // after "Service Pack" is parsed, so "Service Pack 1" gives 1, and a value
                    // below 1 also counts as missing. Text that does not parse is logged and
                    // treated as present.
                    bool servicePackMissing = "".Equals(servicePack);
                    if (!servicePackMissing)
                    {
                        try
                        {
                            servicePack = servicePack.Replace("Service Pack", "").Trim();
                            if (int.Parse(servicePack) < 1)
                            {
                                servicePackMissing = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.PrintStackTrace(ex);
                        }
                    }
                    if (servicePackMissing)
                    {
                        resultMsg = new ResultMsg();
                        resultMsg.Message = osLabel + "Service Pack 1 (KB976932)";
                        resultMsg.IsLink = true;
                        resultMsg.LinkUrl = "https://www.microsoft.com/en-hk/download/details.aspx?id=5842";
                        results.Add(resultMsg);
                    }
                    // A false result means this is one of the two names CheckKB2533623ForWin7
                    // tests and the update was not found, so the package entry is added with the
                    // link chosen by bitness.
                    if (!CheckKB2533623ForWin7(osName))
                    {
                        resultMsg = new ResultMsg();
                        resultMsg.Message = string.Format("Windows6.1-KB2533623-{0}.msu", platform);
                        resultMsg.IsLink = true;
                        if (is64BitOperatingSystem)
                        {
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-ie/download/details.aspx?id=26764";
                        }
                        else
                        {
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-hk/download/details.aspx?id=26767";
                        }
                        results.Add(resultMsg);
                    }
                    // CheckUniversalCRT receives the real OS version; with a major below 10 it
                    // accepts either the VC runtime or the update, so only both missing adds this
                    // entry.
                    if (!CheckUniversalCRT(version, osName))
                    {
                        resultMsg = new ResultMsg();
                        resultMsg.Message = string.Format("Windows6.1-KB2999226-{0}.msu", platform);
                        resultMsg.IsLink = true;
                        resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=48234";
                        results.Add(resultMsg);
                    }
                }
                else if ("Windows Vista".Equals(osName) || "Windows Server 2008".Equals(osName))
                {
                    string osLabel;
                    if ("Windows Vista".Equals(osName))
                    {
                        osLabel = "Windows Vista ";
                    }
                    else
                    {
                        osLabel = "Windows Server 2008 ";
                    }
                    // Same service-pack logic as above with 2 as the minimum, and the x64 and x86
                    // messages differ in text and link.
                    bool servicePackMissing = "".Equals(servicePack);
                    if (!servicePackMissing)
                    {
                        try
                        {
                            servicePack = servicePack.Replace("Service Pack", "").Trim();
                            if (int.Parse(servicePack) < 2)
                            {
                                servicePackMissing = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.PrintStackTrace(ex);
                        }
                    }
                    if (servicePackMissing)
                    {
                        resultMsg = new ResultMsg();
                        resultMsg.IsLink = true;
                        if (is64BitOperatingSystem)
                        {
                            resultMsg.Message = osLabel + "Service Pack 2 for x64-based systems (KB948465)";
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-hk/download/details.aspx?id=17669";
                        }
                        else
                        {
                            resultMsg.Message = osLabel + "Service Pack 2 (KB948465)";
                            resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=16468";
                        }
                        results.Add(resultMsg);
                    }
                    if (!CheckWindowsUpdateInstalled("KB2999226"))
                    {
                        resultMsg = new ResultMsg();
                        resultMsg.Message = string.Format("Windows6.0-KB2999226-{0}.msu", platform);
                        resultMsg.IsLink = true;
                        resultMsg.LinkUrl = "https://www.microsoft.com/en-us/download/details.aspx?id=48234";
                        results.Add(resultMsg);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
        }

        /// <summary>
        /// Path list shared by the PB and IM file checks. ComponentNameProcessorFileinfomation
        /// replaces it with a new list on every call before ExistPBFile or ExistIMFile append to
        /// it, so those two must only run after that reset. The field is static, so every caller
        /// sees the same instance.
        /// </summary>
        private static List<string> fileList;

        /// <summary>
        /// Picks the in-use check for a component before it is installed over: the mobile server
        /// and Toolkit look for running processes by name, Help checks its chm file, PB and IM
        /// check runtime, IDE and demo files, the plug-in names check the IDE executable and their
        /// module DLL, and the Snap IDE names check IDE files plus PB files when iciComponent is
        /// given. Unknown names return OK. The plug-in cases read iciComponent.InstallPath, so a
        /// null iciComponent throws and the catch returns the fresh ResultMsg with its status
        /// unset.
        /// </summary>
        public static ResultMsg ComponentNameProcessorFileinfomation(string componentName, string installedPath, string installedSharedPath, string versionID, string maxversion, string pbmajorversion, Install_Component_Information iciComponent)
        {
            ResultMsg result = new ResultMsg();
            try
            {
                CommonUtilService.fileList = new List<string>();
                switch (componentName)
                {
                    case "PowerServerMobile":
                        {
                            List<string> processes = new List<string>();
                            processes.Add("w3wp");
                            processes.Add("dbeng7");
                            processes.Add("dbeng8");
                            processes.Add("dbeng9");
                            processes.Add("dbeng10");
                            processes.Add("dbeng11");
                            processes.Add("dbeng12");
                            processes.Add("dbeng16");
                            processes.Add("dbeng17");
                            // Process names are given without .exe, as Process.GetProcessesByName
                            // expects.
                            result = ExistProcess(processes);
                            break;
                        }
                    case "Toolkit":
                        {
                            List<string> processes = new List<string>();
                            processes.Add("EonADT60");
                            result = ExistProcess(processes);
                            break;
                        }
                    case "Help":
                        {
                            List<string> files = new List<string>();
                            // Only the help file under installedPath is tested; a missing file
                            // counts as free.
                            files.Add(Path.Combine(installedPath, "apb.chm"));
                            result = CheckFileInUse(files);
                            break;
                        }
                    case "PowerBuilder":
                        // installedSharedPath is the path stored from the Shared subkey;
                        // ExistPBFile adds a further fixed subfolder to it before building file
                        // names.
                        result = ExistPBFile(installedPath, installedSharedPath, versionID, maxversion, pbmajorversion);
                        break;
                    case "InfoMaker":
                        result = ExistIMFile(installedPath, installedSharedPath, versionID, maxversion, pbmajorversion);
                        break;
                    case "DwConverter":
                    case "ScriptMigrator":
                        result = DWAndPsmCheckSnapFile(iciComponent.InstallPath, componentName, Globals.FILE_SNAPDEVELOP_NAME, "modules\\SnapDevelop.DwExport\\SnapDevelop.DwExport.dll", "modules\\PowerScript.Migrator\\PowerScript.Migrator.dll");
                        break;
                    case "SnapDevelop":
                        {
                            List<string> files = new List<string>();
                            files.Add(Path.Combine(installedPath, Globals.FILE_SNAPDEVELOP_NAME));
                            files.Add(Path.Combine(installedPath, "Pribemex.PowerStudio.Core.dll"));
                            files.Add(Path.Combine(installedPath, Globals.FILE_SNAPDEVELOP_X86_NAME));
                            if (iciComponent != null)
                            {
                                // The PB folder is iciComponent.InstallPath plus a fixed folder
                                // prefix and pbmajorversion; versionID fills pb{0}.exe, e.g. "190"
                                // gives pb190.exe.
                                string pbFolder = iciComponent.InstallPath + "\\PowerBuilder " + pbmajorversion;
                                string exporterFile = Path.Combine(pbFolder, "DwExport\\PowerBuilder.Exporter.exe");
                                string pbFile = Path.Combine(pbFolder, string.Format("pb{0}.exe", versionID));
                                string interopFile = Path.Combine(pbFolder, "PowerBuilder.Interop.dll");
                                files.Add(exporterFile);
                                files.Add(pbFile);
                                files.Add(interopFile);
                            }
                            result = CheckFileInUse(files);
                            break;
                        }
                    case "RsDwConverter":
                    case "RsScriptMigrator":
                        // DWAndPsmCheckSnapFile picks a module DLL only for the names DwConverter
                        // and ScriptMigrator; for these RS names the DLL entry is an empty string,
                        // which IsFileInUse reports as free, so only the IDE executable is tested.
                        result = DWAndPsmCheckSnapFile(iciComponent.InstallPath, componentName, Globals.FILE_SNAPDEVELOP_NAME, "modules\\SnapDevelop.DwExport\\SnapDevelop.DwExport.dll", "modules\\PowerScript.Migrator\\PowerScript.Migrator.dll");
                        break;
                    case "RapidSnapDevelop":
                        {
                            List<string> files = new List<string>();
                            files.Add(Path.Combine(installedPath, Globals.FILE_SNAPDEVELOP_NAME));
                            files.Add(Path.Combine(installedPath, "Pribemex.PowerStudio.Core.dll"));
                            files.Add(Path.Combine(installedPath, Globals.FILE_SNAPDEVELOP_X86_NAME));
                            if (iciComponent != null)
                            {
                                string pbFolder = iciComponent.InstallPath + "\\PowerBuilder " + pbmajorversion;
                                string exporterFile = Path.Combine(pbFolder, "DwExport\\PowerBuilder.Exporter.exe");
                                string pbFile = Path.Combine(pbFolder, string.Format("pb{0}.exe", versionID));
                                string interopFile = Path.Combine(pbFolder, "PowerBuilder.Interop.dll");
                                files.Add(exporterFile);
                                files.Add(pbFile);
                                files.Add(interopFile);
                            }
                            result = CheckFileInUse(files);
                            break;
                        }
                    default:
                        // A name with no file or process rule needs no check and passes with OK.
                        result.StatusCode = StatusCodeEnum.OK;
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return result;
            }
        }

        /// <summary>
        /// Checks the exporter, the PB IDE executable and the interop DLL under the PB install
        /// folder for locks. A null PB_installed leaves the list empty, which CheckFileInUse
        /// reports as OK.
        /// </summary>
        public static ResultMsg SnapCheckPBFile(Install_Component_Information PB_installed, string versionID, string pbmajorversion)
        {
            List<string> list = new List<string>();
            ResultMsg result = new ResultMsg();
            try
            {
                if (PB_installed != null)
                {
                    string pbFolder = PB_installed.InstallPath + "\\PowerBuilder " + pbmajorversion;
                    string exporterFile = Path.Combine(pbFolder, "DwExport\\PowerBuilder.Exporter.exe");
                    string pbFile = Path.Combine(pbFolder, string.Format("pb{0}.exe", versionID));
                    string interopFile = Path.Combine(pbFolder, "PowerBuilder.Interop.dll");
                    list.Add(exporterFile);
                    list.Add(pbFile);
                    list.Add(interopFile);
                }
                result = CheckFileInUse(list);
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return result;
            }
        }

        /// <summary>
        /// Checks the IDE executable and, for DwConverter or ScriptMigrator, the plug-in DLL under
        /// snap_installed_path. Both relative names are joined with Path.Combine, so an absolute
        /// second argument would replace the base folder. For any other curComponent the DLL entry
        /// is an empty string, which IsFileInUse reports as free.
        /// </summary>
        public static ResultMsg DWAndPsmCheckSnapFile(string snap_installed_path, string curComponent, string snapExeFileName, string dwcDllFileName, string psmDllFileName)
        {
            List<string> list = new List<string>();
            ResultMsg result = new ResultMsg();
            try
            {
                string dllFile = string.Empty;
                string exeFile = Path.Combine(snap_installed_path, snapExeFileName);
                if (curComponent.Equals("DwConverter"))
                {
                    dllFile = Path.Combine(snap_installed_path, dwcDllFileName);
                }
                else
                {
                    if (curComponent.Equals("ScriptMigrator"))
                    {
                        dllFile = Path.Combine(snap_installed_path, psmDllFileName);
                    }
                }
                list.Add(dllFile);
                list.Add(exeFile);
                result = CheckFileInUse(list);
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                return result;
            }
        }

        /// <summary>
        /// Starts OK with message code 100005 preset, switching to Error status and WARN type when
        /// any named process runs; each running one adds a WARN sub-message "&lt;name&gt;.exe". The
        /// code stays 100005 either way, and SubList is set even when it is empty.
        /// </summary>
        private static ResultMsg ExistProcess(List<string> process)
        {
            List<ResultMsg> running = new List<ResultMsg>();
            ResultMsg result = new ResultMsg();
            try
            {
                result.StatusCode = StatusCodeEnum.OK;
                result.MessageCode = "100005";
                foreach (string current in process)
                {
                    if (SystemMethod(current))
                    {
                        result.StatusCode = StatusCodeEnum.Error;
                        result.Type = MessageTypeEnum.WARN;
                        ResultMsg resultMsg = new ResultMsg();
                        resultMsg.Type = MessageTypeEnum.WARN;
                        resultMsg.Message = current + ".exe";
                        running.Add(resultMsg);
                    }
                }
                result.SubList = running;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// True when at least one process with this name runs on the local machine; the name must
        /// be given without .exe.
        /// </summary>
        private static bool SystemMethod(string ProcessName)
        {
            return Process.GetProcessesByName(ProcessName).ToList().Count > 0;
        }

        /// <summary>
        /// OK unless some file is locked; each locked one adds a WARN sub-message with its full
        /// path, and the parent gets Error status, WARN type and code 100004. Missing and empty
        /// paths count as free. The parameter hides the static fileList field, so this method reads
        /// only the list it is given.
        /// </summary>
        private static ResultMsg CheckFileInUse(List<string> fileList)
        {
            List<ResultMsg> inUse = new List<ResultMsg>();
            ResultMsg result = new ResultMsg();
            try
            {
                result.StatusCode = StatusCodeEnum.OK;
                foreach (string current in fileList)
                {
                    if (IsFileInUse(current))
                    {
                        result.StatusCode = StatusCodeEnum.Error;
                        result.Type = MessageTypeEnum.WARN;
                        result.MessageCode = "100004";
                        ResultMsg resultMsg = new ResultMsg();
                        resultMsg.Type = MessageTypeEnum.WARN;
                        resultMsg.Message = current;
                        inUse.Add(resultMsg);
                    }
                }
                result.SubList = inUse;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Builds thirteen paths: five runtime and tool files under the shared folder, the
        /// exporter, IDE and two translation-toolkit executables plus two further executables under
        /// the versioned install folder, and two demo databases under the public documents folder,
        /// then checks them all. versionID and maxversion fill the numbers in the file names, e.g.
        /// versionID "190" gives PBSHR190.dll. The paths are appended to the static fileList, so a
        /// call without the preceding reset would recheck earlier paths too.
        /// </summary>
        private static ResultMsg ExistPBFile(string installedPath, string installedSharedPath, string versionID, string maxversion, string majorversion)
        {
            installedPath = installedPath + "\\PowerBuilder " + majorversion;
            installedSharedPath += "\\PowerBuilder";
            string pbshrFile = Path.Combine(installedSharedPath, string.Format("PBSHR{0}.dll", versionID));
            string pbsysFile = Path.Combine(installedSharedPath, string.Format("PBSYS{0}.dll", versionID));
            string pbvmFile = Path.Combine(installedSharedPath, string.Format("PBVM{0}.dll", versionID));
            string pbpackFile = Path.Combine(installedSharedPath, string.Format("pbpack{0}.exe", versionID));
            string pbresmonFile = Path.Combine(installedSharedPath, string.Format("pbresmon{0}.exe", versionID));
            string exporterFile = Path.Combine(installedPath, "DwExport\\PowerBuilder.Exporter.exe");
            string pbFile = Path.Combine(installedPath, string.Format("pb{0}.exe", versionID));
            string pttsaFile = Path.Combine(installedPath, string.Format("TransTlk\\SA32\\pttsa{0}.exe", versionID));
            string pttFile = Path.Combine(installedPath, string.Format("TransTlk\\ptt{0}.exe", versionID));
            // CommonDocuments is the all-users public documents folder; the demo databases sit in
            // a versioned folder under it.
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            string demoDb = Path.Combine(folderPath, string.Format("Pribemex\\PowerBuilder {0}", majorversion), string.Format("pbdemo{0}.db", maxversion));
            string demoUnicodeDb = Path.Combine(folderPath, string.Format("Pribemex\\PowerBuilder {0}", majorversion), string.Format("pbdemo{0}u.db", maxversion));
            string cefClientFile = Path.Combine(installedPath, "pbcefclient.exe");
            string toolsServerFile = Path.Combine(installedPath, "pbtoolssrv.exe");
            CommonUtilService.fileList.AddRange(new List<string>
			{
				pbshrFile,
				pbsysFile,
				pbvmFile,
				pbpackFile,
				pbresmonFile,
				pbFile,
				exporterFile,
				pttsaFile,
				pttFile,
				demoDb,
				demoUnicodeDb,
				cefClientFile,
				toolsServerFile
			});
            return CheckFileInUse(CommonUtilService.fileList);
        }

        /// <summary>
        /// Builds eight paths: four shared runtime files under the shared folder, the IM executable
        /// under the versioned IM folder, and two tutorial databases plus a help file under the
        /// public documents folder. As in ExistPBFile they are appended to the static fileList, and
        /// CheckFileInUse then runs over the whole list.
        /// </summary>
        private static ResultMsg ExistIMFile(string installedPath, string installedSharedPath, string versionID, string maxversion, string majorversion)
        {
            installedPath = installedPath + "\\InfoMaker " + majorversion;
            installedSharedPath += "\\PowerBuilder";
            string pbshrFile = Path.Combine(installedSharedPath, string.Format("PBSHR{0}.dll", versionID));
            string pbsysFile = Path.Combine(installedSharedPath, string.Format("PBSYS{0}.dll", versionID));
            string pbvmFile = Path.Combine(installedSharedPath, string.Format("PBVM{0}.dll", versionID));
            string pbpackFile = Path.Combine(installedSharedPath, string.Format("pbpack{0}.exe", versionID));
            string imFile = Path.Combine(installedPath, string.Format("im{0}.exe", versionID));
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
            string demoDb = Path.Combine(folderPath, string.Format("Pribemex\\InfoMaker {0}", majorversion), string.Format("Tutorial\\pbdemo{0}.db", maxversion));
            string demoUnicodeDb = Path.Combine(folderPath, string.Format("Pribemex\\InfoMaker {0}", majorversion), string.Format("Tutorial\\pbdemo{0}u.db", maxversion));
            string helpFile = Path.Combine(folderPath, string.Format("Pribemex\\InfoMaker {0}", majorversion), string.Format("Help\\imman{0}.chm", versionID));
            CommonUtilService.fileList.AddRange(new List<string>
			{
				pbshrFile,
				pbsysFile,
				pbvmFile,
				pbpackFile,
				imFile,
				demoDb,
				demoUnicodeDb,
				helpFile
			});
            return CheckFileInUse(CommonUtilService.fileList);
        }

        /// <summary>
        /// Public form of the ExistProcess logic for a list of process names supplied by the
        /// caller, given without .exe; the result shape and message codes are the same.
        /// </summary>
        public static ResultMsg CheckSnapDevelopProcessIsRun(List<string> processes)
        {
            List<ResultMsg> running = new List<ResultMsg>();
            ResultMsg result = new ResultMsg();
            try
            {
                result.StatusCode = StatusCodeEnum.OK;
                result.MessageCode = "100005";
                foreach (string current in processes)
                {
                    if (SystemMethod(current))
                    {
                        result.StatusCode = StatusCodeEnum.Error;
                        result.Type = MessageTypeEnum.WARN;
                        ResultMsg resultMsg = new ResultMsg();
                        resultMsg.Type = MessageTypeEnum.WARN;
                        resultMsg.Message = current + ".exe";
                        running.Add(resultMsg);
                    }
                }
                result.SubList = running;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
            }
            return result;
        }

        /// <summary>
        /// Returns the component name of the first matching running executable: pb&lt;versionID&gt;
        /// is checked before im&lt;versionID&gt;, so "190" looks for pb190, then im190. An empty
        /// string means neither runs or the lookup threw.
        /// </summary>
        public static string ExistPBorIMProcess(string versionID)
        {
            string result;
            try
            {
                if (SystemMethod("pb" + versionID))
                {
                    result = "PowerBuilder";
                }
                else
                {
                    if (SystemMethod("im" + versionID))
                    {
                        result = "InfoMaker";
                    }
                    else
                    {
                        result = "";
                    }
                }
            }
            catch (Exception)
            {
                result = "";
            }
            return result;
        }

        public static string CheckInstallerProcess()
        {
            // Lists other installer processes that are running. The simple name of the calling
            // assembly is removed from the candidate names, so an installer whose assembly name
            // matches one of them does not report itself. Each running name is indented by three
            // spaces and the lines are joined with newlines after two leading newlines, e.g. two
            // hits give "\n\n   A\n   B"; no hits give an empty string.
            string curProcessName = Assembly.GetCallingAssembly().GetName().Name;
            string[] installerNames = new string[]
            {
                "PowerBuilderInstaller",
                "InfoMakerInstaller",
                "RapidSharpInstaller",
                "TorroRia",
                "SnapDevelopInstaller"
            };
            installerNames = (from x in installerNames
            where !x.Equals(curProcessName)
            select x).ToArray();
            List<string> list = new List<string>();
            for (int i = 0; i < installerNames.Length; i++)
            {
                if (SystemMethod(installerNames[i]))
                {
                    list.Add("   " + installerNames[i]);
                }
            }
            string result;
            if (list.Count > 0)
            {
                // The two leading newlines let the result be appended directly after a message
                // line.
                result = "\n\n" + string.Join("\n", list);
            }
            else
            {
                result = "";
            }
            return result;
        }
    }
}
