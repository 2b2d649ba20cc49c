using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using IXRITOR.Messages;
using GARTENO.Model.Configuration;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Messages.Configuration;
using GARTENO.Model.Messages.Device;
using GARTENO.Model.Messages.Password;
using GARTENO.Model.Messages.UserFeedback;
using GARTENO.Model.Rs485;
using GARTENO.UI.Base;
using GARTENO.UI.Dialogs;
using GARTENO.UI.Dialogs.WarningNotSaved;
using GARTENO.UI.Windows.Main.Commands.Configuration;
using GARTENO.UI.Windows.Main.Commands.Device;
using GARTENO.UI.Windows.Main.Commands.Panel;
using GARTENO.UI.Windows.Main.Commands.UserFeedback;
using GARTENO.UI.Windows.Main.Messages;
using GARTENO.UI.Windows.Main.Messages.Configuration;
using GARTENO.UI.Windows.Main.Messages.Panel;

using Keys = GARTENO.Localization.Keys;
using MessageNames = GARTENO.Model.SystemNames.Messages;

namespace GARTENO.UI.Windows.Main
{
    /// <summary>
    /// View model of the main window: the toolbar commands, the panel shown and the user
    /// feedback list. Bus handlers run on the bus thread, so what touches the window is
    /// dispatched to the UI thread.
    /// </summary>
    internal class MainWindowViewModel : ViewModelBase
    {
        public MainWindowViewModel()
        {
            NewConfigurationCmd = new NewConfigurationCommand(this);
            OpenConfigurationCmd = new OpenConfigurationCommand(this);
            SaveConfigurationCmd = new SaveConfigurationCommand(this);
            SaveConfigurationAsCmd = new SaveConfigurationAsCommand(this);
            DownloadConfigurationCmd = new DownloadConfigurationCommand(this);
            UploadConfigurationCmd = new UploadConfigurationCommand(this);
            UpdateFirmwareCmd = new DeviceUpdateFirmwareCommand(this);
            DeviceConnectCmd = new DeviceConnectCommand(this);
            DeviceDisconnectCmd = new DeviceDisconnectCommand(this);
            DeviceExecuteDiscoveryCmd = new DeviceExecuteDiscoveryCommand(this);
            TogglePanelVisibilityCmd = new TogglePanelVisibilityCommand(this);
            DestroyUserFeedbackCmd = new DestroyUserFeedbackCommand(this);

            SubscribeMessages();
        }

        #region Commands

        public NewConfigurationCommand NewConfigurationCmd { get; }
        public OpenConfigurationCommand OpenConfigurationCmd { get; }
        public SaveConfigurationCommand SaveConfigurationCmd { get; }
        public SaveConfigurationAsCommand SaveConfigurationAsCmd { get; }
        public DownloadConfigurationCommand DownloadConfigurationCmd { get; }
        public UploadConfigurationCommand UploadConfigurationCmd { get; }
        public DeviceUpdateFirmwareCommand UpdateFirmwareCmd { get; }
        public DeviceConnectCommand DeviceConnectCmd { get; }
        public DeviceDisconnectCommand DeviceDisconnectCmd { get; }
        public DeviceExecuteDiscoveryCommand DeviceExecuteDiscoveryCmd { get; }
        /// <summary>
        /// CommandParameter is the PanelIndex of the panel to show.
        /// </summary>
        public TogglePanelVisibilityCommand TogglePanelVisibilityCmd { get; }
        /// <summary>
        /// CommandParameter is the Guid of the notice to close.
        /// </summary>
        public DestroyUserFeedbackCommand DestroyUserFeedbackCmd { get; }

        #endregion

        #region Properties

        private PanelIndex _activePanel = PanelIndex.DefaultPanel;

        /// <summary>
        /// The panel shown; the main window shows the host slot whose index matches.
        /// </summary>
        public PanelIndex ActivePanel
        {
            get => _activePanel;
            set
            {
                if (_activePanel == value)
                    return;

                _activePanel = value;
                OnPropertyChanged(nameof(ActivePanel));
            }
        }

        /// <summary>
        /// The connection settings Connect uses; discovery fills them in.
        /// </summary>
        public IRs485Settings PortSettings => ConfigurationHelper.ConfigInstance.PortSettings;

