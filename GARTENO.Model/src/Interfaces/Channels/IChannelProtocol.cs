/*
 * A channel asset that also carries a mapper from a channel to a channel range.
 */
namespace GARTENO.Model.Interfaces.Channels {
    internal interface IChannelProtocol : IChannelAsset {
        IGroupToRangeMapper GroupMapper { get; }
    }
}
