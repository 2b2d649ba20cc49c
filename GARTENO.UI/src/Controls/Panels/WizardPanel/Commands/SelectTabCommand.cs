/*
 * Command that switches the wizard to a tab named by its parameter; the parameter's text is parsed
 * as a tab index of the wizard view model, and only a successful parse reaches the view model.
 */
using GARTENO.UI.Controls.Panels.WizardPanel.Commands;
using GARTENO.UI.Controls.Panels.WizardPanel.Messages;
using IXRITOR.Messages;
using System.Windows;
using GARTENO.UI.Windows.Main.Messages.Panel;
using System.Windows.Threading;
using System.ComponentModel;
using System;

namespace GARTENO.UI.Controls.Panels.WizardPanel.Commands
{
    public class SelectTabCommand : BaseWizardCommand
    {
        public SelectTabCommand(INotifyPropertyChanged viewModel,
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
            // Enum.TryParse also accepts numeric text, and text that names no tab leaves the
            // current tab unchanged.
            if (Enum.TryParse<WizardPanelViewModel.TabIndex>(parameter.ToString(), out var tab))
            {
                ViewModel.ActivateTab(tab);
            }
        }
    }
}
