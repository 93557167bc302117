/*
 * Plain record of one PowerBuilder component's name, version, local install directory and download
 * path. It has no logic or serialization attributes.
 */
namespace TorroRia.Model.Component
{
    public  class PowerBuilder
    {

        /*
    * json文件中，  ComponentsConfig=》powerbuilder=》ComponentName
    * 配置文件中名称/本地安装名称： 
    * 
    */
        public string ComponentName { get; set; }

        /*
        * json文件中，  ComponentsConfig=》powerbuilder=》version
        * 版本号：  szVersion
        * 
        */
        public string version { get; set; }

        /*
        * 组件安装目录/本地安装目录
        * json文件中，  ComponentsConfig=》powerbuilder=》szDir
        * 本地程序安装目录 
        */
        public string szDir { get; set; }

        /*
         * 组件/安装程序下载地址
         * json文件中，  ComponentsConfig=》powerbuilder=》szPath
         * azure上下载地址： szPath => szDir => szVersion  
         * 
         */
        public string szPath { get; set; }

        /// <summary>
        /// Declared as an int, so an unset value reads as 0. ComponentParameters declares a
        /// property with the same name as a string.
        /// </summary>
        public int szSqlAnywhereDir { get; set; }
    }
}
