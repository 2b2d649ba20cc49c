/*
 * A message with no payload whose SystemName signals that live data was enabled.
 */
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Messages
{
    internal class LiveDataEnabledMessage : IMessageModel
    {
        public string SystemName => @"GARTENO.UI.Messages.LiveData.Enabled";
    }
}
