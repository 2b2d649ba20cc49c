/*
 * Realtime variable tied to one channel identifier, with a name and a settable published flag.
 */
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Interfaces.XmlDriver {
    public interface IRealtimeBitVariable {
        bool IsPublished { get; set; }
        IChannelIdentifier Identifier { get; set; }
        string VarName { get; set; }
    }
}
