/*
 * A command that passes its parameter, cast to a string, to the report panel view model's
 * PrintReport, and marks itself as blocking when it is constructed.
 */
using IXRITOR.Messages;
using GARTENO.UI.Base;
using GARTENO.UI.Controls.Panels.ReportPanel.Messages;
using System.ComponentModel;
using System.Windows.Threading;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Commands
{
    internal class PrintReportCommand : BaseMarkableCommand
    {
        public PrintReportCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
        }

        protected ReportPanelViewModel ViewModel
        {
            get
            {
                return BaseViewModel as ReportPanelViewModel;
            }
        }

        public override void Execute(object parameter)
        {
            // The 'as' cast gives null for any parameter that is not a string, so PrintReport can
            // receive null.
            var parameterAsString = parameter as string;

            ViewModel.PrintReport(parameterAsString);
        }
    }
}
