/*
 * Extension methods manage a map from custom formula type to editor view model. Init rebuilds the
 * map with one fresh editor per custom formula, CopyFrom merges settings from another map by key,
 * and ResetChangesFlag clears each editor's change flag. A null target map makes each method
 * return without doing anything.
 */
using GARTENO.Model;
using GARTENO.Model.CustomFormula;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.UI.Controls.Panels.FormulaEditorPanel.FormulaEditor;
using System.Collections.Generic;
using System.Linq;

namespace GARTENO.UI.Controls.Panels.FormulaEditorPanel
{
    internal static class FormulaEditorExtensions
    {
        /// <summary>
        /// Fills the dictionary with a fresh editor for every FormulaType from CustomFormula1 through CustomFormula7
        /// inclusive, relying on those enum values being contiguous.
        /// </summary>
        public static IDictionary<FormulaType, FormulaEditorViewModel> Init(this IDictionary<FormulaType, FormulaEditorViewModel> dict)
        {
            if (dict == null)
                return null;

            // Clearing first drops any keys outside the custom range, so exactly seven entries
            // remain afterwards.
            dict.Clear();
            for (FormulaType formulaType = FormulaType.CustomFormula1; formulaType <= FormulaType.CustomFormula7; formulaType++)
                dict[formulaType] = new FormulaEditorViewModel();

            return dict;
        }

        public static void CopyFrom(this IDictionary<FormulaType, FormulaEditorViewModel> dict, IDictionary<FormulaType, FormulaEditorViewModel> otherDict)
        {
            // Retypes the source values so the settings-based overload below does the copying.
            dict.CopyFrom(otherDict.ToDictionary(x => x.Key, x => x.Value as IFormulaSettings));
        }

        public static void CopyFrom(this IDictionary<FormulaType, FormulaEditorViewModel> dict, IDictionary<FormulaType, IFormulaSettings> otherDict)
        {
            if (dict == null || otherDict == null)
                return;

            // Copying a map onto itself is skipped.
            if (Equals(dict, otherDict))
                return;

            // Copy all FormulaEditorViewModel objects
            foreach (FormulaType fml in otherDict.Keys)
            {
                // Keys missing from the target get a new editor before copying; keys found only in
                // the target are left untouched.
                if (!dict.ContainsKey(fml))
                    dict[fml] = new FormulaEditorViewModel();

                dict[fml].CopyFrom(otherDict[fml]);
            }
        }

        public static void ResetChangesFlag(this IDictionary<FormulaType, FormulaEditorViewModel> dict)
        {
            if (dict == null) return;

            foreach (FormulaType fml in dict.Keys)
                dict[fml].ResetChangesFlag();
        }
    }
}
