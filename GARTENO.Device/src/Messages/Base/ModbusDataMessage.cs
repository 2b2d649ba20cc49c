/*
 * Data feedback message holding a map of ushort keys to ushort values read over Modbus. The
 * dictionary is stored as passed.
 */
using System.Collections.Generic;

namespace GARTENO.Device.Messages.Base
{
    internal class ModbusDataMessage : DataMessage, IModbusDataMessage
    {
        public IDictionary<ushort, ushort> ReadData { get; private set; }

        public ModbusDataMessage(int referenceId, IDictionary<ushort, ushort> data)
            : base(referenceId)
        {
            ReadData = data;
        }
    }
}
