/*
 * Adds only a private isSelect property to the download entry model, reachable solely inside this
 * class.
 */
using TorroRia.Model;
using TorroRia.Model.Config;
namespace TorroRia.BLL.Models
{
    /// <summary>
    /// ComponentInfoModel info model.
    /// </summary>
    public class ComponentInfoModel : DownloadInfoConfig
    {
        #region Properties
     
        private bool isSelect { get; set; } 

        #endregion
    } 
}
