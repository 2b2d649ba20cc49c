using GARTENO.UI.Interfaces.Report;
using GARTENO.UI.Interfaces.ReportPrinting;

namespace GARTENO.UI.ReportPrinting.Entries
{
    /// <summary>
    /// Printed copy of one register row: the common columns plus type, mask and word count.
    /// </summary>
    internal class ReportPrintRegisterEntry : ReportPrintBaseEntry
    {
        public static IReportPrintEntry FromReportRegisterEntry(IReportRegisterEntryView entry)
        {
            var printEntry = new ReportPrintRegisterEntry();
            printEntry.FillBaseColumns(entry);
            printEntry.Columns[PrintColumns.RegisterType] = entry.EntryType;
            printEntry.Columns[PrintColumns.Mask_Hex] = entry.DataMask_Hex;
            printEntry.Columns[PrintColumns.NumWords] = entry.NumWords.ToString();
            return printEntry;
        }
    }
}
