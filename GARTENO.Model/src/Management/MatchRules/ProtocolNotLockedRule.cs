using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if channel's protocol is not locked for any reason
    /// </summary>
    internal class ProtocolNotLockedRule : MatchRuleBase
    {
        #region MatchRuleBase Overrides

        /// <summary>
        /// This rule never records an error text, so a failure leaves no message in
        /// FailedRulesManager.
        /// </summary>
        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            var channelState = channelManager?.GetChannelState(channel);
            // This passes the same reason string as OptionLock.AssetLockReason, not one of the
            // protocol lock reasons.
            return channelState != null && !channelState.ProtocolIsLocked("GARTENO.Model.Lock.Reasons.AnyReason");
        }

        #endregion
    }
}
