/*
 * Defines the EM24 analog protocol for input channels, grouped in 16-channel ranges. It can be
 * applied only when the protocol is not locked, the channel is outside 'A' to 'F', and the group,
 * mux and sync rules all pass.
 */
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.Mappers;

namespace GARTENO.Model.Management.Protocols
{
    internal class Em24AnalogProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.Em24.Analog";

        public Em24AnalogProtocol()
        {
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._16_Channels);

            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            _canBeAppliedRules.Add(new ChannelRangeRule('A', 'F',
                ChannelRangeRule.ExpectedChannelPositions.OutsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            _canBeAppliedRules.Add(new RequiresMuxRule());
            _canBeAppliedRules.Add(new RequiresSyncRule());

            // After the default actions, the group is created, then mux is activated, then sync.
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
            _applyActions.Add(new ActivateMuxAction());
            _applyActions.Add(new ActivateSyncAction());
        }
    }
}
