/*
 * Turns a channel list into the set of ranges its channels map to. The mapper, a
 * DynamicRangeMapper unless one is passed, is asked for one range per non-null channel. Duplicate
 * ranges collapse in the HashSet according to the ranges' own equality, and no order is kept.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Mappers;


namespace GARTENO.Model.Management
{
    internal static class ChannelListExtensions
    {
        public static IEnumerable<IChannelRange> ToDynamicRanges(this IChannelList channels,
            IChannelManager channelManager, IGroupToRangeMapper mapper = null)
        {
            var ranges = new HashSet<IChannelRange>();
            mapper = mapper ?? new DynamicRangeMapper();
            foreach (var group in channels.GroupedChannels)
            {
                foreach (var channel in group.Value)
                {
                    if (channel == null) continue;
                    var newRange = mapper.RangeFromChannel(channel, channelManager);
                    if (!ranges.Contains(newRange))
                    {
                        ranges.Add(newRange);
                    }
                }
            }
            return ranges;
        }


    }
}
