/*
 * Shows a configurable message dialog and reports which button closed it. The window is filled in
 * through its properties: texts, link, image and which buttons are visible. Each button handler
 * stores its own result and closes the window, so Result then tells the caller what was chosen.
 * The hyperlink handler opens the link's address and only logs a failure.
 */
namespace TorroRia.Custom {
    
    
    /// <summary>
    /// CustomMessageBoxWindow
    /// </summary>
    public partial class CustomMessageBoxWindow : System.Windows.Window {
        
        /// <summary>
        /// MessageBoxTitle.
        /// </summary>
        public string MessageBoxTitle { get; set; }

        /// <summary>
        /// MessageBoxText.
        /// </summary>
        public string MessageBoxText { get; set; }

        /// <summary>
        /// MessageBoxTextTwo.
        /// </summary>
        public string MessageBoxTextTwo { get; set; }

        /// <summary>
        /// Url.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// UrlText.
        /// </summary>
        public string UrlText { get; set; }

        /// <summary>
        /// ImagePath.
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// OkButtonVisibility.
        /// </summary>
        public System.Windows.Visibility OkButtonVisibility { get; set; }

        /// <summary>
        /// CancelButtonVisibility.
        /// </summary>
        public System.Windows.Visibility CancelButtonVisibility { get; set; }

        /// <summary>
        /// YesButtonVisibility.
        /// </summary>
        public System.Windows.Visibility YesButtonVisibility { get; set; }

        /// <summary>
        /// NoButtonVisibility.
        /// </summary>
        public System.Windows.Visibility NoButtonVisibility { get; set; }

        /// <summary>
        /// Result.
        /// </summary>
        public CustomMessageBoxResult Result { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomMessageBoxWindow()
        {
            InitializeComponent();
            // The window is its own data context, so bindings in its markup resolve against the
            // properties declared here.
            DataContext = this;
            // Every button starts collapsed; a caller must make the ones it needs visible, or the
            // dialog shows no buttons.
            OkButtonVisibility = System.Windows.Visibility.Collapsed;
            CancelButtonVisibility = System.Windows.Visibility.Collapsed;
            YesButtonVisibility = System.Windows.Visibility.Collapsed;
            NoButtonVisibility = System.Windows.Visibility.Collapsed;
            // None remains the result if the window closes by any route other than the four button
            // handlers below.
            Result = CustomMessageBoxResult.None;
        }
        
        private void DXRibbonWindow_Closed(object sender, System.EventArgs e)
        {
            Close();
        }

        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Result is set before Close, so it is already final by the time the window has
            // closed.
            Result = CustomMessageBoxResult.OK;
            Close();
        }

        private void YesButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.Yes;
            Close();
        }

        private void NoButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.No;
            Close();
        }

        private void CancelButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.Cancel;
            Close();
        }

        private void Hyperlink_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Starts a process whose file name is the link's absolute URI.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo((sender as System.Windows.Documents.Hyperlink).NavigateUri.AbsoluteUri));
            }
            catch (System.Exception ex)
            {
                // Any failure here is caught and only logged under the HeadLicense type, so the
                // exception never reaches the caller and the dialog stays open. This includes a
                // sender that is not a Hyperlink or a Hyperlink with no NavigateUri.
                Common.Log.Logger.LogInfo(typeof(HeadLicense), System.Reflection.MethodBase.GetCurrentMethod().Name, "",
                    Common.Util.CommonUtil.GetBeginMethodLog(System.Reflection.MethodBase.GetCurrentMethod().Name,
                    " link page fail:" + ex.Message));
            }
        }
    }
}
