/*
 * A UI command that ignores its parameter and, each time it runs, publishes a new
 * RebuildXmlDriverSettingsMessage through the shared FactoryMessageService instance. CanExecute
 * always returns true, so the command always reports itself as runnable.
 */
using GARTENO.UI.Base;
using System.ComponentModel;
using System.Windows.Threading;
using GARTENO.Model.Messages.XmlDriver;
using IXRITOR.Messages;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Commands
{
    class RebuildXmlDriverCommand : BaseCommand
    {
        public RebuildXmlDriverCommand(INotifyPropertyChanged viewModel,
            Dispatcher dispatcher = null)
            : base(viewModel, dispatcher)
        {

        }

        protected XmlDriverPanelViewModel ViewModel
        {
            // The as-cast gives null instead of throwing when BaseViewModel is some other type.
            get { return (BaseViewModel as XmlDriverPanelViewModel); }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            var msg = new RebuildXmlDriverSettingsMessage();
            FactoryMessageService.Instance.Publish(msg);
        }

    }
}
