/*
 * Defines the Analink no-presence protocol. Its only apply rule is a ChannelHasNoProtocolRule
 * given its own system name, and applying it runs the default actions.
 */
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;

namespace GARTENO.Model.Management.Protocols
{
    internal class AnalinkNoPresenceProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.Analink.NoPresence";

        public AnalinkNoPresenceProtocol()
        {
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule(SystemName));

            AddDefaultApplyActions();
        }
    }
}
