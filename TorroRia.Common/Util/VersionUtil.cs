/*
 * Reads the application's own version strings from the first line of the "version" and
 * "ConfigVersion" files in the base directory, and splits dotted version strings into parts. Once
 * a non-null value is cached in a static field, later changes to the file are not seen.
 * ConvertVersion is the shared splitter: it accepts exactly four dot-separated parts and returns
 * an empty string otherwise, and every getter and comparison builds on it. The CompareVersion
 * overloads turn those parts into integers to decide whether one version is at most, or exactly
 * equal to, another.
 */
using System;
using System.IO;
using System.Reflection;
using TorroRia.Common.Log;


namespace TorroRia.Common.Util
{
    /// <summary>
    /// 版本帮助类
    /// </summary>
    public class VersionUtil
    {
        private static string version;
        private static string configVersion;

        /// <summary>
        /// 获取版本文件信息
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {
            // A missing or unreadable file caches an empty string, so it is not read again. An
            // empty file makes ReadLine return null, which leaves version null, so the next call
            // reads the file again.
            if (version == null)
            {
                String fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "version");
                if (File.Exists(fileName))
                {
                    try
                    {
                        using (StreamReader sr = File.OpenText(fileName))
                        {
                            version = sr.ReadLine();
                        }
                    }
                    catch
                    {
                        version = string.Empty;
                    }
                }
                else
                {
                    version = string.Empty;
                }
            }
            return version;
        }
        /// <summary>
        /// 获取版本文件信息
        /// </summary>
        /// <returns></returns>
        public static string GetConfigVersion()
        {
            // Same caching rules as GetVersion, applied to the ConfigVersion file.
            if (configVersion == null)
            {
                String fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigVersion");
                if (File.Exists(fileName))
                {
                    try
                    {
                        using (StreamReader sr = File.OpenText(fileName))
                        {
                            configVersion = sr.ReadLine();
                        }
                    }
                    catch
                    {
                        configVersion = string.Empty;
                    }
                }
                else
                {
                    configVersion = string.Empty;
                }
            }
            return configVersion;
        }
        /// <summary>
        /// 转换版本
        /// 主版本
        /// build版本
        /// </summary>
        /// <param name="vers"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string ConvertVersion(string[] vers, int type)
        {
            if (vers.Length > 0 && vers.Length == 4)
            {
                if (Globals.Version_Type_Major == type)
                {
                    return vers[0] + "." + vers[1];
                }
                else if (Globals.Version_Type_Build == type)
                {
                    return vers[2];
                }
                else if (Globals.Version_Type_PB_Build == type)
                {
                    return vers[3];
                }
                else if (Globals.Version_Type_Main_Major == type)
                {
                    return vers[0];
                }
                else if (Globals.Version_Type_Min_Major == type)
                {
                    return vers[1];
                }
                else
                {
                    return vers[2];
                }
            }
            return "";
        }
        /// <summary>
        /// 获取当前主版本
        /// </summary>
        /// <returns></returns>
        public static string MajorVersion
        {
            get
            {
                // Returns "" when the version file is missing, holds an empty line or does not
                // have four parts.
                return VersionUtil.ConvertVersion(GetVersion().Split('.'), Globals.Version_Type_Major);
            }
        }
        /// <summary>
        /// 获取当前切分版本
        /// </summary>
        /// <returns></returns>
        public static string BuildVersion
        {
            get
            {
                return VersionUtil.ConvertVersion(GetVersion().Split('.'), Globals.Version_Type_Build);
            }
        }
        /// <summary>
        /// 获取当前配置版本
        /// </summary>
        /// <returns></returns>
        public static String ConfigMajorVersion
        {
            get
            {
                return VersionUtil.ConvertVersion(GetConfigVersion().Split('.'), Globals.Version_Type_Major);
            }
        }
        /// <summary>
        /// 获取当前切分版本
        /// </summary>
        /// <returns></returns>
        public static String ConfigBuildVersion
        {
            get
            {
                return VersionUtil.ConvertVersion(GetConfigVersion().Split('.'), Globals.Version_Type_Build);
            }
        }
        /// <summary>
        /// 获取主主版本
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns></returns>
        public static String GetMajorVersion(string versionStr)
        {
            return VersionUtil.ConvertVersion(versionStr.Split('.'), Globals.Version_Type_Major);
        }
        /// <summary>
        /// 获取主版本号
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns></returns>
        public static String GetMainVersion(string versionStr)
        {
            return VersionUtil.ConvertVersion(versionStr.Split('.'), Globals.Version_Type_Main_Major);
        }
        /// <summary>
        /// 获取次主版本
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns></returns>
        public static String GetMinVersion(string versionStr)
        {
            return VersionUtil.ConvertVersion(versionStr.Split('.'), Globals.Version_Type_Min_Major);
        }
        /// <summary>
        /// 获取切分版本
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns></returns>
        public static String GetBuildVersion(string versionStr)
        {
            return VersionUtil.ConvertVersion(versionStr.Split('.'), Globals.Version_Type_Build);
        }
        /// <summary>
        /// 获取切分版本
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns></returns>
        public static String GetPBBuildVersion(string versionStr)
        {
            return VersionUtil.ConvertVersion(versionStr.Split('.'), Globals.Version_Type_PB_Build);
        }
        /// <summary>
        /// 获取主安装包构建版本
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns></returns>
        public static String GetMainBuildVersion(string versionStr)
        {
            String[] vers = versionStr.Split('|');
            if (vers.Length > 0)
                return VersionUtil.GetPBBuildVersion(vers[0]);
            return "";
        }
        /// <summary>
        /// 获取切分版本
        /// </summary>
        /// <param name="versionStr"></param>
        /// <returns></returns>
        public static String GetBuildVersion(string versionStr, String componentName)
        {
            if ("PowerBuilder".Equals(componentName) || "InfoMaker".Equals(componentName) || "SnapDevelop".Equals(componentName) || "DwExport".Equals(componentName) || "DwConverter".Equals(componentName) || "ScriptMigrator".Equals(componentName)
                    || "SaSnapDevelop".Equals(componentName)
                       || "RapidSnapDevelop".Equals(componentName)
                      || "RsDwConverter".Equals(componentName)
                     || "RsScriptMigrator".Equals(componentName)
                    )
            {

                return VersionUtil.GetPBBuildVersion(versionStr);
            }
            else if ("MainInstallPackage".Equals(componentName) || "MRMainInstallPackage".Equals(componentName))
            {
                // Main install packages take the fourth part of the text before any '|'.
                return VersionUtil.GetMainBuildVersion(versionStr);
            }
            else if ("PowerServerMobile".Equals(componentName) || "Toolkit".Equals(componentName) || "WebComponent".Equals(componentName) || "Help".Equals(componentName) || "Runtime".Equals(componentName) || "toolkitpackage".Equals(componentName))
            {
                return VersionUtil.GetBuildVersion(versionStr);
            }
            else
            {
                return versionStr;
            }
        }
        // 比较版本
        public static bool CompareVersion(string curVersion, string installedVersion)
        {
            //根据前部分数组对比版本，比如
            try
            {
                // Returns true when curVersion is not newer than installedVersion, judged by the
                // first part and then the second; the third and fourth parts are ignored. For
                // example, 12.5 against 12.6 and 12.5 against 12.5 give true, while 12.6 against
                // 12.5 and 13.0 against 12.9 give false. Empty inputs return false at once.
                if ("".Equals(curVersion) || "".Equals(installedVersion))
                {
                    return false;
                }
                // GetMainVersion returns "" for strings without four parts. Convert.ToInt32("")
                // then throws FormatException, which the catch turns into false.
                String curVersionMainAndMinStr = VersionUtil.GetMainVersion(curVersion);
                String installedVersionMainAndMinStr = VersionUtil.GetMainVersion(installedVersion);
                if (Convert.ToInt32(curVersionMainAndMinStr) < Convert.ToInt32(installedVersionMainAndMinStr))
                {
                    return true;
                }
                else if (Convert.ToInt32(curVersionMainAndMinStr) == Convert.ToInt32(installedVersionMainAndMinStr))
                {
                    // These hold the second part, taken through GetMinVersion.
                    String curVersionBuildStr = VersionUtil.GetMinVersion(curVersion);
                    String  installedVersionBuildStr = VersionUtil.GetMinVersion(installedVersion);
                    if (Convert.ToInt32(curVersionBuildStr) <= Convert.ToInt32(installedVersionBuildStr))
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
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(typeof(VersionUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                Logger.PrintStackTrace(e);
                return false;
            }
        }
        /// <summary>
        /// 01版本比较 只有升大版本补丁的时候使用 只适用于主安装包
        /// </summary>
        /// <param name="oldVersion"></param>
        /// <param name="curVersion"></param>
        /// <returns></returns>
        public static Boolean CompareVersion(string oldVersion, string curVersion, Boolean ispb)
        {
            Logger.LogInfo(typeof(VersionUtil), MethodBase.GetCurrentMethod().Name, "", "oldVersion:" + oldVersion + ",curVersion:" + curVersion + ",ispb:" + ispb);
            // The == below compares string values, so "12.5" matches "12.5" but not "12.05". If
            // neither string has four parts, both majors are "" and match. int.Parse("") then
            // throws FormatException to the caller, because this overload has no catch.
            string oldMajorVersion = VersionUtil.GetMajorVersion(oldVersion);
            //如果大版本相同比较起build版本
            if (VersionUtil.GetMajorVersion(curVersion) == oldMajorVersion)
            {
                int oldBuildVersion;
                int curBuildVersion;
                if (ispb)
                {
                    oldBuildVersion = int.Parse(VersionUtil.GetPBBuildVersion(oldVersion));
                    curBuildVersion = int.Parse(VersionUtil.GetPBBuildVersion(curVersion));
                }
                else
                {
                    oldBuildVersion = int.Parse(VersionUtil.GetBuildVersion(oldVersion));
                    curBuildVersion = int.Parse(VersionUtil.GetBuildVersion(curVersion));
                }
                if (curBuildVersion == oldBuildVersion)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }

    }
}
