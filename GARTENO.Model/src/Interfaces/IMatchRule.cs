/*
 * A rule identified by a Guid, carrying an error and an error level, that tests one channel or a
 * channel list against a channel manager.
 */
using System;

namespace GARTENO.Model.Interfaces
{
    internal interface IMatchRule
    {

        Guid Guid { get; }

        IMatchRuleError Error { get; }
        int ErrorLevel { get; }

        bool Matches(IChannelIdentifier channel, IChannelManager channelManager);
        bool Matches(IChannelList channels, IChannelManager channelManager);
    }
}
