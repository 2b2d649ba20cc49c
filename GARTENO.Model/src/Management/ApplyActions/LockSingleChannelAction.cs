/*
 * Adds or removes one fixed lock on a single channel's state and reports that channel as modified.
 * The lock is given once to the constructor, so apply and revert both use the same object. A whole
 * list goes through the base class, which calls these per-channel overrides for every channel and
 * merges the results.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using System.Collections.Generic;

namespace GARTENO.Model.Management.ApplyActions
{
    /// <summary>
    /// Apply a lock to a single channel
    /// </summary>
    internal class LockSingleChannelAction : ApplyActionBase
    {
        #region INITIALISATION

        public LockSingleChannelAction(IAssetLock lockToApply)
        {
            this.LockToApply = lockToApply;
        }

        #endregion

        #region PROPERTIES

        public IAssetLock LockToApply { get; protected set; }

        #endregion

        #region IApplyAction - PUBLIC METHODS

        public override IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            // A null manager or a channel with no state gives null instead of an empty list, and
            // the base class list loop skips that result.
            var channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)  return null;

            // Add the lock on the channel
            channelState.AddLock(this.LockToApply);
            return ToModifiedChannelsList(channelState);
        }

        /// <summary>
        /// Revert passes the same lock object that apply added. Its return value is ignored, so the
        /// channel is reported as modified even if no lock was removed.
        /// </summary>
        public override IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            var channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)  return null;

            // Remove the lock on the channel
            channelState.RemoveLock(this.LockToApply);
            return ToModifiedChannelsList(channelState);
        }

        #endregion

    }
}
