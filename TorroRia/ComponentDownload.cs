namespace TorroRia
{
    /// <summary>
    /// The component window opened by ProductEditon's download buttons: the same choice of
    /// components as ComponentInstallerupdate, handed on to DownloadAndInstallTwo as a download only.
    /// </summary>
    public class ComponentDownload : ComponentInstallerupdate
    {
        public ComponentDownload()
        {
            operatePara = (int)ProcessPageEnum.DOWNLOAD;
        }
    }
}
