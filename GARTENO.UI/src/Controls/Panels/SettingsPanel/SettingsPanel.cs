/*
 * Code-behind for the settings panel that passes visibility changes to its view model, fills both
 * password boxes from current-settings messages and sends password edits back. It subscribes to
 * the message topic once, in the constructor, and each incoming message is marshalled to the UI
 * thread before the boxes are touched.
 */
using IXRITOR.Messages;
using GARTENO.Model.Messages.Settings;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GARTENO.UI.Controls.Panels.SettingsPanel
{
    /// <summary>
    /// Interaction logic for SettingsPanel.xaml
    /// </summary>
    public partial class SettingsPanel : UserControl
    {
        /// <summary>
        /// Resolves the view model from the root element's DataContext on each access, and the as
        /// cast gives null for any other type.
        /// </summary>
        private SettingsPanelViewModel ViewModel => rootElement.DataContext as SettingsPanelViewModel;

        public SettingsPanel()
        {
            InitializeComponent();
            SubscribeMessages();
        }

        private void SettingsPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel.PanelIsVisible = (bool)e.NewValue;
            ViewModel.RequestDataUpdate(false);
        }

        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(OnCurrentSettingsMsg, "GARTENO.Model.Messages.UserSettings.Current");
        }

        private void OnCurrentSettingsMsg(IMessageArgs msgArgs)
        {
            var settingsMsg = msgArgs?.Message as CurrentSettingsMessage;
            if (settingsMsg == null)
                return;

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Invoke blocks until the UI thread has set the boxes, and the chained assignment
                // sets valueBox first, then confirmBox.
                confirmBox.Password = valueBox.Password = settingsMsg.UserSettings.ConfigurationPassword;
            }));
        }

        private void valueBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking non-printable keys as handled in the preview stage stops them from reaching
            // the password box.
            if (!e.Key.DecodeKey().IsPrintable)
                e.Handled = true;
        }

        private void valueBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.SameValue = valueBox.Password == confirmBox.Password;
            ViewModel.CurrentUserSettings.ConfigurationPassword = valueBox.Password;
        }
    }
}
