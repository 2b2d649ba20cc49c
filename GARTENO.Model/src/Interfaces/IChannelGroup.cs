/*
 * A channel range paired with the reason it was grouped, with copy and clone operations.
 */
namespace GARTENO.Model.Interfaces
{
    internal interface IChannelGroup
    {
        IChannelRange GroupRange { get; }
        string GroupReason { get; }

        void CopyFrom(IChannelGroup otherGroup);
        IChannelGroup GetCopy();
    }
}
