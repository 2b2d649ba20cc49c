using System;
using System.Windows.Input;

namespace GARTENO.UI.Controls.Selectors
{
    /// <summary>
    /// Base for the selector commands: each holds the GroupBitSelector it acts on, fixed at
    /// construction.
    /// </summary>
    internal abstract class BaseSelectorCommand : ICommand
    {
        #region [ Events ]

        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event EventHandler CanExecuteChanged = delegate { };

        #endregion [ Events ]

        #region [ Constructors ]

        public BaseSelectorCommand(GroupBitSelector groupBitSelector)
        {
            GroupBitSelector = groupBitSelector;
        }

        #endregion [ Constructors ]

        #region [ Properties ]

        public GroupBitSelector GroupBitSelector { get; private set; }

        #endregion [ Properties ]

        #region [ Public Methods ]
        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        public abstract void Execute(object parameter);

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // Always true, so bound controls stay enabled.
            return true;
        }

        #endregion [ Public Methods ]
    }
}
