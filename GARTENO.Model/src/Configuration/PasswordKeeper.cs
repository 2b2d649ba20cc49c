/*
 * Keeps the most recently received user password and decides whether a password-protected action
 * may run. The keeper is a lazily created singleton whose constructor clears the password and
 * subscribes to new-password messages. UserPasswordNeededForAction compares the stored password
 * with the configured one. On a mismatch it publishes a password request that carries the action
 * and tells the caller to abort. The stored password stays until Reset or the next new-password
 * message replaces it.
 */
using IXRITOR.Messages;
using GARTENO.Localization.Keys.Dialogs.EnterPassword;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Messages.Password;
using System;

namespace GARTENO.Model.Configuration
{
    /// <inheritdoc cref="IPasswordKeeper"/>
    internal class PasswordKeeper : IPasswordKeeper
    {
        /// <summary>
        /// Shared instance; stays null until the first Instance read or a SetTestingInstance call.
        /// </summary>
        private static IPasswordKeeper _passwordKeeper;


        /// <summary>
        /// Swaps the shared instance so later Instance reads return any IPasswordKeeper; passing
        /// null makes the next read build a new PasswordKeeper.
        /// </summary>
        internal static void SetTestingInstance(IPasswordKeeper newInstance)
        {
            _passwordKeeper = newInstance;
        }


        /// <inheritdoc cref="IPasswordKeeper.Instance"/>
        public static IPasswordKeeper Instance
        {
            get
            {
                if (_passwordKeeper == null)
                {
                    _passwordKeeper = new PasswordKeeper();
                }
                return _passwordKeeper;
            }
        }

        protected PasswordKeeper()
        {
            Reset();
            // Apart from Reset, the handler subscribed here is the only code that writes the
            // stored password.
            SubscribeMessages();
        }


        #region Reset

        /// <inheritdoc cref="IPasswordKeeper.Reset"/>
        public void Reset()
        {
            _userPassword = null;
        }

        #endregion Reset


        #region UserPassword

        /// <inheritdoc cref="IPasswordKeeper.UserPassword"/>
        public string UserPassword => _userPassword;
        private string _userPassword;

        #endregion UserPassword


        #region Message Management

        private void SubscribeMessages()
        {
            // Subscribe to password messages
            FactoryMessageService.Instance.Subscribe(OnNewPasswordMsg, "GARTENO.Model.Messages.Password.New", BaseMessageFilter.FilterRules.TypeOnly, MessagePriority.High);
        }


        private void OnNewPasswordMsg(IMessageArgs msgArgs)
        {
            // Anything other than a NewPasswordMessage, including null arguments or a null
            // message, is ignored and leaves the stored password unchanged.
            if (!(msgArgs?.Message is NewPasswordMessage msg)) { return; }
            _userPassword = msg.Password;
        }

        /// <summary>
        /// Submit a request for an user password for the given action.
        /// </summary>
        /// <param name="action">Message to re-submit once the password has been received.</param>
        /// <param name="reason">Reason why the password is required.</param>
        private void RequestUserPasswordForAction(IMessageModel action, string reason)
        {
            // Request user password
            var cmd = new RequestUserPasswordMessage()
            {
                Action = action,
                Reason = reason,
            };
            FactoryMessageService.Instance.Publish(cmd);
        }

        #endregion Message Management


        #region Check

        /// <inheritdoc cref="IPasswordKeeper.UserPasswordNeededForAction(IMessageModel, string)"/>
        public PasswordResult UserPasswordNeededForAction(IMessageModel action, string cfgPassword)
        {
            // No password required
            if (string.IsNullOrEmpty(cfgPassword)) { return PasswordResult.ContinueAction; }
            // User is already logged in.
            if (string.Compare(_userPassword, cfgPassword, StringComparison.InvariantCulture) == 0)
            {
                return PasswordResult.ContinueAction;
            }

            // User must be notified about action.
            string reason;
            // Example: with configured "abc", nothing stored gives the missing-password reason and
            // stored "abd" gives the wrong-password reason. The comparison above is
            // case-sensitive, so stored "ABC" also counts as wrong.
            if (string.IsNullOrEmpty(_userPassword))
            {
                reason = Reasons.ActionRequiresPassword;
            }
            else
            {
                reason = Reasons.WrongPassordEntered;
            }

            RequestUserPasswordForAction(action, reason);

            // Abort is returned after the request is published; the action travels inside the
            // request, so the caller should not run it now.
            return PasswordResult.AbortAction;
        }

        #endregion Check
    }
}
