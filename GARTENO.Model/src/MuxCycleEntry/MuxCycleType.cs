/*
 * Mux cycle entry kinds. Default is an alias of SpotValue, so both equal 0.
 */
namespace GARTENO.Model.MuxCycleEntry
{
    public enum MuxCycleType
    {
        SpotValue = 0,
        Range = 1,

        Default = SpotValue,
    }
}
