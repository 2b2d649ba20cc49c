/*
 * Holds the serial settings and Modbus slave address for opening a connection. It implements no
 * marker interface, so Device.Execute runs it on the caller's thread.
 */
using System.IO.Ports;

namespace GARTENO.Device.SD2GARTENO24.Tokens
{
    internal class ConnectToken : IActionToken
    {
        public byte ModbusAddress { get; set; }
        public string ComPort { get; set; }
        public int BaudRate { get; set; }
        public byte DataBits { get; set; }
        public StopBits StopBits { get; set; }
        public Parity Parity { get; set; }

        public ConnectToken(string comPort, byte modbusAddress, int baudRate, byte dataBits, StopBits stopBits, Parity parity)
        {
            ModbusAddress = modbusAddress;
            ComPort = comPort;
            BaudRate = baudRate;
            DataBits = dataBits;
            StopBits = stopBits;
            Parity = parity;
        }
    }
}
