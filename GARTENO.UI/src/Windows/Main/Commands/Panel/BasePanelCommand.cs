/*
 * Abstract base for the panel commands; its constructor passes the view model and the optional
 * dispatcher to BaseMainWindowCommand.
 */
using GARTENO.UI.Base;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands.Panel
{
    internal abstract class BasePanelCommand : BaseMainWindowCommand
    {
        public BasePanelCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {

        }
    }
}
