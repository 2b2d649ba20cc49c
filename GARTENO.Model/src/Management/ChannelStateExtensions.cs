/*
 * Turns an IChannelState into option flags and a formula type for display. ExtractAllOptionsStatus
 * runs a fixed list of four names through ExtractOptionStatus, so each of those names is always a
 * key in the result. ExtractFormulaType reads settings through GetAssetSettings with locks
 * honored, so settings carried by a lock win over stored ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Interfaces;
using GARTENO.Model.Management.Settings;

namespace GARTENO.Model.Management
{
    internal static class ChannelStateExtensions
    {
        /// <summary>
        /// A lock on the option overrides membership in Assets. Only SplitIO and DoubleScan read a
        /// value from the lock; any other locked option reads as off. Lock settings that are
        /// missing or not BooleanOptionSettings read as off.
        /// </summary>
        public static bool ExtractOptionStatus(this IChannelState state, string optionSystemName)
        {
            // Only the first lock on this option is examined, whatever its reason.
            var option = state.LockedAssets
                .Where(x => x.AssetName == optionSystemName)
                .FirstOrDefault();

            bool extractedStatus;
            if (option != null)
            {
                switch (optionSystemName)
                {
                    case "GARTENO.Model.Options.SplitIO":
                    case "GARTENO.Model.Options.DoubleScan":
                        var boolSettings = option.AssetSettings as BooleanOptionSettings;
                        extractedStatus = boolSettings != null && boolSettings.Value;
                        break;
                    default:
                        extractedStatus = false;
                        break;
                }
            }
            else
            {
                extractedStatus = state.Assets.Contains(optionSystemName);
            }

            return extractedStatus;
        }

        public static Dictionary<string, bool> ExtractAllOptionsStatus(this IChannelState state)
        {
            var allOptionStatus = new Dictionary<string, bool>();

            // Only these names are reported. An option left out of this list never appears in the
            // dictionary, even if it is among the state's assets.
            var allOptionSystemNames = new[]
            {
                "GARTENO.Model.Options.SplitIO",
                "GARTENO.Model.Options.DoubleScan",
                "GARTENO.Model.Options.SetOutput",
                "GARTENO.Model.Formulas.Generic"
            };

            foreach (var optionSysName in allOptionSystemNames)
            {
                allOptionStatus[optionSysName] = state.ExtractOptionStatus(optionSysName);
            }

            return allOptionStatus;
        }

        public static FormulaType ExtractFormulaType(this IChannelState state)
        {
            // Missing settings, or settings of another type, read as NoFormula. Example: a lock
            // carrying FormulaOptionSettings overrides the channel's stored formula.
            var settings = state.GetAssetSettings("GARTENO.Model.Formulas.Generic") as FormulaOptionSettings;
            if(settings == null) {
                return FormulaType.NoFormula;
            }

            return settings.Value;
        }
    }
}
