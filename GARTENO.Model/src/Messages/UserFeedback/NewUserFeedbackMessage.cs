/*
 * User feedback notice holding the text, a severity, a timeout, optional categories and a unique
 * Guid string for referring to it later.
 */
using System.Collections.Generic;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.UserFeedback
{
    public class NewUserFeedbackMessage : IMessageModel
    {
        public enum FeedbackTypes
        {
            Info,
            Warning,
            Error,
            /// <summary>
            /// Default is an alias of Info, so the two compare equal and share the value 0.
            /// </summary>
            Default = Info
        }

        public string SystemName => "GARTENO.Model.Messages.UserFeedback.New";
        public FeedbackTypes FeedbackType { get; set; }
        public string Message { get; set; }
        public string Guid { get; protected set; }
        public int Timeout { get; set; }
        public ISet<string> Categories { get; set; }

        /// <summary>
        /// Each instance gets a new Guid string and defaults to Info severity with a Timeout of 5.
        /// Categories stays null until it is set.
        /// </summary>
        public NewUserFeedbackMessage(string message = null)
        {
            Message = message;
            FeedbackType = FeedbackTypes.Info;
            Guid = System.Guid.NewGuid().ToString();
            Timeout = 5;
        }
    }
}
