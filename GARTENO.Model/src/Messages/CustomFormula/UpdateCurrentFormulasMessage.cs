/*
 * Message carrying a replacement formula-type-to-settings map, named
 * "GARTENO.Model.Messages.Formula.UpdateCurrent". BaseFormulaMessage stores the map as given, with
 * no null check.
 */
using System.Collections.Generic;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.CustomFormula;
using GARTENO.Model.Messages;

namespace GARTENO.Model.Messages.CustomFormula
{
    public class UpdateCurrentFormulasMessage : BaseFormulaMessage, IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Formula.UpdateCurrent";

        public UpdateCurrentFormulasMessage(IDictionary<FormulaType, IFormulaSettings> customFormulas)
            : base(customFormulas)
        {
        }
    }
}
