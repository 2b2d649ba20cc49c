/*
 * Passes a channel unless its state holds a lock for the named option. When it fails, it reports
 * the identifier of the locked channel.
 */
using System.Linq;
using ResourceLoader.Interfaces;
using GARTENO.Localization;
using Keys = GARTENO.Localization.Keys;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules.Errors;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.MatchRules
{
    internal class OptionIsNotLockedRule : MatchRuleBase
    {
        #region Construction
        public OptionIsNotLockedRule(string optionName = null)
        {
            // Each option in this document that uses this rule passes its own SystemName here.
            OptionName = optionName;
            Error = new MatchRuleError(Keys.Windows.ChannelsPanel.CantApplySettingBecause.OptionIsLockedByOutputChannel);
            ErrorLevel = 1;
        }
        #endregion

        #region Properties
        public string OptionName { get; protected set; }        
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            // Get state
            IChannelState channelState = channelManager?.GetChannelState(channel);
            // A null manager or a null state fails without adding an error entry.
            if (channelState == null)
                return false;

            // Check if option has lock
            if (channelState.LockedAssets.Where(x => x.AssetName == OptionName).FirstOrDefault() == null)
                return true;

            // Error
            FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(channelState.Identifier));
            // Any locked asset whose AssetName equals OptionName blocks the option. When
            // OptionName is null, only a lock entry whose AssetName is null matches.
            return false;
        }
        #endregion
    }
}
