/*
 * Turns each print-report message into a saved PDF or Excel file. The constructor subscribes
 * OnPrintReportMsg to the print topic at high priority. The handler picks a printer and its
 * matching table type by the file's extension and copies the document info and print settings onto
 * the printer. It then adds a register table and a coil table as the settings ask, each with its
 * fixed column list, and calls SaveReport.
 */
using GARTENO.UI.Controls.Panels.ReportPanel.Messages;
using GARTENO.UI.Interfaces.ReportPrinting;
using GARTENO.UI.ReportPrinting.Printers.Base;
using GARTENO.UI.ReportPrinting.Printers.Excel;
using GARTENO.UI.ReportPrinting.Printers.Pdf;
using IXRITOR.Messages;
using System;
using System.Collections.Generic;
using System.IO;
using Keys = GARTENO.Localization.Keys;

namespace GARTENO.UI.ReportPrinting
{
    /// <summary>
    /// Answers the report panel's print requests: writes the PDF or Excel report, then publishes
    /// PrintCompleted. The report panel's view model owns the one instance.
    /// </summary>
    internal class ReportPrintService
    {
        /// <summary>
        /// Column order here is the order handed to the table; CoilColumns below is this list
        /// without RegisterType, Mask_Hex and NumWords.
        /// </summary>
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
            // A null args object or any other message type returns before the try, so no
            // completion message is published for it.
            if (!(msgArgs?.Message is PrintReportMessage printMsg)) { return; }

            try
            {
                // The printer is picked by the file's extension (pdf or xlsx), as the view model picks
                // the settings; any other extension writes nothing.
                BaseReportPrinter printer;
                Func<string, PrintColumns[], IEnumerable<IReportPrintEntry>, BaseReportTable> newTable;
                // The extension is lower-cased, so "Report.PDF" gives ".pdf". A path without an
                // extension gives "" and a null path gives null, and both take the default branch.
                switch (Path.GetExtension(printMsg.PrintSettings.FilePath)?.ToLowerInvariant())
                {
                    case ".pdf":
                        printer = new PdfReportPrinter();
                        newTable = (title, columns, entries) => new PdfReportTable(title, columns, entries);
                        break;
                    case ".xlsx":
                        printer = new ExcelReportPrinter();
                        newTable = (title, columns, entries) => new ExcelReportTable(title, columns, entries);
                        break;
                    default:
                        // This return is inside the try, so the finally still publishes the
                        // completion message although no file was written.
                        return;
                }

                printer.DocInfo = printMsg.DocInfo;
                printer.PrintSettings = printMsg.PrintSettings;
                // With both flags off, no table is added and SaveReport still runs on an empty
                // table list.
                if (printMsg.PrintSettings.PrintRegisterEntries)
                {
                    printer.ReportTables.Add(newTable(Keys.Windows.ReportsPanel.TableTitle.Registers, RegisterColumns, printMsg.RegisterEntries));
                }
                if (printMsg.PrintSettings.PrintCoilEntries)
                {
                    printer.ReportTables.Add(newTable(Keys.Windows.ReportsPanel.TableTitle.Coils, CoilColumns, printMsg.CoilEntries));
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
