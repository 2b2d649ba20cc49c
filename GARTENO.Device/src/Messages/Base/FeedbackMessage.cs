/*
 * Root of all device feedback messages. Each one reports the same shared system name and carries
 * its reference id and a feedback state.
 */
namespace GARTENO.Device.Messages.Base
{
    internal class FeedbackMessage : IFeedbackMessage
    {
        public string SystemName => MessageNames.FeedbackMessageName;

        public int ReferenceId { get; private set; }

        public FeedbackStates State { get; private set; }

        public FeedbackMessage(int referenceId, FeedbackStates state)
        {
            ReferenceId = referenceId;
            State = state;
        }
    }
}
