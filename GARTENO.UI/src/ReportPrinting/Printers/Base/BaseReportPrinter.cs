using GARTENO.UI.Interfaces.ReportPrinting;
using System.Collections.Generic;
using System.Diagnostics;

namespace GARTENO.UI.ReportPrinting.Printers.Base
{
    /// <summary>
    /// Writes one report file from the document info, the print settings and the tables; each
    /// file format derives its own printer.
    /// </summary>
    internal abstract class BaseReportPrinter
    {
        public IDocInfoData DocInfo { get; set; }

        public IDocPrintSettings PrintSettings { get; set; }

        /// <summary>
        /// Printed in list order.
        /// </summary>
        public List<BaseReportTable> ReportTables { get; } = new List<BaseReportTable>();

        /// <summary>
        /// Writes the file to PrintSettings.FilePath, then opens it with the program the system
        /// associates with its type when OpenFileWhenCompleted is set.
        /// </summary>
        public void SaveReport()
        {
            InnerSaveReport();

            if (PrintSettings.OpenFileWhenCompleted)
            {
                Process.Start(new ProcessStartInfo(PrintSettings.FilePath) { UseShellExecute = true });
            }
        }

        protected abstract void InnerSaveReport();
    }
}
