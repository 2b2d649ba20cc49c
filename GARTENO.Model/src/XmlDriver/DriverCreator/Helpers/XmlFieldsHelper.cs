/*
 * A fixed table maps each pair of measure type and measure subtype to the metadata of one driver
 * variable: internal name, display label, description, operation type, unit and an optional group
 * name. The static constructor fills the table once through UpdateAllVarFields before any lookup
 * runs. GetFieldsFrom does a two-level lookup and returns null on any miss, and GetXmlLabelFrom
 * builds on it to return just the label, or an empty string. Subtype keys such as L1 or Sys recur
 * under several measure types, so a subtype only has meaning together with its measure type.
 */
namespace GARTENO.Model.XmlDriver.DriverCreator.Helpers
{
    #region references

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using GARTENO.Model.XmlDriver.Variables.Em24;
    using static FENTATIA.ObjectModel.ModbusDriverEditor.Models.DriverVar;

    #endregion

    /// <summary>
    /// Fixed metadata for one driver variable: internal name, display label, description, operation
    /// type and unit.
    /// </summary>
    internal class XmlVarFields
    {
        #region Properties

        /// <summary>
        /// Not unique across the table: the TOT_plus, T1 and T2 entries of the kWh table all carry
        /// "kWhac", and only InsertIntoGroup tells them apart.
        /// </summary>
        public string VarName { get; private set; }

        /// <summary>
        /// The text GetXmlLabelFrom hands back; in several entries it is the same constant as the
        /// unit, e.g. the kWh totals use Units.kWh for both.
        /// </summary>
        public string Label { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Set to COUNTER for energies and totalizers, DMD for the two demand powers, and AVG for
        /// every other entry in the table.
        /// </summary>
        public FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE VarOpType { get; private set; }

        /// <summary>
        /// Every entry takes this from a constant of the private Units class.
        /// </summary>
        public string Unit { get; private set; }

        /// <summary>
        /// Certain driver variables are included not as separate channels, but as a CanID group variable.
        /// </summary>
        public string InsertIntoGroup { get; private set; }
        #endregion

        #region constructors

        /// <summary>
        /// insertIntoGroup stays null for ordinary channels; a group name makes the variable part
        /// of that group instead of a separate channel.
        /// </summary>
        public XmlVarFields( string varName,
                             string label,
                             string description,
                             FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE varOpType,
                             string unit,
                             string insertIntoGroup = null )
        {
            // Values are stored exactly as passed, with no null checks; a null label would still
            // reach GetXmlLabelFrom, which then returns an empty string.
            VarName = varName;
            Label = label;
            Description = description;
            VarOpType = varOpType;
            Unit = unit;
            InsertIntoGroup = insertIntoGroup;
        }
        #endregion
    }

    /// <summary>
    /// The only public entry point is GetXmlLabelFrom; the full metadata through GetFieldsFrom is
    /// reachable only inside the assembly.
    /// </summary>
    public static class XmlFieldHelper
    {
        #region fields

        /// <summary>
        /// The outer key is the measure type, the inner key the subtype. It is written only in
        /// UpdateAllVarFields and read by GetFieldsFrom.
        /// </summary>
        private static Dictionary<MeasureTypes, Dictionary<MeasureSubTypes, XmlVarFields>> m_allVars;
        #endregion

        #region constructors

        /// <summary>
        /// The table is built once when the class is first used, so lookups never see a null
        /// dictionary.
        /// </summary>
        static XmlFieldHelper()
        {
            // The static constructor runs before the first member access; if UpdateAllVarFields
            // threw here, the runtime would report the failure as a TypeInitializationException on
            // every later use of the class.
            UpdateAllVarFields();
        }
        #endregion

