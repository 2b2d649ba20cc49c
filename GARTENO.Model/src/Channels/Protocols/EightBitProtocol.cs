/*
 * Standard eight-bit protocol on groups of 8 channels. It requires only that the protocol is not
 * locked and that the group's channels are free or already running it. On apply it creates the
 * group.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class EightBitProtocol : ProtocolBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Protocols.EightBits.Standard"; } }

        public EightBitProtocol()
        {
            // After object initialization

            // Set Group mapper
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._8_Channels);

            // Set MatchRules
            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            // Unlike EightBitMuxProtocol, there is no range rule or mux rule, so every group,
            // including group A, is allowed.
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));

            // Set Apply actions
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
        }
        #endregion
    }
}
