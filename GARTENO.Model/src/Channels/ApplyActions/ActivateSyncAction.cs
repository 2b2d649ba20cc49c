using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Interfaces.Channels;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Activates the Sync protocol, it sets the shadow protocol to Sync and expands the protocol to all channels in the group
    /// </summary>
    internal class ActivateSyncAction : ApplyActionBase
    {
        /// <summary>
        /// Applies the Sync system protocol and a counted lock to the single reserved Sync channel.
        /// No group is created here.
        /// </summary>
        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            //check if we have got a channelManager
            if (channelManager == null)
            {
                return null;
            }

            //get the correstponding channel state
            var channelState = channelManager.GetChannelState(ReservedChannels.Sync.SyncChannel);
            if (channelState == null)
            {
                return null;
            }

            int mappedDynamicRangesCount = channels.ToDynamicRanges(channelManager).Count();

            // The Sync channel itself is always reported as modified.
            var listOfAffectedChannelIds = new HashSet<IChannelIdentifier> { channelState.Identifier };

            //Activate the shadow protocol related to the Sync protocol
            var protocolEnumerable = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Sync").ApplyOn(channelState, channelManager);
            if (protocolEnumerable != null)
            {
                listOfAffectedChannelIds.UnionWith(protocolEnumerable);
            }

            //Set a lock for the Sync-channel
            channelState.AddLock(new ProtocolSyncLock(mappedDynamicRangesCount));

            return listOfAffectedChannelIds;
        }

        /// <summary>
        /// Reverts the Sync protocol only when the lock count falls to zero or below, so nested
        /// activations keep it active.
        /// </summary>
        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            //check if we have got a channelManager
            if (channelManager == null)
            {
                return null;
            }

            //get the corresponding channel state
            var channelState = channelManager.GetChannelState(ReservedChannels.Sync.SyncChannel);
            if (channelState == null)
            {
                return null;
            }

            int mappedDynamicRangesCount = channels.ToDynamicRanges(channelManager).Count();

            var listOfAffectedChannelIds = new HashSet<IChannelIdentifier> { channelState.Identifier };

            // The count must match the one used on apply for the lock to balance.
            var sync = channelState.RemoveLock(new ProtocolSyncLock(mappedDynamicRangesCount));
            bool removeSyncProtocol = sync.LockCounter <= 0;
            if (removeSyncProtocol)
            {
                var protocolEnumerable = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Sync").RevertOn(channelState, channelManager);
                if (protocolEnumerable != null)
                {
                    listOfAffectedChannelIds.UnionWith(protocolEnumerable);
                }
            }

            return listOfAffectedChannelIds;
        }
    }
}
