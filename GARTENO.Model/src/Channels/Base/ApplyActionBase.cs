/*
 * Applies or reverts an action across channels and reports which channels it changed. The list
 * overloads call the single-channel virtual overload once per channel. They merge every non-null
 * result into one set. In this base class the single-channel overloads change nothing and return
 * null, so a subclass that overrides them gets list handling for free.
 */
using System.Collections.Generic;
using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Base
{
    // Common code to apply actions to single or multiple channels
    internal abstract class ApplyActionBase : IApplyAction
    {
        /// <summary>
        /// Default single-channel apply: returns null, meaning no channel was modified; the list
        /// overload skips null results.
        /// </summary>
        public virtual IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            return null;
        }

        /// <summary>
        /// Returns null for a null list and an empty set for an empty list. The HashSet collapses a
        /// channel reported by several per-channel calls into one entry.
        /// </summary>
        public virtual  IEnumerable<IChannelIdentifier> ApplyActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (channels == null)
                return null;            
            var modifiedChannels = new HashSet<IChannelIdentifier>();
            foreach (var channel in channels)
            {
                var retVal = ApplyActionOn(channel, channelManager, settings);
                if (retVal != null)
                {
                    modifiedChannels.UnionWith(retVal);
                }
            }
            return modifiedChannels;
        }

        /// <summary>
        /// Default single-channel revert mirrors ApplyActionOn: null means nothing was modified.
        /// </summary>
        public virtual  IEnumerable<IChannelIdentifier> RevertActionOn(IChannelIdentifier channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            return null;
        }

        /// <summary>
        /// Same merge rules as the apply list overload, but calls the single-channel RevertActionOn
        /// for each channel.
        /// </summary>
        public virtual  IEnumerable<IChannelIdentifier> RevertActionOn(IChannelList channels, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (channels == null)
                return null;
            var modifiedChannels = new HashSet<IChannelIdentifier>();
            foreach (var channel in channels)
            {
                var retVal = RevertActionOn(channel, channelManager, settings);
                if (retVal != null)
                {
                    modifiedChannels.UnionWith(retVal);
                }
            }
            return modifiedChannels;
        }


        /// <summary>
        /// Wraps one channel state's identifier as a one-element result, the shape the list
        /// overloads merge.
        /// </summary>
        protected IEnumerable<IChannelIdentifier> ToModifiedChannelsList(IChannelState channelState)
        {
            return new List<IChannelIdentifier>() { channelState.Identifier };
        }
    }
}
