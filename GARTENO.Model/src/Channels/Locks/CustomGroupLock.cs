using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Locks
{
    // A group lock has no settings, but it will lock a group (type, number) of channels
    internal class CustomGroupLock : AssetLockBase
    {
        /// <summary>
        /// Shares its asset lock type with GroupLock and differs only in its reason. That lets the
        /// two kinds of lock be told apart on the same asset type.
        /// </summary>
        public override string SystemName => "GARTENO.Model.Lock.Types.CustomGroup";
        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Group";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.CustomGroup";
        public CustomGroupLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            LockCounter = lockCounter;
        }
    }
}
