/*
 * Holds the editable configuration of one channel: its identifier, the active protocol's system
 * name, a set of asset names with optional settings for each, and a set of asset locks. Locks are
 * matched by asset name and reason. Adding a lock whose asset and reason are already present
 * merges it into the stored lock. Removing one drops the stored lock only when that lock's own
 * RemoveLock returns true. Settings lookups prefer settings carried by a lock over stored ones,
 * and any protocol lock blocks SetActiveProtocol. CopyFrom and GetCopy rebuild a state from
 * another, copying the identifier, settings and locks through their GetCopy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARTENO.Model.Interfaces;

namespace GARTENO.Model.Management
{
    internal class ChannelState : IChannelState
    {
        public ChannelState(int channelIdx, IoType ioType = IoType.Input)
            : this(new ChannelIdentifier(channelIdx, ioType))
        { }

        public ChannelState(IChannelIdentifier identifier)
        {
            Identifier = identifier;
        }

        public IChannelIdentifier Identifier { get; private set; }

        public string ActiveProtocol { get; protected set; }

        public bool HasProtocolSet()
        {
            // A null or empty name and NoProtocol's system name both count as no protocol set.
            return !String.IsNullOrEmpty(ActiveProtocol) &&
                ActiveProtocol != "GARTENO.Model.Protocols.None";
        }

        public void SetActiveProtocol(string protocolSysName)
        {
            // A protocol lock with any reason makes this call do nothing, and the caller gets no
            // result telling it the name was kept.
            if (!ProtocolIsLocked("GARTENO.Model.Lock.Reasons.AnyReason"))
            {
                ActiveProtocol = protocolSysName;
            }
        }

        /// <summary>
        /// Asset names. Settings are stored in the dictionary below only for assets that were given
        /// non-null settings.
        /// </summary>
        private HashSet<string> _assets = new HashSet<string>();
        private Dictionary<string, IAssetSettings> _assetSettings = new Dictionary<string, IAssetSettings>();

        public IEnumerable<string> Assets => _assets;

        public IChannelState AddAsset(string systemName, IAssetSettings settings = null)
        {
            // A null or empty name returns null instead of this state. A name that is already
            // present is not added again, but non-null settings still replace the earlier ones.
            if (String.IsNullOrEmpty(systemName)) return null;

            if (!_assets.Contains(systemName))
                _assets.Add(systemName);

            // Null settings leave any settings already stored for this asset unchanged.
            if(settings != null)
                _assetSettings[systemName] = settings;

            return this;
        }

        public IChannelState RemoveAsset(string systemName)
        {
            if (String.IsNullOrEmpty(systemName)) return null;

            _assets.Remove(systemName);
            _assetSettings.Remove(systemName);

            return this;
        }

        public IAssetSettings GetAssetSettings(string systemName, bool ignoreLocks = false)
        {
            if (String.IsNullOrEmpty(systemName)) return null;

            // Unless locks are ignored, the first lock on this asset with any reason is used.
            // Example: stored Value=false and a lock carrying Value=true returns the lock's
            // settings. A lock with null settings falls back to the stored ones.
            var assetLock = (ignoreLocks) ? null : GetLock(systemName) as IAssetLock;
            var offlineSettingsFound = _assetSettings.ContainsKey(systemName);

            var lockedSettings = assetLock?.AssetSettings;
            var offlineSettings = (offlineSettingsFound) ? _assetSettings[systemName] : null;

            return lockedSettings ?? offlineSettings;
        }

        private HashSet<IAssetLock> _lockedAssets = new HashSet<IAssetLock>();

        public IEnumerable<IAssetLock> LockedAssets => _lockedAssets;

        public IAssetLock AddLock(IAssetLock lockToAdd)
        {
            if (lockToAdd == null) return null;

            // If a lock with the same asset and reason exists, the new lock is merged into it
            // through AddLock, and the stored instance is returned, not the argument.
            var sameReasonLock = GetLock(lockToAdd.AssetName, lockToAdd.LockReason);
            if (sameReasonLock == null)
            {
                _lockedAssets.Add(lockToAdd);
                sameReasonLock = lockToAdd;
            }
            else
            {
                sameReasonLock.AddLock(lockToAdd);
            }

            return sameReasonLock;
        }

        public IAssetLock RemoveLock(IAssetLock lockToRemove)
        {
            if (lockToRemove == null) return null;

            var matchingLock = GetLock(lockToRemove.AssetName, lockToRemove.LockReason);
            // The stored lock's RemoveLock decides whether the lock is dropped from the set. The
            // matched lock is returned even when it stays, and null is returned when nothing
            // matched.
            if (matchingLock?.RemoveLock(lockToRemove) == true)
            {
                _lockedAssets.Remove(matchingLock);
            }

            return matchingLock;
        }

        protected IEnumerable<IAssetLock> FindLocks(string assetName, string lockReason = null)
        {
            var locks = _lockedAssets.Where(x => x.AssetName == assetName);
            // A null or empty reason, or the AnyReason name, matches every reason for the asset.
            // The query runs lazily, when it is enumerated.
            if (!String.IsNullOrEmpty(lockReason) &&
                lockReason != "GARTENO.Model.Lock.Reasons.AnyReason")
            {
                locks = locks.Where(x => x.LockReason == lockReason);
            }

            return locks;
        }

        protected IAssetLock GetLock(string assetName, string lockReason = "GARTENO.Model.Lock.Reasons.AnyReason")
        {
            // With several matches, which lock comes first depends on HashSet enumeration order.
            return FindLocks(assetName, lockReason).FirstOrDefault();
        }

        public bool ProtocolIsLocked(string lockReason = "GARTENO.Model.Lock.Reasons.AnyReason")
        {
            // Protocol locks are stored under the Protocol asset-type name rather than a
            // protocol's own name.
            return GetLock("GARTENO.Model.Lock.AssetTypes.Protocol", lockReason) != null;
        }

        public void Reset()
        {
            ActiveProtocol = null;
            _assets.Clear();
            _assetSettings.Clear();
            _lockedAssets.Clear();
        }

        public void CopyFrom(IChannelState otherState)
        {
            if (otherState == null)
                return;

            // The identifier is replaced even when the source's identifier is null.
            Identifier          = otherState.Identifier?.GetCopy();
            ActiveProtocol      = otherState.ActiveProtocol;
            _assets             = new HashSet<string>(otherState.Assets);

            _assetSettings.Clear();
            foreach (var assetSysName in _assets)
            {
                // ignoreLocks is true, so only the source's stored settings are copied, never
                // settings carried by its locks.
                var settings = otherState.GetAssetSettings(assetSysName, ignoreLocks: true);
                if (settings != null)
                {
                    _assetSettings[assetSysName] = settings.GetCopy();
                }
            }

            _lockedAssets.Clear();
            foreach (var assetLockInOtherState in otherState.LockedAssets)
            {
                // Null locks in the source are skipped.
                if (assetLockInOtherState != null)
                    _lockedAssets.Add(assetLockInOtherState.GetCopy());
            }
        }

        public IChannelState GetCopy()
        {
            // A null identifier is allowed here because CopyFrom overwrites it right away.
            var copy = new ChannelState(identifier: null);
            copy.CopyFrom(this);

            return copy;
        }
    }
}
