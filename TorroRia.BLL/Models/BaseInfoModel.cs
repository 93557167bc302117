using TorroRia.Common;
using TorroRia.Model.Config;

namespace TorroRia.BLL.Models
{
    /// <summary>
    /// BaseInfoModel info model.
    /// </summary>
    public class BaseInfoModel : DownloadBaseInfoConfig
    {   
    }
}
