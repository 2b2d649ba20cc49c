/*
 * Command that cancels the wizard; it is always executable and, whatever its parameter, runs the
 * shared step that switches to the channels panel and broadcasts a wizard reset.
 */
using GARTENO.UI.Controls.Panels.WizardPanel.Commands;
using GARTENO.UI.Controls.Panels.WizardPanel.Messages;
using IXRITOR.Messages;
using System.Windows;
using GARTENO.UI.Windows.Main.Messages.Panel;
using System.Windows.Threading;
using System.ComponentModel;

namespace GARTENO.UI.Controls.Panels.WizardPanel.Commands
{
    public class AbortCommand : BaseWizardCommand
    {
        public AbortCommand(INotifyPropertyChanged viewModel,
            Dispatcher? dispatcher = null)
            : base(viewModel, dispatcher)
        {
        }

        public override bool CanExecute(object? parameter)
        {
            return true;
        }

        public override void Execute(object? parameter)
        {
            ResetAndHideWizard();
        }
    }
}
