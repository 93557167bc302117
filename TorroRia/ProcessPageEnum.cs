namespace TorroRia
{
    /// <summary>
    /// The operation a component window hands to Btn_Click and DownloadAndInstallTwo:
    /// 1 download only, 2 download and install, 3 update.
    /// </summary>
    public enum ProcessPageEnum
    {
        DOWNLOAD = 1,
        INSTALL = 2,
        UPGRADE = 3
    }
}
