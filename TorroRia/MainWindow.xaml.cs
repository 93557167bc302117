/*
 * Shows the localized login-failure message from application resources when its button is clicked;
 * it holds no other logic.
 */
using System.Windows;

namespace TorroRia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Application.Current.FindResource("error_msg_login_user_password_fail").ToString());
        }
    }
}
