/*
 * Public base for feedback messages: a message model plus reference id and state.
 */
using IXRITOR.Messages;

namespace GARTENO.Device.Messages.Base
{
    public interface IFeedbackMessage : IMessageModel
    {
        int ReferenceId { get; }
        FeedbackStates State { get; }
    }
}
