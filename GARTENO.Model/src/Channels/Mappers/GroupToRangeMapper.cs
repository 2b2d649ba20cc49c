/*
 * Maps a channel to the range of its group in one of two fixed ways, chosen by which constructor
 * was used. With a group size, each channel's range is built from its group name, its type and
 * that size. With a start group, a stop group and a type, one custom range is built up front and
 * returned for every channel.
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
    // A built-in group mapping class that can be used to achieve simple channel group mappings
    internal class GroupToRangeMapper : IGroupToRangeMapper
    {
        /// <summary>
        /// Size-based mode: CustomGroupRange stays null, so each lookup builds a range from the
        /// channel itself.
        /// </summary>
        public GroupToRangeMapper(ChannelRange.RangeSize groupSize)
        {
            GroupSize = groupSize;
        }

        /// <summary>
        /// Custom mode: the range is built once here. GroupSize keeps its default value and is not
        /// consulted afterwards.
        /// </summary>
        public GroupToRangeMapper(char startGroup, char stopGroup, IoType rangeType)
        {
            CustomGroupRange = ChannelRange.GroupRangeCustom(startGroup, stopGroup, rangeType);
        }

        public ChannelRange.RangeSize GroupSize { get; protected set; }

        private IChannelRange CustomGroupRange { get; set; }

        public IChannelRange RangeFromChannel(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // A null custom range is what selects size-based mode.
            if (CustomGroupRange == null)
            {
                return ChannelRange.GroupRange(channel.GroupName, channel.ChannelType, GroupSize);
            }
            else
            {
                // The same range object is returned for every channel, whatever its group or type.
                return CustomGroupRange;
            }
        }
    }
}
