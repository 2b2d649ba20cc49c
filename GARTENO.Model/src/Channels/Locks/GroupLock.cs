using GARTENO.Model.Channels.Base;
using GARTENO.Model.Channels.MatchRules;
using GARTENO.Model.Interfaces.Channels;

namespace GARTENO.Model.Channels.Locks
{
    // A group lock has no settings, but it will lock a group (type, number) of channels
    internal class GroupLock : AssetLockBase
    {
        /// <summary>
        /// Locks a channel group. It has the same asset type as CustomGroupLock but a different
        /// reason.
        /// </summary>
        public override string SystemName => "GARTENO.Model.Lock.Types.Group";

        public const string AssetLockType = "GARTENO.Model.Lock.AssetTypes.Group";
        public const string AssetLockReason = "GARTENO.Model.Lock.Reasons.Group";
        public GroupLock(int lockCounter = 1) : base(AssetLockType, AssetLockReason)
        {
            LockCounter = lockCounter;
        }
    }
}
