/*
 * Tells whether a protocol, given as an object or as its system name, belongs to a fixed set of
 * mux protocol names.
 */
using ResourceLoader.Interfaces;
using GARTENO.Model.Channels.Mappers;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Protocols
{
    public static class ProtocolExtensions
    {
        internal static bool IsMuxProtocol(this IChannelProtocol protocol)
        {
            // A null protocol gives null through "?." and then false through "??". A null or empty
            // SystemName gives false in the string overload.
            return protocol?.SystemName.IsMuxProtocol() ?? false;
        }

        public static bool IsMuxProtocol(this string protocol)
        {
            if (string.IsNullOrEmpty(protocol))
                return false;

            // Reserved internal Mux protocols
            if (protocol == "GARTENO.Model.Protocols.Bcd.WithMux" ||
                protocol == "GARTENO.Model.Protocols.EightBits.WithMux" ||
                protocol == "GARTENO.Model.Protocols.Em24.Analog" ||
                protocol == "GARTENO.Model.Protocols.Em24.Counter" ||
                protocol == "GARTENO.Model.SystemProtocols.CounterMux" ||
                protocol == "GARTENO.Model.SystemProtocols.Mux")
            {
                // The comparison is an exact, case-sensitive match against six names. In this
                // document, EightBitMuxProtocol, Em24AnalogProtocol, Em24CounterProtocol and both
                // system mux protocols match.
                return true;
            }

            // Not an internal Mux protocol
            return false;
        }
    }
}
