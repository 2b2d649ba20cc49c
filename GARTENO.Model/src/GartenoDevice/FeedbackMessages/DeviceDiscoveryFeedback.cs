/*
 * Discovery messages put a COM port, or a full port-settings string, into a localized text and tag
 * each message with a per-port category.
 */
using ResourceLoader.Interfaces;
using GARTENO.Model.Messages.UserFeedback;
using GARTENO.Device.Params;
using System.Collections.Generic;

namespace GARTENO.Model.GartenoDevice.FeedbackMessages
{
    class DeviceDiscoveryFeedback: DeviceFeedback
    {
        public DeviceDiscoveryFeedback(IResourceKey messageKey, string comPort = null, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : base(string.Empty, feedbackType)
        {
            // A null port becomes empty, so the category is just "DeviceDiscovery_"; for "COM3" it
            // is "DeviceDiscovery_COM3".
            comPort = comPort ?? string.Empty;
            Message = messageKey.LocalizeWithParam(comPort);
            Categories = new HashSet<string>{"DeviceDiscovery_"+comPort};
        }

        public DeviceDiscoveryFeedback(IResourceKey messageKey, IConnectionParams tryingPortParams, NewUserFeedbackMessage.FeedbackTypes feedbackType = NewUserFeedbackMessage.FeedbackTypes.Info) : base(string.Empty, feedbackType)
        {
            var comPort = tryingPortParams?.ComPort ?? string.Empty;
            var portParams = string.Empty;
            if (tryingPortParams!=null)
            {
                // Example: port COM3, 9600 baud, 8 data bits, a parity named None and stop bits
                // value 1 give "COM3 9600 8 N 1"; with null params the text parameter stays empty.
                portParams = $"{comPort} {tryingPortParams.BaudRate} {tryingPortParams.DataBits} {tryingPortParams.Parity.ToString().Substring(0,1)} {(int)tryingPortParams.StopBits}";
            }
            Message = messageKey.LocalizeWithParam(portParams);
            Categories = new HashSet<string>{"DeviceDiscoveryTrying_"+comPort};
        }
    }
}
