/*
 * Message carrying a single boolean, MantainOrClear. It is named under the
 * "GARTENO.Model.Messages.UserSettings" prefix that subscribers match on.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Modbus
{
    public class SetMantainClearMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.UserSettings.SetMantainClear";
        public bool MantainOrClear;

        public SetMantainClearMessage(bool mantainOrClear)
        {
            MantainOrClear = mantainOrClear;
        }
    }
}
