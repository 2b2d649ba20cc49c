/*
 * Message carrying a password string from the user. On receipt, PasswordKeeper stores it as the
 * current user password.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Password
{
    public class NewPasswordMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Password.New";

	    public string Password;

        public NewPasswordMessage(string password)
        {
            this.Password = password;
        }
    }
}
