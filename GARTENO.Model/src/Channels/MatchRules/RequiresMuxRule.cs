/*
 * Checks that every channel in the reserved mux range can be taken over. Each such channel must
 * either have no protocol or have its protocol locked for the Mux reason. The list of channels
 * being changed is not examined.
 */
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class RequiresMuxRule : MatchRuleBase
    {
        #region Construction
        public RequiresMuxRule()
        {
            Error = new MatchRuleError(Keys.Windows.ChannelsPanel.CantApplySettingBecause.CantUseChannelsAsMux);
            // The message key and level are the same as in RequiresCounterMuxRule; only the range
            // and the lock reason differ.
            ErrorLevel = 2;
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // Get states
            var states = channelManager?.GetChannelStates(ReservedChannels.Mux.ChannelRange);
            // A null manager or a null state collection fails without adding an error entry. A
            // null state found inside the loop below does the same.
            if (states == null)
                return false;

            // Iterate over every Mux channel
            foreach (var state in states)
            {
                // Check for error
                IChannelState channelState = state.Value;
                if (channelState == null)
                    return false;

                // The first mux channel running a protocol that lacks the Mux lock stops the scan,
                // and the whole mux range is reported. Channels already claimed for the mux carry
                // that lock, so they pass again.
                if (channelState.HasProtocolSet() && !channelState.ProtocolIsLocked("GARTENO.Model.Lock.Reasons.Mux"))
                {
                    FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ReservedChannels.Mux.ChannelRange));
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
