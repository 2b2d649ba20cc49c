/*
 * Carries what a report print needs: document info, print settings, and the register and coil
 * rows. The info and settings start as new default objects, and both entry lists stay null until
 * they are assigned.
 */
using IXRITOR.Messages;
using GARTENO.UI.Interfaces.Report;
using GARTENO.UI.Interfaces.ReportPrinting;
using GARTENO.UI.ReportPrinting;
using System.Collections.Generic;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Messages
{
    internal class PrintReportMessage : IMessageModel
    {
        public IDocInfoData DocInfo { get; set; } = new DocInfoData();
        public IDocPrintSettings PrintSettings { get; set; } = new DocPrintSettings(null);
        public IEnumerable<IReportPrintEntry> RegisterEntries { get; set; }
        public IEnumerable<IReportPrintEntry> CoilEntries { get; set; }

        public string SystemName => @"GARTENO.UI.Messages.Reports.Print";
    }
}
