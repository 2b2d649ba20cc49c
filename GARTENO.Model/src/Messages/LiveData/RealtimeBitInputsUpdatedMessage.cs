using System.Collections.Generic;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.LiveData
{
    public class RealtimeBitInputsUpdatedMessage : IMessageModel
    {
        /// <summary>
        /// Routing key for this message; subscribers match on this exact string.
        /// </summary>
        public string SystemName => "GARTENO.Model.Messages.LiveData.RealtimeBits.InputsUpdated";

        /// <summary>
        /// The bit values of the inputs, keyed by group letter; the dictionary is stored as passed.
        /// </summary>
        public RealtimeBitInputsUpdatedMessage(IDictionary<char, int> bitValues)
        {
            BitValues = bitValues;
        }

        public IDictionary<char, int> BitValues { get; set; }
    }
}
