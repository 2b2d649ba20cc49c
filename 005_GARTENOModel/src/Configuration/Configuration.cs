using System.Collections.Generic;
using GARTENO.Model.Channels;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.Configuration;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Rs485;
using GARTENO.Model.Settings;
using GARTENO.Model.Version;
using GARTENO.Model.XmlDriver;

namespace GARTENO.Model.Configuration
{
    /// <summary>
    /// The configuration being edited. There is one for the program; ConfigurationCreator
    /// creates it, and its channel manager listens to the channel messages from then on.
    /// </summary>
    internal class Configuration : IConfiguration
    {
        private static IConfiguration _configuration;

        /// <summary>
        /// Created on first use; like the other model singletons this is not guarded against
        /// concurrent first calls.
        /// </summary>
        public static IConfiguration Instance => _configuration ?? (_configuration = new Configuration());

        protected Configuration()
        {
            ChannelManager = new ChannelManager();
            UserSettings = new UserSettings();
            PortSettings = new Rs485Settings();
            XmlDriverSettings = new XmlDriverSettings();
            VersionInfo = new AppVersion();
            FileVersionInfo = new AppVersion();
            Reset();

            ChannelManager.SubscribeMessages();
        }

        public string CurrentFilePath { get; internal set; }

        public IChannelManager ChannelManager { get; }

        public IUserSettings UserSettings { get; set; }
        public IRs485Settings PortSettings { get; set; }
        public IDictionary<FormulaType, IFormulaSettings> CustomFormula { get; set; }
        public IXmlDriverSettings XmlDriverSettings { get; set; }

        public AppVersion VersionInfo { get; }
        public AppVersion FileVersionInfo { get; set; }

        /// <summary>
        /// Resets the parts in place, so references to them stay valid; the custom formulas are
        /// replaced by seven new ones.
        /// </summary>
        public void Reset()
        {
            ChannelManager.Reset();
            UserSettings.Reset();
            PortSettings.Reset();
            XmlDriverSettings.Reset();

            CustomFormula = new Dictionary<FormulaType, IFormulaSettings>();
            for (var type = FormulaType.CustomFormula1; type <= FormulaType.CustomFormula7; type++)
            {
                CustomFormula[type] = new FormulaSettings();
            }
        }
    }
}
