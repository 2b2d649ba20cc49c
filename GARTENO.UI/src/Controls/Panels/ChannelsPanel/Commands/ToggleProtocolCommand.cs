using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.Commands
{
    internal class ToggleProtocolCommand : BaseChannelsCommand
    {
        public ToggleProtocolCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            // Both the asset map and the bus faulty setting affect the SetOutput case, so a change
            // to either one re-evaluates CanExecute.
            AddLinkedPropertyNames("AssetCanBeAppliedMap", "ClearOutputsWhenBusFaulty");
        }


        public override bool CanExecute(object parameter)
        {
            // Check if we have a valid parameter (a string here)
            if (!(parameter is string protocolId)) return false;
            
            // AssetCanBeAppliedMap is null => all available asset (no option or protocol) => Allow all
            if (ViewModel?.AssetCanBeAppliedMap == null) return true;

            // Allow only if applicable
            var canBeApplied = ViewModel.AssetCanBeAppliedMap[protocolId];

            // Special case => also requires the bus faulty setting
            if (protocolId == "GARTENO.Model.Options.SetOutput")
            {
                // SetOutput can only be applied while clearing outputs on bus fault is enabled.
                canBeApplied &= ViewModel.ClearOutputsWhenBusFaulty;
            }

            return canBeApplied;
        }

        public override void Execute(object parameter)
        {
            // Check if we have a valid parameter (a string here)
            if (!(parameter is string protocolId)) return;

            // Check if ViewModel is not null
            if (ViewModel == null) return;


            ViewModel.ToggleProtocol(protocolId);
        }
    }
}
