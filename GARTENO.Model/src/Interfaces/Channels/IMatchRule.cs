/*
 * Rule identified by a Guid that tests one channel or a list against a channel manager. It also
 * carries an error formatter and an integer error level.
 */
using System;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IMatchRule {
        Guid Guid { get; }
        IMatchRuleError Error { get; }

        int ErrorLevel { get; }

        bool Matches(IChannelIdentifier channel, IChannelManager channelManager);
        bool Matches(IChannelList channels, IChannelManager channelManager);
    }
}
