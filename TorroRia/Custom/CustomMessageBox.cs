/*
 * Builds and shows a modal CustomMessageBoxWindow from a title, message text, an icon choice and a
 * button set, then returns the Result the window holds once it has closed. All three Show
 * overloads follow the same steps: create the window, set its owner and text, map the icon enum to
 * an image path, switch on the requested buttons, and block in ShowDialog. The first and third use
 * the application's main window as owner. The second takes its owner from the caller, and the
 * third also passes a second text line plus a link address and link text. The icon and button
 * mappings are written out in each overload, so a change to either must be made in all three.
 */
using System.Windows;

namespace TorroRia.Custom
{
    /// <summary>
    /// 说明：通用MessageBox类
    /// </summary>
    public class CustomMessageBox
    {
        /// <summary>
        /// 显示指定提示消息的消息框，指定按钮主题，指定标题内容和图标
        /// </summary>
        /// <param name="messageBoxText">提示信息</param>
        /// <param name="messageBoxButton">按钮</param>
        /// <param name="messageBoxImage">图标</param>
        /// <returns>CustomMessageBoxResult</returns>
        public static CustomMessageBoxResult Show(string messageBoxTitle, string messageBoxText, CustomMessageBoxButton messageBoxButton, CustomMessageBoxIcon messageBoxImage)
        {
            // A new window is created on every call and nothing is reused between calls, so each
            // dialog starts from the window's own default property values.
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow();
            // The owner is the application's main window, not whichever window happens to be
            // active. A caller that needs a different owner uses the overload that takes a Window.
            customMessageBox.Owner = Application.Current.MainWindow;
            customMessageBox.MessageBoxTitle = messageBoxTitle;
            customMessageBox.MessageBoxText = messageBoxText;
            // Only the four listed icons set ImagePath. Any other enum value matches no case and
            // leaves ImagePath at whatever the window already holds. The paths are relative
            // strings that the window resolves; nothing here checks them.
            switch (messageBoxImage)
            {
                case CustomMessageBoxIcon.Question:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_question.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Error:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_error.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Warning:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_warning.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Information:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_information.PNG";
                        break;
                    }

            }

            // Each case only switches buttons on, and buttons it does not name keep the window's
            // own default visibility. For example, YesNo makes the Yes and No buttons visible and
            // leaves OK and Cancel as they were.
            switch (messageBoxButton)
            {
                case CustomMessageBoxButton.OK:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.OKCancel:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        customMessageBox.CancelButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.YesNo:
                    {
                        customMessageBox.YesButtonVisibility = Visibility.Visible;
                        customMessageBox.NoButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.YesNoCancel:
                    {
                        customMessageBox.YesButtonVisibility = Visibility.Visible;
                        customMessageBox.NoButtonVisibility = Visibility.Visible;
                        customMessageBox.CancelButtonVisibility = Visibility.Visible;
                        break;
                    }
                // Any button value not listed above, such as an out-of-range integer cast to the
                // enum, falls back to a single OK button. This way every branch makes at least one
                // button visible.
                default:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        break;
                    }
            }
            // ShowDialog is modal and blocks this call until the window closes, which is why
            // Result can be read on the next line.
            customMessageBox.ShowDialog();

            // Result is whatever the window set before closing. This method neither translates nor
            // defaults it.
            return customMessageBox.Result;
        }

