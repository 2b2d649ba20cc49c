/*
 * Gives each variable type a display label through the ToDisplayString extension. The static
 * constructor fills the label table once before first use, and any type without an entry gets an
 * empty string.
 */
using GARTENO.Model.XmlDriver.Variables.Em24;
using System.Collections.Generic;

namespace GARTENO.UI.Controls.Panels.XmlDriverPanel.Em24.Helpers
{
    static class VarTypeHelper 
    {
        static VarTypeHelper()
        {
            UpdateAllDisplayNames();
        }

        public static string ToDisplayString(this VarTypes varType)
        {
            if (!m_displayNames.ContainsKey(varType))
            {
                return string.Empty;
            }

            return m_displayNames[varType];
        }

        static Dictionary<VarTypes, string> m_displayNames;

        static void UpdateAllDisplayNames()
        {
            if (m_displayNames == null)
            {
                m_displayNames = new Dictionary<VarTypes, string>();
            }

            // Unlike in the measure helpers, None has a visible label here.
            m_displayNames[VarTypes.None] = "None";
            m_displayNames[VarTypes.Variable] = "Variable";
            m_displayNames[VarTypes.Counter] = "Counter";
        }


    }
}
