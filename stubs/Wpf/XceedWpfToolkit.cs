// Stand-in for the Xceed WPF toolkit (Xceed.Wpf.Toolkit), which the package registry does not serve:
// only the MaterialCheckBox that the windows use, and the Licenser that App sets. Not the toolkit.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    /// <summary>A CheckBox with the colour properties that the markup sets; the check mark takes CheckMarkBrush.</summary>
    public class MaterialCheckBox : CheckBox
    {
        public static readonly DependencyProperty CheckMarkBrushProperty =
            DependencyProperty.Register("CheckMarkBrush", typeof(Brush), typeof(MaterialCheckBox));
        public static readonly DependencyProperty MaterialAccentProperty =
            DependencyProperty.Register("MaterialAccent", typeof(Brush), typeof(MaterialCheckBox));
        public static readonly DependencyProperty MaterialForegroundProperty =
            DependencyProperty.Register("MaterialForeground", typeof(Brush), typeof(MaterialCheckBox));

        public Brush CheckMarkBrush
        {
            get { return (Brush)GetValue(CheckMarkBrushProperty); }
            set { SetValue(CheckMarkBrushProperty, value); }
        }

        public Brush MaterialAccent
        {
            get { return (Brush)GetValue(MaterialAccentProperty); }
            set { SetValue(MaterialAccentProperty, value); }
        }

        public Brush MaterialForeground
        {
            get { return (Brush)GetValue(MaterialForegroundProperty); }
            set { SetValue(MaterialForegroundProperty, value); }
        }
    }
}
