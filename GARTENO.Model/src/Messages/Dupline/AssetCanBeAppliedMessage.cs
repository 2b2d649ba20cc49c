/*
 * Message whose three public fields start null and are filled by the sender: string-keyed
 * applicability flags, string-keyed error lists and the formula types in use.
 */
using System.Collections.Generic;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Dupline
{
    public class AssetCanBeAppliedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.AssetCanBeApplied";
        public IDictionary<string, bool> AssetCanBeAppliedMap;
        public IDictionary<string, IEnumerable<string>> AssetErrorsMap;
        public IEnumerable<FormulaType> UsedFormulas;
    }
}
