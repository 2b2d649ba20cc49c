/*
 * EM24 alarm protocol for single input channels, with no group mapper. At most two channels may
 * carry it, and a channel must be free or already running this protocol.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class Em24AlarmProtocol : ProtocolBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Protocols.Em24.Alarm"; } }

        public Em24AlarmProtocol()
        {
            // After object initialization

            // Set MatchRules
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule(SystemName));
            _canBeAppliedRules.Add(new IoTypeRule(IoType.Input));
            // The asset name is SystemName, so the limit counts channels whose assets contain this
            // protocol's name. For example, two alarms already set leave no room for a third.
            _canBeAppliedRules.Add(new LimitedNumChannelsRule(2, SystemName));

            // Set Apply actions
            AddDefaultApplyActions();
        }
        #endregion
    }
}
