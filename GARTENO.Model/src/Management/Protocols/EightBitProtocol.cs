/*
 * Defines the standard 8-bit protocol: 8-channel groups and an unlocked protocol are required.
 * Unlike EightBitMuxProtocol, it has no range or mux rule and does not activate mux.
 */
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.Mappers;

namespace GARTENO.Model.Management.Protocols
{
    internal class EightBitProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.EightBits.Standard";

        public EightBitProtocol()
        {
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._8_Channels);

            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));

            // The default actions and CreateGroupAction share the same mapper.
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
        }
    }
}
