/*
 * Exports the XML driver panel's content to a driver file after asking whether it is a new driver
 * or an update. A new driver gets version "0.1". An update reads driver_id and driver_version from
 * an existing file, keeps that id and raises the version by 0.1. Both paths ask for a target file
 * name, proposing the current configuration path with an .xml extension, then convert the view
 * model to a model and publish an ExportXmlDriverMessage rather than writing the file here.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using IXRITOR.Messages;
using GARTENO.Model.Configuration;
using GARTENO.Model.Messages.UserFeedback;
using GARTENO.Model.Messages.XmlDriver;
using GARTENO.UI.Base;
using GARTENO.UI.Dialogs;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Commands
{
    internal class ExportXmlDriverCommand : BaseMarkableCommand
    {
        public ExportXmlDriverCommand(INotifyPropertyChanged viewModel, System.Windows.Threading.Dispatcher dispatcher = null) : base(viewModel, dispatcher)
        {
            MarkAsBlockingCommand();
        }

        /// <summary>
        /// Null when the base view model is not an XmlDriverPanelViewModel.
        /// </summary>
        protected XmlDriverPanelViewModel ViewModel => BaseViewModel as XmlDriverPanelViewModel;

        public override void Execute(object parameter)
        {
            // Evaluate new/update popup.
            var popupAnswer = Dialogs.DialogFactory.DriverFileNewUpdatePopupDialog();

            // Any popup result other than the two handled cases ends the command without action.
            switch (popupAnswer)
            {
                // User indicated the file should be generated as a new driver
                case Dialogs.DriverFileNewUpdatePopup.DriverFileNewUpdatePopupDialog.ActionResult.GenerateNewDriver:
                {
                    // Run Save File dialog
                    var currentFilePath = ConfigurationHelper.ConfigInstance.CurrentFilePath;
                    // With no current file path, null is passed as the suggested name; a null
                    // result means the dialog was cancelled.
                    var fileName = Dialogs.DialogFactory.SaveXmlDriverFileDialog(currentFilePath != null ? Path.ChangeExtension(currentFilePath, ".xml") : null);
                    // On Cancel exit
                    if (fileName == null)
                    {
                        return;
                    }

                    var driver = ViewModel.ConvertToModel();
                    driver.DriverVersion = "0.1";
                    FactoryMessageService.Instance.Publish(new ExportXmlDriverMessage(driver, fileName));
                    break;
                }

                // User indicated the file should be generated as an update to an existing driver
                case Dialogs.DriverFileNewUpdatePopup.DriverFileNewUpdatePopupDialog.ActionResult.UpdateExistingDriver:
                {
                    // Open the file
                    var fileName = Dialogs.DialogFactory.OpenExistingDriverFileDialog();
                    // A null or empty result means the open dialog was cancelled.
                    if (string.IsNullOrEmpty(fileName)) return;

                    try
                    {
                        var xDocLinq = XDocument.Load(fileName);
                        // Expects a root EOS_driver element with a general child holding driver_id
                        // and driver_version. A missing element yields null, the following access
                        // throws, and the catch below turns that into the "File generation error"
                        // feedback.
                        var generalHeader = xDocLinq.Element("EOS_driver").Element("general");
                        var driverId = generalHeader.Descendants("driver_id").FirstOrDefault().Value;
                        var driverVersion = generalHeader.Descendants("driver_version").FirstOrDefault().Value;
                        if (string.IsNullOrEmpty(driverId) || string.IsNullOrEmpty(driverVersion))
                        {
                            FactoryMessageService.Instance.Publish(new NewUserFeedbackMessage("Error opening file"));
                            return;
                        }

                        // A non-numeric id throws here and is reported the same way.
                        var existingDriverId = Convert.ToInt64(driverId);
                        // Invariant culture reads "." as the decimal point whatever the system
                        // locale; e.g. "0.1" becomes 0.2.
                        var newDriverVersion = Convert.ToDouble(driverVersion, System.Globalization.CultureInfo.InvariantCulture) + 0.1;

                        var currentFilePath = ConfigurationHelper.ConfigInstance.CurrentFilePath;
                        var newFileName = Dialogs.DialogFactory.SaveXmlDriverFileDialog(currentFilePath != null ? Path.ChangeExtension(currentFilePath, ".xml") : null);
                        if (newFileName == null)
                        {
                            return;
                        }

                        var driver = ViewModel.ConvertToModel();
                        driver.DriverGuid = existingDriverId;
                        // Written back with invariant culture so the file keeps "." as its decimal
                        // separator, e.g. "0.2".
                        driver.DriverVersion = newDriverVersion.ToString(System.Globalization.CultureInfo.InvariantCulture);

                        FactoryMessageService.Instance.Publish(new ExportXmlDriverMessage(driver, newFileName));
                    }
                    catch (Exception)
                    {
                        FactoryMessageService.Instance.Publish(new NewUserFeedbackMessage("File generation error"));
                    }
                    break;
                }
            }
        }
    }
}
