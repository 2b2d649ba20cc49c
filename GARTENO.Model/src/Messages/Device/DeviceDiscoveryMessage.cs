using System.Collections.Generic;
using IXRITOR.Messages;

/// <summary>
///
/// Message publish by <c>ConnectDeviceCommand</c> to tell the device service (<c>GartenoDeviceService</c>) to discovery and connect to
/// the device.The service will respond publishing a <c>DeviceDiscoveryCompletedMessage</c> with the
/// results of the discovery process.
///
/// </summary>

namespace GARTENO.Model.Messages.Device
{
    /// <summary>
    /// Asks for a device discovery, with optional limits.
    /// </summary>
    public class DeviceDiscoveryMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Device.Discovery";

        // optional parameters

        public IList<string> PortsToCheck { get; private set; }
        /// <summary>
        /// When true, a successful discovery is asked to connect as well.
        /// </summary>
        public bool ConnectIfDiscoveryOk { get; set; }

        public DeviceDiscoveryMessage(IList<string> portsToCheck = null, bool connectIfDiscoveryOk = false)
        {
            PortsToCheck = portsToCheck;
            ConnectIfDiscoveryOk = connectIfDiscoveryOk;
        }
    }
}
