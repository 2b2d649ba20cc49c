using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.GeometryButton
{
    /// <summary>
    /// A button showing an icon drawn from path markup (e.g. "M3,3H21V21H3Z"), beside its content.
    /// The template (Resources/ControlTemplates.xaml) hides the icon while Geometry is null.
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
