using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Rs485;

/// <summary>
///
/// Message published by <c>GartenoDeviceService</c> to indicate that the device discover process (see 
/// <c>DeviceDiscoveryMessage</c>) is over. If the discovery succeeded, the public <c>Settings</c> field contains
/// settings for successful connection (baud rate, port and slave address). Otherwise, the public field 
/// <c> DiscoveryFailed</c> is <c>true</c>, and <c>Settings</c> must be ignored.
///
/// </summary>

namespace GARTENO.Model.Messages.Device
{
    /// <summary>
    /// Result of device discovery; Settings matter only when the discovery succeeded.
    /// </summary>
    public class DeviceDiscoveryCompletedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Device.DiscoveryCompleted";
        public IRs485Settings Settings { get; protected set; }
        public bool DiscoveryFailed { get; protected set; }

        public DeviceDiscoveryCompletedMessage(IRs485Settings settings = null)
        {
            Settings = settings;
            // A null settings object or a null ComPort marks the discovery as failed.
            DiscoveryFailed = settings?.ComPort == null;
        }
    }
}
