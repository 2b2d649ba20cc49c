/*
 * Option with no applicability rules of its own; it only registers the default apply actions,
 * passing true.
 */
using GARTENO.Model.Management.Base;

namespace GARTENO.Model.Management.Options
{
    internal class FormulaOption : OptionBase
    {
        public override string SystemName => "GARTENO.Model.Formulas.Generic";

        public FormulaOption()
        {
            AddDefaultApplyActions(true);
        }
    }
}
