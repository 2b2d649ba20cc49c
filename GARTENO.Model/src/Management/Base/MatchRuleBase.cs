/*
 * Base rule that gets a new random Guid per instance and starts with no error. A list matches only
 * if every channel matches, and the single-channel default accepts every channel.
 */
using GARTENO.Model.Interfaces;
using System;

namespace GARTENO.Model.Management.Base
{
    /// <summary>
    /// Base implementation of IMatchRule
    /// </summary>
    internal abstract class MatchRuleBase : IMatchRule
    {
        #region INITIALISATION

        public MatchRuleBase()
        {
            this.Guid = System.Guid.NewGuid();
            this.Error = null;
        }

        #endregion

        #region IMatchRule PROPERTIES

        public Guid Guid { get; protected set; }

        public IMatchRuleError Error { get; protected set; }

        /// <summary>
        /// Stays 0 unless a subclass sets it. AssetBase uses it to rank failures.
        /// </summary>
        public int ErrorLevel { get; protected set; }

        #endregion

        #region IMatchRule METHODS

        public virtual bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            return true;
        }

        public virtual bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // A null list fails, while an empty list matches because the loop never runs.
            if (channels == null)  return false;

            foreach (IChannelIdentifier channel in channels)
            {
                if (!Matches(channel, channelManager)) return false;
            }
            return true;
        }

        #endregion

    }
}
