/*
 * Maps a channel to the group range it belongs to. The range is either computed from the channel's
 * group name and type at a fixed group size, or is one custom range built once at construction.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.Mappers
{
    /// <summary>
    /// Maps group to channel range
    /// </summary>
    internal class GroupToRangeMapper : IGroupToRangeMapper
    {
        #region Properties

        public ChannelRange.RangeSize GroupSize { get; protected set; }
        private IChannelRange CustomGroupRange { get; set; }

        #endregion

        #region Constructors

        public GroupToRangeMapper(ChannelRange.RangeSize groupSize)
        {
            // output 16 (8) channels to 2,4,8 groups
            GroupSize = groupSize;
        }

        public GroupToRangeMapper(char startGroup, char stopGroup, IoType rangeType)
        {
            CustomGroupRange = ChannelRange.GroupRangeCustom(startGroup, stopGroup, rangeType);
        }

        #endregion

        #region IGroupToRangeMapper

        public IChannelRange RangeFromChannel(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // The size-based constructor leaves CustomGroupRange null, which selects the
            // per-channel computation; channelManager is unused in both branches.
            if (CustomGroupRange == null)
            {
                return ChannelRange.GroupRange(channel.GroupName, channel.ChannelType, GroupSize);
            }
            else
            {
                return CustomGroupRange;
            }
        }

        #endregion
    }
}
