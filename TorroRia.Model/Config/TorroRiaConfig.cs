/*
 * Root settings object that XmlSerializer reads from and writes to an torroria-config document.
 * XML tags come from the XmlElement attributes. DisplayName labels are what TypeDescriptor-based
 * views such as property grids show; properties without one show their property name. Most values
 * are plain strings for versions, link prefixes, help URLs, paths and names, and a few are int
 * flags and tunables. The nested sections and the product-version list start non-null, and field
 * initializers set defaults that survive whenever their elements are missing from the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using TorroRia.Common.Util;

namespace TorroRia.Model.Config
{
    /// <summary>
    /// The document root must match this name exactly; XmlSerializer throws
    /// InvalidOperationException for a document whose root element differs.
    /// </summary>
    [XmlRootAttribute(ElementName = "torroria-config")]
    [Serializable]
    public class TorroRiaConfig
    {
        private string hisVersion;

        /// <summary>
        /// The label is the raw field spelling hisVersion. It pairs with NewestVersion, and
        /// HisConfigVersion pairs the same way with NewestConfigVersion.
        /// </summary>
        [XmlElement(ElementName = "his-version")]
        [DisplayName("hisVersion")]
        public string HisVersion
        {
            get { return hisVersion; }
            set { hisVersion = value; }
        }
        private string newestVersion;

        /// <summary>
        /// The property is NewestVersion but the XML tag is new-version, so files must use that
        /// tag. Renaming the property does not change the stored name.
        /// </summary>
        [XmlElement(ElementName = "new-version")]
        [DisplayName("TorroRia Version")]
        public string NewestVersion
        {
            get { return newestVersion; }
            set { newestVersion = value; }
        }

        private string hisConfigVersion;

        [XmlElement(ElementName = "his-config-version")]
        public string HisConfigVersion
        {
            get { return hisConfigVersion; }
            set { hisConfigVersion = value; }
        }

        private string newestConfigVersion;

        [XmlElement(ElementName = "new-config-version")]
        [DisplayName("Config Version")]
        public string NewestConfigVersion
        {
            get { return newestConfigVersion; }
            set { newestConfigVersion = value; }
        }

        private string gaUrlPrefix;

        [XmlElement(ElementName = "ga-url-prefix")]
        [DisplayName("GA URL Prefix")]
        public string GaUrlPrefix
        {
            get { return gaUrlPrefix; }
            set { gaUrlPrefix = value; }
        }

        private string ebfUrlPrefix;

        /// <summary>
        /// The tag is ebf-url-prefix while the displayed label reads MR URL Prefix. Grids show the
        /// label, and the file uses the element name.
        /// </summary>
        [XmlElement(ElementName = "ebf-url-prefix")]
        [DisplayName("MR URL Prefix")]
        public string EbfUrlPrefix
        {
            get { return ebfUrlPrefix; }
            set { ebfUrlPrefix = value; }
        }

        private string publicUrlPrefix;

        [XmlElement(ElementName = "public-url-prefix")]
        [DisplayName("Public URL Prefix")]
        public string PublicUrlPrefix
        {
            get { return publicUrlPrefix; }
            set { publicUrlPrefix = value; }
        }


        /// <summary>
        /// The display bounds are stored as strings with no parsing or range check here, so a
        /// minimum above the maximum is not rejected by this class.
        /// </summary>
        private string displayMaxVersion;

        [XmlElement(ElementName = "display-max-version")]
        [DisplayName("Display Max Version")]
        public string DisplayMaxVersion
        {
            get { return displayMaxVersion; }
            set { displayMaxVersion = value; }
        }

        private string displayMinVersion;

        [XmlElement(ElementName = "display-min-version")]
        [DisplayName("Display Min Version")]
        public string DisplayMinVersion
        {
            get { return displayMinVersion; }
            set { displayMinVersion = value; }
        }

        private string innerVersion;

        [XmlElement(ElementName = "inner-version")]
        [DisplayName("Inner Version")]
        public string InnerVersion
        {
            get { return innerVersion; }
            set { innerVersion = value; }
        }

        private string pbMajorVersion;

        [XmlElement(ElementName = "pb-major-version")]
        [DisplayName("PB Major Version")]
        public string PbMajorVersion
        {
            get { return pbMajorVersion; }
            set { pbMajorVersion = value; }
        }


        private string psMajorVersion;

        [XmlElement(ElementName = "ps-major-version")]
        [DisplayName("PS Major Version")]
        public string PsMajorVersion
        {
            get { return psMajorVersion; }
            set { psMajorVersion = value; }
        }

        private string currentLanguage;

        [XmlElement(ElementName = "current-language")]
        [DisplayName("Current Language")]
        public string CurrentLanguage
        {
            get { return currentLanguage; }
            set { currentLanguage = value; }
        }
        
        /// <summary>
        /// A string rather than a bool, so the element may hold any text; nothing here interprets
        /// it.
        /// </summary>
        private string needLogin;

        [XmlElement(ElementName = "need-login")]
        public string NeedLogin
        {
            get { return needLogin; }
            set { needLogin = value; }
        }

        /// <summary>
        /// The install and download locations are plain strings, not checked as paths or for
        /// existence in this class.
        /// </summary>
        private string mainInstallLocation;

        [XmlElement(ElementName = "main-install-location")]
        [DisplayName("Install Location")]
        public string MainInstallLocation
        {
            get { return mainInstallLocation; }
            set { mainInstallLocation = value; }
        }

        private string downloadLocation;

        [XmlElement(ElementName = "download-location")]
        [DisplayName("Download Location")]
        public string DownloadLocation
        {
            get { return downloadLocation; }
            set { downloadLocation = value; }
        }

        private string licenseUrl;

        [XmlElement(ElementName = "license-url")]
        [DisplayName("License URL")]
        public string LicenseUrl
        {
            get { return licenseUrl; }
            set { licenseUrl = value; }
        }

        private string thirdPartyUrl;

        [XmlElement(ElementName = "third-party-url")]
        public string ThirdPartyUrl
        {
            get { return thirdPartyUrl; }
            set { thirdPartyUrl = value; }
        }

        private string purchaseOnlineUrl;

        [XmlElement(ElementName = "purchase-online-url")]
        [DisplayName("Purchase Online URL")]
        public string PurchaseOnlineUrl
        {
            get { return purchaseOnlineUrl; }
            set { purchaseOnlineUrl = value; }
        }

        private string powerBuilderUrl;

        [XmlElement(ElementName = "powerbuilder-url")]
        [DisplayName("PowerBuilder URL")]
        public string PowerBuilderUrl
        {
            get { return powerBuilderUrl; }
            set { powerBuilderUrl = value; }
        }


        private string infoMakerUrl;

        [XmlElement(ElementName = "infomaker-url")]
        [DisplayName("InfoMaker URL")]
        public string InfoMakerUrl
        {
            get { return infoMakerUrl; }
            set { infoMakerUrl = value; }
        }

        private string documentationUrl;

        [XmlElement(ElementName = "documentation-url")]
        [DisplayName("Documentation URL")]
        public string DocumentationUrl
        {
            get { return documentationUrl; }
            set { documentationUrl = value; }
        }


        private string pribemexUUrl;

        [XmlElement(ElementName = "pribemex-u-url")]
        [DisplayName("Pribemex-u URL")]
        public string PribemexUUrl
        {
            get { return pribemexUUrl; }
            set { pribemexUUrl = value; }
        }

        private string pribemexCommunityUrl;

        /// <summary>
        /// XML names are case-sensitive, so the capital C in pribemex-Community-url must appear
        /// exactly so in the file. Otherwise the element is not matched and the value stays null.
        /// </summary>
        [XmlElement(ElementName = "pribemex-Community-url")]
        [DisplayName("Pribemex-Community URL")]
        public string PribemexCommunityUrl
        {
            get { return pribemexCommunityUrl; }
            set { pribemexCommunityUrl = value; }
        }

        private string knowledgebaseUrl;

        [XmlElement(ElementName = "knowledgebase-url")]
        [DisplayName("knowledgebase URL")]
        public string KnowledgebaseUrl
        {
            get { return knowledgebaseUrl; }
            set { knowledgebaseUrl = value; }
        }

        private string pribemexSupportUrl;

        [XmlElement(ElementName = "pribemex-support-url")]
        [DisplayName("Pribemex-Support URL")]
        public string PribemexSupportUrl
        {
            get { return pribemexSupportUrl; }
            set { pribemexSupportUrl = value; }
        }

        private string privacyStatementUrl;

        [XmlElement(ElementName = "privacy-statement-url")]
        [DisplayName("Privacy-Statement URL")]
        public string PrivacyStatementUrl
        {
            get { return privacyStatementUrl; }
            set { privacyStatementUrl = value; }
        }

        private string pbReadmeUrl;

        [XmlElement(ElementName = "pb-readme-url")]
        [DisplayName("PB Readme URL")]
        public string PBReadmeUrl
        {
            get { return pbReadmeUrl; }
            set { pbReadmeUrl = value; }
        }

        private string imReadmeUrl;

        [XmlElement(ElementName = "im-readme-url")]
        [DisplayName("IM Readme URL")]
        public string IMReadmeUrl
        {
            get { return imReadmeUrl; }
            set { imReadmeUrl = value; }
        }

        private string otherReadmeUrl;

        [XmlElement(ElementName = "other-readme-url")]
        [DisplayName("Other Readme URL")]
        public string OtherReadmeUrl
        {
            get { return otherReadmeUrl; }
            set { otherReadmeUrl = value; }
        }

        private string troubleShooting;

        [XmlElement(ElementName = "trouble-shooting")]
        public string TroubleShooting
        {
            get { return troubleShooting; }
            set { troubleShooting = value; }
        }

        private string shortcutName;

        [XmlElement(ElementName = "shortcut-name")]
        [DisplayName("Shortcut Name")]
        public string ShortcutName
        {
            get { return shortcutName; }
            set { shortcutName = value; }
        }


        /// <summary>
        /// An int rather than a bool: the element text must parse as an integer such as 0 or 1.
        /// Text like true makes deserialization throw, and a missing element leaves 0.
        /// </summary>
        private int downloadIsUnpack;

        [XmlElement(ElementName = "download-is-unpack")]
        [DisplayName("Download Is Unpack")]
        public int DownloadIsUnpack
        {
            get { return downloadIsUnpack; }
            set { downloadIsUnpack = value; }
        }

        private int isDownloadMainPkg;

        [XmlElement(ElementName = "is-download-mainpkg")]
        [DisplayName("Is Download MainPkg")]
        public int IsDownloadMainPkg
        {
            get { return isDownloadMainPkg; }
            set { isDownloadMainPkg = value; }
        }

        private int isInstallerNewVersion;

        /// <summary>
        /// The tag has mixed case, is-Installer-New-Version, which a file must match exactly. Like
        /// the other flags it is an int and defaults to 0.
        /// </summary>
        [XmlElement(ElementName = "is-Installer-New-Version")]
        public int IsInstallerNewVersion
        {
            get { return isInstallerNewVersion; }
            set { isInstallerNewVersion = value; }
        }

        /// <summary>
        /// Kept as a bare int with no range check here, so any integer in the file is accepted.
        /// </summary>
        private int logLevel;

        [XmlElement(ElementName = "log-level")]
        [DisplayName("Log Level")]
        public int LogLevel
        {
            get { return logLevel; }
            set { logLevel = value; }
        }


        /// <summary>
        /// The 5000 default comes from the field initializer, which runs when XmlSerializer
        /// constructs the object, so it stands whenever install-interval-level is absent. The tag
        /// says level although the property says time.
        /// </summary>
        private int installIntervalTime = 5000;

        [XmlElement(ElementName = "install-interval-level")]
        [DisplayName("Install Interval Time")]
        public int InstallIntervalTime
        {
            get { return installIntervalTime; }
            set { installIntervalTime = value; }
        }

        /// <summary>
        /// The PB and IM unpack paths have no DisplayName, so grids label them with their property
        /// names.
        /// </summary>
        private string pbUnpackPath;

        [XmlElement(ElementName = "pb-unpack-path")]
        public string PbUnpackPath
        {
            get { return pbUnpackPath; }
            set { pbUnpackPath = value; }
        }

        private string imUnpackPath;

        [XmlElement(ElementName = "im-unpack-path")]
        public string ImUnpackPath
        {
            get { return imUnpackPath; }
            set { imUnpackPath = value; }
        }

        /// <summary>
        /// A document without retry-time keeps the initializer value 3. An explicit 0 or negative
        /// value is stored as given, with no check.
        /// </summary>
        private int retryTime = 3;

        [XmlElement(ElementName = "retry-time")]
        [DisplayName("Retry Time")]
        public int RetryTime
        {
            get { return retryTime; }
            set { retryTime = value; }
        }

        /// <summary>
        /// Initialized so that a document without a products element still yields a non-null
        /// section. When the element is present, XmlSerializer builds a new instance and assigns it
        /// through the setter, replacing this default.
        /// </summary>
        private ProductsConfig products = new ProductsConfig();

        [XmlElement(ElementName = "products")]
        public ProductsConfig Products
        {
            get { return products; }
            set { products = value; }
        }

        /// <summary>
        /// The product-editions and individual-components sections follow the same rule: non-null
        /// by default, and replaced by a freshly built instance only when their element appears.
        /// </summary>
        private ProductEditionsConfig productEditions = new ProductEditionsConfig();

        [XmlElement(ElementName = "product-editions")]
        public ProductEditionsConfig ProductEditions
        {
            get { return productEditions; }
            set { productEditions = value; }
        }

        private IndividualComponentsConfig individualComponents = new IndividualComponentsConfig();

        [XmlElement(ElementName = "individual-components")]
        public IndividualComponentsConfig IndividualComponents
        {
            get { return individualComponents; }
            set { individualComponents = value; }
        }

        private UpdateConfig updateConfig = new UpdateConfig();

        [XmlElement(ElementName = "update")]
        public UpdateConfig UpdateConfig
        {
            get { return updateConfig; }
            set { updateConfig = value; }
        }

        /// <summary>
        /// Non-null by default. XmlSerializer adds each product-version element to the existing
        /// list, so a document with none yields an empty list rather than null.
        /// </summary>
        private List<ProductVersionConfig> productVersions = new List<ProductVersionConfig>();
        /// <summary>
        /// XmlElement on a list writes each item as its own product-version element directly under
        /// the root, with no wrapper element, unlike the wrapper types above. The attribute still
        /// applies to the property despite the blank line after it.
        /// </summary>
        [XmlElement(ElementName = "product-version")]

        public List<ProductVersionConfig> ProductVersions
        {
            get { return productVersions; }
            set { productVersions = value; }
        }
    }
}
