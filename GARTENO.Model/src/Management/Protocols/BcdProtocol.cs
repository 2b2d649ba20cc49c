/*
 * Defines the standard BCD protocol: 16-channel groups and an unlocked protocol are required.
 * Unlike BcdMuxProtocol, it has no range or mux rule and does not activate mux.
 */
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;
using GARTENO.Model.Management.Mappers;

namespace GARTENO.Model.Management.Protocols
{
    internal class BcdProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.Bcd.Standard";

        public BcdProtocol()
        {
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._16_Channels);

            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));

            // The default actions and CreateGroupAction share the same mapper.
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
        }
    }
}
