/*
 * Payload-free message whose system name subscribers match to reset the wizard.
 */
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.WizardPanel.Messages
{
    internal class ResetWizardMessage : IMessageModel
    {
        public string SystemName => "GARTENO.UI.Messages.Wizard.ResetWizard";
    }
}
