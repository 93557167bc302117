/*
 * Computes a hash of a file's bytes and returns it as hex text. GetMD5HashFromFile hashes with MD5
 * and formats lowercase hex. SHA256File goes through HashFile, which opens the file, lets HashData
 * choose the algorithm by name and formats the result in uppercase through ByteArrayToHexString.
 * On a read or hash error, both public methods log and return an empty string, so digests from the
 * two paths differ in letter case.
 */
using TorroRia.Common.Log;
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace TorroRia.Common.Util
{
    public class FileMD5Util
    {
        private const string ALGNAME_SHA256 = "SHA256";
        private const string ALGNAME_MD5 = "MD5";

        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                byte[] retVal;
                // ComputeHash reads the whole stream. "x2" then writes each of the 16 digest bytes
                // as two lowercase hex digits, giving 32 characters.
                using (FileStream file = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read))
                {
                    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                    retVal = md5.ComputeHash(file);
                }

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(FileMD5Util), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return "";
            }
        }

        /// <summary>
        /// 使用SHA256算法计算文件的Hash值
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string SHA256File(string fileName)
        {
            return HashFile(fileName, ALGNAME_SHA256);
        }

        /// <summary>
        /// 计算文件的Hash值
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="algName"></param>
        /// <returns></returns>
        private static string HashFile(string fileName, string algName)
        {
            try
            {
                // A missing file returns string.Empty without logging; an error while reading is
                // logged below and also returns an empty string.
                if (!File.Exists(fileName))
                {
                    return string.Empty;
                }

                byte[] hashBytes;
                using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    hashBytes = HashData(fs, algName);
                }

                return ByteArrayToHexString(hashBytes);
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(FileMD5Util), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return "";
            }
        }

        /// <summary>
        /// 把字节数组转换成字符串
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        private static string ByteArrayToHexString(byte[] buf)
        {
            string returnStr = "";
            if (buf != null)
            {
                for (int i = 0; i < buf.Length; i++)
                {
                    // "X2" gives two uppercase hex digits per byte, so 0x0A becomes "0A" and a
                    // 32-byte SHA-256 digest gives 64 characters. Null gives an empty string.
                    returnStr += buf[i].ToString("X2");
                }
            }
            return returnStr;
        }

        /// <summary>
        /// 计算文件的hash值
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="algName"></param>
        /// <returns></returns>
        private static byte[] HashData(Stream stream, string algName)
        {
            HashAlgorithm hash;
            // Names are matched exactly against the two constants, and any other name falls back
            // to SHA-256.
            if (ALGNAME_SHA256.Equals(algName))
            {
                hash = SHA256.Create();
            }
            else if (ALGNAME_MD5.Equals(algName))
            {
                hash = MD5.Create();
            }
            else
            {
                hash = SHA256.Create();
            }
            return hash.ComputeHash(stream);
        }

    }
}
