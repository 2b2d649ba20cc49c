namespace GARTENO.Model.Interfaces.Channels {
    /// <summary>
    /// An asset that sets an option on channels; the marker twin of IChannelProtocol.
    /// </summary>
    internal interface IChannelOption : IChannelAsset {
    }
}
