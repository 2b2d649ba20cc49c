/*
 * Holds the mutable state of one channel: its identifier, the active protocol name, a set of asset
 * system names with optional settings, and a set of asset locks. Locks are matched by asset name
 * and reason, and the AnyReason value or an empty reason matches any reason. A lock on the
 * protocol blocks SetActiveProtocol, and a lock's settings take precedence over stored settings
 * when they are read. Extension methods turn this state into option flags and a formula type,
 * which feed both the summary string and the ChannelStateRO snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARTENO.Model.Channels.Locks;
using GARTENO.Model.Channels.Settings;
using GARTENO.Model.Interfaces.Channels;
using GARTENO.Model.Utils;

namespace GARTENO.Model.Channels
{
    /// <summary>
    /// Current state of an IO channel.
    /// </summary>
    internal class ChannelState : IChannelState, IChannelGuidItem
    {
        public ChannelState(int channelIdx, IoType ioType = IoType.Input)
            : this(new ChannelIdentifier(channelIdx, ioType)) { }

        public ChannelState(IChannelIdentifier identifier)
        {
            Identifier = identifier;
        }

        public IChannelIdentifier Identifier { get; private set; }

        public string ActiveProtocol { get; protected set; }

        /// <summary>
        /// False for a null or empty name and for the None protocol name.
        /// </summary>
        public bool HasProtocolSet()
        {
            return !String.IsNullOrEmpty(ActiveProtocol)
                && ActiveProtocol != "GARTENO.Model.Protocols.None";
        }

        /// <summary>
        /// The call is silently ignored while any lock exists on the protocol asset.
        /// </summary>
        public void SetActiveProtocol(string protocolSysName)
        {
            if (ProtocolIsLocked("GARTENO.Model.Lock.Reasons.AnyReason")) return;
            ActiveProtocol = protocolSysName;
        }

        private HashSet<string> _assets = new HashSet<string>(); // Set of SystemNames
        public IEnumerable<string> Assets
        {
            get { return _assets; }
        }

        private Dictionary<string, IAssetSettings> _assetSettings = new Dictionary<string, IAssetSettings>();

        /// <summary>
        /// Returns null for a null or empty name, otherwise this instance for chaining. Adding an
        /// existing name keeps one entry, and null settings leave earlier settings in place.
        /// </summary>
        public IChannelState AddAsset(string systemName, IAssetSettings settings = null)
        {
            if (String.IsNullOrEmpty(systemName)) return null;
            if (!_assets.Contains(systemName)) _assets.Add(systemName);
            if (settings != null) _assetSettings[systemName] = settings;

            return this;
        }

        /// <summary>
        /// Drops both the name and its settings; a name that was never added changes nothing.
        /// </summary>
        public IChannelState RemoveAsset(string systemName)
        {
            if (String.IsNullOrEmpty(systemName)) return null;
            _assets.Remove(systemName);
            _assetSettings.Remove(systemName);
            return this;
        }

        /// <summary>
        /// A lock on the asset, under any reason, overrides the stored settings unless ignoreLocks
        /// is set. If that lock carries null settings, the stored ones are returned.
        /// </summary>
        public IAssetSettings GetAssetSettings(string systemName, bool ignoreLocks = false)
        {
            if (String.IsNullOrEmpty(systemName)) return null;

            var lockedSettings = ignoreLocks ? null : GetLock(systemName, "GARTENO.Model.Lock.Reasons.AnyReason")?.AssetSettings;
            var activeSettings = (_assetSettings.ContainsKey(systemName)) ? _assetSettings[systemName] : null;
            return lockedSettings ?? activeSettings;
        }

        private HashSet<IAssetLock> _lockedAssets = new HashSet<IAssetLock>();
        public IEnumerable<IAssetLock> LockedAssets
        {
            get { return _lockedAssets; }
        }

        /// <summary>
        /// A lock whose asset and reason are already present is merged into the existing one
        /// through its AddLock, and the returned lock is the one held in the set. Because GetLock
        /// treats AnyReason as a wildcard, a lock with that reason merges into whichever lock on
        /// the asset comes first.
        /// </summary>
        public IAssetLock AddLock(IAssetLock lockToAdd)
        {
            if (lockToAdd == null) return null;

            IAssetLock existingLock = GetLock(lockToAdd.AssetName, lockToAdd.LockReason);
            if (existingLock == null)
            {
                _lockedAssets.Add(lockToAdd);
                existingLock = lockToAdd;
            }
            else
            {
                existingLock.AddLock(lockToAdd);
            }

            return existingLock;
        }

        /// <summary>
        /// The held lock leaves the set only when its own RemoveLock returns true. The matched lock
        /// is returned either way, or null if none matched.
        /// </summary>
        public IAssetLock RemoveLock(IAssetLock lockToRemove)
        {
            if (lockToRemove == null) return null;

            IAssetLock existingLock = GetLock(lockToRemove.AssetName, lockToRemove.LockReason);
            if (existingLock != null && existingLock.RemoveLock(lockToRemove))
            {
                _lockedAssets.Remove(existingLock);
            }

            return existingLock;
        }

        /// <summary>
        /// Builds a lazy query over the live set; a null, empty or AnyReason reason skips the
        /// reason filter.
        /// </summary>
        protected IEnumerable<IAssetLock> FindLocks(string assetName, string lockReason = null)
        {
            var foundLocks = _lockedAssets.Where(x => x.AssetName == assetName);
            if (!String.IsNullOrEmpty(lockReason)
                && lockReason != "GARTENO.Model.Lock.Reasons.AnyReason")
            {
                foundLocks = foundLocks.Where(x => x.LockReason == lockReason);
            }

            return foundLocks;
        }

        protected IAssetLock GetLock(string assetName, string lockReason = "GARTENO.Model.Lock.Reasons.AnyReason")
        {
            return FindLocks(assetName, lockReason).FirstOrDefault();
        }

        public bool ProtocolIsLocked(string lockReason = "GARTENO.Model.Lock.Reasons.AnyReason")
        {
            return GetLock("GARTENO.Model.Lock.AssetTypes.Protocol", lockReason) != null;
        }

        /// <summary>
        /// Clears everything except the identifier.
        /// </summary>
        public void Reset()
        {
            ActiveProtocol = null;
            _assets.Clear();
            _assetSettings.Clear();
            _lockedAssets.Clear();
        }

        /// <summary>
        /// Settings are read with ignoreLocks, so the stored values are copied rather than lock
        /// overrides, and only for names in the asset set. Settings and locks are both copied
        /// through GetCopy.
        /// </summary>
        public void CopyFrom(IChannelState otherState)
        {
            if (otherState == null) return;

            Identifier = otherState.Identifier?.GetCopy();
            ActiveProtocol = otherState.ActiveProtocol;

            _assets = new HashSet<string>(otherState.Assets);

            _assetSettings.Clear();
            foreach (string assetSystemName in _assets)
            {
                var srcSettings = otherState.GetAssetSettings(assetSystemName, ignoreLocks: true);
                if (srcSettings != null) _assetSettings[assetSystemName] = srcSettings.GetCopy();
            }

            _lockedAssets.Clear();
            foreach (var srcLock in otherState.LockedAssets)
            {
                if (srcLock != null) _lockedAssets.Add(srcLock.GetCopy());
            }
        }

        public IChannelState GetCopy()
        {
            // Starts with a null identifier; CopyFrom then replaces it with a copy of this state's
            // identifier.
            IChannelState copy = new ChannelState((IChannelIdentifier)null);
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Builds "c{", then the shortened protocol name after "p:", the formula type after "f:",
        /// and one "o:name=T" or "o:name=F" per option, then "}", with no separators between the
        /// parts. A missing protocol is written as the None protocol.
        /// </summary>
        public string GetChannelGuidString()
        {
            StringBuilder sb = new StringBuilder(128);
            sb.Append("c{");
            var p = (ActiveProtocol ?? "GARTENO.Model.Protocols.None").LastSubstringFrom('.', 2);
            sb.Append($"p:{p}");

            var f = this.ExtractFormulaType();
            sb.Append($"f:{f}");

            foreach (var item in this.ExtractAllOptionsStatus())
            {
                var o = item.Key.LastSubstringFrom('.', 1);
                char b = item.Value ? 'T' : 'F';
                sb.Append($"o:{o}={b}");
            }
            sb.Append("}");

            return sb.ToString();
        }
    }

    static class ChannelStateExtensions
    {
        /// <summary>
        /// A lock on the option decides its value. Only SplitIO and DoubleScan read the locked
        /// boolean (missing or other settings read as off), and any other locked option reports
        /// false. Without a lock, the option is on when it is in Assets.
        /// </summary>
        public static bool ExtractOptionStatus(this IChannelState state, string optionSystemName)
        {
            bool retVal = false;

            // Takes the first lock on the option, whatever its reason.
            var foundLock = state.LockedAssets.Where(x => x.AssetName == optionSystemName).FirstOrDefault();
            if (foundLock != null)
            {
                switch (optionSystemName)
                {
                    // Boolean Settings
                    case "GARTENO.Model.Options.SplitIO":
                    case "GARTENO.Model.Options.DoubleScan":
                        // Settings that are missing or are not BooleanOptionSettings read as
                        // false.
                        retVal = (foundLock.AssetSettings as BooleanOptionSettings)?.Value ?? false;
                        break;

                    default:
                        retVal = false;
                        break;
                }
            }
            else
            {
                retVal = state.Assets.Contains(optionSystemName);
            }

            return retVal;
        }

        /// <summary>
        /// Always returns the same four keys. The formula entry has no boolean case, so it reads
        /// true only when it is unlocked and present in Assets.
        /// </summary>
        public static Dictionary<string, bool> ExtractAllOptionsStatus(this IChannelState state)
        {
            Dictionary<string, bool> retVal = new Dictionary<string, bool>();

            string[] optionNames = {
                "GARTENO.Model.Options.SplitIO",
                "GARTENO.Model.Options.DoubleScan",
                "GARTENO.Model.Options.SetOutput",
                "GARTENO.Model.Formulas.Generic",
            };

            foreach (var optionName in optionNames)
            {
                retVal[optionName] = state.ExtractOptionStatus(optionName);
            }

            return retVal;
        }

        /// <summary>
        /// Honors locks through GetAssetSettings; a null state, or settings of another type, give
        /// NoFormula.
        /// </summary>
        public static FormulaType ExtractFormulaType(this IChannelState state)
        {
            var settings = state?.GetAssetSettings("GARTENO.Model.Formulas.Generic") as FormulaOptionSettings;
            if (settings == null) return FormulaType.NoFormula;
            return settings.Value;
        }
    }

    /// <summary>
    /// Read-Only version of the current state of an IO channel.
    /// </summary>
    internal class ChannelStateRO : IChannelStateRO
    {
        public IoType ChannelType { get; protected set; }
        public string ChannelName { get; protected set; }

        public string ActiveProtocol { get; protected set; }
        public bool ProtocolIsLocked { get; protected set; }

        public Dictionary<string, bool> OptionStatus { get; protected set; }

        public FormulaType FormulaType { get; protected set; }

        /// <summary>
        /// With a null state every property keeps its default, and OptionStatus stays null.
        /// </summary>
        public ChannelStateRO(IChannelState state)
        {
            if (state == null) return;

            ChannelType = state.Identifier.ChannelType;
            ChannelName = state.Identifier.Name;
            ActiveProtocol = state.ActiveProtocol;
            // Values are taken once at construction, so later changes to the state do not show
            // here.
            ProtocolIsLocked = state.ProtocolIsLocked("GARTENO.Model.Lock.Reasons.AnyReason");
            OptionStatus = state.ExtractAllOptionsStatus();
            FormulaType = state.ExtractFormulaType();
        }
    }
}
