/*
 * Extends TabItem with dependency properties that describe one wizard page: a title plus three
 * buttons (restart, abort and done), each with its own command, command parameter and visibility,
 * so page markup or a template can bind to them. Only the title carries logic: its setter also
 * derives TabTitleVisibility from whether the title is empty. All four visibilities default to
 * Visible, and every command and parameter defaults to null.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GARTENO.UI.Controls.Panels.WizardPanel.WizardTabControl
{
    /// <summary>
    /// Represents the TabItem, which is the first object you create when implementing the WizardTabControl.
    /// Since it inherits from TabItem, the smartest thing to do is probably to just create a Usercontrol
    /// and place it in the TabItem.
    /// </summary>
    public class WizardTabItem : TabItem
    {
        /// <summary>
        /// The default is null, so the TabTitle wrapper returns null until a title is set.
        /// </summary>
        public static readonly DependencyProperty TabTitleProperty =
            DependencyProperty.Register(
            "TabTitle",
            typeof(object),
            typeof(WizardTabItem),
            new PropertyMetadata(null)
            );

        /// <summary>
        /// Starts Visible and is recalculated each time the TabTitle setter runs.
        /// </summary>
        public static readonly DependencyProperty TabTitleVisibilityProperty =
            DependencyProperty.Register(
            "TabTitleVisibility",
            typeof(Visibility),
            typeof(WizardTabItem),
            new PropertyMetadata(Visibility.Visible)
            );

        /// <summary>
        /// The three button commands default to null, meaning no command is attached until a page
        /// sets one.
        /// </summary>
        public static readonly DependencyProperty ButtonRestartCommandProperty =
            DependencyProperty.Register(
            "ButtonRestartCommand",
            typeof(ICommand),
            typeof(WizardTabItem),
            new PropertyMetadata(null)
            );

        public static readonly DependencyProperty ButtonAbortCommandProperty =
            DependencyProperty.Register(
            "ButtonAbortCommand",
            typeof(ICommand),
            typeof(WizardTabItem),
            new PropertyMetadata(null)
            );

        public static readonly DependencyProperty ButtonDoneCommandProperty =
            DependencyProperty.Register(
            "ButtonDoneCommand",
            typeof(ICommand),
            typeof(WizardTabItem),
            new PropertyMetadata(null)
            );

        /// <summary>
        /// Each parameter pairs with the Button…Command property of the same button, and all three
        /// default to null.
        /// </summary>
        public static readonly DependencyProperty ButtonRestartCommandParameterProperty =
            DependencyProperty.Register(
            "ButtonRestartCommandParameter",
            typeof(object),
            typeof(WizardTabItem),
            new PropertyMetadata(null)
            );

        public static readonly DependencyProperty ButtonAbortCommandParameterProperty =
            DependencyProperty.Register(
            "ButtonAbortCommandParameter",
            typeof(object),
            typeof(WizardTabItem),
            new PropertyMetadata(null)
            );

        public static readonly DependencyProperty ButtonDoneCommandParameterProperty =
            DependencyProperty.Register(
            "ButtonDoneCommandParameter",
            typeof(object),
            typeof(WizardTabItem),
            new PropertyMetadata(null)
            );

        /// <summary>
        /// Each button's visibility is independent and starts Visible, so a page hides an unwanted
        /// button by setting Collapsed or Hidden on that button alone.
        /// </summary>
        public static readonly DependencyProperty ButtonRestartVisibilityProperty =
            DependencyProperty.Register(
            "ButtonRestartVisibility",
            typeof(Visibility),
            typeof(WizardTabItem),
            new PropertyMetadata(Visibility.Visible)
            );

        public static readonly DependencyProperty ButtonAbortVisibilityProperty =
            DependencyProperty.Register(
            "ButtonAbortVisibility",
            typeof(Visibility),
            typeof(WizardTabItem),
            new PropertyMetadata(Visibility.Visible)
            );

        public static readonly DependencyProperty ButtonDoneVisibilityProperty =
            DependencyProperty.Register(
            "ButtonDoneVisibility",
            typeof(Visibility),
            typeof(WizardTabItem),
            new PropertyMetadata(Visibility.Visible)
            );

        /// <summary>
        /// Adds nothing beyond the base TabItem constructor; the added state lives entirely in the
        /// dependency properties above.
        /// </summary>
        public WizardTabItem() : base()
        {

        }

        public string TabTitle
        {
            get { return (string)GetValue(TabTitleProperty); }
            set
            {
                // The value is stored first and then read back through the getter to set
                // TabTitleVisibility: null or "" gives Collapsed, while "Step 1" gives Visible.
                SetValue(TabTitleProperty, value);

                //Set the TabTitleVisibility as well, according to setValue.
                this.TabTitleVisibility = string.IsNullOrEmpty(this.TabTitle)
                        ? Visibility.Collapsed
                        : Visibility.Visible;
            }
        }

        /// <summary>
        /// The setter is public, so this can be set on its own, but the next TabTitle assignment
        /// overwrites it.
        /// </summary>
        public Visibility TabTitleVisibility
        {
            get { return (Visibility)GetValue(TabTitleVisibilityProperty); }
            set { SetValue(TabTitleVisibilityProperty, value); }
        }

        /// <summary>
        /// These wrappers only forward to GetValue and SetValue, with no checks or side effects.
        /// </summary>
        public ICommand ButtonRestartCommand
        {
            get { return (ICommand)GetValue(ButtonRestartCommandProperty); }
            set { SetValue(ButtonRestartCommandProperty, value); }
        }

        public ICommand ButtonAbortCommand
        {
            get { return (ICommand)GetValue(ButtonAbortCommandProperty); }
            set { SetValue(ButtonAbortCommandProperty, value); }
        }

        public ICommand ButtonDoneCommand
        {
            get { return (ICommand)GetValue(ButtonDoneCommandProperty); }
            set { SetValue(ButtonDoneCommandProperty, value); }
        }

        public object ButtonRestartCommandParameter
        {
            get { return GetValue(ButtonRestartCommandParameterProperty); }
            set { SetValue(ButtonRestartCommandParameterProperty, value); }
        }

        public object ButtonAbortCommandParameter
        {
            get { return GetValue(ButtonAbortCommandParameterProperty); }
            set { SetValue(ButtonAbortCommandParameterProperty, value); }
        }

        public object ButtonDoneCommandParameter
        {
            get { return GetValue(ButtonDoneCommandParameterProperty); }
            set { SetValue(ButtonDoneCommandParameterProperty, value); }
        }

        public Visibility ButtonRestartVisibility
        {
            get { return (Visibility)GetValue(ButtonRestartVisibilityProperty); }
            set { SetValue(ButtonRestartVisibilityProperty, value); }
        }

        public Visibility ButtonAbortVisibility
        {
            get { return (Visibility)GetValue(ButtonAbortVisibilityProperty); }
            set { SetValue(ButtonAbortVisibilityProperty, value); }
        }

        public Visibility ButtonDoneVisibility
        {
            get { return (Visibility)GetValue(ButtonDoneVisibilityProperty); }
            set { SetValue(ButtonDoneVisibilityProperty, value); }
        }
    }
}
