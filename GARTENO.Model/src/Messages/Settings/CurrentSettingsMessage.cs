/*
 * Wraps a user settings object and an Rs485 settings object by passing both unchanged to the base
 * constructor, and exposes a constant system name.
 */
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.Rs485;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Settings
{
    public class CurrentSettingsMessage : BaseSettingsMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.UserSettings.Current";

        public CurrentSettingsMessage(IUserSettings userSettings, IRs485Settings rs485Settings)
            : base(userSettings, rs485Settings) { }
    }
}
