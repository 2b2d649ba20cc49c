/*
 * Internal device contract: exposes the Modbus interface, can reset it, and starts or stops a
 * background thread.
 */
using GARTENO.Device.SD2GARTENO24.Modbus;

namespace GARTENO.Device
{
    internal interface IDeviceInternal
    {
        IModbusInterface Modbus { get; }
        void ResetModbusInterface();
        void StartBackgroundThread();
        void StopBackgroundThread();
    }
}
