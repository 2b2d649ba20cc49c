using System;
using GARTENO.AppSettings;
using GARTENO.AppSettings.Settings;
using Xunit;

namespace GARTENO.Tests.Base
{
    public class SettingsTests
    {
        private class TestSettings : ApplicationSettings
        {
            public TestSettings(string postfix) : base(postfix)
            {
                Settings.AddAll(this);
            }

            [PropertySetting]
            public string FilePath { get; set; }

            [PropertySetting(Default = true)]
            public bool OpenFileWhenCompleted { get; set; }
        }

        [Fact]
        public void ValueSavedIsReadBackByANewInstance()
        {
            var postfix = "Test" + Guid.NewGuid().ToString("N");
            var saved = new TestSettings(postfix) { FilePath = "/tmp/report.pdf", OpenFileWhenCompleted = false };
            saved.Save();

            var loaded = new TestSettings(postfix);
            loaded.Load();

            Assert.Equal("/tmp/report.pdf", loaded.FilePath);
            Assert.False(loaded.OpenFileWhenCompleted);
        }

        [Fact]
        public void AnotherPostfixIsStoredApartAndReadsTheDefaults()
        {
            var postfix = "Test" + Guid.NewGuid().ToString("N");
            new TestSettings(postfix) { FilePath = "/tmp/report.xlsx", OpenFileWhenCompleted = false }.Save();

            var other = new TestSettings(postfix + "Other");
            other.Load(true);

            Assert.Null(other.FilePath);
            Assert.True(other.OpenFileWhenCompleted);
        }
    }
}
