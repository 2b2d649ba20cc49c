/*
 * Has the same shape as IRealtimeBitVariable: a channel identifier, a name and a published flag.
 */
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Interfaces.XmlDriver {
    public interface IRealtimeWordVariable {
        bool IsPublished { get; set; }
        IChannelIdentifier Identifier { get; set; }
        string VarName { get; set; }
    }
}
