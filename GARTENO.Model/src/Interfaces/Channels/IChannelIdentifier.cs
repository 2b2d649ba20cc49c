/*
 * One channel, described both by a flat Index and by a group char plus an index within that group,
 * together with its I/O type, name and identifier string.
 */
namespace GARTENO.Model.Interfaces.Channels {
    public interface IChannelIdentifier {
        int Index { get; }
        char GroupName { get; }
        int GroupIndex { get; }
        IoType ChannelType { get; }
        string Name { get; }
        string Identifier { get; }

        void CopyFrom(IChannelIdentifier otherIdentifier);
        IChannelIdentifier GetCopy();
    }
}
