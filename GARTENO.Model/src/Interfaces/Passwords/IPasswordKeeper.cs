/*
 * For a message action and a configuration password, returns whether the action continues or
 * aborts.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Interfaces.Passwords {
    internal interface IPasswordKeeper {
        void Reset();
        PasswordResult UserPasswordNeededForAction(
            IMessageModel action, string cfgPassword);
    }
}
