/*
 * Tests the library layers: configuration and install-history files, file helpers, version
 * comparison, the upgrade check and the IIS site list. ConfigTests and UpgradeTests call
 * TestEnv.Init and start the local server. FileTests, VersionTests and IisTests do not call Init,
 * and IisTests starts the server itself. The history facade is a shared singleton that two tests
 * clear and write, and each leaves a readable file behind. IisTests points the IIS manager at its
 * own site file through the IIS_APPHOST_FILE variable and clears it afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using TorroRia.BLL.Repository;
using TorroRia.BLL.Models;
using TorroRia.BLL.Services;
using TorroRia.BLL.Services.Util;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model;
using TorroRia.Model.Config;
using TorroRia.Utils;
using Xunit;

namespace TorroRia.Tests
{
    public class ConfigTests
    {
        public ConfigTests() { TestEnv.Init(); }

        [Fact]
        public void ProductChoiceEndsInTwoSavedDownloadsWithTheChosenInstallLocation()
        {
            TestEnv.StartServer();
            TorroRiaConfigFacade facade = TorroRiaConfigFacade.Reload();
            TorroRiaConfig config = facade.Config;
            Assert.False(string.IsNullOrEmpty(config.DownloadLocation));
            Assert.False(string.IsNullOrEmpty(config.MainInstallLocation));
            ProductConfig product = facade.AcquireProduct("2");
            ProductVersionConfigFacade versions = ProductVersionConfigFacade.GetInstance(product.IncludeConfig);
            List<ComponentConfig> all = versions.AcquireAllComponents();

            // The component page's GetShowComponent for version index "0", then its included and
            // not installed components, which Install_checkInclude ticks.
            Assert.Equal("0", versions.Config.Index);
            // The same filter the component page uses: type "1" first components that product "2"
            // includes, in configuration order.
            List<ComponentConfig> shown = versions.AcquireFirstComponents().Where(x => x.Type.Equals("1") && product.IncludeComponents.Any(y => y.ComponentName.Equals(x.ComponentName))).ToList();
            Assert.Equal(new[] { "WebComponent", "Help", "Toolkit" }, shown.Select(c => c.ComponentName));
            // An empty result means none of the shown components counts as installed under the
            // configured major versions, so all stay selectable.
            Assert.Empty(CommonUtilService.CheckAllProductInstalled(shown, config.PbMajorVersion, config.PsMajorVersion));
            // First finds each component's include entry by name. Only entries with Include "1"
            // are ticked, which leaves Toolkit out.
            List<ComponentConfig> ticked = shown.Where(c => product.IncludeComponents.First(y => y.ComponentName.Equals(c.ComponentName)).Include == "1").ToList();
            Assert.Equal(new[] { "WebComponent", "Help" }, ticked.Select(c => c.ComponentName));
            Assert.NotNull(all.FirstOrDefault(c => c.ComponentName.Equals("MainInstallPackage")));

            // Toolkit's prerequisite is an individual (type 7) component; Help has a newer version
            // that the update page offers.
            string prerequisite = shown.Last().IncludeIndividualComponents.Single().IndividualComponentName;
            Assert.Equal("7", IndividualComponentsConfigFacade.Reload().AcquireAllIndividualComponents().Single(c => c.ComponentName.Equals(prerequisite)).Type);
            ComponentConfig newer = all.Single(c => c.ComponentName.Equals("Help") && c.Type.Equals("3"));
            // The ticked Help and the type "3" Help must differ in version and pass
            // CompareVersion, so the update page has a newer Help to offer.
            Assert.True(VersionUtil.CompareVersion(ticked[1].Version, newer.Version) && !ticked[1].Version.Equals(newer.Version));

            string location = @"D:\Apps\TorroRia";
            TorroRiaHistoryConfigFacade history = TorroRiaHistoryConfigFacade.GetInstance();
            history.RemoveAll();
            // Each ticked component is saved with its install path set to the chosen location plus
            // its name. The backslash path is written out whatever the host system.
            history.UpdateDownloadInfos(ticked.Select(c => new DownloadInfoConfig(c, versions.UrlPrefix(c.Type, c.Index, c.ComponentName))
            {
                InstallParas = InstallUtil.setInstallPath(c.InstallParas, c.ComponentName, location + @"\" + c.ComponentName)
            }).ToList(), true);
            history.Persist();

            // ReloadConfig reads the file back, so the count and paths below come from disk, not
            // from memory.
            List<DownloadInfoConfig> saved = TorroRiaHistoryConfigFacade.ReloadConfig().AcquireDownloadInfos();
            Assert.Equal(2, saved.Count);
            string dir = TestEnv.TempDir();
            // The newer Help is downloaded too, so the server must serve every package that the
            // two pages can ask for. The URL is the failure message.
            foreach (DownloadInfoConfig info in saved.Concat(new[] { new DownloadInfoConfig(newer, versions.UrlPrefix(newer.Type, newer.Index, newer.ComponentName)) }))
            {
                Assert.True(HttpFileHelper.Download(info.DownloadUrl, Path.Combine(dir, info.FileName + ".zip")), info.DownloadUrl);
            }
            Assert.All(saved, info => Assert.Equal(location + @"\" + info.ComponentName, InstallUtil.getInstallPath(info, info.ComponentName)));
            // Help's unmodified install parameters give the configured path, not the one chosen
            // above.
            Assert.Equal(@"C:\Program Files\TorroRia\Help", InstallUtil.getInstallPath(new DownloadInfoConfig { InstallParas = ticked[1].InstallParas }, "Help"));
        }

        [Fact]
        public void InstallHistoryEntryIsWrittenAndReadBack()
        {
            ComponentConfig component = ProductVersionConfigFacade.GetInstance("product_2025.config").AcquireAllComponents().First(c => c.ComponentName.Equals("Help"));
            TorroRiaHistoryConfigFacade history = TorroRiaHistoryConfigFacade.GetInstance();
            history.RemoveAll();
            history.AddDownloadInfo(new DownloadInfoConfig(component, "http://localhost:8765/packages"));
            history.Persist();

            DownloadInfoConfig read = TorroRiaHistoryConfigFacade.ReloadConfig().IsExistDownloadInfo("Help");
            Assert.Equal("http://localhost:8765/packages/ga/help.zip", read.DownloadUrl);
            Assert.Equal("help", read.FileName);

            // A history file that cannot be read leaves the history in memory as it was.
            File.WriteAllText(Globals.TorroRia_CUS_HIS_CONFIG_FILE, "<broken");
            Assert.Equal("help", TorroRiaHistoryConfigFacade.GetInstance().IsExistDownloadInfo("Help").FileName);
            // Writes the in-memory history back over the broken file, so later reads of it
            // succeed.
            history.Persist();
        }

        [Fact]
        public void ComponentHelpInfoIsReadAndAVersionWithoutADotIsItsOwnMajorVersion()
        {
            string file = Path.Combine(TestEnv.TempDir(), "component.config");
            // The element names the configuration loader is expected to map: component-name and
            // help-info with name and target.
            File.WriteAllText(file, "<component><component-name>Help</component-name><help-info><name>Guide</name><target>guide.chm</target></help-info></component>");
            ComponentConfig component = ConfigUtil.LoadConfig<ComponentConfig>(file);
            Assert.Equal("Guide", component.HelpInfo.Name);
            Assert.Equal("guide.chm", component.HelpInfo.Target);

            // MajorVersion keeps the first two dot-separated parts: "7.0.3" gives "7.0". "2025",
            // having no dot, is returned whole.
            Assert.Equal("2025", new ProductModel { InnerVersion = "2025" }.MajorVersion);
            Assert.Equal("7.0", new ProductModel { InnerVersion = "7.0.3" }.MajorVersion);
        }
    }

    public class FileTests
    {
        [Fact]
        public void Md5OfAFileAndOfAMissingFile()
        {
            string file = Path.Combine(TestEnv.TempDir(), "abc.txt");
            File.WriteAllText(file, "abc");
            // WriteAllText writes "abc" as three bytes with no byte-order mark, so the result is
            // the standard MD5 of "abc".
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileMD5Util.GetMD5HashFromFile(file));
            // A missing file gives an empty string, not an exception.
            Assert.Equal("", FileMD5Util.GetMD5HashFromFile(file + ".missing"));
        }

        [Fact]
        public void ZippedFolderUnzipsAndEntriesOutsideTheTargetAreRefused()
        {
            string dir = TestEnv.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "src", "sub"));
            File.WriteAllText(Path.Combine(dir, "src", "sub", "a.txt"), "content");
            string zip = Path.Combine(dir, "pkg.zip");
            new FastZip().CreateZip(zip, Path.Combine(dir, "src"), true, null);

            // FastZip writes no entries for folders, so the unzip makes them.
            string target = Path.Combine(dir, "out");
            // FastZip writes no folder entries, so UnZip must create sub itself before writing
            // a.txt.
            Assert.True(Zip.UnZip(zip, target));
            Assert.Equal("content", File.ReadAllText(Path.Combine(target, "sub", "a.txt")));

            string evil = Path.Combine(dir, "evil.zip");
            using (var zs = new ZipOutputStream(File.Create(evil)))
            {
                // An entry whose name climbs out of the target folder.
                zs.PutNextEntry(new ZipEntry("../escaped.txt"));
                zs.Write(new byte[] { 1 }, 0, 1);
            }
            // UnZip refuses the archive and writes nothing outside target.
            Assert.False(Zip.UnZip(evil, target));
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
        }

        [Fact]
        public void ShortcutHoldsTargetArgumentsAndWorkingFolder()
        {
            string dir = TestEnv.TempDir();
            // The menu folder does not exist beforehand, so CreateShortcut has to make it.
            string lnk = Path.Combine(dir, "menu", "App.lnk");
            CommonUtil.CreateShortcut(@"C:\App\app.exe", lnk, "", "App", "/start", "", @"C:\App");

            string text = File.ReadAllText(lnk);
            Assert.Contains(@"C:\App\app.exe", text);
            Assert.Contains("/start", text);
            Assert.Contains(@"C:\App", text);

            // A shortcut whose target moved is made again with the values handed in.
            CommonUtil.RecreateShortcut(@"C:\App2\app.exe", lnk, "", "App", "/again", "", @"C:\App2");
            text = File.ReadAllText(lnk);
            // Each value is checked as a whole Key=Value line, so old values must have been
            // replaced, not kept beside the new ones.
            Assert.Contains("TargetPath=C:\\App2\\app.exe", text);
            Assert.Contains("Arguments=/again", text);
            Assert.Contains("WorkingDirectory=C:\\App2", text);
            Assert.Contains("Description=App", text);
        }

        [Fact]
        public void ConfigCopyReplacesTheWholeOldFile()
        {
            string dir = TestEnv.TempDir();
            string source = Path.Combine(dir, "new.config"), target = Path.Combine(dir, "old.config");
            File.WriteAllText(source, "<new/>");
            File.WriteAllText(target, "<old>a longer old config</old>");
            Assert.True(FileUtil.CopyFile(source, target));
            // Exactly the new text plus one line break. Nothing of the longer old file may remain
            // past it.
            Assert.Equal("<new/>" + Environment.NewLine, File.ReadAllText(target));
        }

        [Fact]
        public void LogLinesKeepTheirMessageAndTheLogThreadDoesNotKeepTheProcessAlive()
        {
            Logger logger = Logger.GetInstance(3);
            Assert.True(Logger.IsLogInfoAble);
            // The logger's private newThread field is read by reflection. A background thread does
            // not keep the process alive once the tests end.
            Assert.True(((Thread)typeof(Logger).GetField("newThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logger)).IsBackground);

            // A fresh id picks out this run's lines in log files that other runs also append to.
            string id = Guid.NewGuid().ToString("N");
            Logger.LogError(typeof(FileTests), "Run", "E1", "error " + id);
            Logger.LogDownload(typeof(FileTests), "Run", "D1", "download " + id);
            string dir = Path.Combine(TestEnv.Base, "log");
            Func<string, string> read = name =>
            {
                // FileShare.ReadWrite lets the test read while the logger still holds the file
                // open for writing.
                using (var reader = new StreamReader(new FileStream(Path.Combine(dir, name), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) return reader.ReadToEnd();
            };
            // The log thread writes later, so the test polls for up to 50 × 100 ms, five seconds,
            // until the download line appears.
            for (int i = 0; i < 50 && !read("TorroRiaDownload.log").Contains(id); i++) Thread.Sleep(100);
            // Expected line format: [type name (method)] code message. Errors go to TorroRia.log
            // and downloads to TorroRiaDownload.log.
            Assert.Contains("[FileTests (Run)] E1 error " + id, read("TorroRia.log"));
            Assert.Contains("[FileTests (Run)] D1 download " + id, read("TorroRiaDownload.log"));

            // Lines split on a last or lone line break lose the break.
            Assert.Equal(new[] { "a" }, CommonBean.StringToLines("a\n"));
            Assert.Equal(new[] { "a" }, CommonBean.StringToLines("a\r"));
            Assert.Equal(new[] { "a", "b" }, CommonBean.StringToLines("a\r\nb"));
        }
    }

    public class VersionTests
    {
        [Fact]
        public void InstalledVersionCoversTheCurrentOneOnlyWhenNotOlder()
        {
            // True while the first version's major.minor is not above the second's. 2025.1 and
            // 2025.2 both pass against 2025.2, whatever the later parts.
            Assert.True(VersionUtil.CompareVersion("2025.1.0.5", "2025.2.0.1"));
            Assert.True(VersionUtil.CompareVersion("2025.2.0.5", "2025.2.0.1"));
            Assert.False(VersionUtil.CompareVersion("2025.3.0.1", "2025.2.0.1"));
            // 2026.1 against 2025.9 is false: the major part decides before the minor.
            Assert.False(VersionUtil.CompareVersion("2026.1.0.1", "2025.9.0.1"));
            // An empty version gives false.
            Assert.False(VersionUtil.CompareVersion("", "2025.2.0.1"));
        }

        [Fact]
        public void BuildCompareUsesTheFourthPartForPbAndTheThirdOtherwise()
        {
            Assert.True(VersionUtil.CompareVersion("22.1.100.7", "22.1.200.7", true));
            Assert.False(VersionUtil.CompareVersion("22.1.100.7", "22.1.200.7", false));
            // A differing major (22 against 23) or minor (1 against 10) gives false even with
            // matching fourth parts.
            Assert.False(VersionUtil.CompareVersion("22.1.100.7", "23.1.100.7", true));
            Assert.False(VersionUtil.CompareVersion("22.1.100.7", "22.10.100.7", true));
        }
    }

    public class UpgradeTests
    {
        [Fact]
        public void VersionFileOnTheLocalServerIsComparedWithTheConfig()
        {
            TestEnv.Init();
            TestEnv.StartServer();
            TorroRiaConfig config = TorroRiaConfigFacade.Reload().Config;
            // version.txt is read from the configured update URL on the local server.
            string url = config.UpdateConfig.UpdateUrl + "version.txt";

            // With the configuration as loaded, the server's version gives OK and no main upgrade.
            UpgradeService.UpgradeObject same = UpgradeService.CheckUpgrade(url, config);
            Assert.Equal(UpgradeService.StatusCodeEnum.OK, same.status);
            Assert.False(same.IsMainUpgrade);

            // An older configured version makes the server's version count as a main upgrade.
            config.NewestVersion = "0.9.0.1";
            Assert.True(UpgradeService.CheckUpgrade(url, config).IsMainUpgrade);
            // A URL that serves nothing gives VersionNotFound rather than an exception.
            Assert.Equal(UpgradeService.StatusCodeEnum.VersionNotFound, UpgradeService.CheckUpgrade(url + ".missing", config).status);
        }
    }

    public class IisTests
    {
        [Fact]
        public void SitesComeFromTheIisConfigurationAndTheSiteConnectionIsTested()
        {
            TestEnv.StartServer();
            string file = Path.Combine(TestEnv.TempDir(), "applicationHost.txt");
            // In the IIS stub's tab-separated format: each site has one http binding and one root
            // application whose path becomes its root folder.
            File.WriteAllLines(file, new[]
            {
                "site\t1\tDefault Web Site\thttp\t*:8765:",
                "app\t/\t%SystemDrive%\\inetpub\\wwwroot",
                "site\t2\tClosed Site\thttp\t*:8766:",
                "app\t/\tC:\\sites\\closed"
            });
            // The ServerManager stub reads this file instead of its default, and the finally block
            // clears the variable so later managers use the default again.
            Environment.SetEnvironmentVariable("IIS_APPHOST_FILE", file);
            try
            {
                List<WebSite> sites = new IISControl().getAllWebsites();
                Assert.Equal(new[] { "Default Web Site", "Closed Site" }, sites.Select(x => x.NAME));
                // The port is taken from the binding "*:8765:", the part between the colons.
                Assert.Equal(8765, sites[0].Port);
                // The path is the physical path of the site's root application.
                Assert.Equal(@"C:\sites\closed", sites[1].Path);

                // The test expects a connection on site 1's port 8765 to succeed once StartServer
                // runs, and one on site 2's 8766 to fail.
                Assert.Equal(StatusCodeEnum.OK, IISControl.TestIISConnect(sites[0].NAME, sites[0].Port.ToString(), sites[0].Protocol).StatusCode);
                Assert.Equal(StatusCodeEnum.Error, IISControl.TestIISConnect(sites[1].NAME, sites[1].Port.ToString(), sites[1].Protocol).StatusCode);
            }
            finally
            {
                Environment.SetEnvironmentVariable("IIS_APPHOST_FILE", null);
            }
        }
    }
}
