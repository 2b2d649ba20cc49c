using GARTENO.Localization.Keys.Windows;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules.Errors;
using System.Linq;

namespace GARTENO.Model.Management.MatchRules
{
    /// <summary>
    /// Matches if there are not more than the specified number of channel using the specified asset
    /// </summary>
    internal class LimitedNumChannelsRule : MatchRuleBase
    {
        public int MaxNumActiveChannels { get; private set; }
        public string AssetName { get; private set; }

        public LimitedNumChannelsRule(int maxNumActiveChannels, string assetName)
        {
            // Clamped to 1..128, so 0 becomes 1 and 200 becomes 128, and the error text shows the
            // clamped value.
            MaxNumActiveChannels = AutoFixNumChannels(maxNumActiveChannels);
            AssetName = assetName;
            Error = new MatchNumberError(MaxNumActiveChannels, ChannelsPanel.CantApplySettingBecause.SettingAppliesUpToNumChannels);
            ErrorLevel = 5;
        }

        #region Helper Methods

        /// <summary>
        /// Used to fix the argument of the constructor if it is out of range.
        /// WARNING: This function is used in 'private' and possibly future 'public' constructor(s) !!!
        /// </summary>
        /// <param name="numChannels">Current number of channels</param>
        /// <returns>Fixed current number of channels</returns>
        private int AutoFixNumChannels(int numChannels)
        {
            // This clamp repeats the one in NumActiveChannelsRule; change both together.
            if (numChannels < 1)
            {
                return 1;
            }
            if (numChannels > 128)
            {
                return 128;
            }
            return numChannels;
        }

        #endregion

        #region MatchRuleBase Overrides

        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            var inputsInRange = channels.Count;

            // Fails at once if the selection alone is larger than the limit, before the other
            // channels are counted.
            if (inputsInRange > MaxNumActiveChannels)
                { FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null)); return false; }

            // Counts every channel in the device that already uses the asset, including those in
            // the current selection.
            var allActiveInputs = channelManager.GetChannelStates(ChannelRange.AllChannels()).Where(x => x.Value.Assets.Contains(AssetName)).Count();
            // Example: with a limit of 4 and 3 channels already using the asset, 1 channel is
            // spare.
            var spareInputs = MaxNumActiveChannels - allActiveInputs;
            bool isAssetEnabled;
            if (inputsInRange > 0)
            {
                int inputsWithAsset = channels.Where(x => channelManager.GetChannelState(x).Assets.Contains(AssetName)).Count();
                // If some selected channels already use the asset, the rule passes only when all
                // of them do. If none do, the whole selection must fit in the spare count; with 1
                // spare, selecting 2 fails.
                isAssetEnabled = inputsWithAsset > 0 ? inputsWithAsset == inputsInRange : spareInputs >= inputsInRange;
            }
            else
            {
                // With an empty selection, the rule fails only when the limit is already exceeded.
                isAssetEnabled = spareInputs >= 0;
            }

            if (!isAssetEnabled)
                { FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null)); return false; }

            return true;
        }

        #endregion
    }
}
