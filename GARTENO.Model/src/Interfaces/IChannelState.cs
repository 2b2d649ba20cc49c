/*
 * Mutable state of one channel: the active protocol, the attached assets with their settings, and
 * the asset locks, with reset, copy and clone operations.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces
{
    internal interface IChannelState
    {
        IChannelIdentifier Identifier { get; }

        // Protocol-related Properties/Methods
        string ActiveProtocol { get; }
        bool HasProtocolSet();

        void SetActiveProtocol(string protocolSysName);

        // Asset-related Properties/Methods
        IEnumerable<string> Assets { get; }
        /// <summary>
        /// Returns a channel state, so add and remove calls can be chained.
        /// </summary>
        IChannelState AddAsset(string systemName, IAssetSettings settings = null);
        IChannelState RemoveAsset(string systemName);

        IAssetSettings GetAssetSettings(string systemName, bool ignoreLocks = false);

        // Lock-related Properties/Methods
        IEnumerable<IAssetLock> LockedAssets { get; }
        IAssetLock AddLock(IAssetLock lockToAdd);
        IAssetLock RemoveLock(IAssetLock lockToRemove);

        /// <summary>
        /// Without an argument the check uses the AnyReason key string as its lock reason.
        /// </summary>
        bool ProtocolIsLocked(string lockReason = "GARTENO.Model.Lock.Reasons.AnyReason");

        // Operations
        void Reset(); // Resets ActiveProtocol to DefaultProtocol and removes ALL assets!!!
        void CopyFrom(IChannelState otherState);
        IChannelState GetCopy();
    }
}
