using System;
using System.Collections.Generic;
using System.DirectoryServices;
using Microsoft.Web.Administration;
namespace TorroRia.BLL.Services.Util
{
	public class IISManager
	{
		protected DirectoryEntry rootfolder;
		
		/// <summary>
		/// Expands %NAME% pairs from left to right, recursing on the text after each closing
		/// percent sign. An undefined or empty variable keeps its %NAME% text, and a lone % leaves
		/// the rest unchanged. Example: with SystemDrive set to C:, "%SystemDrive%\inetpub" becomes
		/// "C:\inetpub".
		/// </summary>
		public static string ParseENVPath(string path)
		{
			int i, j;
			string PATT_ENV = "%";
			i = path.IndexOf(PATT_ENV);
			string str;
			if (i >= 0)
			{
				j = path.IndexOf(PATT_ENV, i + 1);
				if (j >= 0)
				{
					string env = Environment.GetEnvironmentVariable(path.Substring(i + 1, j - i - 1));
					if (string.IsNullOrEmpty(env))
					{
						env = path.Substring(i, j - i + 1);
					}
					str = path.Substring(0, i) + env + ParseENVPath(path.Substring(j + 1, path.Length - j - 1));
				}
				else
				{
					str = path;
				}
			}
			else
			{
				str = path;
			}
			return str;
		}

