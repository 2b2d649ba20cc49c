/*
 * Gives a printable report row its cell text keyed by column.
 */
using GARTENO.UI.ReportPrinting;
using System.Collections.Generic;

namespace GARTENO.UI.Interfaces.ReportPrinting
{
    internal interface IReportPrintEntry
    {
        Dictionary<PrintColumns, string> Columns { get; }
    }
}
