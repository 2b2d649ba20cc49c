/*
 * Checks one channel and passes it when the channel has no active protocol, or when its active
 * protocol equals an optional name to ignore. Any other protocol fails the check and is reported
 * to FailedRulesManager together with the channel's identifier.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class ChannelHasNoProtocolRule : MatchRuleBase
    {
        #region Construction
        public ChannelHasNoProtocolRule(string ignoreProtocolName = null)
        {
            IgnoreProtocolName = ignoreProtocolName;
            Error = new MatchRuleError(Keys.Windows.ChannelsPanel.CantApplySettingBecause.ChannelIsNotFree);
            // This rule uses level 1, the same as OptionIsNotLockedRule and RequiresGroupRule.
            ErrorLevel = 1;
        }
        #endregion

        #region Properties
        public string IgnoreProtocolName { get; protected set; }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // Get state
            IChannelState channelState = channelManager?.GetChannelState(channel);
            // A null manager or a missing state fails the check without adding an error entry.
            if (channelState == null)
                return false;

            // Check if state has a protocol
            if (!channelState.HasProtocolSet())
                return true;

            // Check if ignore name matches state protocol
            bool ignoredProtocolMatches = channelState.ActiveProtocol == IgnoreProtocolName;

            // Error
            if (!ignoredProtocolMatches)
            {
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(channelState.Identifier));
            }

            // With IgnoreProtocolName null, every channel that has a protocol set fails. With
            // "GARTENO.Model.Protocols.Em24.Alarm", a channel already running that protocol
            // passes, so the same protocol can be applied again.
            return ignoredProtocolMatches;
        }
        #endregion
    }
}
