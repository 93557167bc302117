/*
 * Returns the install state of product "0"'s components whose Type is "1" and that the product
 * config includes. On any error it logs and returns an empty list.
 */
using TorroRia.BLL.Repository;
using TorroRia.BLL.Services;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model;
using TorroRia.Model.Component;
using TorroRia.Model.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TorroRia.Services
{
    public class ConfigService
    {
        public static List<Install_Component_Information> GetInstalledComponentsFor2019(TorroRiaConfigFacade configFacade)
        {
            try
            {
                ProductConfig productconfig = configFacade.AcquireProduct("0");

                // The component list comes from reloading the product's IncludeConfig and keeping
                // names found in IncludeComponents. The PB and PS major versions are passed on to
                // the install check.
                return CommonUtilService.CheckAllProductInstalled(ProductVersionConfigFacade.ReloadConfig(productconfig.IncludeConfig).Components.ComponentConfigs.Where(x => x.Type.Equals("1") && productconfig.IncludeComponents.Where(y => y.ComponentName.Equals(x.ComponentName)).FirstOrDefault() != null).ToList(), configFacade.Config.PbMajorVersion, configFacade.Config.PsMajorVersion);
            }
            catch (Exception e)
            {
                Logger.LogError(typeof(CommonUtilService), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                Logger.PrintStackTrace(e);
                // An empty list is also what "nothing installed" looks like, so callers cannot
                // tell a failure from an empty result.
                return new List<Install_Component_Information>();
            }
        }

    }
}
