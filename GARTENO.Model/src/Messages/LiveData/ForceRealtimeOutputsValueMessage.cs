/*
 * Message asking that the realtime outputs of one group, named by a letter, be forced to the given
 * integer value. SystemName identifies its kind.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.LiveData
{
    public class ForceRealtimeOutputsValueMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.LiveData.RealtimeBits.ForceOutputValues";


        public ForceRealtimeOutputsValueMessage(char group, int outputValue)
        {
            Group = group;
            OutputValue = outputValue;
        }

        public char Group { get; set; }

        public int OutputValue { get; set; }
    }
}
