using System.Windows;


namespace GARTENO.UI.Dialogs.EnterPassword
{
    /// <summary>
    /// Dialog box asking for the password an action needs; DialogResult is true on OK.
    /// </summary>
    public partial class EnterPasswordDialog : Window
    {
        #region Ctors

        /// <summary>
        /// Protected Ctor
        /// </summary>
        protected EnterPasswordDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Main Ctor
        /// </summary>
        public EnterPasswordDialog(string title, string reason)
            : this()
        {
            Title = title;
            message.Content = reason;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The password typed.
        /// </summary>
        public string Password => passwordBox.Password;

        #endregion

        #region Events

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Cancel (IsCancel) and the title bar close leave DialogResult false.
            DialogResult = true;
            Close();
        }

        #endregion
    }
}
