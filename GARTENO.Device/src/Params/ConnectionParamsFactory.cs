/*
 * Builds connection parameter objects from explicit settings, a connect token, or an auto-scan
 * token.
 */
using GARTENO.Device.SD2GARTENO24.Tokens;
using System.IO.Ports;

namespace GARTENO.Device.Params
{
    internal class ConnectionParamsFactory
    {
        /// <summary>
        /// Unlike the ConnectionParams default of 1, the Modbus address here defaults to 0 when it
        /// is not given.
        /// </summary>
        public static IConnectionParams FromSpecificParams(string comPort, int baudRate, byte dataBits, StopBits stopBits, Parity parity, byte modbusAddress = 0)
        {
            return new ConnectionParams
            {
                ComPort = comPort,
                BaudRate = baudRate,
                DataBits = dataBits,
                Parity = parity,
                StopBits = stopBits,
                Address = modbusAddress,
            };
        }

        public static IConnectionParams FromConnectToken(ConnectToken token)
        {
            return FromSpecificParams(
                token.ComPort,
                token.BaudRate,
                token.DataBits,
                token.StopBits,
                token.Parity,
                token.ModbusAddress);
        }

        /// <summary>
        /// Only the COM port comes from the token. Baud rate, data bits, stop bits, address and
        /// parity keep the ConnectionParams defaults.
        /// </summary>
        public static IConnectionParams FromAutoScanToken(AutoScanToken token)
        {
            return new ConnectionParams
            {
                ComPort = token.ComPort
            };
        }
    }
}
