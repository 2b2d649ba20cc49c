/*
 * Defines the counter-mux system protocol, with no apply rules and only the default actions.
 */
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Protocols.System
{
    internal class SystemProtocolCounterMux : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.SystemProtocols.CounterMux";

        public SystemProtocolCounterMux()
        {
            AddDefaultApplyActions();
        }
    }
}
