/*
 * Feedback message base that fixes the state to Data for every payload-carrying subclass.
 */
namespace GARTENO.Device.Messages.Base
{
    internal class DataMessage : FeedbackMessage, IDataMessage
    {
        public DataMessage(int referenceId)
            : base(referenceId, FeedbackStates.Data)
        { }
    }
}
