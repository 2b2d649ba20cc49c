/*
 * Standard BCD protocol, applied over groups of 16 channels. It requires that the protocol is not
 * locked and that the group's channels are free or already running BCD. Its apply actions are the
 * default group actions plus group creation.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class BcdProtocol : ProtocolBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Protocols.Bcd.Standard"; } }

        public BcdProtocol()
        {
            // After object initialization

            // Set Group mapper
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._16_Channels);

            // Set MatchRules
            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            // Using SystemName as the ignore name lets a group that already runs this protocol
            // pass again.
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));

            // Set Apply actions
            AddDefaultApplyActions(GroupMapper);
            // Group creation uses the same mapper as the match rule, so the group that gets
            // checked is the group that gets created.
            _applyActions.Add(new CreateGroupAction(GroupMapper));
        }
        #endregion
    }
}
