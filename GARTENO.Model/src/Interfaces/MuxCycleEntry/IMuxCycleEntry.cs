/*
 * One mux cycle entry: a MuxCycleType plus a spot value, a from/to range and min/max limits, all
 * settable integers.
 */
using GARTENO.Model.MuxCycleEntry;

namespace GARTENO.Model.Interfaces.MuxCycleEntry {
    public interface IMuxCycleEntry {
        MuxCycleType Type { get; set; }
        int SpotValue { get; set; }
        int RangeFrom { get; set; }
        int RangeTo { get; set; }
        int MinValue { get; set; }
        int MaxValue { get; set; }
    }
}
