/*
 * Stores serial port settings: port name, Modbus address, and baud rate, data length, parity and
 * stop bits as enum values from GARTENO.Model.Rs485.
 */
using GARTENO.Model.Rs485;

namespace GARTENO.Model.Serialization.V1
{
    internal class PortSettingsSerializer
    {
        public string ComPort { get; set; }
        public int ModbusAddress { get; set; }
        public BaudRates BaudRate { get; set; }
        public DataLengths DataLength { get; set; }
        public Parities Parity { get; set; }
        public StopBits StopBits { get; set; }
    }
}
