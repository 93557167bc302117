/*
 * Records an installed product under an Installer\<productName> key in HKLM, storing its name,
 * location, version and shortcut. CreateAndUpdateRegistry gets the product key from
 * CreateMainPath, writes the four values, and closes the key in every case. CreateMainPath returns
 * null instead of throwing, and then nothing is written. Failures are logged, not raised to the
 * caller.
 */
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model;
using Microsoft.Win32;
using System;
using System.Reflection;

namespace TorroRia.Utils
{
    public class RegistUtil
    {
        private const string pribemexRegPath = @"SOFTWARE\Pribemex";
        private const string pribemexRegPath_64 = @"SOFTWARE\WOW6432Node\Pribemex";

        private const string installerRegPath = @"Installer";

        private const string reg_key_name = "Name";
        private const string reg_key_location = "Location";
        private const string reg_key_version = "Version";
        private const string reg_key_shortcut = "Shortcut";
        public static void CreateAndUpdateRegistry(string productName, RegModel rm)
        {
            RegistryKey rk_product = null;
            try
            {
                rk_product = CreateMainPath(productName);
                // Null means the key could not be created, for example without write access to
                // HKLM. CreateMainPath has already logged that case, so the writes are simply
                // skipped.
                if (rk_product != null)
                {
                    // The values are written one at a time. A failure partway, such as a null
                    // value that SetValue rejects, leaves the earlier values written and the later
                    // ones unwritten.
                    rk_product.SetValue(reg_key_name, rm.Name);
                    rk_product.SetValue(reg_key_location, rm.Location);
                    rk_product.SetValue(reg_key_version, rm.Version);
                    rk_product.SetValue(reg_key_shortcut, rm.Shortcut);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(typeof(RegistUtil), MethodBase.GetCurrentMethod().Name, "", "Create Registry fail.");
                Logger.PrintStackTrace(e);
            }
            finally
            {
                if (rk_product != null)
                {
                    // This method owns the key returned by CreateMainPath, so it is closed here
                    // whether or not the writes succeeded.
                    rk_product.Close();
                }
            }     
        }

        /// <summary>
        /// Builds the path Pribemex\Installer\productName one level at a time. CreateSubKey opens a
        /// key that already exists, so repeated installs reuse the same key. Returns null on any
        /// failure.
        /// </summary>
        private static RegistryKey CreateMainPath(string productName)
        {
            RegistryKey installerRegPath_Final = null;
            try
            {
                RegistryKey rk1 = null;
                // Is64BitOperatingSystem checks the OS, not the process, so the WOW6432Node path
                // is used even when this program runs as a 64-bit process.
                if (Environment.Is64BitOperatingSystem)
                {
                    rk1 = Registry.LocalMachine.CreateSubKey(pribemexRegPath_64, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                else
                {
                    rk1 = Registry.LocalMachine.CreateSubKey(pribemexRegPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                RegistryKey rk2 = rk1.CreateSubKey(installerRegPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                installerRegPath_Final = rk2.CreateSubKey(productName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                rk2.Close();
                rk1.Close();

                Logger.LogInfo(typeof(RegistUtil), MethodBase.GetCurrentMethod().Name, "", "Create installer reg success! path:"+ installerRegPath_Final.Name);
            }
            catch (Exception e)
            {
                // The null-conditional is needed because the failure may happen before the product
                // key is assigned.
                Logger.LogError(typeof(RegistUtil), MethodBase.GetCurrentMethod().Name, "", "Create installer reg fail! path:" + installerRegPath_Final?.Name);
                Logger.PrintStackTrace(e);
                return null;
            }
            return installerRegPath_Final;

        }
    }
}
