/*
 * Requests a configuration upload. The command does no work itself; it publishes an empty
 * UploadConfigurationMessage through the shared message service and leaves the handling to
 * subscribers.
 */
using IXRITOR.Messages;
using GARTENO.Model.Messages.Configuration;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands.Configuration
{
    class UploadConfigurationCommand : BaseMainWindowCommand
    {
        public UploadConfigurationCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            // Uses the same marking pair as the disconnect command.
            MarkAsBlockingCommand();
            MarkAsDeviceConnectedCommand();
        }

        public override void Execute(object parameter)
        {
            var uploadCommand = new UploadConfigurationMessage();
            FactoryMessageService.Instance.Publish(uploadCommand);
        }
    }
}