        public ObservableCollection<UserFeedback> UserFeedbacks { get; } = new ObservableCollection<UserFeedback>();

        /// <summary>
        /// Set by a configuration change, cleared when the configuration is new, opened or saved.
        /// </summary>
        private volatile bool _configurationChanged;

        /// <summary>
        /// Set once the exit went through the unsaved-changes check, so the window may close.
        /// </summary>
        public bool ExitAccepted { get; private set; }

        #endregion

        #region Methods called by the commands

        public void ConnectToDevice()
        {
            FactoryMessageService.Instance.Publish(new DeviceConnectMessage(PortSettings));
        }

        public void ExecuteDeviceDiscovery()
        {
            // Every port; the device found is connected to, and its settings come back with
            // DiscoveryCompleted.
            FactoryMessageService.Instance.Publish(new DeviceDiscoveryMessage(connectIfDiscoveryOk: true));
        }

        /// <summary>
        /// Shows the panel, or the default one when the panel is the one shown already.
        /// </summary>
        public void TogglePanel(PanelIndex panel)
        {
            ActivePanel = ActivePanel == panel ? PanelIndex.DefaultPanel : panel;
        }

        public void NewConfiguration()
        {
            PublishIfSaved(Keys.Windows.MainWindow.WarningNotSaved.NewConfiguration.Localize(), new NewConfigurationMessage());
        }

        public void OpenConfiguration()
        {
            var filePath = DialogFactory.OpenConfigurationFileDialog();
            if (filePath == null)
                return;

            PublishIfSaved(Keys.Windows.MainWindow.WarningNotSaved.OpenConfiguration.Localize(), new OpenConfigurationMessage(filePath));
        }

        /// <summary>
        /// Saves to the current file, or to one the user picks when there is none or askForPath
        /// is set. Returns false when the user cancelled.
        /// </summary>
        public bool SaveConfiguration(bool askForPath)
        {
            var filePath = ConfigurationHelper.ConfigInstance.CurrentFilePath;
            if (askForPath || string.IsNullOrEmpty(filePath))
            {
                filePath = DialogFactory.SaveConfigurationFileDialog(filePath);
                if (filePath == null)
                    return false;
            }

            FactoryMessageService.Instance.Publish(new SaveConfigurationMessage(filePath));
            return true;
        }

        /// <summary>
        /// Called by the window when it is asked to close and the exit was not accepted yet.
        /// </summary>
        public void RequestExit()
        {
            PublishIfSaved(Keys.Windows.MainWindow.WarningNotSaved.ExitApplication.Localize(), new ExitApplicationMessage());
        }

        private void PublishIfSaved(string cancelActionString, IMessageModel action)
        {
            FactoryMessageService.Instance.Publish(new WarningIfNotSavedMessage
            {
                CancelActionString = cancelActionString,
                ActionMessages = new List<IMessageModel> { action },
            });
        }

        #endregion

        #region Messages

        private void SubscribeMessages()
        {
            var service = FactoryMessageService.Instance;
            service.Subscribe(OnActivatePanelMsg, MessageNames.UserInterface.MainWindow.ActivatePanel);
            service.Subscribe(OnExitApplicationMsg, MessageNames.UserInterface.MainWindow.ExitApplication);
            service.Subscribe(OnWarningIfNotSavedMsg, MessageNames.UserInterface.Configuration.WarningIfNotSaved);
            service.Subscribe(OnNewUserFeedbackMsg, MessageNames.Model.UserFeedback.New);
            service.Subscribe(OnDestroyUserFeedbackMsg, MessageNames.Model.UserFeedback.Destroy);
            service.Subscribe(OnDiscoveryCompletedMsg, MessageNames.UserInterface.Device.DiscoveryCompleted);
            service.Subscribe(OnRequestUserPasswordMsg, MessageNames.Model.Password.RequestUserPassword);

            // New, open, upload and the settings panel end in the settings the model holds now.
            service.Subscribe(msgArgs => OnPropertyChanged(nameof(PortSettings)), MessageNames.Model.Settings.Current);

            service.Subscribe(msgArgs => _configurationChanged = true, MessageNames.UserInterface.Configuration.Changed);
            service.Subscribe(msgArgs => _configurationChanged = false, MessageNames.UserInterface.Configuration.New);
            service.Subscribe(msgArgs => _configurationChanged = false, MessageNames.UserInterface.Configuration.Opened);
            service.Subscribe(msgArgs => _configurationChanged = false, MessageNames.UserInterface.Configuration.Saved);
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once, so the bus thread is never
        /// held by a window or a dialog.
        /// </summary>
        private static void InvokeOnUi(Action action)
        {
            Application.Current?.Dispatcher.BeginInvoke(action);
        }

        private void OnActivatePanelMsg(IMessageArgs msgArgs)
        {
            if (msgArgs?.Message is ActivatePanelMessage msg)
            {
                ActivePanel = msg.Panel;
            }
        }

        private void OnExitApplicationMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is ExitApplicationMessage))
                return;

