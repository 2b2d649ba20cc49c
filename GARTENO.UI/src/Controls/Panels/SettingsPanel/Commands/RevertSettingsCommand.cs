/*
 * Reverts the edited settings but keeps the settings panel open. CanExecute always returns true.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.SettingsPanel.Commands
{
    internal class RevertSettingsCommand : BaseSettingsCommand
    {
        public RevertSettingsCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            ViewModel.RevertSettings();
        }
    }
}
