/*
 * Modbus connection contract: open with connection parameters, close, and expose the NModbus
 * master and slave address. It also tests auto-scan candidates, reporting whether the parameters
 * worked, failed, or the port was already in use.
 */
using GARTENO.Device.Params;
using NModbus;

namespace GARTENO.Device.SD2GARTENO24.Modbus
{
    internal enum TestAutoScanResult
    {
        ParamsOk,
        ParamsNotOk,
        PortAlreadyInUse
    }

    internal interface IModbusInterface
    {
        IModbusMaster Master { get; }
        IConnectionParams Params { get; }

        bool IsConnected { get; }

        byte SlaveAddress { get; }

        bool OpenConnection(IConnectionParams openParams);
        void CloseConnection();

        TestAutoScanResult TestAutoScanParams(IConnectionParams paramsToTest, out IConnectionParams foundParams);
    }
}
