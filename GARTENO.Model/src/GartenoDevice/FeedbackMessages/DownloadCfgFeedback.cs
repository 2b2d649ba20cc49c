/*
 * Configuration download messages, either a plain keyed message or a progress message whose
 * percentage is put into the localized in-progress text.
 */
using System.Collections.Generic;
using ResourceLoader.Interfaces;
using GARTENO.Model.Messages.UserFeedback;
using static GARTENO.Localization.Keys.Application.UserMessages.Device;
using GARTENO.Localization;

namespace GARTENO.Model.GartenoDevice.FeedbackMessages
{
    class DownloadCfgFeedback : DeviceFeedback
    {
        public DownloadCfgFeedback(IResourceKey messageKey, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : base(messageKey, feedbackType)
        {
            Categories = new HashSet<string> { "DeviceCfg_Download" };
        }

        public DownloadCfgFeedback(int percentage) : base(ConfigDownloadInProgress.LocalizeWithParam(percentage), NewUserFeedbackMessage.FeedbackTypes.Info)
        {
            // Progress messages have their own category, separate from the plain download category
            // set above.
            Categories = new HashSet<string> { "DeviceCfg_DownloadProgress" };
        }
    }
}
