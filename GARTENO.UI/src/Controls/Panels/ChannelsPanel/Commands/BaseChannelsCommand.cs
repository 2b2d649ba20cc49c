/*
 * Common base for the channels panel commands: it passes the view model to BaseCommand and exposes
 * it as ChannelsPanelViewModel, null for other types.
 */
using System.ComponentModel;
using System.Windows.Threading;
using GARTENO.UI.Base;

namespace GARTENO.UI.Controls.Panels.ChannelsPanel.Commands
{
    internal abstract class BaseChannelsCommand : BaseCommand
    {
        // BaseCommand general implementation
        protected ChannelsPanelViewModel ViewModel => BaseViewModel as ChannelsPanelViewModel;

        protected BaseChannelsCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        { }
    }
}
