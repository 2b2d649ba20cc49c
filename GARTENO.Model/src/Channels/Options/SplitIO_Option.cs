/*
 * Split I/O option for input channels. It is allowed unless this option is locked on the channel.
 * No ChannelHasNoProtocolRule is added here, and the default apply actions are called with true.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Options
{
    internal class SplitIO_Option : OptionBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Options.SplitIO"; } }

        public SplitIO_Option()
        {
            // After object initialization

            // Set MatchRules
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            _canBeAppliedRules.Add(new OptionIsNotLockedRule(SystemName));

            // Set Apply actions
            AddDefaultApplyActions(true);
        }
        #endregion
    }
}
