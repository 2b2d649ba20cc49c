/*
 * Defines the protocol whose name ChannelState.HasProtocolSet treats as unset. It has no apply
 * rules, and its only action is SetProtocolAction; it skips the default actions.
 */
using GARTENO.Model.Management.ApplyActions;
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Protocols
{
    internal class NoProtocol : ProtocolBase
    {
        public override string SystemName => "GARTENO.Model.Protocols.None";

        public NoProtocol()
        {
            _applyActions.Add(new SetProtocolAction(this));
        }
    }
}
