/*
 * Device link: connect with RS-485 settings, disconnect, write a ushort-to-ushort configuration
 * map, and start a configuration read that returns nothing.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    internal interface IGartenoDevice
    {
        void TryConnect(IRs485Settings settings);
        void Disconnect();

        void WriteConfiguration(IDictionary<ushort, ushort> configMap);
        void ReadConfiguration();
    }
}
