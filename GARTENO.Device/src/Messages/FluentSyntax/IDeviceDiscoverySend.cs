/*
 * Fluent stage for auto-scan feedback, reached through Send.AutoScan: the port list, each port
 * tried, and the found or not-found result.
 */
using GARTENO.Device.Params;
using System.Collections.Generic;

namespace GARTENO.Device.Messages.FluentSyntax
{
    internal interface IDeviceDiscoverySend
    {
        void AvailablePortsMsg(IEnumerable<string> portsToScan);
        void TryingComPortMsg(IConnectionParams paramsToTest);
        void DeviceFoundMsg(IConnectionParams foundParams);
        void DeviceNotFoundMsg(string comPort);
    }
}
