/*
 * The whole in-memory configuration: file path, channel manager, user and RS-485 settings, custom
 * formulas keyed by FormulaType, XML driver settings and two versions. VersionInfo has only a
 * getter while FileVersionInfo can be set, so the two can differ.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Interfaces.Rs485;
using GARTENO.Model.Interfaces.Settings;
using GARTENO.Model.Interfaces.XmlDriver;
using GARTENO.Model.Version;

namespace GARTENO.Model.Interfaces.Configuration {
    internal interface IConfiguration {
        string CurrentFilePath { get; }

        IChannelManager ChannelManager { get; }

        IUserSettings UserSettings { get; set; }
        IRs485Settings PortSettings { get; set; }
        IDictionary<FormulaType, IFormulaSettings> CustomFormula { get; set; }
        IXmlDriverSettings XmlDriverSettings { get; set; }
        AppVersion VersionInfo { get; }
        AppVersion FileVersionInfo { get; set; }
        void Reset();
    }
}
