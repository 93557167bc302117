/*
 * Collects log lines from any thread into two static in-memory lists, one for general entries and
 * one for download entries. A single background thread, created by GetInstance, writes both lists
 * to their files once a second. Exception and Println text skip the lists and goes straight to a
 * separate error file on the caller's thread. The static level threshold logMode is set only when
 * an instance is built or reloaded, so before GetInstance runs it is 0 and only level-0 entries
 * are buffered. Nothing reaches any file until the writers are opened, in append mode, under a log
 * folder in the application's base directory.
 */
using System;
using System.Collections;
using System.Text;

using System.IO;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using TorroRia.Common.Util;

namespace TorroRia.Common.Log
{
    public class Logger
    {
        /// <summary>
        /// Pending general-log lines. Every reader and writer locks on this list itself, and the
        /// flushing pass empties it after writing.
        /// </summary>
        private static ArrayList buffer = new ArrayList();
        /// <summary>
        /// Pending download-log lines, guarded the same way and written to the download file by the
        /// same flushing pass.
        /// </summary>
        private static ArrayList downloadBuffer = new ArrayList();
        private string logPath;
        /// <summary>
        /// Level threshold shared by all callers: 0 keeps errors only, 1 adds info, 2 adds debug
        /// and 3 adds detailed debug, as the properties below test.
        /// </summary>
        private static int logMode;
        private long currentLogid = CommonUtil.CurrentTimeMillis();
        private bool replaced;
        /// <summary>
        /// Size threshold in bytes, set by LoadProp to 2048 * 1024 = 2,097,152 and read only by
        /// CheckRep.
        /// </summary>
        private double logSize = -1;
        private long logLife = -1;
        private bool logBak = true;
        /// <summary>
        /// Millisecond timestamp that CheckRep compares against logLife and resets through SetNow.
        /// </summary>
        private long rightNow;
        private StreamWriter logWriter;
        /// <summary>
        /// Static, so every instance shares one error-file writer. It is null whenever the file
        /// could not be opened, and then error output is dropped.
        /// </summary>
        private static StreamWriter exceptionWriter;
        /// <summary>
        /// Download writer used by the flush pass. While it is null, Log() writes neither buffer.
        /// </summary>
        private static StreamWriter downloadWriter;
        private static Logger loggerInstance = null;
        private Thread newThread;
        public static bool IsLogDebugDetailAble
        {
            get { return logMode >= 3; }
        }
        public static bool IsLogDebugAble
        {
            get { return logMode >= 2; }
        }
        public static bool IsLogInfoAble
        {
            get { return logMode >= 1; }
        }

        /// <summary>
        /// Order matters: LoadProp sets logPath and logMode before any writer is opened, and each
        /// of the three Init calls builds its file name from logPath.
        /// </summary>
        private Logger(int logMode)
        {
            LoadProp(logMode);
            InitExceptionWriter();
            InitPrintWriter();
            InitDownloadWriter();
        }
        /// <summary>
        /// 错误日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="methodName"></param>
        /// <param name="msgid"></param>
        /// <param name="msg"></param>
        public static void LogError(Type type, String methodName, String msgid, String msg)
        {
            // Level 0 passes the logMode >= level test for any non-negative mode, so errors are
            // buffered even before GetInstance sets a mode. The tag becomes "TypeName
            // (methodName)".
            Log(0, "", type.Name + " (" + methodName + ")", msgid, msg);
        }
        /// <summary>
        /// info日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="methodName"></param>
        /// <param name="msgid"></param>
        /// <param name="msg"></param>
        public static void LogInfo(Type type, String methodName, String msgid, String msg)
        {
            Log(1, "", type.Name + " (" + methodName + ")", msgid, msg);
        }
        /// <summary>
        /// info日志
        /// </summary>
        /// <param name="msg"></param>
        public static void LogInfo(String msg)
        {
            // Uses the fixed tag "******" and no message id, so the content reads "[******] msg".
            Log(1, "", "******", "", msg);
        }
        /// <summary>
        /// debug日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="methodName"></param>
        /// <param name="msgid"></param>
        /// <param name="msg"></param>
        public static void LogDebug(Type type, String methodName, String msgid, String msg)
        {
            Log(2, "", type.Name + " (" + methodName + ")", msgid, msg);
        }
        /// <summary>
        /// 下载日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="methodName"></param>
        /// <param name="msgid"></param>
        /// <param name="msg"></param>
        public static void LogDownload(Type type, String methodName, String msgid, String msg)
        {
            // Level 0 keeps download entries at every non-negative logMode.
            LogDownload(0, "", type.Name + " (" + methodName + ")", msgid, msg);
        }

