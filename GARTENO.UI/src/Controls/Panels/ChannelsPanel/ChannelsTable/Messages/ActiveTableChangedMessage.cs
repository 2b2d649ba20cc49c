/*
 * Carries the IO type of the table that just became active. ChannelsTableViewModel subscribes to
 * its SystemName.
 */
using IXRITOR.Messages;
using GARTENO.Model;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.ChannelsTable.Messages
{
    public class ActiveTableChangedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.ActiveTableChanged";

        public IoType TableType;

        public ActiveTableChangedMessage(IoType tableType)
        {
            TableType = tableType;
        }
    }
}
