/*
 * Eight-bit protocol with mux, applied over groups of 8 channels outside group A. The reserved mux
 * channels must be free or already locked for the Mux reason. On apply it creates the group and
 * activates the mux.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class EightBitMuxProtocol : ProtocolBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Protocols.EightBits.WithMux"; } }

        public EightBitMuxProtocol()
        {
            // After object initialization

            // Set Group mapper
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._8_Channels);

            // Set MatchRules
            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            // In the single-letter form with OutsideRange, any channel in group A fails. The error
            // range starts at the channel after group A.
            _canBeAppliedRules.Add(new ChannelRangeRule('A', ChannelRangeRule.ExpectedChannelPositions.OutsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            // This checks the reserved mux channels. ActivateMuxAction below takes them over.
            _canBeAppliedRules.Add(new RequiresMuxRule());

            // Set Apply actions
            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
            _applyActions.Add(new ActivateMuxAction());
        }
        #endregion
    }
}
