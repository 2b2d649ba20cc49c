/*
 * Report entry for a register block, with its table type, its size in 16-bit words, and its
 * described data parts.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Report {
    public interface IReportRegisterEntry : IReportBaseEntry {
        IoType TableType { get; }
        ushort NumWords { get; }
        List<IReportRegisterData> Data { get; }
    }
}
