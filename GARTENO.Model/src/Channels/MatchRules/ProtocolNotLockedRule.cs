/*
 * Passes a channel only when its state exists and its protocol is not locked for the reason
 * "GARTENO.Model.Lock.Reasons.AnyReason".
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class ProtocolNotLockedRule : MatchRuleBase
    {
        #region Construction
        public ProtocolNotLockedRule()
        {
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // Get state
            IChannelState channelState = channelManager?.GetChannelState(channel);

            // A failure here sets no Error and adds no entry to FailedRulesManager.
            return (channelState != null) && !channelState.ProtocolIsLocked("GARTENO.Model.Lock.Reasons.AnyReason");
        }
        #endregion
    }
}
