/*
 * Rule that checks the one reserved sync channel, whatever list it is given. It passes if that
 * channel has no protocol or has its protocol locked for the sync reason.
 */
using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.Locks;
using GARTENO.Model.Management.MatchRules.Errors;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if channel can be used as sync (not previously used as mux or sync)
    /// </summary>
    internal class RequiresSyncRule : MatchRuleBase
    {
        public RequiresSyncRule()
        {
            Error = new MatchRuleError(ChannelsPanel.CantApplySettingBecause.CantUseChannelAsSync);
            ErrorLevel = 2;
        }

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            var channelState = channelManager?.GetChannelState(ReservedChannels.Sync.SyncChannel);
            if (channelState == null)
            {
                // A missing manager or an unknown sync channel fails without recording any error.
                return false;
            }

            var matches = !channelState.HasProtocolSet() || channelState.ProtocolIsLocked(ProtocolSyncLock.AssetLockReason);
            // The error names the reserved sync channel, not any channel from the given list.
            if (!matches)
                { FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ReservedChannels.Sync.SyncChannel)); }
            return matches;
        }

        #endregion
    }
}
