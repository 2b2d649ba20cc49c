/*
 * Adds or removes one fixed lock on a single channel's state. The group actions pass it a group
 * lock so that every channel they cover gets the same lock.
 */
using GARTENO.Model.Interfaces.Channels;
using System.Collections.Generic;
using GARTENO.Model.Channels.Base;

namespace GARTENO.Model.Channels.ApplyActions
{
    /// <summary>
    /// Add or remove an <see cref="IAssetLock"/> from a channel
    /// </summary>
    internal class LockSingleChannelAction : ApplyActionBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lockToApply">Lock to add or remove</param>
        public LockSingleChannelAction(IAssetLock lockToApply)
        {
            // The same instance is later passed to both AddLock and RemoveLock, so apply and
            // revert always work with one lock object.
            LockToApply = lockToApply;
        }

        /// <summary>
        /// Lock to add or remove
        /// </summary>
        public IAssetLock LockToApply { get; protected set; }

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            // A null manager and an unknown channel both end the call with null, and then nothing
            // is locked or unlocked.
            IChannelState channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)
            {
                return null;
            }

            channelState.AddLock(LockToApply);
            return ToModifiedChannelsList(channelState);
        }

        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            IChannelState channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)
            {
                return null;
            }

            channelState.RemoveLock(LockToApply);
            return ToModifiedChannelsList(channelState);
        }
    }
}
