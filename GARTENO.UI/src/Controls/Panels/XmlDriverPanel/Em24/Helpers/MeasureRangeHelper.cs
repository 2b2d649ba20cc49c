using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GARTENO.Model.XmlDriver.Variables.Em24;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Helpers
{
    /// <summary>
    /// Helper class for measure range conversation between <see cref="MeasureRanges"/> type and <see cref="string"/> type.
    /// </summary>
    internal static class MeasureRangeHelper
    {
        #region Private Members

        /// <summary>
        /// Dictionary that holds the <see cref="string"/> values for the <see cref="MeasureRanges"/> type values.
        /// </summary>
        private static Dictionary<string, string> m_displayNames;

        #endregion // Private Members

        #region Constructor

        /// <summary>
        /// Initializes static members of the <see cref="MeasureRangeHelper" /> class.
        /// </summary>
        static MeasureRangeHelper()
        {
            // Initialize dictionary.
            UpdateAllDisplayNames();
        }

        #endregion // Constructor

        #region Public Methods

        /// <summary>
        /// Updates the filtered ranges based on the <see cref="VarTypes"/> value.
        /// </summary>
        /// <param name="varType">
        /// The variable type.
        /// </param>
        /// <param name="measureRange">
        /// The measure range.
        /// </param>
        /// <param name="filteredRanges">
        /// The filtered ranges.
        /// </param>
        /// <returns>
        /// The <see cref="MeasureRanges" />.
        /// </returns>
        public static MeasureRanges UpdateFilteredRanges(VarTypes varType, MeasureRanges measureRange, ObservableCollection<Tuple<MeasureRanges, string>> filteredRanges)
        {
            // Variable variables may use any of these scaled ranges, listed from smallest to
            // largest.
            var allMeasureRanges = new[]
            {
                MeasureRanges.One,
                MeasureRanges.Ten,
                MeasureRanges.OneHundred,
                MeasureRanges.OneThousand,
                MeasureRanges.TenThousand,
                MeasureRanges.OneHundredThousand,
                MeasureRanges.OneMillion,
                MeasureRanges.TenMillions,
                MeasureRanges.OneHundredMillions,
                MeasureRanges.OneBillion
            };

            // Counter variables only allow None as their range.
            var fixedMeasuredRange = new[]
            {
                MeasureRanges.None
            };

            // Clear the filtered range list.
            filteredRanges.Clear();
            // Any type not handled below, including None, gets an empty list.
            MeasureRanges[] src = { };

            // Check the variable type.
            switch (varType)
            {
                case VarTypes.Variable:
                    src = allMeasureRanges;

                    break;
                case VarTypes.Counter:
                    src = fixedMeasuredRange;

                    break;
                case VarTypes.None:
                    break;
            }

            // For all ranges add it to collection.
            src.ToList().ForEach(x => filteredRanges.Add(Tuple.Create(x, x.ToDisplayString())));

            // If the given range is not present in the new list, then set it as the first value.
            if (!src.Contains(measureRange))
            {
                // When the current range is not in the new list, the first allowed entry is used;
                // for example, a Variable variable whose range is None gets One.
                if (src.Length > 0)
                {
                    measureRange = src[0];
                }
                else
                {
                    // An empty list, for example with VarTypes.None, falls back to None.
                    measureRange = MeasureRanges.None;
                }
            }

            return measureRange;
        }

        /// <summary>
        /// Updates all display names.
        /// </summary>
        private static void UpdateAllDisplayNames()
        {
            // The lookup is keyed by the enum member name, so renaming a member keeps its display
            // text only if the matching line here is renamed too.
            if (m_displayNames == null)
            {
                m_displayNames = new Dictionary<string, string>();
            }

            m_displayNames[MeasureRanges.One.ToString()] = "1.999";
            m_displayNames[MeasureRanges.Ten.ToString()] = "19.99";
            m_displayNames[MeasureRanges.OneHundred.ToString()] = "199.9";
            m_displayNames[MeasureRanges.OneThousand.ToString()] = "1999";
            m_displayNames[MeasureRanges.TenThousand.ToString()] = "19.99K";
            m_displayNames[MeasureRanges.OneHundredThousand.ToString()] = "199.9K";
            m_displayNames[MeasureRanges.OneMillion.ToString()] = "1999K";
            m_displayNames[MeasureRanges.TenMillions.ToString()] = "19.99M";
            m_displayNames[MeasureRanges.OneHundredMillions.ToString()] = "199.9M";
            m_displayNames[MeasureRanges.OneBillion.ToString()] = "1999M";
        }

        /// <summary>
        /// Converts an <see cref="MeasureRanges"/> value to a <see cref="string"/> value.
        /// </summary>
        /// <param name="range">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public static string ToDisplayString(this MeasureRanges range)
        {
            string key = range.ToString();

            // Values without an entry, such as None, are shown as an empty string rather than
            // their enum name.
            if (!m_displayNames.ContainsKey(key))
            {
                return string.Empty;
            }

            return m_displayNames[key];
        }

        #endregion // Public Methods
    }
}
