/*
 * Builds channel protocols, lists the implemented ones, and looks one up by system name.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IProtocolFactory {
        IReadOnlyList<IChannelProtocol> PopulateProtocols();
        IReadOnlyList<IChannelProtocol> GetImplementedProtocols();

        IChannelProtocol GetProtocol(string systemName);
    }
}
