/*
 * List-level rule that ignores the given channels and checks the fixed reserved mux range. It
 * passes only if every channel there has no protocol or has its protocol locked for the mux
 * reason.
 */
using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.Locks;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if channel can be used as mux (not previously used as mux or counter-mux)
    /// </summary>
    internal class RequiresMuxRule : MatchRuleBase
    {
        public RequiresMuxRule()
        {
            Error = new MatchRuleError(ChannelsPanel.CantApplySettingBecause.CantUseChannelsAsMux);
            ErrorLevel = 2;
        }

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            var channelStates = channelManager?.GetChannelStates(ReservedChannels.Mux.ChannelRange);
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

                // A channel already held by a ProtocolMuxLock may be shared by another mux user; a
                // channel with an unlocked or otherwise locked protocol stops the check at once.
                if (channelState.HasProtocolSet() && !channelState.ProtocolIsLocked(ProtocolMuxLock.AssetLockReason))
                {
                    // The message names the whole reserved mux range, not the single failing
                    // channel.
                    FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ReservedChannels.Mux.ChannelRange));
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
