using IXRITOR.Messages;
using GARTENO.Model.Messages.Info;
using GARTENO.UI.Base;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.InfoPanel.Commands
{
    /// <summary>
    /// UI Command to reset statistics
    /// </summary>
    internal class ResetStatisticsCommand : BaseCommand
    {
        public ResetStatisticsCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null)
            : base(viewModel, dispatcher)
        {
            // Re-evaluates CanExecute whenever DeviceIsConnected changes on the view model.
            AddLinkedPropertyNames(nameof(InfoPanelViewModel.DeviceIsConnected));
        }

        /// <summary>
        /// Null when the command is built with a view model other than InfoPanelViewModel.
        /// </summary>
        protected InfoPanelViewModel ViewModel => BaseViewModel as InfoPanelViewModel;

        /// <summary>
        /// Check if the command can be executed
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return ViewModel.DeviceIsConnected;
        }

        /// <summary>
        /// Executes the command logic
        /// </summary>
        public override void Execute(object parameter)
        {
            // Only publishes a request; the counters shown change once a later diagnostics reply
            // arrives.
            FactoryMessageService.Instance.Publish(new ResetStatisticsMessage());
        }
    }
}
