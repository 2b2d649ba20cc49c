/*
 * Message reporting which formula types are in use, held as a set.
 */
using System.Collections.Generic;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.CustomFormula
{
    public class CustomFormulaUtilizationMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Formula.CustomUtilization";

        public CustomFormulaUtilizationMessage(IEnumerable<FormulaType> usedFormulas)
        {
            // A null input becomes an empty set and duplicates collapse, so an input of [A, A, B]
            // yields two entries.
            UsedFormulas = new HashSet<FormulaType>(usedFormulas ?? new FormulaType[0]);
        }

        public HashSet<FormulaType> UsedFormulas { get; protected set; }
    }
}
