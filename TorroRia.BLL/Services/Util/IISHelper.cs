/*
 * Static wrappers around IISManager that normalise the server name, absorb errors and probe IIS.
 * The two listing methods default a null or blank server to localhost. They turn any exception
 * into a logged, empty list, so they never return null. CheckIIS7 reports whether the
 * ServerManager API is usable. TestIISConnect requests a local URL and, after a successful read,
 * ends worker processes through EndProcess.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TorroRia.BLL.Services.Util;
using TorroRia.Common.Util;

using TorroRia.Common.Log;

using System.Net;
namespace TorroRia.BLL.Services.Util
{
	/// <summary>
	/// IIS Operations
	/// </summary>
	public sealed class IISHelper
	{
		/// <summary>
		/// Constructor
		/// </summary>
		private IISHelper()
		{
		}

        public static List<WebSite> GetAllWebSite(String server)
        {
            List<WebSite> websites = null;
            try
            {
                if (server == null)
                {
                    server = "localhost";
                }

                if (server.Trim().Length == 0)
                {
                    server = "localhost";
                }

                websites = IISManager.GetAllWebSite(server);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);

                Logger.LogError(typeof(IISHelper), System.Reflection.MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(System.Reflection.MethodInfo.GetCurrentMethod().Name, e));
                // IISManager rethrows failures that happen outside its per-site loop, and they end
                // here as an empty list.
                websites = new List<WebSite>(); ;
            }

            return websites;
        }


        public static List<WebSite> GetAllIIS7WebSite(String server)
        {
            List<WebSite> websites = null;
            try
            {
                if (server == null)
                {
                    server = "localhost";
                }

                if (server.Trim().Length == 0)
                {
                    server = "localhost";
                }

                websites = IISManager.GetAllIIS7WebSite(server);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);

                Logger.LogError(typeof(IISHelper), System.Reflection.MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(System.Reflection.MethodInfo.GetCurrentMethod().Name, e));
                websites = new List<WebSite>(); ;
            }

            return websites;
        }


		/// <summary>
		/// Any exception while creating ServerManager or reading the applicationHost configuration
		/// counts as not IIS7.
		/// </summary>
		public static bool CheckIIS7()
		{
			bool isIIS7 = true;
			try
			{
				using (Microsoft.Web.Administration.ServerManager sm = new Microsoft.Web.Administration.ServerManager())
				{
					sm.GetApplicationHostConfiguration();
				}
			}
			catch(Exception)
			{
				isIIS7 = false;
			}
			return isIIS7;
		}

		public static bool TestIISConnect(string siteID, string port, string fileName,string protocol)
		{
			bool ret = true;
			string host = "localhost";
            string processName = "w3wp";
            
			if(protocol==null||"".Equals(protocol))
			{
				protocol = "http";
            }

            string url = protocol + "://" + host + ":" + port + "/" + fileName;
            Logger.LogInfo(typeof(IISHelper), System.Reflection.MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(System.Reflection.MethodInfo.GetCurrentMethod().Name, "url:" + url));
			// WebClient throws on connection failures and on error status codes, and either one
			// makes the result false. The response body is read in full but not used.
			try
			{
				WebClient wc = new WebClient();
				Stream resStream = wc.OpenRead(url);
				StreamReader sr = new StreamReader(resStream);
				sr.ReadToEnd();
				resStream.Close();
				sr.Close();

                // This runs only after a successful read, and it kills every local process named
                // w3wp.
                EndProcess(processName);
			}
			catch(Exception ex)
			{
				Logger.PrintStackTrace(ex);
                Logger.LogError(typeof(IISHelper), System.Reflection.MethodInfo.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(System.Reflection.MethodInfo.GetCurrentMethod().Name, ex));

                ret = false;
			}
			return ret;
		}

		/// <summary>
		/// Kills every local process with the given name, which is given without the .exe suffix.
		/// If nothing matches, the loop does nothing.
		/// </summary>
		public static void EndProcess(string processName)
		{

			foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName(processName))
			{
				p.Kill();
			}
		}
	}
}
