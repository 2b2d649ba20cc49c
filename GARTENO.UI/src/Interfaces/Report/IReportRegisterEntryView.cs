/*
 * Extends a report row with the register's data mask, word count and entry type.
 */
namespace GARTENO.UI.Interfaces.Report
{
    internal interface IReportRegisterEntryView : IReportBaseEntryView
    {
        ushort DataMask { get; }

        string DataMask_Hex { get; }

        ushort NumWords { get; }

        string EntryType { get; }
    }
}
