using GARTENO.Model.Messages.Dupline;
using GARTENO.Model.Messages.Modbus;
using GARTENO.UI.Controls.Panels.WizardPanel.G34900000;
using IXRITOR.Messages;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.WizardPanel.Commands
{
    /// <summary>
    /// Takes the DIP switch settings shown in the wizard (the G34900000 view model passed as the
    /// parameter) into the configuration, then leaves and resets the wizard.
    /// </summary>
    public class ImportDipSwitchCommand : BaseWizardCommand
    {
        public ImportDipSwitchCommand(INotifyPropertyChanged viewModel,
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
            if (parameter is not G34900000_ViewModel switches) return;

            FactoryMessageService.Instance.Publish(new SetNumChannelsMessage(switches.NumChannels));
            FactoryMessageService.Instance.Publish(new SetModbusAddressMessage(switches.ModbusAddress));
            FactoryMessageService.Instance.Publish(new SetMantainClearMessage(switches.ClearOutputs));

            ResetAndHideWizard();
        }
    }
}
