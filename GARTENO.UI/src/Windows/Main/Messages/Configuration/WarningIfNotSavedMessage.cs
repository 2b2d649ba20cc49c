/*
 * Message carrying a cancel text and a list of further messages, identified by its SystemName.
 */
using IXRITOR.Messages;
using System.Collections.Generic;

namespace GARTENO.UI.Windows.Main.Messages.Configuration
{
    public class WarningIfNotSavedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Configuration.WarningIfNotSaved";

        public string CancelActionString;
        public List<IMessageModel> ActionMessages;
    }
}
