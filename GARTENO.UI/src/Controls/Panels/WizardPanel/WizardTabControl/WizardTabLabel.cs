/*
 * Defines a header-label control for a template to bind to, with four dependency properties: a
 * circle brush, the circle's visibility, a description string and a value string. It has no
 * behaviour of its own. The class is declared without an access modifier, so it is internal to
 * this assembly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GARTENO.UI.Controls.Panels.WizardPanel.WizardTabControl
{
    /// <summary>
    /// This is the private/protected, not accesible properties for the WizardTabControl. It is used
    /// in the header-label.
    /// </summary>
    class WizardTabLabel : Control
    {
        /// <summary>
        /// Defaults to the shared Brushes.Black instance.
        /// </summary>
        public static readonly DependencyProperty CircleColorProperty =
            DependencyProperty.Register(
            "CircleColor",
            typeof(Brush),
            typeof(WizardTabLabel),
            new PropertyMetadata(Brushes.Black)
            );

        /// <summary>
        /// The circle starts Visible.
        /// </summary>
        public static readonly DependencyProperty CircleVisibilityProperty =
            DependencyProperty.Register(
            "CircleVisibility",
            typeof(Visibility),
            typeof(WizardTabLabel),
            new PropertyMetadata(Visibility.Visible)
            );

        /// <summary>
        /// Both text properties default to an empty string rather than null, so readers of
        /// SettingDescription or SettingValue get "" until a value is set.
        /// </summary>
        public static readonly DependencyProperty SettingDescriptionProperty =
        DependencyProperty.Register(
            "SettingDescription",
            typeof(string),
            typeof(WizardTabLabel),
            new PropertyMetadata(string.Empty)
            );

        public static readonly DependencyProperty SettingValueProperty =
        DependencyProperty.Register(
            "SettingValue",
            typeof(string),
            typeof(WizardTabLabel),
            new PropertyMetadata(string.Empty)
            );

        public WizardTabLabel() : base()
        { }

        public Brush CircleColor
        {
            get { return (Brush)GetValue(CircleColorProperty); }
            set { SetValue(CircleColorProperty, value); }
        }

        public Visibility CircleVisibility
        {
            get { return (Visibility)GetValue(CircleVisibilityProperty); }
            set { SetValue(CircleVisibilityProperty, value); }
        }

        public string SettingDescription
        {
            get { return (string)GetValue(SettingDescriptionProperty); }
            set { SetValue(SettingDescriptionProperty, value); }
        }

        public string SettingValue
        {
            get { return (string)GetValue(SettingValueProperty); }
            set { SetValue(SettingValueProperty, value); }
        }

    }
}
