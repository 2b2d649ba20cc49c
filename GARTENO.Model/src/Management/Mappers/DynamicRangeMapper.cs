using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.Mappers
{
    /// <summary>
    /// Maps group to channel range based on channel's current active protocol
    /// </summary>
    internal class DynamicRangeMapper : IGroupToRangeMapper
    {
        #region IGroupToRangeMapper

        public IChannelRange RangeFromChannel(IChannelIdentifier channel, IChannelManager channelManager)
        {
            var channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)
            {
                return null;
            }

            // Uses the group mapper of the channel's active protocol, so the group depends on
            // which protocol is set right now.
            var protocol = ProtocolFactory.Instance.GetProtocol(channelState.ActiveProtocol);
            var rangeMapper = protocol?.GroupMapper;
            if (rangeMapper != null)
            {
                return rangeMapper.RangeFromChannel(channel, channelManager);
            }

            // default to single channel mapper if range mapper was not found!
            var groupFactory = new ChannelRange(channel, channel);
            return groupFactory;
        }

        #endregion
    }
}
