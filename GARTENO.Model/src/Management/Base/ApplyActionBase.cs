/*
 * Base for apply actions. The list overloads loop over the channels and call the single-channel
 * overload, which runs the subclass override through virtual dispatch. They merge every reported
 * identifier into a set, so a channel reported twice appears once. The single-channel defaults
 * return null, so a subclass that overrides neither gets an empty set from the list calls.
 */
using GARTENO.Model.Interfaces;
using System.Collections.Generic;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Helpers to describe an apply action
    /// </summary>
    internal abstract class ApplyActionBase : IApplyAction
    {
        #region VIRTUAL METHODS - IApplyAction

        /// <summary>
        /// Returning null means "nothing modified", and the list loop skips it.
        /// </summary>
        public virtual IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            return null; // To be overriden
        }

        /// <summary>
        /// A null list gives null and an empty list gives an empty set. The manager and settings
        /// are passed on unchecked.
        /// </summary>
        public virtual IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (channels == null) return null;

            var success = new HashSet<IChannelIdentifier>();
            foreach (IChannelIdentifier channel in channels)
            {
                var modifiedChannels = this.ApplyActionOn(channel, channelManager, settings);
                if (modifiedChannels != null) success.UnionWith(modifiedChannels);
            }
            return success;
        }

        public virtual IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            return null; // To be overriden
        }

        /// <summary>
        /// Same loop as the apply overload but calls the revert overload, in the list's own channel
        /// order.
        /// </summary>
        public virtual IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (channels == null) return null;

            var success = new HashSet<IChannelIdentifier>();
            foreach (IChannelIdentifier channel in channels)
            {
                var modifiedChannels = this.RevertActionOn(channel, channelManager, settings);
                if (modifiedChannels != null) success.UnionWith(modifiedChannels);
            }
            return success;
        }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Helper to generate the channels list modified from the contents of the IChannelState
        /// </summary>
        /// <param name="channelState">IChannelState from which the Identifier will be retrieved as list</param>
        /// <returns>List of channel identifiers modified</returns>
        protected IEnumerable<IChannelIdentifier> ToModifiedChannelsList(IChannelState channelState)
        {
            // Returns a new one-item list holding only the state's own identifier.
            return new List<IChannelIdentifier>() { channelState.Identifier };
        }

        #endregion

    }
}
