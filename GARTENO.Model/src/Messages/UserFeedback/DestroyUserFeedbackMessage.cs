using System;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.UserFeedback
{
   /// <summary>
   /// Shows that a user feedback message is to be displayed or has disapear either for time driven cause or for
   /// mouse input or has been replaced by a new one.
   /// </summary>
   public class DestroyUserFeedbackMessage : IMessageModel
    {
        /// <summary>
        /// Receivers use Guid to find the feedback entry to remove.
        /// </summary>
        public string SystemName => "GARTENO.Model.Messages.UserFeedback.Destroy";
        public string Guid { get; set; }
    }
}
