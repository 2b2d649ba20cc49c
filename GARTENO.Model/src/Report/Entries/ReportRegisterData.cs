/*
 * Describes one masked part of a register. DataMask defaults to 0xFFFF, which selects all 16 bits.
 */
using GARTENO.Model.Interfaces.Report;

namespace GARTENO.Model.Report.Entries
{
    public class ReportRegisterData : IReportRegisterData
    {
        public string Description { get; set; }
        public ushort DataMask { get; set; } = 0xFFFF;
    }
}
