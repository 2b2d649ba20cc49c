/*
 * Request with no payload, identified only by its SystemName string.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.CustomFormula
{
    public class GetCurrentFormulasMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Formula.GetCurrent";
    }
}
