using System.Windows;
using System.Windows.Controls;


namespace GARTENO.UI.Dialogs.DriverFileNewUpdatePopup
{
    /// <summary>
    /// Dialog box to ask the user if they want to make a new DR file or update an existing one.
    /// </summary>
    public partial class DriverFileNewUpdatePopupDialog : Window
    {
        #region Ctors

        /// <summary>
        /// Protected Ctor
        /// </summary>
        protected DriverFileNewUpdatePopupDialog()
        {
            InitializeComponent();
            // Closing the window without a button leaves the result as CancelAction.
            Result = ActionResult.CancelAction;
        }

        /// <summary>
        /// Main Ctor
        /// </summary>
        public DriverFileNewUpdatePopupDialog(string title, string messageStr, string cancelActionStr)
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
        public ActionResult Result { get; protected set; }

        #endregion

        #region Events

        private void btnGenerateNewDriver_Click(object sender, RoutedEventArgs e)
        {
            // Only Generate yields a true DialogResult; Update and Cancel both yield false, so
            // Result is needed to distinguish them.
            DialogResult = true;
            Result = ActionResult.GenerateNewDriver;
            Close();
        }

        private void btnUpdateExistingDriver_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Result = ActionResult.UpdateExistingDriver;
            Close();
        }

        private void btnCancelAction_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Result = ActionResult.CancelAction;
            Close();
        }

        #endregion

        #region Nested Enum

        /// <summary>
        /// Enum indicating the action the user has chosen.
        /// </summary>
        public enum ActionResult
        {
            GenerateNewDriver,
            UpdateExistingDriver,
            CancelAction,
            /// <summary>
            /// Default shares CancelAction's value, so comparisons against either match.
            /// </summary>
            Default = CancelAction,
        }

        #endregion
    }
}
