/*
 * Aggregates a whole configuration: channel manager, user settings, RS-485 port settings, custom
 * formula settings per formula type, and application and file version info, with a reset.
 */
using System.Collections.Generic;
using GARTENO.Model.Version;

namespace GARTENO.Model.Interfaces
{
    internal interface IConfiguration
    {
        IChannelManager ChannelManager { get; }

        IUserSettings UserSettings { get; set; }
        IRs485Settings PortSettings { get; set; }
        IDictionary<FormulaType,IFormulaSettings> CustomFormula { get; set; }
        AppVersion VersionInfo { get; }
        AppVersion FileVersionInfo { get; set; }

        void Reset();
    }
}
