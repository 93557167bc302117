/*
 * Holds the installer's shared names as constants and read-only fields, along with a process-wide
 * table of open streams. The names cover configuration and setup file names, progress and log file
 * name templates, component and parameter keys, default paths, status texts and numeric codes.
 * Many names are templates with {0}-style placeholders that string.Format fills, and several are
 * built by joining other constants. The read-only path fields are computed once, the first time
 * the class is used, from the application's base directory. The stream table hands out a random
 * numeric string key from AddStream, and GetStream, GetWriter and RemoveStream take that key back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Collections;

using TorroRia.Common.Util;

namespace TorroRia.Common {
    /// <summary>
    /// Fields declared const are copied into calling assemblies at compile time, while static
    /// readonly fields are read at run time. Changing a const value therefore means rebuilding
    /// every assembly that references it.
    /// </summary>
    public sealed class Globals {
        /// <summary>
        /// The version has four dotted parts, with the build number in the third place, as 2203 in
        /// "11.0.2203.00". The package version further down puts the same build number in the
        /// fourth place instead.
        /// </summary>
        public const string publish_installer_version_2203 = "11.0.2203.00";

        public const string publish_installer_version_2082 = "11.0.2082.00";

        public const string publish_pb_version_2203 = "19.1.0.2203";

        /// <summary>
        /// These are two-letter product flags. The edition names further down begin with the pb and
        /// im flags followed by an underscore.
        /// </summary>
        public const string pb_flag = "pb";
        public const string im_flag = "im";
        public const string rs_flag = "rs";
        public const string sd_flag = "sd";

        /// <summary>
        /// These are bare file names. The *_CONFIG_FILE fields below join them onto a folder under
        /// the application's base directory.
        /// </summary>
        public static readonly string INDIVIDUAL_CONFIG = "torroria_indiv.config";
        public static readonly string TORRORIA_CONFIG = "torroria.config";
        public static readonly string TORRORIA_CUS_HIS_CONFIG = "torroria_cus_his.config";
        public static readonly string TORRORIA_PROXY_CONFIG = "proxy_setting.config";
        public static readonly string TORRORIAMODEL_CONFIG = "torroriaModel.config";
        public static readonly string TORRORIA_MR_MODEL_CONFIG = "torroriaMRModel.config";
        public static readonly string TORRORIAMODELREPLACE_CONFIG = "torroriaModelReplace.config";
        /// <summary>
        /// The path is built once, during type initialization, by plain concatenation: a base
        /// directory of C:\App\ gives C:\App\config\ followed by the file name. Static readonly
        /// fields initialize in declaration order, so INDIVIDUAL_CONFIG and the other bare names
        /// must stay above this block. If they were moved below, they would still be null here, and
        /// the path would end in config\ with no file name. No separator is added before config\,
        /// so the base directory's own trailing backslash is what separates the two.
        /// </summary>
        public static readonly string INDIVIDUA_CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory+@"config\"+INDIVIDUAL_CONFIG;
        public static readonly string TorroRia_CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory + @"config\" + TORRORIA_CONFIG;
        /// <summary>
        /// The three model files sit under Resource\model\ rather than config\. With a base of
        /// C:\App\ the prefix is C:\App\Resource\model\ followed by the file name.
        /// </summary>
        public static readonly string TorroRiaModel_CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory + @"Resource\model\" + TORRORIAMODEL_CONFIG;
        public static readonly string TorroRiaMRModel_CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory + @"Resource\model\" + TORRORIA_MR_MODEL_CONFIG;
        public static readonly string TorroRiaModelReplace_CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory + @"Resource\model\" + TORRORIAMODELREPLACE_CONFIG;
        public static readonly string TorroRia_CUS_HIS_CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory + @"config\" + TORRORIA_CUS_HIS_CONFIG;
        /// <summary>
        /// With a base directory of C:\App\ this yields C:\App\config\proxy_setting.config.
        /// </summary>
        public static readonly string TorroRia_PROXY_CONFIG_FILE = AppDomain.CurrentDomain.BaseDirectory + @"config\" + TORRORIA_PROXY_CONFIG;

        /// <summary>
        /// The process-name form has no extension, while the two file-name forms end in .exe and
        /// differ only by the -x86 suffix.
        /// </summary>
        public static readonly string Process_SNAPDEVELOP_NAME = "SnapDevelop";
        public static readonly string FILE_SNAPDEVELOP_NAME = "SnapDevelop.exe";
        public static readonly string FILE_SNAPDEVELOP_X86_NAME = "SnapDevelop-x86.exe";

        /// <summary>
        /// Each extension includes its leading dot, so a base name is joined with a plain +: "pkg"
        /// + COMPONENT_EXPAND_NAME gives "pkg.zip".
        /// </summary>
        public static readonly string COMPONENT_EXPAND_NAME = ".zip";
        public static readonly string README_EXPAND_NAME = ".txt";
        /// <summary>
        /// Each setup file has a working name, and some also have _tmp and _ori variants. Every
        /// variant keeps its working file's extension, .ini or .iss.
        /// </summary>
        public static readonly string SILENTINSTALL_TMP_FILE_NAME = "SilentInstall_tmp.ini";
        public static readonly string PBSETUP_TMP_FILE_NAME = "pbsetup_tmp.iss";
        public static readonly string IMSETUP_TMP_FILE_NAME = "imsetup_tmp.iss";
        public static readonly string SILENTINSTALL_FILE_NAME = "SilentInstall.ini";
        public static readonly string SILENTINSTALL_ORI_FILE_NAME = "SilentInstall_ori.ini";
        public static readonly string PBSETUP_FILE_NAME = "pbsetup.iss";
        public static readonly string PBSETUP_ORI_FILE_NAME = "pbsetup_ori.iss";
        public static readonly string IMSETUP_FILE_NAME = "imsetup.iss";
        public static readonly string CSSETUP_FILE_NAME = "sdsetup.iss";
        public static readonly string CSSETUP_ORI_FILE_NAME = "sdsetup_ori.iss";
        public static readonly string INSTALL_FILE_NAME = "SilentInstall.bat";
        public static readonly string IMINSTALL_FILE_NAME = "SilentInstall.bat";
        /// <summary>
        /// These sub-folder names contain no separators and are single path segments. For example,
        /// Path.Combine(root, INSTALL_PB_SUB_PATH) gives root\PBParam.
        /// </summary>
        public static readonly string INSTALL_PUBLIC_SUB_PATH = "Support";
        public static readonly string INSTALL_PB_SUB_PATH = "PBParam";
        public static readonly string INSTALL_SUB_PATH = "Param";
        public static readonly string INSTALL_IM_SUB_PATH = "IMParam";
        /// <summary>
        /// In a verbatim literal each doubled quote stands for one quote character. The value is
        /// therefore the 18-character text "ByWebInstaller=1", including both surrounding double
        /// quotes.
        /// </summary>
        public static readonly string INSTALL_PARAMETER_ByTorroRia = @"""ByWebInstaller=1""";
        public static readonly string INSTALL_PARAMETER_Individual = @"/norestart /quiet /repair";
        public static readonly string DOWNLOAD_SUB_PATH = "Package";
        public static readonly string INSTALLER_Log_PATH = "PribemexInstallLog";

        public const string pribemex_display_name = "Pribemex";
        public const string pb_display_name = "PowerBuilder";
        public const string im_display_name = "InfoMaker";
        public const string rs_display_name = "RapidSharp";
        public const string sd_display_name = "SnapDevelop";

        /// <summary>
        /// The escaped literals and the verbatim @ literals produce the same single-backslash
        /// paths. Each default product home is its Program Files root plus one more folder segment.
        /// </summary>
        public const string default_home_32_path = "C:\\Program Files (x86)";
        public const string pribemex_default_home_32_path = @"C:\Program Files (x86)\Pribemex";
        public const string default_home_64_path = "C:\\Program Files";
        public const string pribemex_default_home_64_path = @"C:\Program Files\Pribemex";
        /// <summary>
        /// default_path_flag_x86 matches the "(x86)" suffix that ends default_home_32_path. The
        /// "(x64)" flag appears in neither default home path.
        /// </summary>
        public const string default_path_flag_x86 = "(x86)";
        public const string default_path_flag_x64 = "(x64)";

        /// <summary>
        /// Progress file names are a component code, then "Progress", then ".ini": "PB" +
        /// "Progress" + ".ini" gives "PBProgress.ini". Names such as "PBMRProgress.ini" insert MR
        /// before "Progress".
        /// </summary>
        public static readonly string PROGRESS_PB_FILE_NAME = "PBProgress.ini";
        public static readonly string PROGRESS_IM_FILE_NAME = "IMProgress.ini";
        public static readonly string PROGRESS_PowerServer_FILE_NAME = "PSMProgress.ini";
        public static readonly string PROGRESS_Toolkit_FILE_NAME = "PSTProgress.ini";
        public static readonly string PROGRESS_WebComponent_FILE_NAME = "PSWCProgress.ini";
        public static readonly string PROGRESS_Help_FILE_NAME = "PSHProgress.ini";
        public static readonly string PROGRESS_CSharpIDE_FILE_NAME = "SDEVProgress.ini";
        public static readonly string PROGRESS_DWExport_FILE_NAME = "DWEXPProgress.ini";
        public static readonly string PROGRESS_PSMIG_FILE_NAME = "PSMIGProgress.ini";
        public static readonly string PROGRESS_SDSA_FILE_NAME = "SDSAProgress.ini";
        public static readonly string PROGRESS_RS_SD_FILE_NAME = "RSSDEVProgress.ini";
        public static readonly string PROGRESS_RS_DWCON_FILE_NAME = "RSDWEXPProgress.ini";
        public static readonly string PROGRESS_RS_PSMIG_FILE_NAME = "RSPSMIGProgress.ini";
        public static readonly string PROGRESS_MR_PB_FILE_NAME = "PBMRProgress.ini";
        public static readonly string PROGRESS_MR_IM_FILE_NAME = "IMMRProgress.ini";
        public static readonly string PROGRESS_MR_PowerServer_FILE_NAME = "PSMMRProgress.ini";
        public static readonly string PROGRESS_MR_Toolkit_FILE_NAME = "PSTMRProgress.ini";
        public static readonly string PROGRESS_MR_WebComponent_FILE_NAME = "PSWCMRProgress.ini";
        public static readonly string PROGRESS_MR_Help_FILE_NAME = "PSHMRProgress.ini";
        public static readonly string PROGRESS_MR_CSharpIDE_FILE_NAME = "SDEVMRProgress.ini";
        public static readonly string PROGRESS_MR_DWExport_FILE_NAME = "DWEXPProgress.ini";
        public static readonly string PROGRESS_MR_PSMIG_FILE_NAME = "PSMIGProgress.ini";
        public static readonly string PROGRESS_MR_TPG_FILE_NAME = "TPGProgress.ini";
        public static readonly string PROGRESS_MR_SDSA_FILE_NAME = "SDSAMRProgress.ini";
        public static readonly string PROGRESS_MR_SDRS_FILE_NAME = "SDRSMRProgress.ini";

        //Log type
        public static readonly string INSTALL_LOG_TYPE = "install";
        public static readonly string INSTALL_SUMMARY_LOG_TYPE = "summary";
        public static readonly string INSTALL_TEMP_LOG_TYPE = "temp";
        public static readonly string INSTALL_MR_LOG_TYPE = "mr";
        public static readonly string INSTALL_MR_SUMMARY_LOG_TYPE = "MR_summary";
        public static readonly string INSTALL_MR_TEMP_LOG_TYPE = "MR_temp";

        //Log info path
        public static readonly string INSTALL_LOG_PATH = "PribemexInstallLog";
        public static readonly string PROGRESS_LOG_PATH = "Progresslog";

        /// <summary>
        /// Each template takes one argument at {0}: string.Format(PB_INSTALL_LOG_FILE_NAME, "2203")
        /// gives "PB_2203_Install.log". The Summary and SilentInst forms differ only in the final
        /// word, and the MR forms add "_MR" before it.
        /// </summary>
        public static readonly string PB_INSTALL_LOG_FILE_NAME = "PB_{0}_Install.log";
        public static readonly string PB_INSTALL_SUMMARY_LOG_FILE_NAME = "PB_{0}_Summary.log";
        public static readonly string PB_INSTALL_TEMP_LOG_FILE_NAME = "PB_{0}_SilentInst.log";
        public static readonly string PB_INSTALL_MR_LOG_FILE_NAME = "PB_{0}_MR_Install.log";
        public static readonly string PB_INSTALL_MR_SUMMARY_LOG_FILE_NAME = "PB_{0}_MR_Summary.log";
        public static readonly string PB_INSTALL_MR_TEMP_LOG_FILE_NAME = "PB_{0}_MR_SilentInst.log";
        public static readonly string PSM_INSTALL_LOG_FILE_NAME = "PSM_{0}_Install.log";
        public static readonly string PSM_INSTALL_SUMMARY_LOG_FILE_NAME = "PSM_{0}_Summary.log";
        public static readonly string PSM_INSTALL_TEMP_LOG_FILE_NAME = "PSM_{0}_SilentInst.log";
        public static readonly string PSM_INSTALL_MR_LOG_FILE_NAME = "PSM_{0}_MR_Install.log";
        public static readonly string PSM_INSTALL_MR_SUMMARY_LOG_FILE_NAME = "PSM_{0}_MR_Summary.log";
        public static readonly string PSM_INSTALL_MR_TEMP_LOG_FILE_NAME = "PSM_{0}_MR_SilentInst.log";
        public static readonly string PST_INSTALL_LOG_FILE_NAME = "PST_{0}_Install.log";
        public static readonly string PST_INSTALL_SUMMARY_LOG_FILE_NAME = "PST_{0}_Summary.log";
        public static readonly string PST_INSTALL_TEMP_LOG_FILE_NAME = "PST_{0}_SilentInst.log";
        public static readonly string PST_INSTALL_MR_LOG_FILE_NAME = "PST_{0}_MR_Install.log";
        public static readonly string PST_INSTALL_MR_SUMMARY_LOG_FILE_NAME = "PST_{0}_MR_Summary.log";
        public static readonly string PST_INSTALL_MR_TEMP_LOG_FILE_NAME = "PST_{0}_MR_SilentInst.log";
        public static readonly string PSWC_INSTALL_LOG_FILE_NAME = "PSWC_{0}_Install.log";
        public static readonly string PSWC_INSTALL_SUMMARY_LOG_FILE_NAME = "PSWC_{0}_Summary.log";
        public static readonly string PSWC_INSTALL_TEMP_LOG_FILE_NAME = "PSWC_{0}_SilentInst.log";
        public static readonly string PSWC_INSTALL_MR_LOG_FILE_NAME = "PSWC_{0}_MR_Install.log";
        public static readonly string PSWC_INSTALL_MR_SUMMARY_LOG_FILE_NAME = "PSWC_{0}_MR_Summary.log";
        public static readonly string PSWC_INSTALL_MR_TEMP_LOG_FILE_NAME = "PSWC_{0}_MR_SilentInst.log";
        public static readonly string SDev_INSTALL_LOG_FILE_NAME = "SDEV_{0}_Install.log";
        public static readonly string SDev_INSTALL_SUMMARY_LOG_FILE_NAME = "SDEV_{0}_Summary.log";
        public static readonly string SDev_INSTALL_TEMP_LOG_FILE_NAME = "SDEV_{0}_SilentInst.log";
        public static readonly string SDev_INSTALL_MR_LOG_FILE_NAME = "SDEV_{0}_MR_Install.log";
        public static readonly string SDev_INSTALL_MR_SUMMARY_LOG_FILE_NAME = "SDEV_{0}_MR_Summary.log";
        public static readonly string SDev_INSTALL_MR_TEMP_LOG_FILE_NAME = "SDEV_{0}_MR_SilentInst.log";
        public static readonly string PSH_INSTALL_LOG_FILE_NAME = "PSH_{0}_Install.log";
        public static readonly string PSH_INSTALL_SUMMARY_LOG_FILE_NAME = "PSH_{0}_Summary.log";
        public static readonly string PSH_INSTALL_TEMP_LOG_FILE_NAME = "PSH_{0}_SilentInst.log";
        public static readonly string PSH_INSTALL_MR_LOG_FILE_NAME = "PSH_{0}_MR_Install.log";
        public static readonly string PSH_INSTALL_MR_SUMMARY_LOG_FILE_NAME = "PSH_{0}_MR_Summary.log";
        public static readonly string PSH_INSTALL_MR_TEMP_LOG_FILE_NAME = "PSH_{0}_MR_SilentInst.log";
        public static readonly string IM_INSTALL_LOG_FILE_NAME = "IM_{0}_Install.log";
        public static readonly string IM_INSTALL_SUMMARY_LOG_FILE_NAME = "IM_{0}_Summary.log";
        public static readonly string IM_INSTALL_TEMP_LOG_FILE_NAME = "IM_{0}_SilentInst.log";
        public static readonly string IM_INSTALL_MR_LOG_FILE_NAME = "IM_{0}_MR_Install.log";
        public static readonly string IM_INSTALL_MR_SUMMARY_LOG_FILE_NAME = "IM_{0}_MR_Summary.log";
        public static readonly string IM_INSTALL_MR_TEMP_LOG_FILE_NAME = "IM_{0}_MR_SilentInst.log";
        /// <summary>
        /// Unlike the groups above, DWEXP has only Install and SilentInst templates. PSMIG, TPG and
        /// SDSA have only an Install template, and each RS_ group has an Install and a Summary
        /// template.
        /// </summary>
        public static readonly string DWEXP_INSTALL_LOG_FILE_NAME = "DWEXP_{0}_Install.log";
        public static readonly string DWEXP_INSTALL_TEMP_LOG_FILE_NAME = "DWEXP_{0}_SilentInst.log";
        public static readonly string PSMIG_INSTALL_LOG_FILE_NAME = "PSMIG_{0}_Install.log";
        public static readonly string TPG_INSTALL_LOG_FILE_NAME = "TPG_{0}_Install.log";
        public static readonly string SA_SD_INSTALL_LOG_FILE_NAME = "SDSA_{0}_Install.log";
        public static readonly string RS_SD_INSTALL_LOG_FILE_NAME = "RS_SDEV_{0}_Install.log";
        public static readonly string RS_SD_INSTALL_SUMMARY_LOG_FILE_NAME = "RS_SDEV_{0}_Summary.log";
        public static readonly string RS_DWCON_INSTALL_LOG_FILE_NAME = "RS_NETDS_{0}_Install.log";
        public static readonly string RS_DWCON_INSTALL_SUMMARY_LOG_FILE_NAME = "RS_NETDS_{0}_Summary.log";
        public static readonly string RS_PSMIG_INSTALL_LOG_FILE_NAME = "RS_PSMIG_{0}_Install.log";
        public static readonly string RS_PSMIG_INSTALL_SUMMARY_LOG_FILE_NAME = "RS_PSMIG_{0}_Summary.log";

        public static readonly string PROGRESS_Key_Progress = "Progress";
        public static readonly string PROGRESS_Key_Status = "Status";
        /// <summary>
        /// Each takes one placeholder. For a label "Foo", Program_Name gives "FooInstaller" and
        /// Program_Path_Name gives "Foo Installer", differing only by the space.
        /// </summary>
        public const string Program_Name = "{0}Installer";
        public const string Program_Path_Name = "{0} Installer";


        public const string SYSTEM_PATH_X32 = "C:\\Program Files";

        /// <summary>
        /// These are UNC path templates with three placeholders, filled by string.Format in the
        /// order {0}, {1}, {2}. They differ only in the middle folder: Public, GA or MR.
        /// GA_TYPENAME and MR_TYPENAME are separate labels, "FULL" and "MR", not these folder
        /// names.
        /// </summary>
        public const string DWEXPORT_MD5_PATH = @"\\172.16.0.100\wwwroot\APB\{0}\Public\{1}\{2}";
        public const string GA_MD5_PATH = @"\\172.16.0.100\wwwroot\APB\{0}\GA\{1}\{2}";
        public const string MR_MD5_PATH = @"\\172.16.0.100\wwwroot\APB\{0}\MR\{1}\{2}";
        public const string GA_TYPENAME = "FULL";
        public const string MR_TYPENAME = "MR";

        public const string W3Wp_Program_Name = "w3wp";
        /// <summary>
        /// With "Foo" this gives "FooInstaller_setup", and appending SETUP_EXPAND_NAME gives
        /// "FooInstaller_setup.exe".
        /// </summary>
        public const string Update_Program_Name = "{0}Installer_setup";
        public const string UPDATE_RESULT_FILE_NAME = "updateResult.ini";
        public const string SETUP_EXPAND_NAME = ".exe";
        public const string ICONAND_NAME = "App.ico";
        public const string SHORTCUTAND_NAME = "TorroRia {0}.lnk";

        public static readonly string TorroRia_Version_Name = "version";
        public const string old_path_name = "TorroRia 2019";
        public static readonly string Config_version = "config.version";

        /// <summary>
        /// These are five distinct integer tags, 1 to 5. They are declared static readonly rather
        /// than const, so C# does not allow them as case labels in a switch statement.
        /// </summary>
        public static readonly int Version_Type_Major = 1;
        public static readonly int Version_Type_Build = 2;
        public static readonly int Version_Type_PB_Build = 3;
        public static readonly int Version_Type_Main_Major = 4;
        public static readonly int Version_Type_Min_Major = 5;
        public static readonly string update_result_key = "result";

        public const string MaxVESION_2020 = "12";
        public const string VESION_2020 = "2020";
        public const string PB_BETA2_VESION = "19.0.0.2002";
        public const string PROTOCOL_TYPE = "http";

        /// <summary>
        /// Version connect with build
        /// </summary>
        public const string VERSION_JOIN = "build_";

        /// <summary>
        /// Public 
        /// </summary>
        public const string PUBLIC_FOLDER = "Public";

        //Development Type
        public const string PS_TYPE_TITLE = "PowerScript Development";
        public const string IM_TYPE_TITLE = "Report Development";
        public const string C_TYPE_TITLE = "C# Migration & Development";
        public const string WEB_TYPE_TITLE = "Application Deployment";

        public const int Data_COLUMN = 2;

        public const string BUILD = "Build";
        public const string Process_Name_MSbuild = "MSBuild";
        public const string TEMP_EXTEND_NAME = ".tmp";
        public const string Sub_Path_Download_Cache = "cache";
        public const string Sub_Path_Install_Temp = "_temp";
        /// <summary>
        /// Both retry suffixes begin with an underscore, so "X" + Retry_Str_Suffix gives "X_retry"
        /// and "X" + Retry_hyperlink_Suffix gives "X_hyperlink".
        /// </summary>
        public const string Retry_Str_Suffix = "_retry";
        public const string Retry_hyperlink_Suffix = "_hyperlink";
        /// <summary>
        /// These are the numbers 32 and 64. The PLATFORM_NAME_* constants further down are the text
        /// forms "x86" and "x64".
        /// </summary>
        public const int Platform_32 = 32;
        public const int Platform_64 = 64;

        /// <summary>
        /// The update type codes are stored as strings, so a match needs the exact text "0" or "1";
        /// the int 0 is not equal to either of them.
        /// </summary>
        public const String UPDATE_TYPE_MAIN = "0";
        public const String UPDATE_TYPE_CONFIG = "1";
        public const string CONFIG_ZIP_NAME = "torroria_config";
        public const String CONFIG_SUB_PATH = "config";
        /// <summary>
        /// The dollar signs are part of the value itself.
        /// </summary>
        public const string OS_TYPE = "$os$";
        /// <summary>
        /// This is a custom DateTime format with a four-digit year, 24-hour HH and milliseconds
        /// fff. MM means month and mm means minutes, so the case of each letter matters if this is
        /// edited.
        /// </summary>
        public const string DATETIME_FORMATE = "yyyy-MM-dd HH:mm:ss.fff";

        public const string version_name = "version.txt";
        public const string tem_version_name = "temversion.txt";

        /// <summary>
        /// These are relative paths with no leading separator, unlike the *_DEFAULT_URL templates
        /// further down, which start with a backslash. In these regular literals, "\\" is a single
        /// backslash.
        /// </summary>
        public const string Snap_DWC_Sub_Moudle_Path = "modules\\SnapDevelop.DwExport\\SnapDevelop.DwExport.dll";
        public const string Snap_PSM_Sub_Moudle_Path = "modules\\PowerScript.Migrator\\PowerScript.Migrator.dll";

        public const string PLATFORM_NAME_32 = "x86";
        public const string PLATFORM_NAME_64 = "x64";
        public const string PRODUCT_BUILDFLAG_2019 = "2019";
        public const string PRODUCT_BUILDFLAG__2019R2 = "2019 R2";
        public const string PRODUCT_BUILDFLAG__2019R2_App = "2020";

        /// <summary>
        /// The index codes are strings "0" and "1", listed in the same order as the two build flags
        /// above.
        /// </summary>
        public const string PRODUCT_INDEX_2019 = "0";
        public const string PRODUCT_INDEX_2019R2 = "1";

        public const string PRODUCT_NAME_PB = "PowerBuilder";
        public const string PRODUCT_NAME_IM = "InfoMaker";
        public const string PRODUCT_NAME_RS = "RapidSharp";
        public const string PRODUCT_NAME_SD = "StandaloneSnapDevelop";
        public const string PRODUCT_NAME_RUN = "Runtime";

        /// <summary>
        /// Each edition name joins a lowercase prefix, an underscore and the edition: "pb_" +
        /// "Standard" gives "pb_Standard". The pb and im prefixes equal pb_flag and im_flag.
        /// </summary>
        public const string PRODUCT_EDITION_NAME_PB_UNIVERSAL = "pb_Universal";
        public const string PRODUCT_EDITION_NAME_PB_STANDARD = "pb_Standard";
        public const string PRODUCT_EDITION_NAME_PB_CLOUD = "pb_Cloud";
        public const string PRODUCT_EDITION_NAME_IM_STANDARD = "im_Standard";
        public const string PRODUCT_EDITION_NAME_RUN_STANDARD = "run_Standard";

        /// <summary>
        /// Several of these keys are joined with an underscore and a parameter name below to form
        /// component-qualified parameter keys.
        /// </summary>
        public const string COMPONENT_NAME_PB_IDE = "PowerBuilder";
        public const string COMPONENT_NAME_POWERSERVER_Mobile = "PowerServerMobile";
        public const string COMPONENT_NAME_Toolkit = "Toolkit";
        public const string COMPONENT_NAME_WebComponent = "WebComponent";
        public const string COMPONENT_NAME_Help = "Help";
        public const string COMPONENT_NAME_InfoMaker = "InfoMaker";
        public const string COMPONENT_NAME_Runtime = "Runtime";
        public const string COMPONENT_NAME_Snap = "SnapDevelop";

        public const string COMPONENT_NAME_DWExport = "DwExport";
        public const string COMPONENT_NAME_DwConverter = "DwConverter";

        public const string COMPONENT_NAME_ToolkitPackage = "toolkitpackage";
        public const string COMPONENT_NAME_Standalone_Snap = "SaSnapDevelop";
        public const string COMPONENT_NAME_Rapid_Snap = "RapidSnapDevelop";
        public const string COMPONENT_NAME_RS_DwConverter = "RsDwConverter";
        public const string COMPONENT_NAME_RS_SCRIPTMIGRATOR = "RsScriptMigrator";

        /// <summary>
        /// These versioned names start with the INDIVIDUAL_COMPONENT_* bases declared further down.
        /// "typescript31" is "typescript" + "31", and "netcoresdk21" is "netcoresdk" + "21".
        /// </summary>
        public const string COMPONENT_NAME_TypeScript31 = "typescript31";
        public const string COMPONENT_NAME_NetCoreSdk21 = "netcoresdk21";
        public const string COMPONENT_NAME_Netframework461Sdk = "netframework461sdk";

        public const string COMPONENT_NAME_SCRIPTMIGRATOR = "ScriptMigrator";

        /// <summary>
        /// Placed after a component code, these two produce the fixed progress names above: "IM" +
        /// "Progress" + ".ini" gives "IMProgress.ini".
        /// </summary>
        public const string ProgressFileSuffix = "Progress";
        public const string ProgressFileExt = ".ini";

        public const string COMPONENT_NAME_DwConverter_DisplayName = ".NET DataStore w/DataWindow Converter";

        /// <summary>
        /// In these regular literals "\\" is one backslash, so SHARE_DEFAULT_URL is the 7-character
        /// text \Shared. It follows a root directly: C:\Data + \Shared gives C:\Data\Shared.
        /// </summary>
        public const string SHARE_DEFAULT_URL = "\\Shared";
        public const string DOWNLOAD_DEFAULT_URL = "\\InstallPackages";

        /// <summary>
        /// Each template takes one argument at {0}:
        /// string.Format(COMPONENT_NAME_RUNTIME_DEFAULT_URL, "5") gives \Runtime 5. The RS_SNAP
        /// form nests one folder deeper than the SNAP form.
        /// </summary>
        public const string COMPONENT_NAME_TOOLKIT_DEFAULT_URL = "\\PowerServer {0}\\Toolkit";
        public const string COMPONENT_NAME_WEBCOMPONENT_DEFAULT_URL = "\\PowerServer {0}\\WebComponent";
        public const string COMPONENT_NAME_HELP_DEFAULT_URL = "\\PowerServer {0}\\Help";
        public const string COMPONENT_NAME_RUNTIME_DEFAULT_URL = "\\Runtime {0}";
        public const string COMPONENT_NAME_SNAP_DEFAULT_URL = "\\SnapDevelop {0}";
        public const string COMPONENT_NAME_RS_SNAP_DEFAULT_URL = "\\RapidSharp\\SnapDevelop {0}";

        /// <summary>
        /// "86" and "64" are only the digit parts. Prefixing "x" gives the PLATFORM_NAME_* values.
        /// </summary>
        public const string INDIVIDUAL_COMPONENT_32_NAME = "86";
        public const string INDIVIDUAL_COMPONENT_64_NAME = "64";
        public const string INDIVIDUAL_COMPONENT_FRAMEWORK_NAME = "netframework";
        public const string INDIVIDUAL_COMPONENT_CORE_NAME = "netcoresdk";
        public const string INDIVIDUAL_COMPONENT_TYPESCRIPT_NAME = "typescript";

        /// <summary>
        /// These are bare parameter names. The component-qualified forms below put a component key
        /// and an underscore in front of them.
        /// </summary>
        public const string COMPONENT_Param_NAME_szDir = "szDir";
        public const string COMPONENT_Param_NAME_szPath = "szPath";
        public const string COMPONENT_Param_NAME_szSqlAnywhereDir = "szSqlAnywhereDir";
        public const string COMPONENT_Param_NAME_WebSiteName = "WebSiteName";
        public const string COMPONENT_Param_NAME_WebSiteHome = "WebSiteHome";
        public const string COMPONENT_Param_NAME_WebSitePort = "WebSitePort";
        public const string COMPONENT_Param_NAME_InstallDemo = "InstallDemo";
        public const string COMPONENT_Param_NAME_SAENGPATH = "SAENGPATH";
        public const string COMPONENT_Param_NAME_AEMUserName = "AEMUserName";
        public const string COMPONENT_Param_NAME_AEMPassword = "AEMPassword";
        public const string COMPONENT_Param_NAME_ToolkitHome = "ToolkitHome";

        public const string COMPONENT_Param_NAME_PowerServer_type = "PowerServer_type";
        public const string COMPONENT_Param_NAME_PowerServer_name = "PowerServer_name";
        public const string COMPONENT_Param_NAME_PowerServer_port = "PowerServer_port";
        public const string COMPONENT_Param_NAME_WebServer_type = "WebServer_type";
        public const string COMPONENT_Param_NAME_WebServer_name = "WebServer_name";
        public const string COMPONENT_Param_NAME_WebServer_port = "WebServer_port";

        public const string COMPONENT_Param_NAME_WebHome = "WebHome";
        public const string COMPONENT_Param_NAME_HelpHome = "HelpHome";
        public const string COMPONENT_Param_NAME_RuntimeHome = "RuntimeHome";
        public const string COMPONENT_Param_NAME_SnapHome = "SnapHome";

        /// <summary>
        /// These are const concatenations, evaluated at compile time, so their declaration order
        /// does not matter, unlike the static readonly paths near the top. Each value is a
        /// component name, an underscore, then a parameter name.
        /// </summary>
        public const string POWERBUILDER_PARAM_NAME_SZDIR = "PowerBuilder_" + COMPONENT_Param_NAME_szDir;
        public const string POWERBUILDER_PARAM_NAME_SZPATH = "PowerBuilder_" + COMPONENT_Param_NAME_szPath;
        public const string POWERBUILDER_PARAM_NAME_SZSQLANYWHEREDIR = "PowerBuilder_" + COMPONENT_Param_NAME_szSqlAnywhereDir;
        public const string SNAPDEVELOP_PARAM_NAME_SZDIR = "SnapDevelop_" + COMPONENT_Param_NAME_szDir;
        public const string SNAPDEVELOP_PARAM_NAME_SZPATH = "SnapDevelop_" + COMPONENT_Param_NAME_szPath;

        public const string POWERSERVERMOBILE_PARAM_NAME_WEBSITENAME = COMPONENT_NAME_POWERSERVER_Mobile + "_" + COMPONENT_Param_NAME_WebSiteName;
        public const string POWERSERVERMOBILE_PARAM_NAME_AEMUSERNAME = COMPONENT_NAME_POWERSERVER_Mobile + "_" + COMPONENT_Param_NAME_AEMUserName;
        public const string POWERSERVERMOBILE_PARAM_NAME_INSTALLDEMO = COMPONENT_NAME_POWERSERVER_Mobile + "_" + COMPONENT_Param_NAME_InstallDemo;
        public const string POWERSERVERMOBILE_PARAM_NAME_SAENGPATH = COMPONENT_NAME_POWERSERVER_Mobile + "_" + COMPONENT_Param_NAME_SAENGPATH;
        public const string POWERSERVERMOBILE_PARAM_NAME_AEMPASSWORD = COMPONENT_NAME_POWERSERVER_Mobile + "_" + COMPONENT_Param_NAME_AEMPassword;
        public const string POWERSERVERMOBILE_PARAM_NAME_WEBSITEPORT = COMPONENT_NAME_POWERSERVER_Mobile + "_" + COMPONENT_Param_NAME_WebSitePort;
        public const string POWERSERVERMOBILE_PARAM_NAME_WEBSITEHOME = COMPONENT_NAME_POWERSERVER_Mobile + "_" + COMPONENT_Param_NAME_WebSiteHome;
        /// <summary>
        /// For example, TOOLKIT_PARAM_NAME_TOOLKITHOME evaluates to "Toolkit_ToolkitHome", and
        /// HELP_PARAM_NAME_HELPHOME evaluates to "Help_HelpHome".
        /// </summary>
        public const string TOOLKIT_PARAM_NAME_SAENGPATH = COMPONENT_NAME_Toolkit + "_" + COMPONENT_Param_NAME_SAENGPATH;
        public const string TOOLKIT_PARAM_NAME_TOOLKITHOME = COMPONENT_NAME_Toolkit + "_" + COMPONENT_Param_NAME_ToolkitHome;
        public const string WEBCOMPONENT_PARAM_NAME_WEBHOME = COMPONENT_NAME_WebComponent + "_" + COMPONENT_Param_NAME_WebHome;
        public const string HELP_PARAM_NAME_HELPHOME = COMPONENT_NAME_Help + "_" + COMPONENT_Param_NAME_HelpHome;
        public const string INFOMAKER_PARAM_NAME_SZDIR = COMPONENT_NAME_InfoMaker + "_" + COMPONENT_Param_NAME_szDir;
        public const string INFOMAKER_PARAM_NAME_SZPATH = COMPONENT_NAME_InfoMaker + "_" + COMPONENT_Param_NAME_szPath;
        public const string INFOMAKER_PARAM_NAME_SZSQLANYWHEREDIR = COMPONENT_NAME_InfoMaker + "_" + COMPONENT_Param_NAME_szSqlAnywhereDir;

        public const string COMPONENT_NAME_Main_Install_Package = "MainInstallPackage";
        public const string COMPONENT_NAME_MR_Main_Install_Package = "MRMainInstallPackage";

        /// <summary>
        /// The component type codes are the strings "1" to "7". Their declaration order is not
        /// numeric: "5" appears before "4".
        /// </summary>
        public const string ComponentType_Component = "1";
        public const string ComponentType_MainInstallPackage = "2";
        public const string ComponentType_MRComponent = "3";

        public const string ComponentType_MRMainInstallPackage = "5";

        public const string ComponentType_MRFUllComponent = "4";
        public const string ComponentType_Readme_Package = "6";
        public const string ComponentType_Individual_Component = "7";

        /// <summary>
        /// These progress file type values equal the codes of ComponentType_Component,
        /// ComponentType_MRComponent and ComponentType_Individual_Component: "1", "3" and "7".
        /// </summary>
        public const string Progress_File_Type_Full = "1";
        public const string Progress_File_Type_Mr = "3";
        public const string Progress_File_Type_Individual = "7";

        /// <summary>
        /// This holds the same "build_" text as VERSION_JOIN. Appending a build number gives a
        /// folder name such as "build_2203".
        /// </summary>
        public const string Sub_Path_Prifix = "build_";
        /// <summary>
        /// Both suffixes start with an underscore, so "Help" + Component_Name_Ga_Suffix gives
        /// "Help_GA".
        /// </summary>
        public const string Component_Name_Ga_Suffix = "_GA";
        public const string Component_Name_Mr_Suffix = "_MR";
        public const string Visible = "Visible";
        public const string Collapsed = "Collapsed";

        /// <summary>
        /// These are four distinct mode numbers starting at 1, so a zero value matches none of
        /// them.
        /// </summary>
        public const int DOWNLOAD_ONLY = 1;
        public const int DOWNLOAD_AND_INSTALLER = 2;
        public const int UPDATE = 3;
        public const int MODIFY = 4;

        /// <summary>
        /// The levels rise from OFF at 0 to DEBUG_DETAIL at 3, so numeric comparisons order them by
        /// detail: DEBUG (2) is greater than INFO (1).
        /// </summary>
        public const int LOG_LEVEL_OFF = 0;
        public const int LOG_LEVEL_INFO = 1;
        public const int LOG_LEVEL_DEBUG = 2;
        public const int LOG_LEVEL_DEBUG_DETAIL = 3;

        public const string PRODUCT_TOOLKIT_ADT = "Toolkit";
        public const string PRODUCT_WEB_COMPONENT = "Web Component";
        public const string PRODUCT_HELP = "Help";
        public const string PRODUCT_PB_DESCRIPTION = @"PowerBuilder IDE builds distributed, web, mobile, and client/server applications.";
        public const string PRODUCT_IM_DESCRIPTION = @"InfoMaker is a powerful, easy-to-use, reporting tool for creating sophisticated reports and forms without writing any SQL code.";

        public const string PB_VERSION_NO_17 = "17.0";
        public const string PB_VERSION_NO_126 = "12.6";
        public const string PB_VERSION_NO_125 = "12.5";

        /// <summary>
        /// download_unpack and download_no_unpack form a 1/0 flag pair. Among the path limits, the
        /// unpack limit (80) is below the download limit (180), and the install limit (50) is lower
        /// still.
        /// </summary>
        public const int download_unpack = 1;
        public const int download_no_unpack = 0;
        public const int download_path_maxlength = 180;
        public const int download_unpack_path_maxlength = 80;
        public const int install_path_maxlength = 50;

        //components installing status
        public const string Component_status_Preparing = "Preparing";
        /// <summary>
        /// The status texts run from Preparing through Installed, with each -ing stage followed by
        /// its -ed result. Only the Preparing identifier starts with a capital C, and C# names are
        /// case-sensitive.
        /// </summary>
        public const string component_status_Downloading = "Downloading";
        public const string component_status_Downloaded = "Downloaded";
        public const string component_status_Unpacking = "Unpacking";
        public const string component_status_Unpacked = "Unpacked";
        public const string component_status_Installing = "Installing";
        public const string component_status_Installed = "Installed";

        //log operate types
        public const string Log_Operate_Type_Download = "download";
        public const string Log_Operate_Type_Verify = "verify";
        public const string Log_Operate_Type_Install = "install";

        /// <summary>
        /// None of these process names carries an .exe extension. The first four equal Program_Name
        /// formatted with the matching display name, for example pb_display_name followed by
        /// "Installer".
        /// </summary>
        public const string process_pb = "PowerBuilderInstaller";
        public const string process_im = "InfoMakerInstaller";
        public const string process_rs = "RapidSharpInstaller";
        public const string process_sd = "SnapDevelopInstaller";
        public const string process_pribemex = "TorroRia";

        public const string WEBINSTLLER_LOG_FILE = "TorroRia.log";
        public const string WEBINSTLLER_DEV_LOG_FILE = "TorroRiaDev.log";
        public const string WEBINSTLLER_ERROR_LOG_FILE = "TorroRiaError.log";
        public const string WEBINSTLLER_DOWNLAOD_LOG_FILE = "TorroRiaDownload.log";

        /// <summary>
        /// The pattern accepts one or more ASCII letters, digits or underscores and nothing else.
        /// "user_1" matches, while "user-1" (with a hyphen) and an empty string do not.
        /// </summary>
        public const string AEM_USER_validate_regex = "^([a-z_A-Z0-9]+)$";
        public const string SUCCESS = "success";
        public const int SUCCESS_CODE = 0;
        public const int ERROR_CODE = -1;

        #region method

        /// <summary>
        /// Together with sealed, the private constructor stops any instance from being created.
        /// Every member is static, so callers go through the type name, as in
        /// Globals.LOG_LEVEL_INFO.
        /// </summary>
        private Globals() {
        }


        /// <summary>
        /// This process-wide table maps key strings to stream objects. Hashtable.Synchronized
        /// serializes each single Add, Remove and lookup call. It does not join a check and a later
        /// add into one step; the method-level lock on AddObjectToStreamMap covers that pair. The
        /// table only holds references, so removing an entry does not close the stream.
        /// </summary>
        private static readonly Hashtable outStream = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// One Random instance serves every caller. System.Random is not built for concurrent
        /// calls, and the only call to Next is inside the synchronized AddObjectToStreamMap.
        /// </summary>
        private static readonly Random seed = new Random((int)CommonUtil.CurrentTimeMillis());

        /// <summary>
        /// Registers a stream and returns its key string. Callers must keep the key, since it is
        /// the only handle that GetStream, GetWriter and RemoveStream accept.
        /// </summary>
        public static String AddStream(System.IO.Stream output) {
            return AddObjectToStreamMap(output);
        }

        /// <summary>
        /// MethodImplOptions.Synchronized on a static method locks on the Globals type object. Only
        /// one thread at a time can therefore generate a key and insert its entry.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.Synchronized)]
        private static String AddObjectToStreamMap(Object o) {
            // Next() returns a non-negative int below int.MaxValue, and the key is its decimal
            // text: 1234567 becomes "1234567". Keys are random, not sequential.
            String key = seed.Next().ToString();
            while (outStream.ContainsKey(key)) {
                key = seed.Next().ToString();
            }
            outStream.Add(key, o);
            return key;
        }

        /// <summary>
        /// The Hashtable indexer returns null for an unknown or removed key, and casting null to
        /// Stream succeeds. Callers therefore get null rather than an exception.
        /// </summary>
        public static Stream GetStream(String key) {
            return (Stream)outStream[key];
        }

        /// <summary>
        /// Reads the same table as GetStream but casts the entry to BinaryWriter. An unknown key
        /// also yields null here.
        /// </summary>
        public static BinaryWriter GetWriter(String key) {
            return (BinaryWriter)outStream[key];
        }
        /// <summary>
        /// Only drops the table entry; the stream is neither flushed nor closed, so whoever holds
        /// it still has to dispose it. Removing a key that is not present does nothing.
        /// </summary>
        public static void RemoveStream(String key) {
            outStream.Remove(key);
        }

        #endregion
    }
}
