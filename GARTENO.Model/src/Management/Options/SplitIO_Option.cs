/*
 * Option limited to input channels not already locked under its own SystemName. Unlike
 * DoubleScanOption, it accepts channels that already have a protocol.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;

namespace GARTENO.Model.Management.Options
{
    internal class SplitIO_Option : OptionBase
    {
        public override string SystemName => "GARTENO.Model.Options.SplitIO";

        public SplitIO_Option()
        {
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            _canBeAppliedRules.Add(new OptionIsNotLockedRule(SystemName));
            AddDefaultApplyActions(true);
        }
    }
}
