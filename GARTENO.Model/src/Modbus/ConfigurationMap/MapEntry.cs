/*
 * Holds one Modbus register as a 16-bit address with 16 bits of data, both truncated from int on
 * construction.
 */
using System.Diagnostics;

namespace GARTENO.Model.Modbus.ConfigurationMap
{
    [DebuggerDisplay("Address={Address,nq} Data={Data,nq}")]
    internal class MapEntry
    {
        // Register/coil address
        public ushort Address;

        // Register value
        public ushort Data;

        // For easier data initialization
        public MapEntry(int address = 0, int data = 0)
        {
            // Both casts keep only the low 16 bits, so an address of -1 becomes 0xFFFF.
            Address = (ushort)address;
            Data = (ushort)data;
        }
    }
}
