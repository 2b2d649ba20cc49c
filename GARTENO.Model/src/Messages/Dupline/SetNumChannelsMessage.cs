/*
 * Message carrying a requested number of active channels in a public field. The value is stored
 * without a range check, so zero or negatives pass through.
 */
using IXRITOR.Messages;

namespace GARTENO.Model.Messages.Dupline
{
    public class SetNumChannelsMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Dupline.SetNumChannels";
        public int NumActiveChannels;

        public SetNumChannelsMessage(int numActiveChannels)
        {
            NumActiveChannels = numActiveChannels;
        }
    }
}
