/*
 * Message carrying a Modbus address as a public int, stored as passed with no range check.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Modbus
{
    public class SetModbusAddressMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Modbus.SetModbusAddress";
        public int ModbusAddress;

        public SetModbusAddressMessage(int modbusAddress)
        {
            ModbusAddress = modbusAddress;
        }
    }
}
