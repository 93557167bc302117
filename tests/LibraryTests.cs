using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using TorroRia.BLL.Repository;
using TorroRia.BLL.Models;
using TorroRia.BLL.Services;
using TorroRia.BLL.Services.Util;
using TorroRia.Common.Util;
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
            List<ComponentConfig> shown = versions.AcquireFirstComponents().Where(x => x.Type.Equals("1") && product.IncludeComponents.Any(y => y.ComponentName.Equals(x.ComponentName))).ToList();
            Assert.Equal(new[] { "WebComponent", "Help", "Toolkit" }, shown.Select(c => c.ComponentName));
            Assert.Empty(CommonUtilService.CheckAllProductInstalled(shown, config.PbMajorVersion, config.PsMajorVersion));
            List<ComponentConfig> ticked = shown.Where(c => product.IncludeComponents.First(y => y.ComponentName.Equals(c.ComponentName)).Include == "1").ToList();
            Assert.Equal(new[] { "WebComponent", "Help" }, ticked.Select(c => c.ComponentName));
            Assert.NotNull(all.FirstOrDefault(c => c.ComponentName.Equals("MainInstallPackage")));

            // Toolkit's prerequisite is an individual (type 7) component; Help has a newer version
            // that the update page offers.
            string prerequisite = shown.Last().IncludeIndividualComponents.Single().IndividualComponentName;
            Assert.Equal("7", IndividualComponentsConfigFacade.Reload().AcquireAllIndividualComponents().Single(c => c.ComponentName.Equals(prerequisite)).Type);
            ComponentConfig newer = all.Single(c => c.ComponentName.Equals("Help") && c.Type.Equals("3"));
            Assert.True(VersionUtil.CompareVersion(ticked[1].Version, newer.Version) && !ticked[1].Version.Equals(newer.Version));

            string location = @"D:\Apps\TorroRia";
            TorroRiaHistoryConfigFacade history = TorroRiaHistoryConfigFacade.GetInstance();
            history.RemoveAll();
            history.UpdateDownloadInfos(ticked.Select(c => new DownloadInfoConfig(c, versions.UrlPrefix(c.Type, c.Index, c.ComponentName))
            {
                InstallParas = InstallUtil.setInstallPath(c.InstallParas, c.ComponentName, location + @"\" + c.ComponentName)
            }).ToList(), true);
            history.Persist();

            List<DownloadInfoConfig> saved = TorroRiaHistoryConfigFacade.ReloadConfig().AcquireDownloadInfos();
            Assert.Equal(2, saved.Count);
            string dir = TestEnv.TempDir();
            foreach (DownloadInfoConfig info in saved.Concat(new[] { new DownloadInfoConfig(newer, versions.UrlPrefix(newer.Type, newer.Index, newer.ComponentName)) }))
            {
                Assert.True(HttpFileHelper.Download(info.DownloadUrl, Path.Combine(dir, info.FileName + ".zip")), info.DownloadUrl);
            }
            Assert.All(saved, info => Assert.Equal(location + @"\" + info.ComponentName, InstallUtil.getInstallPath(info, info.ComponentName)));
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
        }
    }

    public class FileTests
    {
        [Fact]
        public void Md5OfAFileAndOfAMissingFile()
        {
            string file = Path.Combine(TestEnv.TempDir(), "abc.txt");
            File.WriteAllText(file, "abc");
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileMD5Util.GetMD5HashFromFile(file));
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

            string target = Path.Combine(dir, "out");
            Directory.CreateDirectory(Path.Combine(target, "sub"));
            Assert.True(Zip.UnZip(zip, target));
            Assert.Equal("content", File.ReadAllText(Path.Combine(target, "sub", "a.txt")));

            string evil = Path.Combine(dir, "evil.zip");
            using (var zs = new ZipOutputStream(File.Create(evil)))
            {
                zs.PutNextEntry(new ZipEntry("../escaped.txt"));
                zs.Write(new byte[] { 1 }, 0, 1);
            }
            Assert.False(Zip.UnZip(evil, target));
            Assert.False(File.Exists(Path.Combine(dir, "escaped.txt")));
        }

        [Fact]
        public void ShortcutHoldsTargetArgumentsAndWorkingFolder()
        {
            string dir = TestEnv.TempDir();
            string lnk = Path.Combine(dir, "menu", "App.lnk");
            CommonUtil.CreateShortcut(@"C:\App\app.exe", lnk, "", "App", "/start", "", @"C:\App");

            string text = File.ReadAllText(lnk);
            Assert.Contains(@"C:\App\app.exe", text);
            Assert.Contains("/start", text);
            Assert.Contains(@"C:\App", text);
        }
    }

    public class VersionTests
    {
        [Fact]
        public void InstalledVersionCoversTheCurrentOneOnlyWhenNotOlder()
        {
            Assert.True(VersionUtil.CompareVersion("2025.1.0.5", "2025.2.0.1"));
            Assert.True(VersionUtil.CompareVersion("2025.2.0.5", "2025.2.0.1"));
            Assert.False(VersionUtil.CompareVersion("2025.3.0.1", "2025.2.0.1"));
            Assert.False(VersionUtil.CompareVersion("2026.1.0.1", "2025.9.0.1"));
            Assert.False(VersionUtil.CompareVersion("", "2025.2.0.1"));
        }

        [Fact]
        public void BuildCompareUsesTheFourthPartForPbAndTheThirdOtherwise()
        {
            Assert.True(VersionUtil.CompareVersion("22.1.100.7", "22.1.200.7", true));
            Assert.False(VersionUtil.CompareVersion("22.1.100.7", "22.1.200.7", false));
            Assert.False(VersionUtil.CompareVersion("22.1.100.7", "23.1.100.7", true));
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
            string url = config.UpdateConfig.UpdateUrl + "version.txt";

            UpgradeService.UpgradeObject same = UpgradeService.CheckUpgrade(url, config);
            Assert.Equal(UpgradeService.StatusCodeEnum.OK, same.status);
            Assert.False(same.IsMainUpgrade);

            config.NewestVersion = "0.9.0.1";
            Assert.True(UpgradeService.CheckUpgrade(url, config).IsMainUpgrade);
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
            File.WriteAllLines(file, new[]
            {
                "site\t1\tDefault Web Site\thttp\t*:8765:",
                "app\t/\t%SystemDrive%\\inetpub\\wwwroot",
                "site\t2\tClosed Site\thttp\t*:8766:",
                "app\t/\tC:\\sites\\closed"
            });
            Environment.SetEnvironmentVariable("IIS_APPHOST_FILE", file);
            try
            {
                List<WebSite> sites = new IISControl().getAllWebsites();
                Assert.Equal(new[] { "Default Web Site", "Closed Site" }, sites.Select(x => x.NAME));
                Assert.Equal(8765, sites[0].Port);
                Assert.Equal(@"C:\sites\closed", sites[1].Path);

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
