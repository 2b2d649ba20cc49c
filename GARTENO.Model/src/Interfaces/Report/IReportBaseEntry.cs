/*
 * Base of report entries: a read/write type and a 16-bit address.
 */
using GARTENO.Model.Report;

namespace GARTENO.Model.Interfaces.Report {
    public interface IReportBaseEntry {
        ReadWriteTypes ReadWriteType { get; }
        ushort Address { get; }
    }
}
