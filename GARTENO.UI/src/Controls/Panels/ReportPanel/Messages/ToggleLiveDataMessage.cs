/*
 * A message with no payload whose SystemName requests a live-data toggle.
 */
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Messages
{
    internal class ToggleLiveDataMessage : IMessageModel
    {
        public string SystemName => @"GARTENO.UI.Messages.LiveData.Toggle";
    }
}
