using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.Commands
{
    internal class DeleteProtocolCommand : BaseChannelsCommand
    {
        public DeleteProtocolCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        { }


        /// <summary>
        /// This is always enabled. An empty selection is handled by the view model's selection
        /// check.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Check if we have a valid parameter (a string here)
            if (!(parameter is string protocolId)) return;

            // Check if ViewModel is not null
            if (ViewModel == null) return;


            ViewModel.RemoveProtocol(protocolId);
        }
    }
}
