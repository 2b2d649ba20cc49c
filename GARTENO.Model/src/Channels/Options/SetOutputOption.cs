/*
 * Set-output option. It is allowed only when the ClearOutputsWhenBusFaulty user setting is on and
 * the channel is an output with no protocol.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Options
{
    internal class SetOutputOption : OptionBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Options.SetOutput"; } }

        public SetOutputOption()
        {
            // After object initialization

            // Set MatchRules
            _canBeAppliedRules.Add(new RequiresSettingActivationRule());
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Output));
            // Unlike DoubleScanOption, this option adds no lock check for itself.
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule());

            // Set Apply actions
            AddDefaultApplyActions();
        }
        #endregion
    }
}
