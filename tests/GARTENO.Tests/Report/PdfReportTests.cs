using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GARTENO.Tests.Model;
using GARTENO.UI.Controls.Panels.ReportPanel.Messages;
using GARTENO.UI.Interfaces.Report;
using GARTENO.UI.ReportPrinting;
using GARTENO.UI.ReportPrinting.Entries;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.Advanced;
using PdfSharpCore.Pdf.IO;
using Xunit;

namespace GARTENO.Tests.Report
{
    /// <summary>
    /// The report panel's print to PDF: the print service (as the panel's view model owns it) answers
    /// the print message with a PDF file and PrintCompleted. 006's printing files are compiled into
    /// this project, as the panel's entry view models need WPF; a plain row stands in for them.
    /// </summary>
    [Collection("Bus")]
    public class PdfReportTests
    {
        private sealed class Row : IReportRegisterEntryView, IReportCoilEntryView
        {
            public string Description { get; set; }
            public string ReadWriteType => "RW";
            public string ReadWriteExplanation => null;
            public IEnumerable<int> ModbusReadFunctions => new[] { 3, 4 };
            public IEnumerable<int> ModbusWriteFunctions => new[] { 6, 16 };
            public ushort Address { get; set; }
            public string Address_Hex => $"H{Address:X04}";
            public string LiveData => null;
            public string LiveData_Hex => null;
            public void UpdateLiveDataFrom(IDictionary<ushort, ushort> modbusData) { }
            public ushort DataMask => 0x00FF;
            public string DataMask_Hex => "H00FF";
            public ushort NumWords => 1;
            public string EntryType => "HR/IR";
        }

        [Fact]
        public void APrintRequestWritesTheRegistersAndCoilsToAPdfFile()
        {
            // The printer reads its logo at this path relative to the working folder (a plain file name on Linux).
            if (!File.Exists("ReportData\\Calmeto.png"))
                File.Copy(Path.Combine(AppContext.BaseDirectory, "ReportData", "Calmeto.png"), "ReportData\\Calmeto.png");
            var path = Path.Combine(Path.GetTempPath(), $"report-{Guid.NewGuid():N}.pdf");
            var service = new ReportPrintService();
            using var probe = new BusProbe("GARTENO.UI.Messages.Reports.PrintCompleted");

            var message = new PrintReportMessage
            {
                RegisterEntries = new[] { ReportPrintRegisterEntry.FromReportRegisterEntry(new Row { Address = 8, Description = "PumpPressure" }) },
                CoilEntries = new[] { ReportPrintCoilEntry.FromReportCoilEntry(new Row { Address = 16, Description = "ValveC1" }) },
            };
            message.PrintSettings.FilePath = path;
            message.PrintSettings.OpenFileWhenCompleted = false;
            BusProbe.Publish(message);
            probe.WaitFor<PrintReportCompletedMessage>(timeoutMs: 30000);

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
                GC.KeepAlive(service);
            }
        }
    }
}
