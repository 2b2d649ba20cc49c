/*
 * Internal sync protocol with no match rules and only the default apply actions. IsMuxProtocol
 * does not list its name.
 */
using GARTENO.Model.Channels.Base;

namespace GARTENO.Model.Channels.Protocols.System
{
    internal class SystemProtocolSync : ProtocolBase
    {
        public override string SystemName { get => "GARTENO.Model.SystemProtocols.Sync"; }

        public SystemProtocolSync()
        {
            AddDefaultApplyActions();
        }
    }
}
