/*
 * Takes a snapshot of a channel state as plain values when constructed, so later changes to the
 * state are not reflected here.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management
{
    internal class ChannelStateRO : IChannelStateRO
    {
        public IoType ChannelType { get; protected set; }
        public string ChannelName { get; protected set; }

        public string ActiveProtocol { get; protected set; }
        public bool ProtocolIsLocked { get; protected set; }

        public Dictionary<string, bool> OptionStatus { get; protected set; }

        public FormulaType FormulaType { get; protected set; }

        public ChannelStateRO(IChannelState state)
        {
            // A null state leaves every property at its default, including a null OptionStatus.
            if (state == null)
                return;

            // The state's Identifier must be non-null, because it is dereferenced directly here.
            ChannelType         = state.Identifier.ChannelType;
            ChannelName         = state.Identifier.Name;

            ActiveProtocol      = state.ActiveProtocol;
            ProtocolIsLocked    = state.ProtocolIsLocked();

            OptionStatus        = state.ExtractAllOptionsStatus();
            FormulaType = state.ExtractFormulaType();
        }
    }
}
