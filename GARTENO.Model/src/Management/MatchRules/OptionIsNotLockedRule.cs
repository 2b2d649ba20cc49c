using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;
using System.Linq;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if channel's option doesn't have a lock reason 'Option' or if the rule has no assigned option to check against
    /// </summary>
    internal class OptionIsNotLockedRule : MatchRuleBase
    {
        public string OptionName { get; protected set; }

        public OptionIsNotLockedRule(string optionName = null)
        {
            OptionName = optionName;
            Error = new MatchRuleError(ChannelsPanel.CantApplySettingBecause.OptionIsLockedByOutputChannel);
            ErrorLevel = 1;     // this rule has higher priority than other rules!
        }

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelIdentifier channel, IChannelManager channelManager)
        {
            var channelState = channelManager?.GetChannelState(channel);
            if (channelState == null)
            {
                return false;
            }

            // Only locks whose asset name equals OptionName count. With a null OptionName, only
            // locks with a null asset name match.
            var assetLock = channelState.LockedAssets.Where(x => x.AssetName == OptionName).FirstOrDefault();

            // With no matching lock, the rule passes and records nothing.
            if (assetLock == null)
            {
                return true;
            }

            FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String(channelState.Identifier));
            return false;
        }

        #endregion
    }
}
