/*
 * A WPF user control that mirrors its Group and GroupType dependency properties into the
 * ChannelsGroupViewModel set as the DataContext of rootElement, and copies view-model changes
 * back. It uses the same two-way pattern as the channel button. Unlike the button, the view-model
 * handler here runs on whatever thread raises PropertyChanged, with no dispatcher.
 * ChannelButtonSize has no change callback, so it never reaches the view model.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GARTENO.Model;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelsGroup
{
    /// <summary>
    /// Interaction logic for ChannelsGroupView.xaml
    /// </summary>
    public partial class ChannelsGroupView : UserControl
    {
        #region Properties

        #region Dependency properties

        /// <summary>
        /// The dependency properties
        /// </summary>
        public static readonly DependencyProperty GroupProperty = DependencyProperty.Register(nameof(Group), typeof(char), typeof(ChannelsGroupView), new PropertyMetadata(ChannelsGroupViewModel.DefaultGroup, OnGroupPropertyChanged));
        /// <summary>
        /// default(IoType) matches the unset field in ChannelsGroupViewModel, so both sides start
        /// equal without a callback.
        /// </summary>
        public static readonly DependencyProperty GroupTypeProperty = DependencyProperty.Register(nameof(GroupType), typeof(IoType), typeof(ChannelsGroupView), new PropertyMetadata(default(IoType), OnGroupTypePropertyChanged));
        public static readonly DependencyProperty ChannelButtonSizeProperty = DependencyProperty.Register(nameof(ChannelButtonSize), typeof(double), typeof(ChannelsGroupView), new PropertyMetadata(40.0));

        #endregion

        public ChannelsGroupViewModel ViewModel => rootElement.DataContext as ChannelsGroupViewModel;

        public char Group
        {
            get => (char)GetValue(GroupProperty);
            set => SetValue(GroupProperty, value);
        }

        public IoType GroupType
        {
            get => (IoType)GetValue(GroupTypeProperty);
            set => SetValue(GroupTypeProperty, value);
        }

        public double ChannelButtonSize
        {
            get => (double)GetValue(ChannelButtonSizeProperty);
            set => SetValue(ChannelButtonSizeProperty, value);
        }

        #endregion

        #region UI elements and events

        public ChannelsGroupView()
        {
            InitializeComponent();
            // This depends on InitializeComponent having set a ChannelsGroupViewModel as the
            // DataContext of rootElement.
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        #endregion

        #region Dependency properties and events

        private static void OnGroupPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ChannelsGroupView).ViewModel.Group = Convert.ToChar(e.NewValue);
        }

        private static void OnGroupTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ChannelsGroupView;
            // A value that does not parse as an IoType leaves the view model's GroupType
            // unchanged.
            if (Enum.TryParse(Convert.ToString(e.NewValue), out IoType channelType))
            {
                target.ViewModel.GroupType = channelType;
            }
        }
        #endregion

        #region ViewModelBase

        /// <summary>
        /// Setting a dependency property requires the UI thread, so these changes must be raised on
        /// that thread.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Group):
                    Group = ViewModel.Group;
                    break;

                case nameof(ViewModel.GroupType):
                    GroupType = ViewModel.GroupType;
                    break;
            }
        }

        #endregion
    }
}
