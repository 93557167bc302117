/*
 * Downloads one component package over HTTP, through the proxy of proxy_setting.config when one is
 * set. The data goes to LocalTmpFile (LocalFile + ".tmp"); DownloadUtil.ValidateFileMD5 then renames
 * it to LocalFile and checks its hash. State says how the download ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using TorroRia.BLL.Repository;
using TorroRia.Common;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Model.Config;

namespace TorroRia.Download
{
    /// <summary>
    /// Start sets State to Working on entry and to one of the four ending states before it returns;
    /// NeedToPrepare, the enum's zero value, is what a Downloader reports until Start is first
    /// called.
    /// </summary>
    public enum DownloaderState
    {
        NeedToPrepare,
        Working,
        WaitingForReconnect,
        Ended,
        EndedForRetry,
        EndedWithError
    }

    public class ResourceLocation
    {
        public string URL { get; set; }
    }

    public class Downloader
    {
        public Downloader(DownloadInfoConfig info, string saveDownloadPath)
        {
            ResourceLocation = new ResourceLocation { URL = info.DownloadUrl };
            FileName = info.FileName;
            // The target is saveDownloadPath joined with FileName plus
            // Globals.COMPONENT_EXPAND_NAME; LocalTmpFile adds ".tmp" to that whole name, so for a
            // FileName of "a" the data first lands in "a" + extension + ".tmp" in the same folder.
            LocalFile = Path.Combine(saveDownloadPath, info.FileName + Globals.COMPONENT_EXPAND_NAME);
            ComponentName = info.ComponentName;
            DisplayName = info.DisplayName;
            Type = info.Type;
            Version = info.Version;
            Platform = info.Platform;
            Priority = info.Priority;
            Index = info.Index;
            ParentPath = info.ParentPath;
            ProgressFileType = info.ProgressFileType;
            InstallerLogName = info.InstallerLogName;
        }

        public ResourceLocation ResourceLocation { get; private set; }
        public string LocalFile { get; private set; }
        public string LocalTmpFile { get { return LocalFile + ".tmp"; } }
        public string FileName { get; private set; }
        public string ComponentName { get; private set; }
        public string DisplayName { get; private set; }
        public string Type { get; private set; }
        public string Version { get; private set; }
        public string Platform { get; private set; }
        public string Priority { get; private set; }
        public string Index { get; private set; }
        public string ParentPath { get; private set; }
        public string ProgressFileType { get; private set; }
        public string InstallerLogName { get; private set; }
        public DownloaderState State { get; private set; }

        /// <summary>Downloads to LocalTmpFile; returns whether all of the file arrived.</summary>
        public bool Start()
        {
            // Set before the try so that a failure anywhere below, even in creating the folder,
            // replaces it with an ending state.
            State = DownloaderState.Working;
            try
            {
                // Creates every missing folder on the path and does nothing when the folder
                // already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(LocalFile));
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ResourceLocation.URL);
                ProxyModel proxy = ProxyConfigFacade.GetInstance().ProxyModelConfig;
                // A proxy is set only when the configured address is non-empty, and credentials
                // only when a user name is given; otherwise the request keeps its default proxy.
                if (proxy != null && !string.IsNullOrEmpty(proxy.Address))
                {
                    WebProxy webProxy = new WebProxy(proxy.Address, proxy.Port);
                    if (!string.IsNullOrEmpty(proxy.UserName))
                    {
                        webProxy.Credentials = new NetworkCredential(proxy.UserName, proxy.Password, proxy.Domain);
                    }
                    request.Proxy = webProxy;
                }
                // FileMode.Create truncates a temporary file left by an earlier attempt, so every
                // call fetches the whole package again from the start.
                using (WebResponse response = request.GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = new FileStream(LocalTmpFile, FileMode.Create))
                {
                    input.CopyTo(output);
                    // ContentLength is -1 when the server sends no length, and then any amount
                    // received counts as complete; with a length of 1000 and 900 bytes copied, the
                    // state becomes EndedForRetry and the short temporary file stays on disk.
                    if (response.ContentLength >= 0 && output.Length != response.ContentLength)
                    {
                        State = DownloaderState.EndedForRetry;
                        return false;
                    }
                }
                State = DownloaderState.Ended;
                return true;
            }
            catch (WebException e) when (e.Status == WebExceptionStatus.ConnectFailure || e.Status == WebExceptionStatus.Timeout)
            {
                // Only connection failures and timeouts land here and end as WaitingForReconnect;
                // other web errors, such as an HTTP error status, fall through to the general
                // handler below.
                Logger.LogError(typeof(Downloader), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                State = DownloaderState.WaitingForReconnect;
                return false;
            }
            catch (Exception e)
            {
                // Anything else, including file and folder errors, ends the download as
                // EndedWithError.
                Logger.LogError(typeof(Downloader), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetErrorMsg(MethodBase.GetCurrentMethod().Name, e));
                State = DownloaderState.EndedWithError;
                return false;
            }
        }
    }

    /// <summary>Runs a list of downloads one after another on a background thread.</summary>
    public class BackgroundDownloader
    {
        private readonly List<Downloader> downloaders;

        public BackgroundDownloader(List<Downloader> downloaders)
        {
            this.downloaders = downloaders;
        }

        /// <summary>
        /// Starts one background thread that calls Start on each Downloader in list order; the
        /// returned booleans are dropped, so callers read each Downloader's State, and the thread
        /// does not keep the process alive. The Thread is returned so the caller can Join it.
        /// </summary>
        public Thread Start()
        {
            Thread thread = new Thread(() => downloaders.ForEach(d => d.Start())) { IsBackground = true };
            thread.Start();
            return thread;
        }
    }
}
