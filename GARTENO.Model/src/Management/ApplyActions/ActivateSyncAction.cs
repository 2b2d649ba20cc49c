/*
 * Turns the single reserved sync channel on and off as a system protocol. Apply puts the sync
 * protocol on the channel and adds a ProtocolSyncLock whose count is the number of dynamic ranges
 * in the requesting list. Revert removes a lock built the same way and reverts the protocol only
 * when the lock counter drops to zero. Both return the sync channel plus any channels the protocol
 * reports, or null when the manager or the channel state is missing.
 */
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Locks;

namespace GARTENO.Model.Management.ApplyActions
{
    internal class ActivateSyncAction : Base.ApplyActionBase
    {
        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            IChannelState channel = channelManager?.GetChannelState(ReservedChannels.Sync.SyncChannel);

            // Nothing to change
            if (channel == null) { return null; }

            int refCount = channels.ToDynamicRanges(channelManager).Count();
            // The sync channel is always reported, even if the protocol reports no changes.
            HashSet<IChannelIdentifier> modifiedChannels = new HashSet<IChannelIdentifier> { channel.Identifier };

            IEnumerable<IChannelIdentifier> modifications = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Sync").ApplyOn(channel, channelManager);
            if (modifications != null)
            {
                modifiedChannels.UnionWith(modifications);
            }

            // Only one channel is involved here, so unlike the mux action no group is created or
            // removed.
            channel.AddLock(new ProtocolSyncLock(refCount));

            return modifiedChannels;
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            IChannelState channel = channelManager?.GetChannelState(ReservedChannels.Sync.SyncChannel);

            // Nothing to change
            if (channel == null) { return null; }

            int refCount = channels.ToDynamicRanges(channelManager).Count();
            HashSet<IChannelIdentifier> modifiedChannels = new HashSet<IChannelIdentifier> { channel.Identifier };

            // The sync protocol is reverted only on its last lock, like mux.
            if (channel.RemoveLock(new ProtocolSyncLock(refCount)).LockCounter <= 0)
            {
                IEnumerable<IChannelIdentifier> modifications = ProtocolFactory.Instance.GetProtocol("GARTENO.Model.SystemProtocols.Sync").RevertOn(channel, channelManager);
                if (modifications != null)
                {
                    modifiedChannels.UnionWith(modifications);
                }
            }

            return modifiedChannels;
        }
    }
}
