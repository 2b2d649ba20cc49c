using System.Windows;
using System.Windows.Controls;

namespace GARTENO.UI.Controls.Panels.WizardPanel.WizardTabControl
{
    /// <summary>
    /// This is the public side of the TabControl. It holds all the neccessary Dependency Properties,
    /// as well as TabControl and TabItem itself.
    /// </summary>
    public class WizardTabControl : TabControl
    {
        /// <summary>
        /// Read-only from outside; it follows the selected tab through the selection handler.
        /// </summary>
        public static readonly DependencyProperty CurrentWizardTabProperty =
            DependencyProperty.Register(
            "CurrentWizardTab",
            typeof(WizardTabItem),
            typeof(WizardTabControl),
            new PropertyMetadata(null)
            );

        public static readonly DependencyProperty WizardTitleProperty =
            DependencyProperty.Register(
            "WizardTitle",
            typeof(object),
            typeof(WizardTabControl),
            new PropertyMetadata(null)
            );

        /// <summary>
        /// Collapsed by default, so the title stays hidden until a non-empty title is assigned in
        /// code.
        /// </summary>
        public static readonly DependencyProperty WizardTitleVisibilityProperty =
            DependencyProperty.Register(
            "WizardTitleVisibility",
            typeof(Visibility),
            typeof(WizardTabControl),
            new PropertyMetadata(Visibility.Collapsed)
            );

        /// <summary>
        /// Defaults to an empty Thickness, as a value type can't default to null.
        /// </summary>
        public static readonly DependencyProperty WizardTitleMarginProperty =
            DependencyProperty.Register(
            "WizardTitleMargin",
            typeof(Thickness),
            typeof(WizardTabControl),
            new PropertyMetadata(new Thickness())
            );

        public WizardTabControl() : base()
        {
            // Subscribed in the constructor so CurrentWizardTab tracks selection from the first
            // change.
            this.SelectionChanged += WizardTabControl_SelectionChanged;
        }

        public WizardTabItem CurrentWizardTab
        {
            get { return (WizardTabItem)GetValue(CurrentWizardTabProperty); }
            private set { SetValue(CurrentWizardTabProperty, value); }
        }

        /// <summary>
        /// EVENT: Fires when a new tabindex has been selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WizardTabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectionChanged bubbles from child selectors such as combo boxes inside a tab;
            // e.Source is cast here and gives null when the event came from a child, which is
            // then skipped.
            WizardTabItem selectedTab = (e.Source as WizardTabControl)?.SelectedItem as WizardTabItem;

            // Items that are not WizardTabItem leave the previous current tab unchanged.
            if (selectedTab is not null)
            {
                CurrentWizardTab = selectedTab;
            }
        }

        public string WizardTitle
        {
            get { return (string)GetValue(WizardTitleProperty); }
            // As with the tab title, only code assignments update the visibility; bindings set the
            // property directly.
            set
            {
                SetValue(WizardTitleProperty, value);

                //Set the WizardTitleVisibility as well, according to setValue.
                this.WizardTitleVisibility = string.IsNullOrEmpty(this.WizardTitle)
                        ? Visibility.Collapsed
                        : Visibility.Visible;
            }
        }

        public Visibility WizardTitleVisibility
        {
            get { return (Visibility)GetValue(WizardTitleVisibilityProperty); }
            set { SetValue(WizardTitleVisibilityProperty, value); }
        }

        public Thickness WizardTitleMargin
        {
            get { return (Thickness)GetValue(WizardTitleMarginProperty); }
            set { SetValue(WizardTitleMarginProperty, value); }
        }
    }
}
