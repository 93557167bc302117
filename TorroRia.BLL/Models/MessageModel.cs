/*
 * Gathers message code strings and message templates as constants; the templates hold a {0}
 * placeholder, in the style of string.Format, for the name of what was detected.
 */
namespace TorroRia.BLL.Models
{
    public class MessageModel
    {
        #region Information
        /// <summary>
        /// Information codes are six-digit strings, 100001 through 100011, compared as text rather
        /// than numbers; each constant's value equals the digits in its name.
        /// </summary>
        public const string Message_Code_100001 = "100001";
        public const string Message_Code_100002 = "100002";
        public const string Message_Code_100003 = "100003";
        public const string Message_Code_100004 = "100004";
        public const string Message_Code_100005 = "100005";
        public const string Message_Code_100006 = "100006";
        public const string Message_Code_100007 = "100007";
        public const string Message_Code_100008 = "100008";
        public const string Message_Code_100009 = "100009";
        public const string Message_Code_100010 = "100010";
        public const string Message_Code_100011 = "100011";
        #endregion

        #region Tip
        /// <summary>
        /// {0} is detected on this computer. The Setup will upgrade it to this selected version.
        /// </summary>
        public const string Message_Code_PowerServe_Upgrade_Info = "{0} is detected on this computer. The Setup will upgrade it to this selected version. You may uncheck PowerServer (PB Edition) to cancel the upgrade.";
        /// <summary>
        /// {0} is detected on this machine. You must remove this version before the installation.
        /// </summary>
        public const string Message_Code_PowerServe_Not_Install_Info = "{0} is detected on this machine. You must remove this version before the installation.";
        #endregion
    }
}
