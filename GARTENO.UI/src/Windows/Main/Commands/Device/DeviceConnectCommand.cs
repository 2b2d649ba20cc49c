/*
 * Three device commands for the main window. Connect and discovery call the view model directly,
 * while disconnect only publishes a DeviceDisconnectMessage for subscribers to handle. All three
 * are marked blocking. Connect and discovery are marked for the disconnected state and disconnect
 * for the connected state, so the two groups apply to opposite connection states.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands.Device
{
    internal class DeviceConnectCommand : BaseMainWindowCommand
    {
        public DeviceConnectCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
            MarkAsDeviceDisconnectedCommand(); // can connect only if disconnected
        }

        #region ICommand

        public override void Execute(object parameter)
        {
            ViewModel.ConnectToDevice();
        }

        #endregion
    }


    internal class DeviceDisconnectCommand : BaseMainWindowCommand
    {
        public DeviceDisconnectCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
            MarkAsDeviceConnectedCommand(); // can disconnect only if connected
        }

        #region ICommand

        public override void Execute(object parameter)
        {
            // Fully qualified names are needed because this file imports neither the message
            // types' namespace nor the message service's.
            var disconnectCommand = new global::GARTENO.Model.Messages.Device.DeviceDisconnectMessage();
            IXRITOR.Messages.FactoryMessageService.Instance.Publish(disconnectCommand);
        }

        #endregion
    }

    internal class DeviceExecuteDiscoveryCommand : BaseMainWindowCommand
    {
        public DeviceExecuteDiscoveryCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
            // Discovery, like connect, is marked for the disconnected state.
            MarkAsDeviceDisconnectedCommand();
        }

        #region ICommand

        public override void Execute(object parameter)
        {
            ViewModel.ExecuteDeviceDiscovery();
        }

        #endregion
    }
}
