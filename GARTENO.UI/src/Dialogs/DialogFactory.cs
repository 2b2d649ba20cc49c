/*
 * Builds and shows the program's modal dialogs, each owned by the application's main window. The
 * public file-dialog methods only choose an extension and call the shared OpenFileDialog or
 * SaveFileDialog helpers. Those helpers build their filter through FileFilter from localized
 * texts. The question dialogs take their title and message from localization keys, block in
 * ShowDialog, and then read the result the dialog kept after closing.
 */
using System.IO;
using System.Windows;
using Microsoft.Win32;
using GARTENO.UI.Dialogs.DriverFileNewUpdatePopup;
using GARTENO.UI.Dialogs.EnterPassword;
using GARTENO.UI.Dialogs.WarningNotSaved;

using Keys = GARTENO.Localization.Keys;

namespace GARTENO.UI.Dialogs
{
    /// <summary>
    /// Shows the program's dialogs owned by the main window. The file dialogs give the chosen path,
    /// or null when cancelled; a default path preselects its folder and file name.
    /// </summary>
    static class DialogFactory
    {
        #region File dialogs

        public static string OpenConfigurationFileDialog() =>
            OpenFileDialog(Consts.GartenoFileExtension);

        public static string SaveConfigurationFileDialog(string defaultPath) =>
            SaveFileDialog(defaultPath, Consts.GartenoFileExtension);

        public static string OpenFirmwareFileDialog() =>
            OpenFileDialog(Consts.FirmwareFileExtension);

        /// <summary>
        /// The extension is the report's (pdf or xlsx), so only that file type is offered.
        /// </summary>
        public static string SaveReportFileDialog(string defaultPath, string ext) =>
            SaveFileDialog(defaultPath, ext);

        public static string SaveXmlDriverFileDialog(string defaultPath) =>
            SaveFileDialog(defaultPath, Consts.XmlDriverFileExtension);

        public static string OpenExistingDriverFileDialog() =>
            OpenFileDialog(Consts.XmlDriverFileExtension);

        /// <summary>
        /// ext has no leading dot, because FileFilter writes "*." in front of it.
        /// </summary>
        private static string OpenFileDialog(string ext)
        {
            // CheckFileExists makes the dialog itself refuse the name of a file that does not
            // exist, so only an existing file's path comes back.
            var dialog = new OpenFileDialog
            {
                Filter = FileFilter(ext),
                DefaultExt = ext,
                CheckFileExists = true,
            };

            // ShowDialog returns bool?; only true yields the file name, while false and null both
            // give null.
            return dialog.ShowDialog(Application.Current.MainWindow) == true ? dialog.FileName : null;
        }

        private static string SaveFileDialog(string defaultPath, string ext)
        {
            // AddExtension appends ext to a typed name that has no extension, and OverwritePrompt
            // asks before an existing file is chosen.
            var dialog = new SaveFileDialog
            {
                Filter = FileFilter(ext),
                DefaultExt = ext,
                AddExtension = true,
                OverwritePrompt = true,
            };

            // Example: "C:\Work\a.txt" opens the dialog in C:\Work with a.txt filled in. A bare
            // "a.txt" gives an empty folder, and a null or empty path leaves both to the dialog's
            // defaults.
            if (!string.IsNullOrEmpty(defaultPath))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(defaultPath);
                dialog.FileName = Path.GetFileName(defaultPath);
            }

            return dialog.ShowDialog(Application.Current.MainWindow) == true ? dialog.FileName : null;
        }

        /// <summary>
        /// E.g. "Specific file type (*.hex)|*.hex|All file types (*.*)|*.*".
        /// </summary>
        private static string FileFilter(string ext) =>
            $"{Keys.Dialogs.OpenSave.FileMask.SpecificFileType.Localize()} (*.{ext})|*.{ext}|" +
            $"{Keys.Dialogs.OpenSave.FileMask.AllFileTypes.Localize()} (*.*)|*.*";

        #endregion

        #region Question dialogs

        public static DriverFileNewUpdatePopupDialog.ActionResult DriverFileNewUpdatePopupDialog()
        {
            // The three localized strings go in as title, message and cancel-action text. Result
            // is read after ShowDialog returns, when the window has closed.
            var dialog = new DriverFileNewUpdatePopupDialog(
                Keys.Dialogs.DriverFileNewUpdatePopup.WindowTitle.Localize(),
                Keys.Dialogs.DriverFileNewUpdatePopup.UserMessage.Localize(),
                Keys.Dialogs.DriverFileNewUpdatePopup.CancelAction.Localize())
            {
                Owner = Application.Current.MainWindow,
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// cancelActionStr names what is cancelled (new configuration, open, exit).
        /// </summary>
        public static WarningNotSavedDialog.SaveResult WarningNotSavedDialog(string cancelActionStr)
        {
            // cancelActionStr goes in as given, without the Localize call used for the title and
            // message.
            var dialog = new WarningNotSavedDialog(
                Keys.Dialogs.WarningNotSaved.WindowTitle.Localize(),
                Keys.Dialogs.WarningNotSaved.UserMessage.Localize(),
                cancelActionStr)
            {
                Owner = Application.Current.MainWindow,
            };
            dialog.ShowDialog();
            return dialog.Result;
        }

        /// <summary>
        /// Gives the password typed, or null when cancelled.
        /// </summary>
        public static string EnterPasswordDialog(string reason)
        {
            var dialog = new EnterPasswordDialog(Keys.Dialogs.EnterPassword.WindowTitle.Localize(), reason)
            {
                Owner = Application.Current.MainWindow,
            };
            // Anything but true from ShowDialog, such as closing the window, gives null instead of
            // Password.
            return dialog.ShowDialog() == true ? dialog.Password : null;
        }

        #endregion
    }
}
