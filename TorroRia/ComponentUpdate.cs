namespace TorroRia
{
    /// <summary>
    /// The component window opened by ProductEditon's update button: the same choice of components
    /// as ComponentInstallerupdate, handed on to DownloadAndInstallTwo as an update.
    /// </summary>
    public class ComponentUpdate : ComponentInstallerupdate
    {
        /// <summary>Set through the type by ProductEditon, so it is shared by every ComponentUpdate.</summary>
        public static new string selectVersionName;

        public ComponentUpdate()
        {
            operatePara = (int)ProcessPageEnum.UPGRADE;
        }
    }
}
