/*
 * Maps a channel to a channel range, using a channel manager.
 */
namespace GARTENO.Model.Interfaces
{
    internal interface IGroupToRangeMapper
    {
        IChannelRange RangeFromChannel(IChannelIdentifier channel, IChannelManager channelManager);
    }
}
