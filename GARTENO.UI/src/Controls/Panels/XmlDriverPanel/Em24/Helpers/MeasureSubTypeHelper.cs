/*
 * Records which sub-kinds each measure kind allows and gives every sub-kind a short label. This
 * lets a pick list of (sub-kind, label) pairs be refilled and lets a label be mapped back to its
 * sub-kind. The static constructor builds both lookup tables once, before any member runs, and
 * only private methods called from it write to them. UpdateFilteredSubTypes reads the kind table
 * and labels each entry through ToDisplayString. ToMeasureSubType searches the label table in
 * reverse, so each label has to stay unique.
 */
using GARTENO.Model.XmlDriver.Variables.Em24;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Helpers
{
    static class MeasureSubTypeHelper 
    {
        /// <summary>
        /// Allowed sub-kinds per measure kind, in pick-list order. The first entry of each array is
        /// what UpdateFilteredSubTypes falls back to.
        /// </summary>
        static Dictionary<MeasureTypes, MeasureSubTypes[]> m_allSubtypes;
        /// <summary>
        /// It is readonly, so only the static constructor can set it.
        /// </summary>
        public static readonly string SumSign;

        static MeasureSubTypeHelper()
        {
            // SumSign must be assigned before UpdateAllDisplayNames runs, because three of the
            // sub-kind labels are built from it.
            SumSign = ((char)0x2211).ToString();
            UpdateAllMeasureSubTypes();
            UpdateAllDisplayNames();
        }

        /// <summary>
        /// Each kind is stored with indexer assignment, so a repeated key replaces its array
        /// instead of throwing as Add would.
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
            // V_star starts with SysN and V_triangle starts with Sys, so changing one kind to the
            // other swaps the selected system entry. For example, SysN is not in the triangle
            // list, so it falls back to Sys, that list's first item.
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
            // A has no system entry, so a Sys selection carried over from another kind falls back
            // to L1.
            var AmpSubtypes = new MeasureSubTypes[]
            {
                    MeasureSubTypes.L1,
                    MeasureSubTypes.L2,
                    MeasureSubTypes.L3
            };
            // W and VA share the same five entries, and they are the only kinds that offer SysDmd.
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
            // Hz and Ph only offer None. None has no display name, so these kinds show
            // a single entry with an empty label.
            var undefSubtypes = new MeasureSubTypes[1]
            {
                        MeasureSubTypes.None,
            };
            var InitSubtypes = new MeasureSubTypes[1]
            {
                       MeasureSubTypes.None
            };

            // The field starts out null, and this check creates the table on the first run only.
            if (m_allSubtypes == null)
            {
                m_allSubtypes = new Dictionary<MeasureTypes, MeasureSubTypes[]>();
            }

            m_allSubtypes[MeasureTypes.Kwh] = KWhSubtypes;
            // KVARh gets the Kwh list without its three phase entries.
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
        /// Refills filteredSubTypes with the sub-kinds of measureType and returns the sub-kind to
        /// select. The current one is kept if it is allowed. Otherwise the first allowed one is
        /// returned, or None if the kind has no entry. For example, Kwh with Sys gives
        /// TOT_plus.
        /// </summary>
        public static MeasureSubTypes UpdateFilteredSubTypes
            (
            MeasureTypes measureType,
            MeasureSubTypes measureSubType,
            ObservableCollection<System.Tuple<MeasureSubTypes, string>> filteredSubTypes
            )
        {
            // The list is cleared first, so a kind missing from the table leaves it empty. Each
            // Clear and Add raises a collection change for bound views.
            filteredSubTypes.Clear();

            // An empty array keeps the Contains and Length checks below working when measureType
            // has no entry, such as None.
            MeasureSubTypes[] types = new MeasureSubTypes[] { };

            if (m_allSubtypes.ContainsKey(measureType))
            {
                types = m_allSubtypes[measureType];
                types.ToList().ForEach(
                    x => filteredSubTypes.Add(System.Tuple.Create<MeasureSubTypes, string>(x,
                    x.ToDisplayString())));
            }

            // Traces: A with L2 keeps L2. A with Sys gives L1. Hz with any other sub-kind gives
            // None, because None is the only entry in its list.
            if (!types.Contains(measureSubType))
            {
                if (types.Length > 0)
                {
                    measureSubType = types[0];
                }
                else
                {
                    measureSubType = MeasureSubTypes.None;
                }
            }

            return measureSubType;
        }

        /// <summary>
        /// Label per sub-kind. This is also the key set that ToMeasureSubType searches, and the
        /// shown labels all differ from one another.
        /// </summary>
        static Dictionary<MeasureSubTypes, string> m_displayNames;

        static void UpdateAllDisplayNames()
        {
            if(m_displayNames == null)
            {
                m_displayNames = new Dictionary<MeasureSubTypes, string>();
            }

            m_displayNames[MeasureSubTypes.Sys] = SumSign;
            m_displayNames[MeasureSubTypes.SysDmd] = SumSign + " dmd";
            // The trailing space is what keeps this label different from the plain SumSign label.
            // Without it, ToMeasureSubType could not tell the two apart.
            m_displayNames[MeasureSubTypes.SysN] = SumSign + " ";
            m_displayNames[MeasureSubTypes.L1] = "L1";
            m_displayNames[MeasureSubTypes.L2] = "L2";
            m_displayNames[MeasureSubTypes.L3] = "L3";
            m_displayNames[MeasureSubTypes.T1] = "t1";
            m_displayNames[MeasureSubTypes.T2] = "t2";
            m_displayNames[MeasureSubTypes.TOT_plus] = "tot";
            m_displayNames[MeasureSubTypes.TOT_minus] = "tot-";
            m_displayNames[MeasureSubTypes.One] = "1";
            m_displayNames[MeasureSubTypes.Two] = "2";
            m_displayNames[MeasureSubTypes.Three] = "3";
            // Line-to-line pairs use two digits, which keeps them apart from the single digits of
            // One, Two and Three.
            m_displayNames[MeasureSubTypes.L1L2] = "12";
            m_displayNames[MeasureSubTypes.L2L3] = "23";
            m_displayNames[MeasureSubTypes.L3L1] = "31";
            m_displayNames[MeasureSubTypes.Hour] = "h";

        }

        /// <summary>
        /// Sub-kinds without a label, such as None, give an empty string, not an exception.
        /// </summary>
        public static string ToDisplayString(this MeasureSubTypes measure)
        {
            // The ContainsKey check avoids the KeyNotFoundException the indexer would throw for a
            // missing key.
            if (!m_displayNames.ContainsKey(measure))
            {
                return string.Empty;
            }

            return m_displayNames[measure];
        }

        public static MeasureSubTypes ToMeasureSubType(this string s)
        {
            // If no label equals s, the result is the enum's zero value. Matching is exact and
            // case-sensitive, so "tot-" gives TOT_minus and "Tot" matches nothing.
            MeasureSubTypes ret = 0;
            MeasureSubTypes? found = m_displayNames.Where(x => x.Value == s).Select(x => x.Key).FirstOrDefault();
            if(found.HasValue)
            {
                ret = found.Value;
            }
            return ret;
        }
    }
}
