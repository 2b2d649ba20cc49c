/*
 * Double-scan option. It is allowed only on input channels that have no protocol and on which this
 * option is not locked. It registers the default apply actions.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Options
{
    internal class DoubleScanOption : OptionBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Options.DoubleScan"; } }

        public DoubleScanOption()
        {
            // After object initialization

            // Set MatchRules
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule());
            // Passing SystemName ties the lock check to this option's own name.
            _canBeAppliedRules.Add(new OptionIsNotLockedRule(SystemName));

            // Set Apply actions
            AddDefaultApplyActions();
        }
        #endregion
    }
}
