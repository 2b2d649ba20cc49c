/*
 * Base for the wizard's commands: it exposes the bound view model as the wizard panel's view model
 * and provides a shared exit step that leaves the wizard by publishing a panel switch and a reset
 * message.
 */
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.WizardPanel.Messages;
using IXRITOR.Messages;
using GARTENO.UI.Windows.Main;
using GARTENO.UI.Windows.Main.Messages.Panel;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.WizardPanel.Commands
{
    public abstract class BaseWizardCommand : BaseCommand
    {
        public BaseWizardCommand(INotifyPropertyChanged viewModel,
            Dispatcher? dispatcher = null)
            : base(viewModel, dispatcher)
        {
        }

        /// <summary>
        /// Null when the bound view model is of another type.
        /// </summary>
        protected WizardPanelViewModel? ViewModel => BaseViewModel as WizardPanelViewModel;

        protected void ResetAndHideWizard()
        {
            var hideMsg = new ActivatePanelMessage(PanelIndex.ChannelsPanel);
            FactoryMessageService.Instance.Publish(hideMsg);
            FactoryMessageService.Instance.Publish(new ResetWizardMessage());
        }
    }
}
