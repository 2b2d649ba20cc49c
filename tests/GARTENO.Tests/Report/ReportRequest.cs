using System.Collections.Generic;
using GARTENO.Tests.Model;
using GARTENO.UI.Controls.Panels.ReportPanel.Messages;
using GARTENO.UI.Interfaces.Report;
using GARTENO.UI.ReportPrinting;
using GARTENO.UI.ReportPrinting.Entries;

namespace GARTENO.Tests.Report
{
    /// <summary>
    /// Prints as the report panel does: the print service (as the panel's view model owns it) answers
    /// the print message with the file and PrintCompleted. GARTENO.UI's printing files are compiled into this
    /// project, as the panel's entry view models need WPF; a plain row stands in for them.
    /// </summary>
    internal static class ReportRequest
    {
        /// <summary>
        /// One for the process, as the panel owns one: a service stays subscribed, so a second one
        /// would print each request again.
        /// </summary>
        private static ReportPrintService _service;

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

        /// <summary>
        /// Prints register PumpPressure (address 8) and coil ValveC1 (address 16) to the path.
        /// </summary>
        public static void Print(string path)
        {
            _service ??= new ReportPrintService();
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
        }
    }
}
