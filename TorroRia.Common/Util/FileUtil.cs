/*
 * Works out the file names of per-component progress files and install log files from a component
 * name, a type code and a version, and deletes progress files from the directory
 * `CommonUtil.GetProgressFilePath()` returns. `DelAllProgressFile` walks a map of type codes to
 * component names and calls `DelProgressFile`. `DelProgressFile` resolves each name through
 * `GetProgressFile` and removes the file with `DelFile`. `ReadFile` parses a progress file of
 * key=value lines into a `ProgressResultMsg` kept on the instance. `CopyFile` copies a text file's
 * contents into an existing destination file. `GetTempPath` resolves the Temp directory.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections.Generic;
using TorroRia.Common.Log;



namespace TorroRia.Common.Util
{
    /// <summary>
    /// 文件管理类
    /// </summary>

    public class FileUtil
    {

        /// <summary>
        /// Holds the status, progress and message parsed by `ReadFile`; each value is a string and
        /// stays null until a matching line sets it.
        /// </summary>
        public class ProgressResultMsg
        {
            private string status;
            private string progress;
            private string message;

            public string Status
            {
                get { return status; }
                set { status = value; }
            }

            public string Progress
            {
                get { return progress; }
                set { progress = value; }
            }

            public string Message
            {
                get { return message; }
                set { message = value; }
            }
        }

        private string componentName;
        /// <summary>
        /// Created on the first `ReadFile` call and reused after that, so a later read whose file
        /// lacks a key keeps the value from the earlier read.
        /// </summary>
        private ProgressResultMsg rm;

        /// <summary>
        /// Only stores the name; none of the static helpers below read it.
        /// </summary>
        public FileUtil(string curComponentName)
        {
            componentName = curComponentName;
        }


        /**
         * 删除需要读取的进度文件
         * */
        public static void DelAllProgressFile(Dictionary<string,List<string>> progressFiles)
        {
            //记录方法进入log
            if (Logger.IsLogDebugAble)
            {
                Logger.LogDebug(typeof(FileUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            }

            // Keys are type codes handed to `GetProgressFile` ("1", "3" or "7"); each key's list
            // holds the component names whose progress file for that type is deleted.
            foreach (string type in progressFiles.Keys)
            {
                List<string> componentNamelist = progressFiles[type];
                for (int i = 0; i< componentNamelist.Count; i++)
                {
                    // Each deletion has its own try, so one failure is logged and the loop goes on
                    // with the remaining names and types.
                    try
                    {
                        DelProgressFile(componentNamelist[i], type);

                    }
                    catch (Exception e)
                    {
                        Logger.PrintStackTrace(e);
                        Logger.LogError(typeof(FileMD5Util), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                    }

                }
            }
            //记录方法退出log
            if (Logger.IsLogDebugAble)
            {
                Logger.LogDebug(typeof(FileUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
            }

        }

        /**
         * 删除进度文件
         * */
        public static bool DelProgressFile(string tcomponentName, string type)
        {
            // Returns true only when the file existed and was deleted. An unknown component or
            // type gives an empty file name. `Path.Combine` then yields the directory itself,
            // which `File.Exists` reports as absent, so the result is false.
            if (DelFile(Path.Combine(CommonUtil.GetProgressFilePath(), GetProgressFile(tcomponentName, type))))
            {
                return true;
            }
            return false;
        }
        

        /**
         * 删除文件
         * */
        private static bool DelFile(string filepath)
        {
            // A missing file is not an error; false here means nothing was deleted, the same
            // result a failed delete gives.
            if (!File.Exists(filepath))
            {
                //文件不存在
                return false;
            }
            try
            {
                // `File.Delete` throws if the file is in use or access is denied; that is caught
                // below and reported as false.
                File.Delete(filepath);
                return true;
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(FileMD5Util), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                return false;
            }
        }


        /**
        * 读取文件，取进度
        * */
        private ProgressResultMsg ReadFile( string filePath)
        {
            // The same instance is filled on every call, and a later call overwrites only the keys
            // its file contains.
            if (null == rm)
            {
                rm = new ProgressResultMsg();
            }
            StreamReader sr = null;
            try
            {
                // `Encoding.Default` is the system ANSI code page on .NET Framework, so non-ASCII
                // text in the file must be written in that code page.
                sr = new StreamReader(filePath, Encoding.Default);
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.IndexOf("=") != -1)
                    {
                        // Only lines that split into exactly two parts are used. "a=b" is read,
                        // while "a=b=c" gives three parts and is skipped.
                        String[] tmp = line.Split('=');
                        if (tmp.Length == 2)
                        {
                            // Keys are matched case-insensitively against the `Globals` constants;
                            // the value is taken as is, without trimming.
                            if (Globals.PROGRESS_Key_Progress.Equals(tmp[0], StringComparison.OrdinalIgnoreCase))
                            {
                                rm.Progress = tmp[1];
                            }
                            if (Globals.PROGRESS_Key_Status.Equals(tmp[0], StringComparison.OrdinalIgnoreCase))
                            {
                                // The status value has the form code{message}. For "2{Copying
                                // files}" the split gives "2" and "Copying files}", so `Status`
                                // becomes "2" and `Message` drops the last character to give
                                // "Copying files". A value with no '{', or more than one, leaves
                                // both fields unchanged.
                                String[] status = tmp[1].Split('{');
                                if (status.Length == 2)
                                {
                                    rm.Status = status[0];
                                    // For a value ending in '{' the second part is empty, so
                                    // `Substring(0, -1)` throws `ArgumentOutOfRangeException`. The
                                    // catch below then makes the method return null.
                                    rm.Message = status[1].Substring(0, status[1].Length - 1);
                                }
                            }

                        }
                    }
                }
                // Returns the shared instance, not a copy, so later reads change what earlier
                // callers hold.
                return rm;
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(FileMD5Util), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                // Any read or parse error gives null rather than the values collected so far.
                return null;
            }
            finally
            {
                if (sr != null)
                {
                    // Runs on both the success and error paths, so the file handle is released
                    // either way.
                    sr.Close();
                }
            }

        }

        /**
         * 获取Temp目录地址
         * */
        public static string GetTempPath()
        {
            // Windows environment variable names are case-insensitive. If the variable is unset,
            // `tempPath` is null and `Directory.Exists(null)` is false, so callers must handle a
            // null result.
            string tempPath = System.Environment.GetEnvironmentVariable("Temp");
            if (!Directory.Exists(tempPath))
            {
                Logger.LogInfo(typeof(FileUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "The path :" + tempPath + " is not exist"));
                return null;
            }
            return tempPath;
        }

        /**
         * 根据组件获取进度文件名称
         * */
        public static string GetProgressFile(string componentName, string type)
        {
            String fileName = "";
            // Only the type codes "1", "3" and "7" are recognised; any other type returns the
            // empty string.
            if ("1".Equals(type))
            {
                // The switch is case-sensitive, so "toolkitpackage" must be passed in lowercase;
                // an unmatched name falls to the default case and yields "".
                switch (componentName)
                {
                    case "PowerBuilder":
                        fileName = Globals.PROGRESS_PB_FILE_NAME;
                        break;
                    case "PowerServerMobile":
                        fileName = Globals.PROGRESS_PowerServer_FILE_NAME;
                        break;
                    case "Toolkit":
                        fileName = Globals.PROGRESS_Toolkit_FILE_NAME;
                        break;
                    case "WebComponent":
                        fileName = Globals.PROGRESS_WebComponent_FILE_NAME;
                        break;
                    case "Help":
                        fileName = Globals.PROGRESS_Help_FILE_NAME;
                        break;
                    case "InfoMaker":
                        fileName = Globals.PROGRESS_IM_FILE_NAME;
                        break;
                    case "SnapDevelop":
                        fileName = Globals.PROGRESS_CSharpIDE_FILE_NAME;
                        break;
                    case "DwExport":
                        fileName = Globals.PROGRESS_DWExport_FILE_NAME;
                        break;
                    // `DwExport` and `DwConverter` resolve to the same file, so deleting or
                    // watching one also affects the other.
                    case "DwConverter":
                        fileName = Globals.PROGRESS_DWExport_FILE_NAME;
                        break;
                    case "ScriptMigrator":
                        fileName = Globals.PROGRESS_PSMIG_FILE_NAME;
                        break;
                    case "RapidSnapDevelop":
                        fileName = Globals.PROGRESS_RS_SD_FILE_NAME;
                        break;        
                    case "RsDwConverter":
                        fileName = Globals.PROGRESS_RS_DWCON_FILE_NAME;
                        break;                    
                    case "RsScriptMigrator":
                        fileName = Globals.PROGRESS_RS_PSMIG_FILE_NAME;
                        break;
                    case "SaSnapDevelop":
                        fileName = Globals.PROGRESS_SDSA_FILE_NAME;
                        break;
                    // This type-1 entry uses the same constant as the type-3 branch, so both types
                    // name one file for this component.
                    case "toolkitpackage":
                        fileName = Globals.PROGRESS_MR_TPG_FILE_NAME;
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            else if ("3".Equals(type))
            {
                // This branch has no entries for `RsDwConverter` and `RsScriptMigrator`, so those
                // names yield "" for type "3".
                switch (componentName)
                {
                    case "PowerBuilder":
                        fileName = Globals.PROGRESS_MR_PB_FILE_NAME;
                        break;
                    case "PowerServerMobile":
                        fileName = Globals.PROGRESS_MR_PowerServer_FILE_NAME;
                        break;
                    case "Toolkit":
                        fileName = Globals.PROGRESS_MR_Toolkit_FILE_NAME;
                        break;
                    case "WebComponent":
                        fileName = Globals.PROGRESS_MR_WebComponent_FILE_NAME;
                        break;
                    case "Help":
                        fileName = Globals.PROGRESS_MR_Help_FILE_NAME;
                        break;
                    case "InfoMaker":
                        fileName = Globals.PROGRESS_MR_IM_FILE_NAME;
                        break;
                    case "SnapDevelop":
                        fileName = Globals.PROGRESS_MR_CSharpIDE_FILE_NAME;
                        break;
                    case "DwExport":
                        fileName = Globals.PROGRESS_MR_DWExport_FILE_NAME;
                        break;
                    case "DwConverter":
                        fileName = Globals.PROGRESS_MR_DWExport_FILE_NAME;
                        break;
                    case "ScriptMigrator":
                        fileName = Globals.PROGRESS_MR_PSMIG_FILE_NAME;
                        break;
                    case "toolkitpackage":
                        fileName = Globals.PROGRESS_MR_TPG_FILE_NAME;
                        break;
                    case "RapidSnapDevelop":
                        fileName = Globals.PROGRESS_MR_SDRS_FILE_NAME;
                        break;
                    case "SaSnapDevelop":
                        fileName = Globals.PROGRESS_MR_SDSA_FILE_NAME;
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            else if ("7".Equals(type))
            {
                // The name is built rather than looked up: "Help" gives "HelpProgress.ini". Any
                // name produces a result; a null name concatenates as empty, giving
                // "Progress.ini".
                fileName = componentName + "Progress.ini";
            }
            // An empty result means no file is known; `FileWatcher.Open` checks for this and skips
            // watching.
            return fileName;
        }

        /**
         * 指定安装日志文件名
         * */
        public static string GetInstallLogFile(string componentName, string version, string type)
        {
            String fileName = "";
            // The type is compared in order with the `Globals` log-type constants; a type matching
            // none of them returns "".
            if (Globals.INSTALL_LOG_TYPE.Equals(type))
            {
                switch (componentName)
                {
                    case "PowerBuilder":
                        // `string.Format` puts `version` into the template's format items; a
                        // template with no items comes back unchanged.
                        fileName = string.Format(Globals.PB_INSTALL_LOG_FILE_NAME,version);
                        break;
                    case "PowerServerMobile":
                        fileName = string.Format(Globals.PSM_INSTALL_LOG_FILE_NAME,version);
                        break;
                    case "Toolkit":
                        fileName = string.Format(Globals.PST_INSTALL_LOG_FILE_NAME,version);
                        break;
                    case "WebComponent":
                        fileName = string.Format(Globals.PSWC_INSTALL_LOG_FILE_NAME,version);
                        break;
                    case "Help":
                        fileName = string.Format(Globals.PSH_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "InfoMaker":
                        fileName = string.Format(Globals.IM_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "SnapDevelop":
                        fileName = string.Format(Globals.SDev_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "DwExport":
                        fileName = string.Format(Globals.DWEXP_INSTALL_LOG_FILE_NAME, version);
                        break;
                    // `DwConverter` shares the `DwExport` template, so both components write the
                    // same log file name.
                    case "DwConverter":
                        fileName = string.Format(Globals.DWEXP_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "ScriptMigrator":
                        fileName = string.Format(Globals.PSMIG_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "toolkitpackage":
                        fileName = string.Format(Globals.TPG_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "SaSnapDevelop":
                        fileName = string.Format(Globals.SA_SD_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "RapidSnapDevelop":
                        fileName = string.Format(Globals.RS_SD_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "RsDwConverter":
                        fileName = string.Format(Globals.RS_DWCON_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "RsScriptMigrator":
                        fileName = string.Format(Globals.RS_PSMIG_INSTALL_LOG_FILE_NAME, version);
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            else if (Globals.INSTALL_SUMMARY_LOG_TYPE.Equals(type))
            {
                // The summary branch covers fewer components; `DwExport`, `DwConverter`,
                // `ScriptMigrator` and `toolkitpackage` yield "" here.
                switch (componentName)
                {
                    case "PowerBuilder":
                        fileName = string.Format(Globals.PB_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "PowerServerMobile":
                        fileName = string.Format(Globals.PSM_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "Toolkit":
                        fileName = string.Format(Globals.PST_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "WebComponent":
                        fileName = string.Format(Globals.PSWC_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "Help":
                        fileName = string.Format(Globals.PSH_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "InfoMaker":
                        fileName = string.Format(Globals.IM_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "SnapDevelop":
                        fileName = string.Format(Globals.SDev_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "RapidSnapDevelop":
                        fileName = string.Format(Globals.RS_SD_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "RsDwConverter":
                        fileName = string.Format(Globals.RS_DWCON_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "RsScriptMigrator":
                        fileName = string.Format(Globals.RS_PSMIG_INSTALL_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            else if (Globals.INSTALL_TEMP_LOG_TYPE.Equals(type))
            {
                // The temp-log branch covers only the components listed; names such as
                // `ScriptMigrator` or `SaSnapDevelop` yield "".
                switch (componentName)
                {
                    case "PowerBuilder":
                        fileName = string.Format(Globals.PB_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "PowerServerMobile":
                        fileName = string.Format(Globals.PSM_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "Toolkit":
                        fileName = string.Format(Globals.PST_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "WebComponent":
                        fileName = string.Format(Globals.PSWC_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "Help":
                        fileName = string.Format(Globals.PSH_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "InfoMaker":
                        fileName = string.Format(Globals.IM_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "SnapDevelop":
                        fileName = string.Format(Globals.SDev_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "DwExport":
                        fileName = string.Format(Globals.DWEXP_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "DwConverter":
                        fileName = string.Format(Globals.DWEXP_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            else if(Globals.INSTALL_MR_LOG_TYPE.Equals(type))
            {
                // In this branch `DwExport`, `DwConverter`, `ScriptMigrator` and `toolkitpackage`
                // use the templates of the `INSTALL_LOG_TYPE` branch. For those components the two
                // types therefore give identical names.
                switch (componentName)
                {
                    case "PowerBuilder":
                        fileName = string.Format(Globals.PB_INSTALL_MR_LOG_FILE_NAME, version);
                        break;
                    case "PowerServerMobile":
                        fileName = string.Format(Globals.PSM_INSTALL_MR_LOG_FILE_NAME, version);
                        break;
                    case "Toolkit":
                        fileName = string.Format(Globals.PST_INSTALL_MR_LOG_FILE_NAME, version);
                        break;
                    case "WebComponent":
                        fileName = string.Format(Globals.PSWC_INSTALL_MR_LOG_FILE_NAME, version);
                        break;
                    case "Help":
                        fileName = string.Format(Globals.PSH_INSTALL_MR_LOG_FILE_NAME, version);
                        break;
                    case "InfoMaker":
                        fileName = string.Format(Globals.IM_INSTALL_MR_LOG_FILE_NAME, version);
                        break;
                    case "SnapDevelop":
                        fileName = string.Format(Globals.SDev_INSTALL_MR_LOG_FILE_NAME, version);
                        break;
                    case "DwExport":
                        fileName = string.Format(Globals.DWEXP_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "DwConverter":
                        fileName = string.Format(Globals.DWEXP_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "ScriptMigrator":
                        fileName = string.Format(Globals.PSMIG_INSTALL_LOG_FILE_NAME, version);
                        break;
                    case "toolkitpackage":
                        fileName = string.Format(Globals.TPG_INSTALL_LOG_FILE_NAME, version);
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            else if (Globals.INSTALL_MR_SUMMARY_LOG_TYPE.Equals(type))
            {
                switch (componentName)
                {
                    case "PowerBuilder":
                        fileName = string.Format(Globals.PB_INSTALL_MR_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "PowerServerMobile":
                        fileName = string.Format(Globals.PSM_INSTALL_MR_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "Toolkit":
                        fileName = string.Format(Globals.PST_INSTALL_MR_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "WebComponent":
                        fileName = string.Format(Globals.PSWC_INSTALL_MR_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "Help":
                        fileName = string.Format(Globals.PSH_INSTALL_MR_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "InfoMaker":
                        fileName = string.Format(Globals.IM_INSTALL_MR_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    case "SnapDevelop":
                        fileName = string.Format(Globals.SDev_INSTALL_MR_SUMMARY_LOG_FILE_NAME, version);
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            else if (Globals.INSTALL_MR_TEMP_LOG_TYPE.Equals(type))
            {
                // `DwExport` and `DwConverter` use the `INSTALL_TEMP_LOG_TYPE` template, so they
                // share a name with that type.
                switch (componentName)
                {
                    case "PowerBuilder":
                        fileName = string.Format(Globals.PB_INSTALL_MR_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "PowerServerMobile":
                        fileName = string.Format(Globals.PSM_INSTALL_MR_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "Toolkit":
                        fileName = string.Format(Globals.PST_INSTALL_MR_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "WebComponent":
                        fileName = string.Format(Globals.PSWC_INSTALL_MR_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "Help":
                        fileName = string.Format(Globals.PSH_INSTALL_MR_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "InfoMaker":
                        fileName = string.Format(Globals.IM_INSTALL_MR_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "SnapDevelop":
                        fileName = string.Format(Globals.SDev_INSTALL_MR_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "DwExport":
                        fileName = string.Format(Globals.DWEXP_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    case "DwConverter":
                        fileName = string.Format(Globals.DWEXP_INSTALL_TEMP_LOG_FILE_NAME, version);
                        break;
                    default:
                        fileName = "";
                        break;
                }
            }
            // An empty result means the component is not handled for this log type.
            return fileName;
        }

        /**
         * 文件复制，主要是配置文件
         * */
        public static bool CopyFile(string oriFilePath, string desFilePath)
        {
            // Every file operation is inside this try, so any I/O failure is logged and turned
            // into false.
            try
            {
                // A missing source is not treated as an error: nothing is copied and the method
                // still returns true. True therefore does not prove a copy took place.
                if (File.Exists(oriFilePath))
                {
                    String content = "";
                    // The source is opened with read-write access, so a read-only source or one
                    // the process cannot write fails and returns false.
                    using (FileStream fs = new FileStream(oriFilePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            // `StreamReader` without an encoding reads UTF-8 and detects a byte
                            // order mark if one is present.
                            content = sr.ReadToEnd();
                        }
                    }
                    // An empty source leaves the destination untouched and still returns true.
                    if (!string.IsNullOrEmpty(content))
                    {
                        //复制
                        using (FileStream fs = new FileStream(desFilePath, FileMode.Truncate, FileAccess.Write))
                        {
                            // `FileMode.Truncate` on the destination stream requires that the
                            // destination already exists; otherwise the open throws and false is
                            // returned. The old content is cleared and the new content written,
                            // followed by a line terminator.
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.WriteLine(content);
                            }
                        }
                    }
                }
                // True here covers three cases: the copy was written, the source was empty, or the
                // source did not exist.
                return true;
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(FileMD5Util), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                return false;
            }


        }
    }
}
