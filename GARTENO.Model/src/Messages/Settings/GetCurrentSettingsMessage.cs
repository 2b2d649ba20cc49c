/*
 * Request for the current settings with no payload, identified by its SystemName.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Settings
{
    public class GetCurrentSettingsMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.UserSettings.GetCurrent";
    }
}
