/*
 * Formula toggle-or-replace request built on BaseAssetMessage with the fixed asset name
 * "GARTENO.Model.Formulas.Generic". The constructor does not set the FormulaType field, so senders
 * assign it after construction.
 */
using System.Collections.Generic;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages.Dupline
{
    public class ToggleOrReplaceFormulaMessage :BaseAssetMessage, IXRITOR.Messages.IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Dupline.ToggleOrReplaceFormula";

        public FormulaType FormulaType;

        public ToggleOrReplaceFormulaMessage(IEnumerable<string> selectedChannels, IoType channelsType)
            : base("GARTENO.Model.Formulas.Generic", selectedChannels, channelsType)
        {
        }
    }
}
