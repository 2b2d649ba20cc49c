/*
 * Base for channel match rules. Each instance gets its own Guid, which FailedRulesManager uses as
 * the key for the rule's error messages. The list overload tests channels one at a time through
 * the single-channel overload. By default that overload accepts every channel.
 */
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;
using System;

namespace GARTENO.Model.Channels.Base
{
    // Common code to test rules on single or muliple channels
    internal abstract class MatchRuleBase : IMatchRule
    {
        public MatchRuleBase()
        {
            // A fresh Guid per instance keeps errors recorded for one rule apart from those of any
            // other instance.
            Guid = Guid.NewGuid();
            Error = null;
        }
        #region IMatchRule

        public Guid Guid { get; protected set; }

        public IMatchRuleError Error { get; protected set; }

        // Lower error levels override higher error levels.
        public int ErrorLevel { get; protected set; }

        /// <summary>
        /// Default accepts any channel; subclasses override this to add a real test.
        /// </summary>
        public virtual bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            return true;
        }

        /// <summary>
        /// A null list fails and an empty list passes. Checking stops at the first channel that
        /// fails.
        /// </summary>
        public virtual bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            if (channels == null)
                return false;
            foreach (var channel in channels)
            {
                if (!Matches(channel, channelManager))
                    return false;
            }
            return true;
        }
        #endregion
    }
}
