/*
 * Template for every strategy. Execute gates the work on CanExecute and wraps OnExecute with
 * start, exception and stop messages chosen by the container's feedback flags.
 */
using GARTENO.Device.SD2GARTENO24.Actions;
using GARTENO.Device.SD2GARTENO24.Tokens;
using System;

namespace GARTENO.Device.SD2GARTENO24.Strategies
{
    abstract class BaseStrategy<C, T>
        where C : ActionContainer<T>
        where T : IActionToken
    {
        protected abstract void OnExecute(C container);

        protected Messages.FluentSyntax.IDeviceFeedback FeedbackHelper { get; private set; }

        internal void Execute(C container)
        {
            // Set before OnExecute so that subclasses send their messages under the same reference
            // id.
            FeedbackHelper = Messages.DeviceFeedback.From(container.ReferenceId);

            // If CanExecute fails, execution stops; the error message is sent only when the error flag is set.
            if (!CanExecute)
            {
                if (container.Feedback.HasFlag(ActionFeedback.Error))
                    FeedbackHelper.Send.ErrorMsg(); 
                return;
            }

            if (container.Feedback.HasFlag(ActionFeedback.Start))
                FeedbackHelper.Send.StartMsg();

            try
            {
                OnExecute(container);
            }
            catch (Exception e)
            {
                // Without the Exception flag the exception leaves Execute. A task token's
                // exception then escapes into its task, and a queued token's exception ends the
                // worker loop, which logs it.
                if (container.Feedback.HasFlag(ActionFeedback.Exception))
                    FeedbackHelper.Send.ExceptionMsg(e);
                else
                    throw e;
            }
            finally
            {
                // Runs after success and after a caught or rethrown exception, but not when
                // CanExecute refused the action.
                if (container.Feedback.HasFlag(ActionFeedback.Stop))
                    FeedbackHelper.Send.StopMsg();
            }
        }

        protected virtual bool CanExecute { get { return true; } }
    }

}
