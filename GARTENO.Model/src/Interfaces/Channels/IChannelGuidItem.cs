/*
 * Produces a channel GUID string; IChannelGroup, IChannelManager and IChannelState all inherit it.
 */
namespace GARTENO.Model.Interfaces.Channels
{
    public interface IChannelGuidItem
    {
        string GetChannelGuidString();
    }
}
