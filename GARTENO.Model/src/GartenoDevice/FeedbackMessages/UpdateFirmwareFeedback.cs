/*
 * Firmware update messages, plain or progress, all use the long timeout instead of the base
 * class's short one.
 */
using System.Collections.Generic;
using ResourceLoader.Interfaces;
using GARTENO.Model.Messages.UserFeedback;
using static GARTENO.Localization.Keys.Application.UserMessages.Device;
using GARTENO.Localization;

namespace GARTENO.Model.GartenoDevice.FeedbackMessages
{
    class UpdateFirmwareFeedback: DeviceFeedback
    {
        public UpdateFirmwareFeedback(IResourceKey messageKey, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : base(messageKey, feedbackType)
        {
            Categories = new HashSet<string> {"DeviceFirmware_Update"};
            Timeout = Timeouts.LongFeedbackTimeout;
        }

        public UpdateFirmwareFeedback(int currentPart, int numParts, int percentage) : base(string.Empty, NewUserFeedbackMessage.FeedbackTypes.Info)
        {
            // Multi-part updates show the part: currentPart 2, numParts 3 and percentage 40 give
            // the localized part label followed by "2/3: 40". A single part passes only 40.
            if (numParts > 1)
            {
                var progressMsg = $"{FeedbackProgressPart.Localize()} {currentPart}/{numParts}: {percentage}";
                Message = FirmwareUpdateInProgress.LocalizeWithParam(progressMsg);
            }
            else
            {
                Message = FirmwareUpdateInProgress.LocalizeWithParam(percentage);
            }
            // Progress messages and plain update messages use different categories.
            Categories = new HashSet<string> { "DeviceFirmware_UpdateProgress" };
            Timeout = Timeouts.LongFeedbackTimeout;
        }
    }
}
