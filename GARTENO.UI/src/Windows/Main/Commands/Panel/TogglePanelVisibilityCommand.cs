/*
 * Toggles one main-window panel, whose PanelIndex arrives as the command parameter.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Windows.Main.Commands.Panel
{
    internal class TogglePanelVisibilityCommand : BaseMainWindowCommand
    {
        public TogglePanelVisibilityCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
        }

        #region ICommand

        public override void Execute(object parameter)
        {
            PanelIndex panelToToggle;
            // A null or otherwise unconvertible parameter makes the unboxing cast throw, and the
            // command then returns without toggling anything.
            try
            {
                panelToToggle = (PanelIndex) parameter;
            }
            catch (Exception)
            {
                return;
            }
            ViewModel.TogglePanel(panelToToggle);
        }

        #endregion
    }
}
