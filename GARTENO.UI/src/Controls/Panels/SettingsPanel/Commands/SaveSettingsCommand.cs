/*
 * Saves the settings and then leaves the panel; the command is enabled only while the view model's
 * SameValue is true.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.SettingsPanel.Commands
{
    internal class SaveSettingsCommand : BaseSettingsCommand
    {
        public SaveSettingsCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            // Passes SameValue, the property that CanExecute reads, to the base command.
            AddLinkedPropertyNames(nameof(SettingsPanelViewModel.SameValue));
        }

        public override bool CanExecute(object parameter)
        {
            return ViewModel.SameValue;
        }

        public override void Execute(object parameter)
        {
            ViewModel.UpdateSettings();
            HideSettingsPanel();
        }
    }
}
