/*
 * Defines the standard Analink protocol, which applies only to a channel without a protocol, and a
 * variant that differs from it only in its system name.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class AnalinkNoPresenceProtocol : AnalinkProtocol
    {
        public override string SystemName { get { return "GARTENO.Model.Protocols.Analink.NoPresence"; } }
    }

    internal class AnalinkProtocol : ProtocolBase
    {
        #region ProtocolBase

        public override string SystemName { get { return "GARTENO.Model.Protocols.Analink.Standard"; } }

        public AnalinkProtocol()
        {
            // SystemName is virtual, so in the derived variant this rule receives the NoPresence
            // name even though the call runs in the base constructor.
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule(SystemName));
            AddDefaultApplyActions();
        }

        #endregion ProtocolBase
    }
}
