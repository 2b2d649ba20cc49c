/*
 * Wraps the view model's apply operation as a command whose availability follows CanApplyChanges;
 * executing it applies the changes and then calls the base class's HidePanel, in that order.
 */
using GARTENO.Localization;
using GARTENO.UI.Interfaces.Panel;
using System.ComponentModel;
using System.Windows.Threading;
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.SavePanel.Commands
{
    internal class SaveChangesCommand : BaseChangesCommand
    {
        #region | Constructors |

        public SaveChangesCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            // Links CanApplyChanges, the flag CanExecute returns, to this command through the base
            // class.
            AddLinkedPropertyNames(nameof(ISaveChangesViewModel.CanApplyChanges));
        }

        #endregion

        #region | Methods |

        public override bool CanExecute(object parameter)
        {
            return ViewModel.CanApplyChanges;
        }

        /// <summary>
        /// Changes are applied first, so the channels panel is activated only after ApplyChanges
        /// returns.
        /// </summary>
        public override void Execute(object parameter)
        {
            ViewModel.ApplyChanges();
            // Runs only after ApplyChanges returns normally; if ApplyChanges throws, this call is
            // skipped.
            HidePanel();
        }

        #endregion
    }
}
