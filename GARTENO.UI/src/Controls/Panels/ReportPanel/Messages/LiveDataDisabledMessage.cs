/*
 * A message with no payload whose SystemName signals that live data was disabled.
 */
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Messages
{
    internal class LiveDataDisabledMessage : IMessageModel
    {
        public string SystemName => @"GARTENO.UI.Messages.LiveData.Disabled";
    }
}
