/*
 * Public read-only view of a channel: its type, name, active protocol, lock flag, on/off flags
 * keyed by string, and formula kind.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    public interface IChannelStateRO {
        IoType ChannelType { get; }
        string ChannelName { get; }
        string ActiveProtocol { get; }
        bool ProtocolIsLocked { get; }
        Dictionary<string, bool> OptionStatus { get; }
        FormulaType FormulaType { get; }
    }
}
