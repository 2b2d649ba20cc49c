/*
 * A main-window command that, when run, publishes a download-configuration message through the
 * shared message service; its constructor marks it as blocking and as needing a connected device.
 */
using IXRITOR.Messages;
using GARTENO.Model.Messages.Configuration;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands.Configuration
{
    class DownloadConfigurationCommand : BaseMainWindowCommand
    {
        /// <summary>
        /// The dispatcher defaults to null and goes to the base command unchanged.
        /// </summary>
        public DownloadConfigurationCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
            MarkAsDeviceConnectedCommand();
        }

        public override void Execute(object parameter)
        {
            // The download itself happens in whoever handles this message.
            FactoryMessageService.Instance.Publish(new DownloadConfigurationMessage());
        }
    }
}
