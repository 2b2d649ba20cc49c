/*
 * Fluent stage listing the general feedback messages a device operation can publish. AutoScan
 * switches to the discovery messages for the same reference id.
 */
using System;
using System.Collections.Generic;

namespace GARTENO.Device.Messages.FluentSyntax
{
    internal interface IDeviceSend
    {
        void StartMsg();
        void StopMsg();
        void ErrorMsg();
        void ExceptionMsg(Exception e);
        void NoAvailablePortsMsg();
        void ProgressMsg(int percentage, int currentPart = 1, int numParts = 1, string partName = "");
        void ModbusDataMsg(IDictionary<ushort, ushort> data);

        IDeviceDiscoverySend AutoScan { get; }
    }
}
