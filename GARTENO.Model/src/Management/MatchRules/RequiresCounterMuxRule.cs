/*
 * List-level rule that ignores the channels passed in and checks the fixed reserved counter-mux
 * range. It passes only if every channel there has no protocol or has its protocol locked for the
 * counter-mux reason.
 */
using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.Locks;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if channel can be used as counter mux (not previously used as mux or counter-mux)
    /// </summary>
    internal class RequiresCounterMuxRule : MatchRuleBase
    {
        public RequiresCounterMuxRule()
        {
            Error = new MatchRuleError(ChannelsPanel.CantApplySettingBecause.CantUseChannelsAsMux);
            ErrorLevel = 2;
        }

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            var channelStates = channelManager?.GetChannelStates(ReservedChannels.CounterMux.ChannelRange);
            if (channelStates == null)
            {
                // A missing manager or missing states fails without recording any error.
                return false;
            }

            foreach (var ch in channelStates)
            {
                var channelState = ch.Value;
                if (channelState == null)
                {
                    // A missing state for any reserved channel also fails silently.
                    return false;
                }

                // A channel already locked by ProtocolCounterMuxLock counts as reusable, so
                // another counter-mux user is accepted; a channel running any other protocol
                // fails.
                if (channelState.HasProtocolSet() && !channelState.ProtocolIsLocked(ProtocolCounterMuxLock.AssetLockReason))
                {
                    // The error reports the whole reserved range rather than the offending
                    // channel.
                    FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ReservedChannels.CounterMux.ChannelRange));
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
