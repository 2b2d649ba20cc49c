using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Interfaces.Channels;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Activates the Mux protocol, it sets the shadow protocol to Mux and expands the protocol to all channels in the group
    /// </summary>
    internal class ActivateMuxAction : ApplyActionBase
    {
        /// <summary>
        /// Same scheme as the CounterMux action, for the reserved Mux range and the Mux system
        /// protocol.
        /// </summary>
        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            //check if we have got a channelManager
            if (channelManager == null)
            {
                return null;
            }

            //get all channel states from the channel manager
            var channelStates = channelManager.GetChannelStates(ReservedChannels.Mux.ChannelRange);
            if (channelStates == null)
            {
                return null;
            }

            // The lock count is the number of dynamic ranges the selected channels map to. Revert
            // must compute the same count.
            int mappedDynamicRangesCount = channels.ToDynamicRanges(channelManager).Count();

            var listOfAffectedChannelIds = new HashSet<IChannelIdentifier>();
            foreach (var kvp in channelStates)
            {
                //get the corresponding channel state
                IChannelState cs = kvp.Value;
                if (cs == null)
                {
                    // Aborts midway, and the channels already handled stay locked.
                    return null;
                }

                //Activate the shadow protocol related to the Mux protocol on all Mux-channels
                var protocolEnumerable = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Mux").ApplyOn(cs, channelManager);

                if (protocolEnumerable != null)
                {
                    listOfAffectedChannelIds.UnionWith(protocolEnumerable.ToList());
                }

                //Set a lock for all Mux-channels
                cs.AddLock(new ProtocolMuxLock(mappedDynamicRangesCount));
            }

            //We need to lock the value for all MUX channels so we add a new group
            channelManager.AddGroup(ReservedChannels.Mux.ChannelRange, "GARTENO.Model.Lock.Reasons.Mux");

            //We return all states as mofified
            listOfAffectedChannelIds.UnionWith(channelStates.Keys);

            return listOfAffectedChannelIds;
        }

        /// <summary>
        /// Counts the Mux lock down on each channel. The protocol goes only on channels whose count
        /// is zero or below, and the group goes only when all of them reached that point.
        /// </summary>
        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            //check if we have got a channelManager
            if (channelManager == null)
            {
                return null;
            }

            //get all channel states from the channel manager
            var channelStates = channelManager.GetChannelStates(ReservedChannels.Mux.ChannelRange);
            if (channelStates == null)
            {
                return null;
            }

            int mappedDynamicRangesCount = channels.ToDynamicRanges(channelManager).Count();

            var listOfAffectedChannelIds = new HashSet<IChannelIdentifier>();
            bool removeMuxGroup = true;
            foreach (var kvp in channelStates)
            {
                //get the corresponding channel state
                IChannelState cs = kvp.Value;
                if (cs == null)
                {
                    return null;
                }

                // A lock with the same count as on apply. The returned lock carries the remaining
                // LockCounter.
                var mux = cs.RemoveLock(new ProtocolMuxLock(mappedDynamicRangesCount));
                bool removeMuxProtocol = mux.LockCounter <= 0;
                if (removeMuxProtocol)
                {
                    var protocolEnumerable = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Mux").RevertOn(cs, channelManager);

                    if (protocolEnumerable != null)
                    {
                        listOfAffectedChannelIds.UnionWith(protocolEnumerable.ToList());
                    }
                }

                // Any channel that is still locked keeps the Mux group.
                removeMuxGroup &= removeMuxProtocol;
            }

            if (removeMuxGroup)
            {
                channelManager.RemoveGroup(ReservedChannels.Mux.ChannelRange);
            }

            //We return all states as mofified
            listOfAffectedChannelIds.UnionWith(channelStates.Keys);

            return listOfAffectedChannelIds;
        }
    }
}
