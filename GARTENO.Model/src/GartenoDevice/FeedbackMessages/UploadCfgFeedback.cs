/*
 * Creates user feedback for configuration uploads: one constructor localizes a given key, the
 * other inserts a percentage into the in-progress text, and both keep the short default timeout
 * set by the base.
 */
using System.Collections.Generic;
using ResourceLoader.Interfaces;
using GARTENO.Model.Messages.UserFeedback;
using static GARTENO.Localization.Keys.Application.UserMessages.Device;
using GARTENO.Localization;

namespace GARTENO.Model.GartenoDevice.FeedbackMessages
{
    class UploadCfgFeedback : DeviceFeedback
    {
        /// <summary>
        /// The base localizes the key without parameters, so this text cannot carry a value.
        /// </summary>
        public UploadCfgFeedback(IResourceKey messageKey, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : base(messageKey, feedbackType)
        {
            Categories = new HashSet<string> { "DeviceCfg_Upload" };
        }

        /// <summary>
        /// Upload progress has its own category, separate from the final upload message.
        /// </summary>
        public UploadCfgFeedback(int percentage) : base(ConfigUploadInProgress.LocalizeWithParam(percentage), NewUserFeedbackMessage.FeedbackTypes.Info)
        {
            // The percentage is inserted as given, e.g. 40, with no range check.
            Categories = new HashSet<string> { "DeviceCfg_UploadProgress" };
        }
    }
}
