/*
 * Fixed output channels set aside for system use: Mux takes the range A1 to A4, CounterMux takes
 * B1 to B8, and Sync takes the single channel A5. Each nested class builds its values once, on
 * first use, and also exposes the range's two endpoints as separate fields.
 */
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels {
    internal static class ReservedChannels {
        public static class Mux {
            public static readonly IChannelIdentifier StartChannel;
            public static readonly IChannelIdentifier StopChannel;
            public static readonly IChannelRange ChannelRange =
                Channels.ChannelRange.FromString("A1", "A4", IoType.Output);

            /// <summary>
            /// Static field initializers run before the static constructor body, so ChannelRange is
            /// already built when its endpoints are copied out here.
            /// </summary>
            static Mux() {
                StartChannel = ChannelRange.StartChannel;
                StopChannel = ChannelRange.StopChannel;
            }
        }

        public static class CounterMux {
            public static readonly IChannelIdentifier StartChannel;
            public static readonly IChannelIdentifier StopChannel;
            public static readonly IChannelRange ChannelRange =
                Channels.ChannelRange.FromString("B1", "B8", IoType.Output);

            static CounterMux() {
                StartChannel = ChannelRange.StartChannel;
                StopChannel = ChannelRange.StopChannel;
            }
        }

        public static class Sync {
            public static readonly IChannelIdentifier SyncChannel;

            static Sync() {
                SyncChannel = ChannelIdentifier.FromString("A5", IoType.Output);
            }
        }
    }
}