        /// <summary>
        /// 显示指定提示消息的消息框，指定按钮主题，指定标题内容和图标
        /// </summary>
        /// <param name="owener">指定当前窗口 RapidMetroWindow</param>
        /// <param name="messageBoxText">提示信息</param>
        /// <param name="messageBoxButton">按钮</param>
        /// <param name="messageBoxImage">图标</param>
        /// <returns>CustomMessageBoxResult</returns>
        public static CustomMessageBoxResult Show(Window owener, string messageBoxTitle, string messageBoxText, CustomMessageBoxButton messageBoxButton, CustomMessageBoxIcon messageBoxImage)
        {
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow();
            // The caller's window becomes the owner. This is the only difference from the first
            // overload, for dialogs that must belong to a window other than the main one.
            customMessageBox.Owner = owener;
            customMessageBox.MessageBoxTitle = messageBoxTitle;
            customMessageBox.MessageBoxText = messageBoxText;
            // Same icon mapping as the first overload; an unlisted icon value again leaves
            // ImagePath unchanged.
            switch (messageBoxImage)
            {
                case CustomMessageBoxIcon.Question:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_question.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Error:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_error.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Warning:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_warning.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Information:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_information.PNG";
                        break;
                    }

            }

            switch (messageBoxButton)
            {
                case CustomMessageBoxButton.OK:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.OKCancel:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        customMessageBox.CancelButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.YesNo:
                    {
                        customMessageBox.YesButtonVisibility = Visibility.Visible;
                        customMessageBox.NoButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.YesNoCancel:
                    {
                        customMessageBox.YesButtonVisibility = Visibility.Visible;
                        customMessageBox.NoButtonVisibility = Visibility.Visible;
                        customMessageBox.CancelButtonVisibility = Visibility.Visible;
                        break;
                    }
                default:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        break;
                    }
            }
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }

        /// <summary>
        /// 显示指定提示消息的消息框，指定按钮主题，指定标题内容和图标
        /// </summary>
        /// <param name="messageBoxText">提示信息</param>
        /// <param name="messageBoxTextTwo">提示信息二</param>
        /// <param name="url">链接地址</param>
        /// <param name="urlText">链接文字</param>
        /// <param name="messageBoxButton">按钮</param>
        /// <param name="messageBoxImage">图标</param>
        /// <returns>CustomMessageBoxResult</returns>
        public static CustomMessageBoxResult Show(string messageBoxTitle, string messageBoxText, string messageBoxTextTwo, string url, string urlText, CustomMessageBoxButton messageBoxButton, CustomMessageBoxIcon messageBoxImage)
        {
            CustomMessageBoxWindow customMessageBox = new CustomMessageBoxWindow();
            customMessageBox.Owner = Application.Current.MainWindow;
            customMessageBox.MessageBoxTitle = messageBoxTitle;
            customMessageBox.MessageBoxText = messageBoxText;
            // The link address, link text and second message line are only stored on the window.
            // How they are displayed, and what happens with the link, is up to the window.
            customMessageBox.Url = url;
            customMessageBox.UrlText = urlText;
            customMessageBox.MessageBoxTextTwo = messageBoxTextTwo;
            switch (messageBoxImage)
            {
                case CustomMessageBoxIcon.Question:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_question.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Error:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_error.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Warning:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_warning.PNG";
                        break;
                    }
                case CustomMessageBoxIcon.Information:
                    {
                        customMessageBox.ImagePath = "../Resource/image/icon_information.PNG";
                        break;
                    }

            }

            // Same button mapping as the other two overloads, including the OK-only fallback in
            // the default case.
            switch (messageBoxButton)
            {
                case CustomMessageBoxButton.OK:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.OKCancel:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        customMessageBox.CancelButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.YesNo:
                    {
                        customMessageBox.YesButtonVisibility = Visibility.Visible;
                        customMessageBox.NoButtonVisibility = Visibility.Visible;
                        break;
                    }
                case CustomMessageBoxButton.YesNoCancel:
                    {
                        customMessageBox.YesButtonVisibility = Visibility.Visible;
                        customMessageBox.NoButtonVisibility = Visibility.Visible;
                        customMessageBox.CancelButtonVisibility = Visibility.Visible;
                        break;
                    }
                default:
                    {
                        customMessageBox.OkButtonVisibility = Visibility.Visible;
                        break;
                    }
            }
            customMessageBox.ShowDialog();

            return customMessageBox.Result;
        }
    }
}
