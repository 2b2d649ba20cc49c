using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Grouping
{
    /// <summary>
    /// A titled group that can be expanded and collapsed; IsExpandedChanged fires on each change.
    /// </summary>
    public class ElementGroup : Expander
    {
        static ElementGroup()
        {
            IsExpandedProperty.OverrideMetadata(typeof(ElementGroup),
                new FrameworkPropertyMetadata(OnIsExpandedChanged));
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            (d as ElementGroup).IsExpandedChanged?.Invoke(d, e);

        public event DependencyPropertyChangedEventHandler IsExpandedChanged;
    }
}
