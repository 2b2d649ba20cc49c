/*
 * Request for a user password that carries the blocked action message and a reason text.
 * PasswordKeeper publishes it when a password check fails.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Password
{
    public class RequestUserPasswordMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Password.RequestUserPassword";

        public IMessageModel Action;
        public string Reason;

        public RequestUserPasswordMessage(IMessageModel action = null, string reason = null)
        {
            Action = action;
            Reason = reason;
        }
    }
}
