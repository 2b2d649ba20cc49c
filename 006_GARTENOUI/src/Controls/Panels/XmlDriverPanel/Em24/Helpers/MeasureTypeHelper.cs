using GARTENO.Model.XmlDriver.Variables.Em24;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Helpers
{
    /// <summary>
    /// Supplies the measurement kinds allowed for each variable kind, with unit-style labels for
    /// pick lists.
    /// </summary>
    static class MeasureTypeHelper 
    {
        static Dictionary<MeasureTypes, MeasureSubTypes[]> m_allSubtypes;
        public static readonly string Triangle;
        public static readonly string Star;

        static MeasureTypeHelper()
        {
            // Triangle and Star must be set before UpdateAllDisplayNames, because the two voltage
            // labels append them.
            Triangle = ((char)0x1403).ToString();
            Star = ((char)0x2144).ToString();
            UpdateAllMeasureSubTypes();
            UpdateAllDisplayNames();
        }

        static void UpdateAllMeasureSubTypes()
        {
            var KWhSubtypes = new MeasureSubTypes[]
            {
                  MeasureSubTypes.Total,
                  MeasureSubTypes.Total_Net,
                  MeasureSubTypes.Tariff_1,
                  MeasureSubTypes.Tariff_2,
                  MeasureSubTypes.L1,
                  MeasureSubTypes.L2,
                  MeasureSubTypes.L3
            };
            var VAhSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.Total,
                    MeasureSubTypes.Total_Net,
                    MeasureSubTypes.Tariff_1,
                    MeasureSubTypes.Tariff_2
            };
            var CntSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.Ct1,
                    MeasureSubTypes.Ct2,
                    MeasureSubTypes.Ct3,
                    MeasureSubTypes.P
            };
            var VSubtypes = new MeasureSubTypes[]
            {
                      MeasureSubTypes.Epsilon_Net,
                      MeasureSubTypes.L1,
                      MeasureSubTypes.L2,
                      MeasureSubTypes.L3
            };
            var vLLsubtypes = new MeasureSubTypes[]
            {
                 MeasureSubTypes.Epsilon,
                    MeasureSubTypes.L1L2,
                    MeasureSubTypes.L2L3,
                    MeasureSubTypes.L3L1
            };
            var AmpSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var PrSubtypes = new MeasureSubTypes[]
            {
                     MeasureSubTypes.Epsilon,
                    MeasureSubTypes.Epsilon_Demand,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var VrSubtypes = new MeasureSubTypes[]
            {
                     MeasureSubTypes.Epsilon,
                    MeasureSubTypes.Epsilon_Demand,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var VArSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.Epsilon,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var PFSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.Epsilon,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var undefSubtypes = new MeasureSubTypes[1]
            {
                        MeasureSubTypes.Undefined,
            };
            var InitSubtypes = new MeasureSubTypes[1]
            {
                       MeasureSubTypes.Undefined
            };

            if (m_allSubtypes == null)
            {
                m_allSubtypes = new Dictionary<MeasureTypes, MeasureSubTypes[]>();
            }

            m_allSubtypes[MeasureTypes.kWh] = KWhSubtypes;
            m_allSubtypes[MeasureTypes.VAh] = VAhSubtypes;
            m_allSubtypes[MeasureTypes.Cnt] = CntSubtypes;

            m_allSubtypes[MeasureTypes.V] = VSubtypes;
            m_allSubtypes[MeasureTypes.Vll] = vLLsubtypes;
            m_allSubtypes[MeasureTypes.A] = AmpSubtypes;
            m_allSubtypes[MeasureTypes.Pr] = PrSubtypes;
            m_allSubtypes[MeasureTypes.Vr] = VrSubtypes;
            m_allSubtypes[MeasureTypes.Vln] = VArSubtypes;

            m_allSubtypes[MeasureTypes.PF] = PFSubtypes;

            m_allSubtypes[MeasureTypes.F] = undefSubtypes;

            m_allSubtypes[MeasureTypes.Init] = InitSubtypes;
        }

        /// <summary>
        /// Refills filteredTypes with the kinds allowed for varType and returns the kind to select.
        /// The current kind is kept if it is allowed. Otherwise the first allowed one is returned,
        /// or Undefined when varType offers none.
        /// </summary>
        public static MeasureTypes UpdateFilteredTypes(
            VarTypes varType,
            MeasureTypes measureType,
            ObservableCollection<System.Tuple<MeasureTypes, string>> filteredTypes)
        {
            // The order here is the order shown in the pick list. It also makes V the fallback for
            // variables, while kWh is the fallback for counters.
            var pMs = new MeasureTypes[]
            {
                    MeasureTypes.V,
                    MeasureTypes.Vll,
                    MeasureTypes.A,
                    MeasureTypes.Pr,
                    MeasureTypes.Vr,
                    MeasureTypes.Vln,
                    MeasureTypes.PF,
                    MeasureTypes.F,
                    MeasureTypes.Init
            };
            var possibleCounters = new MeasureTypes[]
            {
                    MeasureTypes.kWh,
                    MeasureTypes.VAh,
                    MeasureTypes.Cnt
            };

            // The list is cleared before the switch, so None or any other varType ends with an
            // empty list and Undefined selected.
            filteredTypes.Clear();
            MeasureTypes[] types = new MeasureTypes[] { };

            switch (varType)
            {
                case VarTypes.Variable:
                    types = pMs;
                    break;
                case VarTypes.Counter:
                    types = possibleCounters;
                    break;
                default:
                    break;
            }
            // Each entry pairs the kind with its label. A kind without a label would show as an
            // empty string.
            types.ToList().ForEach(
                x => filteredTypes.Add(System.Tuple.Create<MeasureTypes, string>(x,
                x.ToDisplayString())));

            if (!types.Contains(measureType))
            {
                if (types.Length > 0)
                {
                    measureType = types[0];
                }
                else
                {
                    measureType = MeasureTypes.Undefined;
                }
            }

            return measureType;
        }

        static Dictionary<MeasureTypes, string> m_displayNames;

        static void UpdateAllDisplayNames()
        {
            if(m_displayNames == null)
            {
                m_displayNames = new Dictionary<MeasureTypes, string>();
            }

            m_displayNames[MeasureTypes.kWh] = "kWh";
            // Labels must stay unique, because ToMeasureType maps a label back to the first kind
            // that carries it.
            m_displayNames[MeasureTypes.VAh] = "kvarh";
            m_displayNames[MeasureTypes.Cnt] = "Cnt";
            // The label is the unit, a space, then the Star character, for example "V " plus that
            // one character. Vll gets the same form with Triangle.
            m_displayNames[MeasureTypes.V] = "V " + Star;
            m_displayNames[MeasureTypes.Vll] = "V " + Triangle;
            m_displayNames[MeasureTypes.A] = "A";
            m_displayNames[MeasureTypes.Pr] = "W";
            m_displayNames[MeasureTypes.Vr] = "VA";
            m_displayNames[MeasureTypes.Vln] = "VAr";
            m_displayNames[MeasureTypes.PF] = "PF";
            m_displayNames[MeasureTypes.F] = "Hz";
            m_displayNames[MeasureTypes.Init] = "Ph";
        }

        /// <summary>
        /// Kinds without a label, such as Undefined, give an empty string.
        /// </summary>
        public static string ToDisplayString(this MeasureTypes measure)
        {
            if (!m_displayNames.ContainsKey(measure))
            {
                return string.Empty;
            }

            return m_displayNames[measure];
        }

        /// <summary>
        /// Reverse lookup from a label to its kind, matching the exact string.
        /// </summary>
        public static MeasureTypes ToMeasureType(this string s)
        {
            MeasureTypes ret = 0;
            // FirstOrDefault returns default 0 for a missing label before the conversion to
            // nullable. So found is never null, and an unknown string returns the kind with value
            // 0.
            MeasureTypes? found = m_displayNames.Where(x => x.Value == s).Select(x => x.Key).FirstOrDefault();
            if (found.HasValue)
            {
                ret = found.Value;
            }
            return ret;
        }
    }
}
