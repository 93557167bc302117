/*
 * Event handlers for the controls of a templated window: dragging it, closing it, minimizing it
 * and toggling it between normal and maximized. Each handler finds its window through the sender's
 * TemplatedParent, so it only works for elements placed inside a Window's control template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorroRia.Resource.Style
{
    /// <summary>
    /// MetroWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MetroWindow : ResourceDictionary
    {
        private void CustomWindow_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            // DragMove throws unless the left mouse button is down, so the drag starts only while
            // it is pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
                window.DragMove();
        }

        private void CustomWindowBtnClose_Click(object sender, RoutedEventArgs e)
        {
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            window.Close();
            // Closing any window other than DownloadAndInstallTwo ends the whole process at once
            // with exit code 0. Closing DownloadAndInstallTwo only closes that window.
            if(!(window is DownloadAndInstallTwo))
            {
                Environment.Exit(0);
            }
        }

        private void CustomMessageBoxWindowBtnClose_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the main close handler, this one only closes the dialog and leaves the
            // process running.
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            window.Close();
        }

        private void CustomWindowBtnMinimized_Click(object sender, RoutedEventArgs e)
        {
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            window.WindowState = WindowState.Minimized;
        }

        private void CustomWindowBtnMaxNormal_Click(object sender, RoutedEventArgs e)
        {
            StackPanel spContent = new StackPanel();
            Image imgRestore = new Image();
            Image imgMaximized = new Image();
            // The button's content must be a StackPanel of Image elements. The image tagged "1" is
            // shown in the normal state, and any other image is shown when maximized. If either
            // kind is missing, the placeholder Image created above is toggled instead, so nothing
            // visible changes for it.
            spContent = (StackPanel)((Button)sender).Content;
            foreach (var item in spContent.Children)
            {
                if (((Image)(item)).Tag.ToString()=="1")
                {
                    imgRestore = (Image)item;
                }
                else
                {
                    imgMaximized = (Image)item;
                }
            }
            //SystemParameters.WorkArea获取可见界面的宽、高，不包括状态栏。
            var window = (Window)((FrameworkElement)sender).TemplatedParent;
            if (window.WindowState == WindowState.Maximized)
            {
                window.WindowState = WindowState.Normal;
                VisibleHide(imgRestore, imgMaximized);
            }
            else
            {
                // The maximum size is capped to the work area before maximizing so the window does
                // not cover the taskbar. These caps stay in place after the window is restored.
                window.MaxWidth = SystemParameters.WorkArea.Width;
                window.MaxHeight = SystemParameters.WorkArea.Height;
                window.WindowState = WindowState.Maximized;
                VisibleHide(imgMaximized, imgRestore);
            }
        }

        private void VisibleHide(Image imgA,Image imgB)
        {
            imgA.Visibility = Visibility.Visible;
            // Hidden, unlike Collapsed, keeps the image's layout space, so the button does not
            // resize when the icons swap.
            imgB.Visibility = Visibility.Hidden;
        }
    }
}
