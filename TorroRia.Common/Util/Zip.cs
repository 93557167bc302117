/*
 * Extracts zip archives into a folder, reading entries one at a time from SharpZipLib's
 * ZipInputStream and copying each entry's bytes to a new file in 2048-byte chunks. UnZip keeps
 * each entry's full relative path. ZipToFile can drop the first directory level of every entry and
 * reports the failure message through its out parameter. Both check each target path with
 * IsInsideFolder before writing and stop the whole extraction at the first entry that resolves
 * outside the target folder. A failure returns false and leaves any files already extracted in
 * place.
 */
using System;
using System.IO;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.GZip;
using TorroRia.Common.Log;

namespace TorroRia.Common.Util
{
    /// <summary>
    /// 解压类
    /// </summary>
	public class Zip
	{
        /// <summary>
        /// 解压缩文件(Zip)
        /// </summary>
        /// <param name="FileToUpZip">Zip压缩文件</param>
        /// <param name="ZipedFolder">解压目录</param>
        /// <returns></returns>
        public static bool UnZip(String FileToUpZip, String ZipedFolder)
        {
            bool result = true;
            ICSharpCode.SharpZipLib.Zip.ZipInputStream zipStream = null;
            ZipEntry ent = null;
            string fileName;
            FileStream fs = null;

            try
            {
                zipStream = new ZipInputStream((Stream)File.OpenRead(FileToUpZip));
                // GetNextEntry positions the stream at the start of that entry's data, so the Read
                // loop below returns its bytes and then 0 at its end.
                while ((ent = zipStream.GetNextEntry()) != null)
                {
                    if (ent.Name != string.Empty)
                    {
                        fileName = Path.Combine(ZipedFolder, ent.Name);
                        // Path.Combine returns the entry name alone when it is rooted, and ".."
                        // segments are resolved only by GetFullPath. This check therefore covers
                        // both cases.
                        if (!IsInsideFolder(ZipedFolder, fileName))
                        {
                            throw new IOException("Zip entry is outside the target folder: " + ent.Name);
                        }
                        // Names ending in "/" are directory entries and have no data to copy.
                        if (fileName.EndsWith("/") || fileName.EndsWith(@"//"))//文件夹
                        {
                            Directory.CreateDirectory(fileName);
                            continue;
                        }

                        // Parent folders are created for every file, so archives without explicit
                        // directory entries still extract.
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                        // File.Create overwrites an existing file of the same name.
                        fs = File.Create(fileName);
                        int size = 2048;
                        byte[] data = new byte[2048];
                        while (true)
                        {
                            size = zipStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                fs.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }
                        fs.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a rejected entry path, ends the extraction with false,
                // and the exception is not logged here.
                result = false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
                if (ent != null)
                {
                    ent = null;
                }
                if (zipStream != null)
                {
                    zipStream.Close();
                    zipStream.Dispose();
                    zipStream = null;
                }
                GC.Collect();
                GC.Collect(1);
            }
            return result;
        }
        /// <summary>
        /// 解压Zip
        /// </summary>
        /// <param name="zipName"></param>
        /// <param name="fileDirName"></param>
        /// <param name="isMain"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        public static bool ZipToFile(String zipName, String fileDirName, bool isMain, out String error)
        {
            // Writes each file entry under fileDirName. With isMain the first directory level is
            // removed: a directory part Root\sub becomes sub, and a file directly under Root goes
            // straight into fileDirName. error is "" on success and the exception message on
            // failure.
            if (Logger.IsLogDebugAble)
            {
                Logger.LogInfo(typeof(Zip), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "begin unzip, zipName:" + zipName + ",fileDirName:" + fileDirName));
            }
            ZipInputStream s = null;
            FileStream fs = null;
            try
            {
                error = String.Empty;
                s = new ICSharpCode.SharpZipLib.Zip.ZipInputStream((Stream)File.Open(zipName.Trim(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                ZipEntry theEntry;
                string directoryName = " ";
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    string subDir = fileDirName;
                    string fileName = Path.GetFileName(theEntry.Name);//文件名
                    directoryName = Path.GetDirectoryName(theEntry.Name);//路径名	
                    if (isMain)
                    {
                        // Entries at the archive root have an empty directory part and also take
                        // the else branch.
                        if (directoryName.Contains("\\"))
                        {
                            directoryName = directoryName.Substring(directoryName.IndexOf("\\") + 1);
                        }
                        else
                        {
                            directoryName = "";
                        }

                    }
                    // Directory entries have an empty file name and are skipped. Their folders are
                    // created only when a file inside them is extracted.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string targetDir = string.IsNullOrEmpty(directoryName) ? subDir : subDir + "\\" + directoryName;
                        // Checks the final file path, after any isMain trimming, against
                        // fileDirName.
                        if (!IsInsideFolder(fileDirName, targetDir + "\\" + fileName))
                        {
                            throw new IOException("Zip entry is outside the target folder: " + theEntry.Name);
                        }
                        if (string.IsNullOrEmpty(directoryName))
                        {
                            if (!Directory.Exists(subDir))
                            {
                                Directory.CreateDirectory(subDir);
                            }
                        }
                        else
                        {
                            subDir = subDir + "\\" + directoryName;
                            if (!Directory.Exists(subDir))
                            {
                                Directory.CreateDirectory(subDir);
                            }
                        }
                        if (fileName != String.Empty)
                        {
                            fs = File.Create(subDir + "\\" + fileName);
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                // A zero-size entry produces an empty file without reading from
                                // the stream.
                                if (theEntry.Size == 0)
                                {
                                    break;
                                }
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    fs.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }

                            }
                            fs.Dispose();
                            fs.Close();
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(Zip), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                error = ex.Message;
                return false;
            }
            finally
            {
                try
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    s.Close();
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// 判断路径是否位于目标目录内
        /// </summary>
        private static bool IsInsideFolder(String folder, String path)
        {
            // Both paths are made absolute and the folder gets a trailing separator. So C:\out
            // accepts C:\out\a.txt but rejects C:\output\a.txt and the folder path C:\out itself.
            // An empty folder stands for the current directory, and case is ignored. Example:
            // folder C:\out with entry ..\x.dll resolves to C:\x.dll and returns false.
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

	}
}
