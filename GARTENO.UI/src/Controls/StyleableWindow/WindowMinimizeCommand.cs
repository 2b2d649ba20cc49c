using System;
using System.Windows;
using System.Windows.Input;

namespace GARTENO.UI.Controls.StyleableWindow
{
    // System OS Command, set to minimize the window...
    public class WindowMinimizeCommand : ICommand
    {
        /// <summary>
        /// Always enabled. A parameter that is not a Window makes Execute do nothing.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Setting Minimized on a window that is already minimized leaves it unchanged.
        /// </summary>
        public void Execute(object parameter)
        {
            // Cast the parameter into a Window value
            Window window = parameter as Window;

            // Check for null
            if (window != null)
            {
                // Minimize the window.
                window.WindowState = WindowState.Minimized;
            }
        }
    }
}
