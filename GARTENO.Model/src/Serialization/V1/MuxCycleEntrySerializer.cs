/*
 * Saved form of one MuxCycleEntry, held in public fields: system name, type, a spot value and a
 * from/to range.
 */
namespace GARTENO.Model.Serialization.V1
{
    internal class MuxCycleEntrySerializer
    {
        public string SystemName;
        public MuxCycleEntry.MuxCycleType Type;
        public int SpotValue;
        public int RangeFrom;
        public int RangeTo;
    }
}
