/*
 * Keeps one process-wide UserControlInfo record, reached through GetInstance, holding base
 * download settings and a list of component download entries. Every list method goes through
 * GetDownloadInfosConfig and edits that same list in place. SaveUserControlInfo merges a new
 * selection with stored entries by name and version, UpdateDownloadInfos reconciles by Index, and
 * the rest add, replace or remove directly. Both merge methods also remove matched items from the
 * list the caller passes in.
 */
using TorroRia.Common;
using TorroRia.Common.Util;
using TorroRia.Model;
using TorroRia.Model.Component;
using TorroRia.Model.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TorroRia.BLL.Repository
{
    public class UserControlInfoFacade
    {
        /// <summary>
        /// The shared record; replacing it through the setter sends all later list edits to the new
        /// record.
        /// </summary>
        private UserControlInfo userControlInfo;

        public UserControlInfo UserControlInfo
        {
            get
            {
                return this.userControlInfo;
            }

            set
            {
                this.userControlInfo = value;
            }
        } 
        private static UserControlInfoFacade userControlInfoFacade;
 
        /// <summary>
        /// The field is always null here, so each instance starts with an empty record.
        /// </summary>
        private UserControlInfoFacade()
        {
            if (this.userControlInfo == null)
            {
                this.userControlInfo = new UserControlInfo();
            }
        }

        /// <summary>
        /// Synchronized on a static method locks on the type, so concurrent first calls still
        /// create one instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static UserControlInfoFacade GetInstance()
        {
            if (userControlInfoFacade == null)
            {
                userControlInfoFacade = new UserControlInfoFacade();
            }
            return userControlInfoFacade;
        }

        #region

        /// <summary>
        /// Get DownloadInfosConfig
        /// </summary>
        /// <returns>DownloadInfosConfig</returns>
        private DownloadInfosConfig GetDownloadInfosConfig()
        {
           
            // Returns the live container, not a copy; callers change its DownloadInfos list
            // directly.
            return userControlInfo.DownloadInfos;
        }
        #endregion

     
      
        /// <summary>
        /// Stored entries are ordered by Type descending and kept in that order, followed by
        /// incoming entries that matched nothing; operateType 1 keeps earlier install parameters on
        /// replaced entries.
        /// </summary>
        public void SaveUserControlInfo(DownloadBaseInfoConfig downloadBaseInfoConfig, List<DownloadInfoConfig> downloadInfos, int operateType)
        {
           
            userControlInfo.DownloadBaseInfoConfig = downloadBaseInfoConfig;
            List<DownloadInfoConfig> downloadInfoConfigs = new List<DownloadInfoConfig>();
            //add all existing DownloadInfoConfig
            downloadInfoConfigs.AddRange(GetDownloadInfosConfig().DownloadInfos.OrderByDescending(x => x.Type));
            // Removal waits until after the loop so the positions used by index i stay valid.
            List<string> removeIndexs = new List<string>();
            for (int i = 0; i < downloadInfoConfigs.Count; i++)
            {
                DownloadInfoConfig downloadInfoConfig = downloadInfoConfigs[i];
                // A stored Type "3" entry is dropped when exactly one incoming entry shares its
                // name, in any version; that incoming entry stays in downloadInfos and is appended
                // later. Example: stored A 1.0 Type "3" plus incoming A 2.0 yields A 2.0 at the
                // end.
                if (downloadInfos.Where(x => x.ComponentName.Equals(downloadInfoConfig.ComponentName)).ToList().Count == 1 && downloadInfoConfigs[i].Type.Equals("3"))
                {
                    removeIndexs.Add(downloadInfoConfigs[i].Index);
                }
                else
                {
                    //find old info
                DownloadInfoConfig downloadInfoConfig2 = downloadInfos.Where(x => x.ComponentName.Equals(downloadInfoConfig.ComponentName) && x.Version.Equals(downloadInfoConfig.Version)).FirstOrDefault();
                // Same name and version found: the incoming object takes the stored entry's slot,
                // keeping its place in the ordering.
                if (downloadInfoConfig2 != null)
                {
                    List<InstallParaConfig> installParas = downloadInfoConfig.InstallParas;
                    downloadInfoConfigs[i] = downloadInfoConfig2;
                    // With operateType 1, earlier non-empty InstallParas are copied onto the
                    // incoming object in the same slot; otherwise its own parameters win.
                    if (installParas != null && operateType == 1 && installParas.Count > 0)
                    {
                        downloadInfoConfigs[i].InstallParas = installParas;
                    }
                    // Taken out of the caller's list so it is not appended a second time.
                    downloadInfos.Remove(downloadInfoConfig2);
                  }
                }
            }
            for (int i = 0; i < removeIndexs.Count; i++)
            {
                downloadInfoConfigs.Remove(downloadInfoConfigs.Where(x => x.Index.Equals(removeIndexs[i])).FirstOrDefault());
            }
            // Leftovers are new components or versions with no stored match.
            downloadInfoConfigs.AddRange(downloadInfos);
            // Cleared and refilled rather than replaced, so holders of this list instance see the
            // result.
            GetDownloadInfosConfig().DownloadInfos.Clear();
            GetDownloadInfosConfig().DownloadInfos.AddRange(downloadInfoConfigs);
        }

        /// <summary>
        /// SaveDownLoadBaseInfo
        /// </summary>
        /// <param name="downloadBaseInfoConfig">downloadBaseInfoConfig</param>
        public void SaveDownLoadBaseInfo(DownloadBaseInfoConfig downloadBaseInfoConfig)
        {
            userControlInfo.DownloadBaseInfoConfig = downloadBaseInfoConfig;
        }

        /// <summary>
        /// Replace the Download Infos of DownloadInfosConfig
        /// </summary>
        /// <param name="downloadInfos">Download Infos</param>
        public void AddDownloadInfos(List<DownloadInfoConfig> downloadInfos)
        {
     
            GetDownloadInfosConfig().DownloadInfos.Clear();
            GetDownloadInfosConfig().DownloadInfos.AddRange(downloadInfos);
        }
        /// <summary>
        /// Add DownloadInfoConfig to DownloadInfosConfig
        /// </summary>
        /// <param name="downloadInfoConfig">Download Info</param>
        public void AddDownloadInfo(DownloadInfoConfig downloadInfoConfig)
        {

            GetDownloadInfosConfig().DownloadInfos.Add(downloadInfoConfig);
        }
        /// <summary>
        /// Update component Infos to DownloadInfosConfig
        /// </summary>
        /// <param name="downloadInfos">Download Infos</param>
        public void UpdateDownloadInfos(List<DownloadInfoConfig> downloadInfos)
        {
            // Loops over a copy because the live list shrinks inside the loop. Stored entries
            // without an incoming Index match are dropped; matched ones keep their object but take
            // the incoming InstallParas; unmatched incoming ones are appended. Example: stored 1,2
            // and incoming 2,3 give 2 updated and 3 added.
            List<DownloadInfoConfig> tmp = new List<DownloadInfoConfig>();
            tmp.AddRange(GetDownloadInfosConfig().DownloadInfos);
            for (int i = 0; i < tmp.Count; i++)
            {
                DownloadInfoConfig downloadInfoConfig = tmp[i];
                DownloadInfoConfig newDownloadInfoConfig = downloadInfos.Where(x => x.Index.Equals(downloadInfoConfig.Index)).FirstOrDefault();
                if (newDownloadInfoConfig == null)
                {
                    GetDownloadInfosConfig().DownloadInfos.Remove(downloadInfoConfig);
                }
                else
                {
                    downloadInfoConfig.InstallParas = newDownloadInfoConfig.InstallParas;
                    downloadInfos.Remove(newDownloadInfoConfig);
                }
           
            }
           
            GetDownloadInfosConfig().DownloadInfos.AddRange(downloadInfos);
        }

        public void RemoveDownloadInfosConfig(string componentName)
        {
            // Only the first entry with this name goes; other versions under it stay.
            DownloadInfoConfig downloadInfoConfig = GetDownloadInfosConfig().DownloadInfos.Where(x => x.ComponentName.Equals(componentName)).FirstOrDefault();
            if (downloadInfoConfig != null)
            {
                GetDownloadInfosConfig().DownloadInfos.Remove(downloadInfoConfig);
            }
        }

        public void RemoveAll()
        {
            // RemoveRange from 0 over the whole count empties the list, the same as Clear.
            int i = GetDownloadInfosConfig().DownloadInfos.Count();          
            GetDownloadInfosConfig().DownloadInfos.RemoveRange(0, i);

        }
    }
}
