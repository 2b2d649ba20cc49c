/*
 * Formats a rule's error text for a single channel or for a range.
 */
namespace GARTENO.Model.Interfaces.Channels {
    internal interface IMatchRuleError {
        string String(IChannelIdentifier channel);
        string String(IChannelRange channels);
    }
}
