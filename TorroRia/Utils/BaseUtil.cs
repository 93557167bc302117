/*
 * Static helpers for App: localized string lookup whose formatting falls back to the key itself, a
 * mapping from the start-up flag to a product name, and the file work behind relaunching from a
 * copied folder. GetCurrentPath, GetCurrentParentPath and GetDestinationPath turn the base
 * directory into a sibling folder that CopyDirectory fills. DelOldPath and ConfigVersionIsMatch
 * inspect a fixed older install folder beside the application folder. Shortcut and registry
 * helpers write Start Menu and install entries through CommonUtil and RegistUtil. The folder
 * helpers log and rethrow errors, while the shortcut helper only logs them.
 */
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model;
using IWshRuntimeLibrary;
using Microsoft.Win32;
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using File = System.IO.File;

namespace TorroRia.Utils
{
    /// <summary>
    /// All members are static, and none keeps state between calls.
    /// </summary>
    public class BaseUtil
    {
        /// <summary>
        /// When FindResource finds nothing, the key itself is returned, so a missing translation
        /// shows as its key instead of throwing.
        /// </summary>
        public static string getResource(string key)
        {
            object resource = null;
            try
            {
                resource = Application.Current.FindResource(key);
            }
            catch (Exception )
            {
                return key;
            }
            return (string)resource;
        }

        /// <summary>
        /// The array fills {0}, {1} and so on in order, and null skips formatting. Any lookup, cast
        /// or format failure returns the key; for example, text with {2} but only two values gives
        /// back the key.
        /// </summary>
        public static string getResource(string key, string[] para)
        {
            string str = "";
            try
            {
                str = (string)Application.Current.FindResource(key);
                if (para != null)
                {
                    str = string.Format(str, para);
                }
                return str;
            }
            catch (Exception )
            {
                str = key;
            }
            return str;
        }

        /// <summary>
        /// Same fallback rules with one value for {0}; text needing more values makes Format throw,
        /// and the key is returned.
        /// </summary>
        public static string getResource(string key, string para1)
        {
            string str = "";
            try
            {
                str = (string)Application.Current.FindResource(key);
                str = string.Format(str, para1);
                return str;
            }
            catch (Exception )
            {
                str = key;
            }
            return str;
        }

        /// <summary>
        /// Two-value form: para1 and para2 fill {0} and {1}, and any failure returns the key.
        /// </summary>
        public static string getResource(string key, string para1,string para2)
        {
            string str = "";
            try
            {
                str = (string)Application.Current.FindResource(key);
                str = string.Format(str, para1,para2);
                return str;
            }
            catch (Exception )
            {
                str = key;
            }
            return str;
        }

        /// <summary>
        /// Three-value form with the same key fallback on failure.
        /// </summary>
        public static string getResource(string key, string para1, string para2,string para3)
        {
            string str = "";
            try
            {
                str = (string)Application.Current.FindResource(key);
                str = string.Format(str, para1,para2,para3);
                return str;
            }
            catch (Exception )
            {
                str = key;
            }
            return str;
        }

        
        /// <summary>
        /// The shortcut goes in the all-users Start Menu Programs folder and targets the entry
        /// assembly, with App.ico from the base directory. An existing shortcut is recreated, not
        /// kept. Failures are logged and not rethrown, so the caller continues without a shortcut.
        /// </summary>
        public static void AddBeginMenu( App app, string shortcutName)
        {
            try
            {
                string desLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), shortcutName);

                string targetPath = Assembly.GetEntryAssembly().Location;

