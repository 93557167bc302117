/*
 * Loads the individual component settings once into a single facade, which exposes their list and
 * saves it back. Reload replaces the facade with a newly loaded one, and Init resets the settings
 * to empty.
 */
using System;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using System.Collections.Generic;
using System.IO;


namespace TorroRia.BLL.Repository
{
    public class IndividualComponentsConfigFacade
    {
        //配置文件
        private IndividualComponentsConfig config;

        /// <summary>
        /// Created by the first GetInstance and replaced by each Reload.
        /// </summary>
        private static IndividualComponentsConfigFacade individualComponentsConfigFacade = null;

        private string configFile;

        public IndividualComponentsConfig Config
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
        private IndividualComponentsConfigFacade() //构建函数
        {
            configFile = Globals.INDIVIDUA_CONFIG_FILE;
            LoadConfig();
        }
        //初始化
        public  void Init()
        {
            // Resets the settings to an empty config and tries to save it; a failed save is only
            // logged.
            config = new IndividualComponentsConfig();
            try
            {
                Persist();
            }
            catch (Exception e2)
            {
                Logger.PrintStackTrace(e2);
            }
        }
        /*装在配置文件*/
        private void LoadConfig()
        {
            // If loading throws, the error is logged and config keeps whatever was assigned before
            // the throw.
            try
            {
                if (!File.Exists(configFile))
                {
                    config = new IndividualComponentsConfig();
                }
                config = ConfigUtil.LoadConfig<IndividualComponentsConfig>(configFile);
            }
            catch (Exception e)
            {
                Logger.PrintStackTrace(e);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static IndividualComponentsConfigFacade GetInstance()
        {
            if (IndividualComponentsConfigFacade.individualComponentsConfigFacade == null)
            {
                IndividualComponentsConfigFacade.individualComponentsConfigFacade = new IndividualComponentsConfigFacade();
            }
            return IndividualComponentsConfigFacade.individualComponentsConfigFacade;
        }

        /// <summary>
        /// Discards the current facade and any unsaved changes, then loads the file again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static IndividualComponentsConfigFacade Reload()
        {
            IndividualComponentsConfigFacade.individualComponentsConfigFacade = new IndividualComponentsConfigFacade();
            return IndividualComponentsConfigFacade.individualComponentsConfigFacade;
        }

        /// <summary>
        /// Returns the live list, so a caller's edits reach the file on the next Persist.
        /// </summary>
        public List<IndividualComponentConfig> AcquireAllIndividualComponents()
        {
            return config.IndividualComponentConfigs;
         
        }

        /// <summary>
        /// Save errors are not caught here and reach the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Persist()
        {
            ConfigUtil.Persist(config, configFile);
        }
    }
}
