/*
 * Message carrying new channel states and a minimum required number of channels.
 */
using System.Collections.Generic;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages.Dupline
{
    public class NewChannelStatusMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.Dupline.NewChannelStatus";
        public IEnumerable<IChannelStateRO> NewChannelStates { get; protected set; }
        public int MinRequiredNumChannels { get; protected set; }

        /// <summary>
        /// The list is stored by reference, so later changes the sender makes to it show through
        /// NewChannelStates. It is accepted as an IList but exposed only as an IEnumerable.
        /// </summary>
        public NewChannelStatusMessage(IList<IChannelStateRO> newChannelStates, int minRequiredNumChannels) 
        {
            NewChannelStates = newChannelStates;
            MinRequiredNumChannels = minRequiredNumChannels;
        }


    }
}
