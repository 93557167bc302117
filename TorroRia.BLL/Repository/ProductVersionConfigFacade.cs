/*
 * Loads one product version file, chosen by name from the config folder under the application's
 * base directory. GetInstance with a name always loads a new facade and stores it. The
 * parameterless GetInstance returns the last facade stored, or null before any load. The component
 * lists stamp each component with the version's Index. UrlPrefix picks one of the config's three
 * address prefixes from the component's type and name.
 */
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using System;
using System.Collections.Generic;
using System.IO;

namespace TorroRia.BLL.Repository
{
    public class ProductVersionConfigFacade
    {
        private ProductVersionConfig config;

        private static ProductVersionConfigFacade productVersionConfigFacade = null;

        private string configFile;

        public ProductVersionConfig Config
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
        private ProductVersionConfigFacade(string includeConfig)
        {
            // For a name like a.xml the path becomes BaseDirectory plus config\a.xml, so the name
            // may include subfolders written with backslashes.
            configFile = AppDomain.CurrentDomain.BaseDirectory + "config\\" + includeConfig;
            LoadConfig();
        }

        public void Init()
        {
            config = new ProductVersionConfig();
            try
            {
                Persist();
            }
            catch (Exception e2)
            {
                Logger.PrintStackTrace(e2);
            }
        }

        private void LoadConfig()
        {
            try
            {
                if (!File.Exists(configFile))
                {
                    config = new ProductVersionConfig();
                }
                config = ConfigUtil.LoadConfig<ProductVersionConfig>(configFile);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
            }

        }

        /// <summary>
        /// Loads the file again on every call and replaces the stored facade, including its unsaved
        /// changes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static ProductVersionConfigFacade GetInstance(string includeConfig)
        {
            productVersionConfigFacade = new ProductVersionConfigFacade(includeConfig);

            return productVersionConfigFacade;
        }


        /// <summary>
        /// Returns null until GetInstance(string) has run once.
        /// </summary>
        public static ProductVersionConfigFacade GetInstance()
        {
            try
            { return productVersionConfigFacade; }
            catch(Exception e)
            {
                Logger.PrintStackTrace(e);
                return null;
            }
        }

        /// <summary>
        /// Reads another version file without touching the stored facade; returns null when the
        /// file is missing or loading fails.
        /// </summary>
        public static ProductVersionConfig ReloadConfig(string includeConfigName)
        {
            try
            {
                string configFile = AppDomain.CurrentDomain.BaseDirectory + "config\\" + includeConfigName;
                if (!File.Exists(configFile))
                {
                    return null;
                }
                return ConfigUtil.LoadConfig<ProductVersionConfig>(configFile);
            }
            catch(Exception e)
            {
                Logger.PrintStackTrace(e);
                return null;
            }
        }

        public ProductVersionConfig GetProductVersionConfig()
        {
            return config;
        }

        public List<ComponentConfig> AcquireAllComponents()
        {
            List<ComponentConfig> list = new List<ComponentConfig>();
            foreach (ComponentConfig item in config.Components.ComponentConfigs)
            {
                item.Index = config.Index;
                list.Add(item);
            }

            return list;
        }

        /// <summary>
        /// Same as AcquireAllComponents, but returns an empty list when no config is loaded.
        /// </summary>
        public List<ComponentConfig> AcquireFirstComponents()
        {
            List<ComponentConfig> list = new List<ComponentConfig>();
            if (config != null)
            {
            foreach (ComponentConfig item in config.Components.ComponentConfigs)
            {
                item.Index = config.Index;
                list.Add(item);
            }
            }
  

            return list;
        }

        /// <summary>
        /// Keeps only components whose Type is "4" or "1", stamping each with the version's Index.
        /// </summary>
        public List<ComponentConfig> AcquireAllVersionComponents()
        {
            List<ComponentConfig> list = new List<ComponentConfig>();
            foreach (ComponentConfig item in config.Components.ComponentConfigs)
            {
                if ("4".Equals(item.Type) || "1".Equals(item.Type))
                {
                    item.Index = config.Index;
                    list.Add(item);
                }

            }

            return list;
        }

        /// <summary>
        /// Type "7" returns the public prefix at once, and no name override applies. Otherwise type
        /// "3" selects the Ebf prefix and any other type, including null, the Ga prefix. For
        /// example, type "3" with name DwExport gives the public prefix, and type "7" with name
        /// MRMainInstallPackage still gives the public prefix.
        /// </summary>
        public string UrlPrefix(string type, string index, string componentName)
        {
            string urlPrefix = "";
            if ("7".Equals(type))
            {
                urlPrefix = config.PublicUrlPrefix;
                return urlPrefix;
            }
            if ("1".Equals(type))
            {
                urlPrefix = config.GaUrlPrefix;
            }
            else if ("3".Equals(type))
            {
                urlPrefix = config.EbfUrlPrefix;
            }
            else
            {
                urlPrefix = config.GaUrlPrefix;
            }

            // These name checks run after the type choice and override it; the second check wins
            // if both could match.
            if ("DwExport".Equals(componentName))
            {
                urlPrefix = config.PublicUrlPrefix;
            }

            if ("MRMainInstallPackage".Equals(componentName))
            {
                urlPrefix = config.EbfUrlPrefix;
            }

            return urlPrefix;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Persist()
        {
            ConfigUtil.Persist(config, configFile);
        }
    }
}
