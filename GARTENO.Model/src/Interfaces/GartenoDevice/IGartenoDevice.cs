/*
 * Device link: connect with RS-485 settings, disconnect, and read or write a configuration given
 * as a map from ushort to ushort. All four methods return void.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Rs485;

namespace GARTENO.Model.Interfaces.GartenoDevice {
    internal interface IGartenoDevice {
        void TryConnect(IRs485Settings settings);
        
        void Disconnect();

        void WriteConfiguration(IDictionary<ushort, ushort> configMap);
        void ReadConfiguration();
    }
}