        public static String FormatException(Exception ex)
        {
            return FormatException(ex, "");
        }

        public static String FormatException(Exception ex, String catchInfo)
        {
            StringBuilder sb = new StringBuilder();
            // A null catchInfo also differs from String.Empty, so it appends nothing and then a
            // line break.
            if (catchInfo != String.Empty)
            {
                sb.Append(catchInfo).Append("\r\n");
            }

            sb.Append(ex.Message).Append("\r\n").Append(ex.StackTrace);
            return sb.ToString();
        }
        /// <summary>
        /// 错误日志
        /// </summary>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void PrintStackTrace(Exception e)
        {
            // Writes at once rather than through a buffer, and write failures are swallowed.
            // Synchronized on a static method locks on the Logger type, so concurrent calls cannot
            // interleave their message and stack-trace lines.
            try
            {

                if (exceptionWriter != null)
                {
                    exceptionWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " : " + e.Message);
                    exceptionWriter.WriteLine(e.StackTrace);
                    exceptionWriter.Flush();
                }
            }
            catch
            {

            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void PrintStackTrace(Exception e, String applicationinfo)
        {
            try
            {
                if (exceptionWriter != null)
                {
                    // Same as the overload above, with applicationinfo in square brackets in front
                    // of the message.
                    exceptionWriter.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " : " + "[" + applicationinfo + "]" + e.Message);
                    exceptionWriter.WriteLine(e.StackTrace);
                    exceptionWriter.Flush();
                }
            }
            catch
            {

            }

        }
        /// <summary>
        /// 打印错误日志
        /// </summary>
        /// <param name="message"></param>
        public static void Println(String message)
        {
            // Not synchronized, unlike PrintStackTrace. It formats DateTime.Now with the current
            // culture's default pattern rather than the fixed millisecond pattern.
            try
            {
                if (exceptionWriter != null)
                {
                    exceptionWriter.WriteLine(DateTime.Now + " : " + message);
                    exceptionWriter.Flush();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Formats and buffers one entry; the file write happens later in the background flush.
        /// Nulls become empty strings. With a msgid the content is "[tag] msgid msg", and with only
        /// a msg it is "[tag] msg". If both msgid and msg are empty, nothing is buffered even when
        /// a tag is given. Example: level 1, tag "A (B)" and msg "hi" give "[A (B)] hi".
        /// </summary>
        public static void Log(int level, String strLogid, String strTag, String strMsgid, String strMsg)
        {
            String strTime = null;
            String strData = null;
            String strLogContent = "";
            String location = strLogid;

            String tag = strTag == null ? "" : strTag;
            String msgid = strMsgid == null ? "" : strMsgid;
            String msg = strMsg == null ? "" : strMsg;
            if (logMode >= level)
            {
                String strTagMessage = "";
                if (tag.Length > 0)
                {
                    strTagMessage = "[" + tag + "] ";
                }
                if (msgid.Length > 0)
                {
                    strLogContent = strTagMessage + msgid + " " + msg;
                }
                else if (msg.Length > 0)
                {
                    strLogContent = strTagMessage + msg;
                }
                if (strLogContent != "")
                {
                    //需要分行的信息长度
                    String [] allline = CommonBean.StringToLines(strLogContent);
                    // Each line of the content becomes its own entry with the same prefix. The
                    // timestamp is taken inside the lock, so the order of entries in the buffer
                    // matches the order of their timestamps across threads.
                    lock (buffer)
                    {
                        strData = System.DateTime.Now.ToString("yy-MM-dd HH:mm:ss");
                        // Only the millisecond part (0 to 999, not zero-padded) goes in front,
                        // because strData has second resolution. A level-2 line logged at
                        // millisecond 7 starts "7:2 [yy-MM-dd HH:mm:ss] ".
                        strTime = System.DateTime.Now.Millisecond + "";
                        for (int i = 0; i < allline.Length; i++)
                        {
                            buffer.Add(strTime + ":" + level + " [" + strData + "] " + allline[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flush pass run by the background thread. It returns without writing if either the main
        /// or the download writer is null, so a download file that failed to open also leaves
        /// general lines waiting. If a write throws, the exception is swallowed before Clear, so
        /// the lines stay buffered and are written again on the next pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void Log()
        {

            try
            {
                if (logWriter == null || downloadWriter == null)
                {
                    return;
                }
                lock (buffer)
                {
                    for (int i = 0; i < buffer.Count; i++)
                        logWriter.WriteLine((String)buffer[i]);
                    logWriter.Flush();
                    buffer.Clear();
                }
                lock (downloadBuffer)
                {
                    for (int i = 0; i < downloadBuffer.Count; i++)
                        downloadWriter.WriteLine((String)downloadBuffer[i]);
                    downloadWriter.Flush();
                    downloadBuffer.Clear();
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Changes the level threshold at runtime and reopens the general log. The error and
        /// download writers keep their current files.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ReLoad(int logMode)
        {
            LoadProp(logMode);
            InitPrintWriter();
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void LoadProp(int logMode1)
        {
            // logPath is reset to the default directory on every call, whatever it held before.
            try
            {
                logPath = GetDefaultLogDirectory();
                logSize = 2048 * 1024;
                logLife = -24 * 3600 * 1000;
                logBak = true;
                replaced = true;
                logMode = logMode1;
            }
            catch (Exception e)
            {
                PrintStackTrace(e);
            }
        }
        /// <summary>
        /// Closes any existing writer first, so a reload does not keep two handles on the same
        /// file.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void InitPrintWriter()
        {
            if (logWriter != null)
            {
                logWriter.Close();
                logWriter = null;
            }

            try
            {
                String fileName = GetFilename("TorroRia");
                FileInfo fileInfo = new FileInfo(fileName);
                if (!fileInfo.Directory.Exists)
                {
                    fileInfo.Directory.Create();
                }
                // Creating the file first lets the append-mode Open below succeed on the first
                // run.
                if (!File.Exists(fileName))
                {
                    using (FileStream fs = File.Create(fileName)) { };
                }
                // FileShare.ReadWrite lets other handles, such as the truncate in ClearContent or
                // an outside reader, open the file while this writer holds it.
                FileStream file = fileInfo.Open(FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                if (file != null)
                {
                    logWriter = new StreamWriter(file);
                }
            }
            catch (IOException e)
            {
                // Only IOException is caught. Other exceptions, such as an access denial,
                // propagate out of the constructor or ReLoad. After an IOException, logWriter
                // stays null.
                Console.WriteLine(e.Message);
                PrintStackTrace(e);
            }
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void InitExceptionWriter()
        {
            if (exceptionWriter != null)
            {
                exceptionWriter.Close();
                exceptionWriter = null;
            }

            try
            {
                String fileName = GetErrorFilename();
                FileInfo fileInfo = new FileInfo(fileName);
                if (!fileInfo.Directory.Exists)
                {
                    fileInfo.Directory.Create();
                }
                if (!File.Exists(fileName))
                {
                    using (FileStream fs = File.Create(fileName)) { };
                }
                FileStream file = fileInfo.Open(FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                if (file != null)
                {
                    exceptionWriter = new StreamWriter(file);
                }
            }
            catch (IOException e)
            {
                // PrintStackTrace would write nothing here because exceptionWriter is still null,
                // so the failure appears only on the console.
                Console.WriteLine(e.Message);
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        private void InitDownloadWriter()
        {
            if (downloadWriter != null)
            {
                downloadWriter.Close();
                downloadWriter = null;
            }

            try
            {
                String fileName = GetDownloadFilename();
                FileInfo fileInfo = new FileInfo(fileName);
                if (!fileInfo.Directory.Exists)
                {
                    fileInfo.Directory.Create();
                }
                if (!File.Exists(fileName))
                {
                    using (FileStream fs = File.Create(fileName)) { };
                }
                FileStream file = fileInfo.Open(FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                if (file != null)
                {
                    downloadWriter = new StreamWriter(file);
                }
            }
            catch (IOException e)
            {
                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Runs after every flush pass. For each of the three log names it reads the current file
        /// length when a size limit applies. It resets rightNow once logLife milliseconds have
        /// passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void CheckRep()
        {
            String[] logFiles = { "TorroRia", "TorroRiaError", "TorroRiaDownload" };
            foreach (String torroRiaType in logFiles)
            {
                if (replaced && logSize > 0 && File.Exists(GetFilename(torroRiaType)))
                {
                    // Opens and closes the file only to read its length. FileShare.ReadWrite is
                    // required because the writers keep the file open.
                    FileStream fs = new FileStream(GetFilename(torroRiaType), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    long length = fs.Length;
                    fs.Close();
                    double size = length;
                }
                if (replaced && logLife > 0 && CommonUtil.CurrentTimeMillis() - rightNow >= logLife)
                {
                    SetNow();
                }
            }
        }

        private String Getbaktime()
        {
            return System.DateTime.Now.ToString("yyyyMMddHHmm");
        }

        private void SetNow()
        {
            rightNow = CommonUtil.CurrentTimeMillis();
        }

        /// <summary>
        /// Body of the background thread: every second it flushes both buffers, then calls
        /// CheckRep. The thread is a background thread, so up to about a second of buffered lines
        /// can be lost when the process exits.
        /// </summary>
        public void Run()
        {
            while (true)
            {
                try
                {
                    Thread.Sleep(1000);
                }
                catch (Exception e)
                {

                }
                this.Log();
                CheckRep();
            }
        }

        /// <summary>
        /// Lazily creates the single instance and starts its flushing thread. The static
        /// Synchronized lock stops two callers from creating two threads. The logMode argument
        /// counts only on the first call; later calls return the existing instance unchanged, so
        /// ReLoad is the way to change the level.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static Logger GetInstance(int logMode)
        {
            if (loggerInstance == null)
            {
                loggerInstance = new Logger(logMode);
                ThreadStart loginfo = loggerInstance.Run;
                loggerInstance.newThread = new Thread(loginfo) { IsBackground = true };
                loggerInstance.newThread.Start();
            }
            return loggerInstance;
        }
        private String GetDefaultLogDirectory()
        {
            // Resolves to a "log" subfolder of the application base directory, for example
            // <base>\log.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
        }

        private String GetFilename(String type)
        {
            lock (logPath)
            {
                if (logPath == null)
                {
                    logPath = GetDefaultLogDirectory();
                }
            }
            // Only "TorroRiaError" gets its own file name. Every other type, including
            // "TorroRiaDownload", maps to TorroRia.log.
            if ("TorroRiaError".Equals(type))
            {
                return Path.Combine(logPath, "TorroRiaError.log");
            }
            return Path.Combine(logPath, "TorroRia.log");
        }

        private String GetErrorFilename()
        {
            lock (logPath)
            {
                if (logPath == null)
                {
                    logPath = GetDefaultLogDirectory();
                }
            }

            return Path.Combine(logPath, "TorroRiaError.log");
        }

        private String GetDownloadFilename()
        {
            lock (logPath)
            {
                if (logPath == null)
                {
                    logPath = GetDefaultLogDirectory();
                }
            }

            return Path.Combine(logPath, "TorroRiaDownload.log");
        }

        /// <summary>
        /// Empties one log file: flag 1 selects the general log and any other value the error log.
        /// The chosen writer must not be null. It is disposed first, which flushes its pending text
        /// into the file before the truncate. The matching Init method then reopens the file for
        /// appending. Lines still waiting in the in-memory buffer are written after the reopen, so
        /// they survive the clear.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ClearContent(int flag)
        {
            String strFilename = null;
            StreamWriter writer = null;
            if (flag == 1)
            {
                strFilename = GetFilename("TorroRia");
                writer = logWriter;
            }
            else
            {
                strFilename = GetErrorFilename();
                writer = exceptionWriter;
            }
            writer.Dispose();
            FileInfo fileInfo = new FileInfo(strFilename);
            // FileMode.Truncate requires the file to exist and sets its length to zero on open.
            using (FileStream fs = fileInfo.Open(FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite)) { fs.SetLength(0); };
            if (flag == 1)
            {
                InitPrintWriter();
            }
            else
            {
                InitExceptionWriter();
            }
        }

        /// <summary>
        /// Same formatting and line splitting as Log, but lines go to downloadBuffer under its own
        /// lock, so download and general entries never share a list.
        /// </summary>
        public static void LogDownload(int level, String strLogid, String strTag, String strMsgid, String strMsg)
        {
            String strTime = null;
            String strData = null;
            String strLogContent = "";
            String location = strLogid;

            String tag = strTag == null ? "" : strTag;
            String msgid = strMsgid == null ? "" : strMsgid;
            String msg = strMsg == null ? "" : strMsg;

            if (logMode >= level)
            {
                String strTagMessage = "";
                if (tag.Length > 0)
                {
                    strTagMessage = "[" + tag + "] ";
                }
                if (msgid.Length > 0)
                {
                    strLogContent = strTagMessage + msgid + " " + msg;
                }
                else if (msg.Length > 0)
                {
                    strLogContent = strTagMessage + msg;
                }

                if (strLogContent != "")
                {
                    //需要分行的信息长度
                    String[] allline = CommonBean.StringToLines(strLogContent);
                    lock (downloadBuffer)
                    {
                        strData = System.DateTime.Now.ToString("yy-MM-dd HH:mm:ss");
                        strTime = System.DateTime.Now.Millisecond + "";
                        for (int i = 0; i < allline.Length; i++)
                        {
                            downloadBuffer.Add(strTime + ":" + level + " [" + strData + "] " + allline[i]);
                        }
                    }
                }
            }
        }

    }
}
