/*
 * Report entry for one coil, holding a ushort address, a description and a read/write type that
 * starts as ReadOnly.
 */
using GARTENO.Model.Interfaces.Report;

namespace GARTENO.Model.Report.Entries
{
    public class ReportCoilEntry : IReportCoilEntry
    {
        public ushort Address { get; set; }
        public string Description { get; set; }
        public ReadWriteTypes ReadWriteType { get; set; } = ReadWriteTypes.ReadOnly;


        public ReportCoilEntry(ushort address, string description)
        {
            Address = address;
            Description = description;
        }
    }
}
