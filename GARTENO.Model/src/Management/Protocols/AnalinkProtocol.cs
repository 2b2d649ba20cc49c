/*
 * Defines the standard Analink protocol. Its only apply rule is a ChannelHasNoProtocolRule given
 * its own name, and applying it runs the default actions.
 */
using GARTENO.Model.Management.Base;
using GARTENO.Model.Management.MatchRules;

namespace GARTENO.Model.Management.Protocols
{
    internal class AnalinkProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.Analink.Standard";

        public AnalinkProtocol()
        {
            _canBeAppliedRules.Add(new ChannelHasNoProtocolRule(SystemName));

            AddDefaultApplyActions();
        }
    }
}
