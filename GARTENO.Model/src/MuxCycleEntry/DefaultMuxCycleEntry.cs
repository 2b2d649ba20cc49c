/*
 * Mux cycle entry reset to a maximum of 15; the copying constructor then overwrites every field
 * from a non-null source, MaxValue included.
 */
using GARTENO.Model.Interfaces.MuxCycleEntry;

namespace GARTENO.Model.MuxCycleEntry
{
    public class DefaultMuxCycleEntry : MuxCycleEntry
    {
        public const int MaxCycleValue = 15;
    
        public DefaultMuxCycleEntry() : base(MaxCycleValue)
        {
        }

        public DefaultMuxCycleEntry(IMuxCycleEntry entry) : this()
        {
            if (entry != null)
                this.CopyFrom(entry);
        }
    }
}
