using System.Windows;
using IXRITOR.Messages;
using GARTENO.Model.Messages.Settings;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.SettingsPanel.Commands;
using GARTENO.UI.Interfaces.Panel;
using GARTENO.UI.Interfaces.Settings;

namespace GARTENO.UI.Controls.Panels.SettingsPanel
{
    /// <summary>
    /// Panel state for the user and serial settings. Edits stay in the two settings view models
    /// until Save publishes them to the model; Revert asks the model for its current settings, and
    /// the answer (UserSettings.Current) refills the view models.
    /// </summary>
    internal class SettingsPanelViewModel : ViewModelBase, IDataUpdateViewModel
    {
        private bool _panelIsVisible;
        public bool PanelIsVisible
        {
            get => _panelIsVisible;
            set
            {
                if (_panelIsVisible == value) return;
                SetProperty(ref _panelIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the password and its confirmation match; set by the view, read by Save.
        /// </summary>
        private bool _sameValue = true;
        public bool SameValue
        {
            get => _sameValue;
            set
            {
                if (_sameValue == value) return;
                SetProperty(ref _sameValue, value);
            }
        }

        public IUserSettingsUI CurrentUserSettings { get; } = new UserSettingsViewModel();

        public IRs485SettingsUI CurrentRs485Settings { get; } = new Rs485SettingsViewModel();

        public SaveSettingsCommand SaveSettingsCmd { get; private set; }
        public DontSaveSettingsCommand DontSaveSettingsCmd { get; private set; }
        public RevertSettingsCommand RevertSettingsCmd { get; private set; }

        public SettingsPanelViewModel()
        {
            SaveSettingsCmd = new SaveSettingsCommand(this);
            DontSaveSettingsCmd = new DontSaveSettingsCommand(this);
            RevertSettingsCmd = new RevertSettingsCommand(this);

            FactoryMessageService.Instance.Subscribe(OnCurrentSettingsMsg, "GARTENO.Model.Messages.UserSettings.Current");
        }

        /// <summary>
        /// Asks the model for its current settings while the panel is shown, or always when forced.
        /// </summary>
        public void RequestDataUpdate(bool forceUpdate = false)
        {
            if (!PanelIsVisible && !forceUpdate) return;

            FactoryMessageService.Instance.Publish(new GetCurrentSettingsMessage());
        }

        /// <summary>
        /// Drops the edits: the model's answer overwrites both settings view models.
        /// </summary>
        public void RevertSettings()
        {
            RequestDataUpdate(true);
        }

        public void UpdateSettings()
        {
            FactoryMessageService.Instance.Publish(new UpdateCurrentSettingsMessage(CurrentUserSettings.ConvertToModel(), CurrentRs485Settings.ConvertToModel()));
        }

        private void OnCurrentSettingsMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is CurrentSettingsMessage settingsMsg)) return;

            // The bound view models are changed on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CurrentUserSettings.ConvertFromModel(settingsMsg.UserSettings);
                CurrentRs485Settings.ConvertFromModel(settingsMsg.Rs485Settings);
            });
        }
    }
}
