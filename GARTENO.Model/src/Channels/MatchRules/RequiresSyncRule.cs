/*
 * Checks that the single reserved sync channel is usable. It passes when that channel has no
 * protocol or its protocol is locked for the Sync reason. Otherwise it reports the sync channel.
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
    internal class RequiresSyncRule : MatchRuleBase
    {
        #region Construction
        public RequiresSyncRule()
        {
            Error = new MatchRuleError(Keys.Windows.ChannelsPanel.CantApplySettingBecause.CantUseChannelAsSync);
            ErrorLevel = 2;
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            // Get states
            IChannelState channelState = channelManager?.GetChannelState(ReservedChannels.Sync.SyncChannel);
            // A null manager or a null state fails without adding an error entry.
            if (channelState == null)
                return false;

            // Check for error
            bool isSync = !channelState.HasProtocolSet() || channelState.ProtocolIsLocked("GARTENO.Model.Lock.Reasons.Sync");

            // Error
            if (!isSync)
            {
                // Any protocol on the sync channel that is not locked for Sync, such as a protocol
                // chosen by the user, leads here.
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(ReservedChannels.Sync.SyncChannel));
            }

            return isSync;
        }
        #endregion
    }
}
