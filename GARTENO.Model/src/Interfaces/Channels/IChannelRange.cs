/*
 * Span from StartChannel to StopChannel that may be open at either end. ChannelType is nullable,
 * so a range can have no single I/O type.
 */
namespace GARTENO.Model.Interfaces.Channels {
    public interface IChannelRange {
        IChannelIdentifier StartChannel { get; }
        IChannelIdentifier StopChannel { get; }
        IoType? ChannelType { get; }
        bool IsOpenRangeHigh { get; }
        bool IsOpenRangeLow { get; }
        bool IsOpenRange { get; }
        bool IsSingleChannelRange { get; }

        void CopyFrom(IChannelRange otherRange);
        IChannelRange GetCopy();
    }
}
