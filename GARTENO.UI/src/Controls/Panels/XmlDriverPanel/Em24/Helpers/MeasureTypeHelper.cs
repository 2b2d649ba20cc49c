/*
 * Gives each measure kind a short display label and limits which kinds a variable type may pick.
 * Variable allows nine kinds from V_star to Ph, Counter allows Kwh, KVARh and CNT, and any other
 * type allows none. UpdateFilteredTypes refills a (kind, label) pick list using ToDisplayString,
 * and ToMeasureType maps a label back to its kind. The static constructor sets the Triangle and
 * Star characters before it builds the label table, because two labels are made from them. It also
 * fills a per-kind sub-kind table with the same contents as the one in MeasureSubTypeHelper.
 */
using GARTENO.Model.XmlDriver.Variables.Em24;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Helpers
{
    static class MeasureTypeHelper 
    {
        /// <summary>
        /// Allowed sub-kinds per measure kind, in the same order as the table in
        /// MeasureSubTypeHelper.
        /// </summary>
        static Dictionary<MeasureTypes, MeasureSubTypes[]> m_allSubtypes;
        /// <summary>
        /// Triangle and Star are readonly and set once in the static constructor, and they end the
        /// two voltage labels.
        /// </summary>
        public static readonly string Triangle;
        public static readonly string Star;

        static MeasureTypeHelper()
        {
            // These two assignments must come before UpdateAllDisplayNames. Concatenating a
            // still-null field gives just "V ", so both voltage labels would be equal and
            // ToMeasureType could no longer tell V_star from V_triangle.
            Triangle = ((char)0x1403).ToString();
            Star = ((char)0x2144).ToString();
            UpdateAllMeasureSubTypes();
            UpdateAllDisplayNames();
        }

        /// <summary>
        /// Indexer assignment lets a repeated key replace its array rather than throw.
        /// </summary>
        static void UpdateAllMeasureSubTypes()
        {
            var KWhSubtypes = new MeasureSubTypes[]
            {
                  MeasureSubTypes.TOT_plus,
                  MeasureSubTypes.TOT_minus,
                  MeasureSubTypes.T1,
                  MeasureSubTypes.T2,
                  MeasureSubTypes.L1,
                  MeasureSubTypes.L2,
                  MeasureSubTypes.L3
            };
            var VAhSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.TOT_plus,
                    MeasureSubTypes.TOT_minus,
                    MeasureSubTypes.T1,
                    MeasureSubTypes.T2
            };
            var CntSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.One,
                    MeasureSubTypes.Two,
                    MeasureSubTypes.Three,
                    MeasureSubTypes.Hour
            };
            var VSubtypes = new MeasureSubTypes[]
            {
                      MeasureSubTypes.SysN,
                      MeasureSubTypes.L1,
                      MeasureSubTypes.L2,
                      MeasureSubTypes.L3
            };
            var vLLsubtypes = new MeasureSubTypes[]
            {
                 MeasureSubTypes.Sys,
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
            // W and VA share these five entries, and they are the only lists with SysDmd.
            var PrSubtypes = new MeasureSubTypes[]
            {
                     MeasureSubTypes.Sys,
                    MeasureSubTypes.SysDmd,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var VrSubtypes = new MeasureSubTypes[]
            {
                     MeasureSubTypes.Sys,
                    MeasureSubTypes.SysDmd,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var VArSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.Sys,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            var PFSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.Sys,
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            // Hz and Ph each hold a separate one-element array that contains only None.
            var undefSubtypes = new MeasureSubTypes[1]
            {
                        MeasureSubTypes.None,
            };
            var InitSubtypes = new MeasureSubTypes[1]
            {
                       MeasureSubTypes.None
            };

            // The field starts null, so the table is created on the first run only.
            if (m_allSubtypes == null)
            {
                m_allSubtypes = new Dictionary<MeasureTypes, MeasureSubTypes[]>();
            }

            m_allSubtypes[MeasureTypes.Kwh] = KWhSubtypes;
            m_allSubtypes[MeasureTypes.KVARh] = VAhSubtypes;
            m_allSubtypes[MeasureTypes.CNT] = CntSubtypes;

            m_allSubtypes[MeasureTypes.V_star] = VSubtypes;
            m_allSubtypes[MeasureTypes.V_triangle] = vLLsubtypes;
            m_allSubtypes[MeasureTypes.A] = AmpSubtypes;
            m_allSubtypes[MeasureTypes.W] = PrSubtypes;
            m_allSubtypes[MeasureTypes.VA] = VrSubtypes;
            m_allSubtypes[MeasureTypes.VAR] = VArSubtypes;

            m_allSubtypes[MeasureTypes.PF] = PFSubtypes;

            m_allSubtypes[MeasureTypes.Hz] = undefSubtypes;

            m_allSubtypes[MeasureTypes.Ph] = InitSubtypes;
        }

        /// <summary>
        /// Refills filteredTypes with the kinds allowed for varType and returns the kind to select.
        /// The current kind is kept if it is allowed. Otherwise the first allowed one is returned,
        /// or None when varType offers none.
        /// </summary>
        public static MeasureTypes UpdateFilteredTypes(
            VarTypes varType,
            MeasureTypes measureType,
            ObservableCollection<System.Tuple<MeasureTypes, string>> filteredTypes)
        {
            // The order here is the order shown in the pick list. It also makes V_star the fallback for
            // variables, while Kwh is the fallback for counters.
            var possibleVariables = new MeasureTypes[]
            {
                    MeasureTypes.V_star,
                    MeasureTypes.V_triangle,
                    MeasureTypes.A,
                    MeasureTypes.W,
                    MeasureTypes.VA,
                    MeasureTypes.VAR,
                    MeasureTypes.PF,
                    MeasureTypes.Hz,
                    MeasureTypes.Ph
            };
            // With Counter, any kind outside these three falls back to Kwh. For example, a
            // variable switched from Variable to Counter with W selected ends up on Kwh.
            var possibleCounters = new MeasureTypes[]
            {
                    MeasureTypes.Kwh,
                    MeasureTypes.KVARh,
                    MeasureTypes.CNT
            };

            // The list is cleared before the switch, so None or any other varType ends with an
            // empty list and None selected.
            filteredTypes.Clear();
            MeasureTypes[] types = new MeasureTypes[] { };

            // types only refers to one of the local arrays, so nothing is copied, and those arrays
            // are rebuilt on every call.
            switch (varType)
            {
                case VarTypes.Variable:
                    types = possibleVariables;
                    break;
                case VarTypes.Counter:
                    types = possibleCounters;
                    break;
                default:
                    break;
            }
            // Labels come from this class's ToDisplayString for MeasureTypes. Entries appear in
            // array order with labels such as "kWh", or "V " followed by Star.
            types.ToList().ForEach(
                x => filteredTypes.Add(System.Tuple.Create<MeasureTypes, string>(x,
                x.ToDisplayString())));

            // Traces: Variable with Hz keeps Hz. Counter with V_star gives Kwh. Variable with Kwh
            // gives V_star.
            if (!types.Contains(measureType))
            {
                if (types.Length > 0)
                {
                    measureType = types[0];
                }
                else
                {
                    measureType = MeasureTypes.None;
                }
            }

            return measureType;
        }

        /// <summary>
        /// Label per measure kind. This is also the table ToMeasureType searches, and each shown
        /// label is distinct.
        /// </summary>
        static Dictionary<MeasureTypes, string> m_displayNames;

        static void UpdateAllDisplayNames()
        {
            if(m_displayNames == null)
            {
                m_displayNames = new Dictionary<MeasureTypes, string>();
            }

            // Case matters here because ToMeasureType compares exactly, so "kWh" maps to Kwh but
            // "kwh" does not.
            m_displayNames[MeasureTypes.Kwh] = "kWh";
            m_displayNames[MeasureTypes.KVARh] = "kvarh";
            m_displayNames[MeasureTypes.CNT] = "Cnt";
            // The label is the unit, a space, then the Star character, for example "V " plus that
            // one character. V_triangle gets the same form with Triangle.
            m_displayNames[MeasureTypes.V_star] = "V " + Star;
            m_displayNames[MeasureTypes.V_triangle] = "V " + Triangle;
            m_displayNames[MeasureTypes.A] = "A";
            m_displayNames[MeasureTypes.W] = "W";
            m_displayNames[MeasureTypes.VA] = "VA";
            // VAR is shown as "VAr", and ToMeasureType accepts only that spelling.
            m_displayNames[MeasureTypes.VAR] = "VAr";
            m_displayNames[MeasureTypes.PF] = "PF";
            m_displayNames[MeasureTypes.Hz] = "Hz";
            m_displayNames[MeasureTypes.Ph] = "Ph";
        }

        /// <summary>
        /// Kinds without a label, such as None, give an empty string.
        /// </summary>
        public static string ToDisplayString(this MeasureTypes measure)
        {
            // The check avoids the KeyNotFoundException the indexer would throw for an unlabelled
            // kind.
            if (!m_displayNames.ContainsKey(measure))
            {
                return string.Empty;
            }

            return m_displayNames[measure];
        }

        public static MeasureTypes ToMeasureType(this string s)
        {
            // If no label matches, the result is the enum's zero value. For example, "PF" gives
            // PF, while "pf" matches nothing.
            MeasureTypes ret = 0;
            MeasureTypes? found = m_displayNames.Where(x => x.Value == s).Select(x => x.Key).FirstOrDefault();
            if (found.HasValue)
            {
                ret = found.Value;
            }
            return ret;
        }
    }
}
