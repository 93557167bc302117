/*
 * Plain holder for the inputs used when installing one component: name, selection flag, version,
 * target and download paths, plus database, web site, demo, account and server settings. It has no
 * logic, defaults or serialization attributes. Every string starts null and isSelect starts false
 * until a caller sets them.
 */
namespace TorroRia.Model.Component
{
    public class ComponentParameters
    {
        /*
    * 组件/程序
    * 产品说明中的具体组件： PackageConfig => packageName
    *          
    */
        public string ComponentName { get; set; }

        /*
         * 是否选择
         * 安装界面中，用户是否勾选该组件安装：InstallationOptionsPanel 
         * 
         */
        public bool isSelect { get; set; }

        /*
         * 组件/程序版本
         * 版本选择界面选择的版本号： CurrentPackageVN
         * 
         */
        public string version { get; set; }

        /*
        * 安装目录
        * 全局变量中的安装目录：MainInstallLocation
        * 
        */
        public string szDir { get; set; }

        /*
         * 组件/程序所在 Azure 上的地址url
         * url 需要拼接 根据安装选项所选择的内容
         * 产品说明中该组件对应的安装包名：PackageConfig => fileName
         */
        public string szPath { get; set; }

        /// <summary>
        /// A string here, while PowerBuilder declares a property with the same name as an int, so
        /// copying between the two needs a conversion.
        /// </summary>
        public string szSqlAnywhereDir { get; set; }

        public string SAENGPATH { get; set; }


        public string WebSiteName { get; set; }

        public string WebSitePort { get; set; }

        /*
         * 由 InstallationOptions 安装选项运算出的属性
         * 
         */
        public string InstallDemo { get; set; }//demo
        public string AEMUserName { get; set; }
        public string AEMPassword { get; set; }
        /// <summary>
        /// Server types, names and ports are all strings, so this class neither parses nor
        /// range-checks the port values.
        /// </summary>
        public string PowerServer_type { get; set; }
        public string PowerServer_name { get; set; }
        public string PowerServer_port { get; set; }
        public string WebServer_type { get; set; }
        public string WebServer_name { get; set; }
        public string WebServer_port { get; set; }
    }
}
