/*
 * One mux cycle entry: a type with a spot value, range bounds and min and max values; the user
 * settings reset creates one Range entry.
 */
using GARTENO.Model.MuxCycleEntry;

namespace GARTENO.Model.Interfaces
{
    public interface IMuxCycleEntry
    {
        MuxCycleType Type { get; set; }

        int SpotValue { get; set; }
        int RangeFrom { get; set; }
        int RangeTo { get; set; }
        int MinValue { get; set; }
        int MaxValue { get; set; }
    }
}
