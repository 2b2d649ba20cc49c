using System.ComponentModel;
using System.Windows.Threading;
using IXRITOR.Messages;
using GARTENO.Model.Messages.Device;
using GARTENO.UI.Dialogs;

namespace GARTENO.UI.Windows.Main.Commands.Device
{
    /// <summary>
    /// Asks for a firmware file and hands it to the device; the update finds the adapter itself,
    /// so it does not depend on the connection state.
    /// </summary>
    internal class DeviceUpdateFirmwareCommand : BaseMainWindowCommand
    {
        public DeviceUpdateFirmwareCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
        }

        public override void Execute(object parameter)
        {
            var filePath = DialogFactory.OpenFirmwareFileDialog();
            if (filePath == null)
                return;

            // No specific COM port: the update uses the adapter it finds.
            FactoryMessageService.Instance.Publish(new DeviceUpdateFirmwareMessage(filePath, null));
        }
    }
}
