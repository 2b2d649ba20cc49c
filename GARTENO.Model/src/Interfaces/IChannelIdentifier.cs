/*
 * Identifies a channel by overall index and by group letter plus in-group index, with its I/O
 * type, name and identifier text.
 */
namespace GARTENO.Model.Interfaces
{
    public interface IChannelIdentifier
    {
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
