/*
 * Keeps the download history in one static config that every instance of the facade shares. The
 * constructor writes an empty history when the file is missing and then loads it. GetInstance
 * builds one instance on its first call and re-reads the file through SynConfig on each later
 * call. Lookups search the DownloadInfos list by name, version, type or platform. The add, update
 * and remove methods change memory only, so Persist must run before the next GetInstance or the
 * file's content may replace those changes.
 */
using TorroRia.Common;
using TorroRia.Common.Log;
using System.Reflection;
using System.Runtime.CompilerServices;
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Web.Administration;

namespace TorroRia.BLL.Repository
{
    public class TorroRiaHistoryConfigFacade
    {
        /// <summary>
        /// Static, so every facade object, including those made by ReloadConfig, reads and writes
        /// this same history.
        /// </summary>
        private static TorroRiaHistoryConfig config;

        private static TorroRiaHistoryConfigFacade torroRiaHistoryConfigFacade = null;

        private string configFile;

        /// <summary>
        /// When the file is missing, Init first writes an empty history to it, so the LoadConfig
        /// that follows reads a file that exists.
        /// </summary>
        private TorroRiaHistoryConfigFacade()
        {
            configFile = Globals.TorroRia_CUS_HIS_CONFIG_FILE;
            if (!File.Exists(configFile))
            {
                Init();
            }
            LoadConfig();
        }

        /// <summary>
        /// Replaces the shared history with an empty one and tries to save it; if saving fails the
        /// error is only logged and the empty history stays in memory.
        /// </summary>
        public void Init()
        {
            config = new TorroRiaHistoryConfig();
            try
            {
                Persist();
            }
            catch (Exception e2)
            {
                Logger.PrintStackTrace(e2);
            }
        }

        /// <summary>
        /// If loading throws, the error is logged and Init runs, so content that cannot be read is
        /// replaced by an empty history saved to the same path.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                if (!File.Exists(configFile))
                {
                    config = new TorroRiaHistoryConfig();
                }
                config = ConfigUtil.LoadConfig<TorroRiaHistoryConfig>(configFile);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                Init();
            }
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, so concurrent first calls build only
        /// one instance and two file syncs never run at once.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static TorroRiaHistoryConfigFacade GetInstance()
        {
            if (torroRiaHistoryConfigFacade == null)
            {
                torroRiaHistoryConfigFacade = new TorroRiaHistoryConfigFacade();
            }
            else
            {
                TorroRiaHistoryConfigFacade.SynConfig(torroRiaHistoryConfigFacade.configFile);
            }
            return torroRiaHistoryConfigFacade;
        }

