/*
 * Chooses between two ways of listing IIS sites and tests whether a site can be reached. The
 * constructor checks once whether the ServerManager API can read the IIS configuration.
 * getAllWebsites then uses that API or the metabase route, always for localhost.
 */
using System;
using System.Collections.Generic;
using TorroRia.BLL.Services.Util;
using TorroRia.BLL.Models;

namespace TorroRia.BLL.Services.Util
{
	/// <summary>
	/// IIS Operations
	/// </summary>
	public class IISControl
	{
		private bool IIS7Interface = true;

		public IISControl()
		{
			IIS7Interface = IISHelper.CheckIIS7();
		}

		public List<WebSite> getAllWebsites()
		{
			if(!IIS7Interface)
			{
				return TorroRia.BLL.Services.Util.IISHelper.GetAllWebSite("localhost");
            }
			else
			{
				return TorroRia.BLL.Services.Util.IISHelper.GetAllIIS7WebSite("localhost");
            }
		}

		public static ResultMsg TestIISConnect(String siteName, string port,string protocol)
		{
			ResultMsg result = new ResultMsg();
			if (!IISHelper.TestIISConnect("", port, "",protocol))
			{
				result.StatusCode = StatusCodeEnum.Error;
				result.Type = MessageTypeEnum.Error;
				result.Message = "Failed to connect to \"" + siteName + "\" site.\nPlease make sure the site is up and running. Otherwise, you cannot select PowerServer (PB Edition) to install.";
			}
			else
			{
				result.StatusCode = StatusCodeEnum.OK;
			}
			return result;
		}
	}
}
