using System;
using System.ComponentModel;
using System.Windows.Threading;
using GARTENO.Model;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.Commands
{
    internal class ToggleOrReplaceFormulaCommand : BaseChannelsCommand
    {
        public ToggleOrReplaceFormulaCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            // CanExecute is re-evaluated whenever this property raises a change notification,
            // including the forced refreshes.
            AddLinkedPropertyNames("FormulaCanBeAppliedMap");
        }


        /// <summary>
        /// A null parameter returns false. Both enum names and numeric strings parse, and a
        /// number outside the enum still parses and then fails the map lookup.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            // Check if we have a valid parameter (int as name of enum, "int" converted to "string")
            if (!Enum.TryParse(parameter?.ToString(), out FormulaType formulaType)) return false;

            // FormulaCanBeAppliedMap is null => all available formulas (no custom formulas support) => Allow all
            if (ViewModel?.FormulaCanBeAppliedMap == null) return true;

            // Allow only if applicable
            return ViewModel.FormulaCanBeAppliedMap[formulaType];
        }


        public override void Execute(object parameter)
        {
            // Check if we have a valid parameter (int as name of enum, "int" converted to "string")
            if (!Enum.TryParse(parameter.ToString(), out FormulaType formulaType)) return;

            // Check if ViewModel is not null
            if (ViewModel == null) return;


            ViewModel.ToggleOrReplaceFormula(formulaType);
        }
    }
}
