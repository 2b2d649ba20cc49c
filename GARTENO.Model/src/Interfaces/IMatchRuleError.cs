/*
 * Builds error text for either a single channel or a channel range.
 */
namespace GARTENO.Model.Interfaces
{
    internal interface IMatchRuleError
    {
        string String(IChannelIdentifier channel);

        string String(IChannelRange channels);
    }
}
