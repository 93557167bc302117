/*
 * Record of one installed component: its name, version, install and shared paths, language, build
 * flag, and a platform code held as an int. The class has no logic or validation.
 */
using System;

namespace TorroRia.Model.Component
{
    public class Install_Component_Information
    {
        public String ComponetName { get; set; }
        public String Version { get; set; }
        public String InstallPath { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        public String Language { get; set; }
        public String InstallSharePath { get; set; }
        /// <summary>
        /// buildFlag   cr_,这个值暂时不用。
        /// </summary>
        public String BuildFlag { get; set; }
        /// <summary>
        /// 平台信息 win 64，win 32，linux
        /// </summary>
        public int PlatForm { get; set; }
    }
}
