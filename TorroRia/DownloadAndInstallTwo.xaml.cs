/*
 * Runs one download-and-install pass when the window loads: the packages in the install history
 * are shown as rows, then handled on a worker thread so the window stays responsive. Each package
 * is taken from the cache when it passes its hash check or downloaded otherwise, then unpacked and
 * queued for install unless the run is download-only. The setups run only after every package has
 * been handled, one at a time, each waited for before the next starts. InstallUtil fills the
 * success and fail lists, the final state text is read from them, and closing the window ends the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using TorroRia.BLL.Models;
using TorroRia.BLL.Repository;
using TorroRia.BLL.Services;
using TorroRia.Common.Util;
using TorroRia.Download;
using TorroRia.Model;
using TorroRia.Model.Config;
using TorroRia.Utils;

namespace TorroRia
{
    /// <summary>
    /// Downloads the packages that the component window saved in the install history, checks each
    /// against its configured hash, unpacks it and, unless only a download was asked for, runs its
    /// setup one after another. para is the operation: 1 download, 2 install, 3 update.
    /// </summary>
    public partial class DownloadAndInstallTwo : Window
    {
        public bool update_url;
        public string p_index;
        public string pe_index;
        public bool page_update;
        /// <summary>
        /// Passed, with productName, to InstallUtil.DelZipAsync after the last setup has run.
        /// </summary>
        public bool pack_installed_delete;
        public string productName;

        /// <summary>
        /// Only DOWNLOAD is tested for; any other value, install or update alike, unpacks and
        /// installs.
        /// </summary>
        private readonly int operateType;
        private readonly List<InstallModel> listinstall = new List<InstallModel>();
        private readonly List<InstallModel> installSuccessfulList = new List<InstallModel>();
        private readonly List<InstallModel> installFailList = new List<InstallModel>();
        private readonly List<DownloadInfoConfig> downloadSuccessfulList = new List<DownloadInfoConfig>();
        private readonly List<DownloadInfoConfig> downloadFailList = new List<DownloadInfoConfig>();
        /// <summary>
        /// InstallUtil appends one entry for each setup it manages to start; Run compares the count
        /// before and after to tell whether a setup started.
        /// </summary>
        private readonly List<ProcessModel> installProgresses = new List<ProcessModel>();

        public DownloadAndInstallTwo(int para)
        {
            InitializeComponent();
            operateType = para;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TorroRiaHistoryConfigFacade history = TorroRiaHistoryConfigFacade.GetInstance();
            List<DownloadInfoConfig> downloadInfos = history.AcquireDownloadInfos();
            DownloadBaseInfoConfig dbi = history.GetDownloadBaseInfoConfig();
            List<downloadwpf> rows = downloadInfos.Select(x => new downloadwpf(x)).ToList();
            // The rows are added here on the UI thread, before the work moves to Run; from then on
            // only their Status changes.
            rows.ForEach(x => lvwDownloads.Items.Add(x));
            string saveDownloadRootPath = dbi.SaveDownloadPath;
            string saveDownloadPath = CommonUtil.Combine(saveDownloadRootPath, dbi.SavedownloadSubPath);
            // A value of 1 makes a download-only run unpack its packages too.
            int unpackIfDownload = TorroRiaConfigFacade.GetInstance().Config.DownloadIsUnpack;
            await Task.Run(() => Run(downloadInfos, rows, saveDownloadRootPath, saveDownloadPath, unpackIfDownload));
            // Counts only the download and install fail lists; a package that stopped at unpacking
            // shows that only in its own row.
            tb_state.Text = downloadFailList.Count + installFailList.Count == 0 ? "Finished" : "Finished with failures";
            btn_close.IsEnabled = true;
        }

        private void Run(List<DownloadInfoConfig> downloadInfos, List<downloadwpf> rows, string saveDownloadRootPath, string saveDownloadPath, int unpackIfDownload)
        {
            // Packages that an earlier run left in the cache are checked and used when they pass;
            // one that fails is deleted by the check and fetched again.
            List<DownloadInfoConfig> existDownloads = DownloadInstallService.GetExistDownloaded(saveDownloadPath, new List<DownloadInfoConfig>(downloadInfos));
            // i indexes downloadInfos and rows together, which holds because rows was built from
            // downloadInfos in the same order.
            for (int i = 0; i < downloadInfos.Count; i++)
            {
                DownloadInfoConfig info = downloadInfos[i];
                rows[i].Status = "Downloading";
                Downloader d = new Downloader(info, saveDownloadPath);
                // The && short-circuits: a package not found in the cache, or whose cached file
                // fails the check, is fetched by d.Start() and its result goes into the second
                // check, while a cached package that passes makes no request at all.
                bool cached = existDownloads.Contains(info) && DownloadUtil.ValidateFileMD5(d, true, false) == DownloadUtil.Verify_OK;
                if (!cached && DownloadUtil.ValidateFileMD5(d, d.Start(), true) != DownloadUtil.Verify_OK)
                {
                    InstallUtil.AddDownloadFailList(d, downloadInfos, downloadFailList, installFailList, installFailList);
                    rows[i].Status = "Download failed";
                    continue;
                }
                InstallUtil.AddDownloadSuccessList(d, downloadInfos, downloadSuccessfulList);
                rows[i].Status = "Downloaded";
                // With operation 1 and DownloadIsUnpack 0, a row ends at Downloaded and nothing is
                // unpacked or installed.
                if (operateType == (int)ProcessPageEnum.DOWNLOAD && unpackIfDownload != 1)
                {
                    continue;
                }
                if (!DownloadUtil.DownloadUnpack(info, saveDownloadRootPath, saveDownloadPath, downloadInfos))
                {
                    rows[i].Status = "Unpack failed";
                    continue;
                }
                rows[i].Status = "Unpacked";
                // A download-only run that unpacks stops at Unpacked without queuing an install.
                if (operateType != (int)ProcessPageEnum.DOWNLOAD)
                {
                    InstallUtil.AddInstallList(d, listinstall, installSuccessfulList, installFailList, nameof(DownloadAndInstallTwo));
                }
            }
            foreach (InstallModel itm in listinstall)
            {
                // First throws when no row has the same ComponentName, Version and Type; with two
                // such rows the first one is updated.
                downloadwpf row = rows.First(x => x.ComponentName.Equals(itm.ComponentName) && x.Version.Equals(itm.Version) && x.Type.Equals(itm.Type));
                string setup = InstallUtil.ModifyInstallPara(itm, itm.ZipRelievePath);
                // A null or empty setup path means no setup could be prepared, so the package
                // counts as a failed install without running anything.
                if (string.IsNullOrEmpty(setup))
                {
                    InstallUtil.AddInstallFailList(itm, installFailList);
                    row.Status = "Install failed";
                    continue;
                }
                row.Status = "Installing";
                InstallUtil.BeforeInstall(itm);
                int started = installProgresses.Count;
                // Case is ignored, so a name ending in ".BAT" also runs as a batch file.
                if (setup.EndsWith(".bat", StringComparison.OrdinalIgnoreCase))
                {
                    InstallUtil.StartExecBat(setup, itm, installProgresses);
                }
                else
                {
                    InstallUtil.StartExecExe(setup, itm, installProgresses);
                }
                if (installProgresses.Count == started)
                {
                    InstallUtil.AddInstallFailList(itm, installFailList);
                    row.Status = "Install failed";
                    continue;
                }
                // The setups share one Process object, which is killed when the next one starts,
                // so each is waited for.
                while (!InstallUtil.ValProcessStatus(installProgresses.Last().ProcessId, 1)) { }
                InstallUtil.AddInstallSuccessList(itm, installSuccessfulList);
                row.Status = "Installed";
            }
            // Runs once after all setups have ended, with the list of processes that were started.
            InstallUtil.DelZipAsync(saveDownloadPath, saveDownloadRootPath, installProgresses, pack_installed_delete, productName);
        }

        private void Btn_close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The component window was only hidden, so closing this last window ends the program.
            Environment.Exit(0);
        }
    }
}
