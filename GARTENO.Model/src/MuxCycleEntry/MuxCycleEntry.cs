/*
 * Base mux cycle entry holding a type, a spot value and a from–to range, bounded by MinValue and
 * MaxValue.
 */
using System;
using GARTENO.Model.Interfaces.MuxCycleEntry;

namespace GARTENO.Model.MuxCycleEntry
{
    public abstract class MuxCycleEntry : IMuxCycleEntry
    {
        public MuxCycleType Type { get; set; }

        public int SpotValue { get; set; }
        public int RangeFrom { get; set; }
        public int RangeTo { get; set; }

        public int MinValue { get; set; }
        public int MaxValue { get; set; }

        protected MuxCycleEntry(int maxValue)
        {
            // Uses the interface Reset extension, so a new entry is a spot value of 0 with range 0
            // to maxValue.
            this.Reset(maxValue);
        }
    }
}
