/*
 * Prints the report through ReportRequest to a temporary Excel file, then reads it back with
 * ClosedXML. The checks cover the workbook title, the headings of the Registers and Coils sheets
 * and one expected data row on each sheet.
 */
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace GARTENO.Tests.Report
{
    /// <summary>
    /// The report panel's print to Excel, through the print service (see ReportRequest).
    /// </summary>
    [Collection("Bus")]
    public class ExcelReportTests
    {
        [Fact]
        public void APrintRequestWritesTheRegistersAndCoilsToAWorkbook()
        {
            // A GUID in N format (32 hex digits, no hyphens) makes each run's file name unique.
            var path = Path.Combine(Path.GetTempPath(), $"report-{Guid.NewGuid():N}.xlsx");
            ReportRequest.Print(path);

            // The using inside try closes the workbook at the end of the block, before finally
            // deletes the file, and the delete also runs when an assertion fails.
            try
            {
                using var workbook = new XLWorkbook(path);
                Assert.Equal("Modbus Report", workbook.Properties.Title);
                var registers = workbook.Worksheet("Registers");
                // Row 1 holds the sheet title, row 2 the headings ending with Description in
                // column 9, and row 3 is the first data row, compared cell by cell as text.
                Assert.Equal("Registers", registers.Cell(1, 1).GetString());
                Assert.Equal("Description", registers.Cell(2, 9).GetString());
                Assert.Equal(new[] { "HR/IR", "RW", "03, 04", "06, 16", "8", "H0008", "H00FF", "1", "PumpPressure" },
                    registers.Row(3).Cells(1, 9).Select(c => c.GetString()));
                var coils = workbook.Worksheet("Coils");
                Assert.Equal("Coils", coils.Cell(1, 1).GetString());
                // The first data row on the Coils sheet has six columns.
                Assert.Equal(new[] { "RW", "03, 04", "06, 16", "16", "H0010", "ValveC1" },
                    coils.Row(3).Cells(1, 6).Select(c => c.GetString()));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
