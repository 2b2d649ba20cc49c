/*
 * Message that carries one PanelIndex, set through the constructor, and is identified by its
 * SystemName.
 */
using IXRITOR.Messages;

namespace GARTENO.UI.Windows.Main.Messages.Panel
{
    class ActivatePanelMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.MainWindow.ActivatePanel";

        public PanelIndex Panel;

        public ActivatePanelMessage(PanelIndex panel) => Panel = panel;
    }
}
