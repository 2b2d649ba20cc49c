/*
 * Maps a channel to a channel range using the channel manager passed in.
 */
namespace GARTENO.Model.Interfaces.Channels {
    internal interface IGroupToRangeMapper {
        IChannelRange RangeFromChannel(IChannelIdentifier channel, IChannelManager channelManager);
    }
}
