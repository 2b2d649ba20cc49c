/*
 * A channel asset that also provides a mapper from a channel to its group range.
 */
namespace GARTENO.Model.Interfaces
{
    internal interface IChannelProtocol : IChannelAsset
    {
        IGroupToRangeMapper GroupMapper { get; }
    }
}
