/*
 * Asks for one user feedback entry to be removed by publishing a DestroyUserFeedbackMessage that
 * carries the entry's Guid string.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;
using IXRITOR.Messages;
using GARTENO.Model.Messages.UserFeedback;

namespace GARTENO.UI.Windows.Main.Commands.UserFeedback
{
    internal class DestroyUserFeedbackCommand : BaseMainWindowCommand
    {
        public DestroyUserFeedbackCommand(INotifyPropertyChanged viewModel, Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
        }

        #region ICommand

        /// <summary>
        /// Returns true for any parameter; the constructor applies no marking.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override void Execute(object parameter)
        {
            // A null, empty or non-string parameter publishes nothing.
            var userFeedbackGuid = parameter as string;
            if (string.IsNullOrEmpty(userFeedbackGuid))
                return;

            var destroyMessage = new DestroyUserFeedbackMessage{Guid = userFeedbackGuid};
            FactoryMessageService.Instance.Publish(destroyMessage);
        }

        #endregion
    }
}
