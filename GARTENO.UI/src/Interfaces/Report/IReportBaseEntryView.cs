/*
 * Describes one row of a Modbus report: its description, access type and explanation, read and
 * write function codes, address in decimal and hex, and live value in text and hex, refreshed by
 * UpdateLiveDataFrom.
 */
using System.Collections.Generic;

namespace GARTENO.UI.Interfaces.Report
{
    internal interface IReportBaseEntryView
    {
        string Description { get; }

        string ReadWriteType { get; }

        string ReadWriteExplanation { get; }

        IEnumerable<int> ModbusReadFunctions { get; }

        IEnumerable<int> ModbusWriteFunctions { get; }

        ushort Address { get; }

        string Address_Hex { get; }

        string LiveData { get; }

        string LiveData_Hex { get; }

        void UpdateLiveDataFrom( IDictionary<ushort , ushort> modbusData );
    }
}