        public static List<WebSite> GetAllWebSite(String server)
        {
            List<WebSite> result = new List<WebSite>();
            String path = "IIS://" + server + "/W3SVC";
            try
            {
                DirectoryEntry d = new DirectoryEntry(path);
                foreach (DirectoryEntry site in d.Children)
                {
                    // An error for one site, such as an empty ServerComment or ServerBindings
                    // value, is swallowed, and that site is left out.
                    try
                    {
                        //only list the web site
                        if (site.SchemaClassName == "IIsWebServer")
                        {

                            String pid = site.Name;
                            String pname = (String)site.Properties["ServerComment"][0];
                            String ppath = site.Path;
                            // Only the first ServerBindings entry is read. Its form is
                            // address:port:host, so GetPort takes the middle part.
                            String pServerBindings = (String)site.Properties["ServerBindings"][0];
                            WebSite oneWeb = new WebSite();
                            oneWeb.ID = pid;
                            oneWeb.NAME = pname;
                            oneWeb.Url = ppath;
                            oneWeb.Port = GetPort(pServerBindings);
                            oneWeb.Protocol = "http";

                            //root path
                            string rootPath = "";
                            oneWeb.IsPribemexServer = false;
                            foreach (DirectoryEntry subdirectory in site.Children)
                            {
                                // The child named root, matched without regard to case, is the
                                // root virtual directory, and its Path property holds the physical
                                // folder.
                                if (subdirectory.Name.ToLower() == "root")
                                {
                                    rootPath = subdirectory.Properties["Path"][0].ToString();
                                    oneWeb.Path = rootPath;
                                    //check whether the sub websites are version 4
                                    if (CheckAppronVirdir4iis6(subdirectory))
                                    {
                                        oneWeb.IsPribemexServer = true;
                                    }
                                    //check whether the sub websites are cluster
                                    if (CheckAppronCloudVirdir4iis6(subdirectory))
                                    {
                                        oneWeb.IsPribemexCloud = true;
                                    }
                                    break;
                                }
                            }
                            result.Add(oneWeb);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {


                throw ex;

            }
            return result;
        }

		/// <summary>
		/// Returns true only when all three virtual directories exist under root. A lookup that
		/// returns null or throws makes the result false.
		/// </summary>
		public static bool CheckAppronVirdir4iis6(DirectoryEntry rootVirdir)
		{
			bool result = true;
			try
			{
				List<string> appbinList = new List<string>();
				appbinList.Add("Pribemex");
				appbinList.Add("AEM");
				appbinList.Add("Servlet");
				
				foreach(string s in appbinList)
				{
					if(rootVirdir.Children.Find(s, "IIsWebVirtualDir")==null)
					{
						result = false;
						break;
					}
				}

			}
			catch
			{
				result = false;
			}
			return result;
		}

		public static bool CheckAppronCloudVirdir4iis6(DirectoryEntry rootVirdir)
		{
			bool result = true;
			try
			{
				List<string> appbinList = new List<string>();
				appbinList.Add("PribemexCloud");
				appbinList.Add("ApbCluster");
				foreach (string s in appbinList)
				{
					if (rootVirdir.Children.Find(s, "IIsWebVirtualDir") == null)
					{
						result = false;
						break;
					}
				}

			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Looks up vdirPath among the virtual directories of the root application "/". A missing
		/// entry or any exception gives false.
		/// </summary>
		public static bool CheckVirDir4IIS7(Microsoft.Web.Administration.Site site, string vdirPath)
		{
			bool result = false;
			try
			{
					//get all virtual applications
					VirtualDirectoryCollection vdirs = site.Applications["/"].VirtualDirectories;
					if (vdirs[vdirPath]!=null)
					{
						result = true;
					}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when /ApbCluster is a virtual directory of the root application and
		/// /PribemexCloud is an application. After a failed first check, the second loop can only
		/// keep the result false.
		/// </summary>
		public static bool CheckAppronCloudVirdir4iis7(Microsoft.Web.Administration.Site site)
		{
			bool result = true;
			try
			{
				List<string> virPathList = new List<string>();
				virPathList.Add("/ApbCluster");
				foreach (string s in virPathList)
				{
					result = CheckVirDir4IIS7(site, s);
					if (!result)
					{
						break;
					}
				}
				List<string> appPathList = new List<string>();
				appPathList.Add("/PribemexCloud");
				foreach (string s in appPathList)
				{
					if (site.Applications[s] == null)
					{
						result = false;
						break;
					}
				}

			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Unlike the IIS6 check, these three names must exist as applications of the site.
		/// </summary>
		public static bool CheckAppronVirdir4iis7(Microsoft.Web.Administration.Site site)
		{
			bool result = true;
			try
			{
					List<string> virList = new List<string>();
					virList.Add( "/Pribemex");
					virList.Add("/AEM");
					virList.Add("/Servlet");
                    
					foreach (string s in virList)
					{
						if (site.Applications[s] == null)
						{
							result = false;
							break;
						}
					}
			}
			catch
			{
				result = false;
			}
			return result;
		}

		public static List<WebSite> GetAllIIS7WebSite(String server)
		{
			List<WebSite> result = new List<WebSite>();

			ServerManager sm = new ServerManager();
			try
			{
				foreach (Microsoft.Web.Administration.Site oneweb in sm.Sites)
				{
					try
					{
						WebSite oWeb = new WebSite();
						oWeb.ID = oneweb.Id.ToString();
						oWeb.NAME = oneweb.Name;
						oWeb.Url = "/";

						BindingCollection bindings = oneweb.Bindings;
						// A site with no bindings is not listed.
						if (bindings == null || bindings.Count == 0)
						{
							continue;
						}

						// Only the first binding supplies the port and protocol. GetPort reads the
						// text between the first and second colon of its string form.
						Binding binding = bindings[0];
						string bindingInfo = binding.ToString();
						oWeb.Port = GetPort(bindingInfo);

						// The path of the first application's first virtual directory may contain
						// %VAR% references, which ParseENVPath expands.
						string pVirtualDictoryPath = oneweb.Applications[0].VirtualDirectories[0].PhysicalPath;
						oWeb.Path =ParseENVPath(pVirtualDictoryPath);

						//check whether the sub websites are version 4
						if (CheckAppronVirdir4iis7(oneweb))
						{
							oWeb.IsPribemexServer = true;
						}
						else
						{
							oWeb.IsPribemexServer = false;
						}
						if(CheckAppronCloudVirdir4iis7(oneweb))
						{
							oWeb.IsPribemexCloud = true;
						}
						else
						{
							oWeb.IsPribemexCloud = false;
						}
						oWeb.Protocol = binding.Protocol;
						result.Add(oWeb);
					}
					catch
					{

					}
				}
			}
			catch (Exception ex)
			{


				throw ex;

			}
			finally
			{
				sm.Dispose();
			}
			return result;
		}

		/// <summary>
		/// Example: "*:8080:" splits into "*", "8080" and "", which gives 8080. A string with no
		/// colon, or a non-numeric middle part, throws, and the per-site catch then skips that
		/// site.
		/// </summary>
		private static int GetPort(string bindings)
		{
			return Convert.ToInt32(bindings.Split(':')[1].Trim());
		}
	}

	/// <summary>
	/// Holds one listed site. ID is the metabase key name or the numeric site id, Url is the ADSI
	/// path or "/", and Path is the root physical folder.
	/// </summary>
	public class WebSite
	{
		private string id;
		private string url;
		private string path;
		private string name;
		private int port;
		private bool isPribemexServer;
		private bool isPribemexCloud;
		private string protocol;

		public string ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}
		public string Url
		{
			get
			{
				return url;
			}
			set
			{
				url = value;
			}
		}
		public string Path
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}
		public string NAME
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		public int Port
		{
			get
			{
				return port;
			}
			set
			{
				port = value;
			}
		}
		public bool IsPribemexServer
		{
			get
			{
				return isPribemexServer;
			}
			set
			{
				isPribemexServer = value;
			}
		}
		public bool IsPribemexCloud
		{
			get
			{
				return isPribemexCloud;
			}
			set
			{
				isPribemexCloud = value;
			}
		}
		public string Protocol
		{
			get
			{
				return protocol;
			}
			set
			{
				protocol = value;
			}
		}
	}
}
