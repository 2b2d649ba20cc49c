/*
 * Common base for device messages: it sets the text, the feedback type and the short default
 * timeout, and Notify publishes the message through the shared message service.
 */
using ResourceLoader.Interfaces;
using GARTENO.Model.Messages.UserFeedback;
using static GARTENO.Localization.Keys.Application.UserMessages;
using IXRITOR.Messages;

namespace GARTENO.Model.GartenoDevice.FeedbackMessages
{
    abstract class DeviceFeedback : NewUserFeedbackMessage
    {
        protected static class Timeouts
        {
            public const int LongFeedbackTimeout = 5;
            public const int ShortFeedbackTimeout = 2;
        }

        /// <summary>
        /// Localizes the key first, then hands off to the string constructor so both paths set the
        /// same fields.
        /// </summary>
        public DeviceFeedback(IResourceKey messageKey, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : this(messageKey.Localize(), feedbackType)
        {
        }

        /// <summary>
        /// Subclasses overwrite Message or Timeout after this constructor runs.
        /// </summary>
        public DeviceFeedback(string message, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : base(null)
        {
            Message = message;
            FeedbackType = feedbackType;
            Timeout = Timeouts.ShortFeedbackTimeout;
        }

        public void Notify()
        {
            FactoryMessageService.Instance.Publish(this);
        }
    }
}