        #region methods
        /// <summary>
        /// Updates predefined values for all supported variable fields
        /// </summary>
        private static void UpdateAllVarFields()
        {
            // T1 and T2 reuse the same "kWhac" variable as the positive total, distinguished only
            // by their tariff group name.
            var kWh_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.TOT_plus, new XmlVarFields( "kWhac", Units.kWh, "Positive Active Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kWh ) },
                { MeasureSubTypes.TOT_minus, new XmlVarFields( "kWhacn", "kWh (-)", "Negative Active Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kWh ) },
                { MeasureSubTypes.L1, new XmlVarFields( "kWhl1", "kWh L1", "Load 1 Active Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kWh ) },
                { MeasureSubTypes.L2, new XmlVarFields( "kWhl2", "kWh L2", "Load 2 Active Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kWh ) },
                { MeasureSubTypes.L3, new XmlVarFields( "kWhl3", "kWh L3", "Load 3 Active Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kWh ) },
                { MeasureSubTypes.T1, new XmlVarFields( "kWhac", Units.kWh, "Positive Active Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kWh, TariffGroupNames.T1 ) },
                { MeasureSubTypes.T2, new XmlVarFields( "kWhac", Units.kWh, "Positive Active Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kWh, TariffGroupNames.T2 ) }
            };

            // As for kWh, the tariff entries share the "kvarh" variable name and differ by group.
            var kvarh_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.TOT_plus, new XmlVarFields( "kvarh", Units.kVARh, "Positive Reactive Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kVARh ) },
                { MeasureSubTypes.TOT_minus, new XmlVarFields( "kvarhn", "kvarh (-)", "Negative Reactive Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kVARh ) },
                { MeasureSubTypes.T1, new XmlVarFields( "kvarh", Units.kVARh, "Positive Reactive Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kVARh, TariffGroupNames.T1 ) },
                { MeasureSubTypes.T2, new XmlVarFields( "kvarh", Units.kVARh, "Positive Reactive Energy", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.kVARh, TariffGroupNames.T2 ) }
            };

            // The generic totalizers carry the placeholder unit "xyz"; the hour meter uses hours.
            var cnt_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.One, new XmlVarFields( "counter1", "Totalizer 1", "Generic Totalizer 1", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.Xyz ) },
                { MeasureSubTypes.Two, new XmlVarFields( "counter2", "Totalizer 2", "Generic Totalizer 2", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.Xyz ) },
                { MeasureSubTypes.Three, new XmlVarFields( "counter3", "Totalizer 3", "Generic Totalizer 3", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.Xyz ) },
                { MeasureSubTypes.Hour, new XmlVarFields( "Hour", "Run Hour Meter", "Positive Total Energy Production (hours)", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.COUNTER, Units.Hours ) }
            };

            // Star (phase-neutral) voltages use SysN as the system key, while triangle voltages
            // below use Sys.
            var v_star_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.SysN, new XmlVarFields( "Vlnsys", "V L-N sys", "Total Phase-Neutral Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) },
                { MeasureSubTypes.L1, new XmlVarFields( "Vl1n", "V L1-N", "Load 1 Phase-Neutral Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) },
                { MeasureSubTypes.L2, new XmlVarFields( "Vl2n", "V L2-N", "Load 2 Phase-Neutral Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) },
                { MeasureSubTypes.L3, new XmlVarFields( "Vl3n", "V L3-N", "Load 3 Phase-Neutral Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) }
            };

            // Phase-phase entries are keyed by the pairs L1L2, L2L3 and L3L1 rather than by L1 to
            // L3, so GetFieldsFrom(V_triangle, L1) finds nothing and returns null.
            var v_triangle_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.Sys, new XmlVarFields( "Vllsys", "V L-L sys", "Total Phase-Phase Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) },
                { MeasureSubTypes.L1L2, new XmlVarFields( "Vl1l2", "V L1-L2", "Load 1-2 Phase-Phase Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) },
                { MeasureSubTypes.L2L3, new XmlVarFields( "Vl2l3", "V L2-L3", "Load 2-3 Phase-Phase Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) },
                { MeasureSubTypes.L3L1, new XmlVarFields( "Vl3l1", "V L3-L1", "Load 3-1 Phase-Phase Voltage", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Volt ) }
            };

            // Currents have only the three phase entries and no Sys entry, so the pair (A, Sys)
            // returns null and its label is an empty string.
            var a_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.L1, new XmlVarFields( "Al1", "A L1", "Load 1 Current", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Ampere ) },
                { MeasureSubTypes.L2, new XmlVarFields( "Al2", "A L2", "Load 2 Current", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Ampere ) },
                { MeasureSubTypes.L3, new XmlVarFields( "Al3", "A L3", "Load 3 Current", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Ampere ) }
            };

            // Only the demand entries use the DMD operation type; the instantaneous powers are
            // AVG.
            var w_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.Sys, new XmlVarFields( "kWsys", "kW sys", "Total Active Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kW ) },
                { MeasureSubTypes.SysDmd, new XmlVarFields( "Wdmd", "kW dmd", "Demand Active Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.DMD, Units.kW ) },
                { MeasureSubTypes.L1, new XmlVarFields( "kWl1", "kW L1", "Load 1 Active Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kW ) },
                { MeasureSubTypes.L2, new XmlVarFields( "kWl2", "kW L2", "Load 2 Active Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kW ) },
                { MeasureSubTypes.L3, new XmlVarFields( "kWl3", "kW L3", "Load 3 Active Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kW ) }
            };

            // Apparent power follows the same layout as active power: a system total, a demand
            // value using DMD, and one entry per phase.
            var va_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.Sys, new XmlVarFields( "kVAsys", "kVA sys", "Total Apparent Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVA ) },
                { MeasureSubTypes.SysDmd, new XmlVarFields( "VAdmd", "kVA dmd", "Demand Apparent Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.DMD, Units.kVA ) },
                { MeasureSubTypes.L1, new XmlVarFields( "kVAl1", "kVA L1", "Load 1 Apparent Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVA ) },
                { MeasureSubTypes.L2, new XmlVarFields( "kVAl2", "kVA L2", "Load 2 Apparent Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVA ) },
                { MeasureSubTypes.L3, new XmlVarFields( "kVAl3", "kVA L3", "Load 3 Apparent Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVA ) }
            };

            // Unlike W and VA there is no SysDmd entry here, so asking for a reactive demand value
            // gives null.
            var var_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.Sys, new XmlVarFields( "kvarsys", "kvar sys", "Total Reactive Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVAR ) },
                { MeasureSubTypes.L1, new XmlVarFields( "kvarl1", "kvar L1", "Load 1 Reactive Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVAR ) },
                { MeasureSubTypes.L2, new XmlVarFields( "kvarl2", "kvar L2", "Load 2 Reactive Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVAR ) },
                { MeasureSubTypes.L3, new XmlVarFields( "kvarl3", "kvar L3", "Load 3 Reactive Power", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.kVAR ) }
            };

            // Power factor is dimensionless, so its unit is the empty string.
            var pf_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.Sys, new XmlVarFields( "PFsys", "PF sys", "Total Power Factor", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Number ) },
                { MeasureSubTypes.L1, new XmlVarFields( "PFl1", "PF L1", "Load 1 Power Factor", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Number ) },
                { MeasureSubTypes.L2, new XmlVarFields( "PFl2", "PF L2", "Load 2 Power Factor", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Number ) },
                { MeasureSubTypes.L3, new XmlVarFields( "PFl3", "PF L3", "Load 3 Power Factor", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Number ) }
            };

            // Frequency and phase sequence have a single value each, keyed by
            // MeasureSubTypes.None.
            var hz_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.None, new XmlVarFields( "Hz", Units.Hz, "Frequency", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Hz ) }
            };

            // Phase sequence is stored with the AVG operation type and the same unit constant as
            // the power factors.
            var ph_xml = new Dictionary<MeasureSubTypes, XmlVarFields>
            {
                { MeasureSubTypes.None, new XmlVarFields( "PSeq", "Phase sequence", "Phase sequence", FENTATIA.ObjectModel.ModbusDriverEditor.Common.VAROPTYPE.AVG, Units.Number ) }
            };

            // Reuses an existing dictionary so a repeat call overwrites entries rather than
            // replacing the whole table.
            if (m_allVars == null)
                m_allVars = new Dictionary<MeasureTypes, Dictionary<MeasureSubTypes, XmlVarFields>>();

            // Each assignment replaces the whole subtype table for that measure type.
            m_allVars[MeasureTypes.Kwh] = kWh_xml;
            m_allVars[MeasureTypes.KVARh] = kvarh_xml;
            m_allVars[MeasureTypes.CNT] = cnt_xml;

            // Star and triangle voltages are separate measure types, so the caller chooses the
            // wiring through the measure type and the matching subtype set (SysN and L1 to L3, or
            // Sys and the phase pairs).
            m_allVars[MeasureTypes.V_star] = v_star_xml;
            m_allVars[MeasureTypes.V_triangle] = v_triangle_xml;

            // Any MeasureTypes value that gets no assignment in this method has no outer entry,
            // and lookups for it return null at the first check in GetFieldsFrom.
            m_allVars[MeasureTypes.A] = a_xml;
            m_allVars[MeasureTypes.W] = w_xml;
            m_allVars[MeasureTypes.VA] = va_xml;
            m_allVars[MeasureTypes.VAR] = var_xml;
            m_allVars[MeasureTypes.PF] = pf_xml;

            // These two tables hold only the None key, so any other subtype, e.g. (Hz, Sys),
            // returns null.
            m_allVars[MeasureTypes.Hz] = hz_xml;
            m_allVars[MeasureTypes.Ph] = ph_xml;
        }

        /// <summary>
        /// Returns null when either the measure type or its subtype has no entry; callers must
        /// check for it.
        /// </summary>
        internal static XmlVarFields GetFieldsFrom( MeasureTypes measureType, MeasureSubTypes measureSubType )
        {
            // Checking before indexing matters because the dictionary indexer throws
            // KeyNotFoundException for a missing key; this turns that case into a null result.
            bool ok = m_allVars.ContainsKey( measureType );
            if ( !ok )
                return null;

            // This is the live inner table, not a copy, so every caller receives the same
            // XmlVarFields instances.
            Dictionary<MeasureSubTypes, XmlVarFields> dict = m_allVars[measureType];

            // The second check guards the inner lookup the same way; e.g. (W, SysDmd) passes both
            // checks and returns the "Wdmd" entry, while (VAR, SysDmd) passes the first check and
            // stops here.
            ok = dict.ContainsKey( measureSubType );
            if ( !ok )
                return null;

            // Sharing the stored instance is possible because XmlVarFields exposes only private
            // setters, so callers cannot change the table through it.
            XmlVarFields result = dict[measureSubType];
            return result;
        }

        /// <summary>
        /// Worked cases: (Kwh, TOT_minus) returns "kWh (-)", (Kwh, T1) returns "kWh" just like
        /// TOT_plus, and (A, Sys) returns an empty string, so the label alone cannot tell a tariff
        /// entry from the total.
        /// </summary>
        public static string GetXmlLabelFrom( MeasureTypes measureType, MeasureSubTypes measureSubType )
        {
            // A null result here means either the measure type or the subtype is missing; the
            // label alone does not tell which.
            XmlVarFields result = GetFieldsFrom( measureType, measureSubType );

            // An unknown combination yields an empty label instead of null.
            return result?.Label ?? string.Empty;
        }
        #endregion

        #region inner classes
        /// <summary>
        /// Group names used for the tariff entries of the energy counters.
        /// </summary>
        public static class TariffGroupNames
        {
            /// <summary>
            /// These names are passed as insertIntoGroup for the T1 and T2 energy entries; being
            /// public, callers can compare an entry's InsertIntoGroup against them.
            /// </summary>
            public const string T1 = "T1";
            public const string T2 = "T2";
        }

        /// <summary>
        /// The attribute only quiets the analyzer's naming rule for members such as kWh and kVARh
        /// that start lower case; it has no effect at run time.
        /// </summary>
        [ SuppressMessage( "ReSharper", "InconsistentNaming" ) ]
        private static class Units
        {
            /// <summary>
            /// Used both as the unit and as the label of the positive kWh totals and their T1 and
            /// T2 entries.
            /// </summary>
            public const string kWh = "kWh";

            /// <summary>
            /// The member name is mixed case but the stored text is all lower case, matching the
            /// "kvarh" variable name and the kvarh labels.
            /// </summary>
            public const string kVARh = "kvarh";

            public const string Number = "";

            public const string Hours = "hours";

            public const string Volt = "V";

            public const string Ampere = "A";

            public const string kW = "kW";

            public const string kVA = "kVA";

            public const string kVAR = "kvar";

            /// <summary>
            /// Serves as both label and unit of the single frequency entry.
            /// </summary>
            public const string Hz = "Hz";

            public const string Xyz = "xyz";
        }
        #endregion
    }
}
