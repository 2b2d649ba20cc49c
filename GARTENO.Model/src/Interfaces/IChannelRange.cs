/*
 * A range bounded by a start and a stop channel, plus three open-range flags: high, low and
 * overall.
 */
namespace GARTENO.Model.Interfaces
{
    public interface IChannelRange
    {
        IChannelIdentifier StartChannel { get; }
        IChannelIdentifier StopChannel { get; }

        bool IsOpenRangeHigh { get; }
        bool IsOpenRangeLow { get; }
        bool IsOpenRange { get; }
        
        void CopyFrom(IChannelRange otherRange);
        IChannelRange GetCopy();
    }
}
