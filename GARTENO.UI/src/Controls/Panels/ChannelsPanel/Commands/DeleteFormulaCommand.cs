using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.Commands
{
    internal class DeleteFormulaCommand : BaseChannelsCommand
    {
        public DeleteFormulaCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        { 
        }


        /// <summary>
        /// This is always enabled. When nothing is selected, the view model shows a notice instead
        /// of removing anything.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Check if we have a valid parameter (a string here)
            if (!(parameter is string formulaId)) return;

            // Check if ViewModel is not null
            if (ViewModel == null) return;


            ViewModel.RemoveFormula(formulaId);
        }
    }
}
