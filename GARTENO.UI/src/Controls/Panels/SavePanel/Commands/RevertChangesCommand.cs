/*
 * Wraps the view model's revert operation as a command. The constructor registers CanRevertChanges
 * as a linked property with the base class, CanExecute reads that same flag, and Execute calls
 * RevertChanges without HidePanel.
 */
using GARTENO.Localization;
using GARTENO.UI.Interfaces.Panel;
using System.ComponentModel;
using System.Windows.Threading;
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.SavePanel.Commands
{
    internal class RevertChangesCommand : BaseChangesCommand
    {
        #region | Constructors |

        public RevertChangesCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            // Registers the same property that CanExecute returns, so the command's linked name
            // and its availability check stay in step.
            AddLinkedPropertyNames(nameof(ISaveChangesViewModel.CanRevertChanges));
        }

        #endregion

        #region | Methods |

        public override bool CanExecute(object parameter)
        {
            return ViewModel.CanRevertChanges;
        }

        /// <summary>
        /// Unlike discard, a revert keeps the save panel open, so HidePanel is not called.
        /// </summary>
        public override void Execute(object parameter)
        {
            ViewModel.RevertChanges();
        }

        #endregion
    }
}
