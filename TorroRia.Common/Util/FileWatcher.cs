/*
 * Follows one component's progress file for one type code and keeps its latest status and progress
 * in memory. The constructor resolves the directory and file name through `CommonUtil` and
 * `FileUtil.GetProgressFile`. `Open` starts a `FileSystemWatcher` on that file, and each Created
 * or Changed event goes through `OnProcess`; a Changed event re-reads the file into `rm`. `Get`
 * returns that object. `Close` stops the watcher and drops `rm`, after which `Get` returns null.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using TorroRia.Common.Log;



namespace TorroRia.Common.Util
{
    public class FileWatcher
    {
        /// <summary>
        /// Separate from `FileUtil.ProgressResultMsg`; this class sets only `Status` and
        /// `Progress`, so `Message` stays null.
        /// </summary>
        public class ProgressResultMsg
        {
            private string status;
            private string progress;
            private string message;

            public ProgressResultMsg(string status, string progress)
            {
                this.status = status;
                this.progress = progress;
            }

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

        /// <summary>
        /// Null until `Open` runs with a non-empty filter, and null again after `Close`.
        /// </summary>
        FileSystemWatcher _watcher;
        private bool _isWatch;
        /// <summary>
        /// Created only in the constructor. After `Close` sets it to null nothing recreates it, so
        /// a later `Open` reads no values and `Get` keeps returning null.
        /// </summary>
        private ProgressResultMsg rm ;
        private String _path = String.Empty;
        private String _filter = String.Empty;
        private string _componentName ;
        private string _type;
        public bool IsWatch
        {
            get
            {
                return _isWatch;
            }
        }
        public string Filter
        {
            get { return _filter; }
        }

        public FileWatcher(string componentName, string type)
        {
            //记录方法进入log
            Logger.LogInfo(typeof(FileWatcher), "FileWatcher", "", CommonUtil.GetBeginMethodLog("FileWatcher", " componentName:" + componentName + "; _type:" + type));

            _path = CommonUtil.GetProgressFilePath();
            _componentName = componentName;
            // For an unknown component or type this is "", which makes `Open` return without
            // watching.
            _filter = FileUtil.GetProgressFile(componentName, type);
            _type = type;
            // These initial values are what `Get` returns until the first change to the file has
            // been read.
            rm = new ProgressResultMsg("1","0");
        }

        public void Open()
        {
            //记录方法进入log
            Logger.LogInfo(typeof(FileWatcher), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name," _filter:" + _filter+"; _type:"+_type+"; _path:"+_path));
            // With no file name the method returns early, so no watcher exists and `IsWatch` stays
            // false.
            if (!string.IsNullOrEmpty(_filter))
            {
                // `FileSystemWatcher` throws `ArgumentException` when `_path` is not an existing
                // directory, and that exception reaches the caller of `Open`.
                _watcher = new FileSystemWatcher(_path, _filter);
            }
            else
            {
                return;
            }
            // The handlers run on thread-pool threads, so `rm` is updated on another thread while
            // callers read it through `Get`.
            _watcher.Created += new FileSystemEventHandler(OnProcess);
            _watcher.Changed += new FileSystemEventHandler(OnProcess);
            _watcher.IncludeSubdirectories = false;
            _watcher.EnableRaisingEvents = true;
            _isWatch = true;
            
        }

        public void Close()
        {
            //记录方法进入log
            Logger.LogInfo(typeof(FileWatcher), MethodBase.GetCurrentMethod().Name, "", "");

            _isWatch = false;
            if (_watcher != null)
            {
                // A new delegate for the same target and method compares equal to the one
                // subscribed, so these lines do remove the handlers.
                _watcher.Created -= new FileSystemEventHandler(OnProcess);
                _watcher.Changed -= new FileSystemEventHandler(OnProcess);
                _watcher.EnableRaisingEvents = false;
                _watcher = null;
            }
            rm = null;
        }

        /// <summary>
        /// Returns the live object rather than a copy; its fields keep changing as events arrive.
        /// </summary>
        public ProgressResultMsg Get()
        {
            if (null != rm)
                return rm;

            return null;
        }


        /// <summary>
        /// Any exception that escapes a handler is logged and closes the watcher, so later `Get`
        /// calls return null.
        /// </summary>
        private void OnProcess(object sender, FileSystemEventArgs e)
        {
            try
            {
                if (e.ChangeType == WatcherChangeTypes.Created)
                {
                    // Created events reach `OnCreated`, which does nothing; values are read only
                    // on Changed events.
                    OnCreated(sender, e);
                }
                else if (e.ChangeType == WatcherChangeTypes.Changed)
                {
                    OnChanged(sender, e);
                }
                else if (e.ChangeType == WatcherChangeTypes.Deleted)
                {
                    OnDeleted(sender, e);
                }
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(FileWatcher), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                Close();
            }
             
        }

        private static void OnCreated(Object source, FileSystemEventArgs e)
        {

        }

        private void OnChanged(Object source, FileSystemEventArgs e)
        {

            // The whole file is re-read on every Changed event. A single write can raise several
            // such events, so the file may be parsed more than once.
            ReadFile(e.FullPath);
        }

        private static void OnDeleted(Object source, FileSystemEventArgs e)
        {
            Logger.LogInfo(typeof(FileWatcher), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, String.Format("{0}  {1}   {2}", e.ChangeType, e.FullPath, e.Name)));
        }

        private static void OnRenamed(Object source, RenamedEventArgs e)
        {

            Logger.LogInfo(typeof(FileWatcher), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, String.Format("{0}  {1}  {2}", e.ChangeType, e.FullPath, e.Name)));
        }

        private void ReadFile( string filePath)
        {
            // Once `Close` has cleared `rm`, events that are still pending do nothing.
            if (null != rm)
            {
                StreamReader sr = null;
                FileStream fs = null;
                try
                {
                    if (File.Exists(filePath))
                    {
                        // `FileShare.ReadWrite` allows the file to be opened while the installer
                        // still holds it open for writing.
                        fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        sr = new StreamReader(fs, Encoding.Default);
                        String line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (line.IndexOf("=") != -1)
                            {
                                String[] tmp = line.Split('=');
                                // A line such as "a=b=c" splits into three parts and is skipped.
                                if (2 == tmp.Length)
                                {

                                    if (Globals.PROGRESS_Key_Progress.Equals(tmp[0], StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Values are trimmed, so "Progress= 45 " stores "45". The
                                        // status value is kept whole, unlike `FileUtil.ReadFile`,
                                        // which splits off a message.
                                        rm.Progress = tmp[1].Trim();
                                    }
                                    if (Globals.PROGRESS_Key_Status.Equals(tmp[0], StringComparison.OrdinalIgnoreCase))
                                    {
                                        rm.Status = tmp[1].Trim();
                                    }

                                }
                            }
                        }
                        if (Logger.IsLogDebugDetailAble)
                        {
                            Logger.LogInfo(typeof(FileWatcher), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetExecutingMethodLog(MethodBase.GetCurrentMethod().Name, "filePath:" + filePath + ",status:" + rm.Status + ",Progress:" + rm.Progress));
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.PrintStackTrace(e);
                    Logger.LogError(typeof(FileWatcher), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));

                }
                finally
                {
                    if (sr != null)
                    {
                        // `Dispose` already closes the reader and its underlying stream; the later
                        // `Close` calls have no further effect.
                        sr.Dispose();
                        sr.Close();
                    }
                    if (fs != null)
                    {
                        fs.Close();
                    }

                }

            }
        }

    }
}
