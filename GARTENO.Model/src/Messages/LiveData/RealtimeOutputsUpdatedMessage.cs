/*
 * Message reporting updated realtime output values as a map from group letter to integer value,
 * identified by its fixed SystemName string.
 */
using System.Collections.Generic;
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.LiveData
{
    public class RealtimeOutputsUpdatedMessage: IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.LiveData.RealtimeBits.OutputsUpdated";

        public RealtimeOutputsUpdatedMessage(IDictionary<char, int> outputValues)
        {
            OutputValues = outputValues;
        }

        public IDictionary<char, int> OutputValues { get; set; }
    }
}
