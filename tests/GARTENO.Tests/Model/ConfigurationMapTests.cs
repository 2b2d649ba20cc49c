using System.Linq;
using GARTENO.Model.Configuration;
using GARTENO.Model.Modbus.ConfigurationMap;
using Xunit;

namespace GARTENO.Tests.Model
{
    [Collection("Bus")]
    public class ConfigurationMapTests
    {
        [Fact]
        public void ConfigurationWrittenToTheDeviceMapReadsBackEqual()
        {
            ConfigurationCreator.CreateConfiguration();
            var configuration = Configuration.Instance;
            SampleConfiguration.Fill(configuration);
            var expected = new SampleConfiguration(configuration);

            var map = configuration.ToConfigurationMap().ToDictionary(e => e.Address, e => e.Data);
            Assert.Equal(286, map.Count);
            Assert.Equal(0xA01, map.Keys.Min());

            configuration.Reset();
            configuration.FromConfigurationMap(map);

            expected.AssertEqualTo(configuration);
        }
    }
}
