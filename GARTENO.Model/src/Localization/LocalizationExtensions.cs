/*
 * Turns a user feedback type into the localized text of its matching message type key for the
 * given culture.
 */
using static GARTENO.Localization.Keys.Application.UserMessages.Type;
using GARTENO.Model.Messages.UserFeedback;
using System.Globalization;

namespace GARTENO.Model.Localization
{
    public static class LocalizationExtensions
    {
        public static string Localize(this NewUserFeedbackMessage.FeedbackTypes feedbackType, CultureInfo culture = null)
        {
            switch (feedbackType)
            {
                case NewUserFeedbackMessage.FeedbackTypes.Info:
                    return Info.Localize(culture);
                case NewUserFeedbackMessage.FeedbackTypes.Warning:
                    return Warning.Localize(culture);
                case NewUserFeedbackMessage.FeedbackTypes.Error:
                    return Error.Localize(culture);
                // Any value other than Info, Warning or Error falls back to the Info text rather
                // than failing.
                default:
                    return Info.Localize(culture); 
            }
        }
    }
}
