/*
 * Option that applies only to input channels which have no protocol and are not already locked
 * under this option's own SystemName.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;

namespace GARTENO.Model.Management.Options
{
    internal class DoubleScanOption : OptionBase
    {
        public override string SystemName => "GARTENO.Model.Options.DoubleScan";

        public DoubleScanOption()
        {
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule());
            // The rule matches locks whose asset name equals this SystemName.
            _canBeAppliedRules.Add(new OptionIsNotLockedRule(SystemName));
            AddDefaultApplyActions(false);
        }
    }
}
