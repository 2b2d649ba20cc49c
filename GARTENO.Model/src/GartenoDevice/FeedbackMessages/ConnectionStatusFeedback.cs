/*
 * Connection status messages reuse the base localization and short timeout, and every instance is
 * tagged with one fixed category so these messages share a group.
 */
using System.Collections.Generic;
using ResourceLoader.Interfaces;
using GARTENO.Model.Messages.UserFeedback;
using static GARTENO.Localization.Keys.Application.UserMessages;

namespace GARTENO.Model.GartenoDevice.FeedbackMessages
{
    class ConnectionStatusFeedback: DeviceFeedback
    {
        public ConnectionStatusFeedback(IResourceKey messageKey, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : base(messageKey, feedbackType)
        {
            Categories = new HashSet<string>{"DeviceConnection_Status"};
        }
    }
}
