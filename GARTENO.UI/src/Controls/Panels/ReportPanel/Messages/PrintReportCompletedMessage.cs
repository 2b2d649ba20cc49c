/*
 * A message with no payload whose SystemName signals that report printing has completed.
 */
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Messages
{
    internal class PrintReportCompletedMessage : IMessageModel
    {
        public string SystemName => @"GARTENO.UI.Messages.Reports.PrintCompleted";
    }
}
