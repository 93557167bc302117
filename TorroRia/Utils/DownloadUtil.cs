/*
 * Checks downloaded component archives against expected hashes from the component configuration,
 * then extracts them into install folders. ValidateFileMD5 can first rename the download through
 * InstallUtil. It then hashes the local file, looks up the expected value for the same component
 * name, type and version, and deletes the file when the check does not pass. DownloadUnpack
 * extracts the archive once or several times, depending on the component type. Both entry points
 * are also handed out as lazily cached static delegates, so callers can hold them as delegate
 * references.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TorroRia.BLL.Repository;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Download;
using TorroRia.Model.Config;

namespace TorroRia.Utils {
    public class DownloadUtil {
        /// <summary>
        /// Signature of ValidateFileMD5; the int result is one of the Verify_ codes below.
        /// </summary>
        public delegate int Delegate_ValidateFileMD5(Downloader d, bool state, bool isRename);

        public delegate List<DownloadInfoConfig> Delegate_UnpackAll(List<DownloadInfoConfig> dlist, string saveDownloadRootPath, string saveDownloadPath);

        /// <summary>
        /// Signature of DownloadUnpack; the list supplies the extra parent paths used for type "7"
        /// components.
        /// </summary>
        public delegate bool Delegate_DownloadUnpack(DownloadInfoConfig dl, string saveDownloadRootPath, string saveDownloadPath, List<DownloadInfoConfig> listSnapAndDWDownloadInfoConfig);

        /// <summary>
        /// These fields are public and settable, so any value assigned elsewhere is what the
        /// getters below return instead of the built-in method.
        /// </summary>
        public static Delegate_ValidateFileMD5 del_valMD5 = null;
        public static Delegate_UnpackAll del_unpackAll = null;
        public static Delegate_DownloadUnpack del_unpack = null;
        /// <summary>
        /// Result codes of ValidateFileMD5: 1 means the hash matched, 2 means the hash was missing
        /// or mismatched and the file was removed, and 3 means the download itself reported
        /// failure.
        /// </summary>
        public const int Verify_OK = 1;
        public const int Verify_FAIL = 2;
        public const int Verify_NO_FILE = 3;


        #region get delegate

        /// <summary>
        /// Caches ValidateFileMD5 on the first call and returns the cached delegate afterwards.
        /// </summary>
        public static Delegate_ValidateFileMD5 getDelValMD5() {
            if (del_valMD5 == null) {
                del_valMD5 = ValidateFileMD5;
            }
            return del_valMD5;
        }

        /// <summary>
        /// Same lazy caching, for DownloadUnpack.
        /// </summary>
        public static Delegate_DownloadUnpack getDelUnpack() {
            if (del_unpack == null) {
                del_unpack = DownloadUnpack;
            }
            return del_unpack;
        }

        #endregion



        #region ValidateFileMD5

        /// <param name="isRename">Whether rename of downloaded file</param>
        public static int ValidateFileMD5(Downloader d, bool state, bool isRename) {
            // A failed download is reported before any file work, so nothing is renamed or deleted
            // in that case.
            if (!state) {
                return Verify_NO_FILE;
            }
            bool isCheck = false;
            if (isRename) {
                // If the rename fails, the hash is never checked and isCheck stays false, which
                // leads to deletion and Verify_FAIL.
                if (InstallUtil.RenameFile(d)) {
                    isCheck = ValMD5(d);
                }
            }
            else {
                isCheck = ValMD5(d);
            }

            // A file that fails the check is removed so the archive is not left for extraction;
            // delete errors are swallowed and do not change the returned code.
            try {
                if (!isCheck && File.Exists(d.LocalFile)) {
                    File.Delete(d.LocalFile);
                }
            }
            catch (Exception) {
            }

            if (!isCheck) {
                return Verify_FAIL;
            }
            return Verify_OK;
        }


        #endregion


        #region ValMD5
        /// <summary>
        /// Hashes d.LocalFile with FileMD5Util.SHA256File and compares the result with the
        /// configured value for the component's name, type and version. A missing local file, or an
        /// empty value on either side, gives false.
        /// </summary>
        private static bool ValMD5(Downloader d) {
            bool isCheck = false;
            string curFilePath = d.LocalFile;
            string componentName = d.ComponentName;
            string type = d.Type;
            string version = d.Version;

            string curFileMd5 = "";
            string oriFileMd5 = "";
            if (File.Exists(curFilePath)) {
                curFileMd5 = FileMD5Util.SHA256File(curFilePath);

                oriFileMd5 = getOriMD5(componentName, type, version);

                if (!"".Equals(curFileMd5) && !"".Equals(oriFileMd5) && ValStrIsExist(oriFileMd5, curFileMd5)) {
                    isCheck = true;
                }
            }
            // The debug log records both hashes and the path, which helps when diagnosing
            // mismatches.
            if (Logger.IsLogDebugAble) {
                Logger.LogInfo(typeof(DownloadUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, "result:" + isCheck + ",curMd5:" + curFileMd5 + ",oriMd5:" + oriFileMd5 + ",filePath:" + curFilePath));
            }
            return isCheck;
        }

        #region getOriMD5 from xml
        /// <summary>
        /// Searches the common components first, and searches individual components only if none
        /// matches all three keys. The first match wins. No match in either list returns an empty
        /// string, which ValMD5 treats as a failed check.
        /// </summary>
        private static string getOriMD5(string componentName, string type, string version) {
            string mdStr = "";
            var allComponents = ProductVersionConfigFacade.GetInstance().AcquireAllComponents();
            var allIndividuals = IndividualComponentsConfigFacade.GetInstance().AcquireAllIndividualComponents();

            //find in common component
            ComponentConfig co = allComponents.Where(x => x.ComponentName.Equals(componentName) && x.Type.Equals(type) && x.Version.Equals(version)).FirstOrDefault();
            if (co != null) {
                mdStr = co.MD5;
            }
            else {
                //find in individual component
                IndividualComponentConfig inco = allIndividuals.Where(x => x.ComponentName.Equals(componentName) && x.Type.Equals(type) && x.Version.Equals(version)).FirstOrDefault();
                if (inco != null) {
                    mdStr = inco.MD5;
                }
            }

            return mdStr;
        }
        #endregion


        /// <summary>
        /// The configured value may list several accepted hashes separated by '|'; a match with any
        /// one of them, ignoring case, passes. For example, "AB|cd" accepts "CD".
        /// </summary>
        private static bool ValStrIsExist(string oriMd5, string newMd5) {
            bool ret = false;
            string[] md5Arr = oriMd5.Split('|');
            foreach (string md5 in md5Arr) {
                if (md5.Equals(newMd5, StringComparison.OrdinalIgnoreCase)) {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
        #endregion


        #region unzip

        /// <summary>
        /// Extracts the file named FileName plus Globals.COMPONENT_EXPAND_NAME inside
        /// saveDownloadPath into a folder built by InstallUtil.SetUnzipPath. Returns true only when
        /// every extraction succeeded. Any exception is logged and turned into false, including one
        /// thrown by SetParentPath or by a null list for type "7".
        /// </summary>
        public static bool DownloadUnpack(DownloadInfoConfig dl, string saveDownloadRootPath, string saveDownloadPath, List<DownloadInfoConfig> listSnapAndDWDownloadInfoConfig) {

            if (Logger.IsLogDebugAble) {
                Logger.LogDebug(typeof(DownloadUtil), MethodBase.GetCurrentMethod().Name, "", dl.ComponentName + " is unziping. ");
            }
            string unzipPath = InstallUtil.SetUnzipPath(saveDownloadRootPath, dl.ComponentName, dl.Type, dl.ParentPath);
            string msg = "";
            try {
                string fileName = CommonUtil.Combine(saveDownloadPath, dl.FileName + Globals.COMPONENT_EXPAND_NAME);
                bool result = true;
                // Types "2" and "5" pass true as the third ZipToFile argument; every other type
                // passes false.
                if ("2".Equals(dl.Type) || "5".Equals(dl.Type)) {
                    result = Zip.ZipToFile(fileName, unzipPath, true, out msg);
                }
                //need unzip multiple times
                else if ("7".Equals(dl.Type)) {
                    // The same archive is extracted once per entry, each time under that entry's
                    // parent path. The first failed extraction stops the loop and fails the
                    // result. An empty list extracts nothing and reports success.
                    for (int i = 0; i < listSnapAndDWDownloadInfoConfig.Count; i++) {
                        // Each entry's ParentPath replaces the first segment of dl.ParentPath. For
                        // example, entry "WEB" with "PB170/X" gives "WEB/X", so the same archive
                        // lands under each listed parent.
                        unzipPath = InstallUtil.SetUnzipPath(saveDownloadRootPath, dl.ComponentName, dl.Type, SetParentPath(listSnapAndDWDownloadInfoConfig[i].ParentPath, dl.ParentPath));
                        result = Zip.ZipToFile(fileName, unzipPath, false, out msg);
                        if (!result) {
                            break;
                        }
                    }
                }
                else {
                    result = Zip.ZipToFile(fileName, unzipPath, false, out msg);
                }

                //result indicates that file is unzipped successfully or fail
                if (result) {
                    Logger.LogDebug(typeof(DownloadUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, dl.ComponentName + " is unzipped successfully. "));
                    return true;
                }
                else {
                    Logger.LogDebug(typeof(DownloadUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodBase.GetCurrentMethod().Name, dl.ComponentName + " unzip fail. detail: " + msg));
                    return false;
                }
            }
            catch (Exception ex) {
                Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(DownloadUtil), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, ex));
                return false;
            }
        }

        /// <summary>
        /// Change the ParentPath based on major version
        /// </summary>
        /// <param name="strComponentParentPath">Parent path of main component, PB WEB SP</param>
        /// <param name="strIndividualComponentParentPath">Parent path of sub component, PB160 PB170 PB180 PB190 PB2017 PB2017R2 PB2017R3 PB2019 PB2019R2</param>
        /// <returns>Parent path of style PB160/XXX PB170/XXX</returns>
        public static string SetParentPath(string strComponentParentPath, string strIndividualComponentParentPath) {
            // The individual path must contain '/'. Without one, IndexOf returns -1 and Substring
            // throws. Only the first segment is swapped. For example, ("SP", "PB170/X") gives
            // "SP/X".
            string strFirstLevelPath = strIndividualComponentParentPath.Substring(0, strIndividualComponentParentPath.IndexOf('/'));
            return strComponentParentPath + strIndividualComponentParentPath.Substring(strFirstLevelPath.Length);
        }

        #endregion
    }
}
