/*
 * Message reporting the selected channel names and their IoType. Both are set once at construction
 * and stored as given.
 */
using System.Collections.Generic;
using IXRITOR.Messages;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Messages
{
    public class SelectionChangedMessage : IMessageModel
    {
        public string SystemName => "GARTENO.Model.Messages.SelectionChanged";
        public IEnumerable<string> SelectedChannels { get; protected set; }
        public IoType ChannelsType { get; protected set; }

        /// <summary>
        /// A lazily built sequence stays lazy here, so each time a subscriber enumerates it, the
        /// sender's query runs again.
        /// </summary>
        public SelectionChangedMessage(IEnumerable<string> selectedChannels, IoType channelsType)
        {
            SelectedChannels = selectedChannels;
            ChannelsType = channelsType;
        }
    }
}
