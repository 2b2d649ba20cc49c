using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    /// <summary>
    /// Keeps the state of every channel, along with the channel groups.
    /// </summary>
    internal interface IChannelManager
    {
        /// <summary>
        /// This property controlls how many channels are active for control. Changing the value of this property (e.g. when a new configuration is being loaded)
        /// will cause to reset all the channels state to DefaultProtocol (as all channels are active by default).
        /// </summary>
        int NumActiveChannels { get; set; }

        void SubscribeMessages();
        void NotifyNewChannelStatus(IChannelRange channels);

        IChannelState GetChannelState(IChannelIdentifier channel);
        IDictionary<IChannelIdentifier, IChannelState> GetChannelStates(IChannelRange groupRange);

        HashSet<IChannelGroup> Groups { get; }
        /// <summary>
        /// The default reason is a resource key and is not text shown to the user.
        /// </summary>
        void AddGroup(IChannelRange groupRange, string groupReason = "GARTENO.Model.Lock.Reasons.Group");
        void RemoveGroup(IChannelRange groupRange);

        void Reset();
        void CopyFrom(IChannelManager manager);
        IChannelManager GetCopy();
    }
}
