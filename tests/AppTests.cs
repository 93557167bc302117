/*
 * Tests the app's non-WPF paths against the local test server and the build output. The first test
 * runs the download, hash-check, unpack and install-list steps twice over a saved history: once
 * fetching, once from the cache. It then spoils one cached package. Other tests cover a
 * prerequisite's unpack into each component folder and the start of setups one after another. The
 * last two scan the TorroRia sources for image, page and resource-key references and match them to
 * what the assembly and the two resource dictionaries hold. The history facade is a shared
 * singleton, so the first test clears it before saving its own entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TorroRia.BLL.Models;
using TorroRia.BLL.Repository;
using TorroRia.BLL.Services;
using TorroRia.Common;
using TorroRia.Model;
using TorroRia.Common.Util;
using TorroRia.Download;
using TorroRia.Model.Config;
using TorroRia.Utils;
using Xunit;

namespace TorroRia.Tests
{
    /// <summary>The app's code that runs without WPF: downloading, hash checks, its resources.</summary>
    public class AppTests
    {
        /// <summary>
        /// Four folders up from TestEnv.Base. The tests expect the TorroRia, TorroRia.Common and
        /// TorroRia.BLL source folders under it.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(TestEnv.Base, "..", "..", "..", ".."));

        /// <summary>
        /// xUnit makes a new instance for each test, so TestEnv.Init runs before every test in this
        /// class.
        /// </summary>
        public AppTests() { TestEnv.Init(); }

        [Fact]
        public void DownloadAndInstallRunFindsEachSetupAndItsFilledParametersTwiceInARow()
        {
            // The downloads below fetch from the local test server, and both facades are reloaded
            // so they read the configuration afresh rather than keep a state left by another test.
            TestEnv.StartServer();
            TorroRiaConfigFacade.Reload();
            IndividualComponentsConfigFacade.Reload();
            ProductVersionConfigFacade versions = ProductVersionConfigFacade.GetInstance("product_2025.config");
            string root = TestEnv.TempDir(), cache = Path.Combine(root, "cache"), home = Path.Combine(root, "home");
            List<DownloadInfoConfig> infos = versions.AcquireAllComponents().Where(c => c.Type == "1" && (c.ComponentName == "WebComponent" || c.ComponentName == "Help"))
                .Select(c => new DownloadInfoConfig(c, versions.UrlPrefix(c.Type, c.Index, c.ComponentName))
                {
                    ParentPath = Path.Combine("_temp", "Sample Studio 2025", c.ComponentName),
                    InstallParas = InstallUtil.setInstallPath(c.InstallParas, c.ComponentName, Path.Combine(home, c.ComponentName))
                }).ToList();
            // Toolkit's prerequisite as the install page adds it: unpacked under its own folder of
            // the product's Public folder, where its start file lies.
            IndividualComponentConfig prerequisite = IndividualComponentsConfigFacade.GetInstance().AcquireAllIndividualComponents().Single();
            // Single() makes the test fail unless exactly one individual component is configured.
            // That component is the one that is added third, so it becomes listinstall[2].
            infos.Add(new DownloadInfoConfig(prerequisite, versions.UrlPrefix(prerequisite.Type, prerequisite.Index, prerequisite.ComponentName))
            {
                ParentPath = CommonUtil.Combine("_temp", "Sample Studio 2025", "Public", prerequisite.ParentPath),
                StartFileName = prerequisite.StartFileName
            });
            // The history is emptied and saved with just these three entries, so
            // GetExistDownloaded sees only them.
            TorroRiaHistoryConfigFacade history = TorroRiaHistoryConfigFacade.GetInstance();
            history.RemoveAll();
            history.UpdateDownloadInfos(infos, true);
            history.Persist();

            // The first pass downloads everything. The second must find all three packages in the
            // cache and unpack and list them again with the same result.
            for (int run = 0; run < 2; run++)
            {
                // DownloadAndInstallTwo.Run's calls, in its order.
                List<DownloadInfoConfig> existDownloads = DownloadInstallService.GetExistDownloaded(cache, new List<DownloadInfoConfig>(infos));
                // run * 3 expects none cached on pass 0 and all three on pass 1.
                Assert.Equal(run * 3, existDownloads.Count);
                var listinstall = new List<InstallModel>();
                foreach (DownloadInfoConfig info in infos)
                {
                    Downloader d = new Downloader(info, cache);
                    // A package counts as cached only if GetExistDownloaded returned it and its
                    // MD5 still matches. Otherwise d.Start() downloads it, and its result goes to
                    // ValidateFileMD5. On pass 0 cached is false, so Start always runs.
                    bool cached = existDownloads.Contains(info) && DownloadUtil.ValidateFileMD5(d, true, false) == DownloadUtil.Verify_OK;
                    Assert.True(cached || DownloadUtil.ValidateFileMD5(d, d.Start(), true) == DownloadUtil.Verify_OK);
                    // The full infos list is passed because the prerequisite's unpack uses the
                    // component entries, as the next test shows.
                    Assert.True(DownloadUtil.DownloadUnpack(info, root, cache, infos));
                    Assert.True(InstallUtil.AddInstallList(d, listinstall, new List<InstallModel>(), new List<InstallModel>(), "test"));
                }
                Assert.Equal(3, listinstall.Count);
                // The third entry is the prerequisite. Its modified path must name an existing
                // file, its start file, rather than an install file.
                Assert.True(File.Exists(InstallUtil.ModifyInstallPara(listinstall[2], listinstall[2].ZipRelievePath)));
                foreach (InstallModel itm in listinstall.Take(2))
                {
                    string setup = InstallUtil.ModifyInstallPara(itm, itm.ZipRelievePath);
                    Assert.EndsWith(Globals.INSTALL_FILE_NAME, setup);
                    Assert.True(File.Exists(setup));
                    string filled = File.ReadAllText(Path.Combine(Path.GetDirectoryName(setup), Globals.INSTALL_SUB_PATH, Globals.SILENTINSTALL_FILE_NAME));
                    Assert.Contains("=" + Path.Combine(home, itm.ComponentName), filled);
                    Assert.DoesNotContain("$", filled);
                }
            }

            // A cached package that fails its hash check is deleted, so the next run fetches it again.
            Downloader spoilt = new Downloader(infos[0], cache);
            // One extra byte changes the MD5, so the check fails and GetExistDownloaded no longer
            // returns the entry. The test expects the failed check to leave the package uncached.
            File.AppendAllText(spoilt.LocalFile, "x");
            Assert.Equal(DownloadUtil.Verify_FAIL, DownloadUtil.ValidateFileMD5(spoilt, true, false));
            Assert.Empty(DownloadInstallService.GetExistDownloaded(cache, new List<DownloadInfoConfig> { infos[0] }));
        }

        [Fact]
        public void PrerequisiteUnpackFailsWhenOneOfItsComponentFoldersCannotBeMade()
        {
            string root = TestEnv.TempDir(), cache = Path.Combine(root, "cache");
            Directory.CreateDirectory(Path.Combine(root, "src"));
            File.WriteAllText(Path.Combine(root, "src", "setup.exe"), "x");
            Directory.CreateDirectory(cache);
            // The zip is named after the prerequisite's FileName and holds only setup.exe at its
            // root.
            new ICSharpCode.SharpZipLib.Zip.FastZip().CreateZip(Path.Combine(cache, "typescript49.zip"), Path.Combine(root, "src"), true, null);
            // A file stands where the first component's folder would be made.
            File.WriteAllText(Path.Combine(root, "Blocked"), "");
            var prerequisite = new DownloadInfoConfig { ComponentName = "typescript49", Type = "7", FileName = "typescript49", ParentPath = "_temp/Public/Prerequisites" };
            var components = new List<DownloadInfoConfig> { new DownloadInfoConfig { ParentPath = "Blocked" }, new DownloadInfoConfig { ParentPath = "Open" } };

            // The unpack fails as a whole when any one component folder cannot be made, even
            // though Open could be.
            Assert.False(DownloadUtil.DownloadUnpack(prerequisite, root, cache, components));
            Assert.True(DownloadUtil.DownloadUnpack(prerequisite, root, cache, components.Skip(1).ToList()));
            // Without Blocked the package lands in root/Open plus the prerequisite's ParentPath
            // less its leading _temp, that is Open/Public/Prerequisites.
            Assert.True(File.Exists(Path.Combine(root, "Open", "Public", "Prerequisites", "setup.exe")));
        }

        [Fact]
        public void ASetupStartsAfterOneThatCouldNotStart()
        {
            var started = new List<ProcessModel>();
            // A missing script adds nothing to the started list and does not stop the next call.
            InstallUtil.StartExecBat(Path.Combine(TestEnv.TempDir(), "missing.bat"), new InstallModel(), started);
            Assert.Empty(started);
            string setup = Path.Combine(TestEnv.TempDir(), "setup.sh");
            File.WriteAllText(setup, "#!/bin/sh\nsleep 2\n");
            // Process.Start on Unix needs the execute bit on a script, so it is set and waited for
            // before StartExecBat runs.
            System.Diagnostics.Process.Start("chmod", "+x " + setup).WaitForExit();
            InstallUtil.StartExecBat(setup, new InstallModel(), started);
            // Exactly one entry: the script that could start.
            Assert.Single(started);
        }

        [Fact]
        public void EveryImageAndPageResolvesAgainstThePageThatNamesItToABuiltResource()
        {
            string src = Path.Combine(Root, "TorroRia");
            var built = new List<string>();
            // TorroRia.g.resources holds WPF's compiled resources. Keys are lowercase paths with
            // pages stored as .baml.
            using (var reader = new ResourceReader(typeof(BaseUtil).Assembly.GetManifestResourceStream("TorroRia.g.resources")))
            {
                foreach (DictionaryEntry entry in reader) built.Add((string)entry.Key);
            }
            // Maps a source .xaml path to the one built key that ends with it. For example,
            // Custom\CustomMessageBoxWindow.xaml becomes custom/custommessageboxwindow.baml.
            // Single throws if none or several keys match.
            Func<string, string> builtPage = page => built.Single(k => ("/" + k).EndsWith("/" + Path.ChangeExtension(page, ".baml").Replace('\\', '/').ToLowerInvariant()));
            // (built page, relative path) pairs as WPF resolves them: a page's own paths against the
            // page, the message box's ImagePath against the box's page, markup parsed by code and
            // the start page at the root.
            var named = Directory.GetFiles(src, "*.xaml", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Source=""([^""{]+\.(?:png|xaml))""", RegexOptions.IgnoreCase).Cast<Match>()
                    .Select(m => new { Page = builtPage(f.Substring(src.Length + 1)), Path = m.Groups[1].Value }))
                .Concat(Regex.Matches(File.ReadAllText(Path.Combine(src, "Custom", "CustomMessageBox.cs")), @"ImagePath = ""([^""]+)""").Cast<Match>()
                    .Select(m => new { Page = builtPage(@"Custom\CustomMessageBoxWindow.xaml"), Path = m.Groups[1].Value }))
                .Concat(Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories).SelectMany(f => Regex.Matches(File.ReadAllText(f), @"Source='(Resource/image/\w+\.PNG)'|new Uri\(""(\w+\.xaml)""").Cast<Match>())
                    .Select(m => new { Page = "", Path = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value }))
                .Concat(Regex.Matches(File.ReadAllText(Path.Combine(Root, "TorroRia.Common", "Util", "CommonUtil.cs")), @"icon_name = ""(\w+\.png)""").Cast<Match>()
                    .Select(m => new { Page = "", Path = "Resource/image/" + m.Groups[1].Value }))
                .Select(n => new Uri(new Uri("http://app/" + n.Page), n.Path.Replace('\\', '/')).AbsolutePath.TrimStart('/').ToLowerInvariant().Replace(".xaml", ".baml"))
                .Distinct().ToList();

            // A floor on the count, so that regexes matching nothing cannot let the Except check
            // pass empty.
            Assert.True(named.Count >= 15);
            Assert.Empty(named.Except(built));
            // The icon is expected as a loose file beside the built assembly, not only as a
            // resource.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(typeof(BaseUtil).Assembly.Location), "App.ico")));
        }

        [Fact]
        public void EveryResourceKeyTheCodeReadsIsDefinedAndMergedInApp()
        {
            string src = Path.Combine(Root, "TorroRia");
            // All .cs and .xaml text is joined into one string, so the regex below sees every
            // reference at once.
            string code = string.Concat(Directory.GetFiles(src, "*.cs", SearchOption.AllDirectories)
                .Concat(Directory.GetFiles(src, "*.xaml", SearchOption.AllDirectories)).Select(File.ReadAllText));
            // Keys come from getResource or FindResource string literals, from StaticResource
            // markup with or without ResourceKey=, and from the numeric MessageCode values in
            // CommonUtilService.
            var used = Regex.Matches(code, @"(?:getResource|FindResource)\(\s*""([^""]+)""|\{StaticResource (?:ResourceKey=)?(\w+)")
                .Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                .Concat(Regex.Matches(File.ReadAllText(Path.Combine(Root, "TorroRia.BLL", "Services", "CommonUtilService.cs")), @"MessageCode = ""(\d+)""")
                    .Cast<Match>().Select(m => m.Groups[1].Value))
                .Distinct().ToList();
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            // Only the x:Key of each top-level element of the two dictionaries counts as defined.
            // Keys nested deeper are not collected.
            var defined = new[] { @"Resource\Language\lang.en.xaml", @"Resource\Style\MetroWindow.xaml" }
                .SelectMany(f => XDocument.Load(Path.Combine(src, f.Replace('\\', Path.DirectorySeparatorChar))).Root.Elements())
                .Select(e => (string)e.Attribute(x + "Key")).ToList();

            Assert.True(used.Count > 50);
            Assert.Empty(used.Except(defined));
            // Defined keys only help if App.xaml merges both dictionaries, checked by their
            // literal Source strings.
            string app = File.ReadAllText(Path.Combine(src, "App.xaml"));
            Assert.Contains(@"Source=""Resource\Language\lang.en.xaml""", app);
            Assert.Contains(@"Source=""Resource\Style\MetroWindow.xaml""", app);
        }
    }
}
