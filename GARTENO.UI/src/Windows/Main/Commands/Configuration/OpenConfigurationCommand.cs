/*
 * Main-window command that marks itself as blocking when built; when executed, it ignores its
 * parameter and calls OpenConfiguration on the window's view model.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands.Configuration
{
    class OpenConfigurationCommand : BaseMainWindowCommand
    {
        public OpenConfigurationCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
        }

        public override void Execute(object parameter)
        {
            ViewModel.OpenConfiguration();
        }
    }
}
