using GARTENO.UI.Controls.Panels.ReportPanel.Messages;
using GARTENO.UI.ReportPrinting.Printers.Pdf;
using IXRITOR.Messages;
using System;
using System.IO;
using Keys = GARTENO.Localization.Keys;

namespace GARTENO.UI.ReportPrinting
{
    /// <summary>
    /// Answers the report panel's print requests: writes the PDF report, then publishes
    /// PrintCompleted. The report panel's view model owns the one instance.
    /// </summary>
    internal class ReportPrintService
    {
        private static readonly PrintColumns[] RegisterColumns =
        {
            PrintColumns.RegisterType, PrintColumns.ReadWriteType, PrintColumns.ModbusReadFx, PrintColumns.ModbusWriteFx,
            PrintColumns.Address, PrintColumns.Address_Hex, PrintColumns.Mask_Hex, PrintColumns.NumWords, PrintColumns.Description,
        };

        private static readonly PrintColumns[] CoilColumns =
        {
            PrintColumns.ReadWriteType, PrintColumns.ModbusReadFx, PrintColumns.ModbusWriteFx,
            PrintColumns.Address, PrintColumns.Address_Hex, PrintColumns.Description,
        };

        public ReportPrintService()
        {
            FactoryMessageService.Instance.Subscribe(OnPrintReportMsg, "GARTENO.UI.Messages.Reports.Print",
                BaseMessageFilter.FilterRules.Match, MessagePriority.High);
        }

        private void OnPrintReportMsg(IMessageArgs msgArgs)
        {
            if (!(msgArgs?.Message is PrintReportMessage printMsg)) { return; }

            try
            {
                // Only PDF has a printer; any other extension writes nothing.
                if (!string.Equals(Path.GetExtension(printMsg.PrintSettings.FilePath), ".pdf", StringComparison.OrdinalIgnoreCase)) { return; }

                var printer = new PdfReportPrinter()
                {
                    DocInfo = printMsg.DocInfo,
                    PrintSettings = printMsg.PrintSettings,
                };
                if (printMsg.PrintSettings.PrintRegisterEntries)
                {
                    printer.ReportTables.Add(new PdfReportTable(Keys.Windows.ReportsPanel.TableTitle.Registers, RegisterColumns, printMsg.RegisterEntries));
                }
                if (printMsg.PrintSettings.PrintCoilEntries)
                {
                    printer.ReportTables.Add(new PdfReportTable(Keys.Windows.ReportsPanel.TableTitle.Coils, CoilColumns, printMsg.CoilEntries));
                }

                printer.SaveReport();
            }
            finally
            {
                // Also after a failure, so the blocking commands are enabled again.
                FactoryMessageService.Instance.Publish(new PrintReportCompletedMessage());
            }
        }
    }
}
