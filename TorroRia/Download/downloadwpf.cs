using System.ComponentModel;
using TorroRia.Model.Config;

namespace TorroRia.Download
{
    /// <summary>
    /// One row of DownloadAndInstallTwo's download list: the package it stands for and how far it
    /// has come. InstallUtil.addDownloadObject reads the rows back into display models.
    /// </summary>
    public class downloadwpf : INotifyPropertyChanged
    {
        private string status = "";

        public downloadwpf(DownloadInfoConfig info)
        {
            ComponentName = info.ComponentName;
            DisplayName = info.DisplayName;
            Version = info.Version;
            Type = info.Type;
            Priority = info.Priority;
            Index = info.Index;
            URL = info.DownloadUrl;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string ComponentName { get; private set; }
        public string DisplayName { get; private set; }
        public string Version { get; private set; }
        public string Type { get; private set; }
        public string Priority { get; private set; }
        public string Index { get; private set; }
        public string URL { get; private set; }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }
    }
}
