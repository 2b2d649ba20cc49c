/*
 * Read-only, public view of a channel: type, name, active protocol, lock status, option states by
 * name and formula type.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    public interface IChannelStateRO
    {
        IoType ChannelType { get; }
        string ChannelName { get; }
        string ActiveProtocol { get; }
        bool ProtocolIsLocked { get; }
        Dictionary<string, bool> OptionStatus { get; }
        FormulaType FormulaType { get; }
    }
}
