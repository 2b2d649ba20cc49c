/*
 * Extension helpers that turn report entries and their ReadWriteTypes flags into display values.
 * They produce In/Out and RO/RW tags, Modbus function code lists for each entry kind, localized
 * explanation text, and a visibility map for each function code. Coil entries and register entries
 * get different function lists and explanation keys, and any other entry kind gets null lists. The
 * arrays and dictionaries are static fields that are returned directly, so every caller shares the
 * same instances.
 */
using GARTENO.Localization;
using GARTENO.Model;
using GARTENO.Model.Report;
using GARTENO.Model.Interfaces.Report;
using System;
using System.Collections.Generic;
using Keys = GARTENO.Localization.Keys;

namespace GARTENO.UI.Controls.Panels.ReportPanel.Entries
{
    internal static class EntryHelpers
    {
        /// <summary>
        /// Function codes handed out by ToModbusReadFunctions and ToModbusWriteFunctions: coils
        /// read with 2 and write with 1, 5 and 15; registers read with 3 and 4 and write with 6 and
        /// 16.
        /// </summary>
        private static int[] _modbusFunctions_CoilRead = new int[] { 02 };
        private static int[] _modbusFunctions_CoilWrite = new int[] { 01, 05, 15 };

        private static int[] _modbusFunctions_RegisterRead = new int[] { 03, 04 };
        private static int[] _modbusFunctions_RegisterWrite = new int[] { 06, 16 };

        /// <summary>
        /// Visibility for read-only entries: the read codes 2, 3 and 4 are visible, and the write
        /// codes 1, 5, 15, 6 and 16 are collapsed.
        /// </summary>
        private static Dictionary<int, System.Windows.Visibility> _roFxVisibility = new Dictionary<int, System.Windows.Visibility>
        {
            { 02, System.Windows.Visibility.Visible },
            { 03, System.Windows.Visibility.Visible },
            { 04, System.Windows.Visibility.Visible },
            { 01, System.Windows.Visibility.Collapsed },
            { 05, System.Windows.Visibility.Collapsed },
            { 15, System.Windows.Visibility.Collapsed },
            { 06, System.Windows.Visibility.Collapsed },
            { 16, System.Windows.Visibility.Collapsed },
        };

        /// <summary>
        /// Read-write entries show all eight codes.
        /// </summary>
        private static Dictionary<int, System.Windows.Visibility> _rwFxVisibility = new Dictionary<int, System.Windows.Visibility>
        {
            { 02, System.Windows.Visibility.Visible },
            { 03, System.Windows.Visibility.Visible },
            { 04, System.Windows.Visibility.Visible },
            { 01, System.Windows.Visibility.Visible },
            { 05, System.Windows.Visibility.Visible },
            { 15, System.Windows.Visibility.Visible },
            { 06, System.Windows.Visibility.Visible },
            { 16, System.Windows.Visibility.Visible },
        };

        /// <summary>
        /// Any value other than Input reports as Out.
        /// </summary>
        public static string ToReportString(this IoType type)
        {
            if (type != IoType.Input)
            {
                return "Out";
            }

            return "In";
        }

        public static IEnumerable<int> ToModbusReadFunctions(this IReportBaseEntry entry)
        {
            // Coil is tested before register, so an entry that implements both interfaces gets the
            // coil list; an entry of neither kind returns null, which callers have to handle.
            if (entry is IReportCoilEntry)
            {
                return _modbusFunctions_CoilRead;
            }

            if (entry is IReportRegisterEntry)
            {
                return _modbusFunctions_RegisterRead;
            }

            return null;
        }

        public static IEnumerable<int> ToModbusWriteFunctions(this IReportBaseEntry entry)
        {
            if (entry is IReportCoilEntry)
            {
                return _modbusFunctions_CoilWrite;
            }

            if (entry is IReportRegisterEntry)
            {
                return _modbusFunctions_RegisterWrite;
            }

            return null;
        }

