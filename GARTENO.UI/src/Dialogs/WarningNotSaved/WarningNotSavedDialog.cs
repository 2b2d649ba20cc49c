using System.Windows;
using System.Windows.Controls;


namespace GARTENO.UI.Dialogs.WarningNotSaved
{
    /// <summary>
    /// Dialog box to warn the user that they have not saved their latest changes.
    /// </summary>
    public partial class WarningNotSavedDialog : Window
    {
        #region Ctors

        /// <summary>
        /// Protected Ctor
        /// </summary>
        protected WarningNotSavedDialog()
        {
            InitializeComponent();
            // Closing the window any other way, such as the title bar close button, leaves this
            // CancelAction.
            Result = SaveResult.CancelAction;
        }

        /// <summary>
        /// Main Ctor
        /// </summary>
        public WarningNotSavedDialog(string title, string messageStr, string cancelActionStr)
            : this()
        {
            Title = title;
            message.Content = messageStr;
            btnCancelAction.ToolTip = cancelActionStr;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The user's selected result.
        /// </summary>
        public SaveResult Result { get; protected set; }

        #endregion

        #region Events

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only Save yields a true DialogResult; Don't Save and Cancel both yield false, so
            // callers must read Result to tell them apart.
            DialogResult = true;
            Result = SaveResult.SaveChanges;
            Close();
        }

        private void btnDontSave_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Result = SaveResult.DontSaveChanges;
            Close();
        }

        private void btnCancelAction_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Result = SaveResult.CancelAction;
            Close();
        }

        #endregion

        #region Nested Enum

        /// <summary>
        /// Enum indicating the action the user has chosen.
        /// </summary>
        public enum SaveResult
        {
            SaveChanges,
            DontSaveChanges,
            CancelAction,
            /// <summary>
            /// Default is an alias with the same underlying value as CancelAction, not a fourth
            /// choice.
            /// </summary>
            Default = CancelAction,
        }

        #endregion
    }
}
