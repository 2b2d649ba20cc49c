/*
 * Classifies a protocol as mux by its system name.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management.Protocols
{
    internal static class ProtocolExtensions
    {
        internal static bool IsMuxProtocol(this IChannelProtocol protocol)
        {
            // A null protocol is treated as an empty name and returns false, as does any name not
            // listed here, including SystemProtocols.Sync.
            switch(protocol?.SystemName ?? string.Empty)
            {
                case "GARTENO.Model.Protocols.Bcd.WithMux":
                case "GARTENO.Model.Protocols.EightBits.WithMux":
                case "GARTENO.Model.Protocols.Em24.Analog":
                case "GARTENO.Model.Protocols.Em24.Counter":
                case "GARTENO.Model.SystemProtocols.CounterMux":
                case "GARTENO.Model.SystemProtocols.Mux":
                    return true;
                default:
                    return false;
            }
        }
    }
}
