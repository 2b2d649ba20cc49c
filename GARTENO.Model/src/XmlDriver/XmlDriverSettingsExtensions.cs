/*
 * Extension helpers for driver settings. They reset a driver to a fresh identity, copy every field
 * from another instance, and work out the configuration name. That name comes from the stored
 * name, then from the current configuration file name, then from a fixed fallback.
 */
using System.IO;
using IXRITOR.Messages;
using GARTENO.Model.Configuration;
using static GARTENO.Localization.Keys.Application.UserMessages;
using GARTENO.Model.Interfaces.XmlDriver;
using FENTATIA.DataAccess.DriverEditorEngine.Data;
using System.Collections.Generic;

namespace GARTENO.Model.XmlDriver
{
    public static class XmlDriverSettingsExtensions
    {
        public static void Reset(this IXmlDriverSettings settings)
        {
            if (settings == null)
                return;

            settings.DriverConfigName = null;
            settings.DriverVersion = "0.0";
            settings.DriverGuid = DriverIdGenerator.GenerateNewIdDriver();
            // The history is replaced before AddGuidToHistory is called, so the new guid goes into
            // a fresh list rather than into the previous driver's history.
            settings.DriverGuidHistory = new List<IGuidHistoryItem>();
            settings.AddGuidToHistory(settings.DriverGuid);


            settings.Em24Vars = null;
            settings.FormulaVars = null;
            settings.RealtimeBitVars = null;
            settings.RealtimeWordVars = null;
        }

        public static void CopyFrom(this IXmlDriverSettings settings, IXmlDriverSettings otherSettings)
        {
            if (settings == null || otherSettings == null)
                return;

            // If either side is null, or both are the same instance, nothing is copied.
            if (settings == otherSettings)
                return;

            settings.DriverConfigName = otherSettings.DriverConfigName;
            settings.DriverVersion = otherSettings.DriverVersion;
            settings.DriverGuid = otherSettings.DriverGuid;
            // The history is assigned by reference, so both settings then share one history list
            // object.
            settings.DriverGuidHistory = otherSettings.DriverGuidHistory;
            settings.LastCfgGuid = otherSettings.LastCfgGuid;

            settings.Em24Vars = otherSettings.Em24Vars;
            settings.FormulaVars = otherSettings.FormulaVars;
            settings.RealtimeBitVars = otherSettings.RealtimeBitVars;
            settings.RealtimeWordVars = otherSettings.RealtimeWordVars;
        }

        public static string DefaultConfigurationName(this IXmlDriverSettings settings)
        {
            // The settings argument is not read. For example, a current path ending in plant.xml
            // gives "plant", and no path gives the fixed fallback name.
            var configPath = ConfigurationHelper.ConfigInstance.CurrentFilePath;
            if (!string.IsNullOrEmpty(configPath))
                return Path.GetFileNameWithoutExtension(configPath);

            return "SD2GARTENO24";
        }

        public static string XmlConfigurationName(this IXmlDriverSettings settings)
        {
            if (!string.IsNullOrEmpty(settings?.DriverConfigName))
                return settings.DriverConfigName;

            // Null settings also reach this line, which works because DefaultConfigurationName
            // never reads its argument.
            return settings.DefaultConfigurationName();
        }
    }
}
