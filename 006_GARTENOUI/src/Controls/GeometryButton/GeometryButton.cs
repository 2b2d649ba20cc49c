using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.GeometryButton
{
    /// <summary>
    /// A button showing an icon drawn from path markup (e.g. "M19,3H5..."), beside its content.
    /// The template (App.xaml) hides the icon while Geometry is null.
    /// </summary>
    public class GeometryButton : Button
    {
        public static readonly DependencyProperty GeometryProperty =
            DependencyProperty.Register("Geometry", typeof(string), typeof(GeometryButton),
                new PropertyMetadata(null));

        public string Geometry
        {
            get => (string)GetValue(GeometryProperty);
            set => SetValue(GeometryProperty, value);
        }
    }
}
