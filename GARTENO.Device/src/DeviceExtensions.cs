/*
 * Gives IDevice one method per operation. Each method builds a token through DeviceTokenFactory,
 * hands it to the device's Execute and returns the integer Execute gives back. For the
 * SD2GARTENO24 device that integer is the reference id under which the outcome is later reported.
 * Queued and task-run tokens finish after the call has returned.
 */
using System.Collections.Generic;

namespace GARTENO.Device
{
    public static class DeviceExtensions
    {
        public static int Connect(this IDevice dev, Params.IConnectionParams _params)
        {
            // A null params object gives a null token here, and Device.Execute answers that with
            // an error message and KnownReferenceIds.NotExecuted.
            var container = DeviceTokenFactory.GetConnectionToken(_params);
            return dev.Execute(container);
        }

        public static int Disconnect(this IDevice dev)
        {
            return dev.Execute(DeviceTokenFactory.GetDisconnectionToken());
        }

        public static int Write(this IDevice dev, IDictionary<ushort, ushort> data)
        {
            return dev.Execute(DeviceTokenFactory.GetWriteModbusToken(data));
        }

        public static int Read(this IDevice dev, ushort startReg, ushort numberOfRead)
        {
            return dev.Execute(DeviceTokenFactory.GetReadModbusToken(startReg, numberOfRead));
        }

        public static int DownloadConfiguration(this IDevice dev, IDictionary<ushort, ushort> data)
        {
            return dev.Execute(DeviceTokenFactory.GetDownloadConfigurationToken(data));
        }

        public static int UpgradeFirmware(this IDevice dev, string path, string specificComPort)
        {
            return dev.Execute(DeviceTokenFactory.GetUpdateFirmwareToken(path, specificComPort));
        }

        public static int GetAutoDiscoveryPorts(this IDevice dev)
        {
            return dev.Execute(DeviceTokenFactory.GetAutoDiscoveryPortsToken());
        }

        public static int AutoDiscovery(this IDevice dev, string comport)
        {
            return dev.Execute(DeviceTokenFactory.GetAutoDiscoveryToken(comport));
        }

    }
}
