using System.Windows.Controls;

namespace TorroRia.Custom
{
    /// <summary>The busy indicator that the update window shows while it works: an indeterminate progress bar.</summary>
    public class ProgressBarControl : UserControl
    {
        public ProgressBarControl()
        {
            Content = new ProgressBar { IsIndeterminate = true, Height = 10 };
        }
    }
}
