/*
 * Checks that every channel in the reserved counter-mux range can be taken over. Each such channel
 * must either have no protocol or have its protocol locked for the CounterMux reason. The list of
 * channels being changed is not examined.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class RequiresCounterMuxRule : MatchRuleBase
    {
        #region Construction
        public RequiresCounterMuxRule()
        {
            Error = new MatchRuleError(Keys.Windows.ChannelsPanel.CantApplySettingBecause.CantUseChannelsAsMux);
            ErrorLevel = 2;
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // Get states
            var states = channelManager?.GetChannelStates(ReservedChannels.CounterMux.ChannelRange);
            // A null manager or a null state collection fails without adding an error entry. A
            // null state found inside the loop below does the same.
            if (states == null)
                return false;

            // Iterate over every CM channel
            foreach (var state in states)
            {
                // Check for error
                IChannelState channelState = state.Value;
                if (channelState == null)
                    return false;

                // The first channel running a protocol that lacks the CounterMux lock stops the
                // scan, and the whole counter-mux range is reported. Channels already taken by the
                // counter mux carry that lock, so they pass again.
                if (channelState.HasProtocolSet() && !channelState.ProtocolIsLocked("GARTENO.Model.Lock.Reasons.CounterMux"))
                {
                    FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ReservedChannels.CounterMux.ChannelRange));
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
