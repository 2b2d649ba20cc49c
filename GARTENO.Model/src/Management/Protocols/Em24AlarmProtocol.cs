/*
 * Defines the EM24 alarm protocol. It needs an input channel with no protocol and passes a
 * LimitedNumChannelsRule with a limit of 2 for its own name. It creates no group.
 */
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;

namespace GARTENO.Model.Management.Protocols
{
    internal class Em24AlarmProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.Em24.Alarm";

        public Em24AlarmProtocol()
        {
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule(SystemName));
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            _canBeAppliedRules.Add(new LimitedNumChannelsRule(2, SystemName));

            AddDefaultApplyActions();
        }
    }
}
