/*
 * Message carrying a formula-type-to-settings map under the name
 * "GARTENO.Model.Messages.Formula.Current". All map handling is inherited from BaseFormulaMessage,
 * which keeps the dictionary as given.
 */
using System.Collections.Generic;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Messages;

namespace GARTENO.Model.Messages.CustomFormula
{
    public class CurrentFormulasMessage : BaseFormulaMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Formula.Current";

        public CurrentFormulasMessage(IDictionary<FormulaType, IFormulaSettings> customFormulas)
            : base(customFormulas)
        {
        }
    }
}
