/*
 * Pairs a download base-info block with a download-info collection for one user control. The
 * fields have no initializers, so the constructor's null checks always pass and both properties
 * start as fresh empty instances. The setters accept any value, null included, with no check.
 */
using TorroRia.Model.Config;

namespace TorroRia.Model.Component
{
   public class UserControlInfo
    {
        private DownloadBaseInfoConfig downloadBaseInfoConfig;
        private DownloadInfosConfig downloadInfos;
        public UserControlInfo()
        {
            if (downloadBaseInfoConfig == null)
            {
                downloadBaseInfoConfig = new DownloadBaseInfoConfig();
            }
            if (downloadInfos == null)
            {
                downloadInfos = new DownloadInfosConfig();
            }
        }
        public DownloadBaseInfoConfig DownloadBaseInfoConfig
        {
            get
            {
                return downloadBaseInfoConfig;
            }

            set
            {
                downloadBaseInfoConfig = value;
            }
        }

        public DownloadInfosConfig DownloadInfos
        {
            get
            {
                return downloadInfos;
            }

            set
            {
                downloadInfos = value;
            }
        }
    }
}
