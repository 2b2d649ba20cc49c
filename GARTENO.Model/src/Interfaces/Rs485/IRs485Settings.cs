/*
 * Serial link settings: a COM port name, a Modbus address, and enum-typed baud rate, data length,
 * parity and stop bits.
 */
using GARTENO.Model.Rs485;

namespace GARTENO.Model.Interfaces.Rs485 {
    public interface IRs485Settings : IChangesTracker {
        string ComPort { get; set; }
        int ModbusAddress { get; set; }
        BaudRates BaudRate { get; set; }
        DataLengths DataLength { get; set; }
        Parities Parity { get; set; }
        StopBits StopBit { get; set; }
    }
}
