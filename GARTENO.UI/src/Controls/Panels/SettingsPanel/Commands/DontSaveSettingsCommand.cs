/*
 * Discards edits by reverting the settings on the view model, then leaves the settings panel.
 * CanExecute always returns true.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.SettingsPanel.Commands
{
    internal class DontSaveSettingsCommand : BaseSettingsCommand
    {
        public DontSaveSettingsCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {    
        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            ViewModel.RevertSettings();
            HideSettingsPanel();
        }
    }
}
