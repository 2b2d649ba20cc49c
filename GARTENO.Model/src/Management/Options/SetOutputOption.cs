/*
 * Defines the set-output option. It can be applied only to output channels that pass the
 * setting-activation rule and have no protocol, with ChannelHasNoProtocolRule given null instead
 * of a system name. Applying it runs the default actions.
 */
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;

namespace GARTENO.Model.Management.Options
{
    internal class SetOutputOption : OptionBase
    {
        public override string SystemName => "GARTENO.Model.Options.SetOutput";

        public SetOutputOption() : base()
        {
            _canBeAppliedRules.Add(new RequiresSettingActivationRule());
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Output));
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule(null));

            AddDefaultApplyActions();
        }
    }
}
