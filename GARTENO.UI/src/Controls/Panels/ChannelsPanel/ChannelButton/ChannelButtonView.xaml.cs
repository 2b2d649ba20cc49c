/*
 * A WPF user control that keeps its Group, Index and ChannelType dependency properties in step
 * with the ChannelButtonViewModel set as the DataContext of rootElement. Setting a dependency
 * property runs a static change callback that writes the matching view-model property. A
 * PropertyChanged event from the view model writes the value back onto the dependency property.
 * The round trip ends because the view-model setters return early on equal values, and WPF raises
 * no change callback when a dependency property is set to its current value. ButtonSize also
 * derives LockSize and FontSize.
 */
using System.ComponentModel;
using System;
using System.Windows;
using System.Windows.Controls;
using GARTENO.Model;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelButton
{
    /// <summary>
    /// Interaction logic for ChannelButtonView.xaml
    /// </summary>
    public partial class ChannelButtonView : UserControl
    {
        #region Properties

        #region Dependency properties

        /// <summary>
        /// The default of 'A' raises no change callback, so it only agrees with the view model
        /// because ResetChannelIdentifier also starts GroupName at 'A'.
        /// </summary>
        public static readonly DependencyProperty GroupProperty = DependencyProperty.Register(
            nameof(Group), typeof(char), typeof(ChannelButtonView), new PropertyMetadata('A', OnGroupPropertyChanged));

        /// <summary>
        /// The default of 1 matches the GroupIndex that ResetChannelIdentifier sets, for the same
        /// reason as Group.
        /// </summary>
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register(
            nameof(Index), typeof(int), typeof(ChannelButtonView), new PropertyMetadata(1, OnIndexPropertyChanged));

        public static readonly DependencyProperty ChannelTypeProperty = DependencyProperty.Register(
            nameof(ChannelType), typeof(IoType), typeof(ChannelButtonView), new PropertyMetadata(default(IoType), OnChannelTypePropertyChanged));

        public static readonly DependencyProperty ButtonSizeProperty = DependencyProperty.Register(
            nameof(ButtonSize), typeof(double), typeof(ChannelButtonView), new PropertyMetadata(40.0, OnButtonSizePropertyChanged));

        /// <summary>
        /// The default of 20 equals half the default ButtonSize of 40, which matches what
        /// OnButtonSizePropertyChanged would compute.
        /// </summary>
        public static readonly DependencyProperty LockSizeProperty = DependencyProperty.Register(
            nameof(LockSize), typeof(double), typeof(ChannelButtonView), new PropertyMetadata(20.0));

        public ChannelButtonViewModel ViewModel => rootElement.DataContext as ChannelButtonViewModel;

        public char Group
        {
            get => (char)GetValue(GroupProperty);
            set => SetValue(GroupProperty, value);
        }

        public int Index
        {
            get => (int)GetValue(IndexProperty);
            set => SetValue(IndexProperty, value);
        }

        public IoType ChannelType
        {
            get => (IoType)GetValue(ChannelTypeProperty);
            set => SetValue(ChannelTypeProperty, value);
        }

        public double ButtonSize
        {
            get => (double)GetValue(ButtonSizeProperty);
            set => SetValue(ButtonSizeProperty, value);
        }

        public double LockSize
        {
            get => (double)GetValue(LockSizeProperty);
            set => SetValue(LockSizeProperty, value);
        }
        #endregion
        #endregion

        #region UI elements and events

        public ChannelButtonView()
        {
            InitializeComponent();
            // InitializeComponent must run first and must leave a ChannelButtonViewModel as the
            // DataContext of rootElement, or ViewModel is null here.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        #endregion

        #region Dependency properties and events

        private static void OnGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChannelButtonView).ViewModel.GroupName = Convert.ToChar(e.NewValue);
        }

        private static void OnIndexPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChannelButtonView).ViewModel.GroupIndex = Convert.ToInt32(e.NewValue);
        }

        private static void OnChannelTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ChannelButtonView;
            // The new value is turned into a string and parsed back into an IoType. If parsing
            // fails, the view model keeps its previous type.
            if (Enum.TryParse(Convert.ToString(e.NewValue), out IoType channelType))
            {
                target.ViewModel.ChannelType = channelType;
            }
        }

        /// <summary>
        /// The two sizes are derived from ButtonSize, for example 40 gives a LockSize of 20 and a
        /// FontSize of 18.
        /// </summary>
        private static void OnButtonSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChannelButtonView).LockSize = ((d as ChannelButtonView).ButtonSize / 2);
            (d as ChannelButtonView).FontSize = ((d as ChannelButtonView).ButtonSize * 0.45);
        }
        #endregion

        #region ViewModel

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Invoke runs the update on the UI thread and blocks the caller until it finishes, so
            // view-model changes raised from another thread can still set dependency properties.
            Application.Current.Dispatcher.Invoke(() =>
            {
                switch (e.PropertyName)
                {
                    case nameof(ViewModel.GroupName):
                        Group = ViewModel.GroupName;
                        break;

                    case nameof(ViewModel.GroupIndex):
                        Index = ViewModel.GroupIndex;
                        break;

                    case nameof(ViewModel.ChannelType):
                        ChannelType = ViewModel.ChannelType;
                        break;
                }
            });
        }
        #endregion
    }
}
