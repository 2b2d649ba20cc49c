/*
 * Generic formula option with no match rules of its own. It only registers the default apply
 * actions, called with the argument true.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Options
{
    internal class FormulaOption : OptionBase
    {
        #region Construction
        public override string SystemName { get { return "GARTENO.Model.Formulas.Generic"; } }

        public FormulaOption()
        {
            // After object initialization

            // Apply actions
            AddDefaultApplyActions(true);
        }
        #endregion
    }
}
