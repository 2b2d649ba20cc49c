/*
 * Decides, for a message action and a configuration password, whether a user password is needed.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Interfaces
{
    internal interface IPasswordKeeper
    {
        void Reset();
        PasswordResult UserPasswordNeededForAction(IMessageModel action, string cfgPassword);
    }
}
