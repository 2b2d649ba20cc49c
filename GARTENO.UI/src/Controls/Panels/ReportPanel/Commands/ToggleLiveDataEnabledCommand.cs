/*
 * A command that publishes a ToggleLiveDataMessage through the shared message service; it is
 * marked both as blocking and as needing a connected device.
 */
using IXRITOR.Messages;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.ReportPanel.Messages;
using GARTENO.UI.Helpers;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Commands
{
    internal class ToggleLiveDataEnabledCommand : BaseMarkableCommand
    {
        public ToggleLiveDataEnabledCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
            MarkAsDeviceConnectedCommand();

        }

        public override bool CanExecute(object parameter)
        {
            // The tracker's live-data flag overrides the usual conditions, so the command can run
            // whenever live data is enabled.
            return CanExecuteConditionsOk || BlockingCommandTracker.Instance.IsLiveDataEnabled;
        }

        public override void Execute(object parameter)
        {
            FactoryMessageService.Instance.Publish(new ToggleLiveDataMessage());
        }
    }
}
