/*
 * Mutable state of one channel: its active protocol, the assets applied to it with their settings,
 * and the locks held on those assets. AddAsset, RemoveAsset, AddLock and RemoveLock each return a
 * result rather than void.
 */
using System.Collections.Generic;

namespace GARTENO.Model.Interfaces.Channels {
    internal interface IChannelState : IChannelGuidItem {
        IChannelIdentifier Identifier { get; }

        string ActiveProtocol { get; }
        bool HasProtocolSet();
        void SetActiveProtocol(string protocolSysName);

        IEnumerable<string> Assets { get; }
        IChannelState AddAsset(string systemName, IAssetSettings settings = null);
        IChannelState RemoveAsset(string systemName);
        IAssetSettings GetAssetSettings(string systemName, bool ignoreLocks = false);

        IEnumerable<IAssetLock> LockedAssets { get; }
        IAssetLock AddLock(IAssetLock lockToAdd);
        IAssetLock RemoveLock(IAssetLock lockToRemove);
        /// <summary>
        /// The default is the literal text of SystemNames.Lock.Reasons.AnyReason and does not
        /// follow edits to that constant.
        /// </summary>
        bool ProtocolIsLocked(string lockReason = "GARTENO.Model.Lock.Reasons.AnyReason");

        void Reset();

        void CopyFrom(IChannelState otherState);

        IChannelState GetCopy();
    }
}
