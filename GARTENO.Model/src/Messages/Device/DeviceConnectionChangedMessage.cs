/*
 * Message announcing a device connection status as a GartenoDevice.GartenoConnectionStatus value.
 * The status is set at construction and can still be changed through its public setter.
 */
using GARTENO.Model;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Rs485;

namespace GARTENO.Model.Messages.Device
{
    public class DeviceConnectionChangedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Device.ConnectionStatusChanged";
        public GartenoDevice.GartenoConnectionStatus ConnectionStatus { get; set; }

        public DeviceConnectionChangedMessage(GartenoDevice.GartenoConnectionStatus status)
        {
            ConnectionStatus = status;
        }
    }
}
