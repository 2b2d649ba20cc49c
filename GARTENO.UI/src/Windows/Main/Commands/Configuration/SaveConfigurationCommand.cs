using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands.Configuration
{
    /// <summary>
    /// Saves to the current file; asks for a file only when there is none yet.
    /// </summary>
    class SaveConfigurationCommand : BaseMainWindowCommand
    {
        public SaveConfigurationCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
        }

        public override void Execute(object parameter)
        {
            ViewModel.SaveConfiguration(false);
        }
    }

    /// <summary>
    /// Always asks for the file, starting from the current one.
    /// </summary>
    class SaveConfigurationAsCommand : BaseMainWindowCommand
    {
        public SaveConfigurationAsCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
        }

        public override void Execute(object parameter)
        {
            ViewModel.SaveConfiguration(true);
        }
    }
}
