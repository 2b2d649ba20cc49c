/*
 * EM24 counter protocol, limited to input groups C to F. That span is mapped as one custom group.
 * The protocol needs the counter-mux channels and activates them on apply.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class Em24CounterProtocol : ProtocolBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Protocols.Em24.Counter"; } }

        public Em24CounterProtocol()
        {
            // After object initialization

            // Set Group mapper
            GroupMapper = new GroupToRangeMapper('C', 'F', IoType.Input);

            // Set MatchRules
            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            // InsideRange means any selected channel outside C to F fails, and the error shows the
            // C to F range.
            _canBeAppliedRules.Add(new ChannelRangeRule('C', 'F', ChannelRangeRule.ExpectedChannelPositions.InsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            _canBeAppliedRules.Add(new RequiresCounterMuxRule());
            
            // Set Apply actions
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateCustomGroupAction(GroupMapper));
            _applyActions.Add(new ActivateCounterMuxAction());
        }
        #endregion
    }
}
