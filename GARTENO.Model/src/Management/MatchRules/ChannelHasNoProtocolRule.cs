/*
 * Rule that accepts a channel with no protocol, or one whose active protocol equals
 * IgnoreProtocolName. Any other channel fails, and the rule records a "channel is not free" error
 * with FailedRulesManager.
 */
using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if channel has no protocol set and is free
    /// </summary>
    internal class ChannelHasNoProtocolRule : MatchRuleBase
    {
        public string IgnoreProtocolName { get; protected set; }

        public ChannelHasNoProtocolRule(string ignoreProtocolName = null)
        {
            IgnoreProtocolName = ignoreProtocolName;
            Error = new MatchRuleError(ChannelsPanel.CantApplySettingBecause.ChannelIsNotFree);
            ErrorLevel = 1;     // this rule has higher priority than other rules! 
        }

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            var channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)
            {
                // A missing manager or an unknown channel fails without recording any error.
                return false;
            }

            if (!channelState.HasProtocolSet())
            {
                return true;
            }

            // A rule built with protocol name P lets a channel already running P pass, so that
            // channel still counts as free here; any other protocol fails.
            var matches = channelState.ActiveProtocol == IgnoreProtocolName;
            if (!matches)
            {
                // The error is stored under this rule's Guid and filled with the channel's name.
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(channelState.Identifier));
            }
            return matches;
        }

        #endregion
    }
}
