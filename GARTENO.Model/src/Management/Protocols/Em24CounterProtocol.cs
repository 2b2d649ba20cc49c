/*
 * Defines the EM24 counter protocol. Its group mapper is built from the 'C' to 'F' input range,
 * not from a range size. It needs an unlocked protocol, an input channel inside 'C' to 'F', a
 * group, and counter mux.
 */
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.Mappers;

namespace GARTENO.Model.Management.Protocols
{
    internal class Em24CounterProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.Em24.Counter";

        public Em24CounterProtocol()
        {
            GroupMapper = new GroupToRangeMapper('C', 'F', IoType.Input);

            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            _canBeAppliedRules.Add(new ChannelRangeRule('C', 'F',
                ChannelRangeRule.ExpectedChannelPositions.InsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            _canBeAppliedRules.Add(new RequiresCounterMuxRule());

            // CreateCustomGroupAction is used instead of CreateGroupAction, and counter mux is
            // activated instead of mux.
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateCustomGroupAction(GroupMapper));
            _applyActions.Add(new ActivateCounterMuxAction());
        }
    }
}
