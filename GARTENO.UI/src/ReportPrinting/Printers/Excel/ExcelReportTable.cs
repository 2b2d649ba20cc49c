using ClosedXML.Excel;
using GARTENO.UI.Interfaces.ReportPrinting;
using GARTENO.UI.ReportPrinting.Printers.Base;
using System.Collections.Generic;

namespace GARTENO.UI.ReportPrinting.Printers.Excel
{
    /// <summary>
    /// A report table on its own worksheet, named by the title: the title in the first row, the
    /// bold header row below it, then one row per entry.
    /// </summary>
    internal class ExcelReportTable : BaseReportTable
    {
        private const int HEADER_ROW = 2;

        private IXLWorksheet _worksheet;

        public ExcelReportTable(string titleString, IEnumerable<PrintColumns> columns, IEnumerable<IReportPrintEntry> entries)
            : base(titleString, columns, entries)
        {
        }

        /// <summary>
        /// Adds the worksheet with the title and the header row to the workbook.
        /// </summary>
        public void CreateAndInitLayout(XLWorkbook workbook)
        {
            _worksheet = workbook.Worksheets.Add(TitleString);
            _worksheet.Cell(1, 1).Value = TitleString;
            _worksheet.Row(HEADER_ROW).Style.Font.Bold = true;
            for (int i = 0; i < PrintedColumns.Count; i++)
            {
                _worksheet.Cell(HEADER_ROW, i + 1).Value = HeaderText(PrintedColumns[i]);
            }
        }

        public override void FillContents()
        {
            var row = HEADER_ROW;
            foreach (var entry in Entries)
            {
                row++;
                for (int i = 0; i < PrintedColumns.Count; i++)
                {
                    entry.Columns.TryGetValue(PrintedColumns[i], out var text);
                    _worksheet.Cell(row, i + 1).Value = text ?? string.Empty;
                }
            }
        }
    }
}
