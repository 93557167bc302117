/*
 * Reads a download-infos element whose repeated download-info children become DownloadInfoConfig
 * entries in document order. The list starts empty, so a document with no entries yields an empty
 * list rather than null. ToString passes the object to CommonUtil.GetAllFields.
 */
using TorroRia.Common.Util;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using static TorroRia.Common.Util.CommonUtil;

namespace TorroRia.Model.Config
{
    [Serializable]
    [XmlRoot(ElementName = "download-infos")]
    public class DownloadInfosConfig
    {

        private List<DownloadInfoConfig> downloadInfos = new List<DownloadInfoConfig>();
        public DownloadInfosConfig() { }

        [XmlElement(ElementName = "download-info")]
        public List<DownloadInfoConfig> DownloadInfos
        {
            get { return downloadInfos; }
            set { downloadInfos = value; }
        }

        public override string ToString()
        {
            return CommonUtil.GetAllFields(this);
        }
    }
}
