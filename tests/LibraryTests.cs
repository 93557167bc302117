using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using TorroRia.BLL.Repository;
using TorroRia.BLL.Services;
using TorroRia.Common.Util;
using TorroRia.Model.Config;
using Xunit;

namespace TorroRia.Tests
{
    public class ConfigTests
    {
        public ConfigTests() { TestEnv.Init(); }

        [Fact]
        public void ShippedConfigsAreReadByTheirFacades()
        {
            TorroRiaConfigFacade facade = TorroRiaConfigFacade.Reload();
            Assert.Equal(2, facade.AcquireProducts().Count);
            ProductConfig product = facade.AcquireProduct("2");
            Assert.Equal("Sample Runtime 2025", product.ProductName);
            Assert.Equal(2, facade.GetTorroRiaConfig().ProductEditions.ProductEditions.Count);

            var components = ProductVersionConfigFacade.GetInstance(product.IncludeConfig).AcquireAllComponents();
            Assert.Equal(new[] { "Runtime", "Samples" }, components.Select(c => c.ComponentName));
            Assert.All(components, c => Assert.Equal("2025", c.Index));

            Assert.NotNull(IndividualComponentsConfigFacade.Reload().AcquireAllIndividualComponents());
            Assert.NotNull(ProxyConfigFacade.GetInstance().ProxyModelConfig);
        }

        [Fact]
        public void InstallHistoryEntryIsWrittenAndReadBack()
        {
            ComponentConfig component = TorroRiaConfigFacade.Reload().AcquireAllComponents().FirstOrDefault()
                ?? ProductVersionConfigFacade.GetInstance("product_2025.config").AcquireAllComponents()[0];
            TorroRiaHistoryConfigFacade history = TorroRiaHistoryConfigFacade.GetInstance();
            history.RemoveAll();
            history.AddDownloadInfo(new DownloadInfoConfig(component, "http://localhost:8765/packages"));
            history.Persist();

            DownloadInfoConfig read = TorroRiaHistoryConfigFacade.ReloadConfig().IsExistDownloadInfo("Runtime");
            Assert.Equal("http://localhost:8765/packages/ga/runtime.zip", read.DownloadUrl);
            Assert.Equal("runtime", read.FileName);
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
}
