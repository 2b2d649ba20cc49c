using GARTENO.UI.Interfaces.Report;
using GARTENO.UI.Interfaces.ReportPrinting;
using System.Collections.Generic;

namespace GARTENO.UI.ReportPrinting.Entries
{
    /// <summary>
    /// Printed copy of one report row, taken as text when the print is requested, so later changes
    /// to the panel entries do not reach the report.
    /// </summary>
    internal abstract class ReportPrintBaseEntry : IReportPrintEntry
    {
        public Dictionary<PrintColumns, string> Columns { get; } = new Dictionary<PrintColumns, string>();

        /// <summary>
        /// Fills the columns every entry has. The write functions are printed only for entries
        /// the master can write ("RW", "RW-", "RW*"), as the panel shows them.
        /// </summary>
        protected void FillBaseColumns(IReportBaseEntryView entry)
        {
            var canWrite = entry.ReadWriteType != null && entry.ReadWriteType.StartsWith("RW");

            Columns[PrintColumns.ReadWriteType] = entry.ReadWriteType;
            Columns[PrintColumns.ModbusReadFx] = ToFunctionsString(entry.ModbusReadFunctions);
            Columns[PrintColumns.ModbusWriteFx] = canWrite ? ToFunctionsString(entry.ModbusWriteFunctions) : string.Empty;
            Columns[PrintColumns.Address] = entry.Address.ToString();
            Columns[PrintColumns.Address_Hex] = entry.Address_Hex;
            Columns[PrintColumns.Description] = entry.Description;
        }

        /// <summary>
        /// Function codes as two digits, e.g. 3 and 4 give "03, 04"; null gives an empty text.
        /// </summary>
        private static string ToFunctionsString(IEnumerable<int> functions)
        {
            if (functions == null)
            {
                return string.Empty;
            }

            var texts = new List<string>();
            foreach (var function in functions)
            {
                texts.Add($"{function:D2}");
            }

            return string.Join(", ", texts);
        }
    }
}
