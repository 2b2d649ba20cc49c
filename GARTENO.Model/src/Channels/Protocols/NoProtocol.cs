/*
 * Protocol named "GARTENO.Model.Protocols.None". It has no match rules and a single apply action,
 * a SetProtocolAction for itself, instead of the default actions.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Channels.ApplyActions;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    internal class NoProtocol : ProtocolBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Protocols.None"; } }

        public NoProtocol()
        {
            // After object initialization
            _applyActions.Add(new SetProtocolAction(this));
        }
        #endregion
    }
}
