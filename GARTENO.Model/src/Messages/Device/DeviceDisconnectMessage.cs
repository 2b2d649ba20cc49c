/*
 * Disconnect request with no payload, identified only by its SystemName.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Device
{
    public class DeviceDisconnectMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Device.Disconnect";
    }
}
