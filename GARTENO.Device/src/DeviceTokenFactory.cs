/*
 * Builds the concrete SD2GARTENO24 token for each operation by copying the caller's arguments into
 * it unchecked. Only the params-based connection overload looks for null.
 */
using System.Collections.Generic;

namespace GARTENO.Device
{
    /// <summary>
    /// Every token here is an SD2GARTENO24 token; its marker interface decides whether Execute runs it
    /// inline, queues it on the background thread, or starts a new task.
    /// </summary>
    public static class DeviceTokenFactory
    {
        public static IActionToken GetUpdateFirmwareToken(string path, string specificComPort)
        {
            return new SD2GARTENO24.Tokens.UpdateFirmwareToken(path, specificComPort);
        }

        public static IActionToken GetDownloadConfigurationToken(IDictionary<ushort, ushort> configData)
        {
            return new SD2GARTENO24.Tokens.DownloadConfigurationToken(configData);
            
        }

        public static IActionToken GetWriteModbusToken(IDictionary<ushort, ushort> data)
        {
            return new SD2GARTENO24.Tokens.WriteModbusToken(data);
        }

        public static IActionToken GetReadModbusToken(ushort startAddress, ushort numberOfRegisters)
        {
            return new SD2GARTENO24.Tokens.ReadModbusToken(startAddress, numberOfRegisters);
        }

        public static IActionToken GetConnectionToken(Params.IConnectionParams _params)
        {
            // A missing params object gives a null token instead of an exception, which
            // Device.Execute reports as KnownReferenceIds.NotExecuted.
            if (_params == null) return null;

            // The params Address becomes the token's ModbusAddress. The ConnectToken constructor
            // takes the port first and the address second.
            return new SD2GARTENO24.Tokens.ConnectToken(_params.ComPort, _params.Address, _params.BaudRate, 
                                              _params.DataBits, _params.StopBits, _params.Parity);
        }

        /// <summary>
        /// Builds the same token as the params overload, for callers holding the serial settings as
        /// separate values. This overload has no null guard.
        /// </summary>
        public static IActionToken GetConnectionToken(string comPort, byte address, 
            int baudRate, byte dataBits, System.IO.Ports.StopBits stopBits, System.IO.Ports.Parity parity)
        {
            return new SD2GARTENO24.Tokens.ConnectToken(comPort, address, baudRate, dataBits, stopBits, parity);
        }
      
        public static IActionToken GetDisconnectionToken()
        {
            return new SD2GARTENO24.Tokens.DisconnectToken();
        }
     

        public static IActionToken GetAutoDiscoveryPortsToken()
        {
            // GetAutoScanPortsToken and AutoScanToken are both task tokens, so listing ports and
            // probing one port run off the calling thread.
            return new SD2GARTENO24.Tokens.GetAutoScanPortsToken();
        }

        public static IActionToken GetAutoDiscoveryToken(string comport)
        {
            return new SD2GARTENO24.Tokens.AutoScanToken(comport);
        }
    }
}
