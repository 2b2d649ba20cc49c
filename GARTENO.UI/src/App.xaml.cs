using System.IO;
using System.Reflection;
using System.Windows;
using IXRITOR.Messages;
using GARTENO.Model.Configuration;
using GARTENO.Model.Messages.Version;
using GARTENO.UI.Helpers;

namespace GARTENO.UI
{
    /// <summary>
    /// The program: creates the model and the UI singletons that listen to the message bus, shows
    /// the main window, and stops the bus on exit.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // The UI singletons subscribe on first use; touched before the model is created so
            // they hear what the model publishes at its start (the device's first status).
            var deviceHelper = DeviceHelper.Instance;
            var blockingCommandTracker = BlockingCommandTracker.Instance;

            ConfigurationCreator.CreateConfiguration();

            var mainWindow = new Windows.Main.MainWindow();
            MainWindow = mainWindow;

            // The program's version (major.minor.update.target.image, the project file's InformationalVersion)
            // and build date (YYMMDDBB, from the program file) for the info panel and saved files,
            // once the main window has created the info panel that listens for the answer.
            var program = Assembly.GetExecutingAssembly();
            FactoryMessageService.Instance.Publish(new UpdateProgramVersionMessage(
                program.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion,
                File.GetLastWriteTime(program.Location).ToString("yyMMdd") + "01"));

            mainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Stops the bus's worker threads.
            FactoryMessageService.Instance.Destroy();
            base.OnExit(e);
        }
    }
}
