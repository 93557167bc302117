/*
 * Holds the main product settings in a single facade that loads its file once, on the first
 * GetInstance. Reload replaces that facade with a freshly loaded one. Queries read Products and
 * ProductVersions from the loaded config. The static loadConfig, the two-argument Persist and the
 * two ProductVersion lookups work on a config passed in by the caller and leave the singleton
 * untouched.
 */
using TorroRia.Common;
using TorroRia.Common.Log;
using System.Runtime.CompilerServices;
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TorroRia.BLL.Repository
{
    public class TorroRiaConfigFacade
    {
        private TorroRiaConfig config;

        private static TorroRiaConfigFacade torroRiaConfigFacade = null;

        private string configFile;

        public TorroRiaConfig Config 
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
        /// <summary>
        /// Unlike the history facade, a missing file is not written here; Init must be called
        /// explicitly for that.
        /// </summary>
        private TorroRiaConfigFacade() 
        {
            configFile = Globals.TorroRia_CONFIG_FILE;
            LoadConfig();
        }

        public void Init()
        {
            config = new TorroRiaConfig();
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
        /// If loading throws, the error is only logged and config keeps whatever was assigned
        /// before the throw.
        /// </summary>
        private void LoadConfig() 
        {
            try
            {
                if (!File.Exists(configFile))
                {
                    config = new TorroRiaConfig();
                }
                config = ConfigUtil.LoadConfig<TorroRiaConfig>(configFile);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
            }
        }


        /// <summary>
        /// Reads any path into a separate config and returns null on failure; the singleton's
        /// config is not changed.
        /// </summary>
        public static TorroRiaConfig loadConfig(string configPath)
        {
            try
            {
                return ConfigUtil.LoadConfig<TorroRiaConfig>(configPath);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static TorroRiaConfigFacade GetInstance()
        {
            if (TorroRiaConfigFacade.torroRiaConfigFacade == null)
            {
                TorroRiaConfigFacade.torroRiaConfigFacade = new TorroRiaConfigFacade();
            }
            return TorroRiaConfigFacade.torroRiaConfigFacade;
        }


        /// <summary>
        /// Always builds a new facade from the file, replacing the one GetInstance returns, so
        /// in-memory changes not yet persisted are dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static TorroRiaConfigFacade Reload()
        {
            TorroRiaConfigFacade.torroRiaConfigFacade = new TorroRiaConfigFacade();
            return TorroRiaConfigFacade.torroRiaConfigFacade;
        }

        public TorroRiaConfig GetTorroRiaConfig()
        {
            return config;
        }

        private ProductsConfig GetProductsConfig()
        {
            return config.Products;
        }

        private ProductEditionsConfig GetProductEditionsConfig()
        {
            return config.ProductEditions;
        }

        public List<ProductConfig> AcquireProducts()
        {
            return GetProductsConfig().Products;
        }

        /// <summary>
        /// Returns the first product with that Index, or null.
        /// </summary>
        public ProductConfig AcquireProduct(string index)
        {
            return GetProductsConfig().Products.Where((ProductConfig x) => x.Index.Equals(index)).FirstOrDefault();
        }

        /// <summary>
        /// Flattens the components of every version and stamps each with its version's Index on the
        /// stored object itself, so later calls to Persist save that Index. For example, version A
        /// with two components and version B with one gives three components, the first two with
        /// Index A.
        /// </summary>
        public List<ComponentConfig> AcquireAllComponents()
        {
            List<ProductVersionConfig> productVersions = config.ProductVersions;
            List<ComponentConfig> list = new List<ComponentConfig>();
            foreach (ProductVersionConfig item in productVersions)
            {
                foreach (ComponentConfig componentConfig in item.Components.ComponentConfigs)
                {
                    componentConfig.Index = item.Index;
                    list.Add(componentConfig);
                }
            }
            return list;
        }


        /// <summary>
        /// Needs a version with this index in otherconfig; without one, FirstOrDefault yields null
        /// and reading Components then throws NullReferenceException.
        /// </summary>
        public List<ComponentConfig> AcquireProductIndexAllComponents(TorroRiaConfig otherconfig,string index)
        {
            List<ProductVersionConfig> productVersionIndexs = otherconfig.ProductVersions;
            return productVersionIndexs.Where((ProductVersionConfig P) => P.Index.Equals(index)).FirstOrDefault().Components.ComponentConfigs;
        }

        /// <summary>
        /// Returns null when no version has this index.
        /// </summary>
        public ProductVersionConfig AcquireProductVersionIndex(TorroRiaConfig otherconfig, string index)
        {
            List<ProductVersionConfig> productVersionIndexs = otherconfig.ProductVersions;
            return productVersionIndexs.Where((ProductVersionConfig P) => P.Index.Equals(index)).FirstOrDefault();
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Persist()
        {
            ConfigUtil.Persist(config, configFile);
        }

        /// <summary>
        /// Saves a caller-supplied config to a caller-supplied path, under the same instance lock
        /// as Persist.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Persist(TorroRiaConfig tconfig, string tconfigFile)
        {
            ConfigUtil.Persist(tconfig, tconfigFile);
        }
    }
}
