/*
 * Reads two version keys from a local key=value file and downloads a file over HTTP to a local
 * path. Download first asks GetHttpLength for the remote size, which sends a complete GET and
 * reads only the Content-Length header. It then sends a second GET and streams the body to disk in
 * 512-byte chunks. Failures are logged and turned into return values rather than thrown, except
 * errors deleting or creating the local file in Download.
 */
using System;
using System.Text;
using System.Net;
using System.Collections.Generic;

using System.IO;
using System.Reflection;
using TorroRia.Common.Log;

namespace TorroRia.Common.Util
{
    public class HttpFileHelper
    {
        /// <summary>
        /// 获取文件信息
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ReadFile(string filePath)
        {
            // Only lines that split into exactly two parts on '=' are considered. Only the keys
            // Globals.TorroRia_Version_Name and Globals.Config_version are kept, matched after
            // trimming and ignoring case, with trimmed values. Example: "  Key = 1.2 " stores
            // "1.2" when "Key" is one of those names.
            Dictionary<string, string> fileContentDict = new Dictionary<string, string>();
            StreamReader sr = null;
            FileStream fs = null;
            try
            {
                fs = new FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                // Encoding.Default is the platform's default encoding, so the file is decoded with
                // the machine's code page rather than a fixed encoding.
                sr = new StreamReader(fs, System.Text.Encoding.Default);
                String line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (line.IndexOf("=") != -1)
                    {
                        string[] lineArray = line.Split(new Char[] { '=' });
                        // A value that itself contains '=' splits into three or more parts, and
                        // the line is skipped.
                        if (lineArray.Length == 2)
                        {
                            //产品版本
                            if (Globals.TorroRia_Version_Name.Equals(lineArray[0].Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                // Dictionary.Add throws on a repeated key. A file listing the same
                                // key twice therefore lands in the catch, which returns only the
                                // entries read so far.
                                fileContentDict.Add(Globals.TorroRia_Version_Name, lineArray[1].Trim());
                            }
                            if (Globals.Config_version.Equals(lineArray[0].Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                fileContentDict.Add(Globals.Config_version, lineArray[1].Trim());
                            }
                        }
                    }
                }
                Logger.LogInfo(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "filePath:" + filePath + ",fileContent:" + fileContentDict.ToString()));
                return fileContentDict;
            }
            catch (Exception e)
            {
                Logger.LogError(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                Logger.PrintStackTrace(e);
                return fileContentDict;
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
        /// 下载更新包
        /// </summary>
        /// <param name="url">下载路径</param>
        /// <param name="localfile">本地路径</param>
        /// <returns></returns>
        public static bool Download(string url, string localfile)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            }
            bool flag = false;//标记是否下载成功
            long startPos = 0; //标记本次下载文件开始位置
            FileStream fs = null;
            // A result of 0 covers a failed request, a non-OK status and an empty body alike. A
            // response without Content-Length reports -1, which is not 0, so the download goes
            // ahead.
            long fileLength = GetHttpLength(url);
            if (fileLength == 0)
            {
                return false;
            }
            //如果文件存在，则先删除
            if (System.IO.File.Exists(localfile))
            {
                // Deleting first lets FileMode.CreateNew below succeed. Both calls run outside the
                // try, so their exceptions reach the caller.
                System.IO.File.Delete(localfile);
            }
            fs = new FileStream(localfile, FileMode.CreateNew);
            long current = 0;
            startPos = current;
            Stream responseStream = null;
            try
            {
                HttpWebRequest ftpRequest = (HttpWebRequest)WebRequest.Create(url);
                //移动文件流中的当前指针
                if ((int)startPos > 0)
                {
                    ftpRequest.AddRange((int)startPos);
                }
                responseStream = ftpRequest.GetResponse().GetResponseStream();
                //存储从数据流块块读取的字节数 每次获取512个字节的数据,
                Byte[] buffer = new Byte[512];
                // Reads until Read returns 0, writing exactly the byte count each call returned,
                // because a read may fill less than the 512-byte buffer.
                int size = responseStream.Read(buffer, 0, buffer.Length);
                long allPos = current; //把多次循环的sum赋值给allpos累加器
                while (size > 0)//循环读取数据流真到结束
                {
                    allPos = allPos + size;
                    long percent = allPos * 100 / fileLength;
                    fs.Write(buffer, 0, size);
                    size = responseStream.Read(buffer, 0, buffer.Length);
                }
                flag = true;//返回true 下载成功
            }
            catch (Exception e)
            {
                // The partly written local file stays on disk, so only the false result tells it
                // apart from a complete download.
                flag = false;//返回false 下载失败
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
            }
            finally
            {
                if (fs != null)
                {
                    // Both handles are closed here whether the copy finished or threw, before the
                    // end-of-method log and the return.
                    fs.Close();
                }
                if (responseStream != null)
                {
                    responseStream.Close();
                }//在finally中关掉流，不受catch里的return影响
            }
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name));
            }
            return flag;
        }
        /// <summary>
        /// 获取远程文件的大小
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private static long GetHttpLength(string url)
        {
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name));
            }
            long length = 0;
            HttpWebResponse webResponse = null;
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);//打开连接
                webResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                // HttpWebRequest raises error statuses such as 404 as a WebException. This check
                // and the catch below both lead to a result of 0.
                if (webResponse.StatusCode == HttpStatusCode.OK)
                {
                    length = webResponse.ContentLength; //文件大小
                }
                Logger.LogInfo(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, length + ""));
                return length;
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                Logger.LogError(typeof(HttpFileHelper), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                return length;
            }
            finally
            {
                // Closing the response releases its connection before Download sends its second
                // request to the same URL.
                if (webResponse != null)
                    webResponse.Close();
            }
        }

    }
}
