using GARTENO.UI.Base;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.InfoPanel.Commands
{
    /// <summary>
    /// Show license command
    /// </summary>
    internal class ShowLicenseCommand : BaseCommand
    {
        public ShowLicenseCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null)
            : base(viewModel, dispatcher)
        {
        }

        /// <summary>
        /// Check if the command can be executed
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes the command logic
        /// </summary>
        public override void Execute(object parameter)
        {
            // The parameter must be a path string to an existing file; anything else is ignored
            // without an error.
            if (!(parameter is string fileName))
                return;

            if (!File.Exists(fileName))
                return;

            // Opens the file with the handler the system associates with its type, which on .NET
            // needs the shell.
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }
    }
}
