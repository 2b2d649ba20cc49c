/*
 * Discards pending changes. The command is always executable; it asks the view model to revert,
 * then leaves the panel by activating the channels panel.
 */
using GARTENO.Localization;
using System.ComponentModel;
using System.Windows.Threading;
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.SavePanel.Commands
{
    internal class DontSaveChangesCommand : BaseChangesCommand
    {
        #region | Constructors |

        public DontSaveChangesCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
        }

        #endregion

        #region | Methods |

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // Reverting comes first so the changes are dropped before the other panel is shown.
            ViewModel.RevertChanges();
            HidePanel();
        }

        #endregion
    }
}
