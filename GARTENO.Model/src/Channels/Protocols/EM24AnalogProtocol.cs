/*
 * EM24 analog protocol on 16-channel input groups that lie outside groups A to F. It also requires
 * the reserved mux channels and the sync channel to be free or already locked for those uses. On
 * apply it creates the group and activates the mux and the sync.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class Em24AnalogProtocol : ProtocolBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Protocols.Em24.Analog"; } }

        public Em24AnalogProtocol()
        {
            // After object initialization

            // Set Group mapper
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._16_Channels);

            // Set MatchRules
            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            // OutsideRange rejects any channel in groups A to F. The error names the range that
            // starts after F.
            _canBeAppliedRules.Add(new ChannelRangeRule('A', 'F', ChannelRangeRule.ExpectedChannelPositions.OutsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            // The mux and sync rules check the reserved channels, not the selected ones. The two
            // activation actions at the end then claim those same reserved channels.
            _canBeAppliedRules.Add(new RequiresMuxRule());
            _canBeAppliedRules.Add(new RequiresSyncRule());

            // Set Apply actions
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
            _applyActions.Add(new ActivateMuxAction());
            _applyActions.Add(new ActivateSyncAction());
        }
        #endregion
    }
}
