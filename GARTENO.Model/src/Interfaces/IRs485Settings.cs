/*
 * Change-tracked serial link settings: COM port name, Modbus address, and enum-typed baud rate,
 * data length, parity and stop bits.
 */
using GARTENO.Model.Rs485;
using GARTENO.Model.Serialization;

namespace GARTENO.Model.Interfaces
{
    public interface IRs485Settings : IChangesTracker
    {
        string ComPort { get; set; }
        int ModbusAddress { get; set; }
        BaudRates BaudRate { get; set; }
        DataLengths DataLength { get; set; }
        Parities Parity { get; set; }
        StopBits StopBit { get; set; }
    }
}
