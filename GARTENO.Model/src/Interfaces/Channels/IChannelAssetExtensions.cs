using System.Collections.Generic;
using GARTENO.Model.Channels;

namespace GARTENO.Model.Interfaces.Channels
{
    /// <summary>
    /// Extension methods to wrap IChannelAsset function so that they can be applied to a single channel
    /// </summary>
    /// <remarks>
    /// A reason for this was to pass on some information without changing the interface too much. When passing a normal channel the ChannelList isn't used
    /// and thus passing null. The difference was needed for the Input/Output classes, as Inputs have both a modified channel AND one (optional) linked channel.
    /// Thus the receiver of the applyOn/revertOn method can know if the returned channel list is only the modified or also the linked channel.
    /// A working alternative would be to define a second interface (eg. ILinkedChannelAsset) which declares the applyOn/revertOn as new with ChannelList as Parameter.
    /// See the implementation of <see cref="BaseInput"/> and <see cref="BaseOutput"/> for more details.
    /// Overwriting the applyOn/revertOn function is not possible and will lead to unpredictable runtime decisions. This is caused by the fact that virtual function are
    /// resolved at runtime to their specific overload. Eg
    /// IChannelAsset asset = new BaseOutput(...);
    /// asset.applyOn(singleChannel); // --> function with ChannelList parameter because BaseOutput defines the new function!
    /// </remarks>
    internal static class IChannelAssetExtensions
    {
        /// <inheritdoc cref="IChannelAsset.CanBeAppliedTo"/>
        public static bool CanBeAppliedTo(this IChannelAsset asset, IChannelState channel, IChannelManager channelManager)
        {
            // A null asset is never applicable, and a null channel becomes a list built from a
            // null identifier.
            if (asset == null) { return false; }
            return asset.CanBeAppliedTo(new ChannelList(channel?.Identifier), channelManager);
        }

        /// <inheritdoc cref="IChannelAsset.ApplyOn"/>
        public static IEnumerable<IChannelIdentifier> ApplyOn(this IChannelAsset asset, IChannelState channel, IChannelManager channelManager, IAssetSettings settings = null)
        {
            if (asset == null) { return null; }
            // Wraps the single channel in a list so that the list overload of the asset is called.
            return asset.ApplyOn(new ChannelList(channel?.Identifier), channelManager, settings);
        }

        /// <inheritdoc cref="IChannelAsset.RevertOn"/>
        public static IEnumerable<IChannelIdentifier> RevertOn(this IChannelAsset asset, IChannelState channel, IChannelManager channelManager)
        {
            if (asset == null) { return null; }
            // Revert takes no settings, unlike apply.
            return asset.RevertOn(new ChannelList(channel?.Identifier), channelManager);
        }
    }
}
