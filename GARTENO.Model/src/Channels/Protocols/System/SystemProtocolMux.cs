/*
 * Internal mux protocol with no match rules and only the default apply actions. IsMuxProtocol
 * counts its name as a mux protocol.
 */
using GARTENO.Model.Channels.Base;

namespace GARTENO.Model.Channels.Protocols.System
{
    internal class SystemProtocolMux : ProtocolBase
    {
        public override string SystemName { get => "GARTENO.Model.SystemProtocols.Mux"; }

        public SystemProtocolMux()
        {
            AddDefaultApplyActions();
        }
    }
}
