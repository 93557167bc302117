/*
 * Holds download history for the torroria-his-config XML document: one base-info block and a
 * collection of download entries. DownloadBaseInfo has no initializer, so it stays null when its
 * element is absent, while DownloadInfos starts as an empty instance.
 */
using System;
using System.Xml.Serialization;
using TorroRia.Common.Util;

namespace TorroRia.Model.Config
{
    [XmlRootAttribute(ElementName = "torroria-his-config")]
    [Serializable]
    public class TorroRiaHistoryConfig
    {
        private DownloadBaseInfoConfig downloadBaseInfo;

        [XmlElement(ElementName = "download-base-info")]
        public DownloadBaseInfoConfig DownloadBaseInfo
        {
            get { return downloadBaseInfo; }
            set { downloadBaseInfo = value; }
        }

        private DownloadInfosConfig downloadInfos = new DownloadInfosConfig();

        [XmlElement(ElementName = "download-infos")]
        public DownloadInfosConfig DownloadInfos
        {
            get { return downloadInfos; }
            set { downloadInfos = value; }
        }
        /// <summary>
        /// The text form comes entirely from CommonUtil.GetAllFields, called with this instance.
        /// </summary>
        public override string ToString()
        {
            return CommonUtil.GetAllFields(this);
        }
    }
}
