/*
 * Defines the BCD protocol with mux, grouping channels in 16-channel ranges. It can be applied
 * only when the protocol is not locked, the channel lies outside the 'A' to 'B' range, and both
 * the group and mux rules pass.
 */
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.Mappers;

namespace GARTENO.Model.Management.Protocols
{
    internal class BcdMuxProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.Bcd.WithMux";

        public BcdMuxProtocol()
        {
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._16_Channels);

            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new ChannelRangeRule('A', 'B',
                ChannelRangeRule.ExpectedChannelPositions.OutsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            _canBeAppliedRules.Add(new RequiresMuxRule());

            // The default actions and CreateGroupAction share one mapper, so both use the same
            // 16-channel ranges. Mux activation runs last.
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
            _applyActions.Add(new ActivateMuxAction());
        }
    }
}
