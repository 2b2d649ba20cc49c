using System.Collections.Generic;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels
{
    internal static class ChannelListExtensions
    {
        /// <summary>
        /// Maps each channel to a range with the given mapper (a dynamic range mapper by default)
        /// and returns the distinct ranges
        /// </summary>
        public static IEnumerable<IChannelRange> ToDynamicRanges(this IChannelList channels, IChannelManager channelManager, IGroupToRangeMapper mapper = null)
        {
            // Duplicates are removed using the range type's own equality. Channels that map to the
            // same range give a single entry.
            var ranges = new HashSet<IChannelRange>();
            mapper = mapper ?? new DynamicRangeMapper();
            foreach (var grouped in channels.GroupedChannels)
            {
                foreach (var channel in grouped.Value)
                {
                    if (channel == null) { continue; }
                    var groupedRange = mapper.RangeFromChannel(channel, channelManager);
                    if (!ranges.Contains(groupedRange))
                    {
                        ranges.Add(groupedRange);
                    }
                }
            }

            // The ranges come back in HashSet order, not in channel order.
            return ranges;
        }
    }
}
