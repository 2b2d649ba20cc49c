using GARTENO.Model.Messages.Dupline;
using GARTENO.UI.Controls.Panels.WizardPanel.G34900000;
using GARTENO.UI.Controls.Panels.WizardPanel.RotarySwitch;
using IXRITOR.Messages;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.WizardPanel.Commands
{
    /// <summary>
    /// Takes the number of channels the rotary switch selects (the rotary switch view model passed
    /// as the parameter) into the configuration, then leaves and resets the wizard.
    /// </summary>
    public class ImportRotaryCommand : BaseWizardCommand
    {
        public ImportRotaryCommand(INotifyPropertyChanged viewModel,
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
            if (parameter is not RotarySwitchViewModel rotary) return;

            FactoryMessageService.Instance.Publish(new SetNumChannelsMessage(G34900000_ViewModel.ToNumChannels(rotary.SelectedLetter)));

            ResetAndHideWizard();
        }
    }
}
