/*
 * Runs the WPF start-up sequence. A named mutex allows one running instance, and a second start
 * brings the existing window forward instead. The language dictionary is chosen, then the main
 * configuration, logging and toolkit license are loaded before anything reads them. A running
 * installer process ends the run, and an update-result file can turn the update check off. When
 * checking, a version file at the configured update URL decides whether an Update window replaces
 * normal start-up; otherwise the process either copies its folder to a sibling folder and
 * relaunches from there, or opens the license page.
 */
using TorroRia.BLL.Repository;
using TorroRia.BLL.Services;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Custom;
using TorroRia.Download;
using TorroRia.Model.Config;
using TorroRia.Utils;
using IWshRuntimeLibrary;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;
using File = System.IO.File;

namespace TorroRia
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Win32 imports used only by ActivateOtherWindow to find the other instance's window by
        /// title, bring it forward and restore it if minimized.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string cls, string win);
        [DllImport("user32")]
        private static extern IntPtr SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32")]
        private static extern bool IsIconic(IntPtr hWnd);
        [DllImport("user32")]
        private static extern bool OpenIcon(IntPtr hWnd);
        /// <summary>
        /// Passed to Logger.GetInstance in StartupLoad; it stays 2 only when the loaded
        /// configuration is null.
        /// </summary>
        private int logLevel = 2; //日志等级
        /// <summary>
        /// Empty by default, which gives the fallback product name, the plain language file and no
        /// old-folder deletion; only the exact value "pb" turns that deletion on.
        /// </summary>
        public string main_flag = "";//from  command line param
        /// <summary>
        /// Set by loadMainConfig during StartupLoad; checkUpdate and StartUpdateWindow read the
        /// update settings from it, so they depend on StartupLoad having run first.
        /// </summary>
        private TorroRiaConfigFacade wcf;
        public EventWaitHandle ProgramStarted { get; set; }

        private Mutex mutex;
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                bool ret;
                // The mutex is kept in a field so it stays alive for the whole process. With
                // main_flag still empty its name resolves to "Pribemex".
                mutex = new Mutex(true, BaseUtil.GetMainProductName(main_flag), out ret);
                // The language is chosen before the instance check so the title resource that
                // ActivateOtherWindow searches for is already resolved from the chosen dictionary.
                setCurrentCultrue("en", main_flag);
                // ret is false when a mutex of that name already existed, so this instance hands
                // focus to the holder and quits.
                if (!ret)
                {
                    ActivateOtherWindow();
                    Environment.Exit(0);
                }
                else
                {
                    //初次启动加载相关业务数据
                    StartupLoad();
                    //提前删除原来老的目录，防止新生成的version.txt被替换
                    if (IsDelOldPath())
                    {
                        BaseUtil.DelOldPath();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the instance check, StartupLoad or old-folder deletion are only
                // logged; start-up goes on to the installer check below.
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
            // An empty string means no installer process was found; any other value shows an
            // OK-only warning, and answering it exits.
            var isAppRunning = CommonUtilService.CheckInstallerProcess();
            if (!"".Equals(isAppRunning) && System.Windows.MessageBox.Show(BaseUtil.getResource("message_box_alert_other_install_run1"), BaseUtil.getResource("message_box_btn_label_title"), MessageBoxButton.OK, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                Environment.Exit(0);
            }
           // A missing result file means check for updates; a value of "0" or an unreadable file
           // skips the check and leads straight to the license page.
           bool checkUpdateReesult = ReadUpdateResult("updateResult.ini");//是否检查更新
            // StartupUri is assigned after this call; WPF opens it only after OnStartup returns,
            // so those later assignments still take effect.
            base.OnStartup(e);

            Logger.LogInfo(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "checkUpdateReesult:" + checkUpdateReesult));
            //检查是否有更新包
            if (checkUpdateReesult)
            {
                // A null result, returned when no update URL is configured, falls through to the
                // folder check like any non-OK status.
                UpgradeService.UpgradeObject uo = checkUpdate(e);
                if (uo != null && UpgradeService.StatusCodeEnum.OK == uo.status)
                {
                    // An OK status with neither flag set means nothing to upgrade; when one
                    // applies, StartupUri stays unset and the Update window is the only window
                    // opened.
                    if (uo.IsMainUpgrade || uo.IsConfigUpgrade)
                    {
                        StartUpdateWindow(uo);
                        return;
                    }
                }
                // Only a process whose name contains "TorroRia" copies itself to the
                // sibling folder and restarts from there. Otherwise the license page opens.
                if (IsReplaceFold())
                {
                    //创建临时文件夹
                    string currentPath = BaseUtil.GetCurrentPath();
                    // With a base directory such as C:\Apps\Tool\ the copy goes to a fixed-name
                    // folder directly under C:\Apps.
                    string pbPath = BaseUtil.GetDestinationPath(currentPath);
                    BaseUtil.CopyDirectory(currentPath, pbPath);
                    // Restart launches the installer from the copy and exits this process, so
                    // nothing after it runs.
                    Restart(pbPath);
                }
                else
                {
                    StartupUri = new Uri("HeadLicense.xaml", UriKind.Relative);
                }
            }
            else
            {
                // Reached when the result file turned checking off; the folder copy is skipped as
                // well.
                StartupUri = new Uri("HeadLicense.xaml", UriKind.Relative);
            }
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private UpgradeService.UpgradeObject checkUpdate(StartupEventArgs e)
        {
            // Stays null when UpdateUrl is null or empty, and UpgradeService is not called then.
            UpgradeService.UpgradeObject uo = null;
            string url = wcf.Config.UpdateConfig.UpdateUrl;
            if ((url != null) && !"".Equals(url))
            {
                url = Path.Combine(url, "version.txt");
                uo = UpgradeService.CheckUpgrade(url, wcf.Config);
            }
            return uo;
        }

        /// <summary>
        /// 启动更新窗口
        /// </summary>
        /// <param name="uo"></param>
        private void StartUpdateWindow(UpgradeService.UpgradeObject uo)
        {
            Update uw = new Update();
            // A main-program upgrade takes precedence: with both flags set the type is "0"; a
            // configuration-only upgrade gives "1".
            uw.updateType = uo.IsMainUpgrade ? "0" : "1";
            uw.updateProgramName = wcf.Config.UpdateConfig.UpdateProgramName;
            uw.updateUrl = wcf.Config.UpdateConfig.UpdateUrl;
            uw.mainConfigName = wcf.Config.UpdateConfig.UpdateConfigFileName;
            uw.mainProgramName = wcf.Config.UpdateConfig.UpdateMainName;
            uw.main_flag = main_flag;
            uw.Show();
        }

        /// <summary>
        /// 读取更新结果文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool ReadUpdateResult(string fileName)
        {
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update", fileName);
            Logger.LogInfo(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "filePath: " + filePath));
            if (!File.Exists(filePath))
            {
                // No result file means the update check runs.
                return true;
            }
            StreamReader sr = null;
            FileStream fs = null;
            bool isUpdate = true;
            try
            {
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(fs, System.Text.Encoding.Default);

                string line;
                // Only lines with exactly one '=' count: a line holding the
                // Globals.update_result_key key (matched case-insensitively) and value 0 turns
                // checking off, while "a=b=c" is ignored. Once false, later lines cannot set it
                // back.
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.IndexOf("=") != -1)
                    {
                        string[] strs = line.Split('=');
                        if (strs.Length == 2 && Globals.update_result_key.Equals(strs[0].Trim(), StringComparison.OrdinalIgnoreCase))
                        {
                            string val = strs[1].Trim();
                            if (val != null && !"".Equals(val) && "0".Equals(val))
                            {
                                isUpdate = false;
                            }
                        }
                    }
                }
                Logger.LogInfo(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "filePath: " + filePath +", result:"+ isUpdate));
                return isUpdate;
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Logger.PrintStackTrace(ex);
                // A read failure counts like a "0" value and skips the update check.
                return false;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Dispose();
                    sr.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// 启动加载
        /// </summary>
        private void StartupLoad()
        {
            System.Environment.SetEnvironmentVariable("windir", System.Environment.GetEnvironmentVariable("SystemRoot"));//添加此行后，4096下不加载Infrastructure后者会加载失败出错
            //加载主配置文件
            loadMainConfig();
            if (wcf.Config != null)
            {
                logLevel = wcf.Config.LogLevel; //设置日志等级
            }
            //初始化日志
            Logger.GetInstance(logLevel);
            // Assigned during start-up, before the Update window or the StartupUri page is
            // created.
            Licenser.LicenseKey = "<XCEED_LICENSE_KEY>"; //加载Xceed.Wpf.Toolkit的license
            AddRefer();//无意义方法，只用于加载dll。防止编译错误

        }

        /// <summary>
        ///用于主动输出引用 
        /// </summary>
        private void AddRefer()
        {
            WshShellClass wsh = new WshShellClass();
            new BackgroundDownloader(new List<Downloader>());
            var commonOpenFileDialog = new CommonOpenFileDialog();
        }

        /// <summary>
        /// 加载主配置文件
        /// </summary>
        private void loadMainConfig()
        {
            //加载主配置文件
            string mainConfigFile = Globals.TorroRia_CONFIG_FILE;
            try
            {
                // A missing file, a null Config and any exception each show the same message and
                // end the process, so wcf.Config is set whenever this returns.
                if (!File.Exists(mainConfigFile))
                {
                    System.Windows.MessageBox.Show(FindResource("error_system_load_main_config_fail").ToString(), FindResource("message_box_title_info").ToString());
                    Environment.Exit(0);
                }
                else
                {
                    wcf = TorroRiaConfigFacade.GetInstance();
                    if (wcf.Config == null)
                    {
                        System.Windows.MessageBox.Show(FindResource("error_system_load_main_config_fail").ToString(), FindResource("message_box_title_info").ToString());
                        Environment.Exit(0);
                    }
                }

            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                System.Windows.MessageBox.Show(FindResource("error_system_load_main_config_fail").ToString(), FindResource("message_box_title_info").ToString());
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// 全局异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_DispatcherUnhandledException(Object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            // The resource text receives the exception message as {0}, a newline as {1} and the
            // log folder under the base directory as {2}.
            string errMsg = string.Format(FindResource("error_msg_unexpected_error").ToString(), e.Exception.Message, "\n", logPath);
            try
            {
                // The error is marked handled and the process exits either way; if the custom box
                // throws, the standard MessageBox shows the same text first.
                CustomMessageBox.Show(FindResource("message_box_btn_label_title").ToString(), errMsg, CustomMessageBoxButton.OK, CustomMessageBoxIcon.Error);
                Logger.PrintStackTrace(e.Exception);
                e.Handled = true;
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                System.Windows.MessageBox.Show(errMsg, FindResource("message_box_btn_label_title").ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
                Logger.PrintStackTrace(e.Exception);
                e.Handled = true;
                Environment.Exit(0);
            }
        }

        /// <summary> 
        /// 设置当前语言
        /// </summary> 
        private void setCurrentCultrue(string defaultCultrue, string main_flag)
        {
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                dictionaryList.Add(dictionary);
            }
            // With flag "rs" and culture "en" this gives Resource\Language\lang.rs.en.xaml;
            // matching against Source.OriginalString is exact, so case and backslashes must match
            // the XAML entries.
            string requestedCulture = string.Format(@"Resource\Language\lang.{0}.xaml", defaultCultrue);
            if (!string.IsNullOrEmpty(main_flag))
            {
                requestedCulture = string.Format(@"Resource\Language\lang." + main_flag + ".{0}.xaml", defaultCultrue);
            }
            ResourceDictionary resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));

            // A missing flag-specific dictionary falls back to the plain English file; if that is
            // absent too, resources stay as they are.
            if (resourceDictionary == null)
            {
                //如果null则使用默认
                requestedCulture = @"Resource\Language\lang.en.xaml";
                resourceDictionary = dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
            }
            if (resourceDictionary != null)
            {
                // Removing and re-adding moves the dictionary to the end of MergedDictionaries,
                // and WPF resolves a duplicate key from the last merged dictionary, so its strings
                // win.
                Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
        }

        /// <summary>
        /// 重新唤起已经创建的窗口
        /// </summary>
        private static void ActivateOtherWindow()
        {
            // Matches the first top-level window whose title equals the localized title text; the
            // class name is not checked, and a zero handle means nothing is done.
            var other = FindWindow(null, BaseUtil.getResource("page_label_common_title"));
            if (other != IntPtr.Zero)
            {
                SetForegroundWindow(other);
                if (IsIconic(other))
                {
                    OpenIcon(other);
                }
            }
        }

        /// <summary>
        /// 是否是安装目录
        /// </summary>
        /// <returns></returns>
        private bool IsReplaceFold()
        {
            string curProgramName = Process.GetCurrentProcess().ProcessName;
            // A string that is not a listed flag makes GetMainProductName return its fallback
            // name, so the expected name is that fallback plus "Installer" whatever main_flag
            // holds; the test is a case-sensitive substring match.
            string runProgramName = string.Format("{0}Installer", BaseUtil.GetMainProductName("Pribemex"));
            Logger.LogDebug(typeof(App), MethodBase.GetCurrentMethod().Name, "", "begin...,curProgramName:" + curProgramName+ ",runProgramName:"+runProgramName);
            if (curProgramName.Contains(runProgramName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 重启应用
        /// </summary>
        /// <param name="desPath"></param>
        /// <returns></returns>
        private bool Restart(string desPath)
        {
            try
            {
                // The "pb" flag is fixed here, so the launched file is the installer executable
                // named for that flag, inside desPath.
                string fileName = string.Format("{0}Installer", BaseUtil.GetMainProductName("pb")) + ".exe";
                string programPath = Path.Combine(desPath, fileName);
                Logger.LogInfo(typeof(App), MethodBase.GetCurrentMethod().Name, "", "Restart programe path:" + programPath);
                Process.Start(programPath);
                Environment.Exit(0);
                return true;
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogInfo(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                // A failed launch is logged and the process still exits.
                Environment.Exit(0);
                return false;
            }
        }

        /// <summary>
        /// 是否要删除老的目录
        /// </summary>
        /// <returns></returns>
        private bool IsDelOldPath()
        {
            bool ret = false;
            //判断是否要删除原来的安装文件
            try
            {
                // Exact, case-sensitive match; any other flag, including empty, keeps the old
                // folder.
                if ("pb".Equals(main_flag))
                {
                    ret = true;
                }
                Logger.LogInfo(typeof(App), MethodBase.GetCurrentMethod().Name, "", "result:" + ret);
                return ret;
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogInfo(typeof(App), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return ret;
            }
        }
    }
}
