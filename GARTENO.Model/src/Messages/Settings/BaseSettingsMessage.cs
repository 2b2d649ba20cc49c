/*
 * Abstract base for settings messages. It holds UserSettings and Rs485Settings instances that it
 * creates itself and fills through CopyFrom at construction.
 */
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Rs485;
using GARTENO.Model.Settings;

namespace GARTENO.Model.Messages.Settings
{
    public abstract class BaseSettingsMessage
    {
        public BaseSettingsMessage(IUserSettings userSettings, IRs485Settings rs485Settings)
        {
            // New instances are created first so that the message holds its own objects instead of
            // the caller's. CopyFrom then fills them from the arguments.
            UserSettings = new UserSettings();
            Rs485Settings = new Rs485Settings();

            UserSettings.CopyFrom(userSettings);
            Rs485Settings.CopyFrom(rs485Settings);
        }

        public IUserSettings UserSettings { get; protected set; }
        public IRs485Settings Rs485Settings { get; protected set; }
    }
}
