/*
 * Public data message exposing a ushort-to-ushort map of data read over Modbus.
 */
using System.Collections.Generic;

namespace GARTENO.Device.Messages.Base
{
    public interface IModbusDataMessage : IDataMessage
    {
        IDictionary<ushort, ushort> ReadData { get; }
    }
}
