/*
 * Provides the reset and copy helpers used by the concrete mux cycle entries: Reset when an entry
 * is created and CopyFrom when it copies another. Both work on any IMuxCycleEntry.
 */
using GARTENO.Model.Interfaces.MuxCycleEntry;

namespace GARTENO.Model.MuxCycleEntry
{
    public static class MuxCycleEntryExtensions
    {
        public static void Reset(this IMuxCycleEntry entry, int maxValue)
        {
            entry.Type = MuxCycleType.SpotValue;
            entry.MinValue = 0;
            entry.MaxValue = maxValue;
            // Order matters: SpotValue and RangeFrom read MinValue, and RangeTo reads MaxValue,
            // after those are set, so maxValue 15 gives spot 0 and range 0–15.
            entry.SpotValue = entry.MinValue;
            entry.RangeFrom = entry.MinValue;
            entry.RangeTo = entry.MaxValue;
        }

        public static void CopyFrom(this IMuxCycleEntry entry, IMuxCycleEntry otherEntry)
        {
            if (entry == null || otherEntry == null) { return; }
            if (ReferenceEquals(entry, otherEntry)) { return; }

            entry.Type = otherEntry.Type;
            entry.MinValue = otherEntry.MinValue;
            entry.MaxValue = otherEntry.MaxValue;
            entry.SpotValue = otherEntry.SpotValue;
            entry.RangeFrom = otherEntry.RangeFrom;
            entry.RangeTo = otherEntry.RangeTo;
        }
    }
}
