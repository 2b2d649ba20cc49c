/*
 * Shared system name that every feedback message reports.
 */
namespace GARTENO.Device.Messages
{
    public static class MessageNames
    {
        public static string FeedbackMessageName = "GARTENO.Device.Messages.FeedbackMessage";
    }
}
