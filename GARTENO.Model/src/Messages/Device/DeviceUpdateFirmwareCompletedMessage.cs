/*
 * Completion notice for a firmware update with no payload, identified by its SystemName alone.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Device
{
    public class DeviceUpdateFirmwareCompletedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Device.UpdateFirmwareCompleted";
    }
}
