/*
 * Finds which selected download components already have a file in the download folder and splits
 * them out of the selection. GetExistDownloaded walks a copy of the caller's list. Each component
 * whose file exists is added to the returned list and removed from the caller's list.
 * ValStrIsExist tests a value against a pipe-separated list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using TorroRia.Common.Log;
using TorroRia.BLL.Models;
using TorroRia.Common;
using TorroRia.Model.Config;
using TorroRia.Common.Util;

namespace TorroRia.BLL.Services
{
	/// <summary>
	/// Download and install specific business logic handling.
	/// </summary>
	public class DownloadInstallService
	{

		public static List<DownloadInfoConfig> GetExistDownloaded(String downloadPath, List<DownloadInfoConfig> selectedDownloads)
		{
			List<DownloadInfoConfig> existDownloads = new List<DownloadInfoConfig>();
			try
			{

                // Iterating over a copy keeps the indexes stable while items are removed from
                // selectedDownloads.
                List<DownloadInfoConfig> tempDownloads = new List<DownloadInfoConfig>();
				tempDownloads.AddRange(selectedDownloads);

				for (int i = 0; i < tempDownloads.Count; i++)
				{
                    DownloadInfoConfig downloadInfoConfig = tempDownloads[i];
                    // The expected file is FileName plus Globals.COMPONENT_EXPAND_NAME, inside
                    // downloadPath.
                    string filePath = Path.Combine(downloadPath, downloadInfoConfig.FileName + Globals.COMPONENT_EXPAND_NAME);
					if (File.Exists(filePath))
					{
                        existDownloads.Add(downloadInfoConfig); //downloaded
						selectedDownloads.Remove(downloadInfoConfig); // selected
					}
				}
			}
			catch (Exception e)
			{
				// On an error, the components found so far are still returned, and
				// selectedDownloads stays partly reduced.
				Logger.PrintStackTrace(e);
				Logger.LogError(typeof(DownloadInstallService), MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodInfo.GetCurrentMethod().Name, e));
			}

			if (Logger.IsLogDebugAble)
			{
				Logger.LogInfo(typeof(DownloadInstallService), MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetEndMethodLog(MethodInfo.GetCurrentMethod().Name, "existDownloads:"+ existDownloads.Count));
			}
			return existDownloads;
		}

		private static bool ValStrIsExist(String oriMd5, String newMd5)
		{
			bool result = false;
			// Example: oriMd5 "a1|B2" with newMd5 "b2" matches the second piece without regard to
			// case, so the result is true.
			foreach (string md5 in oriMd5.Split('|'))
			{
				if (md5.Equals(newMd5, StringComparison.OrdinalIgnoreCase))
				{
					result = true;
					break;
				}
			}
			return result;
		}
	}
}
