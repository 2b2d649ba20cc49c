/*
 * A list of channel identifiers that also exposes them grouped by group letter.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    public interface IChannelList : IList<IChannelIdentifier>
    {
        IDictionary<char, IList<IChannelIdentifier>> GroupedChannels { get; }
    }
}
