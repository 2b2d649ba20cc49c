using ClosedXML.Excel;
using GARTENO.UI.ReportPrinting.Printers.Base;

namespace GARTENO.UI.ReportPrinting.Printers.Excel
{
    /// <summary>
    /// Writes the report as a workbook: the document info in its properties, one worksheet per table.
    /// </summary>
    internal class ExcelReportPrinter : BaseReportPrinter
    {
        protected override void InnerSaveReport()
        {
            using (var workbook = new XLWorkbook())
            {
                workbook.Properties.Title = DocInfo.Title;
                workbook.Properties.Subject = DocInfo.Subject;
                workbook.Properties.Author = DocInfo.Author;

                // The print service gives this printer Excel tables only.
                foreach (ExcelReportTable reportTable in ReportTables)
                {
                    reportTable.CreateAndInitLayout(workbook);
                    reportTable.FillContents();
                }

                // Overwrites any existing file at FilePath.
                workbook.SaveAs(PrintSettings.FilePath);
            }
        }
    }
}
