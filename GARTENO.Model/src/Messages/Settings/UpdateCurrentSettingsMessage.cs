/*
 * Built like CurrentSettingsMessage: both settings objects go unchanged to the base constructor,
 * and only the constant system name differs, ending in UpdateCurrent.
 */
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.Rs485;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Settings
{
    public class UpdateCurrentSettingsMessage : BaseSettingsMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.UserSettings.UpdateCurrent";

        public UpdateCurrentSettingsMessage(IUserSettings userSettings, IRs485Settings rs485Settings)
            : base(userSettings, rs485Settings) { }
    }
}
