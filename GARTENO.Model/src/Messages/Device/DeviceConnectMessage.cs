/*
 * Connect request that can carry RS-485 connection settings.
 */
using GARTENO.Model.Interfaces.Rs485;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Device
{
    public class DeviceConnectMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Device.Connect";
        public IRs485Settings ConnectionSettings { get; set;}

        /// <summary>
        /// The settings default to null, so a parameterless construction sends a connect request
        /// with no settings attached.
        /// </summary>
        public DeviceConnectMessage(IRs485Settings connectionSettings = null)
        {
            ConnectionSettings = connectionSettings;
        }
    }
}
