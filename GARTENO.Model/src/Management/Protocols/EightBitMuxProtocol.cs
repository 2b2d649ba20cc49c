/*
 * Defines the 8-bit protocol with mux, grouping channels in 8-channel ranges. It can be applied
 * only when the protocol is not locked, the channel lies outside range 'A', and both the group and
 * mux rules pass.
 */
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.Mappers;

namespace GARTENO.Model.Management.Protocols
{
    internal class EightBitMuxProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.EightBits.WithMux";

        public EightBitMuxProtocol()
        {
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._8_Channels);

            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new ChannelRangeRule('A',
                ChannelRangeRule.ExpectedChannelPositions.OutsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            _canBeAppliedRules.Add(new RequiresMuxRule());

            // The default actions and CreateGroupAction share one mapper, so both use the same
            // 8-channel ranges. Mux activation runs last.
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
            _applyActions.Add(new ActivateMuxAction());
        }
    }
}
