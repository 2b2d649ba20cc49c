/*
 * Feedback message whose state is always Error, carrying a readable error text chosen by whoever
 * creates it.
 */
namespace GARTENO.Device.Messages.Base
{
    internal class ErrorMessage : FeedbackMessage, IErrorMessage
    {
        public string ErrorString { get; private set; }

        public ErrorMessage(int referenceId, string errorMsg)
            : base(referenceId, FeedbackStates.Error)
        {
            ErrorString = errorMsg;
        }
    }
}
