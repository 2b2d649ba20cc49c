/*
 * A lock on one option, named by the option's system name, that can carry the option's settings.
 */
using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Locks
{
    internal class OptionLock : AssetLockBase
    {
        public override string SystemName => "GARTENO.Model.Lock.Types.Option";

        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Option";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.AnyReason";
        public OptionLock(string optionSysName, IAssetSettings optionSettings = null, int lockCounter = 1) : base(AssetLockType, AssetLockReason, optionSettings)
        {
            // Replaces the asset name the base constructor set, so the lock is keyed by the option
            // rather than by the generic option type.
            AssetName = optionSysName;
            // Replaces the base's starting count of one, letting a caller create the lock already
            // holding several holds.
            LockCounter = lockCounter;
        }
    }
}