        /// <summary>
        /// Prepares up to three candidate messages and lets the flag-based overload keep those
        /// whose flags are set. The remap message is built for every entry, but register entries
        /// flagged WriteNotAllowed drop it. Coil entries use one text for both the not-allowed and
        /// the partially-allowed case.
        /// </summary>
        public static string ToExplanationString(this IReportBaseEntry entry, int address)
        {
            string remappedExplanation = null;
            string partiallyAllowedExplanation = null;
            string notAllowedExplanation = null;

            // The address is shifted by 256 before both its decimal and its hex form go into the
            // remap text; for example, address 16 becomes 272, shown as [H0110].
            address += 256;
            string address_Hex = $"[H{address:X4}]";

            remappedExplanation = Keys.Windows.ReportsPanel.Explanations.DeviceAutoRemapsWriting.LocalizeWithParam(address, address_Hex);

            if (entry is IReportCoilEntry coilEntry)
            {
                notAllowedExplanation = Keys.Windows.ReportsPanel.Explanations.CoilReadonlyDueToProtocol;
                partiallyAllowedExplanation = notAllowedExplanation;
            }
            else if (entry is IReportRegisterEntry registerEntry)
            {
                notAllowedExplanation = Keys.Windows.ReportsPanel.Explanations.RegisterAllReadonlyDueToProtocol;
                partiallyAllowedExplanation = Keys.Windows.ReportsPanel.Explanations.RegisterPartiallyReadonlyDueToProtocol;

                if (entry.ReadWriteType.HasFlag(ReadWriteTypes.WriteNotAllowed))
                {
                    remappedExplanation = null;
                }
            }

            return ToExplanationString(entry.ReadWriteType, remappedExplanation, partiallyAllowedExplanation, notAllowedExplanation);
        }

        /// <summary>
        /// Collects the messages in a fixed order (not allowed, partially allowed, remapped) and
        /// skips any whose flag is clear or whose text is null or empty. It joins the rest with
        /// line breaks and returns null, not an empty string, when none apply.
        /// </summary>
        private static string ToExplanationString(this ReadWriteTypes type, string remapMsg, string partiallyAllowedMsg, string notAllowedMsg)
        {
            var entries = new List<string>(3);

            if (type.HasFlag(ReadWriteTypes.WriteNotAllowed) && !string.IsNullOrEmpty(notAllowedMsg))
            {
                entries.Add(notAllowedMsg);
            }

            if (type.HasFlag(ReadWriteTypes.WritePartiallyAllowed)
                && !string.IsNullOrEmpty(partiallyAllowedMsg))
            {
                entries.Add(partiallyAllowedMsg);
            }

            if (type.HasFlag(ReadWriteTypes.WriteRemapped)
                && !string.IsNullOrEmpty(remapMsg))
            {
                entries.Add(remapMsg);
            }

            if (entries.Count > 0)
            {
                return string.Join(Environment.NewLine, entries);
            }

            return null;
        }

        /// <summary>
        /// ReadOnly takes precedence over ReadWrite. For read-write, WriteNotAllowed downgrades the
        /// tag to RO; otherwise one suffix is added, and partially allowed (RW-) takes precedence
        /// over remapped (RW*). When neither base flag is set, the result is an empty string.
        /// </summary>
        public static string ToReportString(this ReadWriteTypes type)
        {
            string rwString = string.Empty;
            if (type.HasFlag(ReadWriteTypes.ReadOnly))
            {
                rwString = "RO";
            }
            else if (type.HasFlag(ReadWriteTypes.ReadWrite))
            {
                rwString = "RW";

                if (type.HasFlag(ReadWriteTypes.WriteNotAllowed))
                {
                    rwString = "RO";
                }
                else if (type.HasFlag(ReadWriteTypes.WritePartiallyAllowed))
                {
                    rwString += "-";
                }
                else if (type.HasFlag(ReadWriteTypes.WriteRemapped))
                {
                    rwString += "*";
                }
            }

            return rwString;
        }

        /// <summary>
        /// Follows the same choice as ToReportString: read-write without WriteNotAllowed gets the
        /// all-visible map, and every other case, including neither flag set, falls back to the
        /// read-only map.
        /// </summary>
        public static Dictionary<int, System.Windows.Visibility> ToModbusFxVisibility(this ReadWriteTypes type)
        {
            if (type.HasFlag(ReadWriteTypes.ReadOnly))
            {
                return _roFxVisibility;
            }
            else if (type.HasFlag(ReadWriteTypes.ReadWrite))
            {
                if (type.HasFlag(ReadWriteTypes.WriteNotAllowed))
                {
                    return _roFxVisibility;
                }

                return _rwFxVisibility;
            }

            return _roFxVisibility;
        }
    }
}
