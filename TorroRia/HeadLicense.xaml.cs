/*
 * A WPF license window that gates the next setup step behind an agreement checkbox. Checking or
 * unchecking the box enables or disables the continue button and swaps its colors. On load it
 * picks up the config, passes values to BaseUtil, points two hyperlinks at configured URLs and
 * warns when not running as administrator. Closing the window ends the whole process unless
 * continuing cleared isCloseProcess first.
 */
using TorroRia.BLL.Repository;
using TorroRia.Common.Log;
using TorroRia.Common.Util;
using TorroRia.Custom;
using TorroRia.Download;
using TorroRia.Model.Config;
using TorroRia.Utils;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;


namespace TorroRia
{
    /// <summary>
    /// HeadLicense.xaml 
    /// </summary>
    public partial class HeadLicense : Window
    {
        private TorroRiaConfigFacade configFacade;
        private TorroRiaConfig TorroRiaConfig;
        /// <summary>
        /// Starts true so that closing the window exits the application through Window_Closed; only
        /// Continues_Click clears it.
        /// </summary>
        public bool isCloseProcess = true;
        /// <summary>
        /// Read only in Window_Loaded, so a caller must set it before the window loads to get
        /// TorroRiaConfigFacade.Reload instead of GetInstance.
        /// </summary>
        public bool isReloadConfig = false;
        public string main_flag = "";
        public HeadLicense()
        {
            InitializeComponent();
        }

        private void CheckBox_Checked_login(object sender, RoutedEventArgs e)
        {
           
        }

        private void CheckBox_Unchecked_login(object sender, RoutedEventArgs e)
        {
           
        }
        private void CheckBox_Checked_agree(object sender, RoutedEventArgs e)
        {
            // These colors are the enabled state; Unchecked_agree and Window_Loaded set the
            // matching disabled pair.
            this.continues.IsEnabled = true;
            BrushConverter bc = new System.Windows.Media.BrushConverter();
            this.continues.Foreground = (Brush)bc.ConvertFrom("#FF000000");
            this.continues.Background = (Brush)bc.ConvertFrom("#FFE3E3E3");
        }

        private void CheckBox_Unchecked_agree(object sender, RoutedEventArgs e)
        {
           this.continues.IsEnabled = false;
            BrushConverter bc = new System.Windows.Media.BrushConverter();
            this.continues.Foreground = (Brush)bc.ConvertFrom("#FFA5AAAD");
            this.continues.Background = (Brush)bc.ConvertFrom("#FFFFFFFF");
        }

        private void Continues_Click(object sender, RoutedEventArgs e)
        {
            // Must be cleared before Close, because Close raises Window_Closed, which would
            // otherwise call Environment.Exit(0) and end the ProductEditon window just shown.
            isCloseProcess = false;
            ProductEditon productedition = new ProductEditon();
            productedition.Show();
            this.Close();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (isCloseProcess)
            {
                Environment.Exit(0);
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A failure to start the link is only logged, so the window stays usable.
                Process.Start(new ProcessStartInfo(((Hyperlink)sender).NavigateUri.AbsoluteUri));
            }
            catch (Exception ex)
            {
                Logger.LogInfo(typeof(HeadLicense), MethodBase.GetCurrentMethod().Name, "", CommonUtil.GetBeginMethodLog(MethodBase.GetCurrentMethod().Name, " link page fail:" + ex.Message));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (isReloadConfig)
            {
                configFacade = TorroRiaConfigFacade.Reload();
                TorroRiaConfig = configFacade.Config;
            }
            else
            {
                configFacade = TorroRiaConfigFacade.GetInstance();
                TorroRiaConfig = configFacade.Config;
            }
            BaseUtil.AddBeginMenu((App)System.Windows.Application.Current, TorroRiaConfig.ShortcutName);
            BaseUtil.OperateRegedit((App)System.Windows.Application.Current, TorroRiaConfig);
            // The Uri constructor throws on a value that is not a valid absolute URI, which would
            // stop Window_Loaded before the styling and administrator check below.
            nav_url.NavigateUri = new Uri(TorroRiaConfig.LicenseUrl);
            nav_url1.NavigateUri = new Uri(TorroRiaConfig.ThirdPartyUrl);
            // The Unchecked handler fires only on a change, so the disabled colors are applied
            // here for a button that starts disabled.
            if (!continues.IsEnabled)
            {
                BrushConverter bc = new System.Windows.Media.BrushConverter();
                this.continues.Foreground = (Brush)bc.ConvertFrom("#FFA5AAAD");
                this.continues.Background = (Brush)bc.ConvertFrom("#FFFFFFFF");
            }
            // This is only a notice; the window keeps loading after the message is dismissed.
            if (!CommonUtil.IsAdministrator())
            {
                CustomMessageBox.Show(BaseUtil.getResource("message_box_btn_label_title"), BaseUtil.getResource("message_box_alert_window_program_run"), CustomMessageBoxButton.OK, CustomMessageBoxIcon.Information);
            }

        }
    }
}
