using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TorroRia.BLL.Repository;
using TorroRia.Common.Util;
using TorroRia.Download;
using TorroRia.Model.Config;
using TorroRia.Utils;
using Xunit;

namespace TorroRia.Tests
{
    /// <summary>The 004 app's code that runs without WPF: downloading, hash checks, its resources.</summary>
    public class AppTests
    {
        static readonly string Root = Path.GetFullPath(Path.Combine(TestEnv.Base, "..", "..", "..", ".."));

        public AppTests() { TestEnv.Init(); }

        [Fact]
        public void PackageIsDownloadedFromTheLocalServerAndPassesItsHashCheck()
        {
            TestEnv.StartServer();
            ProductVersionConfigFacade facade = ProductVersionConfigFacade.GetInstance("product_2025.config");
            ComponentConfig cc = facade.AcquireAllComponents()[0];
            var d = new Downloader(new DownloadInfoConfig(cc, facade.UrlPrefix(cc.Type, cc.Index, cc.ComponentName)), TestEnv.TempDir());

            Assert.True(d.Start());
            Assert.Equal(DownloadUtil.Verify_OK, DownloadUtil.ValidateFileMD5(d, true, true));
            Assert.Contains(FileMD5Util.GetMD5HashFromFile(d.LocalFile), cc.MD5.Split('|'));

            File.AppendAllText(d.LocalFile, "x");
            Assert.Equal(DownloadUtil.Verify_FAIL, DownloadUtil.ValidateFileMD5(d, true, false));
            Assert.False(File.Exists(d.LocalFile));
        }

        [Fact]
        public void EveryResourceKeyTheCodeReadsIsDefinedAndMergedInApp()
        {
            string src = Path.Combine(Root, "004_TorroRia", "src");
            string code = string.Concat(Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
                .Concat(Directory.GetFiles(src, "*.xaml", SearchOption.AllDirectories)).Select(File.ReadAllText));
            var used = Regex.Matches(code, @"(?:getResource|FindResource)\(\s*""([^""]+)""|\{StaticResource (?:ResourceKey=)?(\w+)")
                .Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                .Concat(Regex.Matches(File.ReadAllText(Path.Combine(Root, "003_TorroRiaBLL", "src", "Services", "CommonUtilService.cs")), @"MessageCode = ""(\d+)""")
                    .Cast<Match>().Select(m => m.Groups[1].Value))
                .Distinct().ToList();
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var defined = new[] { @"Resource\Language\lang.en.xaml", @"Resource\Style\MetroWindow.xaml" }
                .SelectMany(f => XDocument.Load(Path.Combine(src, f.Replace('\\', Path.DirectorySeparatorChar))).Root.Elements())
                .Select(e => (string)e.Attribute(x + "Key")).ToList();

            Assert.True(used.Count > 50);
            Assert.Empty(used.Except(defined));
            string app = File.ReadAllText(Path.Combine(src, "App.xaml"));
            Assert.Contains(@"Source=""Resource\Language\lang.en.xaml""", app);
            Assert.Contains(@"Source=""Resource\Style\MetroWindow.xaml""", app);
        }
    }
}
