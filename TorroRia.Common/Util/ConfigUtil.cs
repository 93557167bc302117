/*
 * Reads and writes a settings object of an XML-serializable type T as a UTF-8 XML file. LoadConfig
 * deserializes a whole file and turns any deserialization error into a ConfigInitException with a
 * fixed error code. Persist creates the folder and file if needed, clears a read-only flag, then
 * overwrites the file. Both build a new XmlSerializer for typeof(T) on each call.
 */
using TorroRia.Common.Util;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;

namespace TorroRia.Common.Util
{
    /// <summary>
    /// 配置加载对象初始化異常
    /// </summary>
    class ConfigInitException : BaseException
    {
        /// <summary>
        /// Each constructor only passes its arguments on to BaseException.
        /// </summary>
        public ConfigInitException() { }

        public ConfigInitException(int errorCode) : base(errorCode) { }

        public ConfigInitException(string message) : base(message) { }

        public ConfigInitException(int errorCode, string message) : base(errorCode,message) { }

        public ConfigInitException(string message, Exception innerException) : base(message, innerException) { }
    }
    /// <summary>
    /// 配置读取/写入工具
    /// </summary>
    public class ConfigUtil
    {
        /// <summary>
        /// xml反序列化，读取xml文件
        /// </summary>
        /// <typeparam name="T">泛型类</typeparam>
        /// <param name="path">文件地址</param>
        /// <returns>xml对象</returns>
        public static T LoadConfig<T>(string path)
        {
            // The reader opens outside the try, so a missing file surfaces as
            // FileNotFoundException rather than ConfigInitException.
            using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(sr);
                }
                catch (Exception)
                {
                    throw new ConfigInitException(13001);
                }
            }
        }
        /// <summary>
        /// xml序列化，写入xml文件
        /// </summary>
        /// <typeparam name="T">泛型类</typeparam>
        /// <param name="config">对象数据</param>
        /// <param name="path">保存地址</param>
        //允许多个用户对xml文件进行写操作
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Persist<T>(T config, string path)
        {
            // Synchronized on a static method locks on the ConfigUtil type, so Persist calls in
            // one process run one at a time. Other processes and LoadConfig are not covered by
            // that lock.
            FileInfo fileInfo = new FileInfo(path);
            if (!fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }
            if (!File.Exists(path))
            {
                File.Create(path).Close();
            }
            else if (fileInfo.IsReadOnly)
            {
                // Clearing the read-only flag lets StreamWriter open the file; with append false
                // it then truncates and rewrites the file in full.
                fileInfo.IsReadOnly = false;
            }

            using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(sw, config);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
