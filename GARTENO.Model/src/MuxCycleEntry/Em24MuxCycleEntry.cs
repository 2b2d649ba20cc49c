/*
 * Mux cycle entry reset to a maximum of 127; a null source keeps these defaults, and a non-null
 * source replaces every field.
 */
using GARTENO.Model.Interfaces.MuxCycleEntry;

namespace GARTENO.Model.MuxCycleEntry
{
    public class Em24MuxCycleEntry : MuxCycleEntry
    {
        public const int MaxCycleValue = 127;

        public Em24MuxCycleEntry() : base(MaxCycleValue)
        {
        }

        public Em24MuxCycleEntry(IMuxCycleEntry entry) : this()
        {
            if (entry != null)
                this.CopyFrom(entry);
        }
    }
}
