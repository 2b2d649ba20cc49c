/*
 * Keeps the last password the user entered and checks actions against it. When the lazily created
 * instance is constructed, it subscribes to new-password messages and stores each password it
 * receives. UserPasswordNeededForAction compares the stored value with the configuration password.
 * On a mismatch it publishes a request that carries the blocked action and a reason, then tells
 * the caller to abort. Reset clears the stored value.
 */
using System;
using System.Linq;
using IXRITOR.Messages;
using GARTENO.Localization.Keys;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.Passwords;
using GARTENO.Model.Messages.Password;

namespace GARTENO.Model.Passwords
{
    internal class PasswordKeeper : IPasswordKeeper
    {
        private static IPasswordKeeper _passwordKeeper;
        private string _userPassword;

        /// <summary>
        /// Lets tests swap the object that Instance returns. Passing null makes the next Instance
        /// call create a new keeper.
        /// </summary>
        internal static void SetTestingInstance(IPasswordKeeper newInstance)
        {
            _passwordKeeper = newInstance;
        }

        public static IPasswordKeeper Instance => _passwordKeeper ?? (_passwordKeeper = new PasswordKeeper());

        protected PasswordKeeper()
        {
            // Reset runs before subscribing, so the stored password is null until the first
            // new-password message arrives.
            Reset();
            SubscribeMessages();
        }

        public void Reset()
        {
            _userPassword = null;
        }

        public string UserPassword => _userPassword;

        private void SubscribeMessages()
        {
            FactoryMessageService.Instance.Subscribe(
                OnNewPasswordMsg,
                "GARTENO.Model.Messages.Password.New");
        }

        private void OnNewPasswordMsg(IMessageArgs msgArgs)
        {
            // Messages of any other type are ignored. A new password replaces the old one even
            // when it is null or empty.
            if (msgArgs?.Message is NewPasswordMessage msg)
            {
                _userPassword = msg.Password;
            }
        }

	    /// <summary>
	    /// Example: with cfgPassword "abc" and nothing stored, it publishes a request with the
	    /// ActionRequiresPassword reason and returns AbortAction. With "xyz" stored, the reason is
	    /// WrongPassordEntered instead. With "abc" stored, it returns ContinueAction.
	    /// </summary>
	    public PasswordResult UserPasswordNeededForAction(IMessageModel action, string cfgPassword)
	    {
            // No password needed?
	        if (string.IsNullOrEmpty(cfgPassword))
	        {
	            return PasswordResult.ContinueAction;
	        }

	        // Correct password?
	        if (string.Compare(_userPassword, cfgPassword, StringComparison.InvariantCulture) == 0)
	        {
	            return PasswordResult.ContinueAction;
	        }

            // Request new password from user and abort
            string reason = string.IsNullOrEmpty(_userPassword) ? 
                Dialogs.EnterPassword.Reasons.ActionRequiresPassword : 
                Dialogs.EnterPassword.Reasons.WrongPassordEntered;

            RequestUserPasswordForAction(action, reason);

	        return PasswordResult.AbortAction;
	    }

	    /// <summary>
	    /// The request carries the original action so that the action can be sent again once the
	    /// user has entered a password.
	    /// </summary>
	    private void RequestUserPasswordForAction(IMessageModel action, string reason)
	    {
	        FactoryMessageService.Instance.Publish(
	            new RequestUserPasswordMessage
	                {
	                    Action = action,
                        Reason = reason
	                });
	    }
	}
}
