/*
 * Shows one output group as eight clickable bit labels plus a set-all button, and keeps itself in
 * step with its view model in both directions. A change to the Group or Value dependency property
 * is pushed to the view model by the property-changed callbacks. Changes in the view model come
 * back through ViewModel_PropertyChanged, which uses the CLR setters, and that setter redraws the
 * bit labels and the button. The equality checks in the view model's setters end this round trip.
 * User clicks change Value and then publish a ForceRealtimeOutputsValueMessage for the group.
 */
using IXRITOR.Messages;
using GARTENO.Model.Messages.LiveData;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GARTENO.UI.Controls.Panels.ReportPanel.SetGroupOutput
{
    /// <summary>
    /// Lógica de interacción para SetGroupOutputView.xaml
    /// </summary>
    public partial class SetGroupOutputView : UserControl
    {
        /// <summary>
        /// int.MaxValue marks that no bit has been toggled by hand yet; only label clicks update
        /// this field.
        /// </summary>
        int LastManuallySetValue = int.MaxValue;

        public SetGroupOutputView()
        {
            InitializeComponent();
            // The Value default of -1 is set without going through the CLR setter, so the button's
            // look for -1 is applied here by hand.
            UpdateSetAllAppearance(-1);
            // rootElement is only assigned during InitializeComponent, so the subscription has to
            // come after it.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        /// <summary>
        /// Returns null when rootElement's DataContext is not a SetGroupOutputViewModel.
        /// </summary>
        public SetGroupOutputViewModel ViewModel { get => rootElement.DataContext as SetGroupOutputViewModel; }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Group):
                    Group = ViewModel.Group;
                    break;
                case nameof(ViewModel.Value):
                    Value = ViewModel.Value;
                    break;
                default:
                    break;
            }
        }

        #region Group
        public static readonly DependencyProperty GroupProperty =
            DependencyProperty.Register(
                nameof(Group),
                typeof(char),
                typeof(SetGroupOutputView),
                new PropertyMetadata('A', OnGroupPropertyChanged));

        public char Group
        {
            get
            {
                return (char)GetValue(GroupProperty);
            }
            set
            {
                SetValue(GroupProperty, value);
            }
        }

        private static void OnGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SetGroupOutputView).ViewModel.Group = Convert.ToChar(e.NewValue);
        }
        #endregion
        #region Value
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(int),
                typeof(SetGroupOutputView),
                new PropertyMetadata(-1, OnValuePropertyChanged));

        public int Value
        {
            get
            {
                return (int)GetValue(ValueProperty);
            }
            set
            {
                // The redraw below runs only when Value is set through this property; a change
                // that reaches the dependency property in another way updates the view model but
                // does not redraw the labels.
                SetValue(ValueProperty, value);

                // Label n shows bit n-1, so the eight labels cover the values 0 to 255.
                UpdateLabelAppearance(LabelBit1, value, (1 << 0));
                UpdateLabelAppearance(LabelBit2, value, (1 << 1));
                UpdateLabelAppearance(LabelBit3, value, (1 << 2));
                UpdateLabelAppearance(LabelBit4, value, (1 << 3));
                UpdateLabelAppearance(LabelBit5, value, (1 << 4));
                UpdateLabelAppearance(LabelBit6, value, (1 << 5));
                UpdateLabelAppearance(LabelBit7, value, (1 << 6));
                UpdateLabelAppearance(LabelBit8, value, (1 << 7));

                UpdateSetAllAppearance(value);
            }
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SetGroupOutputView).ViewModel.Value = Convert.ToInt32(e.NewValue);
        }
        #endregion

        void UpdateLastManuallySetValue(int value)
        {
            LastManuallySetValue = value;
        }

        #region Event handlers
        /// <summary>
        /// The label's Tag must parse as an int bit mask. Clicks are ignored while Value is -1, the
        /// disabled state. Example: Value 5 with mask 4 gives 1, and a second click gives 5 again.
        /// </summary>
        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var label = sender as Label;
            if (label?.Tag == null)
                return;
            if (!int.TryParse(label.Tag.ToString(), out int mask))
                return;
            if (Value == -1)
                return;

            if ((Value & mask) != 0)
                Value &= ~mask;
            else
                Value |= mask;
            UpdateLastManuallySetValue(Value);
            NotifyUserValueChanged();
        }

        /// <summary>
        /// Button cycle: a partial value goes to 255, 255 goes to 0, and 0 goes back to the last
        /// value set by hand (or 255 if there is none or it was 0). For example, after toggling to
        /// 5 the button gives 255, then 0, then 5. At -1 the value stays as it is, but the message
        /// below is still published.
        /// </summary>
        private void SetAll_Click(object sender, RoutedEventArgs e)
        {
            switch (Value)
            {
                case -1:
                    break;
                case 0:
                    Value = LastManuallySetValue == int.MaxValue || LastManuallySetValue == 0 ? 255 : LastManuallySetValue;
                    break;
                case 255:
                    Value = 0;
                    break;
                default:
                    Value = 255;
                    break;
            }
            NotifyUserValueChanged();
        }
        #endregion

        void NotifyUserValueChanged()
        {
            var message = new ForceRealtimeOutputsValueMessage(Group, Value);
            FactoryMessageService.Instance.Publish(message);
        }

        /// <summary>
        /// The values -1 and 0 show the same geometry, while 255 and any partial value each have
        /// their own.
        /// </summary>
        void UpdateSetAllAppearance(int value)
        {
            switch (value)
            {
                case -1:
                    SetAll.Geometry = "M19,3H5C3.89,3 3,3.89 3,5V19A2,2 0 0,0 5,21H19A2,2 0 0,0 21,19V5C21,3.89 20.1,3 19,3M19,5V19H5V5H19Z";
                    break;
                case 0:
                    SetAll.Geometry = "M19,3H5C3.89,3 3,3.89 3,5V19A2,2 0 0,0 5,21H19A2,2 0 0,0 21,19V5C21,3.89 20.1,3 19,3M19,5V19H5V5H19Z";
                    break;
                case 255:
                    SetAll.Geometry = "M10,17L5,12L6.41,10.58L10,14.17L17.59,6.58L19,8M19,3H5C3.89,3 3,3.89 3,5V19A2,2 0 0,0 5,21H19A2,2 0 0,0 21,19V5C21,3.89 20.1,3 19,3Z";
                    break;
                default:
                    SetAll.Geometry = "M19,3H5A2,2 0 0,0 3,5V19A2,2 0 0,0 5,21H19A2,2 0 0,0 21,19V5A2,2 0 0,0 19,3M19,19H5V5H19V19M17,17H7V7H17V17Z";
                    break;
            }
        }

        void UpdateLabelAppearance(Label label, int value, int mask)
        {
            // A set bit is drawn ultra-bold in dark red, and a clear bit normal in black.
            bool bitIsSet = (value & mask) != 0;
            label.FontWeight = bitIsSet ? FontWeights.UltraBold : FontWeights.Normal;
            label.Foreground = bitIsSet ? Brushes.DarkRed : Brushes.Black;
        }

    }
}
