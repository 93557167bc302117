/*
 * Tests the license page's start steps and both self-update paths against the shipped config and
 * the local package server. Each test instance reloads the config in its constructor, which also
 * makes sure the server is running. The config update is checked by downloading and unzipping the
 * config package directly. The program update runs the built updater executable as a separate
 * process and reads back its exit code and result file.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using TorroRia.BLL.Repository;
using TorroRia.Common;
using TorroRia.Common.Util;
using TorroRia.Model;
using TorroRia.Model.Config;
using TorroRia.Utils;
using Xunit;

namespace TorroRia.Tests
{
    /// <summary>The license page's start steps and both kinds of self-update, on the shipped config and the local server.</summary>
    public class UpdateTests
    {
        /// <summary>
        /// The repository root, four levels above the test output directory, used to reach the
        /// shipped config folder and the built updater.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(TestEnv.Base, "..", "..", "..", ".."));
        readonly TorroRiaConfig config;

        public UpdateTests()
        {
            TestEnv.Init();
            TestEnv.StartServer();
            // xUnit builds a new instance for each test, so every test reads the shipped config
            // afresh instead of sharing one.
            config = TorroRiaConfigFacade.Reload().Config;
        }

        [Fact]
        public void LicensePageLinksShortcutAndRegistryEntryComeFromTheShippedConfig()
        {
            string dir = TestEnv.TempDir();
            foreach (string url in new[] { config.LicenseUrl, config.ThirdPartyUrl })
            {
                Assert.True(new Uri(url).IsAbsoluteUri);
                Assert.True(HttpFileHelper.Download(url, Path.Combine(dir, "page.txt")));
            }

            string link = Path.Combine(dir, "Programs", config.ShortcutName);
            CommonUtil.CreateShortcut(typeof(BaseUtil).Assembly.Location, link, "", "Custom Shortcut", "/param", "", dir);
            // The test reads the link file as text and only requires the target executable's name
            // to appear in it.
            Assert.Contains("TorroRia.exe", File.ReadAllText(link));

            RegistUtil.CreateAndUpdateRegistry("PribemexTest", new RegModel { Name = config.ShortcutName, Version = config.NewestVersion, Location = dir, Shortcut = link });
            // On 64-bit systems the test expects the entry under WOW6432Node, otherwise directly
            // under SOFTWARE.
            string key = (Environment.Is64BitOperatingSystem ? @"SOFTWARE\WOW6432Node" : "SOFTWARE") + @"\Pribemex\Installer\PribemexTest";
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key))
            {
                Assert.Equal(link, rk.GetValue("Shortcut"));
                Assert.Equal(config.NewestVersion, rk.GetValue("Version"));
            }
        }

        [Fact]
        public void ConfigUpdateUnpacksTheNewConfigFolder()
        {
            string name = config.UpdateConfig.UpdateConfigFileName;
            Assert.Equal(Globals.CONFIG_ZIP_NAME, name);
            string target = TestEnv.TempDir();
            string zip = Path.Combine(target, name + Globals.COMPONENT_EXPAND_NAME);
            Assert.True(HttpFileHelper.Download(Path.Combine(config.UpdateConfig.UpdateUrl, name + Globals.COMPONENT_EXPAND_NAME), zip));
            // If unzipping fails, its error text becomes the assertion message.
            Assert.True(Zip.ZipToFile(zip, target, false, out string error), error);

            string folder = Path.Combine(target, name);
            TorroRiaConfig updated = TorroRiaConfigFacade.loadConfig(Path.Combine(folder, Globals.TORRORIA_CONFIG));
            // The package must carry a different config version while leaving the program version
            // unchanged.
            Assert.NotEqual(config.NewestConfigVersion, updated.NewestConfigVersion);
            Assert.Equal(config.NewestVersion, updated.NewestVersion);
            foreach (string file in Directory.GetFiles(Path.Combine(Root, "TorroRia", "config")))
            {
                // The config file itself is skipped because its versions differ, as checked above;
                // every other shipped config file must match the unpacked copy exactly.
                if (Path.GetFileName(file) != Globals.TORRORIA_CONFIG)
                {
                    Assert.Equal(File.ReadAllText(file), File.ReadAllText(Path.Combine(folder, Path.GetFileName(file))));
                }
            }
        }

        [Fact]
        public void UpdaterWaitsForTheInstallerUnpacksTheUpdateAndWritesItsResult()
        {
            string updater = Path.Combine(Root, "TorroRia", "bin", "Debug", "net48", "update", config.UpdateConfig.UpdateProgramName);
            string folder = TestEnv.TempDir();
            // A process that exits after two seconds gives the updater a live process id to wait
            // for, and HasExited below shows that the wait happened.
            Process installer = Process.Start("sleep", "2");

            Assert.Equal(0, RunUpdater(updater, config.UpdateConfig.UpdateMainName + Globals.COMPONENT_EXPAND_NAME, folder, installer.Id));
            Assert.True(installer.HasExited);
            Assert.Equal("result=1", File.ReadAllText(Path.Combine(folder, "update", Globals.UPDATE_RESULT_FILE_NAME)).Trim());
            TorroRiaConfig updated = TorroRiaConfigFacade.loadConfig(Path.Combine(folder, "config", Globals.TORRORIA_CONFIG));
            Assert.NotEqual(config.NewestVersion, updated.NewestVersion);

            // A package name the server lacks must give exit code 1 and overwrite the same result
            // file with result=0.
            Assert.Equal(1, RunUpdater(updater, "missing.zip", folder, installer.Id));
            Assert.Equal("result=0", File.ReadAllText(Path.Combine(folder, "update", Globals.UPDATE_RESULT_FILE_NAME)).Trim());
        }

        static int RunUpdater(string updater, string zipName, string folder, int processId)
        {
            // Builds six quoted arguments in order: a literal 0, the update URL, the package name,
            // the target folder, the process id to wait for, and an empty last one.
            string args = "\"0\" \"" + TorroRiaConfigFacade.GetInstance().Config.UpdateConfig.UpdateUrl + "\" \"" + zipName + "\" \"" + folder + "\" \"" + processId + "\" \"\"";
            using (Process p = Process.Start(new ProcessStartInfo(updater, args) { UseShellExecute = false, RedirectStandardError = true }))
            {
                // Draining the redirected stderr before WaitForExit keeps a full pipe buffer from
                // blocking the child forever.
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }
    }
}
