/*
 * List of channel identifiers that also exposes them grouped under a char key, the same type as
 * IChannelIdentifier.GroupName.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    public interface IChannelList : IList<IChannelIdentifier> {
        IDictionary<char, IList<IChannelIdentifier>> GroupedChannels { get; }
    }
}
