/*
 * Holder of per-channel state, groups and the active channel count. It returns an IChannelState
 * for one channel or a map of states for a range, keeps the groups, and reports ranges grouped by
 * protocol name.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IChannelManager : IChannelGuidCreator, IChannelGuidItem {
        int NumActiveChannels { get; set; }

        void SubscribeMessages();
        void NotifyNewChannelStatus(IChannelRange channels);

        IChannelState GetChannelState(IChannelIdentifier channel);
        IDictionary<IChannelIdentifier, IChannelState> GetChannelStates(IChannelRange groupRange);

        /// <summary>
        /// Groups live in a HashSet, so the group type's Equals and GetHashCode decide what counts
        /// as a duplicate.
        /// </summary>
        HashSet<IChannelGroup> Groups { get; }
        /// <summary>
        /// The default reason is the literal text of SystemNames.Lock.Reasons.Group, so editing
        /// that constant does not change this default.
        /// </summary>
        void AddGroup(IChannelRange groupRange, string groupReason = "GARTENO.Model.Lock.Reasons.Group");
        void RemoveGroup(IChannelRange groupRange);
        void NotifyGroupsStatus();

        IDictionary<string, IEnumerable<IChannelRange>> GetRangesByProtocol();

        void Reset();

        void CopyFrom(IChannelManager manager);

        IChannelManager GetCopy();
    }
}
