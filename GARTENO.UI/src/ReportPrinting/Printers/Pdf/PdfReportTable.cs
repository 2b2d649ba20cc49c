using GARTENO.UI.Interfaces.ReportPrinting;
using GARTENO.UI.ReportPrinting.Printers.Base;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using System.Collections.Generic;

namespace GARTENO.UI.ReportPrinting.Printers.Pdf
{
    /// <summary>
    /// A report table in a PDF section: a repeated header row, then one row per entry.
    /// </summary>
    internal class PdfReportTable : BaseReportTable
    {
        /// <summary>
        /// The text width of an A4 page with MigraDoc's default 2.5 cm side margins.
        /// </summary>
        private const double TEXT_WIDTH_CM = 16.0;
        private const double COLUMN_WIDTH_CM = 1.4;

        private Table _table;

        public PdfReportTable(string titleString, IEnumerable<PrintColumns> columns, IEnumerable<IReportPrintEntry> entries)
            : base(titleString, columns, entries)
        {
        }

        /// <summary>
        /// Adds the table and its header row to the section. Every column is 1.4 cm wide except
        /// Description, which takes the rest of the text width.
        /// </summary>
        public void CreateAndInitLayout(Section section)
        {
            _table = section.AddTable();
            _table.Style = "Table";
            _table.Borders.Width = 0.25;

            var descriptionWidth = TEXT_WIDTH_CM - COLUMN_WIDTH_CM * (PrintedColumns.Count - 1);
            foreach (var column in PrintedColumns)
            {
                _table.AddColumn(Unit.FromCentimeter(column == PrintColumns.Description ? descriptionWidth : COLUMN_WIDTH_CM));
            }

            // The header row repeats on every page the table runs over.
            Row header = _table.AddRow();
            header.HeadingFormat = true;
            header.Format.Font.Bold = true;
            header.Shading.Color = Colors.LightGray;
            for (int i = 0; i < PrintedColumns.Count; i++)
            {
                header.Cells[i].AddParagraph(HeaderText(PrintedColumns[i]));
            }
        }

        public override void FillContents()
        {
            foreach (var entry in Entries)
            {
                Row row = _table.AddRow();
                for (int i = 0; i < PrintedColumns.Count; i++)
                {
                    entry.Columns.TryGetValue(PrintedColumns[i], out var text);
                    row.Cells[i].AddParagraph(text ?? string.Empty);
                }
            }
        }
    }
}
