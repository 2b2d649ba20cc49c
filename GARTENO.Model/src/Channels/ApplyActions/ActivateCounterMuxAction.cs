using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Interfaces.Channels;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Activates the counter Mux protocol
    /// </summary>
    internal class ActivateCounterMuxAction : ApplyActionBase
    {
        /// <summary>
        /// Applies the CounterMux system protocol and a counter lock to every channel of the
        /// reserved CounterMux range, then registers that range as one group. The lock count is the
        /// number of dynamic ranges the selected channels map to.
        /// </summary>
        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            //check if we have got a channelManager
            if (channelManager == null)
            {
                return null;
            }

            //get all channel states from the channel manager
            var channelStates = channelManager.GetChannelStates(ReservedChannels.CounterMux.ChannelRange);
            if (channelStates == null)
            {
                return null;
            }

            // For example, selected channels spread over 2 dynamic ranges give a lock with count
            // 2.
            int mappedDynamicRangesCount = channels.ToDynamicRanges(channelManager).Count();

            var listOfAffectedChannelIds = new HashSet<IChannelIdentifier>();
            foreach (var kvp in channelStates)
            {
                //get the corresponding channel state
                IChannelState cs = kvp.Value;
                if (cs == null)
                {
                    // A missing state stops the whole action, but the channels handled before it
                    // keep their protocol and lock.
                    return null;
                }

                //Activate the shadow protocol related to the Mux protocol on all Mux-channels
                var protocolEnumerable = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.CounterMux").ApplyOn(cs, channelManager);

                if (protocolEnumerable != null)
                {
                    listOfAffectedChannelIds.UnionWith(protocolEnumerable.ToList());
                }

                //Set a lock for all Mux-channels
                cs.AddLock(new ProtocolCounterMuxLock(mappedDynamicRangesCount));
            }

            //We need to lock the value for all MUX channels so we add a new group
            channelManager.AddGroup(ReservedChannels.CounterMux.ChannelRange, "GARTENO.Model.Lock.Reasons.CounterMux");

            //We return all states as mofified
            listOfAffectedChannelIds.UnionWith(channelStates.Keys);

            return listOfAffectedChannelIds;
        }

        /// <summary>
        /// Removes the counter lock from each CounterMux channel. The protocol is reverted on a
        /// channel only when its lock count reaches zero. The group is removed only if every
        /// channel reached zero.
        /// </summary>
        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            //check if we have got a channelManager
            if (channelManager == null)
            {
                return null;
            }

            //get all channel states from the channel manager
            var channelStates = channelManager.GetChannelStates(ReservedChannels.CounterMux.ChannelRange);
            if (channelStates == null)
            {
                return null;
            }

            int mappedDynamicRangesCount = channels.ToDynamicRanges(channelManager).Count();

            var listOfAffectedChannelIds = new HashSet<IChannelIdentifier>();
            bool removeCounterMuxGroup = true;
            foreach (var kvp in channelStates)
            {
                //get the corresponding channel state
                IChannelState cs = kvp.Value;
                if (cs == null)
                {
                    return null;
                }

                // Must use the same count as on apply so that the counter returns to zero.
                var mux = cs.RemoveLock(new ProtocolCounterMuxLock(mappedDynamicRangesCount));
                bool removeCounterMuxProtocol = mux.LockCounter <= 0;
                if (removeCounterMuxProtocol)
                {
                    var protocolEnumerable = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.CounterMux").RevertOn(cs, channelManager);

                    if (protocolEnumerable != null)
                    {
                        listOfAffectedChannelIds.UnionWith(protocolEnumerable.ToList());
                    }
                }

                // A single channel that is still locked keeps the group for all channels.
                removeCounterMuxGroup &= removeCounterMuxProtocol;
            }

            if (removeCounterMuxGroup)
            {
                channelManager.RemoveGroup(ReservedChannels.CounterMux.ChannelRange);
            }

            //We return all states as mofified
            listOfAffectedChannelIds.UnionWith(channelStates.Keys);

            return listOfAffectedChannelIds;
        }
    }
}
