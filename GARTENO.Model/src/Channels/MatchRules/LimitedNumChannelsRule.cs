/*
 * Limits how many channels may carry a given asset name at the same time. It first rejects a
 * change list that is longer than the limit. It then compares the channels that already hold the
 * asset, counted across all channels, with the channels being changed. Every failure records the
 * same numeric message through FailedRulesManager.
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
    internal class LimitedNumChannelsRule : MatchRuleBase
    {
        #region Construction
        public LimitedNumChannelsRule(int maxNumActiveChannels, string assetName)
        {
            // The value is clamped into 1..128, so 0 becomes 1 and 300 becomes 128. The limit
            // stored here and the number shown in the message are therefore never zero or
            // negative.
            MaxNumActiveChannels = AutoFixNumChannels(maxNumActiveChannels);
            AssetName = assetName;

            Error = new MatchNumberError(MaxNumActiveChannels, Keys.Windows.ChannelsPanel.CantApplySettingBecause.SettingAppliesUpToNumChannels);
            ErrorLevel = 5;
        }
        #endregion

        #region Properties
        public int MaxNumActiveChannels { get; private set; }
        public string AssetName { get; private set; }
        #endregion

        #region Private methods
        private int AutoFixNumChannels(int numChannels)
        {
            if (numChannels < 1)
                return 1;

            if (numChannels > 128)
                return 128;

            return numChannels;
        }
        #endregion

        #region Overridden methods
        public override bool Matches(IChannelList channels, IChannelManager channelManager)
        {
            int numOfModifiedChannels = channels.Count;

            // With the limit of 2 used by Em24AlarmProtocol, a list of 3 channels fails here,
            // before any state is read.
            if (numOfModifiedChannels > MaxNumActiveChannels)
            {
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null));
                return false;
            }

            int numOfChannelsWithSameAsset = channelManager.GetChannelStates(ChannelRange.AllChannels()).Where(x => x.Value.Assets.Contains(AssetName)).Count();
            // This result is negative when more channels already hold the asset than the limit
            // allows.
            int availableSpace = MaxNumActiveChannels - numOfChannelsWithSameAsset;

            bool valid;

            if (numOfModifiedChannels > 0)
            {
                int numOfModifiedChannelsWithSameAsset = channels.Where(x => channelManager.GetChannelState(x).Assets.Contains(AssetName)).Count();

                // If some of the changed channels already hold the asset, the change is valid only
                // when all of them do; those channels are already counted, so no free slots are
                // needed. Otherwise each changed channel needs a free slot. Example: a limit of 2
                // with 1 current holder leaves 1 slot, so 1 new channel passes and 2 new channels
                // fail.
                if (numOfModifiedChannelsWithSameAsset > 0)
                {
                    valid = numOfModifiedChannelsWithSameAsset == numOfModifiedChannels;
                }
                else
                {
                    valid = availableSpace >= numOfModifiedChannels;
                }
            }
            else
            {
                // An empty list passes unless the existing holders already exceed the limit.
                valid = availableSpace >= 0;
            }

            if (!valid)
                FailedRulesManager.Instance.AddRuleErrorFor(this, Error?.String((IChannelIdentifier)null));

            return valid;
        }
        #endregion
    }
}
