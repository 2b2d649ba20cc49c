/*
 * Base for main-window commands; it gives subclasses the view model typed as MainWindowViewModel.
 */
using GARTENO.UI.Base;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands
{
    abstract class BaseMainWindowCommand : BaseMarkableCommand
    {
        public BaseMainWindowCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
        }

        /// <summary>
        /// Null when the supplied view model is not a MainWindowViewModel, because of the as cast.
        /// </summary>
        protected MainWindowViewModel ViewModel => BaseViewModel as MainWindowViewModel;
    }
}