                string iconLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App.ico");

                Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "BaseDirectory: " + AppDomain.CurrentDomain.BaseDirectory));

                if(!File.Exists(desLink))
                {
                    CommonUtil.CreateShortcut(targetPath, desLink, iconLocation, "Custom Shortcut", "/param", "", Environment.CurrentDirectory);
                }
                else
                {
                    CommonUtil.RecreateShortcut(targetPath, desLink, iconLocation, "Custom Shortcut", "/param", "", Environment.CurrentDirectory);
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
        }

        /// <summary>
        /// 操作安装注册表
        /// </summary>
        /// <param name="app"></param>
        /// <param name="config"></param>
        public static void OperateRegedit(App app, Model.Config.TorroRiaConfig config)
        {
            // The product name for the current flag names the registry entry; the shortcut path is
            // built from config.ShortcutName the same way AddBeginMenu builds it.
            string productName = GetMainProductName(app.main_flag);
            string name = config.ShortcutName;
            string shortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), name); //快捷方式路径
            RegModel reg = new RegModel();
            reg.Name = name;
            reg.Version = config.NewestVersion;
            reg.Location = AppDomain.CurrentDomain.BaseDirectory;
            reg.Shortcut = shortcut;
            RegistUtil.CreateAndUpdateRegistry(productName, reg);
        }

        /// <summary>
        ///获取主产品名称
        /// </summary>
        /// <param name="main_flag"></param>
        /// <returns></returns>
        public static string GetMainProductName(string main_flag)
        {
            // An empty flag falls back to the running App's flag; if that is empty too, or is any
            // unlisted or differently cased value, the name is "Pribemex".
            if (string.IsNullOrEmpty(main_flag))
            {
                main_flag = (Application.Current as App).main_flag;
            }
            string productName = "Pribemex";
            switch (main_flag)
            {
                case "pb":
                    productName = "PowerBuilder";
                    break;
                case "im":
                    productName = "InfoMaker";
                    break;
                case "rs":
                    productName = "RapidSharp";
                    break;
                case "sd":
                    productName = "SnapDevelop";
                    break;
                default:
                    productName = "Pribemex";
                    break;
            }
            return productName;
        }

        /// <summary>
        /// 获取安装程序名称
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static string GetProgrameName(App app)
        {
            // For example flag "rs" gives "RapidSharpInstaller" and an empty flag gives
            // "TorroRia".
            return  string.Format("{0}Installer", BaseUtil.GetMainProductName(app.main_flag));
        }

        /// <summary>
        /// 获取目标子目录
        /// </summary>
        /// <param name="curPath"></param>
        /// <returns></returns>
        public static string GetDestinationPath(string curPath)
        {
            // The folder name is fixed and does not follow main_flag; for C:\Apps\Tool\ the result
            // is that name under C:\Apps.
            string oldDir = "PowerBuilder";
            string newDirName = string.Format("{0} Installer", oldDir);
            return Path.Combine(GetCurrentParentPath(curPath), newDirName);
        }

        /// <summary>
        /// 拷贝文件到指定目录
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        public static void CopyDirectory(string srcPath, string destPath)
        {
            // Subfolders are created as needed, and each file overwrites a same-named file in the
            // destination; destination files absent from the source are left. Any failure is
            // logged and rethrown, leaving whatever was already copied.
            Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "srcPath:"+srcPath+",destPath:"+destPath);
            try
            {
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }

                DirectoryInfo di = new DirectoryInfo(srcPath);
                foreach (var file_or_dir in di.GetFileSystemInfos())
                {
                    if (file_or_dir is DirectoryInfo)
                    {
                        if (!Directory.Exists(destPath + "\\" + file_or_dir.Name))
                        {
                            Directory.CreateDirectory(destPath + "\\" + file_or_dir.Name);
                        }
                        CopyDirectory(file_or_dir.FullName, destPath + "\\" + file_or_dir.Name);
                    }
                    else
                    {
                        File.Copy(file_or_dir.FullName, destPath + "\\" + file_or_dir.Name, true);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                throw e;
            }
            
        }

        public static void DelOldPath()
        {
            // The older install folder sits beside the application folder. It is deleted
            // recursively, and its Start Menu shortcut is removed only when the folder existed.
            string oldPath = Path.Combine(GetCurrentParentPath(null), "TorroRia 2019");
            Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "DelOldPath begin...,oldPath:" + oldPath);
            try
            {
                if (Directory.Exists(oldPath))
                {
                    Directory.Delete(oldPath, true);
                    string linkName = "TorroRia 2019.lnk";
                    string desLink = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), linkName); //快捷方式路径
                    Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "Del shutcut, path:" + desLink);
                    if (File.Exists(desLink))
                    {
                        File.Delete(desLink);
                    }
                }
                else
                {
                    Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "oldPath:" + oldPath + " is not exist");
                }
                Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "DelOldPath end...");
            }
            catch (Exception e)
            {
                Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                // Rethrown after logging; in OnStartup this lands in its catch and start-up goes
                // on.
                throw e;

            }
           
        }
        

        public static string GetCurrentPath()
        {
            // The working directory is only logged; the base directory is what callers get.
            string curPath = Path.GetFullPath(".");
            string curPath1 = AppDomain.CurrentDomain.BaseDirectory;
            Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "curPath:" + curPath+", curPath1:"+ curPath1);
            return curPath1;
        }
        /// <summary>
        /// Two levels up from the given path: C:\Apps\Tool\ has directory part C:\Apps\Tool, so the
        /// result is C:\Apps, while C:\Apps\Tool without the trailing separator gives C:\. Null or
        /// empty uses the base directory.
        /// </summary>
        public static string GetCurrentParentPath(string curPath)
        {
            if (string.IsNullOrEmpty(curPath))
            {
                curPath = GetCurrentPath();
            }
            return Directory.GetParent(curPath).Parent.FullName;
        }
        /// <summary>
        /// Reads the configuration from the older install folder. The result is true only when that
        /// file loads and VersionUtil.CompareVersion returns true for the fixed version string
        /// against its NewestVersion. A missing file or null config gives false, and exceptions
        /// reach the caller.
        /// </summary>
        public static bool ConfigVersionIsMatch()
        {
            bool isdel = false;
            try
            {
                string configFile = Path.Combine(GetCurrentParentPath(null), "TorroRia 2019", "config", Globals.TORRORIA_CONFIG);
                if (File.Exists(configFile))
                {
                    Model.Config.TorroRiaConfig config = BLL.Repository.TorroRiaConfigFacade.loadConfig(configFile);
                    if ((config != null) && VersionUtil.CompareVersion("11.0.2203.00", config.NewestVersion, false))
                    {
                        Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "current config file version:" + config.NewestVersion + ", this install dictionary will be delete.");
                        isdel = true;
                    }
                    else
                    {
                        Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "current config file version:" + config?.NewestVersion + ", this install dictionary will not be delete.");
                    }
                }
                else
                {
                    Logger.LogInfo(typeof(BaseUtil), MethodBase.GetCurrentMethod().Name, "", "load config file fail.configFile:"+ configFile);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return isdel;
        }
    }
}
