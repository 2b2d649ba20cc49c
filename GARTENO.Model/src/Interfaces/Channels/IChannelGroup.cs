/*
 * Group over a channel range, with the reason it was made and its active protocol; it also
 * supplies a channel GUID string.
 */
namespace GARTENO.Model.Interfaces.Channels {
    public interface IChannelGroup : IChannelGuidItem{
        IChannelRange GroupRange { get; }

        string GroupReason { get; }

        string ActiveProtocol { get; }

        void CopyFrom(IChannelGroup otherGroup);
        IChannelGroup GetCopy();
    }
}
