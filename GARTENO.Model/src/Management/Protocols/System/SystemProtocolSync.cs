/*
 * Defines the sync system protocol, with no apply rules and only the default actions.
 */
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Protocols.System
{
    internal class SystemProtocolSync : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.SystemProtocols.Sync";

        public SystemProtocolSync()
        {
            AddDefaultApplyActions();
        }
    }
}
