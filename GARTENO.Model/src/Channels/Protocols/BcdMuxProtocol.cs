/*
 * Defines the BCD protocol with multiplexer. It works on 16-channel group ranges, checks four
 * rules before it can be applied, and adds group creation and mux activation after the default
 * apply actions.
 */
using GARTENO.Model.Interfaces;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Channels.Mappers;
using static GARTENO.Model.Channels.MatchRules.ChannelRangeRule;

namespace GARTENO.Model.Channels.Protocols
{
    internal class BcdMuxProtocol : ProtocolBase
    {
        #region ProtocolBase

        public override string SystemName { get { return "GARTENO.Model.Protocols.Bcd.WithMux"; } }

        public BcdMuxProtocol()
        {
            // Built first because the group rule and all apply actions below share this mapper.
            GroupMapper = new GroupToRangeMapper(ChannelRange.RangeSize._16_Channels);
            
            _canBeAppliedRules.Add(new ProtocolNotLockedRule());
            // Groups A and B are given with the OutsideRange expectation.
            _canBeAppliedRules.Add(new ChannelRangeRule('A', 'B', ExpectedChannelPositions.OutsideRange));
            _canBeAppliedRules.Add(new RequiresGroupRule(GroupMapper, SystemName));
            _canBeAppliedRules.Add(new RequiresMuxRule());

            AddDefaultApplyActions(GroupMapper);
            _applyActions.Add(new CreateGroupAction(GroupMapper));
            _applyActions.Add(new ActivateMuxAction());
        }

        #endregion ProtocolBase
    }
}
