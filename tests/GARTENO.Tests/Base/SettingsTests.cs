using System;
using GARTENO.UI.Controls.Panels.ReportPanel.UserSettings;
using Xunit;

namespace GARTENO.Tests.Base
{
    /// <summary>
    /// GARTENO.AppSettings' settings as the report panel keeps its print options, one store per format's postfix.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void SavedPrintSettingsComeBackInANewInstanceOfTheSamePostfix()
        {
            var postfix = "Pdf" + Guid.NewGuid().ToString("N");
            new PrintSettings(postfix) { FilePath = "/tmp/report.pdf", PrintCoilEntries = false }.Save();

            var loaded = new PrintSettings(postfix);
            loaded.Load();

            Assert.Equal(("/tmp/report.pdf", true, false), (loaded.FilePath, loaded.PrintRegisterEntries, loaded.PrintCoilEntries));
        }
    }
}
