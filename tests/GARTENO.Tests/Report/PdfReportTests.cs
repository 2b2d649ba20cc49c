using System;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Advanced;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace GARTENO.Tests.Report
{
    /// <summary>
    /// The report panel's print to PDF, through the print service (see ReportRequest).
    /// </summary>
    [Collection("Bus")]
    public class PdfReportTests
    {
        [Fact]
        public void APrintRequestWritesTheRegistersAndCoilsToAPdfFile()
        {
            // The printer reads its logo at this path relative to the working folder (a plain file name on Linux).
            if (!File.Exists("ReportData\\Calmeto.png"))
                File.Copy(Path.Combine(AppContext.BaseDirectory, "ReportData", "Calmeto.png"), "ReportData\\Calmeto.png");
            var path = Path.Combine(Path.GetTempPath(), $"report-{Guid.NewGuid():N}.pdf");
            ReportRequest.Print(path);

            try
            {
                Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(path), 0, 4));
                var pdf = PdfReader.Open(path, PdfDocumentOpenMode.ReadOnly);
                var text = string.Concat(pdf.Pages.Cast<PdfPage>().SelectMany(p => p.Contents.Elements)
                    .Select(e => Encoding.Latin1.GetString(((PdfDictionary)((PdfReference)e).Value).Stream.UnfilteredValue)));
                Assert.Equal("Modbus Report", pdf.Info.Title);
                Assert.Contains("(Registers)", text);
                Assert.Contains("(PumpPressure)", text);
                Assert.Contains("(Coils)", text);
                Assert.Contains("(ValveC1)", text);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
