/*
 * Fixed reserved output channels parsed once in static constructors: the Mux range A1 to A4, the
 * CounterMux range B1 to B8, and the single Sync channel A5.
 */
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management
{
    static class ReservedChannels
    {
        public static class Mux
        {
            public static readonly IChannelIdentifier StartChannel;
            public static readonly IChannelIdentifier StopChannel;
            public static readonly IChannelRange ChannelRange;

            static Mux()
            {
                // The type is fully qualified because inside this class the name ChannelRange
                // means the field. The range must be assigned before the next two lines read its
                // endpoints.
                ChannelRange = GARTENO.Model.Management.ChannelRange.FromString("A1", "A4", IoType.Output);
                StartChannel = ChannelRange.StartChannel;
                StopChannel = ChannelRange.StopChannel;
            }

        }

        public static class CounterMux
        {
            public static readonly IChannelIdentifier StartChannel;
            public static readonly IChannelIdentifier StopChannel;
            public static readonly IChannelRange ChannelRange;

            static CounterMux()
            {
                // The order is the same as in Mux: start and stop come from the parsed range, not
                // from separate parsing.
                ChannelRange = GARTENO.Model.Management.ChannelRange.FromString("B1", "B8", IoType.Output);
                StartChannel = ChannelRange.StartChannel;
                StopChannel = ChannelRange.StopChannel;
            }

        }

        public static class Sync
        {
            public static readonly IChannelIdentifier SyncChannel;

            static Sync()
            {
                SyncChannel = ChannelIdentifier.FromString("A5", IoType.Output);
            }
        }
    }
}
