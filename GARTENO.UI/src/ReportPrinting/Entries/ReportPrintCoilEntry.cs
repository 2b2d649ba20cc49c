using GARTENO.UI.Interfaces.Report;
using GARTENO.UI.Interfaces.ReportPrinting;

namespace GARTENO.UI.ReportPrinting.Entries
{
    /// <summary>
    /// Printed copy of one coil row; a coil has only the common columns.
    /// </summary>
    internal class ReportPrintCoilEntry : ReportPrintBaseEntry
    {
        public static IReportPrintEntry FromReportCoilEntry(IReportCoilEntryView entry)
        {
            var printEntry = new ReportPrintCoilEntry();
            printEntry.FillBaseColumns(entry);
            return printEntry;
        }
    }
}
