using System;
using System.Windows;
using System.Windows.Input;

namespace GARTENO.UI.Controls.StyleableWindow
{
    // System OS Command, set to maximize or restore the window...
    public class WindowMaximizeCommand : ICommand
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
        /// Toggles the window. Maximized becomes Normal; any other state, Minimized included,
        /// becomes Maximized.
        /// </summary>
        public void Execute(object parameter)
        {
            // Cast the parameter into a Window value
            Window window = parameter as Window;

            // Check for null
            if (window != null)
            {
                // Alter the windowstate depending on it's current state.
                if (window.WindowState == WindowState.Maximized)
                {
                    window.WindowState = WindowState.Normal;
                }
                else
                {
                    window.WindowState = WindowState.Maximized;
                }
            }
        }
    }
}
