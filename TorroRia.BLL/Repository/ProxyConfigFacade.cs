/*
 * Loads the proxy settings once, when GetInstance first builds the facade. ProxyModelConfig stays
 * null when the file is absent or cannot be read. The setter changes memory only.
 */
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using System;
using System.IO;

namespace TorroRia.BLL.Repository
{
    public class ProxyConfigFacade
    {
        private ProxyModel proxyModelConfig;

        private static ProxyConfigFacade proxyConfigFacade = null;

        private string proxyConfigFile;

        public ProxyModel ProxyModelConfig
        {
            get
            {
                return proxyModelConfig;
            }
            set
            {
                proxyModelConfig = value;
            }
        }
        private ProxyConfigFacade()
        {
            proxyConfigFile = Globals.TorroRia_PROXY_CONFIG_FILE;
            LoadConfig();
        }

        private void LoadConfig()
        {
            try
            {
                // A missing file is not an error; the model simply stays null.
                if (File.Exists(proxyConfigFile))
                {
                    proxyModelConfig = ConfigUtil.LoadConfig<ProxyModel>(proxyConfigFile);
                }
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
            }
        }

        /// <summary>
        /// Synchronized locks on the type, so concurrent first calls build only one facade.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static ProxyConfigFacade GetInstance()
        {
            if (ProxyConfigFacade.proxyConfigFacade == null)
            {
                ProxyConfigFacade.proxyConfigFacade = new ProxyConfigFacade();
            }
            return ProxyConfigFacade.proxyConfigFacade;
        }
    }
}
