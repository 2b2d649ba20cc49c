using System;
using System.IO;
using GARTENO.Model.Configuration;
using GARTENO.Model.Serialization;
using GARTENO.Model.Serialization.Wrappers;
using Xunit;

namespace GARTENO.Tests.Model
{
    [Collection("Bus")]
    public class ConfigurationFileTests
    {
        [Fact]
        public void ConfigurationSavedToAZipFileOpensEqual()
        {
            ConfigurationCreator.CreateConfiguration();
            var configuration = Configuration.Instance;
            SampleConfiguration.Fill(configuration);
            configuration.XmlDriverSettings.DriverConfigName = "Line 7";
            configuration.XmlDriverSettings.DriverVersion = "1.2";
            var driverGuid = configuration.XmlDriverSettings.DriverGuid;
            var expected = new SampleConfiguration(configuration);
            var path = Path.Combine(Path.GetTempPath(), $"garteno-{Guid.NewGuid():N}.cfg");
            try
            {
                Assert.True(configuration.SerializeTo(new ZipWrapper(path)));
                configuration.Reset();

                Assert.True(configuration.DeserializeFrom(new ZipWrapper(path)));

                expected.AssertEqualTo(configuration);
                Assert.Equal(("Line 7", "1.2", driverGuid),
                    (configuration.XmlDriverSettings.DriverConfigName, configuration.XmlDriverSettings.DriverVersion, configuration.XmlDriverSettings.DriverGuid));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
