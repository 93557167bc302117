/*
 * Decides whether the installer or its configuration needs upgrading by comparing the versions in
 * a server-hosted version file with the local config. CheckUpgrade downloads the file to a temp
 * path and reads it into key/value pairs. It then sets IsMainUpgrade and IsConfigUpgrade
 * independently of each other. The status tells callers whether those flags were evaluated at all.
 */
using TorroRia.BLL.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Common;
using TorroRia.Model.Config;

namespace TorroRia.BLL.Services
{
	public class UpgradeService
	{
		/// <summary>
		/// IsMainUpgrade and IsConfigUpgrade are set from the file only when the status is OK.
		/// </summary>
		public enum StatusCodeEnum
		{
			OK = 1,
			Error = 2,
			VersionNotFound =3
		}

        public class UpgradeObject
        {
            public StatusCodeEnum status { get; set; }

			public bool IsMainUpgrade { get; set; }

			public bool IsConfigUpgrade { get; set; }

            public String UpgradeMessage { get; set; }
        }

        /// <summary>
        /// Downloads the version file from the given url and compares the installer version
        /// and the config version in it with the local ones.
        /// An upgrade is flagged when a version on the server differs from the local one.
        /// </summary>
        /// <returns></returns>
        public static UpgradeObject CheckUpgrade(String url, TorroRiaConfig config)
		{
        
			if (Logger.IsLogDebugAble)
			{
				Logger.LogDebug(typeof(UpgradeService), MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodInfo.GetCurrentMethod().Name, " url: "+url));
			}

            UpgradeObject result = new UpgradeObject();
			try
			{
				// The file has a fixed name in the temp folder, so each check overwrites the
				// previous download.
				string tempfilename = Path.Combine(CommonUtil.GetTempPath(),"temversion.txt");
				bool isMainUpgrade = false;
				bool isConfigUpgrade = false;

				if (HttpFileHelper.Download(url, tempfilename))
				{
					Dictionary<string, string> tempDic = HttpFileHelper.ReadFile(tempfilename);
					if (tempDic.ContainsKey(Globals.TorroRia_Version_Name))
					{
						string c_v = tempDic[Globals.TorroRia_Version_Name];
						// A missing key or an empty server value never flags an upgrade. Otherwise
						// both values are trimmed and compared exactly, so any difference counts,
						// older or newer. Example: server "2.1 " and local "2.1" are equal after
						// trimming, so no upgrade is flagged.
						if (!"".Equals(c_v) && !c_v.Trim().Equals(config.NewestVersion.Trim()))
						{
							isMainUpgrade = true;
						}
                    }
					if (tempDic.ContainsKey(Globals.Config_version))
					{
						string c_v = tempDic[Globals.Config_version];
						if (!"".Equals(c_v) && !c_v.Trim().Equals(config.NewestConfigVersion.Trim()))
						{
							isConfigUpgrade = true;
						}
                    }
					result.status = StatusCodeEnum.OK;
					result.IsConfigUpgrade = isConfigUpgrade;
					result.IsMainUpgrade = isMainUpgrade;
				}
				else
				{
					Logger.LogInfo(typeof(UpgradeService), MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodInfo.GetCurrentMethod().Name, "the version file is not exist."));
					// A failed download leaves both flags false and reports VersionNotFound rather
					// than Error.
					result.status = StatusCodeEnum.VersionNotFound;
				}
				return result;
			}
			catch (Exception e)
			{
				Logger.LogError(typeof(UpgradeService), MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodInfo.GetCurrentMethod().Name, e));
				// Any exception, for example a null local version reaching Trim, ends here with
				// both flags false.
				result.status = StatusCodeEnum.Error;
				return result;
			}
			
		}
	}
}
