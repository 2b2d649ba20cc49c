/*
 * Finds a channel's group range through whichever protocol is currently active on that channel.
 */
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;
using ResourceLoader.Interfaces;
using GARTENO.Model.Channels.Locks;
using System.Resources;
using GARTENO.Localization;
using GARTENO.Model.Channels.Settings;

namespace GARTENO.Model.Channels.Mappers
{
    internal class DynamicRangeMapper : IGroupToRangeMapper
    {
        public IChannelRange RangeFromChannel(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // Returns null when there is no manager or the channel has no state, so no range can
            // be worked out.
            var channelState = channelManager?.GetChannelState(channel);
            if(channelState == null)
            {
                return null;
            }
            var dynamicMapping = channelState.ActiveProtocol;
            // The protocol is looked up by the channel's active protocol value. Its own group
            // mapper then decides the range.
            var protocol = ProtocolFactory.Instance.GetProtocol(dynamicMapping);
            var groupMapping = protocol?.GroupMapper;
            if(groupMapping != null)
            {
                return groupMapping.RangeFromChannel(channel, channelManager);
            }
            // When the protocol is unknown or has no mapper, the channel is treated as a group of
            // one: a range that starts and stops at the same channel.
            return new ChannelRange(channel, channel);
        }
    }
}