        private static void SynConfig(string configFile)
        {
            TorroRiaHistoryConfig torroRiaHistoryConfig = null;
            try
            {
                if (!File.Exists(configFile))
                {
                    torroRiaHistoryConfig = new TorroRiaHistoryConfig();
                }
                torroRiaHistoryConfig = ConfigUtil.LoadConfig<TorroRiaHistoryConfig>(configFile);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
            }
            // Only the entry counts are compared. Memory with 3 entries and a file with 3
            // different entries keeps memory; a file with 2 entries replaces it. Entries added in
            // memory but not yet saved by Persist are lost whenever the counts differ. A file that
            // cannot be read keeps memory.
            if (torroRiaHistoryConfig != null && config.DownloadInfos.DownloadInfos.Count != torroRiaHistoryConfig.DownloadInfos.DownloadInfos.Count)
            {
                Logger.LogInfo(typeof(TorroRiaHistoryConfigFacade), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, "config is not consistent and synchronizing"));
                config = torroRiaHistoryConfig;
            }
        }

        public TorroRiaHistoryConfig Config
        {
            get
            {
                return config;
            }
            set
            {
                config = value;
            }
        }

        public DownloadInfoConfig GetDownloadInfoConfig(ComponentConfig componentConfig, string urlPrefix)
        {
            DownloadInfoConfig downloadInfoConfig = null;
            // Only the first entry with the component's name and version on platform x86 matches;
            // entries for other platforms are never returned.
            downloadInfoConfig = GetDownloadInfosConfig().DownloadInfos.Where((DownloadInfoConfig x) => 
            x.ComponentName.Equals(componentConfig.ComponentName) 
            && x.Version.Equals(componentConfig.Version) && "x86".Equals(x.Platform)).FirstOrDefault();
            if (downloadInfoConfig == null)
            {
                // The fallback is built from the component and the prefix but is not added to the
                // list, so it stays out of the history unless a caller adds it.
                downloadInfoConfig = new DownloadInfoConfig(componentConfig, urlPrefix);
            }
            return downloadInfoConfig;
        }

        public DownloadInfoConfig GetDownloadInfoConfig(ComponentConfig componentConfig, string mrVersion, string urlPrefix)
        {
            DownloadInfoConfig downloadInfoConfig = null;
            // Same search as the overload above, except that the version compared is mrVersion
            // rather than the component's own version.
            downloadInfoConfig = GetDownloadInfosConfig().DownloadInfos.Where((DownloadInfoConfig x) => x.ComponentName.Equals(componentConfig.ComponentName) && x.Version.Equals(mrVersion) && "x86".Equals(x.Platform)).FirstOrDefault();
            if (downloadInfoConfig == null)
            {
                downloadInfoConfig = new DownloadInfoConfig(componentConfig, urlPrefix);
            }
            return downloadInfoConfig;
        }

        /// <summary>
        /// Returns a new facade without storing it as the singleton, but its constructor reloads
        /// the static history, so the singleton sees the reloaded data too.
        /// </summary>
        public static TorroRiaHistoryConfigFacade ReloadConfig()
        {
            return new TorroRiaHistoryConfigFacade();
        }

        private DownloadInfosConfig GetDownloadInfosConfig()
        {
            return config.DownloadInfos;
        }

        public DownloadBaseInfoConfig GetDownloadBaseInfoConfig()
        {
            return config.DownloadBaseInfo;
        }

        public bool IsExistDownloadBaseInfo(string index)
        {
            if (config.DownloadBaseInfo == null)
            {
                return false;
            }
            if (config.DownloadBaseInfo.Index.Equals(index))
            {
                return true;
            }
            return false;
        }

        public bool IsExistDownloadBaseInfoForName(string productName)
        {
            if (config.DownloadBaseInfo == null)
            {
                return false;
            }
            if (config.DownloadBaseInfo.ProductName.Equals(productName))
            {
                return true;
            }
            return false;
        }

        public DownloadInfoConfig IsExistDownloadInfo(string componentName)
        {
            return GetDownloadInfosConfig().DownloadInfos.Where((DownloadInfoConfig x) => x.ComponentName.Equals(componentName)).FirstOrDefault();
        }

        public DownloadInfoConfig IsExistDownloadInfo(string componentName, string type, string version)
        {
            return GetDownloadInfosConfig().DownloadInfos.Where((DownloadInfoConfig x) => x.ComponentName.Equals(componentName) && x.Type.Equals(type) && x.Version.Equals(version)).FirstOrDefault();
        }

        /// <summary>
        /// Returns the live list, so a caller's changes to it alter the history in memory and are
        /// written by the next Persist.
        /// </summary>
        public List<DownloadInfoConfig> AcquireDownloadInfos()
        {
            return GetDownloadInfosConfig().DownloadInfos;
        }

        public TorroRiaHistoryConfig AcquireDownloadInfosConfig()
        {
            return config;
        }

        public void UpdateDownloadInfoConfig(DownloadInfoConfig DownloadInfoConfig)
        {
        }

        public void SaveDownLoadBaseInfo(DownloadBaseInfoConfig downloadBaseInfoConfig)
        {
            config.DownloadBaseInfo = downloadBaseInfoConfig;
        }

        public void AddDownloadInfos(List<DownloadInfoConfig> downloadInfos)
        {
            // Replaces the list rather than appending to it. Passing the list returned by
            // AcquireDownloadInfos leaves the history empty, because Clear empties that same list
            // before AddRange copies it.
            GetDownloadInfosConfig().DownloadInfos.Clear();
            GetDownloadInfosConfig().DownloadInfos.AddRange(downloadInfos);
        }

        public void AddDownloadInfo(DownloadInfoConfig downloadInfoConfig)
        {
            GetDownloadInfosConfig().DownloadInfos.Add(downloadInfoConfig);
        }

        /// <summary>
        /// Merges by Index. Stored entries absent from the input are removed; matched entries keep
        /// their stored object but take the input's InstallParas; unmatched inputs are appended.
        /// For example, stored A,B with input B',C gives B, carrying B' install parameters, then C.
        /// </summary>
        public void UpdateDownloadInfos(List<DownloadInfoConfig> downloadInfos)
        {
            // The loop walks a copy so that removing from the live list does not shift the entries
            // still to be visited.
            List<DownloadInfoConfig> list = new List<DownloadInfoConfig>();
            list.AddRange(GetDownloadInfosConfig().DownloadInfos);
            for (int i = 0; i < list.Count; i++)
            {
                DownloadInfoConfig downloadInfoConfig = list[i];
                DownloadInfoConfig downloadInfoConfig2 = downloadInfos.Where((DownloadInfoConfig x) => x.Index.Equals(downloadInfoConfig.Index)).FirstOrDefault();
                if (downloadInfoConfig2 == null)
                {
                    GetDownloadInfosConfig().DownloadInfos.Remove(downloadInfoConfig);
                    continue;
                }
                downloadInfoConfig.InstallParas = downloadInfoConfig2.InstallParas;
                // Each matched input is removed from the caller's list, so after the loop that
                // list holds only the new entries that get appended.
                downloadInfos.Remove(downloadInfoConfig2);
            }
            GetDownloadInfosConfig().DownloadInfos.AddRange(downloadInfos);
        }

        public void UpdateDownloadInfos(List<DownloadInfoConfig> downloadInfos, bool isUpdate)
        {
            GetDownloadInfosConfig().DownloadInfos.Clear();
            GetDownloadInfosConfig().DownloadInfos.AddRange(downloadInfos);
        }

        public void RemoveDownloadInfosConfig(string componentName)
        {
            DownloadInfoConfig downloadInfoConfig = GetDownloadInfosConfig().DownloadInfos.Where((DownloadInfoConfig x) => x.ComponentName.Equals(componentName)).FirstOrDefault();
            if (downloadInfoConfig != null)
            {
                GetDownloadInfosConfig().DownloadInfos.Remove(downloadInfoConfig);
            }
        }

        public void RemoveAll()
        {
            int count = GetDownloadInfosConfig().DownloadInfos.Count;
            GetDownloadInfosConfig().DownloadInfos.RemoveRange(0, count);
        }

        /// <summary>
        /// Writes the shared history to the file. Save errors reach the caller here, whereas Init
        /// catches them. The lock is on this object, so a facade from ReloadConfig takes a separate
        /// lock.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Persist()
        {
            ConfigUtil.Persist(config, configFile);
        }
    }
}
