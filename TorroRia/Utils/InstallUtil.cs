/*
 * Static helpers for a download-then-install flow: they record downloaded, failed and installed
 * components in lists the caller owns, start installer processes, fill parameter placeholders in
 * installer configuration files, and clean up archives, unpack folders and log files afterwards.
 * Components are matched everywhere by the four fields ComponentName, Type, Version and Platform,
 * and each Add method skips an entry when a match is already present. The two start methods share
 * one static Process and record each started process in a ProcessModel list. The cleanup and
 * log-copy helpers later read that list and wait on those process IDs before removing or copying
 * files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorroRia.Common.Log;
using TorroRia.Model.Config;
using TorroRia.Model;
using System.IO;
using TorroRia.Common.Util;
using TorroRia.Common;
using System.Diagnostics;
using System.Reflection;
using TorroRia.BLL.Repository;
using System.Windows;
using TorroRia.BLL;
using TorroRia.BLL.Models;
using System.Threading;
using System.Threading.Tasks;
using TorroRia.BLL.Services;
using TorroRia.BLL.Services.Util;
using System.Windows.Controls;
using TorroRia.Download;

namespace TorroRia.Utils
{
    public class InstallUtil
    {
        /// <summary>
        /// The one Process object reused by StartExecBat and StartExecExe. Each start first kills
        /// it if it is still running, so at most one installer started by these two methods runs
        /// through it at a time.
        /// </summary>
        private static Process p;

        public const int Install_Status_Init = 1;
        public const int Install_Status_Installing = 2;
        public const int Install_Status_Install_finish = 3;

        public const int Cancel_Type_Download = 1;
        public const int Cancel_Type_Install = 2;

        /// <summary>
        /// Codes returned by convertStatusInfo: 1 for a failed download and also for any state not
        /// mapped otherwise, 2 while the downloader waits to reconnect.
        /// </summary>
        public const int Download_Fail = 1;
        public const int Download_WaitForConnect = 2;

        /// <summary>
        /// Wraps each saved download record in a DownloadObjectModel with the given display status
        /// and appends it to ls_downloadObejcts in the same order. Nothing is checked for
        /// duplicates, so a second call with the same records doubles the entries.
        /// </summary>
        public static void addDownloadObject(List<DownloadInfoConfig> existDownloads, List<DownloadObjectModel> ls_downloadObejcts, string status)
        {
            for (int j = 0; j < existDownloads.Count; j++)
            {
                DownloadInfoConfig dic = existDownloads[j];
                ls_downloadObejcts.Add(new DownloadObjectModel(dic, status));
            }
        }

        /// <summary>
        /// Builds a DownloadObjectModel from each row of the list view rather than from saved
        /// records, always starting it in the init install state. Every item in lvwDownloads must
        /// be a downloadwpf, or the cast throws InvalidCastException and the models for earlier
        /// rows stay added.
        /// </summary>
        public static void addDownloadObject(ListView lvwDownloads, List<DownloadObjectModel> ls_downloadObejcts, string status)
        {
            for (int j = 0; j < lvwDownloads.Items.Count; j++)
            {
                Download.downloadwpf dwpf = (Download.downloadwpf)lvwDownloads.Items[j];
                DownloadObjectModel model = new DownloadObjectModel();
                model.ComponentName = dwpf.ComponentName;
                // Display and register names are derived through CommonUtil from several row
                // fields rather than copied from one.
                model.DisplayName = CommonUtil.GetDisplayName(dwpf.DisplayName, dwpf.ComponentName, dwpf.Version, dwpf.Type);
                model.RegisterName = CommonUtil.GetRegisterName(dwpf.ComponentName, dwpf.Priority, dwpf.Index);
                model.URL = dwpf.URL;
                model.ShowStatus = status;
                model.Priority = dwpf.Priority;
                model.Status = DownloadObjectModel.InstallStatusEnum.init;
                model.Version = dwpf.Version;
                model.Type = dwpf.Type;
                ls_downloadObejcts.Add(model);
            }
        }

        /// <summary>
        /// Kills every running process named w3wp. An exception, such as a denied Kill, leaves the
        /// loop at that process, so later ones in the array keep running, and the error is only
        /// logged.
        /// </summary>
        private void CheckW3Wp()
        {
            try
            {
                Process[] ps = Process.GetProcessesByName("w3wp");
                if (ps != null && ps.Length > 0)
                {
                    for (int i = 0; i < ps.Length; i++)
                    {
                        ps[i].Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
        }


        //开始执行安装的bat文件
        public static void StartExecBat(string installpath, InstallModel dl, List<ProcessModel> installProgresses)
        {
            // Runs the batch installer at installpath, hidden and with the
            // INSTALL_PARAMETER_ByTorroRia arguments, on the shared process p. On success it
            // records the process ID and name with dl in installProgresses, where the later
            // cleanup and log-copy steps look them up. A still-running earlier installer is killed
            // first.
            try
            {
                if (p == null)
                {
                    p = new Process();
                }
                else if (IsRunning(p))
                {
                    p.Kill();
                }
                // StartInfo has to be set before Start. The retry path sets it again because p is
                // reused.
                setProcess(p, installpath, Globals.INSTALL_PARAMETER_ByTorroRia);

                bool started = p.Start();
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "Execure result: " + started));
                if (started)
                {
                    installProgresses.Add(new ProcessModel(p.Id, p.ProcessName, dl));
                }
            }
            catch (System.Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                // If the failure left p running, the process is killed and started once more with
                // the same settings. An exception in this second attempt is not caught here and
                // reaches the caller. When p is not running, nothing is added to
                // installProgresses.
                if (IsRunning(p))
                {
                    p.Kill();
                    setProcess(p, installpath, Globals.INSTALL_PARAMETER_ByTorroRia);
                    if (p.Start())
                    {
                        installProgresses.Add(new ProcessModel(p.Id, p.ProcessName, dl));
                    }
                }
            }
        }

        public static void DelProgressFile(string componentName, string type)
        {
            // Deletes the progress file that FileUtil names for this component and type. A missing
            // file is only logged, and any IO error is logged and swallowed, so the caller gets no
            // signal either way.
            try
            {
                string _progressFileName = FileUtil.GetProgressFile(componentName, type);
                // The folder comes from CommonUtil.GetProgressFilePath, the same folder
                // CopyAllLogFile reads the temp logs from.
                string _filePath = Path.Combine(CommonUtil.GetProgressFilePath(), _progressFileName);
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "_filePath :" + _filePath));
                if (File.Exists(_filePath))
                {
                    File.Delete(_filePath);
                    Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "delete file successfully."));
                }
                else
                {
                    Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "file is not exist."));
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }


        }

        /// <summary>
        /// Executable counterpart of StartExecBat. It shares p with that method, so starting here
        /// also kills a batch installer that is still running, and its catch path retries once in
        /// the same way.
        /// </summary>
        public static void StartExecExe(string installpath, InstallModel dl, List<ProcessModel> installProgresses)
        {
            try
            {
                if (p == null)
                {
                    p = new Process();
                }
                else if (IsRunning(p))
                {
                    p.Kill();
                }
                setProcess(p, installpath, Globals.INSTALL_PARAMETER_Individual);

                // The Individual parameter set is used here, while the bat path uses the
                // ByTorroRia set. The process is handed to InstallFileUtil.StartMokInstallerPro
                // before it is recorded.
                if (p.Start())
                {
                    InstallFileUtil.StartMokInstallerPro(p, dl.ComponentName);
                    installProgresses.Add(new ProcessModel(p.Id, p.ProcessName,dl));
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                if (IsRunning(p))
                {
                    p.Kill();
                    setProcess(p, installpath, Globals.INSTALL_PARAMETER_Individual);
                    if (p.Start())
                    {
                        InstallFileUtil.StartMokInstallerPro(p, dl.ComponentName);
                        installProgresses.Add(new ProcessModel(p.Id, p.ProcessName, dl));
                    }
                }
            }
        }

        /// <summary>
        /// False also for a process that never started, whose HasExited throws.
        /// </summary>
        public static bool IsRunning(Process process)
        {
            try
            {
                // Null is tested first so that HasExited is never read on a null reference.
                return process != null && !process.HasExited;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets only the file name, the arguments and the window flags. Any other StartInfo
        /// settings keep whatever p already had from earlier starts.
        /// </summary>
        public static void setProcess(Process p, string installpath, string args)
        {
            p.StartInfo.FileName = installpath;
            p.StartInfo.Arguments = args;
            // CreateNoWindow and the hidden window style keep the installer from showing a console
            // or a window of its own.
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
        }

        /// <summary>
        /// Finds the saved download record for dl and returns the path of its installer under uri,
        /// after filling the installer's parameter template. It returns an empty string when no
        /// record matches. It returns null when the installer file is missing, when a type 1
        /// component lacks its template, or on any exception.
        /// </summary>
        public static string ModifyInstallPara(InstallModel dl,string uri)
        {
            Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "ModifyInstallPara begin,uri:" + uri));
            try
            {
                string _installpath = "";
                // Matches on all four identity fields; if several records are equal,
                // FirstOrDefault takes the first.
                var downloadInfo = TorroRiaHistoryConfigFacade.GetInstance().AcquireDownloadInfos().Where(x => { return x.ComponentName.Equals(dl.ComponentName) && x.Type.Equals(dl.Type) && x.Version.Equals(dl.Version) && x.Platform.Equals(dl.Platform); }).FirstOrDefault();
                string _filepath = "";
                string _tempPath = "";
                if (downloadInfo != null)
                {
                    string _ckcomponentName = downloadInfo.ComponentName;
                    // Each branch sets three paths for one component: the filled file (_filepath),
                    // its template (_tempPath) and the installer (_installpath). The name checks
                    // come before the type 7 check, so a type 7 record with one of these names
                    // still takes its name branch.
                    if ("InfoMaker".Equals(_ckcomponentName))
                    {
                        _filepath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_SUB_PATH, Globals.IMSETUP_FILE_NAME);
                        // The first named component has no separate template. Source and
                        // destination are the same file, so UpdateParameter rewrites it in place.
                        _tempPath = _filepath;
                        _installpath = CommonUtil.Combine(uri,downloadInfo.FileName, Globals.INSTALL_FILE_NAME);
                    }
                    else if ("PowerBuilder".Equals(_ckcomponentName))
                    {
                        _filepath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_PUBLIC_SUB_PATH, Globals.INSTALL_SUB_PATH, Globals.PBSETUP_FILE_NAME);
                        _tempPath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_PUBLIC_SUB_PATH, Globals.INSTALL_SUB_PATH, Globals.PBSETUP_ORI_FILE_NAME);
                        _installpath = CommonUtil.Combine(uri,downloadInfo.FileName ,Globals.INSTALL_FILE_NAME);
                    }
                    else if ("SnapDevelop".Equals(_ckcomponentName) || "RapidSnapDevelop".Equals(_ckcomponentName))
                    {
                        _filepath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_SUB_PATH, Globals.CSSETUP_FILE_NAME);
                        _tempPath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_SUB_PATH, Globals.CSSETUP_ORI_FILE_NAME);
                        _installpath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_FILE_NAME);
                    }
                    else if ("7".Equals(downloadInfo.Type))
                    {
                        // A type 7 record starts from its own StartFileName directly under uri,
                        // and _filepath and _tempPath stay empty.
                        _installpath = CommonUtil.Combine(uri, downloadInfo.StartFileName);
                    }
                    else if ("DwExport".Equals(_ckcomponentName))
                    {
                        // This component gets no template paths either, and the templating step
                        // below skips it by name.
                        _installpath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_FILE_NAME);
                    }
                    else
                    {
                        // Default layout: the silent-install file and its original template both
                        // sit under INSTALL_SUB_PATH inside the unpacked folder.
                        _filepath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_SUB_PATH, Globals.SILENTINSTALL_FILE_NAME);
                        _tempPath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_SUB_PATH, Globals.SILENTINSTALL_ORI_FILE_NAME);
                        _installpath = CommonUtil.Combine(uri, downloadInfo.FileName, Globals.INSTALL_FILE_NAME);
                    }
                    Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "updateFilePath:" + _filepath + ",oriFilePath:" + _tempPath + ",installpath:" + _installpath));
                    // The installer must exist before any template is touched; if it is missing,
                    // the method returns null without writing anything.
                    if (!File.Exists(_installpath)) { return null; }
                    List<InstallParaConfig> listInstallParas = downloadInfo.InstallParas;
                    if (!"DwExport".Equals(downloadInfo.ComponentName))
                    {
                        // Only type 1 treats a missing template as a failure. In every other case
                        // UpdateParameter is called, and it writes nothing when the template is
                        // missing. For example, a type 7 record passes two empty paths,
                        // File.Exists fails, and the installer path is returned with no file
                        // written.
                        if (!File.Exists(_tempPath) && "1".Equals(downloadInfo.Type))
                        {
                            return null;
                        }
                        else
                        {
                            //生成配置真实文件
                            UpdateParameter(_tempPath, _filepath, listInstallParas);
                        }
                    }
                }
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
                return _installpath;
            }
            catch (Exception ex)
            {
                // Any exception, including the one rethrown by UpdateParameter, is logged and ends
                // as null.
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return null;
            }
        }

        /// <summary>
        /// Replaces each $Key$ placeholder in filePath with the value of the matching parameter and
        /// writes the result back to the same file. Key is the part of ParaName after the first
        /// underscore: Toolkit_ToolkitHome fills $ToolkitHome$. A name with no underscore is used
        /// whole, because IndexOf returns -1 and the substring starts at 0. Parameters with a null
        /// value are skipped, so their placeholder stays in the text.
        /// </summary>
        public static void UpdateParameter(string filePath, List<InstallParaConfig> list)
        {
            Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "filePath: " + filePath+", paras: "+ list.ToString()));

            try
            {
                // A missing file or empty content leaves the file untouched. Errors inside the try
                // are logged and swallowed, not rethrown.
                if (File.Exists(filePath))
                {
                    string content = "";
                    using (FileStream reader = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (StreamReader read = new StreamReader(reader))
                        {
                            content = read.ReadToEnd();
                        }
                    }
                    if (!string.IsNullOrEmpty(content))
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            if (list[j].ParaValue != null)
                            {
                                content = content.Replace("$" + list[j].ParaName.Substring(list[j].ParaName.IndexOf('_') + 1) + "$", list[j].ParaValue);
                            }
                        }
                        // FileMode.Create truncates the file that was just read, so the reading
                        // stream has to be closed first, which the using block above does.
                        // WriteLine adds a line break after the content.
                        using (FileStream reader1 = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                        {
                            using (StreamWriter read = new StreamWriter(reader1))
                            {
                                read.WriteLine(content);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
            Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
        }

        //修改desFilePath文件中的参数
        public static void UpdateParameter(string filePath, string desFilePath, List<InstallParaConfig> list)
        {
            // Reads the template at filePath and writes the filled text to desFilePath, creating
            // or overwriting it, using the same placeholder rule as the two-argument overload. A
            // null list copies the template unchanged. Unlike that overload, errors here are
            // logged and then thrown on to the caller.
            try
            {
                if (File.Exists(filePath))
                {
                    string content = "";
                    using (FileStream reader = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (StreamReader read = new StreamReader(reader))
                        {
                            content = read.ReadToEnd();
                        }
                    }
                    // Empty template text leaves desFilePath unwritten, so any earlier file there
                    // keeps its old content.
                    if (!string.IsNullOrEmpty(content))
                    {
                        if (list != null)
                        {
                            for (int j = 0; j < list.Count; j++)
                            {
                                if (list[j].ParaValue != null)
                                {
                                    content = content.Replace("$" + list[j].ParaName.Substring(list[j].ParaName.IndexOf('_') + 1) + "$", list[j].ParaValue);
                                }
                            }
                        }
                        using (FileStream reader1 = new FileStream(desFilePath, FileMode.Create, FileAccess.Write))
                        {
                            using (StreamWriter read = new StreamWriter(reader1))
                            {
                                read.WriteLine(content);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                throw ex;
            }
            Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
        }

        /// <summary>
        /// Queues the downloaded component d for installation. If it is already in
        /// installSuccessfulList, the method returns true and changes nothing. It returns false
        /// only when the downloaded file d.LocalFile is missing. A component already queued in
        /// listinstall is not added again, and the method still returns true.
        /// </summary>
        public static bool AddInstallList(Downloader d, List<InstallModel> listinstall, List<InstallModel> installSuccessfulList, List<InstallModel> installFailList, string formMethod)
        {
            bool result = true;
            if (!installSuccessfulList.Exists(x => { return x.ComponentName.Equals(d.ComponentName) && x.Type.Equals(d.Type) && x.Version.Equals(d.Version) && x.Platform.Equals(d.Platform); }))
            {
                if (File.Exists(d.LocalFile))
                {
                    Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "d.DownloadUrl :" + d.ResourceLocation.URL + ",formMethod:" + formMethod));
                    InstallModel itm = new InstallModel();
                    itm.DownloadUrl = d.ResourceLocation.URL;
                    itm.ZipfileName = d.LocalFile;
                    // ZipRelievePath comes from GetUnzipPath: the folder two levels above the
                    // local file, joined with d.ParentPath.
                    itm.ZipRelievePath = GetUnzipPath(d);
                    itm.ComponentName = d.ComponentName;
                    itm.DisplayName = d.DisplayName;
                    itm.Type = d.Type;
                    itm.Version = d.Version;
                    itm.Priority = d.Priority;
                    itm.Index = d.Index;
                    itm.Platform = d.Platform;
                    itm.ParentPath = d.ParentPath;//如果是InfoMaker，则安装双击解压出来的PackFull目录下的文件,需要2级。C:\temp\ResourceDownload\InfoMaker\12.0.1535
                    itm.ProgressFileType = d.ProgressFileType;
                    itm.InstallerLogName = d.InstallerLogName;
                    if (listinstall.Where(x => { return x.ComponentName.Equals(itm.ComponentName) && x.Type.Equals(itm.Type) && x.Version.Equals(itm.Version) && x.Platform.Equals(itm.Platform); }).FirstOrDefault() == null)
                    {
                        // Queue order: the main package goes to the front and the MR main package
                        // goes right after the first entry. For example, with [A, B] queued, the
                        // main package gives [Main, A, B], and the MR package then gives [Main,
                        // MR, A, B]. With an empty queue the MR package takes index 0. The MR slot
                        // is index 1 whatever the first entry is.
                        if ("MainInstallPackage".Equals(d.ComponentName))
                        {
                            listinstall.Insert(0, itm);
                        }
                        else if ("MRMainInstallPackage".Equals(d.ComponentName))
                        {
                            if (listinstall.Count > 0)
                            {
                                listinstall.Insert(1, itm);
                            }
                            else
                            {
                                listinstall.Insert(0, itm);
                            }
                        }
                        else
                        {
                            listinstall.Add(itm);
                        }
                        Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "generate install object:" + itm.ToString()));
                    }
                    else
                    {
                        if (Logger.IsLogDebugAble)
                        {
                            Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, itm.ComponentName + " is exist."));
                        }
                    }
                }
                else
                {
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, d.LocalFile + " is not exist."));
                    }
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// Adds itm unless an entry with the same four identity fields is already present; in that
        /// case the existing entry is kept, not replaced.
        /// </summary>
        public static void AddInstallSuccessList(InstallModel itm, List<InstallModel> installSuccessfulList)
        {
            if (installSuccessfulList.Where(x => { return x.ComponentName.Equals(itm.ComponentName) && x.Type.Equals(itm.Type) && x.Version.Equals(itm.Version) && x.Platform.Equals(itm.Platform); }).FirstOrDefault() == null)
            {
                installSuccessfulList.Add(itm);
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "installSuccessfulList Count :" + installSuccessfulList.Count));
            }
        }
        /// <summary>
        /// Same duplicate rule as AddInstallSuccessList, applied to the failure list.
        /// </summary>
        public static void AddInstallFailList(InstallModel itm, List<InstallModel> installFailList)
        {
            if (installFailList.Where(x => { return x.ComponentName.Equals(itm.ComponentName) && x.Type.Equals(itm.Type) && x.Version.Equals(itm.Version) && x.Platform.Equals(itm.Platform); }).FirstOrDefault() == null)
            {
                installFailList.Add(itm);
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "installFailList Count :" + installFailList.Count));
            }
        }

        /// <summary>
        /// Marks every saved record as failed by adding a new InstallModel built from each record
        /// not already listed. The count is logged once, after the loop.
        /// </summary>
        public static void AddInstallFailList(List<DownloadInfoConfig> existDownloads, List<InstallModel> installFailList)
        {
            for (int j = 0; j < existDownloads.Count; j++)
            {
                DownloadInfoConfig dic = existDownloads[j];
                if (installFailList.Where(x => { return x.ComponentName.Equals(dic.ComponentName) && x.Type.Equals(dic.Type) && x.Version.Equals(dic.Version) && x.Platform.Equals(dic.Platform); }).FirstOrDefault() == null)
                {
                    installFailList.Add(new InstallModel(dic));
                }
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "installFailList Count :" + installFailList.Count));
            }
        }

        //仅仅下载成功
        public static void AddDownloadSuccessfulNoInstallList(Downloader d, List<Downloader> downloadSuccessfulNoInstallList)
        {
            // Stores the Downloader reference itself, unless one with the same identity is already
            // in the list.
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "downloadSuccessfulNoInstallList Count :" + downloadSuccessfulNoInstallList.Count));
            }
            if (downloadSuccessfulNoInstallList.Where(x => { return x.ComponentName.Equals(d.ComponentName) && x.Type.Equals(d.Type) && x.Version.Equals(d.Version) && x.Platform.Equals(d.Platform); }).FirstOrDefault() == null)
            {
                downloadSuccessfulNoInstallList.Add(d);
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "downloadSuccessfulNoInstallList Count :" + downloadSuccessfulNoInstallList.Count));
            }
        }
        /// <summary>
        /// Records e as a failed download by finding its saved DownloadInfoConfig and adding it to
        /// downloadFailfulList. When installFailList is not null, an InstallModel built from that
        /// record is added there too. If no saved record matches e, neither list changes.
        /// </summary>
        public static void AddDownloadFailList(Downloader e, List<DownloadInfoConfig> downloadInfos, List<DownloadInfoConfig> downloadFailfulList, List<InstallModel> installFailList, List<InstallModel> mainInstallFailList)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "downloadFailfulList Count :" + downloadFailfulList.Count + ",installFailList Count:" + installFailList?.Count ));
            }
            // An empty downloadInfos is replaced with the records loaded from the history config.
            // This rebinds only the local parameter, so the caller's list stays empty.
            if (downloadInfos.Count == 0)
            {
                downloadInfos = TorroRiaHistoryConfigFacade.GetInstance().AcquireDownloadInfos();
            }
            // The first saved record with the same four identity fields as e is the one stored;
            // none of e's own fields are copied.
            DownloadInfoConfig dic = downloadInfos.Where(x => { return x.ComponentName.Equals(e.ComponentName) && x.Type.Equals(e.Type) && x.Version.Equals(e.Version) && x.Platform.Equals(e.Platform); }).FirstOrDefault();
            if (dic != null)
            {
                if (downloadFailfulList.Where(x => { return x.ComponentName.Equals(dic.ComponentName) && x.Type.Equals(dic.Type) && x.Version.Equals(dic.Version) && x.Platform.Equals(dic.Platform); }).FirstOrDefault() == null)
                {
                    downloadFailfulList.Add(dic);
                }
                if (installFailList != null)
                {
                    if (installFailList.Where(x => { return x.ComponentName.Equals(dic.ComponentName) && x.Type.Equals(dic.Type) && x.Version.Equals(dic.Version) && x.Platform.Equals(dic.Platform); }).FirstOrDefault() == null)
                    {
                        InstallModel im = new InstallModel(dic);
                        installFailList.Add(im);
                    }
                }
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "downloadFailfulList Count :" + downloadFailfulList.Count + ",installFailList Count:" + installFailList?.Count));
            }
        }
        /// <summary>
        /// Bulk form: adds each saved record not already in downloadFailfulList, keeping their
        /// order. No install-failure entries are made here.
        /// </summary>
        public static void AddDownloadFailList(List<DownloadInfoConfig> existDownloads, List<DownloadInfoConfig> downloadFailfulList)
        {
            for (int j = 0; j < existDownloads.Count; j++)
            {
                DownloadInfoConfig dic = existDownloads[j];
                if (downloadFailfulList.Where(x => { return x.ComponentName.Equals(dic.ComponentName) && x.Type.Equals(dic.Type) && x.Version.Equals(dic.Version) && x.Platform.Equals(dic.Platform); }).FirstOrDefault() == null)
                {
                    downloadFailfulList.Add(dic);
                }
            }
        }

        /// <summary>
        /// For each record in dics, removes the first entry in downloadSuccessfulList with the same
        /// identity. Records with no match are ignored, and if the list held duplicates, only one
        /// per record is removed.
        /// </summary>
        public static void RemoveDownloadSuccessList(List<DownloadInfoConfig> dics, List<DownloadInfoConfig> downloadSuccessfulList)
        {
            for (int i = 0; i < dics.Count; i++)
            {
                DownloadInfoConfig dic = dics[i];
                DownloadInfoConfig downloadConfig = downloadSuccessfulList.Where(x => { return x.ComponentName.Equals(dic.ComponentName) && x.Type.Equals(dic.Type) && x.Version.Equals(dic.Version) && x.Platform.Equals(dic.Platform); }).FirstOrDefault();
                if (downloadConfig != null)
                {
                    downloadSuccessfulList.Remove(downloadConfig);
                }
            }
        }

        /// <summary>
        /// Looks up e's saved record in downloadInfos and adds it to downloadSuccessfulList if it
        /// is absent. Unlike AddDownloadFailList, an empty downloadInfos is not reloaded, so
        /// nothing is added in that case.
        /// </summary>
        public static void AddDownloadSuccessList(Downloader e, List<DownloadInfoConfig> downloadInfos, List<DownloadInfoConfig> downloadSuccessfulList)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "downloadSuccessfulList Count :" + downloadSuccessfulList.Count + ",component:" + e.ComponentName));
            }

            DownloadInfoConfig dic = downloadInfos.Where(x => { return x.ComponentName.Equals(e.ComponentName) && x.Type.Equals(e.Type) && x.Version.Equals(e.Version) && x.Platform.Equals(e.Platform); }).FirstOrDefault();
            if (dic != null)
            {
                // Comparing Platform with e.Platform gives the same result as using dic.Platform,
                // because dic was selected by that same value.
                if (downloadSuccessfulList.Where(x => { return x.ComponentName.Equals(dic.ComponentName) && x.Type.Equals(dic.Type) && x.Version.Equals(dic.Version) && x.Platform.Equals(e.Platform); }).FirstOrDefault() == null)
                {
                    downloadSuccessfulList.Add(dic);
                }
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "downloadSuccessfulList Count :" + downloadSuccessfulList.Count + ",downloadInfos Count:" + downloadInfos.Count));
            }
        }

        /// <summary>
        /// Bulk form: adds each saved record not yet in downloadSuccessfulList.
        /// </summary>
        public static void AddDownloadSuccessList(List<DownloadInfoConfig> existDownloads, List<DownloadInfoConfig> downloadSuccessfulList)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "downloadSuccessfulList Count :" + downloadSuccessfulList.Count));
            }

            for (int j = 0; j < existDownloads.Count; j++)
            {
                DownloadInfoConfig dic = existDownloads[j];
                if (downloadSuccessfulList.Where(x => { return x.ComponentName.Equals(dic.ComponentName) && x.Type.Equals(dic.Type) && x.Version.Equals(dic.Version) && x.Platform.Equals(dic.Platform); }).FirstOrDefault() == null)
                {
                    downloadSuccessfulList.Add(dic);
                }
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "downloadSuccessfulList Count :" + downloadSuccessfulList.Count));
            }
        }

        //QASE-5028
        public static bool RenameFile(Downloader d)
        {
            // Moves the downloaded temporary file d.LocalTmpFile to d.LocalFile and reports
            // whether the move happened. A missing temporary file returns false. FileInfo.MoveTo
            // throws when d.LocalFile already exists; that exception is caught, logged and turned
            // into false.
            try
            {
                string _tempName = d.LocalTmpFile; //pbserver120_89381.exe.tmp
                if (File.Exists(_tempName))
                {
                    System.IO.FileInfo f = new System.IO.FileInfo(_tempName);
                    f.MoveTo(d.LocalFile);
                    Logger.LogError(typeof(InstallUtil), "RenameFile", "", "Rename File：" + _tempName + " successful.");
                    return true;
                }
                else
                {
                    Logger.LogError(typeof(InstallUtil), "RenameFile", "", "tem file:" + _tempName + " is not exist.");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return false;
            }
        }

        //获取解压的路径
        public static string GetUnzipPath(Downloader d)
        {
            // Example: a LocalFile of C:\dl\comp\a.zip has parent folder C:\dl\comp, whose parent
            // is C:\dl; with ParentPath 12.5 the result is C:\dl\12.5. LocalFile must sit at least
            // two folders below a drive root, since the second Parent is read without a null
            // check.
            return SetUnzipPath(Directory.GetParent(d.LocalFile).Parent.FullName, d.ComponentName, d.Type,d.ParentPath);
        }

        public static string SetUnzipPath(string downloadPath, string componentName,string type,string parentPath)
        {
            // Only downloadPath and parentPath are used. A rooted parentPath makes Path.Combine
            // return parentPath alone.
            string _savePath = Path.Combine(downloadPath, parentPath);
            return _savePath;
        }

        //获取安装路径hkey
        public static string getInstallPath(DownloadInfoConfig dic, string componentName)
        {
            // Returns the value of the component's home parameter, whose key comes from
            // getInstallParaKey, from the record's install parameters. The record has to hold that
            // parameter, because the found entry's ParaValue is read directly. A component with no
            // listed key searches for a parameter whose name is the empty string.
            String paraKey = getInstallParaKey(componentName);
            List<InstallParaConfig> list = dic.InstallParas;
            string path = list.Where(x => { return x.ParaName.Equals(paraKey); }).FirstOrDefault().ParaValue;
            return path;
        }

        /// <summary>
        /// A copy of the install parameters with the component's home key, the one getInstallPath
        /// reads, set to installPath.
        /// </summary>
        public static List<InstallParaConfig> setInstallPath(List<InstallParaConfig> installParas, string componentName, string installPath)
        {
            string paraKey = getInstallParaKey(componentName);
            // Builds new InstallParaConfig objects instead of editing the inputs, so the caller's
            // list and its items keep their values. When no name equals the key, for example for a
            // component with an empty key, the copy has the same contents as the input.
            return installParas.Select(x => new InstallParaConfig { ParaName = x.ParaName, ParaValue = x.ParaName.Equals(paraKey) ? installPath : x.ParaValue }).ToList();
        }

        /// <summary>
        /// The key is the component name, an underscore and a suffix; for example Runtime gives
        /// Runtime_RuntimeHome. The part after the underscore is also the $...$ placeholder name
        /// that UpdateParameter fills. Unlisted components, and the case that sets nothing, keep
        /// the empty key.
        /// </summary>
        private static string getInstallParaKey(string componentName)
        {
            String paraKey = "";
            switch (componentName)
            {
                case "Toolkit":
                    paraKey = componentName + "_ToolkitHome";
                    break;
                case "WebComponent":
                    paraKey = componentName + "_WebHome";
                    break;
                case "Runtime":
                    paraKey = componentName + "_RuntimeHome";
                    break;
                case "Help":
                    paraKey = componentName + "_HelpHome";
                    break;
                case "InfoMaker":
                    paraKey = componentName + "_szDir";
                    break;
                case "PowerBuilder":
                    paraKey = componentName + "_szDir";
                    break;
                case "PowerServerMobile":
                    break;
            }
            return paraKey;
        }


        //如果是warn的话，设置错误的进度条
        public static int convertStatusInfo(Downloader d)
        {
            // States are compared by their enum names. EndedForRetry and EndedWithError give
            // Download_Fail, WaitingForReconnect gives Download_WaitForConnect, and every other
            // state also falls through to Download_Fail.
            string status = d.State.ToString();
            if (DownloaderState.EndedForRetry.ToString().Equals(status) || DownloaderState.EndedWithError.ToString().Equals(status))
            {
                return Download_Fail;
            }
            else if(DownloaderState.WaitingForReconnect.ToString().Equals(status))
            {
                return Download_WaitForConnect;
            }
            return Download_Fail;
        }

        /// <summary>
        /// Starts the after-install cleanup on a new foreground thread, so the application process
        /// keeps running until DelZipByProcess finishes, including any waits for installers. The
        /// installProgresses list object is handed over as is and read on that thread.
        /// </summary>
        public static void DelZipAsync(string saveDownloadPath,string saveDownloadRootPath, List<ProcessModel> installProgresses, bool pack_installed_delete, string productName)
        {
            DelObject obj = new DelObject(saveDownloadPath,saveDownloadRootPath, installProgresses, pack_installed_delete, productName);
            Thread asyncThread = new Thread(new ParameterizedThreadStart(DelZipByProcess));
            asyncThread.IsBackground = false;
            asyncThread.Start(obj);
        }

        //之前是下载安装，安装完毕即删除zip包
        public static void DelZipByProcess(object im)
        {
            // Thread entry point; im must be a DelObject built with the process-list constructor.
            // Files whose installer has already ended are deleted at once, and the rest go to
            // DelayDel, which waits for them. Afterwards the shared unpack folder
            // root\_temp\productName is removed. When InstallDelete is set, every file still at
            // the top level of the download folder is removed too.
            DelObject obj = (DelObject)im;
            string savePath = obj.SaveDownloadPath;
            List<ProcessModel> installProgresses = obj.InstallProgresses;
            bool installDel = obj.InstallDelete;
            string unzipPath = System.IO.Path.Combine(obj.SaveDownloadRootPath, "_temp",obj.ProductName);
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "installProgresses Count :" + installProgresses.Count + ",savePath:" + savePath + ",installDel:" + installDel + ",unzipPath:"+unzipPath));
            }
            List<ProcessModel> installingProgresses = new List<ProcessModel>();

            for (int i = 0; i < installProgresses.Count; i++)
            {

                ProcessModel cpmod = installProgresses[i];
                // A process ID of 0 marks an entry with no process to wait for, so its files are
                // deleted straight away.
                if (cpmod.ProcessId == 0)
                {
                    DelFile(cpmod, savePath, installDel);
                    continue;
                }
                Process p = null;
                try
                {
                    // GetProcessById throws when no process has this ID, which is taken to mean
                    // the installer has already ended.
                    p = Process.GetProcessById(cpmod.ProcessId);
                }
                catch (Exception ex)
                {
                    Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "current Process:" + cpmod.ProcessId + " is exit, Preparing to delete file. detail:" + ex.Message));
                    DelFile(cpmod, savePath, installDel);
                    continue;
                }
                if (p.HasExited)
                {
                    Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "current Process:" + cpmod.ProcessId + " is exit, Preparing to delete file."));
                    DelFile(cpmod, savePath, installDel);
                }
                else
                {
                    installingProgresses.Add(cpmod);
                }
                // Dispose releases only this local handle; the installer process itself keeps
                // running.
                p.Dispose();
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "installingProgresses Count :" + installingProgresses.Count));
            }
            // While installers are still running, DelayDel deletes the unpack folder and also its
            // parent if that is left empty. Otherwise only the folder itself is removed.
            if (installingProgresses.Count > 0)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "Preparing to delay delete count: " + installingProgresses.Count));
                DelayDel(installingProgresses,savePath,unzipPath,installDel);
            }
            else
            {
                DelFolder(unzipPath);
            }
            
            // This step runs only after DelayDel has returned, so while installers are still
            // running it can come many seconds later.
            if (installDel)
            {
                DelRemainFile(savePath);//查看目录里剩下zip文件
            }
        }

        /// <summary>
        /// Waits for each listed installer through ValProcessStatus in 5-second steps. Once a
        /// process is seen to end, or is gone, its files are deleted and its entry is removed.
        /// Entries still running after a pass are handled by calling this method again with the
        /// shorter list, which repeats until the list is empty or an exception stops it. Each pass
        /// can take up to 30 seconds per running entry.
        /// </summary>
        private static void DelayDel(List<ProcessModel> installingProgresses, string savePath, string unzipPath, bool installDel)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "savePath:" + savePath + ",unzipPath:" + unzipPath));
            }
            try
            {
                for (int i = 0; i < installingProgresses.Count; i++)
                {
                    ProcessModel pm = installingProgresses[i];
                    // A true result (process ended or gone) deletes that entry's files and takes
                    // it out of the list. A false result leaves the entry for the next recursive
                    // pass.
                    if (ValProcessStatus(pm.ProcessId, 5))
                    {
                        DelFile(pm, savePath, installDel);
                        installingProgresses.Remove(pm);
                    }
                }
                if (installingProgresses.Count > 0)
                {
                    DelayDel(installingProgresses,savePath,unzipPath, installDel);
                }
            }
            catch(Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
            }
            // Runs at the end of every recursion level. Once the innermost level has deleted the
            // folder, the Exists check in DelFolder makes the later calls do nothing. The true
            // flag also removes the parent, root\_temp, when nothing else is left in it.
            DelFolder(unzipPath, true);
            if (Logger.IsLogDebugAble)
            {
                Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
            }
        }
        //exitTime：休眠时间，单位秒
        //检查进程是否停止
        public static bool ValProcessStatus(int processId, int exitTime)
        {
            // Returns true if the process is seen to exit, or if no process has that ID. Returns
            // false if it is still running after six waits, or if any other exception occurs. The
            // exit check comes before each sleep, and the loop ends after the sixth sleep without
            // a final check. So exitTime 5 waits at most 30 seconds and exitTime 3 at most 18.
            bool result = false;
            int count = 0;
            try
            {
                // GetProcessById does not return null; an unknown ID throws ArgumentException,
                // which is handled below as an ended process.
                Process p = Process.GetProcessById(processId);
                if (p != null)
                {
                    while (true)
                    {
                        if (p.HasExited)
                        {
                            result = true;
                            break;
                        }
                        Thread.Sleep(exitTime * 1000);
                        count++;
                        if (count > 5)
                        {
                            break;
                        }
                    }
                    p.Dispose();
                }
            }
            catch (ArgumentException ax)
            {
                //ax此进程 (进程 ID“”) 未运行，process id 不存在，但是return true
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
            }
            return result;
        }

        private static void DelFile(ProcessModel pm, string downloadpath, bool installDel)
        {
            // Deletes the installer's archive pm.FileName when installDel is set. Then, for
            // component types 1 and 3 and regardless of installDel, it deletes the folder unpacked
            // from that archive under pm.UnzipPath. Each step has its own catch, so a failed file
            // delete still lets the folder delete run.
            string _f = pm.FileName;
            try
            {
                if (installDel)
                {
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "downloadpath:" + downloadpath + ",File:" + pm.FileName + ",path:" + pm.UnzipPath));
                    }
                    File.Delete(_f);
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "Failed to delete " + _f + ", detail: " + ex.Message));
            }
            string _fold = "";
            try
            {
                if ("1".Equals(pm.ComponentType) || "3".Equals(pm.ComponentType))//解压文件
                {
                    // The folder name is the archive's file name after the last backslash, with
                    // every occurrence of COMPONENT_EXPAND_NAME removed. For example, C:\dl\Name
                    // plus that suffix maps to UnzipPath\Name. A path with no backslash is used
                    // whole, because LastIndexOf returns -1.
                    string fileName = _f.Substring(_f.LastIndexOf("\\") + 1);
                    _fold = Path.Combine(pm.UnzipPath, fileName.Replace(Globals.COMPONENT_EXPAND_NAME, ""));
                    DelFolder(_fold);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "Failed to delete " + _fold + ", detail: " + ex.Message));
            }
        }

        private static void DelFolder(string foldPath, bool isDelParent=false)
        {
            // Deletes foldPath with all its contents if it exists. With isDelParent, it then also
            // deletes the parent, but only when the parent is empty. Errors are logged and not
            // thrown.
            try
            {
                if (Directory.Exists(foldPath))
                {
                    Directory.Delete(foldPath, true);
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "foldPath:" + foldPath));
                    }
                    if (isDelParent)
                    {
                        DelFolderForParent(foldPath);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "Failed to delete " + foldPath + ", detail: " + ex.Message));
            }
        }

        private static void DelFolderForParent(string foldPath)
        {
            // Deletes the parent of foldPath only if the parent holds no files or folders. Because
            // this runs after foldPath is gone, a parent that held only foldPath is removed.
            // Example: deleting root\_temp\prod leaves root\_temp, which is deleted if it is now
            // empty.
            try
            {
                string parentPath=Directory.GetParent(foldPath).FullName;
                if (Directory.GetParent(foldPath).GetFileSystemInfos().Length > 0)
                {
                    if (Logger.IsLogDebugAble)
                    {
                        Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "There are files in the path:" + parentPath + "."));
                    }
                    return;
                }
                if (Directory.Exists(parentPath))
                {
                    Directory.Delete(parentPath, true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "Failed to delete " + foldPath + ", detail: " + ex.Message));
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "foldPath:" + foldPath));
            }
        }

        //之前是只下载，不安装
        public static void DelZipAsync(List<DownloadInfoConfig> tls, string downloadpath, bool isDel,string productName)
        {
            // Starts the cleanup for downloads that were not installed on a new foreground thread.
            // The DelObject constructor turns the records into archive file names before the
            // thread starts.
            DelObject obj = new DelObject(tls, downloadpath, isDel,productName);
            Thread asyncThread = new Thread(new ParameterizedThreadStart(DelZip));
            asyncThread.IsBackground = false;
            asyncThread.Start(obj);
        }

        public static void DelZip(object im)
        {
            // Deletes each named archive from the download folder when InstallDelete is set, and
            // then any other files left there. With the flag off, only logging happens. A failed
            // delete is logged and the loop goes on to the next file.
            DelObject obj = (DelObject)im;
            List<string> files = obj.ZipFileNames;
            string savePath = obj.SaveDownloadPath;
            string parentPath = obj.ParentPath;
            bool installDel = obj.InstallDelete;
            if (Logger.IsLogDebugDetailAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "downloadpath :" + savePath + ",Zip File count:" + files.Count+",isDel:"+installDel));
            }
            for (int i = 0; i < files.Count; i++)
            {
                string _f = files[i]; //InfoMaker12.0.1535.zip
                if (Logger.IsLogDebugDetailAble)
                {
                    Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "parparing to delete file:" + _f));
                }
                try
                {
                    if (installDel)
                    {
                        File.Delete(Path.Combine(savePath, _f));
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "Failed to delete " + _f + ", detail: " + ex.Message));
                }
            }
            if (installDel)
            {
                DelRemainFile(savePath);//查看目录里剩下zip文件
            }
            if (Logger.IsLogDebugDetailAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
            }
        }

        private static void DelRemainFile(string downloadpath)
        {
            // Deletes every file directly in downloadpath; subfolders and their contents are left
            // alone. The folder must exist, since GetFiles is called outside the try.
            DirectoryInfo TheFolder = new DirectoryInfo(downloadpath);
            //遍历文件夹
            FileInfo[] files = TheFolder.GetFiles();
            if (Logger.IsLogDebugDetailAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "remain file count:" + files.Length));
            }
            for (int j = 0; j < files.Length; j++)
            {
                try
                {
                    File.Delete(files[j].FullName);
                }
                catch (Exception ex)
                {
                    Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex.Message));
                    Logger.PrintStackTrace(ex);
                }
            }
            if (Logger.IsLogDebugDetailAble)
            {
                Logger.LogInfo(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "remain file count:" + files.Length));
            }
        }

        public static async void AsyncCopyLogFile(InstallModel curInstallModel, string displayMaxVersion, List<ProcessModel> installingProgresses)
        {
            // Waits on a worker thread for the installer of curInstallModel, then copies its log
            // files. The installer is found in installingProgresses by component name and by a
            // ComponentType equal to the model's Type. The wait is ValProcessStatus in 3-second
            // steps, up to 18 seconds, and its result is ignored, so the logs are copied whether
            // or not the installer ended. If no entry matches, nothing is copied. As an async void
            // method it returns to the caller at the first await, and exceptions from the task are
            // caught and printed here.
            try
            {
                await Task.Run(() =>
                 {
                     ProcessModel pm = installingProgresses.Where(x => { return x.ComponentName.Equals(curInstallModel.ComponentName)
                             && x.ComponentType.Equals(curInstallModel.Type); }).FirstOrDefault();
                     if (pm != null)
                     {
                         ValProcessStatus(pm.ProcessId, 3);
                         // InstallerLogName is passed as the displayMaxVersion argument, and
                         // ProgressFileType as type.
                         CopyAllLogFile(curInstallModel.ComponentName, curInstallModel.InstallerLogName, curInstallModel.ProgressFileType);
                     }
                 });
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
            }
        }

        /// <summary>
        /// Copies an installer's log files into the application's log\etc folder under time-stamped
        /// names, using CopyFile. Type 3 takes the MR log from the system install-log folder and,
        /// for the two components named in its check, the MR temp log from the progress folder. Any
        /// other type takes three logs: the main install log, the summary log for the two
        /// components named in that check, and the temp log from the progress folder for the pair
        /// named in the last check. Missing sources are only logged.
        /// </summary>
        public static void CopyAllLogFile(string componentName, string displayMaxVersion, string type)
        {
            //*_test_temp_history.txt，*_test.html，*_test_mr.html
            string tempLogFolder = CommonUtil.GetSystemFoldLog() + "\\" + Globals.INSTALL_LOG_PATH;
            //tools_12.5.1378_Build.2020.07.29_B05_install_508907254.html
            string runtimeLog = FileUtil.GetInstallLogFile(componentName, displayMaxVersion, Globals.INSTALL_LOG_TYPE); //tools_12.5.1378_Build.2020.07.29_B05_install.html ，tools_12.5.1378_Build.2020.07.29_B05_install.html 不存在会报错，不影响操作
            string summaryLog = FileUtil.GetInstallLogFile(componentName, displayMaxVersion, Globals.INSTALL_SUMMARY_LOG_TYPE);
            string sumMRLog = FileUtil.GetInstallLogFile(componentName, displayMaxVersion, Globals.INSTALL_MR_SUMMARY_LOG_TYPE);
            string runtimeTempLog = FileUtil.GetInstallLogFile(componentName, displayMaxVersion, Globals.INSTALL_TEMP_LOG_TYPE);
            string runtimeTempLogMR = FileUtil.GetInstallLogFile(componentName, displayMaxVersion, Globals.INSTALL_MR_TEMP_LOG_TYPE);
            string summaryLogMR = FileUtil.GetInstallLogFile(componentName, displayMaxVersion, Globals.INSTALL_MR_LOG_TYPE);
            string installLog = Path.Combine(tempLogFolder, runtimeLog);
            string installLogMR = Path.Combine(tempLogFolder, summaryLogMR);
            if ("3".Equals(type))
            {
                CopyFile(installLogMR, summaryLogMR);

                string runtimeTempLogPath = System.IO.Path.Combine(CommonUtil.GetProgressFilePath(), runtimeTempLogMR);
                if ("SnapDevelop".Equals(componentName) || "PowerBuilder".Equals(componentName))
                {
                    CopyFile(runtimeTempLogPath, runtimeTempLogMR);
                }
            }
            else
            {
                CopyFile(installLog, runtimeLog);

                string sumlog = Path.Combine(tempLogFolder, summaryLog);
                if ("InfoMaker".Equals(componentName) || "PowerBuilder".Equals(componentName))
                {
                    CopyFile(sumlog, summaryLog);
                }
                //copy runtimeTempSumLog file
                //CN使用runtimeLog文件名，EN使用runtimeTempLog的名字
                string runtimeTempLogPath = System.IO.Path.Combine(CommonUtil.GetProgressFilePath(), runtimeTempLog);
                if ("SnapDevelop".Equals(componentName) || "PowerBuilder".Equals(componentName))
                {
                    CopyFile(runtimeTempLogPath, runtimeTempLog);
                }
            }
        }

        private static void CopyFile(string sourceFilePath, string logFileName)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "sourceFilePath:" + sourceFilePath + ",logFileName:" + logFileName));
            }

            try
            {
                string fileExtension = System.IO.Path.GetExtension(logFileName);//扩展名
                string _fileNameOnly = System.IO.Path.GetFileNameWithoutExtension(logFileName);//除去后缀的名字 

                // The destination is the log\etc folder under the application base folder, created
                // here on first use.
                string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "etc");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                if (File.Exists(sourceFilePath))
                {
                    // The local time is appended to the base name of logFileName. For example,
                    // a.html becomes a_ followed by 14 digits in yyyyMMddHHmmss order, then .html.
                    // File.Copy does not overwrite, so a second copy with the same name within one
                    // second throws; that and any other error is printed and dropped.
                    string _lastname = System.DateTime.Now.ToString("yyyyMMddHHmmss");//tools_12.5.1378_Build.2020.07.29_B05_install_20210106153108
                    string _logFileName = _fileNameOnly + "_" + _lastname + fileExtension;
                    FileInfo f = new FileInfo(sourceFilePath);
                    File.Copy(sourceFilePath, System.IO.Path.Combine(path, _logFileName));
                }
                else
                {
                    Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, sourceFilePath + " is not exist."));
                }
                if (Logger.IsLogDebugAble)
                {
                    Logger.LogDebug(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                return;
            }
        }

        //Dictionary<string, List<string>> 组件类型1,3,7
        //"1": ["Toolkit", "DataPipelineler"],
        //"3": ["PowerServerWeb","WebCertificateDemo"],
        //"7": ["PowerBuilder", "InfoMaker", "PowerServerMobile", "SnapDevelop"]
        //type=3的有：PowerServerWeb，WebCertificateDemo，这两个进度条没有，需要独立处理单独加进去不管，全局控制
        public static Dictionary<string, List<string>> GetComponentForProgress(ProductVersionConfigFacade configFacade)
        {
            // Groups component names by type for progress handling. Key 1 holds every type 1
            // component. Key 3 holds only type 3 components whose ProgressFileType is also 3. Key
            // 7 holds the type 7 individual components from IndividualComponentsConfigFacade. An
            // exception keeps the keys added so far, so the dictionary can end up with fewer than
            // three keys.
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            List<string> _comName = null;
            try
            {
                List<ComponentConfig> _list = configFacade.AcquireAllComponents().Where(x => { return x.Type.Equals("1"); }).ToList();
                _comName = new List<string>();
                for (int i = 0; i < _list.Count; i++)
                {
                    _comName.Add(_list[i].ComponentName);
                }
                dic.Add("1", _comName);
                List<ComponentConfig> _list3 = configFacade.AcquireAllComponents().Where(x => { return x.Type.Equals("3") && x.ProgressFileType.Equals("3"); }).ToList();
                _comName = new List<string>();
                for (int i = 0; i < _list3.Count; i++)
                {
                    _comName.Add(_list3[i].ComponentName);
                }
                dic.Add("3", _comName);
                List<IndividualComponentConfig> _list7 = TorroRia.BLL.Repository.IndividualComponentsConfigFacade.GetInstance().AcquireAllIndividualComponents().Where(x => { return x.Type.Equals("7"); }).ToList();
                _comName = new List<string>();
                for (int i = 0; i < _list7.Count; i++)
                {
                    _comName.Add(_list7[i].ComponentName);
                }
                dic.Add("7", _comName);
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
            }
            return dic;
        }

        //只需保留level 第1，MainInstallPackage，code每次都是新的，所以不适用
        public static void DelDownloadUnpackPath(List<DownloadInfoConfig> downloadInfos, string saveDownloadRootPath)
        {
            // Removes each record's unpacked folder under saveDownloadRootPath: root\FileName for
            // the component named in the check, and root\ParentPath for all others. DelFolder logs
            // its own errors. An exception outside it ends the loop silently and leaves the
            // remaining folders in place.
            try
            {
                for (int i = 0; i < downloadInfos.Count; i++)
                {
                    string parentPath = downloadInfos[i].ParentPath;//12.5.1378
                    string delPath = "";
                    if ("InfoMaker".Equals(downloadInfos[i].ComponentName))
                    {
                        delPath = System.IO.Path.Combine(saveDownloadRootPath, downloadInfos[i].FileName);
                    }
                    else
                    {
                        delPath = System.IO.Path.Combine(saveDownloadRootPath, downloadInfos[i].ParentPath);
                    }
                    DelFolder(delPath);
                }
            }catch(Exception ex)
            {
                return;
            }
        }

        public static void CopySetupPrerequisites(string sourceFolder,string desFolder)
        {
            // Copies the files directly in sourceFolder, but not its subfolders, into desFolder,
            // creating desFolder if needed. File.Copy does not overwrite, so an existing
            // destination file throws. The catch then ends the loop, leaving the later files
            // uncopied, and the error is only printed.
            try
            {
                if (!Directory.Exists(desFolder))
                {
                    Directory.CreateDirectory(desFolder);
                }
                DirectoryInfo dir = new DirectoryInfo(sourceFolder);
                FileInfo[] files = dir.GetFiles();
                for (int i = 0; i < files.Length; i++)
                {
                    string fileName = files[i].Name;
                    if (File.Exists(files[i].FullName))
                    {
                        string dest = System.IO.Path.Combine(desFolder, fileName);
                        File.Copy(files[i].FullName, dest);
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.PrintStackTrace(ex);
            }
        }

        //返回值用于判断是否成功
        public static bool CopyDwexport(string sourceFolder,string destPath)
        {
            // Recursively copies sourceFolder into destPath, creating folders and overwriting
            // existing files. It returns false when an exception is caught at this level, which
            // also stops copying the remaining entries of this folder.
            bool result = true;
            try
            {
                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }
                DirectoryInfo dir = new DirectoryInfo(sourceFolder);
                FileSystemInfo[] fileAndDirs = dir.GetFileSystemInfos();
                foreach (var fd in fileAndDirs)
                {
                    if (fd is DirectoryInfo)
                    {
                        // Folder paths are built with a backslash rather than Path.Combine. Each
                        // subfolder is created if missing and then filled by the recursive call.
                        if (!Directory.Exists(destPath + "\\" + fd.Name))
                        {
                            Directory.CreateDirectory(destPath + "\\" + fd.Name);
                        }
                        CopyDwexport(fd.FullName, destPath + "\\" + fd.Name);
                    }
                    else
                    {
                        File.Copy(fd.FullName, destPath + "\\" + fd.Name, true);
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.PrintStackTrace(ex);
                result = false;
            }
            return result;
        }

        //参考文档-代码逻辑-0.2 进度条描述
        public static void BeforeInstall(InstallModel dl)
        {
            // For the one component named in the check, ends processes named w3wp through
            // IISHelper before its installer runs; other components pass through unchanged. A
            // failure is logged, and the install can still go ahead.
            if ("PowerServerMobile".Equals(dl.ComponentName))
            {
                try
                {
                    IISHelper.EndProcess("w3wp");
                }
                catch (Exception ex)
                {
                    Logger.PrintStackTrace(ex);
                    Logger.LogError(typeof(InstallUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                }
            }
        }

        //Originally 7.1.06以前Snap在X64机器上应该安装在X64目（C:\Program Files）录下，7.1.06开始统一安装在X86目录下(C:\Program Files (x86))。现在要求还原到7.1.06以前的安装逻辑，将PB Maintenance.pcf文件放置到X64目录下(C:\Program Files)下避免启动CS强制检测文件安装目录。
        //通过注册表获取的安装路径都默认为X86对应的路径，此方法转换成非X86对应的X64路径
        //productVersion 为0时是Snap，代码根据Snap的默认安装路径进行修改
        //productVersion 为1时是Rapid Snap，需要根据Rapid Snap的安装路径获取目录进行修改
        public static string SetSnapHomePath(string curHomeLocation, string productVesion)
        {
            // A productVesion of 0 returns the input unchanged. Otherwise, an input equal
            // (ignoring case) to the fixed x86 folder tested below gets the default value held in
            // result. An input containing C:\Program Files (x86) has that part replaced; for
            // example C:\Program Files (x86)\X\Y becomes C:\Program Files\X\Y. Any other input is
            // returned unchanged. The Contains test and the Replace are both case-sensitive.
            string result = @"C:\Program Files\Pribemex";
            if ("0".Equals(productVesion))
            {
                return curHomeLocation;
            }
            if (!@"C:\Program Files (x86)\Appeon".Equals(curHomeLocation, StringComparison.OrdinalIgnoreCase))//已经修改过也跳过本方法
            {
                if (curHomeLocation.Contains(@"C:\Program Files (x86)"))
                {
                    result = curHomeLocation.Replace(@"C:\Program Files (x86)", @"C:\Program Files");
                }
                else
                {
                    result = curHomeLocation;
                }
            }
            return result;
        }

        /// <summary>
        /// Carries the arguments of the two cleanup threads as one object, because
        /// ParameterizedThreadStart takes a single parameter. The records constructor fills
        /// ZipFileNames for DelZip. The process-list constructor fills InstallProgresses and
        /// SaveDownloadRootPath for DelZipByProcess. Fields the chosen constructor does not set
        /// stay null or false.
        /// </summary>
        private class DelObject
        {
            private string saveDownloadPath;
            private string parentPath;
            private List<ProcessModel> installProgresses;
            private List<string> filenames;
            private bool installDelete;
            private string saveDownloadRootPath;
            private string productName;

            public string SaveDownloadPath
            {
                get
                {
                    return saveDownloadPath;
                }

                set
                {
                    saveDownloadPath = value;
                }
            }
            public string SaveDownloadRootPath
            {
                get
                {
                    return saveDownloadRootPath;
                }

                set
                {
                    saveDownloadRootPath = value;
                }
            }
            public string ParentPath
            {
                get
                {
                    return parentPath;
                }

                set
                {
                    parentPath = value;
                }
            }
            public bool InstallDelete
            {
                get
                {
                    return installDelete;
                }

                set
                {
                    installDelete = value;
                }
            }

            public List<ProcessModel> InstallProgresses
            {
                get
                {
                    return installProgresses;
                }

                set
                {
                    installProgresses = value;
                }
            }
            public List<string> ZipFileNames
            {
                get
                {
                    return filenames;
                }

                set
                {
                    filenames = value;
                }
            }
            public string ProductName
            {
                get
                {
                    return productName;
                }

                set
                {
                    productName = value;
                }
            }
            /// <summary>
            /// Returns each record's FileName with no suffix added. ParentPath is overwritten on
            /// each pass, so it ends as the last record's value, or stays unchanged for an empty
            /// list.
            /// </summary>
            public List<string> convertList(List<DownloadInfoConfig> tls)
            {
                List<string> list = new List<string>();
                for (int j = 0; j < tls.Count; j++)
                {
                    ParentPath = tls[j].ParentPath;
                    list.Add(tls[j].FileName);//DataPipeline
                }
                return list;
            }
            public DelObject(List<DownloadInfoConfig> tls, string saveDownloadPath, bool pack_installed_delete,string productName)
            {
                List<string> list = new List<string>();
                for (int j = 0; j < tls.Count; j++)
                {
                    DownloadInfoConfig d = tls[j];
                    string filename = "";
                    // Type 6 file names are used as they are. Every other type gets
                    // COMPONENT_EXPAND_NAME appended, and these are the archive names DelZip
                    // deletes.
                    if ("6".Equals(d.Type))
                    {
                        filename = d.FileName;
                    }
                    else
                    {
                        filename = d.FileName + Globals.COMPONENT_EXPAND_NAME;
                    }
                    list.Add(filename);//DataPipeline.zip
                }
                this.filenames = list;
                SaveDownloadPath = saveDownloadPath;
                InstallDelete = pack_installed_delete;
                ProductName = productName;
            }
            public DelObject(string saveDownloadPath,string RootPath, List<ProcessModel> installProgresses, bool pack_installed_delete,string productName)
            {
                SaveDownloadPath = saveDownloadPath;
                InstallProgresses = installProgresses;
                InstallDelete = pack_installed_delete;
                SaveDownloadRootPath = RootPath;
                ProductName = productName;
            }
        }

        /// <summary>
        /// Holds a version and the names of the type 1 components from a record list. Records of
        /// other types are skipped, and an empty list gives an empty name list.
        /// </summary>
        private class LogObject
        {
            private string version;
            private List<string> componentNames;
            public string Version
            {
                get
                {
                    return version;
                }

                set
                {
                    version = value;
                }
            }
            public List<string> ComponentNames 
            {
                get
                {
                    return componentNames;
                }

                set
                {
                    componentNames = value;
                }
            }

            public LogObject(List<DownloadInfoConfig> tls, string Version)
            {
                componentNames = new List<string>();
                if (tls.Count > 0)
                {
                    for (int j = 0; j < tls.Count; j++)
                    {
                        if ("1".Equals(tls[j].Type))
                        {
                            ComponentNames.Add(tls[j].ComponentName);
                        }
                    }
                }
                this.Version = Version;
            }
        }
    }
}
