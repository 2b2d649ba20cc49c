/*
 * Exposes ChannelsGuid as a string; IChannelManager inherits it along with IChannelGuidItem.
 */
namespace GARTENO.Model.Interfaces.Channels {
    internal interface IChannelGuidCreator {
        string ChannelsGuid { get; }
    }
}
