/*
 * Collects static helpers that keep no shared state: binary serialization, date and epoch
 * conversions, disk, directory and file sizes, and Windows folder, registry and role checks. It
 * also has log-text builders, display names and build matching through VersionUtil, path joining,
 * reflection dumps, a HEAD-request URL check, shortcuts through Windows Script Host, version
 * segment comparison and a restart. The methods are linked only by calls. Several log failures
 * through Logger with text from GetErrorMsg, and BeginOperateLog and EndOperateLog name items
 * through GetDisplayName. GetAllFields passes each value to GetString, which recurses into lists
 * and dictionaries, and RecreateShortcut hands off to CreateShortcut.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Collections;
using System.Net;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using TorroRia.Common.Log;
using Microsoft.Win32;
using IWshRuntimeLibrary;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace TorroRia.Common.Util
{
    public class CommonUtil
    {
        /// <summary>
        /// 序列化一个object对象
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] EncodeObject(object obj)
        {
            // BinaryFormatter needs obj's type, and every type it reaches, to be marked
            // serializable. Otherwise Serialize throws, the error is logged and an empty array is
            // returned.
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(stream, obj);
                return stream.ToArray(); //将stream里的字节以二进制形式写入abyte0
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(CommonUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return new byte[0];
            }
            finally
            {
                if (stream != null)
                {
                    try
                    {
                        stream.Close();//关闭数据流
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="abyte0"></param>
        /// <returns></returns>
        public static object DecodeObject(byte[] abyte0)
        {
            // A null array throws here, before the try, so the caller gets that exception. Bytes
            // that are not a valid BinaryFormatter payload are logged and give null.
            MemoryStream stream = new MemoryStream(abyte0);
            BinaryFormatter formater = new BinaryFormatter();
            try
            {
                return formater.Deserialize(stream);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    try
                    {
                        stream.Close();
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 获取当前时间对应的Ticks值。
        /// </summary>
        public static long GetCurrentTimeTicks()
        {
            // Ticks count 100-nanosecond intervals of local time since 0001-01-01, the form
            // IsSameDay(long, long) accepts.
            return DateTime.Now.Ticks;
        }

        /// <summary>
        /// 将以yyyy-MM-dd形式表述的日期字符串转换成DateTime。
        /// </summary>
        public static DateTime? StringToDateTime(string s)
        {
            if (s == "*")
                return null; // '*' is used for MinValueDateTime and MaxValueDateTime
            // Besides "*", only ten-character strings pass. The year must start with 2 (2000 to
            // 2999), the month digits must be 0-2 then 0-9, and the day digits 0-3 then 0-9. A
            // null string throws on Length.
            if (s.Length != 10
                || s[0] < '2' || s[0] > '2' || s[1] < '0' || s[1] > '9' || s[2] < '0' || s[2] > '9'
                    || s[3] < '0' || s[3] > '9'
                || s[4] != '-'
                || s[5] < '0' || s[5] > '2' || s[6] < '0' || s[6] > '9'
                || s[7] != '-'
                || s[8] < '0' || s[8] > '3' || s[9] < '0' || s[9] > '9')
            {
                throw new Exception("Improper process date: \"" + s + "\"");
            }
            // Each digit is turned into a number by subtracting '0'; "2021-03-15" gives 2021, 3
            // and 15. The pattern still lets "2021-13-39" through, and the DateTime constructor
            // then throws ArgumentOutOfRangeException.
            int year = (s[0] - '0') * 1000 + (s[1] - '0') * 100 + (s[2] - '0') * 10 + (s[3] - '0');
            int month = (s[5] - '0') * 10 + (s[6] - '0');
            int day = (s[8] - '0') * 10 + (s[9] - '0');
            return new DateTime(year, month, day, 12, 0, 0); // Noon, to prevent any Daylight Saving Time issues.
        }

        /// <summary>
        /// 判断两个Ticks对应的时间是否同一天（年、月、日均相同）
        /// </summary>		
        public static bool IsSameDay(long ticks1, long ticks2)
        {
            // Tick values outside DateTime's range make the constructor throw, which this overload
            // reports as not the same day.
            try
            {
                DateTime date = new DateTime(ticks1);
                DateTime compareDate = new DateTime(ticks2);
                return IsSameDay(date, compareDate);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 判断两个日期对应的时间是否同一天（年、月、日均相同）
        /// </summary>		
        public static bool IsSameDay(DateTime date, DateTime compareDate)
        {
            // Only the date parts are compared, so 00:00 and 23:59 of one day match; DateTimeKind
            // plays no part.
            return (date.Date == compareDate.Date);
        }

        /// <summary>
        /// Timestamp转为DateTime
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static DateTime ConvertDateTime(long l)
        {
            // l is taken as seconds since 1970-01-01. Appending seven zeros multiplies it by
            // 10,000,000 to give ticks, so 86400 becomes 864000000000 ticks, one day, added to the
            // epoch shifted into local time. Values above about 922 billion seconds overflow
            // long.Parse.
            DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            long lDateTime = long.Parse(l + "0000000");
            TimeSpan toNow = new TimeSpan(lDateTime);
            return dt.Add(toNow);
        }

        /// <summary>
        /// 判断字符串是否为空
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(string str)
        {
            // Unlike string.IsNullOrEmpty, text of only whitespace counts as empty, so "  "
            // returns true.
            if (str == null || str.Trim().Equals(""))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 当前时间的时间戳
        /// </summary>
        /// <returns></returns>
        public static long CurrentTimeMillis()
        {
            // The epoch and DateTime.Now are both local wall-clock values, so the result counts
            // local-time milliseconds. It differs from a UTC-based Unix timestamp by the current
            // UTC offset.
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);//当地时区
            return (long)(DateTime.Now - startTime).TotalMilliseconds;
        }

        /// <summary>
        /// 指定时间的时间戳
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static long GetTimeMillis(DateTime dt)
        {
            // The subtraction ignores dt's Kind, so the caller decides whether dt is local or UTC.
            // 1970-01-02 00:00 gives 86,400,000, and dates before 1970 give negative values.
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return (long)(dt - startTime).TotalMilliseconds;
        }

        /// <summary>
        /// 根据时间戳得到DateTime
        /// </summary>
        /// <param name="ts"></param>
        /// <returns></returns>
        public static DateTime GetLastAccessTimeTicks(long ts)
        {
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0);//当地时区
            double d = 0;
            try
            {
                d = Convert.ToDouble(ts);
            }
            catch
            {
            }
            // Reverses GetTimeMillis by adding ts milliseconds to the epoch: 86,400,000 gives
            // 1970-01-02 00:00 with Kind Unspecified.
            return startTime.AddMilliseconds(d);
        }

        /// <summary>
        /// 截取字符串
        /// </summary>
        /// <param name="str"></param>
        /// <param name="beginIndex"></param>
        /// <param name="endIndex"></param>
        /// <returns></returns>
        public static string JSubstring(string str, int beginIndex, int endIndex)
        {
            // Uses a Java-style range whose end is exclusive: ("abcdef", 1, 4) gives "bcd". An
            // endIndex below beginIndex or past the string throws ArgumentOutOfRangeException.
            return str.Substring(beginIndex, endIndex - beginIndex);
        }

        /// <summary>
        /// 获得产品图片名称
        /// </summary>
        /// <param name="t_name"></param>
        /// <returns></returns>
        public static string GetIconName(string t_name)
        {
            // Names with no case, null included, keep the default icon; several names share one
            // icon file.
            string icon_name = "default.png";
            switch (t_name)
            {
                case "PowerBuilder":
                    icon_name = "pb.png";
                    break;
                case "PowerServerMobile":
                case "Toolkit":
                case "WebComponent":
                case "Help":
                    icon_name = "ps.png";
                    break;
                case "InfoMaker":
                    icon_name = "im.png";
                    break;
                case "Runtime":
                    icon_name = "pb.png";
                    break;
                case "SnapDevelop":
                case "RapidSnapDevelop":
                    icon_name = "Snap.png";
                    break;
                case "RapidSharp":
                case "StandaloneSnapDevelop":
                case "DwConverter":
                case "ScriptMigrator":
                case "RsDwConverter":
                case "RsScriptMigrator":
                    icon_name = "rs.png";
                    break;
            }
            return icon_name;
        }

        /// <summary>
        /// 转换文件大小单位
        /// </summary>
        /// <param name="fileSize"></param>
        /// <param name="sufType"></param>
        /// <returns></returns>
        public static string HumanReadableFilesize(double size, int type)
        {
            // A type of 1 means size is in bytes and scaling starts at B; any other value means
            // size is already in MB.
            string[] units = null;
            if (type == 1)
            {
                units = new string[] { "B", "KB", "MB", "GB", "TB", "PB" };
            }
            else
            {
                units = new string[] { "MB", "GB", "TB", "PB" };
            }
            double mod = 1024.0;
            int i = 0;
            // Divides by 1024 until the value is below 1024, moving one unit up per step. 1536
            // with type 1 gives "1.5 KB", and 2048 with type 2 gives "2 GB". A size needing more
            // steps than the table has units throws IndexOutOfRangeException.
            while (size >= mod)
            {
                size /= mod;
                i++;
            }
            return Math.Round(size, 2) + " " + units[i];
        }

        /// <summary>
        /// 获取指定盘符总容量：GB
        /// </summary>
        /// <param name="str_HardDiskName"></param>
        /// <returns></returns>
        public static long GetHardDiskSpace(string str_HardDiskName)
        {
            // str_HardDiskName is a drive letter without the colon and must match DriveInfo.Name
            // exactly, so "C" matches "C:\" but "c" does not. Integer division truncates:
            // 500,107,862,016 bytes gives 465. A letter with no matching drive returns 0.
            long totalSize = new long();
            str_HardDiskName = str_HardDiskName + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    totalSize = drive.TotalSize / (1024 * 1024 * 1024);
                }
            }
            return totalSize;
        }

        /// <summary>
        /// 获取指定盘符可用空间：GB
        /// </summary>
        /// <param name="str_HardDiskName"></param>
        /// <returns></returns>
        public static long GetHardDiskFreeSpace(string str_HardDiskName)
        {
            // Same lookup as GetHardDiskSpace but reads TotalFreeSpace. That counts all free space
            // on the drive, not only what the current user's quota allows, and is truncated to
            // whole GB.
            long totalSize = new long();
            str_HardDiskName = str_HardDiskName + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    totalSize = drive.TotalFreeSpace / (1024 * 1024 * 1024);
                }
            }
            return totalSize;
        }

        /// <summary>
        /// 获取目录大小 B
        /// </summary>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        public static long GetDirectoryLength(string dirPath)
        {
            // A missing directory counts as 0. Otherwise file lengths are summed and each
            // subdirectory is added by recursion, so the whole tree counts. An unreadable folder
            // makes GetFiles or GetDirectories throw.
            if (!Directory.Exists(dirPath))
            {
                return 0;
            }
            long len = 0;
            DirectoryInfo di = new DirectoryInfo(dirPath);
            foreach (FileInfo fi in di.GetFiles())
            {
                len += fi.Length;
            }
            DirectoryInfo[] dis = di.GetDirectories();
            if (dis.Length > 0)
            {
                for (int i = 0; i < dis.Length; i++)
                {
                    len += GetDirectoryLength(dis[i].FullName);
                }
            }
            return len;
        }

        /// <summary>
        /// 获取文件大小 B
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static long FileSize(string filePath)
        {
            long len = 0;
            // Any path that is not an existing file is treated as a directory, and its entries are
            // summed by recursion. A path that is neither makes GetFileSystemEntries throw
            // DirectoryNotFoundException.
            if (!File.Exists(filePath))
            {
                string[] fileNames = Directory.GetFileSystemEntries(filePath);
                foreach (string fileName in fileNames)
                    len += FileSize(fileName);
            }
            else
            {
                FileInfo file = new FileInfo(filePath);
                return file.Length;
            }
            return len;
        }
        /// <summary>
        /// 获取系统Program File盘符路径
        /// </summary>
        /// <returns></returns>
        public static string GetSystemFold()
        {
            string programFold;
            // Tests the OS bitness, not the process. On 64-bit Windows it returns the 32-bit
            // Program Files (x86) folder even to a 64-bit process.
            if (Environment.Is64BitOperatingSystem == true)
            {
                programFold = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                programFold = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
            return programFold;
        }
        public static string GetSystemFold_log()
        {
            string SystemFold;
            // On 64-bit Windows SystemX86 is the 32-bit system folder (SysWOW64); on 32-bit
            // Windows it is the normal system folder. GetSystemFoldLog below returns the same
            // folders.
            if (Environment.Is64BitOperatingSystem == true)
            {
                SystemFold = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
            }
            else
            {
                SystemFold = Environment.GetFolderPath(Environment.SpecialFolder.System);
            }
            return SystemFold;
        }
        public static string GetSystemFoldLog()
        {
            // GetProgressFilePath builds its path on this result.
            string systemFold;
            if (Environment.Is64BitOperatingSystem == true)
            {
                systemFold = Environment.GetFolderPath(Environment.SpecialFolder.SystemX86);
            }
            else
            {
                systemFold = Environment.GetFolderPath(Environment.SpecialFolder.System);
            }
            return systemFold;
        }
        /// <summary>
        /// 获取随机数
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string GenerateRandomCode(int length)
        {
            StringBuilder code = new StringBuilder();
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[1];
                for (int i = 0; i < length; i++)
                {
                    // Each digit comes from one random byte. Bytes 250 to 255 are drawn again, so
                    // the values 0 to 249 remain, 25 for each digit, and every digit is equally
                    // likely. For example byte 137 gives 7. A length of zero or less returns an
                    // empty string.
                    do
                    {
                        rng.GetBytes(buffer);
                    } while (buffer[0] >= 250);
                    code.Append(buffer[0] % 10);
                }
            }
            return code.ToString();
        }
        /// <summary>
        /// 确定当前系统是否已安装.net framework 
        /// </summary>
        /// <param name="release"></param>
        /// <returns></returns>
        public static bool GetDotNetRelease(int release)
        {
            // Reads the 32-bit registry view under HKLM. A missing key or a missing Release value
            // gives false; otherwise the result is true when the stored Release number is at least
            // the requested one.
            using (RegistryKey rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                if (rk != null)
                {
                    if (rk.GetValue("Release") != null)
                    {
                        if ((int)rk.GetValue("Release") < release)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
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
        }
        /// <summary>
        /// 确定当前系统是否已安装.net framework 
        /// </summary>
        /// <param name="release"></param>
        /// <returns></returns>
        public static bool GetDotNetVersion(string version)
        {
            string frameworkVersion = "0";
            // An empty machine name makes OpenRemoteBaseKey open the local registry.
            using (RegistryKey baseKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, ""), NDPkey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                foreach (string versionKeyName in NDPkey.GetSubKeyNames())
                {
                    // Each subkey whose name starts with v is read for its Version value. When
                    // that value is empty, the version's child subkeys are read instead. The
                    // largest value seen is kept, starting from "0".
                    if (versionKeyName.StartsWith("v"))
                    {
                        RegistryKey versionKey = NDPkey.OpenSubKey(versionKeyName);
                        string name = (string)versionKey.GetValue("Version", "");
                        if (string.Compare(name, frameworkVersion) > 0)
                        {
                            frameworkVersion = name;
                        }
                        if (name == "")
                        {
                            foreach (string subKeyName in versionKey.GetSubKeyNames())
                            {
                                RegistryKey subKey = versionKey.OpenSubKey(subKeyName);
                                name = (string)subKey.GetValue("Version", "");
                                subKey.Close();
                                if (string.Compare(name, frameworkVersion) > 0)
                                {
                                    frameworkVersion = name;
                                }
                            }
                        }
                        versionKey.Close();
                    }
                }
            }
            // Versions are compared as strings in culture-sensitive order, not numerically, and
            // only a strictly greater highest version gives true. "4.8.04084" against "4.5" is
            // true, while an exact match is false.
            if (string.Compare(frameworkVersion, version) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 判定是否是超级管理员
        /// </summary>
        /// <returns></returns>
        public static bool IsAdministrator()
        {
            //创建Windows用户标识       
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            // Under UAC, an administrator's process without elevation carries a filtered token, so
            // it gets false here.
            WindowsPrincipal windowsPrincipal = new WindowsPrincipal(current);
            return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);//判断该用户是否是管理员
        }

        /// <summary>
        /// These helpers only build text for Logger calls and do not log by themselves. ("Load",
        /// ex) gives "Failed executing method: Load, detail: " followed by ex.Message.
        /// </summary>
        public static string GetErrorMsg(String methodName, Exception e)
        {
            return "Failed executing method: " + methodName + ", detail: " + e.Message;
        }

        public static string GetErrorMsg(String methodName, String detail)
        {
            return "Failed executing method: " + methodName + ", detail: " + detail;
        }

        public static string GetBeginMethodLog(String methodName)
        {
            return "Start executing method: " + methodName;
        }

        public static string GetExecutingMethodLog(String methodName, String result)
        {
            return "Executing method: " + methodName + ", " + result;
        }

        public static string GetBeginMethodLog(String methodName, String paras)
        {
            return "Start executing method: " + methodName + ", " + paras;
        }

        public static string GetEndMethodLog(String methodName)
        {
            return "Finish executing method: " + methodName;
        }

        public static string GetEndMethodLog(String methodName, String result)
        {
            return "Finish executing method: " + methodName + ", result: " + result;
        }

        public static string BeginOperateLog(String itemName, String componentName, String version, String type, String operateType)
        {
            // GetDisplayName adds the build label, and operateType follows "Start to". Item X with
            // type "1", operateType "download" and build b gives "==========Start to download:X
            // (Full build b)==========".
            itemName = GetDisplayName(itemName, componentName, version, type);
            return string.Format("==========Start to {1}:{0}==========", itemName, operateType);
        }

        public static string EndOperateLog(String itemName, String componentName, String version, String type, Boolean isSuccess, String operateType)
        {
            itemName = GetDisplayName(itemName, componentName, version, type);
            String result = "";
            // Only "download" and "install", compared case-sensitively, choose a result text. Any
            // other operateType leaves it empty, and the line reads "==========:Name=========".
            if ("download".Equals(operateType))
            {
                if (isSuccess)
                {
                    result = "Downloaded successfully";
                }
                else
                {
                    result = "Download failed";
                }
            }
            else if ("install".Equals(operateType))
            {
                if (isSuccess)
                {
                    result = "Installed successfully";
                }
                else
                {
                    result = "Installation failed";
                }
            }
            return string.Format("=========={1}:{0}=========", itemName, result);
        }
        /// <summary>
        /// 获取环境变量的temp目录
        /// </summary>
        /// <returns></returns>
        public static String GetTempPath()
        {
            // A missing Temp variable gives null, and Directory.Exists(null) is false. So an unset
            // variable and a path that does not exist both fall back to the application base
            // directory, after an info log.
            string tempPath = System.Environment.GetEnvironmentVariable("Temp");
            if (!Directory.Exists(tempPath))
            {
                Logger.LogInfo(typeof(CommonUtil), MethodBase.GetCurrentMethod().Name, "", GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "The path :" + tempPath + " is not exist"));

                return AppDomain.CurrentDomain.BaseDirectory;
            }
            return tempPath;
        }
        /// <summary>
        /// 获取当前安装进度文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetProgressFilePath()
        {
            // The folder sits under the GetSystemFoldLog folder plus two names from Globals.
            // Creating it there usually needs administrator rights, and without them
            // Directory.CreateDirectory throws UnauthorizedAccessException.
            String path = CommonUtil.GetSystemFoldLog() + "\\" + Globals.INSTALL_LOG_PATH + "\\" + Globals.PROGRESS_LOG_PATH;
            if (!Directory.Exists(path))
            {
                Logger.LogInfo(typeof(CommonUtil), MethodBase.GetCurrentMethod().Name, "", GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "The path :" + path + " is not exist,it will be created"));
                Directory.CreateDirectory(path);
               
            }
            return path;
        }
        /// <summary>
        /// 获取注册表名称
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="componentName"></param>
        /// <param name="version"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetRegisterName(string componentName, string priority, string index)
        {
            // Joins the parts with no separator, so ("Comp", "1", "2") gives "Comp12"; null parts
            // become empty.
            return string.Format("{0}{1}{2}", componentName, priority, index);
        }
        public static string GetRegisterName(string index)
        {
            // Returns index unchanged, or an empty string when it is null.
            return string.Format("{0}", index);
        }
        /// <summary>
        /// 获取显示名称
        /// </summary>
        /// <param name="displayName"></param>
        /// <param name="componentName"></param>
        /// <param name="version"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetDisplayName(string displayName, string componentName, string version, string type)
        {
            // One component name replaces whatever displayName was passed before the build label
            // is added.
            if (( "DwConverter".Equals(componentName)))
            {
                 displayName = ".NET DataStore w/DataWindow Converter";
            }

            // The checks run in order. Type "1" or "4", or the main package, gives a Full build
            // label. Otherwise type "3", or the MR main package, gives an MR build label, and
            // anything else gives the name alone. For type "3", name N and build b the result is
            // "N (MR build b)".
            string buildVersion = VersionUtil.GetBuildVersion(version, componentName);
            if ("1".Equals(type) || "MainInstallPackage".Equals(componentName) || "4".Equals(type))
            {
                return string.Format("{0} (Full build {1})", displayName, buildVersion);
            }
            else if ("3".Equals(type) || "MRMainInstallPackage".Equals(componentName))
            {
                return string.Format("{0} (MR build {1})", displayName, buildVersion);
            }

            return string.Format("{0}", displayName);
        }

        public static void AddMrVersion(List<string> mrList, string mrVersion, string componentName)
        {
            // Entries are matched by build string rather than full version, so two versions
            // sharing a build are kept once. The first entry is added without a check, and the
            // list stores the full mrVersion, not its build string.
            string mrVersionStr = VersionUtil.GetBuildVersion(mrVersion, componentName);

            if (mrList.Count == 0)
            {
                mrList.Add(mrVersion);
                return;
            }

            for (int i = 0; i < mrList.Count; i++)
            {
                if (mrList[i].IndexOf(mrVersionStr) != -1)
                {
                    return;
                }
            }
            mrList.Add(mrVersion);
        }

        public static bool MrVersionIsSame(string version, string MrVersion, string componentName)
        {
            // Gives true when version contains MrVersion's build string anywhere as a substring.
            string MrVersionStr = VersionUtil.GetBuildVersion(MrVersion, componentName);
            //some product groups include the same build, for example PowerBuilder.32Bits.Professional2015 and PowerBuilder.32Bits.Enterprise2015
            if (version.IndexOf(MrVersionStr) != -1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 组合窗体、pbd等目录
        /// </summary>
        /// <param name="paths"></param>
        /// <returns></returns>
        public static string Combine(params string[] paths)
        {
            if (paths.Length == 0)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            //first part
            string split = "/";
            string first = paths[0];
            if (first.StartsWith("HTTP", System.StringComparison.OrdinalIgnoreCase))
            {
                split = "/";
            }
            if (!first.EndsWith(split)) first += split;
            sb.Append(first);
            for (int i = 1; i < paths.Length; i++)
            {
                string part = paths[i];
                // Only one leading separator is removed, so "//x" becomes "/x".
                if (part.StartsWith("/") || part.StartsWith("\\"))
                {
                    part = part.Substring(1);
                }
                //middle part
                if (i != paths.Length - 1)
                {
                    if (part.EndsWith("/") || part.EndsWith("\\"))
                    {
                        part = part.Substring(0, part.Length - 1) + split;
                    }
                    else
                    {
                        part += split;
                    }
                }
                sb.Append(part);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取对象数据
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns></returns>
        public static string GetAllFields(object obj)
        {
            // Writes TypeName[, then each public instance field and then each public property as a
            // tab-indented name=value, then ]. Foo with field A = 1 and property B = "x" gives
            // "Foo[", "\tA=1," and "\tB=x]" on three lines. A null obj throws before the try.
            StringBuilder sb = new StringBuilder();
            Type t = obj.GetType();
            sb.Append(t.Name);
            sb.AppendLine("[");
            FieldInfo[] fields = t.GetFields();
            PropertyInfo[] props = t.GetProperties();

            try
            {
                for (int i = 0; i < fields.Length; i++)
                {
                    sb.Append("\t");
                    sb.Append(fields[i].Name);
                    sb.Append("=");
                    sb.Append(GetString(fields[i].GetValue(obj)));
                    // A comma follows a field unless it is the last field and no properties
                    // follow.
                    if (props.Length != 0 || i != fields.Length - 1)
                    {
                        sb.AppendLine(",");
                    }
                }

                for (int i = 0; i < props.Length; i++)
                {
                    sb.Append("\t");
                    sb.Append(props[i].Name);
                    sb.Append("=");
                    sb.Append(GetString(props[i].GetValue(obj, null)));
                    if (i != (props.Length - 1))
                    {
                        sb.Append(",");
                        sb.Append("\n");
                    }
                }
            }
            catch (Exception e)
            {
                // A getter that throws, or an indexed property, whose GetValue needs index
                // arguments, stops the listing. The text built so far is kept and ] still closes
                // it.
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(CommonUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
            }

            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// 判断是否是List类型
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static bool IsList(Type t)
        {
            // GetInterface matches by name, so this finds the non-generic IList. Arrays and
            // List<T> implement it; a string does not.
            return t.GetInterface("IList") != null;
        }

        public static string GetListString(IList obj)
        {
            StringBuilder sb = new StringBuilder("[");
            if (obj != null && obj.Count > 0)
            {
                foreach (var item in obj)
                {
                    sb.Append(GetString(item)).Append(", ");
                }
                // Removes the trailing ", " after the last item, giving [1, 2] rather than [1, 2,
                // ]. Null and empty lists give [].
                sb.Remove(sb.Length - 2, 2);
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// 判断是否是Dictionary类型
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static bool IsDictionary(Type t)
        {
            return t.GetInterface("IDictionary") != null;
        }

        public static string GetDictionaryString(IDictionary obj)
        {
            StringBuilder sb = new StringBuilder("{");
            if (obj != null && obj.Count > 0)
            {
                foreach (var item in obj.Keys)
                {
                    sb.Append(GetString(item)).Append("=");
                    sb.Append(GetString(obj[item])).Append(", ");
                }
                // Trims the same way as GetListString, so entries read {k=v, k2=v2}; null or empty
                // gives {}.
                sb.Remove(sb.Length - 2, 2);
            }
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// 获得对象字符串
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private static string GetString(object o)
        {
            // Checks run in order: null, DateTime, list, dictionary, then ToString. A type that is
            // both a list and a dictionary prints as a list. Items inside collections pass through
            // this method again, so nested collections print nested.
            if (o == null)
            {
                return "null";
            }
            if (o is DateTime || o is DateTime?)
            {
                // A boxed DateTime? is either null or a boxed DateTime, so this cast holds; the
                // format keeps milliseconds.
                return ((DateTime)o).ToString("yyyy-MM-dd HH:mm:ss.fff");//方便调试 
            }
            Type t = o.GetType();
            if (IsList(t))
            {
                return GetListString((IList)o);
            }
            if (IsDictionary(t))
            {
                return GetDictionaryString((IDictionary)o);
            }
            return o.ToString();
        }

        /// <summary>
        /// 判断URL是否存在
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool UrlIsExist(string url)
        {
            // A string that is not an absolute URI returns false without sending any request.
            Uri uri = null;
            try
            {
                uri = new Uri(url);
            }
            catch
            {
                return false;
            }
            Boolean bRet = false;
            // A scheme that WebRequest does not map to HttpWebRequest makes the as-cast give null,
            // and setting Method then throws.
            HttpWebRequest httpWebRequest = WebRequest.Create(uri) as HttpWebRequest;
            // HEAD asks only for headers, so the body is not downloaded.
            httpWebRequest.Method = "HEAD";
            try
            {
                // A response with no error but a status other than 200, such as 204, leaves the
                // result false.
                HttpWebResponse httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    bRet = true;
                }
                httpWebResponse.Close();
            }
            catch (WebException e)
            {
                try
                {
                    // An HTTP error status counts as existing unless it is 404, so 403 or 500 give
                    // true. With no HTTP response, as on a DNS failure or timeout, e.Response is
                    // null and the cast throws. The fallback then tests e.Status, which is not
                    // Success in those cases, giving false.
                    bRet = (e.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound ? false : true;
                    e.Response.Close();
                }
                catch
                {
                    bRet = e.Status == WebExceptionStatus.Success ? true : false;
                }
            }
            return bRet;
        }


        /// <summary>
        /// 创建快捷方式
        /// </summary>
        /// <param name="SourceFile">目标文件名称</param>
        /// <param name="ShortcutFile">快捷方式名称</param>
        /// <param name="Description">描述</param>
        /// <param name="commandLine">快捷方式运行时参数</param>
        /// <param name="HotKey">快捷方式热键</param>
        /// <param name="WorkingDirectory">快捷方式工作目录</param>
        public static void CreateShortcut(string SourceFile, string ShortcutFile, string iconPath, string Description, string commandLine,
          string HotKey, string WorkingDirectory)
        {
            // Only the target and the shortcut file are required. Each optional setting below is
            // written only when non-empty, but Description is set even when null.
            if (string.IsNullOrEmpty(SourceFile))
            {
                throw new ArgumentNullException("SourceFile");
            }
            if (string.IsNullOrEmpty(ShortcutFile))
            {
                throw new ArgumentNullException("ShortcutFile");
            }

            // WshShell.CreateShortcut returns an in-memory shortcut for the path, loading an
            // existing .lnk there if one exists; nothing is written to disk until Save.
            IWshShortcut newShortcut = (IWshShortcut)new WshShellClass().CreateShortcut(ShortcutFile);

            newShortcut.TargetPath = SourceFile;
            newShortcut.Description = Description;
            if (!string.IsNullOrEmpty(commandLine))
            {
                newShortcut.Arguments = commandLine;
            }
            if (!string.IsNullOrEmpty(HotKey))
            {
                newShortcut.Hotkey = HotKey;
            }
            if (!string.IsNullOrEmpty(WorkingDirectory))
            {
                newShortcut.WorkingDirectory = WorkingDirectory;
            }
            if (!string.IsNullOrEmpty(iconPath))
            {
                newShortcut.IconLocation = iconPath;
            }
            //the directory of the shortcut may not exist yet, create it first
            string shortcutDic = Path.GetDirectoryName(ShortcutFile);
            if (!Directory.Exists(shortcutDic))
            {
                Directory.CreateDirectory(shortcutDic);
            }

            newShortcut.Save();//保存快捷方式
        }

        public static void RecreateShortcut(string SourceFile, string ShortcutFile, string iconPath, string Description, string commandLine,
            string HotKey, string WorkingDirectory)
        {
            // Loads the shortcut at ShortcutFile to read its target. When it already points to
            // SourceFile, by case-sensitive match, nothing changes, even if the icon, arguments or
            // other settings differ. Otherwise the old file is deleted and CreateShortcut builds a
            // new one.
            IWshShortcut shortcut = (IWshShortcut)new WshShellClass().CreateShortcut(ShortcutFile);
            if (SourceFile.Equals(shortcut.TargetPath))
            {
                return;
            }
            File.Delete(ShortcutFile);
            CreateShortcut(SourceFile, ShortcutFile, iconPath, Description, commandLine, HotKey, WorkingDirectory);
        }

        /// <summary>
        ///   比较包的版本和MR版本
        /// </summary>
        /// <param name="full_version">包的版本</param>
        /// <param name="version"> MR 版本</param>
        /// <returns></returns>
        public static bool VersionCompare(string full_version, string MR_version, string ComponetName)
        {
            try
            {
                // Compares one dotted segment only: index 3 for the four listed component names
                // and index 2 for others. The result is true only when the full version's segment
                // is strictly greater. "1.2.0.2728" against "1.2.0.2703" at index 3 gives 2728 >
                // 2703, true. Too few segments or a non-numeric segment throw and give false.
                string[] fu_version = full_version.Split('.');
                string[] m_version = MR_version.Split('.');
                int x_version;
                int y_version=0;
                if (ComponetName == "PowerBuilder" || ComponetName == "InfoMaker" || ComponetName == "SnapDevelop" || ComponetName == "RapidSnapDevelop")
                {
                    y_version = int.Parse(m_version[3]);
                    x_version = int.Parse(fu_version[3]);
                }
                else
                {
                    y_version = int.Parse(m_version[2]);
                    x_version = int.Parse(fu_version[2]);
                }
                return x_version > y_version;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Type Convert int.objToStr函数不能处理异常情况
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ConvertInt(object value)
        {
            try
            {
                // Convert.ToInt32 turns null into 0 and rounds doubles to the nearest even integer
                // on ties, so 2.5 gives 2 and 3.5 gives 4. Text that is not an integer, such as
                // "12.7", and values outside int range throw and give 0 here.
                return Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 去处开头/，sttf标注路径是左横杠\
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string DelChar(string path)
        {
            try
            {
                // Removes every leading '/' or '\', not just one, so "//a/b" becomes "a/b". A null
                // path throws inside the try and is returned as null.
                while (path.StartsWith("/") || path.StartsWith("\\"))
                {
                    path = path.Substring(1);
                }
            }
            catch (Exception)
            {
                return path;
            }
            return path;
        }
        /// <summary>
        /// 产品名称简称
        /// </summary>
        /// <param name="productName"></param>
        /// <returns></returns>
        public static string getProductNameAbbr(string productName)
        {
            // Unknown names, null included, get the same abbreviation as the first case.
            string prodname = "";
            switch (productName)
            {
                case "PowerBuilder":
                    prodname = "PB";
                    break;
                case "InfoMaker":
                    prodname = "IM";
                    break;
                default:
                    prodname = "PB";
                    break;
            }
            return prodname;
            }
        /// <summary>
        /// 产品规格简称
        /// </summary>
        /// <param name="editionName"></param>
        /// <returns></returns>
        public static string getEditionNameAbbr(string editionName)
        {
            // Only exact edition names match; any other value gets the same abbreviation as the
            // first case.
            string prodedition = "";
            switch (editionName)
            {
                case "pb_Universal":
                    prodedition = "UNV";
                    break;
                case "pb_Standard":
                case "im_Standard":
                    prodedition = "STD";
                    break;
                case "pb_Cloud":
                    prodedition = "CLD";
                    break;
                default :
                    prodedition = "UNV";
                    break;
            }
            return prodedition;
        }

        /// <summary>
        /// 重启电脑
        /// </summary>
        public static void ReStart() {
            // Runs shutdown with /r /t 0, which restarts Windows at once. The call returns as soon
            // as the process starts, and the restart needs shutdown rights for the current user.
            System.Diagnostics.ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
            proc.FileName = "shutdown";
            proc.Arguments = "/r /t 0";
            proc.UseShellExecute = false;
            proc.CreateNoWindow = true;
            System.Diagnostics.Process.Start(proc);
        }
    }
}
