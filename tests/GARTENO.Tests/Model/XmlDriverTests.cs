using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GARTENO.Model;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Messages.XmlDriver;
using GARTENO.Model.XmlDriver.Variables;
using GARTENO.Model.XmlDriver.Variables.Em24;
using Xunit;
using static GARTENO.Tests.ModelJobs.JobSteps;
using Names = GARTENO.Model.SystemNames.Messages.Model;
using Protocols = GARTENO.Model.SystemNames.Protocols;

namespace GARTENO.Tests.Model
{
    /// <summary>
    /// The XML driver panel's requests: the configuration's driver settings brought in line with its
    /// channels, and the driver file exported from them.
    /// </summary>
    [Collection("Bus")]
    public class XmlDriverTests : IDisposable
    {
        private readonly BusProbe _probe = new BusProbe(Names.Dupline.NewChannelStatus, Names.XmlDriver.Current);

        public XmlDriverTests() => FreshConfiguration();

        public void Dispose() => _probe.Dispose();

        private IXmlDriverSettings UpdatedDriverSettings()
        {
            BusProbe.Publish(new GetCurrentXmlDriverSettingsMessage(null));
            return _probe.WaitFor<CurrentXmlDriverSettingsMessage>().DriverSettings;
        }

        /// <summary>
        /// Exports the driver file as the panel's export command does and reads it back.
        /// </summary>
        private XDocument Export(IXmlDriverSettings settings)
        {
            var path = Path.Combine(Path.GetTempPath(), "garteno-driver-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                BusProbe.Publish(new ExportXmlDriverMessage(settings, path));
                // Export has no answer; the next request is answered after it.
                UpdatedDriverSettings();
                return XDocument.Load(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static XElement Var(XDocument driver, string element, string value) =>
            Assert.Single(driver.Descendants("var"), v => (string)v.Element(element) == value);

        [Fact]
        public void TheDriverFileHoldsTheEm24AndTheFormulaVariable()
        {
            Toggle(_probe, Protocols.Em24.Counter, "C1", IoType.Input);
            Toggle(_probe, Protocols.Em24.Analog, "M1", IoType.Input);
            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            Toggle(_probe, null, "A1", IoType.Input, FormulaType.LuxA);
            var settings = UpdatedDriverSettings();
            settings.DriverConfigName = "Pumps";
            var em24 = Assert.Single(settings.Em24Vars, v => v.VarType == VarTypes.Counter);
            (em24.MeasureType, em24.MeasureSubType, em24.Address) = (MeasureTypes.Kwh, MeasureSubTypes.TOT_plus, 3);
            var analog = Assert.Single(settings.Em24Vars, v => v.VarType == VarTypes.Variable);
            (analog.MeasureType, analog.MeasureSubType, analog.Address) = (MeasureTypes.Hz, MeasureSubTypes.None, 60);
            var formula = Assert.Single(settings.FormulaVars);
            Assert.Equal((VarModes.Raw, VarModes.Converted), (em24.PublishMode, formula.PublishMode));

            var driver = Export(settings);

            Assert.Equal("Pumps", (string)driver.Descendants("configuration").Single().Element("name"));
            // The EM24 counter: kWh at mux 3 of the counter block, two words, 32-bit swapped.
            var kwh = Var(driver, "varname", "kWhac");
            Assert.Equal(("04F6", "4", "3", "1"), ((string)kwh.Element("varadd"), (string)kwh.Element("length"), (string)kwh.Element("funcProtocolR"), (string)kwh.Element("swap")));
            // The EM24 analog on M-N at address 60: mux 12 of that pair's block.
            Assert.Equal("03DC", (string)Var(driver, "varname", "Hz").Element("varadd"));
            // The formula variable: A1's converted word, read as a signed word.
            var lux = Var(driver, "label", "Analink Input A1");
            Assert.Equal(("genvar1", "01E0", "3", "0"), ((string)lux.Element("varname"), (string)lux.Element("varadd"), (string)lux.Element("funcProtocolR"), (string)lux.Element("funcProtocolW")));
            Assert.Equal("InputLuxA0", (string)lux.Parent.Parent.Element("labelDevice").Element("lang").Element("langDesc"));
        }

        [Fact]
        public void PublishedBitsGoIntoDigitalGroupsAndAnInputWhoseOutputCarriesAProtocolIsReadWithTheDuplineFunction()
        {
            Toggle(_probe, Protocols.Analink.Standard, "B1", IoType.Output);
            var settings = UpdatedDriverSettings();
            foreach (var bit in settings.RealtimeBitVars.Where(b => b.Identifier.Name == "A1" || b.Identifier.Name == "B1" && b.Identifier.ChannelType == IoType.Input))
                bit.IsPublished = true;

            var driver = Export(settings);

            (string, string) Functions(XElement v) => ((string)v.Element("funcProtocolR"), (string)v.Element("funcProtocolW"));
            // Output A1 is written with the Dupline function; input A1, its coil writeable, is read as a
            // register; input B1, whose output carries a protocol, is read with the Dupline function.
            var a1 = driver.Descendants("var").Where(v => (string)v.Element("label") == "A1").ToList();
            Assert.Equal(new[] { ("3", "0"), ("0", "100") }, a1.Select(Functions));
            Assert.Equal(("100", "0"), Functions(Var(driver, "label", "B1")));
            // Three digital groups: one per direction and read/write pair.
            Assert.Equal(new[] { ("InputBits0", "A1"), ("InputBits1", "B1"), ("OutputBits0", "A1") },
                driver.Descendants("group").Where(g => g.Descendants("varname").Any(n => (string)n == "digitvar"))
                      .Select(g => ((string)g.Descendants("langDesc").First(), string.Join(",", g.Descendants("label").Select(l => (string)l)))));
        }

        [Fact]
        public void AFormulaVariableLeftWithoutChannelsWaitsToBeReattachedAndIsDroppedWhenAnotherProtocolTakesThem()
        {
            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            var variable = Assert.Single(UpdatedDriverSettings().FormulaVars);
            variable.VarName = "Tank";

            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            Assert.Same(variable, Assert.Single(UpdatedDriverSettings().FormulaVars));
            Assert.True(variable.HasBeenInvalidated());

            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            Assert.Same(variable, Assert.Single(UpdatedDriverSettings().FormulaVars));
            Assert.Equal(("Tank", "A1"), (variable.VarName, variable.ChannelsRange.ToString()));

            Toggle(_probe, Protocols.Analink.Standard, "A1", IoType.Input);
            Toggle(_probe, Protocols.EightBit.Standard, "A1", IoType.Input);
            var remaining = Assert.Single(UpdatedDriverSettings().FormulaVars);
            Assert.Equal(Protocols.EightBit.Standard, remaining.Protocol);
        }
    }
}
