/*
 * Message without data, identified only by its SystemName.
 */
using IXRITOR.Messages;

namespace GARTENO.UI.Windows.Main.Messages
{
    class ExitApplicationMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.MainWindow.ExitApplication";
    }
}
