/*
 * Reply to a Modbus read carrying values keyed by ushort address, with ushort values. The
 * dictionary is kept as given and can be replaced through its setter.
 */
using System.Collections.Generic;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Modbus
{
    public class ReadModbusDataCompleted : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Modbus.ReadCompleted";
        public IDictionary<ushort, ushort> ModbusData { get; set; }

        public ReadModbusDataCompleted(IDictionary<ushort, ushort> modbusData)
        {
            ModbusData = modbusData;
        }
    }
}
