/*
 * Abstract base for formula messages that holds a map from formula type to settings. The
 * constructor stores the given dictionary as passed, so a null argument stays null.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Messages;

namespace GARTENO.Model.Messages.CustomFormula
{
    public abstract class BaseFormulaMessage
    {
        public BaseFormulaMessage(IDictionary<FormulaType, IFormulaSettings> customFormulas)
        {
            CustomFormulas = customFormulas;
        }

        public IDictionary<FormulaType, IFormulaSettings> CustomFormulas { get; protected set; }
    }
}
