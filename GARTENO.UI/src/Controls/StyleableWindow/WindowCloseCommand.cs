using System;
using System.Windows;
using System.Windows.Input;

namespace GARTENO.UI.Controls.StyleableWindow
{
    // System OS Command, set to close the window...
    public class WindowCloseCommand : ICommand
    {
        /// <summary>
        /// Always enabled. Execute does nothing unless the parameter is a Window, so
        /// CommandParameter must be bound to the window.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Never raised, since CanExecute never changes.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Cast the parameter into a Window value
            Window window = parameter as Window;

            // Check for null
            if (window != null)
            {
                // Close the window.
                window.Close();
            }
        }
    }
}
