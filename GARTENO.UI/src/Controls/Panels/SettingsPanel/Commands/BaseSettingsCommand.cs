/*
 * Base for the settings panel commands, giving them typed access to the SettingsPanelViewModel
 * they were built with and a shared way to leave the panel. Leaving the panel is done by
 * publishing an ActivatePanelMessage that switches to the channels panel.
 */
using IXRITOR.Messages;
using GARTENO.UI.Base;
using GARTENO.UI.Windows.Main;
using GARTENO.UI.Windows.Main.Messages.Panel;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.SettingsPanel.Commands
{
    internal abstract class BaseSettingsCommand : BaseCommand
    {
        public BaseSettingsCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
        }

        protected SettingsPanelViewModel ViewModel
        {
            get
            {
                // Returns null when the view model given to the constructor is not a
                // SettingsPanelViewModel.
                return BaseViewModel as SettingsPanelViewModel;
            }
        }

        protected void HideSettingsPanel()
        {
            var activatePanelMessage = new ActivatePanelMessage(PanelIndex.ChannelsPanel);
            FactoryMessageService.Instance.Publish(activatePanelMessage);
        }
    }
}
