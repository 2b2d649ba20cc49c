/*
 * Supplies channel protocols: a populated list, the implemented list, and lookup by system name.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    internal interface IProtocolFactory
    {
        IReadOnlyList<IChannelProtocol> PopulateProtocols();
        IReadOnlyList<IChannelProtocol> GetImplementedProtocols();
        IChannelProtocol GetProtocol(string systemName);
    }
}