            ExitAccepted = true;
            InvokeOnUi(() => Application.Current.MainWindow?.Close());
        }

        /// <summary>
        /// Publishes the message's actions in order, after asking to save when the configuration
        /// has unsaved changes; Cancel drops them.
        /// </summary>
        private void OnWarningIfNotSavedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is WarningIfNotSavedMessage msg))
                return;

            if (!_configurationChanged)
            {
                PublishAll(msg.ActionMessages);
                return;
            }

            // The dialog runs on the UI thread without holding up the bus.
            InvokeOnUi(() =>
            {
                switch (DialogFactory.WarningNotSavedDialog(msg.CancelActionString))
                {
                    case WarningNotSavedDialog.SaveResult.SaveChanges:
                        // The save is published first, so it is handled before the actions.
                        if (SaveConfiguration(false))
                            PublishAll(msg.ActionMessages);
                        break;
                    case WarningNotSavedDialog.SaveResult.DontSaveChanges:
                        PublishAll(msg.ActionMessages);
                        break;
                }
            });
        }

        private static void PublishAll(IEnumerable<IMessageModel> messages)
        {
            foreach (var message in messages ?? Enumerable.Empty<IMessageModel>())
            {
                FactoryMessageService.Instance.Publish(message);
            }
        }

        /// <summary>
        /// A notice with a Guid already listed refreshes that entry.
        /// </summary>
        private void OnNewUserFeedbackMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is NewUserFeedbackMessage msg))
                return;

            InvokeOnUi(() =>
            {
                var existing = UserFeedbacks.FirstOrDefault(x => x.Guid == msg.Guid);
                if (existing != null)
                {
                    // Replacing the entry makes the list show the new texts and colours.
                    existing.UpdateFrom(msg);
                    UserFeedbacks[UserFeedbacks.IndexOf(existing)] = existing;
                }
                else
                {
                    UserFeedbacks.Add(new UserFeedback(msg));
                }
            });
        }

        private void OnDestroyUserFeedbackMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is DestroyUserFeedbackMessage msg))
                return;

            InvokeOnUi(() =>
            {
                foreach (var feedback in UserFeedbacks.Where(x => x.Guid == msg.Guid).ToList())
                {
                    UserFeedbacks.Remove(feedback);
                }
            });
        }

        /// <summary>
        /// A successful discovery leaves its settings in the configuration's port settings, which
        /// Connect then uses.
        /// </summary>
        private void OnDiscoveryCompletedMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is DeviceDiscoveryCompletedMessage msg) || msg.DiscoveryFailed)
                return;

            PortSettings.CopyFrom(msg.Settings);
            OnPropertyChanged(nameof(PortSettings));
        }

        /// <summary>
        /// Asks for the password, hands it to the model and publishes again the action that
        /// needed it.
        /// </summary>
        private void OnRequestUserPasswordMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is RequestUserPasswordMessage msg))
                return;

            InvokeOnUi(() =>
            {
                var password = DialogFactory.EnterPasswordDialog(msg.Reason);
                if (password == null)
                    return;

                FactoryMessageService.Instance.Publish(new NewPasswordMessage(password));
                if (msg.Action != null)
                {
                    FactoryMessageService.Instance.Publish(msg.Action);
                }
            });
        }

        #endregion
    }
}
