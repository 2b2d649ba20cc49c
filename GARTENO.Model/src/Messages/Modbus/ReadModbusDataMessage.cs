/*
 * Modbus read request holding a start address and a data size in public int fields. Neither value
 * is checked against the ushort address range.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Modbus
{
    public class ReadModbusDataMessage : IMessageModel
    {

        public string SystemName => "GARTENO.Model.Messages.Modbus.ReadData";
        public int StartAddress;
        public int DataSize;

        public ReadModbusDataMessage(int startAddress, int dataSize)
        {
            StartAddress = startAddress;
            DataSize = dataSize;
        }
    }
}
