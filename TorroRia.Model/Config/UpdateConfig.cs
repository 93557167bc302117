/*
 * Holds the self-update settings read from an update element: the update URL, the names of the
 * update program, its config file and its main program, and a content text. Each property maps to
 * one child element. The DisplayName attributes give readable labels to components that read
 * System.ComponentModel metadata. Nothing validates the values, and all five stay null when their
 * elements are absent.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace TorroRia.Model.Config
{
    /// <summary>
    /// Serializable matters only to runtime serializers; XmlSerializer is steered by XmlRoot and
    /// the member attributes.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "update")]
    public  class UpdateConfig
    {
        private String updateUrl;

        [XmlElement(ElementName = "update-url")]
        [DisplayName("Update URL")]
        public String UpdateUrl
        {
            get { return updateUrl; }
            set { updateUrl = value; }
        }
        private String updateProgramName;

        [XmlElement(ElementName = "update-program-name")]
        [DisplayName("Update Program Name")]
        public String UpdateProgramName
        {
            get { return updateProgramName; }
            set { updateProgramName = value; }
        }
        private String updateConfigFileName;

        [XmlElement(ElementName = "update-config-file-name")]
        [DisplayName("Update Config File Name")]
        public String UpdateConfigFileName
        {
            get { return updateConfigFileName; }
            set { updateConfigFileName = value; }
        }
        private String updateMainName;

        [XmlElement(ElementName = "update-main-name")]
        [DisplayName("Update Main Name")]
        public String UpdateMainName
        {
            get { return updateMainName; }
            set { updateMainName = value; }
        }

        private String updateContent;

        [XmlElement(ElementName = "update-content")]
        [DisplayName("Update Content")]
        public String UpdateContent
        {
            get { return updateContent; }
            set { updateContent = value; }
        }

    }
}
